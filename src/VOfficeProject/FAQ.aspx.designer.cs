namespace VOfficeProject
{
    public partial class FAQ
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager2;

        protected global::Telerik.Web.UI.RadWindow SinhNhatDialog;

        protected global::Telerik.Web.UI.RadWindow SinhNhatWinDialog;

        protected global::Telerik.Web.UI.RadWindow LichCongTacLanhDaoWinDialog;

        protected global::System.Web.UI.WebControls.Label lblFullName;

        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
    }
}
