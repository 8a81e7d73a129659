#pragma warning disable 1591

namespace VOfficeProject
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VanBanDen_garlero")]
	public class VanBanDen_garlero : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private string _TenVanBan;
		
		private string _VanBanID;
		
		private string _TrichYeu;
		
		private System.Nullable<System.DateTime> _NgayVanBan;
		
		private System.Nullable<System.DateTime> _NgayDen;
		
		private System.Nullable<System.DateTime> _NgayChuyen;
		
		private string _SoVanBanDen;
		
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
		
		private string _NguoiPheDuyet;
		
		private string _NguoiTheoDoi;
		
		private System.Nullable<bool> _SMS;
		
		private System.Nullable<bool> _Email;
		
		private string _VanBanDanhDau;
		
		private System.Nullable<int> _CapGuiId;
		
		private System.Nullable<int> _TheLoaiId;
		
		private string _NoiGui;
		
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
		
		private string _CongViecID;
		
		private string _ThuKy;
		
		private string _NguoiKy;
		
		private System.Nullable<int> _ChucDanhId;
		
		private System.Nullable<int> _DoMatId;
		
		private System.Nullable<int> _DoKhanId;
		
		private string _TrichYeuKhongDau;
		
		private string _GhiChuKhongDau;
		
		private string _NoiGuiKhongDau;
		
		private string _LoaiVanBanKhongDau;
		
		private string _ChucDanhHienThi;
		
		private string _PheDuyet;
		
		private System.Nullable<int> _Nam;
		
		private System.Nullable<int> _Thang;
		
		private string _DocId;
		
		private string _NguoiXuLyChinh;
		
		private System.Nullable<System.DateTime> _HanTheoXLC;
		
		private string _PhongXuLy;
		
		private System.Nullable<int> _SignStatus;
		
		private System.Nullable<bool> _IsDang;
		
		private System.Nullable<byte> _TrangThaiChuaChoYKien;
		
		private EntitySet<VanBanDi_TraLoi_Link> _VanBanDi_TraLoi_Links;
		
		private EntityRef<DM_TheLoai> _DM_TheLoai;
		
		public VanBanDen_garlero()
		{
			this._VanBanDi_TraLoi_Links = new EntitySet<VanBanDi_TraLoi_Link>(new Action<VanBanDi_TraLoi_Link>(this.attach_VanBanDi_TraLoi_Links), new Action<VanBanDi_TraLoi_Link>(this.detach_VanBanDi_TraLoi_Links));
			this._DM_TheLoai = default(EntityRef<DM_TheLoai>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VanBanID", DbType="NVarChar(128)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoVanBanDen", DbType="NVarChar(50)")]
		public string SoVanBanDen
		{
			get
			{
				return this._SoVanBanDen;
			}
			set
			{
				if ((this._SoVanBanDen != value))
				{
					this.SendPropertyChanging();
					this._SoVanBanDen = value;
					this.SendPropertyChanged("SoVanBanDen");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiChuTri", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiPhuTrach", DbType="NVarChar(256)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiPheDuyet", DbType="NVarChar(50)")]
		public string NguoiPheDuyet
		{
			get
			{
				return this._NguoiPheDuyet;
			}
			set
			{
				if ((this._NguoiPheDuyet != value))
				{
					this.SendPropertyChanging();
					this._NguoiPheDuyet = value;
					this.SendPropertyChanged("NguoiPheDuyet");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CapGuiId", DbType="Int")]
		public System.Nullable<int> CapGuiId
		{
			get
			{
				return this._CapGuiId;
			}
			set
			{
				if ((this._CapGuiId != value))
				{
					this.SendPropertyChanging();
					this._CapGuiId = value;
					this.SendPropertyChanged("CapGuiId");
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
					if (this._DM_TheLoai.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TheLoaiId = value;
					this.SendPropertyChanged("TheLoaiId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiGui", DbType="NVarChar(500)")]
		public string NoiGui
		{
			get
			{
				return this._NoiGui;
			}
			set
			{
				if ((this._NoiGui != value))
				{
					this.SendPropertyChanging();
					this._NoiGui = value;
					this.SendPropertyChanged("NoiGui");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DanhSachHoSo", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CongViecID", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string CongViecID
		{
			get
			{
				return this._CongViecID;
			}
			set
			{
				if ((this._CongViecID != value))
				{
					this.SendPropertyChanging();
					this._CongViecID = value;
					this.SendPropertyChanged("CongViecID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThuKy", DbType="NVarChar(256)")]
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
					this.SendPropertyChanging();
					this._NguoiKy = value;
					this.SendPropertyChanged("NguoiKy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChucDanhId", DbType="Int")]
		public System.Nullable<int> ChucDanhId
		{
			get
			{
				return this._ChucDanhId;
			}
			set
			{
				if ((this._ChucDanhId != value))
				{
					this.SendPropertyChanging();
					this._ChucDanhId = value;
					this.SendPropertyChanged("ChucDanhId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrichYeuKhongDau", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GhiChuKhongDau", DbType="NVarChar(500)")]
		public string GhiChuKhongDau
		{
			get
			{
				return this._GhiChuKhongDau;
			}
			set
			{
				if ((this._GhiChuKhongDau != value))
				{
					this.SendPropertyChanging();
					this._GhiChuKhongDau = value;
					this.SendPropertyChanged("GhiChuKhongDau");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoiGuiKhongDau", DbType="NVarChar(500)")]
		public string NoiGuiKhongDau
		{
			get
			{
				return this._NoiGuiKhongDau;
			}
			set
			{
				if ((this._NoiGuiKhongDau != value))
				{
					this.SendPropertyChanging();
					this._NoiGuiKhongDau = value;
					this.SendPropertyChanged("NoiGuiKhongDau");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoaiVanBanKhongDau", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChucDanhHienThi", DbType="NVarChar(256)")]
		public string ChucDanhHienThi
		{
			get
			{
				return this._ChucDanhHienThi;
			}
			set
			{
				if ((this._ChucDanhHienThi != value))
				{
					this.SendPropertyChanging();
					this._ChucDanhHienThi = value;
					this.SendPropertyChanged("ChucDanhHienThi");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PheDuyet", DbType="NVarChar(256)")]
		public string PheDuyet
		{
			get
			{
				return this._PheDuyet;
			}
			set
			{
				if ((this._PheDuyet != value))
				{
					this.SendPropertyChanging();
					this._PheDuyet = value;
					this.SendPropertyChanged("PheDuyet");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocId", DbType="NVarChar(50)")]
		public string DocId
		{
			get
			{
				return this._DocId;
			}
			set
			{
				if ((this._DocId != value))
				{
					this.SendPropertyChanging();
					this._DocId = value;
					this.SendPropertyChanged("DocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NguoiXuLyChinh", DbType="NVarChar(256)")]
		public string NguoiXuLyChinh
		{
			get
			{
				return this._NguoiXuLyChinh;
			}
			set
			{
				if ((this._NguoiXuLyChinh != value))
				{
					this.SendPropertyChanging();
					this._NguoiXuLyChinh = value;
					this.SendPropertyChanged("NguoiXuLyChinh");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HanTheoXLC", DbType="DateTime")]
		public System.Nullable<System.DateTime> HanTheoXLC
		{
			get
			{
				return this._HanTheoXLC;
			}
			set
			{
				if ((this._HanTheoXLC != value))
				{
					this.SendPropertyChanging();
					this._HanTheoXLC = value;
					this.SendPropertyChanged("HanTheoXLC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhongXuLy", DbType="NVarChar(256)")]
		public string PhongXuLy
		{
			get
			{
				return this._PhongXuLy;
			}
			set
			{
				if ((this._PhongXuLy != value))
				{
					this.SendPropertyChanging();
					this._PhongXuLy = value;
					this.SendPropertyChanged("PhongXuLy");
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
					this.SendPropertyChanging();
					this._SignStatus = value;
					this.SendPropertyChanged("SignStatus");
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
					this.SendPropertyChanging();
					this._IsDang = value;
					this.SendPropertyChanged("IsDang");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrangThaiChuaChoYKien", DbType="TinyInt")]
		public System.Nullable<byte> TrangThaiChuaChoYKien
		{
			get
			{
				return this._TrangThaiChuaChoYKien;
			}
			set
			{
				if ((this._TrangThaiChuaChoYKien != value))
				{
					this.SendPropertyChanging();
					this._TrangThaiChuaChoYKien = value;
					this.SendPropertyChanged("TrangThaiChuaChoYKien");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VanBanDen_garlero_VanBanDi_TraLoi_Link", Storage="_VanBanDi_TraLoi_Links", ThisKey="Id", OtherKey="DenId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DM_TheLoai_VanBanDen_garlero", Storage="_DM_TheLoai", ThisKey="TheLoaiId", OtherKey="Id", IsForeignKey=true)]
		public DM_TheLoai DM_TheLoai
		{
			get
			{
				return this._DM_TheLoai.Entity;
			}
			set
			{
				DM_TheLoai previousValue = this._DM_TheLoai.Entity;
				if (((previousValue != value) 
							|| (this._DM_TheLoai.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._DM_TheLoai.Entity = null;
						previousValue.VanBanDen_nqts.Remove(this);
					}
					this._DM_TheLoai.Entity = value;
					if ((value != null))
					{
						value.VanBanDen_nqts.Add(this);
						this._TheLoaiId = value.Id;
					}
					else
					{
						this._TheLoaiId = default(Nullable<int>);
					}
					this.SendPropertyChanged("DM_TheLoai");
				}
			}
		}
		
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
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
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_VanBanDi_TraLoi_Links(VanBanDi_TraLoi_Link entity)
		{
			this.SendPropertyChanging();
			entity.VanBanDen_garlero = this;
		}
		
		private void detach_VanBanDi_TraLoi_Links(VanBanDi_TraLoi_Link entity)
		{
			this.SendPropertyChanging();
			entity.VanBanDen_garlero = null;
		}
	}
}
#pragma warning restore 1591
