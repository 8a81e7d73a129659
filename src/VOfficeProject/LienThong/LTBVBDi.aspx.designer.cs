namespace VOfficeProject.LienThong
{
    public partial class LTBVBDi
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::System.Web.UI.WebControls.HyperLink hlLayLai;
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::VOfficeProject.LienThong.wsLienThongDiDetail vDetail;
    }
}
