#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DMCoQuanGuiVB {
        
        private string maDonViField;
        
        private string tenCoQuanDonViField;
        
        public string MaDonVi {
            get {
                return this.maDonViField;
            }
            set {
                this.maDonViField = value;
            }
        }
        
        public string TenCoQuanDonVi {
            get {
                return this.tenCoQuanDonViField;
            }
            set {
                this.tenCoQuanDonViField = value;
            }
        }
    }
}

#pragma warning restore 1591
