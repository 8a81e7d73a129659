/*
 * Maps each row of the dbo.QuanLyCongViec table to one QuanLyCongViec object for LINQ to SQL. Each
 * column has a private field and a public property whose ColumnAttribute names that field as its
 * storage. Every setter runs the same steps: compare with the current value, call the partial
 * OnXChanging hook, raise PropertyChanging, store the value, raise PropertyChanged with the
 * property name, then call OnXChanged. The change tracker uses the PropertyChanging event to
 * capture the row before its first edit. The partial hooks let another part of this partial class
 * validate or react without touching these accessors.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuanLyCongViec")]
	public partial class QuanLyCongViec : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is sent on every PropertyChanging.
		/// Listeners learn that some column is about to change, but not which one; only
		/// PropertyChanged carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the primary key; it stays 0 until a caller or a query result sets it, because
		/// nothing in this class assigns it.
		/// </summary>
		private int _Id;
		
		private string _Ma;
		
		private string _NoiDung;
		
		private System.Nullable<System.DateTime> _ThoiGianBatDau;
		
		private System.Nullable<System.DateTime> _ThoiGianKetThuc;
		
		private System.Nullable<System.DateTime> _ThoiGianCanhBao;
		
		private System.Nullable<System.DateTime> _ThoiGianDoc;
		
		private System.Nullable<System.DateTime> _ThoiGianChoYKien;
		
		private System.Nullable<System.DateTime> _ThoiGianHoanThanh;
		
		private System.Nullable<System.DateTime> _NgayNhan;
		
		private string _DanhSachNguoiXuLyCongViec;
		
		private System.Nullable<long> _RootID;
		
		private System.Nullable<long> _ParentID;
		
		private System.Nullable<byte> _TrangThai;
		
		private System.Nullable<byte> _TrangThaiHienThi;
		
		private System.Nullable<byte> _TrangThaiCaNhan;
		
		private System.Nullable<byte> _TrangThaiChoYKien;
		
		private System.Nullable<bool> _Sms;
		
		private System.Nullable<bool> _Email;
		
		private System.Nullable<bool> _TinNhanNoiBo;
		
		private System.Nullable<int> _LoaiCongViecId;
		
		private System.Nullable<int> _NhomCongViecId;
		
		private System.Nullable<byte> _DoUuTien;
		
		private string _VaiTro;
		
		private string _DanhSacHoSo;
		
		private string _DanhSachVanBan;
		
		private string _NguoiGiao;
		
		private string _NguoiNhan;
		
		private string _LuongXuLy;
		
		private string _YKienXuLy;
		
		private string _CVLog;
		
		private System.Nullable<bool> _CanhBao;
		
		private string _LoaiCanhBao;
		
		private System.Nullable<System.DateTime> _GioPhutCanhBao;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// When another part of this partial class implements them, LINQ to SQL calls OnLoaded
		/// after filling an object from a query result. It calls OnValidate with the pending
		/// insert, update or delete action during SubmitChanges.
		/// </summary>
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		/// <summary>
		/// OnCreated runs from the constructor, so it fires both for objects built by callers and
		/// for objects filled from the database, before any column value is set.
		/// </summary>
		partial void OnCreated();
		/// <summary>
		/// Each Changing hook receives the incoming value while the field still holds the old one.
		/// Each Changed hook runs after the field is stored and PropertyChanged is raised. A call
		/// to a hook with no implementing declaration does nothing.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnMaChanging(string value);
		partial void OnMaChanged();
		partial void OnNoiDungChanging(string value);
		partial void OnNoiDungChanged();
		partial void OnThoiGianBatDauChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianBatDauChanged();
		partial void OnThoiGianKetThucChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianKetThucChanged();
		partial void OnThoiGianCanhBaoChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianCanhBaoChanged();
		partial void OnThoiGianDocChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianDocChanged();
		partial void OnThoiGianChoYKienChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianChoYKienChanged();
		partial void OnThoiGianHoanThanhChanging(System.Nullable<System.DateTime> value);
		partial void OnThoiGianHoanThanhChanged();
		partial void OnNgayNhanChanging(System.Nullable<System.DateTime> value);
		partial void OnNgayNhanChanged();
		partial void OnDanhSachNguoiXuLyCongViecChanging(string value);
		partial void OnDanhSachNguoiXuLyCongViecChanged();
		partial void OnRootIDChanging(System.Nullable<long> value);
		partial void OnRootIDChanged();
		partial void OnParentIDChanging(System.Nullable<long> value);
		partial void OnParentIDChanged();
		partial void OnTrangThaiChanging(System.Nullable<byte> value);
		partial void OnTrangThaiChanged();
		partial void OnTrangThaiHienThiChanging(System.Nullable<byte> value);
		partial void OnTrangThaiHienThiChanged();
		partial void OnTrangThaiCaNhanChanging(System.Nullable<byte> value);
		partial void OnTrangThaiCaNhanChanged();
		partial void OnTrangThaiChoYKienChanging(System.Nullable<byte> value);
		partial void OnTrangThaiChoYKienChanged();
		partial void OnSmsChanging(System.Nullable<bool> value);
		partial void OnSmsChanged();
		partial void OnEmailChanging(System.Nullable<bool> value);
		partial void OnEmailChanged();
		partial void OnTinNhanNoiBoChanging(System.Nullable<bool> value);
		partial void OnTinNhanNoiBoChanged();
		partial void OnLoaiCongViecIdChanging(System.Nullable<int> value);
		partial void OnLoaiCongViecIdChanged();
		partial void OnNhomCongViecIdChanging(System.Nullable<int> value);
		partial void OnNhomCongViecIdChanged();
		partial void OnDoUuTienChanging(System.Nullable<byte> value);
		partial void OnDoUuTienChanged();
		partial void OnVaiTroChanging(string value);
		partial void OnVaiTroChanged();
		partial void OnDanhSacHoSoChanging(string value);
		partial void OnDanhSacHoSoChanged();
		partial void OnDanhSachVanBanChanging(string value);
		partial void OnDanhSachVanBanChanged();
		partial void OnNguoiGiaoChanging(string value);
		partial void OnNguoiGiaoChanged();
		partial void OnNguoiNhanChanging(string value);
		partial void OnNguoiNhanChanged();
		partial void OnLuongXuLyChanging(string value);
		partial void OnLuongXuLyChanged();
		partial void OnYKienXuLyChanging(string value);
		partial void OnYKienXuLyChanged();
		partial void OnCVLogChanging(string value);
		partial void OnCVLogChanged();
		partial void OnCanhBaoChanging(System.Nullable<bool> value);
		partial void OnCanhBaoChanged();
		partial void OnLoaiCanhBaoChanging(string value);
		partial void OnLoaiCanhBaoChanged();
		partial void OnGioPhutCanhBaoChanging(System.Nullable<System.DateTime> value);
		partial void OnGioPhutCanhBaoChanged();
		#endregion
		
		/// <summary>
		/// The constructor only runs OnCreated, so every field keeps its default: 0 for _Id and
		/// null for every string and nullable. A new object therefore has a null Ma until it is
		/// set.
		/// </summary>
		public QuanLyCongViec()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Id is the key LINQ to SQL uses for object identity and in the WHERE clause of updates
		/// and deletes. IsDbGenerated is not set, so whatever _Id holds (0 by default) is written
		/// on insert and nothing is read back.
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
				// Equal values return early with no hooks or events, so assigning the same Id
				// twice leaves the change tracker untouched.
				if ((this._Id != value))
				{
					// The Changing hook runs first so it can throw before listeners hear of the
					// change. If it throws, _Id is unchanged and neither event is raised.
					this.OnIdChanging(value);
					// PropertyChanging must come before the write, because the tracker copies the
					// original values on this event. Raising it after the assignment would record
					// the new value as the original.
					this.SendPropertyChanging();
					this._Id = value;
					// The exact property name lets bindings refresh only this member. A misspelled
					// string would still compile but would name nothing.
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false matches the NOT NULL column, but the setter itself accepts null. The
		/// rule is left to the mapping and the database column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ma", DbType="NVarChar(128) NOT NULL", CanBeNull=false)]
		public string Ma
		{
			get
			{
				return this._Ma;
			}
			set
			{
				// String != compares contents, not references, so assigning an equal string held
				// in a different instance raises no events.
				if ((this._Ma != value))
				{
					this.OnMaChanging(value);
					this.SendPropertyChanging();
					this._Ma = value;
					this.SendPropertyChanged("Ma");
					this.OnMaChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this NText column out of the concurrency check in UPDATE and
		/// DELETE statements, because SQL Server cannot compare NText with =. Columns without this
		/// setting keep the default check.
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
		
		/// <summary>
		/// Null and a value compare unequal in the setter. Moving from null to any date, or from a
		/// date back to null, always fires the hooks and both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianBatDau", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianBatDau
		{
			get
			{
				return this._ThoiGianBatDau;
			}
			set
			{
				// Two DateTime? values are equal when both are null, or when both hold the same
				// ticks regardless of Kind. A local and a UTC value with equal ticks therefore
				// count as no change.
				if ((this._ThoiGianBatDau != value))
				{
					this.OnThoiGianBatDauChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianBatDau = value;
					this.SendPropertyChanged("ThoiGianBatDau");
					this.OnThoiGianBatDauChanged();
				}
			}
		}
		
		/// <summary>
		/// No setter compares one DateTime column with another; each looks only at its own old
		/// value. Any ordering among these timestamps is left to callers or to hooks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianKetThuc", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianKetThuc
		{
			get
			{
				return this._ThoiGianKetThuc;
			}
			set
			{
				if ((this._ThoiGianKetThuc != value))
				{
					this.OnThoiGianKetThucChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianKetThuc = value;
					this.SendPropertyChanged("ThoiGianKetThuc");
					this.OnThoiGianKetThucChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianCanhBao", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianCanhBao
		{
			get
			{
				return this._ThoiGianCanhBao;
			}
			set
			{
				if ((this._ThoiGianCanhBao != value))
				{
					this.OnThoiGianCanhBaoChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianCanhBao = value;
					this.SendPropertyChanged("ThoiGianCanhBao");
					this.OnThoiGianCanhBaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianDoc", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianDoc
		{
			get
			{
				return this._ThoiGianDoc;
			}
			set
			{
				if ((this._ThoiGianDoc != value))
				{
					this.OnThoiGianDocChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianDoc = value;
					this.SendPropertyChanged("ThoiGianDoc");
					this.OnThoiGianDocChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianChoYKien", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianChoYKien
		{
			get
			{
				return this._ThoiGianChoYKien;
			}
			set
			{
				if ((this._ThoiGianChoYKien != value))
				{
					this.OnThoiGianChoYKienChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianChoYKien = value;
					this.SendPropertyChanged("ThoiGianChoYKien");
					this.OnThoiGianChoYKienChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThoiGianHoanThanh", DbType="DateTime")]
		public System.Nullable<System.DateTime> ThoiGianHoanThanh
		{
			get
			{
				return this._ThoiGianHoanThanh;
			}
			set
			{
				if ((this._ThoiGianHoanThanh != value))
				{
					this.OnThoiGianHoanThanhChanging(value);
					this.SendPropertyChanging();
					this._ThoiGianHoanThanh = value;
					this.SendPropertyChanged("ThoiGianHoanThanh");
					this.OnThoiGianHoanThanhChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayNhan", DbType="DateTime")]
		public System.Nullable<System.DateTime> NgayNhan
		{
			get
			{
				return this._NgayNhan;
			}
			set
			{
				if ((this._NgayNhan != value))
				{
					this.OnNgayNhanChanging(value);
					this.SendPropertyChanging();
					this._NgayNhan = value;
					this.SendPropertyChanged("NgayNhan");
					this.OnNgayNhanChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as one NText string. Nothing here splits or checks its contents, and like NoiDung
		/// it is left out of the update check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiXuLyCongViec", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiXuLyCongViec
		{
			get
			{
				return this._DanhSachNguoiXuLyCongViec;
			}
			set
			{
				if ((this._DanhSachNguoiXuLyCongViec != value))
				{
					this.OnDanhSachNguoiXuLyCongViecChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiXuLyCongViec = value;
					this.SendPropertyChanged("DanhSachNguoiXuLyCongViec");
					this.OnDanhSachNguoiXuLyCongViecChanged();
				}
			}
		}
		
		/// <summary>
		/// RootID and ParentID are BigInt columns mapped to long? with no AssociationAttribute. No
		/// navigation property or relation tracking ties them to other rows in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RootID", DbType="BigInt")]
		public System.Nullable<long> RootID
		{
			get
			{
				return this._RootID;
			}
			set
			{
				if ((this._RootID != value))
				{
					this.OnRootIDChanging(value);
					this.SendPropertyChanging();
					this._RootID = value;
					this.SendPropertyChanged("RootID");
					this.OnRootIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentID", DbType="BigInt")]
		public System.Nullable<long> ParentID
		{
			get
			{
				return this._ParentID;
			}
			set
			{
				if ((this._ParentID != value))
				{
					this.OnParentIDChanging(value);
					this.SendPropertyChanging();
					this._ParentID = value;
					this.SendPropertyChanged("ParentID");
					this.OnParentIDChanged();
				}
			}
		}
		
		/// <summary>
		/// TinyInt maps to byte?, so the value is 0 to 255 or null. Going from null to 0 fires both
		/// events because null != 0, while assigning 0 over 0 fires nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThai", DbType="TinyInt")]
		public System.Nullable<byte> TrangThai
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThaiHienThi", DbType="TinyInt")]
		public System.Nullable<byte> TrangThaiHienThi
		{
			get
			{
				return this._TrangThaiHienThi;
			}
			set
			{
				if ((this._TrangThaiHienThi != value))
				{
					this.OnTrangThaiHienThiChanging(value);
					this.SendPropertyChanging();
					this._TrangThaiHienThi = value;
					this.SendPropertyChanged("TrangThaiHienThi");
					this.OnTrangThaiHienThiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThaiCaNhan", DbType="TinyInt")]
		public System.Nullable<byte> TrangThaiCaNhan
		{
			get
			{
				return this._TrangThaiCaNhan;
			}
			set
			{
				if ((this._TrangThaiCaNhan != value))
				{
					this.OnTrangThaiCaNhanChanging(value);
					this.SendPropertyChanging();
					this._TrangThaiCaNhan = value;
					this.SendPropertyChanged("TrangThaiCaNhan");
					this.OnTrangThaiCaNhanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThaiChoYKien", DbType="TinyInt")]
		public System.Nullable<byte> TrangThaiChoYKien
		{
			get
			{
				return this._TrangThaiChoYKien;
			}
			set
			{
				if ((this._TrangThaiChoYKien != value))
				{
					this.OnTrangThaiChoYKienChanging(value);
					this.SendPropertyChanging();
					this._TrangThaiChoYKien = value;
					this.SendPropertyChanged("TrangThaiChoYKien");
					this.OnTrangThaiChoYKienChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit columns map to bool?, giving three states: null, false and true. Changing null to
		/// false counts as a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sms", DbType="Bit")]
		public System.Nullable<bool> Sms
		{
			get
			{
				return this._Sms;
			}
			set
			{
				if ((this._Sms != value))
				{
					this.OnSmsChanging(value);
					this.SendPropertyChanging();
					this._Sms = value;
					this.SendPropertyChanged("Sms");
					this.OnSmsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="Bit")]
		public System.Nullable<bool> Email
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TinNhanNoiBo", DbType="Bit")]
		public System.Nullable<bool> TinNhanNoiBo
		{
			get
			{
				return this._TinNhanNoiBo;
			}
			set
			{
				if ((this._TinNhanNoiBo != value))
				{
					this.OnTinNhanNoiBoChanging(value);
					this.SendPropertyChanging();
					this._TinNhanNoiBo = value;
					this.SendPropertyChanged("TinNhanNoiBo");
					this.OnTinNhanNoiBoChanged();
				}
			}
		}
		
		/// <summary>
		/// An Int column with no association. The value is stored as a number only and is not
		/// checked against any other table here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiCongViecId", DbType="Int")]
		public System.Nullable<int> LoaiCongViecId
		{
			get
			{
				return this._LoaiCongViecId;
			}
			set
			{
				if ((this._LoaiCongViecId != value))
				{
					this.OnLoaiCongViecIdChanging(value);
					this.SendPropertyChanging();
					this._LoaiCongViecId = value;
					this.SendPropertyChanged("LoaiCongViecId");
					this.OnLoaiCongViecIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NhomCongViecId", DbType="Int")]
		public System.Nullable<int> NhomCongViecId
		{
			get
			{
				return this._NhomCongViecId;
			}
			set
			{
				if ((this._NhomCongViecId != value))
				{
					this.OnNhomCongViecIdChanging(value);
					this.SendPropertyChanging();
					this._NhomCongViecId = value;
					this.SendPropertyChanged("NhomCongViecId");
					this.OnNhomCongViecIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoUuTien", DbType="TinyInt")]
		public System.Nullable<byte> DoUuTien
		{
			get
			{
				return this._DoUuTien;
			}
			set
			{
				if ((this._DoUuTien != value))
				{
					this.OnDoUuTienChanging(value);
					this.SendPropertyChanging();
					this._DoUuTien = value;
					this.SendPropertyChanged("DoUuTien");
					this.OnDoUuTienChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(256) limits the column, but the setter does not check length. A longer string
		/// is only rejected when the database receives it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VaiTro", DbType="NVarChar(256)")]
		public string VaiTro
		{
			get
			{
				return this._VaiTro;
			}
			set
			{
				if ((this._VaiTro != value))
				{
					this.OnVaiTroChanging(value);
					this.SendPropertyChanging();
					this._VaiTro = value;
					this.SendPropertyChanged("VaiTro");
					this.OnVaiTroChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSacHoSo", DbType="NVarChar(256)")]
		public string DanhSacHoSo
		{
			get
			{
				return this._DanhSacHoSo;
			}
			set
			{
				if ((this._DanhSacHoSo != value))
				{
					this.OnDanhSacHoSoChanging(value);
					this.SendPropertyChanging();
					this._DanhSacHoSo = value;
					this.SendPropertyChanged("DanhSacHoSo");
					this.OnDanhSacHoSoChanged();
				}
			}
		}
		
		/// <summary>
		/// This column allows up to 500 characters, more than the 256 of the neighbouring string
		/// columns. Again, only the database enforces the limit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachVanBan", DbType="NVarChar(500)")]
		public string DanhSachVanBan
		{
			get
			{
				return this._DanhSachVanBan;
			}
			set
			{
				if ((this._DanhSachVanBan != value))
				{
					this.OnDanhSachVanBanChanging(value);
					this.SendPropertyChanging();
					this._DanhSachVanBan = value;
					this.SendPropertyChanged("DanhSachVanBan");
					this.OnDanhSachVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiGiao", DbType="NVarChar(256)")]
		public string NguoiGiao
		{
			get
			{
				return this._NguoiGiao;
			}
			set
			{
				if ((this._NguoiGiao != value))
				{
					this.OnNguoiGiaoChanging(value);
					this.SendPropertyChanging();
					this._NguoiGiao = value;
					this.SendPropertyChanged("NguoiGiao");
					this.OnNguoiGiaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiNhan", DbType="NVarChar(256)")]
		public string NguoiNhan
		{
			get
			{
				return this._NguoiNhan;
			}
			set
			{
				if ((this._NguoiNhan != value))
				{
					this.OnNguoiNhanChanging(value);
					this.SendPropertyChanging();
					this._NguoiNhan = value;
					this.SendPropertyChanged("NguoiNhan");
					this.OnNguoiNhanChanged();
				}
			}
		}
		
		/// <summary>
		/// Because this NText column is outside the concurrency check, a concurrent edit that
		/// touched only NText columns is overwritten without a conflict being reported.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LuongXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string LuongXuLy
		{
			get
			{
				return this._LuongXuLy;
			}
			set
			{
				if ((this._LuongXuLy != value))
				{
					this.OnLuongXuLyChanging(value);
					this.SendPropertyChanging();
					this._LuongXuLy = value;
					this.SendPropertyChanged("LuongXuLy");
					this.OnLuongXuLyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_YKienXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string YKienXuLy
		{
			get
			{
				return this._YKienXuLy;
			}
			set
			{
				if ((this._YKienXuLy != value))
				{
					this.OnYKienXuLyChanging(value);
					this.SendPropertyChanging();
					this._YKienXuLy = value;
					this.SendPropertyChanged("YKienXuLy");
					this.OnYKienXuLyChanged();
				}
			}
		}
		
		/// <summary>
		/// Each assignment replaces the whole stored string. Any text meant to build on the
		/// previous value has to be combined by the caller before it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CVLog", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string CVLog
		{
			get
			{
				return this._CVLog;
			}
			set
			{
				if ((this._CVLog != value))
				{
					this.OnCVLogChanging(value);
					this.SendPropertyChanging();
					this._CVLog = value;
					this.SendPropertyChanged("CVLog");
					this.OnCVLogChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CanhBao", DbType="Bit")]
		public System.Nullable<bool> CanhBao
		{
			get
			{
				return this._CanhBao;
			}
			set
			{
				if ((this._CanhBao != value))
				{
					this.OnCanhBaoChanging(value);
					this.SendPropertyChanging();
					this._CanhBao = value;
					this.SendPropertyChanged("CanhBao");
					this.OnCanhBaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiCanhBao", DbType="NVarChar(128)")]
		public string LoaiCanhBao
		{
			get
			{
				return this._LoaiCanhBao;
			}
			set
			{
				if ((this._LoaiCanhBao != value))
				{
					this.OnLoaiCanhBaoChanging(value);
					this.SendPropertyChanging();
					this._LoaiCanhBao = value;
					this.SendPropertyChanged("LoaiCanhBao");
					this.OnLoaiCanhBaoChanged();
				}
			}
		}
		
		/// <summary>
		/// SQL DateTime rounds times to about 3 ms and its range does not reach DateTime.MinValue.
		/// That value cannot be saved, and a value read back may differ by a few milliseconds from
		/// the one assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GioPhutCanhBao", DbType="DateTime")]
		public System.Nullable<System.DateTime> GioPhutCanhBao
		{
			get
			{
				return this._GioPhutCanhBao;
			}
			set
			{
				if ((this._GioPhutCanhBao != value))
				{
					this.OnGioPhutCanhBaoChanging(value);
					this.SendPropertyChanging();
					this._GioPhutCanhBao = value;
					this.SendPropertyChanged("GioPhutCanhBao");
					this.OnGioPhutCanhBaoChanged();
				}
			}
		}
		
		/// <summary>
		/// LINQ to SQL subscribes to PropertyChanging once the object is attached to a DataContext.
		/// With no subscriber, the Send methods do nothing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Checks for subscribers before invoking, so a detached object with no listeners changes
		/// its fields without raising anything or throwing NullReferenceException. It is virtual,
		/// so a subclass can intercept the notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates new PropertyChangedEventArgs on each call, carrying the name passed by the
		/// setter. Unlike the changing side, these listeners learn which column changed.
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
