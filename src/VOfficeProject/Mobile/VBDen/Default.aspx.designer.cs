namespace VOfficeProject.Mobile.VBDen
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
