namespace VOfficeProject
{
    public partial class PopupSorry
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::Telerik.Web.UI.RadPane Radpane2;
    }
}
