namespace VOfficeProject.Mobile
{
    public partial class MobileList
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.HiddenField hhUsername;
        protected global::System.Web.UI.WebControls.ListView lvItems;
    }
}
