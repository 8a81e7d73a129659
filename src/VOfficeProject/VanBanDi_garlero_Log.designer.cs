namespace VOfficeProject {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanDi_garlero_Log")]
	public class VanBanDi_garlero_Log : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private string _Version;
		
		private string _TenVanBan;
		
		private string _VanBanID;
		
		private System.Nullable<int> _LoaiSoPhatHanhId;
		
		private string _TraLoiCongVan;
		
		private System.Nullable<long> _SoBan;

		private System.Nullable<long> _SoTrang;
		
		private string _DonViNhanHoSo;
		
		private string _TrichYeu;

		private System.Nullable<System.DateTime> _NgayVanBan;
		
		private System.Nullable<System.DateTime> _NgayDen;
		
		private System.Nullable<System.DateTime> _NgayChuyen;
		
		private System.Nullable<long> _SoVanBanDi;
		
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
		
		public VanBanDi_garlero_Log()
		{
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
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TenVanBan", DbType="NVarChar(500)")]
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
					this.SendPropertyChanging();
					this._TenVanBan = value;
					this.SendPropertyChanged("TenVanBan");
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
					this.SendPropertyChanging();
					this._VanBanID = value;
					this.SendPropertyChanged("VanBanID");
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
					this.SendPropertyChanging();
					this._LoaiSoPhatHanhId = value;
					this.SendPropertyChanged("LoaiSoPhatHanhId");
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
					this.SendPropertyChanging();
					this._TraLoiCongVan = value;
					this.SendPropertyChanged("TraLoiCongVan");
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
					this.SendPropertyChanging();
					this._SoBan = value;
					this.SendPropertyChanged("SoBan");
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
					this.SendPropertyChanging();
					this._SoTrang = value;
					this.SendPropertyChanged("SoTrang");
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
					this.SendPropertyChanging();
					this._DonViNhanHoSo = value;
					this.SendPropertyChanged("DonViNhanHoSo");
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
					this.SendPropertyChanging();
					this._TrichYeu = value;
					this.SendPropertyChanged("TrichYeu");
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
					this.SendPropertyChanging();
					this._NgayVanBan = value;
					this.SendPropertyChanged("NgayVanBan");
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
					this.SendPropertyChanging();
					this._NgayDen = value;
					this.SendPropertyChanged("NgayDen");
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
					this.SendPropertyChanging();
					this._NgayChuyen = value;
					this.SendPropertyChanged("NgayChuyen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoVanBanDi", DbType="BigInt")]
		public System.Nullable<long> SoVanBanDi
		{
			get
			{
				return this._SoVanBanDi;
			}
			set
			{
				if ((this._SoVanBanDi != value))
				{
					this.SendPropertyChanging();
					this._SoVanBanDi = value;
					this.SendPropertyChanged("SoVanBanDi");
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
					this.SendPropertyChanging();
					this._HanXuLy = value;
					this.SendPropertyChanged("HanXuLy");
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
					this.SendPropertyChanging();
					this._GhiChu = value;
					this.SendPropertyChanged("GhiChu");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoGhiSo", DbType="NVarChar(500)")]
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
					this.SendPropertyChanging();
					this._SoGhiSo = value;
					this.SendPropertyChanged("SoGhiSo");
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
					this.SendPropertyChanging();
					this._HoiBao = value;
					this.SendPropertyChanged("HoiBao");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanLienQuan", DbType="NVarChar(500)")]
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
					this.SendPropertyChanging();
					this._VanBanLienQuan = value;
					this.SendPropertyChanged("VanBanLienQuan");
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
					this.SendPropertyChanging();
					this._TrangThai = value;
					this.SendPropertyChanged("TrangThai");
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
					this.SendPropertyChanging();
					this._TrangThaiHienThi = value;
					this.SendPropertyChanged("TrangThaiHienThi");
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
					this.SendPropertyChanging();
					this._Flag = value;
					this.SendPropertyChanged("Flag");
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
					this.SendPropertyChanging();
					this._NhomXuLyTiep = value;
					this.SendPropertyChanged("NhomXuLyTiep");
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
					this.SendPropertyChanging();
					this._NhomXem = value;
					this.SendPropertyChanged("NhomXem");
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
					this.SendPropertyChanging();
					this._NhomTruoc = value;
					this.SendPropertyChanged("NhomTruoc");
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
					this.SendPropertyChanging();
					this._NguoiChuTri = value;
					this.SendPropertyChanged("NguoiChuTri");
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
					this.SendPropertyChanging();
					this._NguoiPhuTrach = value;
					this.SendPropertyChanged("NguoiPhuTrach");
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
					this.SendPropertyChanging();
					this._NguoiTheoDoi = value;
					this.SendPropertyChanged("NguoiTheoDoi");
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
					this.SendPropertyChanging();
					this._SMS = value;
					this.SendPropertyChanged("SMS");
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
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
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
					this.SendPropertyChanging();
					this._VanBanDanhDau = value;
					this.SendPropertyChanged("VanBanDanhDau");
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
					this.SendPropertyChanging();
					this._CapKyId = value;
					this.SendPropertyChanged("CapKyId");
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
					this.SendPropertyChanging();
					this._TheLoaiId = value;
					this.SendPropertyChanged("TheLoaiId");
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
					this.SendPropertyChanging();
					this._NguoiKy = value;
					this.SendPropertyChanged("NguoiKy");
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
					this.SendPropertyChanging();
					this._LoaiVanBanId = value;
					this.SendPropertyChanged("LoaiVanBanId");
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
					this.SendPropertyChanging();
					this._DanhSachHoSo = value;
					this.SendPropertyChanged("DanhSachHoSo");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiXem = value;
					this.SendPropertyChanged("DanhSachNguoiXem");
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
					this.SendPropertyChanging();
					this._NguoiTao = value;
					this.SendPropertyChanged("NguoiTao");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiChoYKien = value;
					this.SendPropertyChanged("DanhSachNguoiChoYKien");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiChuaXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiChuaXuLy");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiDangXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiDangXuLy");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiDaXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiDaXuLy");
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
					this.SendPropertyChanging();
					this._DanhSachNguoiKhongXuLy = value;
					this.SendPropertyChanged("DanhSachNguoiKhongXuLy");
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
					this.SendPropertyChanging();
					this._LuongXuLy = value;
					this.SendPropertyChanged("LuongXuLy");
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
					this.SendPropertyChanging();
					this._YKienXuLy = value;
					this.SendPropertyChanged("YKienXuLy");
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
					this.SendPropertyChanging();
					this._vbdLog = value;
					this.SendPropertyChanged("vbdLog");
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
					this.SendPropertyChanging();
					this._ThuKy = value;
					this.SendPropertyChanged("ThuKy");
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
					this.SendPropertyChanging();
					this._KyNhan = value;
					this.SendPropertyChanged("KyNhan");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoMatId", DbType="Int")]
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
					this.SendPropertyChanging();
					this._DoMatId = value;
					this.SendPropertyChanged("DoMatId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoKhanId", DbType="Int")]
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
					this.SendPropertyChanging();
					this._DoKhanId = value;
					this.SendPropertyChanged("DoKhanId");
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
					this.SendPropertyChanging();
					this._TrichYeuKhongDau = value;
					this.SendPropertyChanged("TrichYeuKhongDau");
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
					this.SendPropertyChanging();
					this._LoaiVanBanKhongDau = value;
					this.SendPropertyChanged("LoaiVanBanKhongDau");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Nam", DbType="Int")]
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
					this.SendPropertyChanging();
					this._Nam = value;
					this.SendPropertyChanged("Nam");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Thang", DbType="Int")]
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
					this.SendPropertyChanging();
					this._Thang = value;
					this.SendPropertyChanged("Thang");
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
					this.SendPropertyChanging();
					this._DonViSoanThao = value;
					this.SendPropertyChanged("DonViSoanThao");
				}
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
	}
}
