/*
 * Gives LINQ to SQL an object form of the dbo.DM_LoaiSoVanBan table, with one property per column
 * and the key in Id. Each setter notifies before and after a real change and does nothing when the
 * new value equals the old one. That keeps unchanged entities out of the update set on submit.
 * Partial methods around every assignment let other parts of this partial class react without
 * changing the mapped code.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DM_LoaiSoVanBan")]
	public partial class DM_LoaiSoVanBan : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _MaLoaiSoVanBan;
		
		private string _TenLoaiSoVanBan;
		
		private string _MoTa;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// When implemented, OnValidate receives the ChangeAction of the pending insert, update or
		/// delete, so checks can differ by operation.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaLoaiSoVanBanChanging(string value);
		partial void OnMaLoaiSoVanBanChanged();
		partial void OnTenLoaiSoVanBanChanging(string value);
		partial void OnTenLoaiSoVanBanChanged();
		partial void OnMoTaChanging(string value);
		partial void OnMoTaChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		public DM_LoaiSoVanBan()
		{
			OnCreated();
		}
		
		/// <summary>
		/// With IsPrimaryKey but without IsDbGenerated, the value in _Id is sent in the INSERT as
		/// is. Two new objects left at 0 would both try to insert key 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaLoaiSoVanBan", DbType="NVarChar(50)")]
		public string MaLoaiSoVanBan
		{
			get
			{
				return this._MaLoaiSoVanBan;
			}
			set
			{
				if ((this._MaLoaiSoVanBan != value))
				{
					this.OnMaLoaiSoVanBanChanging(value);
					this.SendPropertyChanging();
					this._MaLoaiSoVanBan = value;
					this.SendPropertyChanged("MaLoaiSoVanBan");
					this.OnMaLoaiSoVanBanChanged();
				}
			}
		}
		
		/// <summary>
		/// The 255-character limit exists only in the column type; the setter stores any string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenLoaiSoVanBan", DbType="NVarChar(255)")]
		public string TenLoaiSoVanBan
		{
			get
			{
				return this._TenLoaiSoVanBan;
			}
			set
			{
				if ((this._TenLoaiSoVanBan != value))
				{
					this.OnTenLoaiSoVanBanChanging(value);
					this.SendPropertyChanging();
					this._TenLoaiSoVanBan = value;
					this.SendPropertyChanged("TenLoaiSoVanBan");
					this.OnTenLoaiSoVanBanChanged();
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
				// Example: setting ThuTu from 3 to 3 again returns here with no events. Setting it
				// to 5 runs OnThuTuChanging(5) while ThuTu still reads 3, then stores 5 and raises
				// PropertyChanged with "ThuTu".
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
		/// A DataContext attaches to this event for tracked instances. The arguments always carry
		/// an empty name here, so handlers must not rely on it.
		/// </summary>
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
			// Each notification gets a new PropertyChangedEventArgs carrying the property name,
			// unlike the changing event, which reuses one nameless instance.
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
