public partial class LichCongTacLanhDaoWindows
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.WebControls.Label lblTitle;

    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock4;
}
