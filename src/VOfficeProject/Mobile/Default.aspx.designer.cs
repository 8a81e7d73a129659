namespace VOfficeProject.Mobile
{
    public partial class Default
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    }
}
