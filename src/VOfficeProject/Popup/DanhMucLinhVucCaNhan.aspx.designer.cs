namespace VOfficeProject.Popup
{
    public partial class DanhMucLinhVucCaNhan
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
