/*
 * Fills a Telerik RadGrid with incoming documents from VanBanDen_nqts that one department handles,
 * narrowed by a statistic type. Page_Load creates the data context on every request, and
 * NeedDataSource depends on that db. NeedDataSource reads "TenPhong" as a department Id and loads
 * that DM_PhongBans row. It keeps documents with status 2 or 3 whose PhongXuLy equals the
 * department name. The "Type" value then picks a filter based on whether the department's
 * TenNguoiLienHe appears in a handled or unhandled name list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;



namespace VOfficeProject
{
    public partial class DSCongViecTruongPhong_DenDetail : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        }
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            string TypeThongKe = Request.QueryString["Type"];
            // A missing "TenPhong" converts to 0, and non-numeric text throws a FormatException.
            int toiDa = Convert.ToInt32(Request.QueryString["TenPhong"]); 
            var phong = db.DM_PhongBans.FirstOrDefault(o => o.Id.Equals(toiDa));

            // When no department matches, DataSource is never set and the grid gets no rows from
            // this handler.
            if (phong != null)
            {
                // The query is deferred, so the database is hit only when the grid enumerates the
                // filtered result that a case assigns.
                var danhSachVanBanDen = db.VanBanDen_nqts
                    .Where(vbd => vbd.PhongXuLy != null && (vbd.TrangThai == 2 || vbd.TrangThai == 3)
                                                         && vbd.PhongXuLy.Equals(phong.TenPhongBan))
                    .Select(vbd => new
                    {
                        vbd.Id,
                        vbd.SoVanBanDen,
                        vbd.SoGhiSo,
                        vbd.NoiGui,
                        vbd.NgayDen,
                        vbd.HanXuLy,
                        vbd.TrichYeu,
                        vbd.DanhSachNguoiDaXuLy,
                        vbd.PhongXuLy,
                        vbd.DanhSachNguoiChuaXuLy
                    });

                switch (TypeThongKe)
                {
                    case "4":
                        // The name lists are ';'-separated, so a name matches at the start or
                        // between two semicolons. For the list "An;Binh;" and the contact "Binh",
                        // the ";Binh;" check matches.
                        RadGrid1.DataSource = danhSachVanBanDen.Where(o => o.DanhSachNguoiDaXuLy != null && (o.DanhSachNguoiDaXuLy.StartsWith(phong.TenNguoiLienHe +";") ||
                                o.DanhSachNguoiDaXuLy.Contains(";" + phong.TenNguoiLienHe + ";")));
                        break;
                    case "2":
                        // Keeps documents the contact has not handled whose deadline date falls
                        // before today.
                        RadGrid1.DataSource = danhSachVanBanDen.Where(o => !(o.DanhSachNguoiDaXuLy != null && (o.DanhSachNguoiDaXuLy.StartsWith(phong.TenNguoiLienHe +";") ||
                                o.DanhSachNguoiDaXuLy.Contains(";" + phong.TenNguoiLienHe + ";"))) && o.HanXuLy != null && o.HanXuLy.Value.Date < DateTime.Now.Date);
                        break;
                    case "3":
                        // Uses the unhandled list, DanhSachNguoiChuaXuLy, instead of the handled
                        // one.
                        RadGrid1.DataSource = danhSachVanBanDen.Where(o => o.DanhSachNguoiChuaXuLy != null && (o.DanhSachNguoiChuaXuLy.StartsWith(phong.TenNguoiLienHe +";") ||
                                o.DanhSachNguoiChuaXuLy.Contains(";" + phong.TenNguoiLienHe + ";")));
                        break;
                    // "1", a missing Type and any unknown value all use this filter.
                    case "1":
                    default:
                        DateTime homNay = DateTime.Now.Date;
                        // With today as the 10th, deadlines from the 10th through the 13th
                        // inclusive qualify, excluding documents the contact has already handled.
                        DateTime HanHomeNay = homNay.AddDays(3);
                        RadGrid1.DataSource = danhSachVanBanDen.Where(o => ( o.HanXuLy.Value.Date <= HanHomeNay && o.HanXuLy.Value.Date >= homNay) && !(o.DanhSachNguoiDaXuLy != null && (o.DanhSachNguoiDaXuLy.StartsWith(phong.TenNguoiLienHe +";") ||
                                o.DanhSachNguoiDaXuLy.Contains(";" + phong.TenNguoiLienHe + ";"))));
                        break;
                }
            }
        }
    }
}
