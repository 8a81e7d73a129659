namespace VOfficeProject.QuanLyNghiepVu
{
    public partial class LichXeCongTac
    {
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
