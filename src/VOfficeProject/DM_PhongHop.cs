/*
 * Maps rows of dbo.DM_PhongHop to objects with six LINQ to SQL columns keyed by a non-generated
 * Id. Each setter ignores a value equal to the current one. Otherwise it runs its changing hook,
 * PropertyChanging, the assignment, PropertyChanged with the property name, and its changed hook.
 * The partial hooks are no-ops unless another part of the class implements them.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_PhongHop")]
	public partial class DM_PhongHop : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging raise from any DM_PhongHop shares this one instance. Its empty
		/// name tells listeners nothing about which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaPhongHop;
		
		private string _TenPhongHop;
		
		private string _MoTa;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaPhongHopChanging(string value);
		partial void OnMaPhongHopChanged();
		partial void OnTenPhongHopChanging(string value);
		partial void OnTenPhongHopChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_PhongHop()
		{
			OnCreated();
		}
		
		/// <summary>
		/// With IsPrimaryKey but no IsDbGenerated, the key comes from the object. A new DM_PhongHop
		/// is inserted with Id 0 unless it is set beforehand.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaPhongHop", DbType="NVarChar(50)")]
		public string MaPhongHop
		{
			get
			{
				return this._MaPhongHop;
			}
			set
			{
				// MaPhongHop is compared by contents. The declared NVarChar(50) size is not
				// enforced by this setter, which keeps any string or null.
				if ((this._MaPhongHop != value))
				{
					this.OnMaPhongHopChanging(value);
					this.SendPropertyChanging();
					this._MaPhongHop = value;
					this.SendPropertyChanged("MaPhongHop");
					this.OnMaPhongHopChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenPhongHop", DbType="NVarChar(255)")]
		public string TenPhongHop
		{
			get
			{
				return this._TenPhongHop;
			}
			set
			{
				if ((this._TenPhongHop != value))
				{
					this.OnTenPhongHopChanging(value);
					this.SendPropertyChanging();
					this._TenPhongHop = value;
					this.SendPropertyChanged("TenPhongHop");
					this.OnTenPhongHopChanged();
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
				// The same rule applies to MoTa with its declared 500-character column. Length is
				// not checked before the value is stored.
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
				// Lifted nullable comparison decides the change. null to null is no change, null
				// to 1 is a change, and 1 to 1 is no change.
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
				// A nullable bit gives three distinct states, null, true and false. Any move
				// between two of them raises both events.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is called before the field write, so a listener still sees the old value. It is
		/// skipped when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is made on each call so it can carry the exact property name handed in
		/// by the setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
