#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VanBanDi_garlero {
        
        private long idField;
        
        private System.Nullable<long> soBanField;
        
        private System.Nullable<long> soTrangField;
        
        private string trichYeuField;
        
        private string donViNhanHoSoField;
        
        private System.Nullable<System.DateTime> ngayVanBanField;
        
        private string soVanBanDiField;
        
        private System.Nullable<System.DateTime> hanXuLyField;
        
        private string soGhiSoField;
        
        private System.Nullable<byte> trangThaiField;
        
        private string nguoiChuTriField;
        
        private string vanBanDanhDauField;
        
        private System.Nullable<int> loaiVanBanIdField;
        
        private string danhSachNguoiXemField;
        
        private string luongXuLyField;
        
        private string yKienXuLyField;
        
        private string vbdLogField;
        
        private string kyNhanField;
        
        private string donViSoanThaoField;
        
        public long Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> SoBan {
            get {
                return this.soBanField;
            }
            set {
                this.soBanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> SoTrang {
            get {
                return this.soTrangField;
            }
            set {
                this.soTrangField = value;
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
        
        public string DonViNhanHoSo {
            get {
                return this.donViNhanHoSoField;
            }
            set {
                this.donViNhanHoSoField = value;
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
        
        public string SoVanBanDi {
            get {
                return this.soVanBanDiField;
            }
            set {
                this.soVanBanDiField = value;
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
        
        public string SoGhiSo {
            get {
                return this.soGhiSoField;
            }
            set {
                this.soGhiSoField = value;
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
        
        public string NguoiChuTri {
            get {
                return this.nguoiChuTriField;
            }
            set {
                this.nguoiChuTriField = value;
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
        public System.Nullable<int> LoaiVanBanId {
            get {
                return this.loaiVanBanIdField;
            }
            set {
                this.loaiVanBanIdField = value;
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
        
        public string KyNhan {
            get {
                return this.kyNhanField;
            }
            set {
                this.kyNhanField = value;
            }
        }
        
        public string DonViSoanThao {
            get {
                return this.donViSoanThaoField;
            }
            set {
                this.donViSoanThaoField = value;
            }
        }
    }
}

#pragma warning restore 1591
