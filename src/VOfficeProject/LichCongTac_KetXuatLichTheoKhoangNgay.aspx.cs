/*
 * Builds a local RDLC report of leaders' work schedules between two dates taken from the query
 * string and shows it in a ReportViewer. A LINQ query joins schedule entries to directory entries,
 * and each entry's ChiTiet is expanded into detail items. Every detail item becomes one row of a
 * typed DataTable. The table and the two dates are then passed to the report as data source
 * "DataSet1" and parameters.
 */
using Microsoft.Reporting.WebForms;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace VOfficeProject
{
    public class LichCongTac_KetXuatLichTheoKhoangNgay : System.Web.UI.Page
    {
        protected ReportViewer rpvMain;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The report is built only on the first request, so postbacks keep the viewer's
            // existing state.
            if (!IsPostBack)
            {
                bindReport();
            }
        }
        /// <summary>
        /// Binding Report
        /// </summary>
        private void bindReport()
        {
            VOfficeProject.DataClassesDataContext db = new DataClassesDataContext();
            // ParseExact throws unless the value matches dd/MM/yyyy exactly.
            var TuNgay = DateTime.ParseExact(Request.QueryString["startDate"], "dd/MM/yyyy", CultureInfo.InvariantCulture);
           var DenNgay = DateTime.ParseExact(Request.QueryString["endDate"], "dd/MM/yyyy", CultureInfo.InvariantCulture);
            var uName = Request.QueryString["uName"];
          
            rpvMain.Reset();
            // An empty uName matches every leader. The query runs only when the foreach below
            // enumerates it.
            var dt = (
                    from lich in db.LichCongTacs
                    join u in db.DanhBas
                    on lich.TenLanhDao equals u.MaDanhBa
                    where lich.Ngay >= TuNgay && lich.Ngay <= DenNgay && (uName == "" || lich.TenLanhDao == uName) && lich.ChucVu == "LanhDao"
                    orderby u.ThuTu
                    select new
                    {
                        u.HoVaTen,
                        lich.Ngay,
                        lich.Id,
                        lich.TenLanhDao,
                        lich.NghiKhongLuong,
                        lich.SoNgayNghi,
                        lich.ChucVu,
                        lich.ChiTiet
                    }
                    );

            // Uses the typed dataset's first table so the column names match the report fields.
            DataTable myDT = new DataSetQuanLyLichLamViec().Tables[0];
            try
            {
                // STT runs across all detail rows rather than per entry: two entries with 3 and 2
                // details are numbered 1 to 5.
                int STT = 1;
                foreach (var item in dt)
                {
                    // Entries without ChiTiet contribute no rows.
                    if (item.ChiTiet != null)
                    {
                        List<clsLichLamViecDetail> chiTietList = XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet);

                        foreach (clsLichLamViecDetail chiTietData in chiTietList)
                        {
                            DataRow dr = myDT.NewRow();
                            dr["STT"] = (STT++).ToString();
                            dr["Ngay"] = item.Ngay.Value.ToString("dd/MM/yyyy");
                            dr["NoiDung"] = chiTietData.TieuDe;
                            dr["TenLanhDao"] = item.HoVaTen;
                            // Hour and minute are joined as they are, with no padding added.
                            dr["ThoiGian"] = chiTietData.Gio + ":" + chiTietData.Phut;
                            dr["TpThamDu"] = chiTietData.ThamDu;
                            dr["ChuanBi"] = chiTietData.ChuanBi;
                            dr["DiaDiem"] = chiTietData.DiaDiem;
                            myDT.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            rpvMain.LocalReport.ReportPath = "LichCongTac/rpKetXuatLichLamViec.rdlc";
            // Clearing first leaves exactly one source, whose name must match the dataset named in
            // the rdlc file.
            rpvMain.LocalReport.DataSources.Clear();
            ReportDataSource reportDataSource = new ReportDataSource();
            reportDataSource.Name = "DataSet1";
            reportDataSource.Value = myDT;
            rpvMain.LocalReport.DataSources.Add(reportDataSource);
            var param = new List<ReportParameter>();
            // The third argument, false, hides these parameters from the viewer's prompt area.
            param.Add(new ReportParameter("TuNgay", TuNgay.ToString("dd/MM/yyyy"), false));
            param.Add(new ReportParameter("DenNgay", DenNgay.ToString("dd/MM/yyyy"), false));


            rpvMain.LocalReport.SetParameters(param);
            rpvMain.DataBind();
        }
    }
}
