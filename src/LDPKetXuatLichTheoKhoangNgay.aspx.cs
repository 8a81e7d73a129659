/*
 * Builds a printable work-schedule report for a date range and shows it in a ReportViewer.
 * Page_Load calls bindReport on the first request only. bindReport reads startDate, endDate and
 * either Phong or uName from the query string, and joins LichCongTacs to DanhBas for "CanBo"
 * entries in that range. It expands each entry's ChiTiet into detail items through
 * XuLy.Convert_LichLamViecDetail_toList, writing one DataTable row per item. The table and the two
 * date parameters are then handed to the rdlc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.Reporting.WebForms;
using System.Data.SqlClient;
using VOfficeProject;
using System.Globalization;

public class LichCongTac_LDPKetXuatLichTheoKhoangNgay : System.Web.UI.Page
{
    /// <summary>
    /// Reset and given a fresh data source on every bind, so no earlier data source or parameter
    /// carries over.
    /// </summary>
    protected ReportViewer rpvMain;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The report is built only on the first request, so postbacks do not query and rebuild it
        // again.
        if (!IsPostBack)
        {
            bindReport();
        }
    }

    private void bindReport()
    {

        DataClassesDataContext data = new DataClassesDataContext();

        // The dates must be exactly dd/MM/yyyy; a missing or malformed value throws here, before
        // any try block, and the page fails.
        DateTime TuNgay = DateTime.ParseExact(Request.QueryString["startDate"], "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        DateTime DenNgay = DateTime.ParseExact(Request.QueryString["endDate"], "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        // Compared with TenLanhDao, which joins to MaDanhBa, so this is a directory code rather
        // than a display name.
        string uName = Request.QueryString["uName"];

        rpvMain.Reset();
        // A new instance of the typed dataset gives an empty table whose columns (STT, Ngay,
        // NoiDung and so on) are the ones filled below.
        DataTable myDataTable =  new DataSetQuanLyLichLamViec().Tables[0];
        // A Phong value of three characters or fewer falls through to the single-user branch.
        if (Request.QueryString["Phong"] != null && Request.QueryString["Phong"].Length > 3)
        {
            // Codes in PhongBan are wrapped as "#code;", so a Phong of "AB12" matches "#AB12;" but
            // not "#AB123;".
            var phonggiupviec = data.DanhBas.Where(o => o.PhongBan.Contains("#" + Request.QueryString["Phong"] + ";")).OrderBy(o => o.ThuTu);
            // The department filter is not part of this query, so every CanBo entry in the range
            // is loaded and filtered per row below.
            var lichlamviec = from lich in data.LichCongTacs
                              join u in data.DanhBas on lich.TenLanhDao equals u.MaDanhBa
                              where (lich.Ngay >= TuNgay && lich.Ngay <= DenNgay && lich.ChucVu == "CanBo")
                              select new
                              {
                                  u.MaDanhBa,
                                  u.HoVaTen,
                                  lich.Ngay,
                                  lich.Id,
                                  lich.TenLanhDao,
                                  lich.NghiKhongLuong,
                                  lich.SoNgayNghi,
                                  lich.ChucVu,
                                  lich.ChiTiet

                              };
            // Any exception stops filling at that point; rows already added stay and the report
            // still renders.
            try
            {
                var stt = 1;
                foreach (var item in lichlamviec)
                {                        
                    // The member query is deferred, so it is evaluated again for each entry; a
                    // count above zero means the entry's person is in the department.
                    int ishasp = phonggiupviec.Where(x => x.MaDanhBa.Equals(item.MaDanhBa)).Count();
                    if (ishasp > 0 && item.ChiTiet != null)
                    {
                        // One entry can yield several rows, and stt keeps counting across entries,
                        // giving 1, 2, 3 and so on over the whole report.
                        var chitiet = XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet);
                        foreach (var itemDetail in chitiet)
                        {
                            DataRow dr;
                            dr = myDataTable.NewRow();
                            dr["STT"] = (stt++).ToString();
                            // Ngay is not null here, because a null date fails the range
                            // comparison in the query.
                            dr["Ngay"] = item.Ngay.Value.ToString("dd/MM/yyyy");
                            dr["NoiDung"] = itemDetail.TieuDe;
                            dr["TenLanhDao"] = item.HoVaTen;
                            // Gio and Phut are joined as stored, with no padding added.
                            dr["ThoiGian"] = itemDetail.Gio + ":" + itemDetail.Phut;
                            dr["TpThamDu"] = itemDetail.ThamDu;
                            dr["ChuanBi"] = itemDetail.ChuanBi;
                            dr["DiaDiem"] = itemDetail.DiaDiem;
                            myDataTable.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {

            // Unlike the department branch, the person filter runs in the query itself.
            var lichlamviec = from lich in data.LichCongTacs
                              join u in data.DanhBas on lich.TenLanhDao equals u.MaDanhBa
                              where (lich.Ngay >= TuNgay && lich.Ngay <= DenNgay && lich.TenLanhDao == uName && lich.ChucVu == "CanBo")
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

                              };
            try
            {
                var stt = 1;
                foreach (var item in lichlamviec)
                {                        
                    if (item.ChiTiet != null)
                    {
                        var chitiet = XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet);
                        foreach (var itemDetail in chitiet)
                        {
                            DataRow dr;
                            dr = myDataTable.NewRow();
                            dr["STT"] = (stt++).ToString();
                            dr["Ngay"]= item.Ngay.Value.ToString("dd/MM/yyyy");
                            dr["NoiDung"] = itemDetail.TieuDe;
                            dr["TenLanhDao"] = item.HoVaTen;
                            dr["ThoiGian"] = itemDetail.Gio + ":" + itemDetail.Phut;
                            dr["TpThamDu"] = itemDetail.ThamDu;
                            dr["ChuanBi"] = itemDetail.ChuanBi;
                            dr["DiaDiem"] = itemDetail.DiaDiem;
                            myDataTable.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }                
        }

        // The path is resolved relative to the application root.
        rpvMain.LocalReport.ReportPath = "LichCongTac/rpKetXuatLichLamViec.rdlc";
        rpvMain.LocalReport.DataSources.Clear();
        ReportDataSource datasource = new ReportDataSource();

        // This name must match the dataset name declared inside the rdlc, or the report finds no
        // data.
        datasource.Name = "DataSet1";
        datasource.Value = myDataTable;
        rpvMain.LocalReport.DataSources.Add(datasource);

        // set the parameters shown on the report
        List<ReportParameter> paramList = new List<ReportParameter>();
        DateTime now = DateTime.Now;
        // The false argument hides the parameter from the viewer's prompt area while still passing
        // its value to the report.
        paramList.Add(new ReportParameter("TuNgay", TuNgay.ToString("dd/MM/yyyy"), false));
        paramList.Add(new ReportParameter("DenNgay", DenNgay.ToString("dd/MM/yyyy"), false));
        rpvMain.LocalReport.SetParameters(paramList);

        // Binding after the data source and parameters are set makes the viewer render with both.
        rpvMain.DataBind();
    }
}
