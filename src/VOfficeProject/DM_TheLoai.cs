/*
 * Maps rows of the dbo.DM_TheLoai table to objects for LINQ to SQL. There is one property per
 * column, plus two one-to-many associations whose child rows point back here through their
 * TheLoaiId column. Every column setter runs the same sequence: compare, Changing hook,
 * PropertyChanging, store, PropertyChanged, Changed hook. This lets a tracking DataContext record
 * original values before the first edit. The constructor builds both EntitySet fields with attach
 * and detach callbacks that keep each child's DM_TheLoai reference matched to the set it joins or
 * leaves.
 */
#pragma warning disable 1591

namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_TheLoai")]
	public partial class DM_TheLoai : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name serves every PropertyChanging event,
		/// so raising it allocates nothing, but listeners cannot tell from it which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaTheLoai;
		
		private string _TenTheLoai;
		
		private string _MoTa;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		private EntitySet<VanBanDen_garlero> _VanBanDen_nqts;
		
		private EntitySet<VanBanNoiBo_garlero> _VanBanNoiBo_nqts;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// If no other part of the partial class gives these a body, the language drops each call.
		/// LINQ to SQL itself invokes OnLoaded after reading a row and OnValidate during
		/// SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaTheLoaiChanging(string value);
		partial void OnMaTheLoaiChanged();
		partial void OnTenTheLoaiChanging(string value);
		partial void OnTenTheLoaiChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_TheLoai()
		{
			// The sets are built before OnCreated runs, so that hook can already use them. The
			// callbacks fire whenever a child is added to or removed from a set.
			this._VanBanDen_nqts = new EntitySet<VanBanDen_garlero>(new Action<VanBanDen_garlero>(this.attach_VanBanDen_nqts), new Action<VanBanDen_garlero>(this.detach_VanBanDen_nqts));
			this._VanBanNoiBo_nqts = new EntitySet<VanBanNoiBo_garlero>(new Action<VanBanNoiBo_garlero>(this.attach_VanBanNoiBo_nqts), new Action<VanBanNoiBo_garlero>(this.detach_VanBanNoiBo_nqts));
			OnCreated();
		}
		
		/// <summary>
		/// The database assigns this identity value, and AutoSync.OnInsert copies it back into _Id
		/// after the insert. A new object therefore reads 0 until SubmitChanges succeeds.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Equal values return early, so assigning 5 over 5 raises no events and marks
				// nothing as changed.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaTheLoai", DbType="NVarChar(50)")]
		public string MaTheLoai
		{
			get
			{
				return this._MaTheLoai;
			}
			set
			{
				// String != compares content, so an equal string is ignored, while null and an
				// empty string count as different and fire the events; no length check against the
				// 50-character column happens here.
				if ((this._MaTheLoai != value))
				{
					this.OnMaTheLoaiChanging(value);
					this.SendPropertyChanging();
					this._MaTheLoai = value;
					this.SendPropertyChanged("MaTheLoai");
					this.OnMaTheLoaiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenTheLoai", DbType="NVarChar(255)")]
		public string TenTheLoai
		{
			get
			{
				return this._TenTheLoai;
			}
			set
			{
				if ((this._TenTheLoai != value))
				{
					this.OnTenTheLoaiChanging(value);
					this.SendPropertyChanging();
					this._TenTheLoai = value;
					this.SendPropertyChanged("TenTheLoai");
					this.OnTenTheLoaiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoTa", DbType="NVarChar(500)")]
		public string MoTa
		{
			get
			{
				return this._MoTa;
			}
			set
			{
				if ((this._MoTa != value))
				{
					this.OnMoTaChanging(value);
					this.SendPropertyChanging();
					this._MoTa = value;
					this.SendPropertyChanged("MoTa");
					this.OnMoTaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuTu", DbType="Int")]
		public System.Nullable<int> ThuTu
		{
			get
			{
				return this._ThuTu;
			}
			set
			{
				// Lifted int? comparison: null to null is no change, but null to 3 or 3 to null
				// is, so clearing the value also raises both events.
				if ((this._ThuTu != value))
				{
					this.OnThuTuChanging(value);
					this.SendPropertyChanging();
					this._ThuTu = value;
					this.SendPropertyChanged("ThuTu");
					this.OnThuTuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="Bit")]
		public System.Nullable<bool> TrangThai
		{
			get
			{
				return this._TrangThai;
			}
			set
			{
				// True, false and null are three distinct states, and moving between any two of
				// them counts as a change.
				if ((this._TrangThai != value))
				{
					this.OnTrangThaiChanging(value);
					this.SendPropertyChanging();
					this._TrangThai = value;
					this.SendPropertyChanged("TrangThai");
					this.OnTrangThaiChanged();
				}
			}
		}
		
		/// <summary>
		/// Children are linked where their TheLoaiId equals this Id; through a DataContext the set
		/// is filled on first access.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DM_TheLoai_VanBanDen_garlero", Storage="_VanBanDen_nqts", ThisKey="Id", OtherKey="TheLoaiId")]
		public EntitySet<VanBanDen_garlero> VanBanDen_nqts
		{
			get
			{
				return this._VanBanDen_nqts;
			}
			set
			{
				// Assign swaps the contents rather than the EntitySet object, so the field stays
				// the same instance and children still pass through the attach and detach
				// callbacks.
				this._VanBanDen_nqts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DM_TheLoai_VanBanNoiBo_garlero", Storage="_VanBanNoiBo_nqts", ThisKey="Id", OtherKey="TheLoaiId")]
		public EntitySet<VanBanNoiBo_garlero> VanBanNoiBo_nqts
		{
			get
			{
				return this._VanBanNoiBo_nqts;
			}
			set
			{
				this._VanBanNoiBo_nqts.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Raises this object's PropertyChanging first, then points the child's DM_TheLoai back
		/// here so both sides of the link agree.
		/// </summary>
		private void attach_VanBanDen_nqts(VanBanDen_garlero entity)
		{
			this.SendPropertyChanging();
			entity.DM_TheLoai = this;
		}
		
		private void detach_VanBanDen_nqts(VanBanDen_garlero entity)
		{
			this.SendPropertyChanging();
			// Mirror of attach: a child removed from the set loses its reference to this object.
			entity.DM_TheLoai = null;
		}
		
		private void attach_VanBanNoiBo_nqts(VanBanNoiBo_garlero entity)
		{
			this.SendPropertyChanging();
			entity.DM_TheLoai = this;
		}
		
		private void detach_VanBanNoiBo_nqts(VanBanNoiBo_garlero entity)
		{
			this.SendPropertyChanging();
			entity.DM_TheLoai = null;
		}
	}
}
#pragma warning restore 1591
