public partial class Admin_DM_DoKhan
{
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
}
