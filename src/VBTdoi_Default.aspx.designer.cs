public partial class VBTdoi_Default
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
