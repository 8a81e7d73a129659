#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VanBanDen_garlero {
        
        private long idField;
        
        private string tenVanBanField;
        
        private string vanBanIDField;
        
        private string trichYeuField;
        
        private System.Nullable<System.DateTime> ngayVanBanField;
        
        private System.Nullable<System.DateTime> ngayDenField;
        
        private System.Nullable<System.DateTime> ngayChuyenField;
        
        private System.Nullable<long> soVanBanDenField;
        
        private System.Nullable<System.DateTime> hanXuLyField;
        
        private string ghiChuField;
        
        private string soGhiSoField;
        
        private System.Nullable<bool> hoiBaoField;
        
        private string vanBanLienQuanField;
        
        private System.Nullable<byte> trangThaiField;
        
        private System.Nullable<byte> trangThaiHienThiField;
        
        private string flagField;
        
        private string nhomXuLyTiepField;
        
        private string nhomXemField;
        
        private string nhomTruocField;
        
        private string nguoiChuTriField;
        
        private string nguoiPhuTrachField;
        
        private string nguoiTheoDoiField;
        
        private System.Nullable<bool> sMSField;
        
        private System.Nullable<bool> emailField;
        
        private string vanBanDanhDauField;
        
        private System.Nullable<int> capGuiIdField;
        
        private System.Nullable<int> theLoaiIdField;
        
        private string noiGuiField;
        
        private System.Nullable<int> loaiVanBanIdField;
        
        private string danhSachHoSoField;
        
        private string danhSachNguoiXemField;
        
        private string nguoiTaoField;
        
        private string danhSachNguoiChoYKienField;
        
        private string danhSachNguoiChuaXuLyField;
        
        private string danhSachNguoiDangXuLyField;
        
        private string danhSachNguoiDaXuLyField;
        
        private string danhSachNguoiKhongXuLyField;
        
        private string luongXuLyField;
        
        private string yKienXuLyField;
        
        private string vbdLogField;
        
        private string congViecIDField;
        
        private string thuKyField;
        
        private string nguoiKyField;
        
        private System.Nullable<int> chucDanhIdField;
        
        private System.Nullable<int> doMatIdField;
        
        private System.Nullable<int> doKhanIdField;
        
        private string trichYeuKhongDauField;
        
        private string ghiChuKhongDauField;
        
        private string noiGuiKhongDauField;
        
        private string loaiVanBanKhongDauField;
        
        private string chucDanhHienThiField;
        
        private string pheDuyetField;
        
        private System.Nullable<int> namField;
        
        private System.Nullable<int> thangField;
        
        private System.Nullable<bool> isDaNhanBanChinhField;
        
        private System.Nullable<System.DateTime> ngayNhanBanChinhField;
        
        private string donViNhanBanchinhField;
        
        private string nguoiNhanBanChinhField;
        
        private string docIdField;
        
        private string phongXuLyField;
        
        public long Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string TenVanBan {
            get {
                return this.tenVanBanField;
            }
            set {
                this.tenVanBanField = value;
            }
        }
        
        public string VanBanID {
            get {
                return this.vanBanIDField;
            }
            set {
                this.vanBanIDField = value;
            }
        }
        
        public string TrichYeu {
            get {
                return this.trichYeuField;
            }
            set {
                this.trichYeuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayVanBan {
            get {
                return this.ngayVanBanField;
            }
            set {
                this.ngayVanBanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayDen {
            get {
                return this.ngayDenField;
            }
            set {
                this.ngayDenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayChuyen {
            get {
                return this.ngayChuyenField;
            }
            set {
                this.ngayChuyenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> SoVanBanDen {
            get {
                return this.soVanBanDenField;
            }
            set {
                this.soVanBanDenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> HanXuLy {
            get {
                return this.hanXuLyField;
            }
            set {
                this.hanXuLyField = value;
            }
        }
        
        public string GhiChu {
            get {
                return this.ghiChuField;
            }
            set {
                this.ghiChuField = value;
            }
        }
        
        public string SoGhiSo {
            get {
                return this.soGhiSoField;
            }
            set {
                this.soGhiSoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> HoiBao {
            get {
                return this.hoiBaoField;
            }
            set {
                this.hoiBaoField = value;
            }
        }
        
        public string VanBanLienQuan {
            get {
                return this.vanBanLienQuanField;
            }
            set {
                this.vanBanLienQuanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<byte> TrangThai {
            get {
                return this.trangThaiField;
            }
            set {
                this.trangThaiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<byte> TrangThaiHienThi {
            get {
                return this.trangThaiHienThiField;
            }
            set {
                this.trangThaiHienThiField = value;
            }
        }
        
        public string Flag {
            get {
                return this.flagField;
            }
            set {
                this.flagField = value;
            }
        }
        
        public string NhomXuLyTiep {
            get {
                return this.nhomXuLyTiepField;
            }
            set {
                this.nhomXuLyTiepField = value;
            }
        }
        
        public string NhomXem {
            get {
                return this.nhomXemField;
            }
            set {
                this.nhomXemField = value;
            }
        }
        
        public string NhomTruoc {
            get {
                return this.nhomTruocField;
            }
            set {
                this.nhomTruocField = value;
            }
        }
        
        public string NguoiChuTri {
            get {
                return this.nguoiChuTriField;
            }
            set {
                this.nguoiChuTriField = value;
            }
        }
        
        public string NguoiPhuTrach {
            get {
                return this.nguoiPhuTrachField;
            }
            set {
                this.nguoiPhuTrachField = value;
            }
        }
        
        public string NguoiTheoDoi {
            get {
                return this.nguoiTheoDoiField;
            }
            set {
                this.nguoiTheoDoiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> SMS {
            get {
                return this.sMSField;
            }
            set {
                this.sMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string VanBanDanhDau {
            get {
                return this.vanBanDanhDauField;
            }
            set {
                this.vanBanDanhDauField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> CapGuiId {
            get {
                return this.capGuiIdField;
            }
            set {
                this.capGuiIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> TheLoaiId {
            get {
                return this.theLoaiIdField;
            }
            set {
                this.theLoaiIdField = value;
            }
        }
        
        public string NoiGui {
            get {
                return this.noiGuiField;
            }
            set {
                this.noiGuiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LoaiVanBanId {
            get {
                return this.loaiVanBanIdField;
            }
            set {
                this.loaiVanBanIdField = value;
            }
        }
        
        public string DanhSachHoSo {
            get {
                return this.danhSachHoSoField;
            }
            set {
                this.danhSachHoSoField = value;
            }
        }
        
        public string DanhSachNguoiXem {
            get {
                return this.danhSachNguoiXemField;
            }
            set {
                this.danhSachNguoiXemField = value;
            }
        }
        
        public string NguoiTao {
            get {
                return this.nguoiTaoField;
            }
            set {
                this.nguoiTaoField = value;
            }
        }
        
        public string DanhSachNguoiChoYKien {
            get {
                return this.danhSachNguoiChoYKienField;
            }
            set {
                this.danhSachNguoiChoYKienField = value;
            }
        }
        
        public string DanhSachNguoiChuaXuLy {
            get {
                return this.danhSachNguoiChuaXuLyField;
            }
            set {
                this.danhSachNguoiChuaXuLyField = value;
            }
        }
        
        public string DanhSachNguoiDangXuLy {
            get {
                return this.danhSachNguoiDangXuLyField;
            }
            set {
                this.danhSachNguoiDangXuLyField = value;
            }
        }
        
        public string DanhSachNguoiDaXuLy {
            get {
                return this.danhSachNguoiDaXuLyField;
            }
            set {
                this.danhSachNguoiDaXuLyField = value;
            }
        }
        
        public string DanhSachNguoiKhongXuLy {
            get {
                return this.danhSachNguoiKhongXuLyField;
            }
            set {
                this.danhSachNguoiKhongXuLyField = value;
            }
        }
        
        public string LuongXuLy {
            get {
                return this.luongXuLyField;
            }
            set {
                this.luongXuLyField = value;
            }
        }
        
        public string YKienXuLy {
            get {
                return this.yKienXuLyField;
            }
            set {
                this.yKienXuLyField = value;
            }
        }
        
        public string vbdLog {
            get {
                return this.vbdLogField;
            }
            set {
                this.vbdLogField = value;
            }
        }
        
        public string CongViecID {
            get {
                return this.congViecIDField;
            }
            set {
                this.congViecIDField = value;
            }
        }
        
        public string ThuKy {
            get {
                return this.thuKyField;
            }
            set {
                this.thuKyField = value;
            }
        }
        
        public string NguoiKy {
            get {
                return this.nguoiKyField;
            }
            set {
                this.nguoiKyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ChucDanhId {
            get {
                return this.chucDanhIdField;
            }
            set {
                this.chucDanhIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DoMatId {
            get {
                return this.doMatIdField;
            }
            set {
                this.doMatIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DoKhanId {
            get {
                return this.doKhanIdField;
            }
            set {
                this.doKhanIdField = value;
            }
        }
        
        public string TrichYeuKhongDau {
            get {
                return this.trichYeuKhongDauField;
            }
            set {
                this.trichYeuKhongDauField = value;
            }
        }
        
        public string GhiChuKhongDau {
            get {
                return this.ghiChuKhongDauField;
            }
            set {
                this.ghiChuKhongDauField = value;
            }
        }
        
        public string NoiGuiKhongDau {
            get {
                return this.noiGuiKhongDauField;
            }
            set {
                this.noiGuiKhongDauField = value;
            }
        }
        
        public string LoaiVanBanKhongDau {
            get {
                return this.loaiVanBanKhongDauField;
            }
            set {
                this.loaiVanBanKhongDauField = value;
            }
        }
        
        public string ChucDanhHienThi {
            get {
                return this.chucDanhHienThiField;
            }
            set {
                this.chucDanhHienThiField = value;
            }
        }
        
        public string PheDuyet {
            get {
                return this.pheDuyetField;
            }
            set {
                this.pheDuyetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Nam {
            get {
                return this.namField;
            }
            set {
                this.namField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Thang {
            get {
                return this.thangField;
            }
            set {
                this.thangField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isDaNhanBanChinh {
            get {
                return this.isDaNhanBanChinhField;
            }
            set {
                this.isDaNhanBanChinhField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayNhanBanChinh {
            get {
                return this.ngayNhanBanChinhField;
            }
            set {
                this.ngayNhanBanChinhField = value;
            }
        }
        
        public string DonViNhanBanchinh {
            get {
                return this.donViNhanBanchinhField;
            }
            set {
                this.donViNhanBanchinhField = value;
            }
        }
        
        public string NguoiNhanBanChinh {
            get {
                return this.nguoiNhanBanChinhField;
            }
            set {
                this.nguoiNhanBanChinhField = value;
            }
        }
        
        public string DocId {
            get {
                return this.docIdField;
            }
            set {
                this.docIdField = value;
            }
        }
        
        public string PhongXuLy {
            get {
                return this.phongXuLyField;
            }
            set {
                this.phongXuLyField = value;
            }
        }
    }
}

#pragma warning restore 1591
