namespace VOfficeProject.LienThong
{
    public partial class LTBLogs
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
