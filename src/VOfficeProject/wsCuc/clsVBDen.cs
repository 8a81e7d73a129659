#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class clsVBDen {
        
        private string nguoiChuTriField;
        
        private string nguoiKyField;
        
        private System.Nullable<System.DateTime> hanXuLyField;
        
        private System.Nullable<System.DateTime> ngayBanHanhField;
        
        private string phongField;
        
        private int idField;
        
        private string trangThaiField;
        
        private string theLoaiField;
        
        private bool isReadField;
        
        private bool isFarvoriteField;
        
        private string farvoriteImgField;
        
        private System.Nullable<long> soVBDenField;
        
        private string soVanBanGocField;
        
        private string noiBanHanhField;
        
        private System.Nullable<System.DateTime> ngayNhanField;
        
        private string trichYeuField;
        
        private string trichYeuKhongDauField;
        
        private System.Nullable<int> theLoaiIDField;
        
        private string pheDuyetField;
        
        private System.Nullable<int> loaiVanBanIDField;
        
        private string nguoiPhuTrachField;
        
        private string ketQuaField;
        
        private string trangThaiXLField;
        
        private string yKienXuLyField;
        
        public string NguoiChuTri {
            get {
                return this.nguoiChuTriField;
            }
            set {
                this.nguoiChuTriField = value;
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
        public System.Nullable<System.DateTime> HanXuLy {
            get {
                return this.hanXuLyField;
            }
            set {
                this.hanXuLyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayBanHanh {
            get {
                return this.ngayBanHanhField;
            }
            set {
                this.ngayBanHanhField = value;
            }
        }
        
        public string Phong {
            get {
                return this.phongField;
            }
            set {
                this.phongField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string TrangThai {
            get {
                return this.trangThaiField;
            }
            set {
                this.trangThaiField = value;
            }
        }
        
        public string TheLoai {
            get {
                return this.theLoaiField;
            }
            set {
                this.theLoaiField = value;
            }
        }
        
        public bool IsRead {
            get {
                return this.isReadField;
            }
            set {
                this.isReadField = value;
            }
        }
        
        public bool IsFarvorite {
            get {
                return this.isFarvoriteField;
            }
            set {
                this.isFarvoriteField = value;
            }
        }
        
        public string FarvoriteImg {
            get {
                return this.farvoriteImgField;
            }
            set {
                this.farvoriteImgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> SoVBDen {
            get {
                return this.soVBDenField;
            }
            set {
                this.soVBDenField = value;
            }
        }
        
        public string SoVanBanGoc {
            get {
                return this.soVanBanGocField;
            }
            set {
                this.soVanBanGocField = value;
            }
        }
        
        public string NoiBanHanh {
            get {
                return this.noiBanHanhField;
            }
            set {
                this.noiBanHanhField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> NgayNhan {
            get {
                return this.ngayNhanField;
            }
            set {
                this.ngayNhanField = value;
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
        
        public string TrichYeuKhongDau {
            get {
                return this.trichYeuKhongDauField;
            }
            set {
                this.trichYeuKhongDauField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> TheLoaiID {
            get {
                return this.theLoaiIDField;
            }
            set {
                this.theLoaiIDField = value;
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
        public System.Nullable<int> LoaiVanBanID {
            get {
                return this.loaiVanBanIDField;
            }
            set {
                this.loaiVanBanIDField = value;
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
        
        public string KetQua {
            get {
                return this.ketQuaField;
            }
            set {
                this.ketQuaField = value;
            }
        }
        
        public string TrangThaiXL {
            get {
                return this.trangThaiXLField;
            }
            set {
                this.trangThaiXLField = value;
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
    }
}

#pragma warning restore 1591
