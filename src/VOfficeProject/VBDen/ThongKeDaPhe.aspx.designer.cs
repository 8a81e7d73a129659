namespace VOfficeProject.VBDen
{
    public partial class ThongKeDaPhe
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;

        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

        protected global::Telerik.Web.UI.RadWindow KetXuatDialog;

        protected global::Telerik.Web.UI.RadWindow SinhNhatWinDialog;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;

        protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;

        protected global::System.Web.UI.WebControls.LinkButton hlHienThi;

        protected global::System.Web.UI.WebControls.LinkButton hlXuatExcel;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
