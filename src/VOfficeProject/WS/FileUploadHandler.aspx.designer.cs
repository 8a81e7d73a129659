namespace VOfficeProject.WS
{
    public partial class FileUploadHandler
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
