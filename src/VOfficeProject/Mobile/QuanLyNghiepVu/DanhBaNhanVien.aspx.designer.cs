namespace VOfficeProject.Mobile.QuanLyNghiepVu
{
    public partial class DanhBaNhanVien
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;

        protected global::System.Web.UI.WebControls.ListView lvItems;
    }
}
