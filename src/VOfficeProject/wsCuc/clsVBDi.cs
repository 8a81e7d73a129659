#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class clsVBDi {
        
        private int idField;
        
        private string trangThaiField;
        
        private string nguoiChuTriField;
        
        private string nguoiKyField;
        
        private System.Nullable<System.DateTime> ngayVanBanField;
        
        private bool isReadField;
        
        private bool isFarvoriteField;
        
        private string farvoriteImgField;
        
        private string soVBDiField;
        
        private string soVanBanGocField;
        
        private string noiBanHanhField;
        
        private string trichYeuField;
        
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
        public System.Nullable<System.DateTime> NgayVanBan {
            get {
                return this.ngayVanBanField;
            }
            set {
                this.ngayVanBanField = value;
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
        
        public string SoVBDi {
            get {
                return this.soVBDiField;
            }
            set {
                this.soVBDiField = value;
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
        
        public string TrichYeu {
            get {
                return this.trichYeuField;
            }
            set {
                this.trichYeuField = value;
            }
        }
    }
}

#pragma warning restore 1591
