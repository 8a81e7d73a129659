namespace VOfficeProject.QuanLyNghiepVu
{
    public partial class rptPrintLichXeCongTac
    {
        protected global::Microsoft.Reporting.WebForms.ReportViewer rpvMain;
    }
}
