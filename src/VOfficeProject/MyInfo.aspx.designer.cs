namespace VOfficeProject
{
    public partial class MyInfo
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.TextBox txtTenTaiKhoan;
        protected global::System.Web.UI.WebControls.TextBox txtTenNguoiDung;
        protected global::Telerik.Web.UI.RadDatePicker rdpSinhNhat;
        protected global::System.Web.UI.WebControls.TextBox txtHoDem;
        protected global::System.Web.UI.WebControls.TextBox txtTen;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtDT;
        protected global::System.Web.UI.WebControls.TextBox txtMoTa;
        protected global::System.Web.UI.WebControls.TextBox txtDiaChi;
        protected global::System.Web.UI.WebControls.TextBox txtTaiKhoanKySo;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadAsyncUpload ruFileInput;
        protected global::System.Web.UI.WebControls.Image imgSig;
        protected global::Telerik.Web.UI.RadAsyncUpload ruFileInputKyDuyet;
        protected global::System.Web.UI.WebControls.Image imgSigKyDuyet;
    }
}
