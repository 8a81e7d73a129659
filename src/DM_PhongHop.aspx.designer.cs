public partial class Admin_DM_PhongHop
{
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
}
