namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDangXuLy
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;

        protected global::System.Web.UI.WebControls.HiddenField hhUsername;

        protected global::System.Web.UI.WebControls.ListView lvItems;
    }
}
