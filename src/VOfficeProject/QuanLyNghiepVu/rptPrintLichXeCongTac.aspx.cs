/*
 * Prints a vehicle request form for one DatXe booking, chosen by the Id query value, through an
 * RDLC report in a ReportViewer. On first load it removes the Excel export option. It then fills
 * the report's parameters from the booking, from the DanhBa rows of the booker and of the current
 * user, and from the vehicle list. Every value goes in as a text parameter, and no data source is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;

namespace VOfficeProject.QuanLyNghiepVu
{
    public partial class rptPrintLichXeCongTac : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                DisableUnwantedExportFormat(rpvMain, "Excel"); // vo hieu hoa xuat ra excel
                bindReport();
            }
        }
        /// <summary>
        /// Walks the local report's rendering extensions and, for the one with the given name, sets
        /// its non-public m_isVisible field to false by reflection; this relies on that private
        /// field name inside RenderingExtension.
        /// </summary>
        public void DisableUnwantedExportFormat(ReportViewer ReportViewerID, string strFormatName)
        {
            foreach (RenderingExtension lstReport in ReportViewerID.LocalReport.ListRenderingExtensions())
            {
                if (lstReport.Name == strFormatName)
                {
                    FieldInfo m_isVisible = lstReport.GetType().GetField("m_isVisible", BindingFlags.Instance | BindingFlags.NonPublic);
                    m_isVisible.SetValue(lstReport, false);
                }
            }
        }
        private void bindReport()
        {
            DataClassesDataContext db = new DataClassesDataContext();

            int id = Convert.ToInt32(Request.QueryString["Id"]);

            DatXe detail = db.DatXes.FirstOrDefault(o => o.Id == id);

            rpvMain.LocalReport.ReportPath = "QuanLyNghiepVu/rptInGiayDeNghiDieuDongPhuongTien.rdlc";
            // Data sources are cleared because the report is driven by parameters alone.
            rpvMain.LocalReport.DataSources.Clear();
            List<ReportParameter> rptParameters = new List<ReportParameter>();

            DateTime dt = DateTime.Now.Date;

            DanhBa db_NguoiDatXe = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(detail.NguoiDatXe));

            // The department comes from the signed-in user, not from the booker. PhongBan holds
            // entries separated by ";" with the name after "#": for "12#Phong A;13#Phong B", the
            // first entry "12#Phong A" gives "Phong A". With no "#" at all, the name stays empty.
            string PhongBan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name).PhongBan;
            string strtenPhongBan = "";
            if (PhongBan != null && PhongBan.Contains("#"))
            {
                strtenPhongBan = PhongBan.Split(';')[0].Split('#')[1];
            }
            rptParameters.Add(new ReportParameter("pTenPhong", strtenPhongBan, false));
            rptParameters.Add(new ReportParameter("pNguoiDeNghi", db_NguoiDatXe.HoVaTen, false));
            rptParameters.Add(new ReportParameter("pBoPhan", strtenPhongBan, false));

            // The vehicle, head count, start time and end time parameters are added only when the
            // booking has those values; any left out keep whatever the report definition supplies.
            if (detail.XeId != null)
            {
                string tenxe = db.DM_XeDiCongTacs.FirstOrDefault(o => o.Id == detail.XeId).TenXe;
                rptParameters.Add(new ReportParameter("pDeNghiPT", tenxe, false));
            }

            rptParameters.Add(new ReportParameter("pDeThucHien", detail.Ten, false));
            rptParameters.Add(new ReportParameter("pTai", detail.DiemDen, false));
            if (detail.SoLuongNguoi != null)
            {
                rptParameters.Add(new ReportParameter("pSoNguoi", detail.SoLuongNguoi.ToString(), false));
            }
            rptParameters.Add(new ReportParameter("pDiemDi", detail.DiemDon, false));
            // The start is the booking's TuNgay.
            if (detail.TuNgay != null)
            {
                DateTime ngaybatdau = detail.TuNgay.Value;
                // Hour and minute are unpadded numbers: a start at 08:05 gives pTuGio "8" and
                // pTuPhut "5", with the date as dd/MM/yyyy in pTuNgay.
                rptParameters.Add(new ReportParameter("pTuGio", ngaybatdau.Hour.ToString(), false));
                rptParameters.Add(new ReportParameter("pTuPhut", ngaybatdau.Minute.ToString(), false));
                rptParameters.Add(new ReportParameter("pTuNgay", ngaybatdau.ToString("dd/MM/yyyy"), false));
            }
            if (detail.DenNgay != null)
            {
                DateTime ngayketthuc = detail.DenNgay.Value;
                rptParameters.Add(new ReportParameter("pDenGio", ngayketthuc.Hour.ToString(), false));
                rptParameters.Add(new ReportParameter("pDenPhut", ngayketthuc.Minute.ToString(), false));
                rptParameters.Add(new ReportParameter("pDenNgay", ngayketthuc.ToString("dd/MM/yyyy"), false));
            }

            // The print date is the server's current day, split into day, month and year
            // parameters.
            rptParameters.Add(new ReportParameter("pNgayIn", dt.Day.ToString(), false));
            rptParameters.Add(new ReportParameter("pThangIn", dt.Month.ToString(), false));
            rptParameters.Add(new ReportParameter("pNamIn", dt.Year.ToString(), false));

            // All parameters are set in one call before DataBind renders the viewer.
            rpvMain.LocalReport.SetParameters(rptParameters);

            rpvMain.DataBind();

        }
    }
}
