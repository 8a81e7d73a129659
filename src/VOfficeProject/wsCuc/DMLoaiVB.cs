#pragma warning disable 1591

namespace VOfficeProject.wsCuc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DMLoaiVB {
        
        private int idField;
        
        private string tenLoaiVanBanField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string TenLoaiVanBan {
            get {
                return this.tenLoaiVanBanField;
            }
            set {
                this.tenLoaiVanBanField = value;
            }
        }
    }
}

#pragma warning restore 1591
