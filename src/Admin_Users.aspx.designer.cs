public partial class Admin_Users
{
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
}
