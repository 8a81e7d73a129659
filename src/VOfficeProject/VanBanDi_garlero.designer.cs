using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;

#pragma warning disable 1591

namespace VOfficeProject
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanDi_garlero")]
	public partial class VanBanDi_garlero : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private string _TenVanBan;
		
		private string _VanBanID;
		
		private System.Nullable<int> _LoaiSoPhatHanhId;

		private string _TraLoiCongVan;
		
		private string _Version;
		
		private System.Nullable<long> _SoBan;

		private System.Nullable<long> _SoTrang;
		
		private string _TrichYeu;

		private string _DonViNhanHoSo;
		
		private System.Nullable<System.DateTime> _NgayVanBan;
		
		private System.Nullable<System.DateTime> _NgayDen;
		
		private System.Nullable<System.DateTime> _NgayChuyen;
		
		private string _SoVanBanDi;
		
		private System.Nullable<System.DateTime> _HanXuLy;
		
		private string _GhiChu;
		
		private string _SoGhiSo;
		
		private System.Nullable<bool> _HoiBao;
		
		private string _VanBanLienQuan;
		
		private System.Nullable<byte> _TrangThai;
		
		private System.Nullable<byte> _TrangThaiHienThi;
		
		private string _Flag;

		private string _NhomXuLyTiep;

		private string _NhomXem;

		private string _NhomTruoc;
		
		private string _NguoiChuTri;
		
		private string _NguoiPhuTrach;

		private string _NguoiTheoDoi;
		
		private System.Nullable<bool> _SMS;
		
		private System.Nullable<bool> _Email;

		private string _VanBanDanhDau;
		
		private System.Nullable<int> _CapKyId;
		
		private System.Nullable<int> _TheLoaiId;
		
		private string _NguoiKy;
		
		private System.Nullable<int> _LoaiVanBanId;

		private string _DanhSachHoSo;

		private string _DanhSachNguoiXem;
		
		private string _NguoiTao;

		private string _DanhSachNguoiChoYKien;

		private string _DanhSachNguoiChuaXuLy;

		private string _DanhSachNguoiDangXuLy;

		private string _DanhSachNguoiDaXuLy;

		private string _DanhSachNguoiKhongXuLy;

		private string _LuongXuLy;

		private string _YKienXuLy;

		private string _vbdLog;
		
		private string _ThuKy;
		
		private string _KyNhan;
		
		private System.Nullable<int> _DoMatId;
		
		private System.Nullable<int> _DoKhanId;
		
		private string _TrichYeuKhongDau;
		
		private string _LoaiVanBanKhongDau;
		
		private System.Nullable<int> _Nam;
		
		private System.Nullable<int> _Thang;

		private string _DonViSoanThao;
		
		private System.Nullable<bool> _isRelease;
		
		private System.Nullable<int> _SteeringType;
		
		private System.Nullable<int> _BussinessDocType;
		
		private System.Nullable<int> _Paper;

		private string _ToList;

		private string _ResponseFor;

		private string _ReplacementInfoList;
		
		private string _DocumentId;
		
		private string _BussinessDocReason;
		
		private System.Nullable<int> _SignStatus;
		
		private System.Nullable<bool> _IsDang;
		
		private EntitySet<VanBanDi_TraLoi_Link> _VanBanDi_TraLoi_Links;
		
		#region Extensibility Method Definitions
		partial void OnLoaded();
		partial void OnValidate(System.Data.Linq.ChangeAction action);
		partial void OnCreated();
		partial void OnIdChanging(long value);
		partial void OnIdChanged();
		partial void OnTenVanBanChanging(string value);
		partial void OnTenVanBanChanged();
		partial void OnVanBanIDChanging(string value);
		partial void OnVanBanIDChanged();
		partial void OnLoaiSoPhatHanhIdChanging(System.Nullable<int> value);
		partial void OnLoaiSoPhatHanhIdChanged();
		partial void OnTraLoiCongVanChanging(string value);
		partial void OnTraLoiCongVanChanged();
		partial void OnVersionChanging(string value);
		partial void OnVersionChanged();
		partial void OnSoBanChanging(System.Nullable<long> value);
		partial void OnSoBanChanged();
		partial void OnSoTrangChanging(System.Nullable<long> value);
		partial void OnSoTrangChanged();
		partial void OnTrichYeuChanging(string value);
		partial void OnTrichYeuChanged();
		partial void OnDonViNhanHoSoChanging(string value);
		partial void OnDonViNhanHoSoChanged();
		partial void OnNgayVanBanChanging(System.Nullable<System.DateTime> value);
		partial void OnNgayVanBanChanged();
		partial void OnNgayDenChanging(System.Nullable<System.DateTime> value);
		partial void OnNgayDenChanged();
		partial void OnNgayChuyenChanging(System.Nullable<System.DateTime> value);
		partial void OnNgayChuyenChanged();
		partial void OnSoVanBanDiChanging(string value);
		partial void OnSoVanBanDiChanged();
		partial void OnHanXuLyChanging(System.Nullable<System.DateTime> value);
		partial void OnHanXuLyChanged();
		partial void OnGhiChuChanging(string value);
		partial void OnGhiChuChanged();
		partial void OnSoGhiSoChanging(string value);
		partial void OnSoGhiSoChanged();
		partial void OnHoiBaoChanging(System.Nullable<bool> value);
		partial void OnHoiBaoChanged();
		partial void OnVanBanLienQuanChanging(string value);
		partial void OnVanBanLienQuanChanged();
		partial void OnTrangThaiChanging(System.Nullable<byte> value);
		partial void OnTrangThaiChanged();
		partial void OnTrangThaiHienThiChanging(System.Nullable<byte> value);
		partial void OnTrangThaiHienThiChanged();
		partial void OnFlagChanging(string value);
		partial void OnFlagChanged();
		partial void OnNhomXuLyTiepChanging(string value);
		partial void OnNhomXuLyTiepChanged();
		partial void OnNhomXemChanging(string value);
		partial void OnNhomXemChanged();
		partial void OnNhomTruocChanging(string value);
		partial void OnNhomTruocChanged();
		partial void OnNguoiChuTriChanging(string value);
		partial void OnNguoiChuTriChanged();
		partial void OnNguoiPhuTrachChanging(string value);
		partial void OnNguoiPhuTrachChanged();
		partial void OnNguoiTheoDoiChanging(string value);
		partial void OnNguoiTheoDoiChanged();
		partial void OnSMSChanging(System.Nullable<bool> value);
		partial void OnSMSChanged();
		partial void OnEmailChanging(System.Nullable<bool> value);
		partial void OnEmailChanged();
		partial void OnVanBanDanhDauChanging(string value);
		partial void OnVanBanDanhDauChanged();
		partial void OnCapKyIdChanging(System.Nullable<int> value);
		partial void OnCapKyIdChanged();
		partial void OnTheLoaiIdChanging(System.Nullable<int> value);
		partial void OnTheLoaiIdChanged();
		partial void OnNguoiKyChanging(string value);
		partial void OnNguoiKyChanged();
		partial void OnLoaiVanBanIdChanging(System.Nullable<int> value);
		partial void OnLoaiVanBanIdChanged();
		partial void OnDanhSachHoSoChanging(string value);
		partial void OnDanhSachHoSoChanged();
		partial void OnDanhSachNguoiXemChanging(string value);
		partial void OnDanhSachNguoiXemChanged();
		partial void OnNguoiTaoChanging(string value);
		partial void OnNguoiTaoChanged();
		partial void OnDanhSachNguoiChoYKienChanging(string value);
		partial void OnDanhSachNguoiChoYKienChanged();
		partial void OnDanhSachNguoiChuaXuLyChanging(string value);
		partial void OnDanhSachNguoiChuaXuLyChanged();
		partial void OnDanhSachNguoiDangXuLyChanging(string value);
		partial void OnDanhSachNguoiDangXuLyChanged();
		partial void OnDanhSachNguoiDaXuLyChanging(string value);
		partial void OnDanhSachNguoiDaXuLyChanged();
		partial void OnDanhSachNguoiKhongXuLyChanging(string value);
		partial void OnDanhSachNguoiKhongXuLyChanged();
		partial void OnLuongXuLyChanging(string value);
		partial void OnLuongXuLyChanged();
		partial void OnYKienXuLyChanging(string value);
		partial void OnYKienXuLyChanged();
		partial void OnvbdLogChanging(string value);
		partial void OnvbdLogChanged();
		partial void OnThuKyChanging(string value);
		partial void OnThuKyChanged();
		partial void OnKyNhanChanging(string value);
		partial void OnKyNhanChanged();
		partial void OnDoMatIdChanging(System.Nullable<int> value);
		partial void OnDoMatIdChanged();
		partial void OnDoKhanIdChanging(System.Nullable<int> value);
		partial void OnDoKhanIdChanged();
		partial void OnTrichYeuKhongDauChanging(string value);
		partial void OnTrichYeuKhongDauChanged();
		partial void OnLoaiVanBanKhongDauChanging(string value);
		partial void OnLoaiVanBanKhongDauChanged();
		partial void OnNamChanging(System.Nullable<int> value);
		partial void OnNamChanged();
		partial void OnThangChanging(System.Nullable<int> value);
		partial void OnThangChanged();
		partial void OnDonViSoanThaoChanging(string value);
		partial void OnDonViSoanThaoChanged();
		partial void OnisReleaseChanging(System.Nullable<bool> value);
		partial void OnisReleaseChanged();
		partial void OnSteeringTypeChanging(System.Nullable<int> value);
		partial void OnSteeringTypeChanged();
		partial void OnBussinessDocTypeChanging(System.Nullable<int> value);
		partial void OnBussinessDocTypeChanged();
		partial void OnPaperChanging(System.Nullable<int> value);
		partial void OnPaperChanged();
		partial void OnToListChanging(string value);
		partial void OnToListChanged();
		partial void OnResponseForChanging(string value);
		partial void OnResponseForChanged();
		partial void OnReplacementInfoListChanging(string value);
		partial void OnReplacementInfoListChanged();
		partial void OnDocumentIdChanging(string value);
		partial void OnDocumentIdChanged();
		partial void OnBussinessDocReasonChanging(string value);
		partial void OnBussinessDocReasonChanged();
		partial void OnSignStatusChanging(System.Nullable<int> value);
		partial void OnSignStatusChanged();
		partial void OnIsDangChanging(System.Nullable<bool> value);
		partial void OnIsDangChanged();
		#endregion
		
		public VanBanDi_garlero()
		{
			this._VanBanDi_TraLoi_Links = new EntitySet<VanBanDi_TraLoi_Link>(new Action<VanBanDi_TraLoi_Link>(this.attach_VanBanDi_TraLoi_Links), new Action<VanBanDi_TraLoi_Link>(this.detach_VanBanDi_TraLoi_Links));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenVanBan", DbType="NVarChar(800)")]
		public string TenVanBan
		{
			get
			{
				return this._TenVanBan;
			}
			set
			{
				if ((this._TenVanBan != value))
				{
					this.OnTenVanBanChanging(value);
					this.SendPropertyChanging();
					this._TenVanBan = value;
					this.SendPropertyChanged("TenVanBan");
					this.OnTenVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanID", DbType="NVarChar(256)")]
		public string VanBanID
		{
			get
			{
				return this._VanBanID;
			}
			set
			{
				if ((this._VanBanID != value))
				{
					this.OnVanBanIDChanging(value);
					this.SendPropertyChanging();
					this._VanBanID = value;
					this.SendPropertyChanged("VanBanID");
					this.OnVanBanIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiSoPhatHanhId", DbType="Int")]
		public System.Nullable<int> LoaiSoPhatHanhId
		{
			get
			{
				return this._LoaiSoPhatHanhId;
			}
			set
			{
				if ((this._LoaiSoPhatHanhId != value))
				{
					this.OnLoaiSoPhatHanhIdChanging(value);
					this.SendPropertyChanging();
					this._LoaiSoPhatHanhId = value;
					this.SendPropertyChanged("LoaiSoPhatHanhId");
					this.OnLoaiSoPhatHanhIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TraLoiCongVan", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string TraLoiCongVan
		{
			get
			{
				return this._TraLoiCongVan;
			}
			set
			{
				if ((this._TraLoiCongVan != value))
				{
					this.OnTraLoiCongVanChanging(value);
					this.SendPropertyChanging();
					this._TraLoiCongVan = value;
					this.SendPropertyChanged("TraLoiCongVan");
					this.OnTraLoiCongVanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="NVarChar(50)")]
		public string Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.OnVersionChanging(value);
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
					this.OnVersionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoBan", DbType="BigInt")]
		public System.Nullable<long> SoBan
		{
			get
			{
				return this._SoBan;
			}
			set
			{
				if ((this._SoBan != value))
				{
					this.OnSoBanChanging(value);
					this.SendPropertyChanging();
					this._SoBan = value;
					this.SendPropertyChanged("SoBan");
					this.OnSoBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoTrang", DbType="BigInt")]
		public System.Nullable<long> SoTrang
		{
			get
			{
				return this._SoTrang;
			}
			set
			{
				if ((this._SoTrang != value))
				{
					this.OnSoTrangChanging(value);
					this.SendPropertyChanging();
					this._SoTrang = value;
					this.SendPropertyChanged("SoTrang");
					this.OnSoTrangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrichYeu", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string TrichYeu
		{
			get
			{
				return this._TrichYeu;
			}
			set
			{
				if ((this._TrichYeu != value))
				{
					this.OnTrichYeuChanging(value);
					this.SendPropertyChanging();
					this._TrichYeu = value;
					this.SendPropertyChanged("TrichYeu");
					this.OnTrichYeuChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DonViNhanHoSo", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DonViNhanHoSo
		{
			get
			{
				return this._DonViNhanHoSo;
			}
			set
			{
				if ((this._DonViNhanHoSo != value))
				{
					this.OnDonViNhanHoSoChanging(value);
					this.SendPropertyChanging();
					this._DonViNhanHoSo = value;
					this.SendPropertyChanged("DonViNhanHoSo");
					this.OnDonViNhanHoSoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayVanBan", DbType="DateTime")]
		public System.Nullable<System.DateTime> NgayVanBan
		{
			get
			{
				return this._NgayVanBan;
			}
			set
			{
				if ((this._NgayVanBan != value))
				{
					this.OnNgayVanBanChanging(value);
					this.SendPropertyChanging();
					this._NgayVanBan = value;
					this.SendPropertyChanged("NgayVanBan");
					this.OnNgayVanBanChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayDen", DbType="DateTime")]
		public System.Nullable<System.DateTime> NgayDen
		{
			get
			{
				return this._NgayDen;
			}
			set
			{
				if ((this._NgayDen != value))
				{
					this.OnNgayDenChanging(value);
					this.SendPropertyChanging();
					this._NgayDen = value;
					this.SendPropertyChanged("NgayDen");
					this.OnNgayDenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NgayChuyen", DbType="DateTime")]
		public System.Nullable<System.DateTime> NgayChuyen
		{
			get
			{
				return this._NgayChuyen;
			}
			set
			{
				if ((this._NgayChuyen != value))
				{
					this.OnNgayChuyenChanging(value);
					this.SendPropertyChanging();
					this._NgayChuyen = value;
					this.SendPropertyChanged("NgayChuyen");
					this.OnNgayChuyenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoVanBanDi", DbType="NVarChar(12)")]
		public string SoVanBanDi
		{
			get
			{
				return this._SoVanBanDi;
			}
			set
			{
				if ((this._SoVanBanDi != value))
				{
					this.OnSoVanBanDiChanging(value);
					this.SendPropertyChanging();
					this._SoVanBanDi = value;
					this.SendPropertyChanged("SoVanBanDi");
					this.OnSoVanBanDiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HanXuLy", DbType="DateTime")]
		public System.Nullable<System.DateTime> HanXuLy
		{
			get
			{
				return this._HanXuLy;
			}
			set
			{
				if ((this._HanXuLy != value))
				{
					this.OnHanXuLyChanging(value);
					this.SendPropertyChanging();
					this._HanXuLy = value;
					this.SendPropertyChanged("HanXuLy");
					this.OnHanXuLyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GhiChu", DbType="NVarChar(800)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoGhiSo", DbType="NVarChar(800)")]
		public string SoGhiSo
		{
			get
			{
				return this._SoGhiSo;
			}
			set
			{
				if ((this._SoGhiSo != value))
				{
					this.OnSoGhiSoChanging(value);
					this.SendPropertyChanging();
					this._SoGhiSo = value;
					this.SendPropertyChanged("SoGhiSo");
					this.OnSoGhiSoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoiBao", DbType="Bit")]
		public System.Nullable<bool> HoiBao
		{
			get
			{
				return this._HoiBao;
			}
			set
			{
				if ((this._HoiBao != value))
				{
					this.OnHoiBaoChanging(value);
					this.SendPropertyChanging();
					this._HoiBao = value;
					this.SendPropertyChanged("HoiBao");
					this.OnHoiBaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanLienQuan", DbType="NVarChar(800)")]
		public string VanBanLienQuan
		{
			get
			{
				return this._VanBanLienQuan;
			}
			set
			{
				if ((this._VanBanLienQuan != value))
				{
					this.OnVanBanLienQuanChanging(value);
					this.SendPropertyChanging();
					this._VanBanLienQuan = value;
					this.SendPropertyChanged("VanBanLienQuan");
					this.OnVanBanLienQuanChanged();
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Flag", DbType="NChar(10)")]
		public string Flag
		{
			get
			{
				return this._Flag;
			}
			set
			{
				if ((this._Flag != value))
				{
					this.OnFlagChanging(value);
					this.SendPropertyChanging();
					this._Flag = value;
					this.SendPropertyChanged("Flag");
					this.OnFlagChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NhomXuLyTiep", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NhomXuLyTiep
		{
			get
			{
				return this._NhomXuLyTiep;
			}
			set
			{
				if ((this._NhomXuLyTiep != value))
				{
					this.OnNhomXuLyTiepChanging(value);
					this.SendPropertyChanging();
					this._NhomXuLyTiep = value;
					this.SendPropertyChanged("NhomXuLyTiep");
					this.OnNhomXuLyTiepChanged();
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NhomTruoc", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NhomTruoc
		{
			get
			{
				return this._NhomTruoc;
			}
			set
			{
				if ((this._NhomTruoc != value))
				{
					this.OnNhomTruocChanging(value);
					this.SendPropertyChanging();
					this._NhomTruoc = value;
					this.SendPropertyChanged("NhomTruoc");
					this.OnNhomTruocChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiChuTri", DbType="NVarChar(800)")]
		public string NguoiChuTri
		{
			get
			{
				return this._NguoiChuTri;
			}
			set
			{
				if ((this._NguoiChuTri != value))
				{
					this.OnNguoiChuTriChanging(value);
					this.SendPropertyChanging();
					this._NguoiChuTri = value;
					this.SendPropertyChanged("NguoiChuTri");
					this.OnNguoiChuTriChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiPhuTrach", DbType="NVarChar(500)")]
		public string NguoiPhuTrach
		{
			get
			{
				return this._NguoiPhuTrach;
			}
			set
			{
				if ((this._NguoiPhuTrach != value))
				{
					this.OnNguoiPhuTrachChanging(value);
					this.SendPropertyChanging();
					this._NguoiPhuTrach = value;
					this.SendPropertyChanged("NguoiPhuTrach");
					this.OnNguoiPhuTrachChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiTheoDoi", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string NguoiTheoDoi
		{
			get
			{
				return this._NguoiTheoDoi;
			}
			set
			{
				if ((this._NguoiTheoDoi != value))
				{
					this.OnNguoiTheoDoiChanging(value);
					this.SendPropertyChanging();
					this._NguoiTheoDoi = value;
					this.SendPropertyChanged("NguoiTheoDoi");
					this.OnNguoiTheoDoiChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SMS", DbType="Bit")]
		public System.Nullable<bool> SMS
		{
			get
			{
				return this._SMS;
			}
			set
			{
				if ((this._SMS != value))
				{
					this.OnSMSChanging(value);
					this.SendPropertyChanging();
					this._SMS = value;
					this.SendPropertyChanged("SMS");
					this.OnSMSChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanDanhDau", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string VanBanDanhDau
		{
			get
			{
				return this._VanBanDanhDau;
			}
			set
			{
				if ((this._VanBanDanhDau != value))
				{
					this.OnVanBanDanhDauChanging(value);
					this.SendPropertyChanging();
					this._VanBanDanhDau = value;
					this.SendPropertyChanged("VanBanDanhDau");
					this.OnVanBanDanhDauChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CapKyId", DbType="Int")]
		public System.Nullable<int> CapKyId
		{
			get
			{
				return this._CapKyId;
			}
			set
			{
				if ((this._CapKyId != value))
				{
					this.OnCapKyIdChanging(value);
					this.SendPropertyChanging();
					this._CapKyId = value;
					this.SendPropertyChanged("CapKyId");
					this.OnCapKyIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TheLoaiId", DbType="Int")]
		public System.Nullable<int> TheLoaiId
		{
			get
			{
				return this._TheLoaiId;
			}
			set
			{
				if ((this._TheLoaiId != value))
				{
					this.OnTheLoaiIdChanging(value);
					this.SendPropertyChanging();
					this._TheLoaiId = value;
					this.SendPropertyChanged("TheLoaiId");
					this.OnTheLoaiIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiKy", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachHoSo", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachHoSo
		{
			get
			{
				return this._DanhSachHoSo;
			}
			set
			{
				if ((this._DanhSachHoSo != value))
				{
					this.OnDanhSachHoSoChanging(value);
					this.SendPropertyChanging();
					this._DanhSachHoSo = value;
					this.SendPropertyChanged("DanhSachHoSo");
					this.OnDanhSachHoSoChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiTao", DbType="NVarChar(256)")]
		public string NguoiTao
		{
			get
			{
				return this._NguoiTao;
			}
			set
			{
				if ((this._NguoiTao != value))
				{
					this.OnNguoiTaoChanging(value);
					this.SendPropertyChanging();
					this._NguoiTao = value;
					this.SendPropertyChanged("NguoiTao");
					this.OnNguoiTaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiChoYKien", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiChoYKien
		{
			get
			{
				return this._DanhSachNguoiChoYKien;
			}
			set
			{
				if ((this._DanhSachNguoiChoYKien != value))
				{
					this.OnDanhSachNguoiChoYKienChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiChoYKien = value;
					this.SendPropertyChanged("DanhSachNguoiChoYKien");
					this.OnDanhSachNguoiChoYKienChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiChuaXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiChuaXuLy
		{
			get
			{
				return this._DanhSachNguoiChuaXuLy;
			}
			set
			{
				if ((this._DanhSachNguoiChuaXuLy != value))
				{
					this.OnDanhSachNguoiChuaXuLyChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiChuaXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiChuaXuLy");
					this.OnDanhSachNguoiChuaXuLyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiDangXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiDangXuLy
		{
			get
			{
				return this._DanhSachNguoiDangXuLy;
			}
			set
			{
				if ((this._DanhSachNguoiDangXuLy != value))
				{
					this.OnDanhSachNguoiDangXuLyChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiDangXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiDangXuLy");
					this.OnDanhSachNguoiDangXuLyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiDaXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiDaXuLy
		{
			get
			{
				return this._DanhSachNguoiDaXuLy;
			}
			set
			{
				if ((this._DanhSachNguoiDaXuLy != value))
				{
					this.OnDanhSachNguoiDaXuLyChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiDaXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiDaXuLy");
					this.OnDanhSachNguoiDaXuLyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachNguoiKhongXuLy", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DanhSachNguoiKhongXuLy
		{
			get
			{
				return this._DanhSachNguoiKhongXuLy;
			}
			set
			{
				if ((this._DanhSachNguoiKhongXuLy != value))
				{
					this.OnDanhSachNguoiKhongXuLyChanging(value);
					this.SendPropertyChanging();
					this._DanhSachNguoiKhongXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiKhongXuLy");
					this.OnDanhSachNguoiKhongXuLyChanged();
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_vbdLog", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string vbdLog
		{
			get
			{
				return this._vbdLog;
			}
			set
			{
				if ((this._vbdLog != value))
				{
					this.OnvbdLogChanging(value);
					this.SendPropertyChanging();
					this._vbdLog = value;
					this.SendPropertyChanged("vbdLog");
					this.OnvbdLogChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuKy", DbType="NVarChar(500)")]
		public string ThuKy
		{
			get
			{
				return this._ThuKy;
			}
			set
			{
				if ((this._ThuKy != value))
				{
					this.OnThuKyChanging(value);
					this.SendPropertyChanging();
					this._ThuKy = value;
					this.SendPropertyChanged("ThuKy");
					this.OnThuKyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KyNhan", DbType="NVarChar(500)")]
		public string KyNhan
		{
			get
			{
				return this._KyNhan;
			}
			set
			{
				if ((this._KyNhan != value))
				{
					this.OnKyNhanChanging(value);
					this.SendPropertyChanging();
					this._KyNhan = value;
					this.SendPropertyChanged("KyNhan");
					this.OnKyNhanChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DoMatId", DbType = "Int")]
		public System.Nullable<int> DoMatId
		{
			get
			{
				return this._DoMatId;
			}
			set
			{
				if ((this._DoMatId != value))
				{
					this.OnDoMatIdChanging(value);
					this.SendPropertyChanging();
					this._DoMatId = value;
					this.SendPropertyChanged("DoMatId");
					this.OnDoMatIdChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DoKhanId", DbType = "Int")]
		public System.Nullable<int> DoKhanId
		{
			get
			{
				return this._DoKhanId;
			}
			set
			{
				if ((this._DoKhanId != value))
				{
					this.OnDoKhanIdChanging(value);
					this.SendPropertyChanging();
					this._DoKhanId = value;
					this.SendPropertyChanged("DoKhanId");
					this.OnDoKhanIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrichYeuKhongDau", DbType="NVarChar(800)")]
		public string TrichYeuKhongDau
		{
			get
			{
				return this._TrichYeuKhongDau;
			}
			set
			{
				if ((this._TrichYeuKhongDau != value))
				{
					this.OnTrichYeuKhongDauChanging(value);
					this.SendPropertyChanging();
					this._TrichYeuKhongDau = value;
					this.SendPropertyChanged("TrichYeuKhongDau");
					this.OnTrichYeuKhongDauChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVanBanKhongDau", DbType="NVarChar(800)")]
		public string LoaiVanBanKhongDau
		{
			get
			{
				return this._LoaiVanBanKhongDau;
			}
			set
			{
				if ((this._LoaiVanBanKhongDau != value))
				{
					this.OnLoaiVanBanKhongDauChanging(value);
					this.SendPropertyChanging();
					this._LoaiVanBanKhongDau = value;
					this.SendPropertyChanged("LoaiVanBanKhongDau");
					this.OnLoaiVanBanKhongDauChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Nam", DbType = "Int")]
		public System.Nullable<int> Nam
		{
			get
			{
				return this._Nam;
			}
			set
			{
				if ((this._Nam != value))
				{
					this.OnNamChanging(value);
					this.SendPropertyChanging();
					this._Nam = value;
					this.SendPropertyChanged("Nam");
					this.OnNamChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Thang", DbType = "Int")]
		public System.Nullable<int> Thang
		{
			get
			{
				return this._Thang;
			}
			set
			{
				if ((this._Thang != value))
				{
					this.OnThangChanging(value);
					this.SendPropertyChanging();
					this._Thang = value;
					this.SendPropertyChanged("Thang");
					this.OnThangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DonViSoanThao", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string DonViSoanThao
		{
			get
			{
				return this._DonViSoanThao;
			}
			set
			{
				if ((this._DonViSoanThao != value))
				{
					this.OnDonViSoanThaoChanging(value);
					this.SendPropertyChanging();
					this._DonViSoanThao = value;
					this.SendPropertyChanged("DonViSoanThao");
					this.OnDonViSoanThaoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isRelease", DbType="Bit")]
		public System.Nullable<bool> isRelease
		{
			get
			{
				return this._isRelease;
			}
			set
			{
				if ((this._isRelease != value))
				{
					this.OnisReleaseChanging(value);
					this.SendPropertyChanging();
					this._isRelease = value;
					this.SendPropertyChanged("isRelease");
					this.OnisReleaseChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SteeringType", DbType="Int")]
		public System.Nullable<int> SteeringType
		{
			get
			{
				return this._SteeringType;
			}
			set
			{
				if ((this._SteeringType != value))
				{
					this.OnSteeringTypeChanging(value);
					this.SendPropertyChanging();
					this._SteeringType = value;
					this.SendPropertyChanged("SteeringType");
					this.OnSteeringTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BussinessDocType", DbType="Int")]
		public System.Nullable<int> BussinessDocType
		{
			get
			{
				return this._BussinessDocType;
			}
			set
			{
				if ((this._BussinessDocType != value))
				{
					this.OnBussinessDocTypeChanging(value);
					this.SendPropertyChanging();
					this._BussinessDocType = value;
					this.SendPropertyChanged("BussinessDocType");
					this.OnBussinessDocTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Paper", DbType="Int")]
		public System.Nullable<int> Paper
		{
			get
			{
				return this._Paper;
			}
			set
			{
				if ((this._Paper != value))
				{
					this.OnPaperChanging(value);
					this.SendPropertyChanging();
					this._Paper = value;
					this.SendPropertyChanged("Paper");
					this.OnPaperChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToList", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ToList
		{
			get
			{
				return this._ToList;
			}
			set
			{
				if ((this._ToList != value))
				{
					this.OnToListChanging(value);
					this.SendPropertyChanging();
					this._ToList = value;
					this.SendPropertyChanged("ToList");
					this.OnToListChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResponseFor", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ResponseFor
		{
			get
			{
				return this._ResponseFor;
			}
			set
			{
				if ((this._ResponseFor != value))
				{
					this.OnResponseForChanging(value);
					this.SendPropertyChanging();
					this._ResponseFor = value;
					this.SendPropertyChanged("ResponseFor");
					this.OnResponseForChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReplacementInfoList", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string ReplacementInfoList
		{
			get
			{
				return this._ReplacementInfoList;
			}
			set
			{
				if ((this._ReplacementInfoList != value))
				{
					this.OnReplacementInfoListChanging(value);
					this.SendPropertyChanging();
					this._ReplacementInfoList = value;
					this.SendPropertyChanged("ReplacementInfoList");
					this.OnReplacementInfoListChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocumentId", DbType="NVarChar(100)")]
		public string DocumentId
		{
			get
			{
				return this._DocumentId;
			}
			set
			{
				if ((this._DocumentId != value))
				{
					this.OnDocumentIdChanging(value);
					this.SendPropertyChanging();
					this._DocumentId = value;
					this.SendPropertyChanged("DocumentId");
					this.OnDocumentIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BussinessDocReason", DbType="NVarChar(1000)")]
		public string BussinessDocReason
		{
			get
			{
				return this._BussinessDocReason;
			}
			set
			{
				if ((this._BussinessDocReason != value))
				{
					this.OnBussinessDocReasonChanging(value);
					this.SendPropertyChanging();
					this._BussinessDocReason = value;
					this.SendPropertyChanged("BussinessDocReason");
					this.OnBussinessDocReasonChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignStatus", DbType="Int")]
		public System.Nullable<int> SignStatus
		{
			get
			{
				return this._SignStatus;
			}
			set
			{
				if ((this._SignStatus != value))
				{
					this.OnSignStatusChanging(value);
					this.SendPropertyChanging();
					this._SignStatus = value;
					this.SendPropertyChanged("SignStatus");
					this.OnSignStatusChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDang", DbType="Bit")]
		public System.Nullable<bool> IsDang
		{
			get
			{
				return this._IsDang;
			}
			set
			{
				if ((this._IsDang != value))
				{
					this.OnIsDangChanging(value);
					this.SendPropertyChanging();
					this._IsDang = value;
					this.SendPropertyChanged("IsDang");
					this.OnIsDangChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VanBanDi_garlero_VanBanDi_TraLoi_Link", Storage="_VanBanDi_TraLoi_Links", ThisKey="Id", OtherKey="DiId")]
		public EntitySet<VanBanDi_TraLoi_Link> VanBanDi_TraLoi_Links
		{
			get
			{
				return this._VanBanDi_TraLoi_Links;
			}
			set
			{
				this._VanBanDi_TraLoi_Links.Assign(value);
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
		
		private void attach_VanBanDi_TraLoi_Links(VanBanDi_TraLoi_Link entity)
		{
			this.SendPropertyChanging();
			entity.VanBanDi_garlero = this;
		}
		
		private void detach_VanBanDi_TraLoi_Links(VanBanDi_TraLoi_Link entity)
		{
			this.SendPropertyChanging();
			entity.VanBanDi_garlero = null;
		}
	}
}
#pragma warning restore 1591
