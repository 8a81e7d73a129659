public partial class Popup
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

    protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
}
