/*
 * Builds the data for a printable report of incoming documents once the user's role allows it.
 * Page_Load maps the user's group names to role keys and decides whether bindReport lists every
 * incoming document or only those the user approved. Users who are neither lanhdao nor vanthu get
 * no data source bound at all. bindReport reads the date range from the query string and replaces
 * the viewer's "DataSet1" source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;

namespace VOfficeProject.VBDen
{
    public partial class KetXuatThongKeDaPhe : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load on every request and then used by bindReport, so bindReport must
        /// not run before Page_Load.
        /// </summary>
        private DataClassesDataContext db;
        protected ReportViewer rpvMain;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The report is bound only on the first load; postbacks do not rebind it.
            if (!IsPostBack)
            {
                clsSession objSS = new clsSession();

                List<Group> groupList = objSS.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> groups = new List<string>();
                foreach (Group g in groupList)
                {
                    // Unknown group names are ignored, and both "Phó trưởng phòng" and "LDP" map
                    // to truongphong. A key may be added twice, which is harmless because only its
                    // presence is checked.
                    switch (g.Name)
                    {
                        case ("Chuyên viên"):
                            groups.Add("chuyenvien");
                            break;
                        case ("Đơn vị trực thuộc"):
                            groups.Add("donvi");
                            break;
                        case ("Văn thư"):
                            groups.Add("vanthu");
                            break;
                        case ("Tổng hợp"):
                            groups.Add("tonghop");
                            break;
                        case ("CVP"):
                            groups.Add("chanhvanphong");
                            break;
                        case ("Lãnh đạo"):
                            groups.Add("lanhdao");
                            break;
                        case ("Phó trưởng phòng"):
                            groups.Add("truongphong");
                            break;
                        case ("LDP"):
                            groups.Add("truongphong");
                            break;
                        
                        default:
                            break;
                    }
                }
                
                // lanhdao is tested before vanthu, so a user in both groups gets the lanhdao
                // decision and may see only their own approvals.
                if(groups.Where(o=>o=="lanhdao").Count()>0)
                {
                    var admins = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.Page.User.Identity.Name));
                    // The full list is shown only when a DanhBa row exists and its ChucVu contains
                    // this exact entry. A missing row or a null ChucVu gives the filtered view.
                    if (admins != null && admins.ChucVu != null&&admins.ChucVu.Contains("11#Giám đốc;"))
                    {
                        bindReport(true);
                    }
                    else
                    {
                        bindReport(false);
                    }
                }
                else if (groups.Where(o => o == "vanthu").Count() > 0)
                {
                    bindReport(true);
                }

            }

        }

        /// <summary>
        /// The printable list of the approved-documents statistics: every document that arrived in the
        /// range the statistics page passes (TuNgay, DenNgay as yyyy-MM-dd), or only those the user
        /// approved.
        /// </summary>
        private void bindReport(bool viewAll)
        {
            // A missing parameter falls back to a range wide enough to cover any date. A malformed
            // value makes DateTime.Parse throw.
            DateTime tuNgay = DateTime.Parse(Request.QueryString["TuNgay"] ?? "1900-01-01"), denNgay = DateTime.Parse(Request.QueryString["DenNgay"] ?? "9999-12-31");
            // Dates are compared by their date part, with both ends inclusive, so the whole
            // DenNgay day is included. When viewAll is false, rows are kept only if NguoiPheDuyet
            // equals the login name.
            var rows = db.VanBanDen_nqts.Where(vbd => vbd.NgayDen.Value.Date >= tuNgay && vbd.NgayDen.Value.Date <= denNgay && (viewAll || vbd.NguoiPheDuyet == Page.User.Identity.Name))
                .OrderBy(vbd => vbd.NgayDen).Select(vbd => new { vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NgayDen, vbd.NgayVanBan, vbd.NoiGui, vbd.TrichYeu, vbd.NguoiPheDuyet, vbd.GhiChu }).ToList();
            // Clearing first leaves exactly one "DataSet1" source, and that name has to match the
            // dataset the report definition uses.
            rpvMain.LocalReport.DataSources.Clear();
            rpvMain.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", rows));
        }
    }
}
