public partial class CongViec_Default
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
