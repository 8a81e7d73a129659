#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class tblLienThongVBDen {
        
        private string docIdField;
        
        private string fromOrganIdField;
        
        private string toListField;
        
        private string codeField;
        
        private string codeNumberField;
        
        private string codeNotationField;
        
        private System.DateTime promulgationDateField;
        
        private string documentTypeNameField;
        
        private string subjectField;
        
        private System.Nullable<System.DateTime> dueDateField;
        
        private string signerInfoPositionField;
        
        private string signerInfoFullNameField;
        
        private System.Nullable<int> otherPriorityField;
        
        private string responseForField;
        
        private string replacementInfoListField;
        
        private string documentIdField;
        
        private System.Nullable<int> steeringTypeField;
        
        private System.Nullable<int> bussinessDocTypeField;
        
        private string bussinessDocReasonField;
        
        private System.Nullable<int> paperField;
        
        private string maTrangThaiField;
        
        private System.DateTime createDateField;
        
        private string vbdLogField;
        
        private string ghiChuField;
        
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
        
        public string ToList {
            get {
                return this.toListField;
            }
            set {
                this.toListField = value;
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
        
        public string CodeNumber {
            get {
                return this.codeNumberField;
            }
            set {
                this.codeNumberField = value;
            }
        }
        
        public string CodeNotation {
            get {
                return this.codeNotationField;
            }
            set {
                this.codeNotationField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        public string SignerInfoPosition {
            get {
                return this.signerInfoPositionField;
            }
            set {
                this.signerInfoPositionField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> OtherPriority {
            get {
                return this.otherPriorityField;
            }
            set {
                this.otherPriorityField = value;
            }
        }
        
        public string ResponseFor {
            get {
                return this.responseForField;
            }
            set {
                this.responseForField = value;
            }
        }
        
        public string ReplacementInfoList {
            get {
                return this.replacementInfoListField;
            }
            set {
                this.replacementInfoListField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> SteeringType {
            get {
                return this.steeringTypeField;
            }
            set {
                this.steeringTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> BussinessDocType {
            get {
                return this.bussinessDocTypeField;
            }
            set {
                this.bussinessDocTypeField = value;
            }
        }
        
        public string BussinessDocReason {
            get {
                return this.bussinessDocReasonField;
            }
            set {
                this.bussinessDocReasonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Paper {
            get {
                return this.paperField;
            }
            set {
                this.paperField = value;
            }
        }
        
        public string MaTrangThai {
            get {
                return this.maTrangThaiField;
            }
            set {
                this.maTrangThaiField = value;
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
        
        public string vbdLog {
            get {
                return this.vbdLogField;
            }
            set {
                this.vbdLogField = value;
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
    }
}

#pragma warning restore 1591
