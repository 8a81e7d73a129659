#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DMDoKhan {
        
        private int idField;
        
        private string tenDoKhanField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string TenDoKhan {
            get {
                return this.tenDoKhanField;
            }
            set {
                this.tenDoKhanField = value;
            }
        }
    }
}

#pragma warning restore 1591
