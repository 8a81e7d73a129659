#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class tblAgency {
        
        private string maDinhDanhDonViField;
        
        private string systemIDField;
        
        private string titleField;
        
        private string moTaField;
        
        private string emailField;
        
        private string faxField;
        
        private string phoneField;
        
        private string idDVField;
        
        public string MaDinhDanhDonVi {
            get {
                return this.maDinhDanhDonViField;
            }
            set {
                this.maDinhDanhDonViField = value;
            }
        }
        
        public string SystemID {
            get {
                return this.systemIDField;
            }
            set {
                this.systemIDField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string MoTa {
            get {
                return this.moTaField;
            }
            set {
                this.moTaField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        public string Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        public string IdDV {
            get {
                return this.idDVField;
            }
            set {
                this.idDVField = value;
            }
        }
    }
}

#pragma warning restore 1591
