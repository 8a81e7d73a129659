namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetailDelete
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
