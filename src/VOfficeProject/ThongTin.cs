/*
 * Maps rows of dbo.ThongTin onto objects for LINQ to SQL, one property per column, with each
 * Column attribute tying the property to a private field. LINQ to SQL fills the fields directly
 * when loading, so no events fire then. Setters used by code skip equal values, raise
 * PropertyChanging before storing and PropertyChanged after, and call the partial hooks around
 * both. The DataContext relies on that sequence to notice edits, and the text, number, date and
 * bit columns follow it alike.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ThongTin")]
	public partial class ThongTin : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, nameless args object serves every change notice on every ThongTin, so a
		/// setter allocates nothing for PropertyChanging.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The database does not generate this key, so the caller must give each new row a distinct
		/// value before insert; left at 0, two new objects clash.
		/// </summary>
		private int _Id;
		
		private string _TenThongTin;
		
		private string _SoHieuVanBan;
		
		private string _GioiThieuNoiDung;
		
		private string _NoiDung;
		
		/// <summary>
		/// These nullable ints keep null apart from 0. The class gives them no meaning and checks
		/// them against nothing.
		/// </summary>
		private System.Nullable<int> _LinhVucId;
		
		private System.Nullable<int> _LoaiVanBanId;
		
		private System.Nullable<int> _NoiBanHanhId;
		
		private System.Nullable<int> _Id_HieuLuc;
		
		private string _NguoiKy;
		
		/// <summary>
		/// These dates are nullable, so an unset date is saved as NULL instead of failing. An
		/// explicitly assigned DateTime.MinValue would still fall below the SQL datetime range.
		/// </summary>
		private System.Nullable<DateTime> _NgayBanHanh;
		
		private System.Nullable<DateTime> _NgayHieuLuc;
		
		private System.Nullable<DateTime> _NgayHetHieuLuc;
		
		private System.Nullable<DateTime> _NgayLap;
		
		private string _NguoiLap;
		
		private string _NhomXem;
		
		private string _DanhSachNguoiXem;
		
		/// <summary>
		/// A nullable bool on a Bit column has three states: null, false and true.
		/// </summary>
		private System.Nullable<bool> _Loai;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// LINQ to SQL finds OnLoaded and OnValidate by name and calls them only when another part
		/// of the class supplies a body: after a row is loaded, and with the pending action during
		/// SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		/// <summary>
		/// Called from the constructor, which LINQ to SQL also uses to create objects for query
		/// results, before any column is filled.
		/// </summary>
		partial void OnCreated();
		/// <summary>
		/// Hooks with no body anywhere in the class are removed from the setters, so an unused hook
		/// costs nothing.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnTenThongTinChanging(string value);
		partial void OnTenThongTinChanged();
		partial void OnSoHieuVanBanChanging(string value);
		partial void OnSoHieuVanBanChanged();
		partial void OnGioiThieuNoiDungChanging(string value);
		partial void OnGioiThieuNoiDungChanged();
		partial void OnNoiDungChanging(string value);
		partial void OnNoiDungChanged();
		partial void OnLinhVucIdChanging(System.Nullable<int> value);
		partial void OnLinhVucIdChanged();
		partial void OnLoaiVanBanIdChanging(System.Nullable<int> value);
		partial void OnLoaiVanBanIdChanged();
		partial void OnNoiBanHanhIdChanging(System.Nullable<int> value);
		partial void OnNoiBanHanhIdChanged();
		partial void OnId_HieuLucChanging(System.Nullable<int> value);
		partial void OnId_HieuLucChanged();
		partial void OnNguoiKyChanging(string value);
		partial void OnNguoiKyChanged();
		partial void OnNgayBanHanhChanging(System.Nullable<DateTime> value);
		partial void OnNgayBanHanhChanged();
		partial void OnNgayHieuLucChanging(System.Nullable<DateTime> value);
		partial void OnNgayHieuLucChanged();
		partial void OnNgayHetHieuLucChanging(System.Nullable<DateTime> value);
		partial void OnNgayHetHieuLucChanged();
		partial void OnNgayLapChanging(System.Nullable<DateTime> value);
		partial void OnNgayLapChanged();
		partial void OnNguoiLapChanging(string value);
		partial void OnNguoiLapChanged();
		partial void OnNhomXemChanging(string value);
		partial void OnNhomXemChanged();
		partial void OnDanhSachNguoiXemChanging(string value);
		partial void OnDanhSachNguoiXemChanged();
		partial void OnLoaiChanging(System.Nullable<bool> value);
		partial void OnLoaiChanged();
		#endregion
		
		public ThongTin()
		{
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Strings compare by value here, so assigning equal text again marks nothing as
				// changed.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					// This must come before the store: the change tracker copies the object's
					// current values on the first PropertyChanging, and a late copy would already
					// hold the new value and hide the edit.
					this.SendPropertyChanging();
					this._Id = value;
					// The name passed must equal the property name, or listeners reread the wrong
					// member.
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the 500-character limit; the database rejects longer text on
		/// submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenThongTin", DbType="NVarChar(500)")]
		public string TenThongTin
		{
			get
			{
				return this._TenThongTin;
			}
			set
			{
				if ((this._TenThongTin != value))
				{
					this.OnTenThongTinChanging(value);
					this.SendPropertyChanging();
					this._TenThongTin = value;
					this.SendPropertyChanged("TenThongTin");
					this.OnTenThongTinChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoHieuVanBan", DbType="NVarChar(256)")]
		public string SoHieuVanBan
		{
			get
			{
				return this._SoHieuVanBan;
			}
			set
			{
				if ((this._SoHieuVanBan != value))
				{
					this.OnSoHieuVanBanChanging(value);
					this.SendPropertyChanging();
					this._SoHieuVanBan = value;
					this.SendPropertyChanged("SoHieuVanBan");
					this.OnSoHieuVanBanChanged();
				}
			}
		}
		
		/// <summary>
		/// NText columns cannot be compared in SQL, so UpdateCheck.Never keeps this column out of
		/// the concurrency check that LINQ to SQL adds to UPDATE statements. A concurrent change to
		/// it alone raises no conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GioiThieuNoiDung", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string GioiThieuNoiDung
		{
			get
			{
				return this._GioiThieuNoiDung;
			}
			set
			{
				if ((this._GioiThieuNoiDung != value))
				{
					this.OnGioiThieuNoiDungChanging(value);
					this.SendPropertyChanging();
					this._GioiThieuNoiDung = value;
					this.SendPropertyChanged("GioiThieuNoiDung");
					this.OnGioiThieuNoiDungChanged();
				}
			}
		}
		
		/// <summary>
		/// Same rule as GioiThieuNoiDung: NText, left out of the update check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiDung", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NoiDung
		{
			get
			{
				return this._NoiDung;
			}
			set
			{
				if ((this._NoiDung != value))
				{
					this.OnNoiDungChanging(value);
					this.SendPropertyChanging();
					this._NoiDung = value;
					this.SendPropertyChanged("NoiDung");
					this.OnNoiDungChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LinhVucId", DbType="Int")]
		public System.Nullable<int> LinhVucId
		{
			get
			{
				return this._LinhVucId;
			}
			set
			{
				if ((this._LinhVucId != value))
				{
					this.OnLinhVucIdChanging(value);
					this.SendPropertyChanging();
					this._LinhVucId = value;
					this.SendPropertyChanged("LinhVucId");
					this.OnLinhVucIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVanBanId", DbType="Int")]
		public System.Nullable<int> LoaiVanBanId
		{
			get
			{
				return this._LoaiVanBanId;
			}
			set
			{
				if ((this._LoaiVanBanId != value))
				{
					this.OnLoaiVanBanIdChanging(value);
					this.SendPropertyChanging();
					this._LoaiVanBanId = value;
					this.SendPropertyChanged("LoaiVanBanId");
					this.OnLoaiVanBanIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiBanHanhId", DbType="Int")]
		public System.Nullable<int> NoiBanHanhId
		{
			get
			{
				return this._NoiBanHanhId;
			}
			set
			{
				if ((this._NoiBanHanhId != value))
				{
					this.OnNoiBanHanhIdChanging(value);
					this.SendPropertyChanging();
					this._NoiBanHanhId = value;
					this.SendPropertyChanged("NoiBanHanhId");
					this.OnNoiBanHanhIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id_HieuLuc", DbType="Int")]
		public System.Nullable<int> Id_HieuLuc
		{
			get
			{
				return this._Id_HieuLuc;
			}
			set
			{
				if ((this._Id_HieuLuc != value))
				{
					this.OnId_HieuLucChanging(value);
					this.SendPropertyChanging();
					this._Id_HieuLuc = value;
					this.SendPropertyChanged("Id_HieuLuc");
					this.OnId_HieuLucChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(256), with no length check here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiKy", DbType="NVarChar(256)")]
		public string NguoiKy
		{
			get
			{
				return this._NguoiKy;
			}
			set
			{
				if ((this._NguoiKy != value))
				{
					this.OnNguoiKyChanging(value);
					this.SendPropertyChanging();
					this._NguoiKy = value;
					this.SendPropertyChanged("NguoiKy");
					this.OnNguoiKyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayBanHanh", DbType="DateTime")]
		public System.Nullable<DateTime> NgayBanHanh
		{
			get
			{
				return this._NgayBanHanh;
			}
			set
			{
				if ((this._NgayBanHanh != value))
				{
					this.OnNgayBanHanhChanging(value);
					this.SendPropertyChanging();
					this._NgayBanHanh = value;
					this.SendPropertyChanged("NgayBanHanh");
					this.OnNgayBanHanhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayHieuLuc", DbType="DateTime")]
		public System.Nullable<DateTime> NgayHieuLuc
		{
			get
			{
				return this._NgayHieuLuc;
			}
			set
			{
				if ((this._NgayHieuLuc != value))
				{
					this.OnNgayHieuLucChanging(value);
					this.SendPropertyChanging();
					this._NgayHieuLuc = value;
					this.SendPropertyChanged("NgayHieuLuc");
					this.OnNgayHieuLucChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayHetHieuLuc", DbType="DateTime")]
		public System.Nullable<DateTime> NgayHetHieuLuc
		{
			get
			{
				return this._NgayHetHieuLuc;
			}
			set
			{
				if ((this._NgayHetHieuLuc != value))
				{
					this.OnNgayHetHieuLucChanging(value);
					this.SendPropertyChanging();
					this._NgayHetHieuLuc = value;
					this.SendPropertyChanged("NgayHetHieuLuc");
					this.OnNgayHetHieuLucChanged();
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class stamps NgayLap; it stays null until the caller sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayLap", DbType="DateTime")]
		public System.Nullable<DateTime> NgayLap
		{
			get
			{
				return this._NgayLap;
			}
			set
			{
				if ((this._NgayLap != value))
				{
					this.OnNgayLapChanging(value);
					this.SendPropertyChanging();
					this._NgayLap = value;
					this.SendPropertyChanged("NgayLap");
					this.OnNgayLapChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiLap", DbType="NVarChar(256)")]
		public string NguoiLap
		{
			get
			{
				return this._NguoiLap;
			}
			set
			{
				if ((this._NguoiLap != value))
				{
					this.OnNguoiLapChanging(value);
					this.SendPropertyChanging();
					this._NguoiLap = value;
					this.SendPropertyChanged("NguoiLap");
					this.OnNguoiLapChanged();
				}
			}
		}
		
		/// <summary>
		/// The class treats this as one unparsed string, and as NText it is not part of the
		/// concurrency check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NhomXem", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NhomXem
		{
			get
			{
				return this._NhomXem;
			}
			set
			{
				if ((this._NhomXem != value))
				{
					this.OnNhomXemChanging(value);
					this.SendPropertyChanging();
					this._NhomXem = value;
					this.SendPropertyChanged("NhomXem");
					this.OnNhomXemChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiXem", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiXem
		{
			get
			{
				return this._DanhSachNguoiXem;
			}
			set
			{
				if ((this._DanhSachNguoiXem != value))
				{
					this.OnDanhSachNguoiXemChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiXem = value;
					this.SendPropertyChanged("DanhSachNguoiXem");
					this.OnDanhSachNguoiXemChanged();
				}
			}
		}
		
		/// <summary>
		/// For bool? the lifted != treats null as unequal to true or false, so true to null fires
		/// both events and null to null fires none.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loai", DbType="Bit")]
		public System.Nullable<bool> Loai
		{
			get
			{
				return this._Loai;
			}
			set
			{
				if ((this._Loai != value))
				{
					this.OnLoaiChanging(value);
					this.SendPropertyChanging();
					this._Loai = value;
					this.SendPropertyChanged("Loai");
					this.OnLoaiChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can hook every change. Without the null check, a setter would
		/// throw when nothing listens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is built on each call because it carries the property name, unlike the
		/// shared changing args.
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
