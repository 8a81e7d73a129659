namespace VOfficeProject
{
    public partial class WindowsOnlineList
    {
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
