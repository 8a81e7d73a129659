namespace VOfficeProject.VBDen
{
    public partial class ThongKeXuLy
    {
        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;

        protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;

        protected global::System.Web.UI.WebControls.LinkButton hlHienThi;

        protected global::System.Web.UI.WebControls.LinkButton hlXuatExcel;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
