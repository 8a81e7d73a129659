public partial class Admin_DM_CoQuanGuiVB
{
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
}
