#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class clsLienThongLogs {
        
        private string docIdField;
        
        private string fromOrganIdField;
        
        private string responseForDocumentIdField;
        
        private string responseForCodeField;
        
        private System.Nullable<System.DateTime> responseForPromulgationDateField;
        
        private string descriptionField;
        
        private System.DateTime receiveDateField;
        
        private string staffInfoDepartmentField;
        
        private string staffInfoStaffField;
        
        private string staftInfoMobileField;
        
        private string staffInfoEmailField;
        
        private string statusCodeField;
        
        public string DocId {
            get {
                return this.docIdField;
            }
            set {
                this.docIdField = value;
            }
        }
        
        public string FromOrganId {
            get {
                return this.fromOrganIdField;
            }
            set {
                this.fromOrganIdField = value;
            }
        }
        
        public string ResponseForDocumentId {
            get {
                return this.responseForDocumentIdField;
            }
            set {
                this.responseForDocumentIdField = value;
            }
        }
        
        public string ResponseForCode {
            get {
                return this.responseForCodeField;
            }
            set {
                this.responseForCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ResponseForPromulgationDate {
            get {
                return this.responseForPromulgationDateField;
            }
            set {
                this.responseForPromulgationDateField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public System.DateTime ReceiveDate {
            get {
                return this.receiveDateField;
            }
            set {
                this.receiveDateField = value;
            }
        }
        
        public string StaffInfoDepartment {
            get {
                return this.staffInfoDepartmentField;
            }
            set {
                this.staffInfoDepartmentField = value;
            }
        }
        
        public string StaffInfoStaff {
            get {
                return this.staffInfoStaffField;
            }
            set {
                this.staffInfoStaffField = value;
            }
        }
        
        public string StaftInfoMobile {
            get {
                return this.staftInfoMobileField;
            }
            set {
                this.staftInfoMobileField = value;
            }
        }
        
        public string StaffInfoEmail {
            get {
                return this.staffInfoEmailField;
            }
            set {
                this.staffInfoEmailField = value;
            }
        }
        
        public string StatusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
    }
}

#pragma warning restore 1591
