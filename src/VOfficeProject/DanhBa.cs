#pragma warning disable 1591

namespace VOfficeProject
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DanhBa")]
	public partial class DanhBa : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging notice of
		/// every DanhBa, so no allocation happens per change; listeners learn only that the entity
		/// is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// LINQ to SQL fills these backing fields directly through the Storage mapping when rows
		/// are loaded, which bypasses the setters, so loading raises no change events and calls no
		/// OnXChanging or OnXChanged hook.
		/// </summary>
		private int _Id;
		
		private string _MaDanhBa;
		
		private string _HoVaTen;
		
		private string _HoDem;
		
		private string _Ten;
		
		private string _GioiTinh;
		
		/// <summary>
		/// Nullable fields hold null when the column is NULL; a new object starts with every string
		/// and nullable field null and _Id at 0.
		/// </summary>
		private System.Nullable<DateTime> _NgaySinh;
		
		private string _Email;
		
		private string _SoDienThoaiCoQuan;
		
		private string _SoDiDong;
		
		private string _DiaChi;
		
		private string _GhiChu;
		
		private string _ChucVu;
		
		private string _PhongBan;
		
		private string _CongTy;
		
		private string _TaiKhoanKySo;
		
		private System.Nullable<int> _ThuTu;
		
		private System.Nullable<bool> _TrangThai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// A partial hook with no implementing declaration elsewhere is removed together with every
		/// call to it, so by default each setter only compares, stores and raises the two events.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		/// <summary>
		/// Each OnXChanging hook receives the proposed value while the field still holds the old
		/// one; an exception thrown there leaves the field unchanged and raises no event.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaDanhBaChanging(string value);
		partial void OnMaDanhBaChanged();
		partial void OnHoVaTenChanging(string value);
		partial void OnHoVaTenChanged();
		partial void OnHoDemChanging(string value);
		partial void OnHoDemChanged();
		partial void OnTenChanging(string value);
		partial void OnTenChanged();
		partial void OnGioiTinhChanging(string value);
		partial void OnGioiTinhChanged();
		partial void OnNgaySinhChanging(System.Nullable<DateTime> value);
		partial void OnNgaySinhChanged();
		partial void OnEmailChanging(string value);
		partial void OnEmailChanged();
		partial void OnSoDienThoaiCoQuanChanging(string value);
		partial void OnSoDienThoaiCoQuanChanged();
		partial void OnSoDiDongChanging(string value);
		partial void OnSoDiDongChanged();
		partial void OnDiaChiChanging(string value);
		partial void OnDiaChiChanged();
		partial void OnGhiChuChanging(string value);
		partial void OnGhiChuChanged();
		partial void OnChucVuChanging(string value);
		partial void OnChucVuChanged();
		partial void OnPhongBanChanging(string value);
		partial void OnPhongBanChanged();
		partial void OnCongTyChanging(string value);
		partial void OnCongTyChanged();
		partial void OnTaiKhoanKySoChanging(string value);
		partial void OnTaiKhoanKySoChanged();
		partial void OnThuTuChanging(System.Nullable<int> value);
		partial void OnThuTuChanged();
		partial void OnTrangThaiChanging(System.Nullable<bool> value);
		partial void OnTrangThaiChanged();
		#endregion
		
		/// <summary>
		/// Only runs the OnCreated hook; every field keeps its default, so Id is 0 until assigned.
		/// </summary>
		public DanhBa()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Id is the primary key used for identity tracking, and it is not marked as generated by
		/// the database, so whatever _Id holds, 0 if never set, is sent on insert.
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
				// Assigning the current value returns at once: with Id at 5, setting 5 again
				// raises no event and calls no hook, so the DataContext does not see the object as
				// changed.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// Must come before the assignment below so a tracking DataContext can still
					// capture the old value.
					this.SendPropertyChanging();
					this._Id = value;
					// The name passed here must match the property name exactly, since listeners
					// use it to know which property to read again.
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the NVarChar(256) length; a longer string is kept in memory as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaDanhBa", DbType="NVarChar(256)")]
		public string MaDanhBa
		{
			get
			{
				return this._MaDanhBa;
			}
			set
			{
				// String != compares contents, so a different instance with the same text counts
				// as unchanged; null and an empty string count as different, so switching between
				// them raises both events.
				if ((this._MaDanhBa != value))
				{
					this.OnMaDanhBaChanging(value);
					this.SendPropertyChanging();
					this._MaDanhBa = value;
					this.SendPropertyChanged("MaDanhBa");
					this.OnMaDanhBaChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoVaTen", DbType="NVarChar(256)")]
		public string HoVaTen
		{
			get
			{
				return this._HoVaTen;
			}
			set
			{
				if ((this._HoVaTen != value))
				{
					this.OnHoVaTenChanging(value);
					this.SendPropertyChanging();
					this._HoVaTen = value;
					this.SendPropertyChanged("HoVaTen");
					this.OnHoVaTenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoDem", DbType="NVarChar(256)")]
		public string HoDem
		{
			get
			{
				return this._HoDem;
			}
			set
			{
				if ((this._HoDem != value))
				{
					this.OnHoDemChanging(value);
					this.SendPropertyChanging();
					this._HoDem = value;
					this.SendPropertyChanged("HoDem");
					this.OnHoDemChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ten", DbType="NVarChar(256)")]
		public string Ten
		{
			get
			{
				return this._Ten;
			}
			set
			{
				if ((this._Ten != value))
				{
					this.OnTenChanging(value);
					this.SendPropertyChanging();
					this._Ten = value;
					this.SendPropertyChanged("Ten");
					this.OnTenChanged();
				}
			}
		}
		
		/// <summary>
		/// GioiTinh and the two phone fields map to shorter NVarChar(50) columns; as above, no
		/// length check happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GioiTinh", DbType="NVarChar(50)")]
		public string GioiTinh
		{
			get
			{
				return this._GioiTinh;
			}
			set
			{
				if ((this._GioiTinh != value))
				{
					this.OnGioiTinhChanging(value);
					this.SendPropertyChanging();
					this._GioiTinh = value;
					this.SendPropertyChanged("GioiTinh");
					this.OnGioiTinhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgaySinh", DbType="DateTime")]
		public System.Nullable<DateTime> NgaySinh
		{
			get
			{
				return this._NgaySinh;
			}
			set
			{
				// Lifted comparison on DateTime?: two nulls are equal and null differs from any
				// date, so clearing an already null NgaySinh does nothing.
				if ((this._NgaySinh != value))
				{
					this.OnNgaySinhChanging(value);
					this.SendPropertyChanging();
					this._NgaySinh = value;
					this.SendPropertyChanged("NgaySinh");
					this.OnNgaySinhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(256)")]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.OnEmailChanging(value);
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
					this.OnEmailChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoDienThoaiCoQuan", DbType="NVarChar(50)")]
		public string SoDienThoaiCoQuan
		{
			get
			{
				return this._SoDienThoaiCoQuan;
			}
			set
			{
				if ((this._SoDienThoaiCoQuan != value))
				{
					this.OnSoDienThoaiCoQuanChanging(value);
					this.SendPropertyChanging();
					this._SoDienThoaiCoQuan = value;
					this.SendPropertyChanged("SoDienThoaiCoQuan");
					this.OnSoDienThoaiCoQuanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoDiDong", DbType="NVarChar(50)")]
		public string SoDiDong
		{
			get
			{
				return this._SoDiDong;
			}
			set
			{
				if ((this._SoDiDong != value))
				{
					this.OnSoDiDongChanging(value);
					this.SendPropertyChanging();
					this._SoDiDong = value;
					this.SendPropertyChanged("SoDiDong");
					this.OnSoDiDongChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiaChi", DbType="NVarChar(500)")]
		public string DiaChi
		{
			get
			{
				return this._DiaChi;
			}
			set
			{
				if ((this._DiaChi != value))
				{
					this.OnDiaChiChanging(value);
					this.SendPropertyChanging();
					this._DiaChi = value;
					this.SendPropertyChanged("DiaChi");
					this.OnDiaChiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GhiChu", DbType="NVarChar(500)")]
		public string GhiChu
		{
			get
			{
				return this._GhiChu;
			}
			set
			{
				if ((this._GhiChu != value))
				{
					this.OnGhiChuChanging(value);
					this.SendPropertyChanging();
					this._GhiChu = value;
					this.SendPropertyChanged("GhiChu");
					this.OnGhiChuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChucVu", DbType="NVarChar(500)")]
		public string ChucVu
		{
			get
			{
				return this._ChucVu;
			}
			set
			{
				if ((this._ChucVu != value))
				{
					this.OnChucVuChanging(value);
					this.SendPropertyChanging();
					this._ChucVu = value;
					this.SendPropertyChanged("ChucVu");
					this.OnChucVuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhongBan", DbType="NVarChar(500)")]
		public string PhongBan
		{
			get
			{
				return this._PhongBan;
			}
			set
			{
				if ((this._PhongBan != value))
				{
					this.OnPhongBanChanging(value);
					this.SendPropertyChanging();
					this._PhongBan = value;
					this.SendPropertyChanged("PhongBan");
					this.OnPhongBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CongTy", DbType="NVarChar(500)")]
		public string CongTy
		{
			get
			{
				return this._CongTy;
			}
			set
			{
				if ((this._CongTy != value))
				{
					this.OnCongTyChanging(value);
					this.SendPropertyChanging();
					this._CongTy = value;
					this.SendPropertyChanged("CongTy");
					this.OnCongTyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaiKhoanKySo", DbType="NVarChar(256)")]
		public string TaiKhoanKySo
		{
			get
			{
				return this._TaiKhoanKySo;
			}
			set
			{
				if ((this._TaiKhoanKySo != value))
				{
					this.OnTaiKhoanKySoChanging(value);
					this.SendPropertyChanging();
					this._TaiKhoanKySo = value;
					this.SendPropertyChanged("TaiKhoanKySo");
					this.OnTaiKhoanKySoChanged();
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
		
		/// <summary>
		/// Bit maps to bool?, giving three states: true, false, and null for a NULL column.
		/// </summary>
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Skips the call when nothing is subscribed; it is virtual so a derived class can change
		/// how the notice is sent, though every setter still calls it before writing its field.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates new PropertyChangedEventArgs on each call, unlike the shared changing arguments,
		/// because it carries the name of the property that changed.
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
