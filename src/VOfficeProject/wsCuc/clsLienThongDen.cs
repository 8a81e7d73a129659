#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class clsLienThongDen {
        
        private string docIdField;
        
        private string documentIdField;
        
        private string codeField;
        
        private System.DateTime promulgationDateField;
        
        private string documentTypeNameField;
        
        private string subjectField;
        
        private string signerInfoFullNameField;
        
        private string danhSachNguoiXemField;
        
        private System.DateTime createDateField;
        
        private string tenTrangThaiField;
        
        public string DocId {
            get {
                return this.docIdField;
            }
            set {
                this.docIdField = value;
            }
        }
        
        public string DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public System.DateTime PromulgationDate {
            get {
                return this.promulgationDateField;
            }
            set {
                this.promulgationDateField = value;
            }
        }
        
        public string DocumentTypeName {
            get {
                return this.documentTypeNameField;
            }
            set {
                this.documentTypeNameField = value;
            }
        }
        
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        public string SignerInfoFullName {
            get {
                return this.signerInfoFullNameField;
            }
            set {
                this.signerInfoFullNameField = value;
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
        
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
            }
        }
        
        public string TenTrangThai {
            get {
                return this.tenTrangThaiField;
            }
            set {
                this.tenTrangThaiField = value;
            }
        }
    }
}

#pragma warning restore 1591
