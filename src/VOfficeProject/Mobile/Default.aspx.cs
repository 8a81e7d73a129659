using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject.Mobile
{
    public partial class Default : System.Web.UI.Page
    {
        clsSession sess;
        DataClassesDataContext db;
        public string htmlS = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            sess = new clsSession();
            // A new data context is created for each request and shared by all the tile queries.
            db = new DataClassesDataContext();

            // Tiles are built only on the first GET. On a postback htmlS stays empty.
            if (!IsPostBack)
            {
                List<Group> groups = sess.getGroupsByUserName(Page.User.Identity.Name);
                List<String> lsQuyen = new List<string>();
                // Each group name maps to one permission key. CVP and PCVP share a key, groups not
                // listed add nothing, and a key can appear twice if the user is in two groups that
                // map to it.
                foreach (Group group in groups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            {
                                lsQuyen.Add("chuyenvien");
                                break;
                            }
                        case "Đơn vị trực thuộc":
                            {
                                lsQuyen.Add("donvi");
                                break;
                            }
                        case "Chỉnh sửa luồng xử lý":
                            {
                                lsQuyen.Add("chinhsuaLXL");
                                break;
                            }
                        case "Văn thư":
                            {
                                lsQuyen.Add("vanthu");
                                break;
                            }
                        case "Tổng hợp":
                            {
                                lsQuyen.Add("tonghop");
                                break;
                            }
                        case "CVP":
                        case "PCVP":
                            {
                                lsQuyen.Add("chanhvanphong");
                                break;
                            }
                        case "Lãnh đạo":
                            {
                                lsQuyen.Add("lanhdao");
                                break;
                            }
                        case "Phó trưởng phòng":
                        case "LDP":
                        case "TB":
                            lsQuyen.Add("truongphong");
                            break;
                    }
                }
                // Session["Quyen"] must be stored before the tiles are built, because getVBDi
                // reads the list back from the session instead of taking it as a parameter.
                Session["Quyen"] = lsQuyen;
                // Tiles are appended in this order, which is the order they appear in htmlS.
                htmlS += getVBDen();
                htmlS += getVBDi();
                htmlS += getVBNoiBo();
                htmlS += getLichLamViecLD();
                htmlS += getLichLamViecCB();
                htmlS += getQuanLyPhongHop();
                htmlS += getThongBaoNoiBo();
                htmlS += getDanhBa();
                htmlS += getLichDatXe();
            }
        }
        private String getLichDatXe()
        {
            // The current date at local midnight is the lower bound, and the next midnight is the
            // exclusive upper bound for "today".
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var lsLichDatXe = new List<clsDashBoardDetail>();

            // The count is fixed at 0, so this tile never shows a badge.
            return getModuleHTML("fas fa-car", "Lịch đặt phương tiện", "/Mobile/QuanLyNghiepVu/LichXeCongTac.aspx", 0);
        }
        private String getDanhBa()
        {
            var lsLichDatXe = new List<clsDashBoardDetail>();

            // The directory has nothing to count, so it never shows a badge.
            return getModuleHTML("fas fa-address-card", "Danh bạ tổ chức", "/Mobile/QuanLyNghiepVu/DanhBaNhanVien.aspx", 0);
        }
        private String getQuanLyPhongHop()
        {
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var lsLichDatXe = new List<clsDashBoardDetail>();

            // The count is fixed at 0, so this tile never shows a badge.
            return getModuleHTML("fas fa-columns", "Quản lý phòng họp", "/Mobile/QuanLyNghiepVu/LichPhongHop.aspx", 0);
        }
        private String getThongBaoNoiBo()
        {
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var lsLichDatXe = new List<clsDashBoardDetail>();

            // A notice counts if it starts today, ends today, or runs across the whole day. For
            // example, a notice from yesterday to noon tomorrow matches the third clause because
            // DenNgay is after tomorrow's midnight.
            var num = db.ThongBaos.Where(o => (o.TuNgay >= today && o.TuNgay < today.AddDays(1)) ||
                ((o.DenNgay >= today && o.DenNgay < today.AddDays(1)))
                                                || (o.TuNgay < today && o.DenNgay > today.AddDays(1))
            );



            return getModuleHTML("fas fa-bullhorn", "Thông báo nội bộ", "/Mobile/QuanLyNghiepVu/ThongBaoNoiBo.aspx", num.Count());

        }
        private String getLichLamViecLD()
        {
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var lsLichDatXe = new List<clsDashBoardDetail>();
            // The inner join only counts schedule entries whose TenLanhDao matches a DanhBa row.
            // Count() runs as a SQL COUNT, so no rows are loaded.
            var lichlv = from l in db.LichCongTacs
                         join d in db.DanhBas on l.TenLanhDao equals d.MaDanhBa
                         where l.Ngay >= today && l.Ngay < today.AddDays(1)
                         && l.ChucVu == ("LanhDao")
                         select new { d.HoVaTen, l.Ngay, l.ChiTiet };
            return getModuleHTML("fas fa-list", "Lịch làm việc LĐ", "/Mobile/LichCongTac/Default.aspx", lichlv.Count());
        }
        private String getLichLamViecCB()
        {
            String htmlNum = "";
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var lsLichDatXe = new List<clsDashBoardDetail>();
            try
            {
                // The staff schedule is limited to the signed-in user's own department. If the
                // user has no DanhBa row, FirstOrDefault returns null, the catch below takes over,
                // and this tile is left out of the page entirely.
                String MyPhong = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(Page.User.Identity.Name)).PhongBan;
                var lichlv = from l in db.LichCongTacs
                             join d in db.DanhBas on l.TenLanhDao equals d.MaDanhBa
                             where l.Ngay >= today && l.Ngay < today.AddDays(1)
                             && l.ChucVu.Equals("CanBo")
                             && d.PhongBan.Equals(MyPhong)
                             select new { d.HoVaTen, l.Ngay, l.ChiTiet };
                htmlNum = getModuleHTML("fas fa-list-alt", "Lịch làm việc CB", "/Mobile/LichCongTac/LichLamViecCanBo.aspx", lichlv.Count());

            }
            catch (Exception)
            {
            }

            return htmlNum;
        }

        private String getVBDi()
        {
            List<string> lsQuyen = (List<string>)Session["Quyen"];
            int num = 0;
            // Users holding the "donvi" key get a different query from everyone else.
            if (lsQuyen.Where(o => o == "donvi").Count() > 0)
            {
                var vbdis = db.VanBanDen_nqts.Where(vbd => vbd.TrangThai == 8
                                                            && vbd.NguoiTao == Page.User.Identity.Name
                                                            && (vbd.DanhSachNguoiXem == null || !(vbd.DanhSachNguoiXem).Contains(Page.User.Identity.Name + ";")))
                                                             .Select(vbd => new
                                                             {
                                                                 vbd.NgayVanBan,
                                                                 vbd.Id,
                                                                 vbd.TrichYeu,
                                                                 vbd.VanBanDanhDau,
                                                                 vbd.SoGhiSo

                                                             });
                num = vbdis.Count();
            }
            else
            {
                var vbdis = db.VanBanDi_nqts.Where(vbd => vbd.DanhSachNguoiChuaXuLy.Contains(Page.User.Identity.Name + ";")
                                                        && (vbd.DanhSachNguoiXem == null || !(vbd.DanhSachNguoiXem).Contains(Page.User.Identity.Name + ";"))
                                                        && (vbd.TrangThai == 9 || vbd.TrangThai == 2
                                                                                || vbd.TrangThai == 5
                                                                                || vbd.TrangThai == 3
                                                                                || vbd.TrangThai == 8)
                                                             ).Select(vbd => new
                                                             {
                                                                 vbd.NgayVanBan,
                                                                 vbd.Id,
                                                                 vbd.TrichYeu,
                                                                 vbd.VanBanDanhDau,
                                                                 vbd.SoGhiSo

                                                             });
                num = vbdis.Count();
            }
            return getModuleHTML("fas fa-upload", "Văn bản đi", "/Mobile/VBDi/Default.aspx", num);
        }

        private String getVBNoiBo()
        {
            // Matching at the start of the list or after a ';' means only a whole entry counts.
            // For example, "an" matches "an;binh;" and "binh;an;" but not "tran;".
            var vbnbs = db.VanBanNoiBo_nqts.Where(vbd => (vbd.DanhSachNguoiChuaXuLy.StartsWith(Page.User.Identity.Name + ";")
                                                            || vbd.DanhSachNguoiChuaXuLy.Contains(";" + Page.User.Identity.Name + ";"))
                                                        && (vbd.DanhSachNguoiXem == null || !(vbd.DanhSachNguoiXem.StartsWith(Page.User.Identity.Name + ";") ||
                                                        vbd.DanhSachNguoiXem.Contains(";" + Page.User.Identity.Name + ";")))
                                                        && (vbd.TrangThai == 9 || vbd.TrangThai == 2
                                                                                || vbd.TrangThai == 5
                                                                                || vbd.TrangThai == 3
                                                                                || vbd.TrangThai == 8)
                                                             ).Select(vbd => new
                                                             {
                                                                 vbd.NgayVanBan,
                                                                 vbd.Id,
                                                                 vbd.TrichYeu,
                                                                 vbd.VanBanDanhDau,
                                                                 vbd.SoGhiSo

                                                             });
            var lsLichDatXe = new List<clsDashBoardDetail>();
            vbnbs.OrderByDescending(o => o.NgayVanBan).Take(3);
            string url = "/Mobile/VBNoiBo/Default.aspx";

            return getModuleHTML("fas fa-paper-plane", "Văn bản Nội bộ ", url, vbnbs.Count());
        }
        private String getVBDen()
        {
            // Documents whose TheLoaiId has no DM_TheLoais row are dropped by the join and are not
            // counted.
            var vbdens = from vbd in db.VanBanDen_nqts
                         join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                         where vbd.DanhSachNguoiChuaXuLy.Contains(Page.User.Identity.Name + ";") &&
                         (vbd.DanhSachNguoiXem == null || !vbd.DanhSachNguoiXem.Contains(Page.User.Identity.Name + ";"))
                         select new
                         {
                             tl.MaTheLoai,
                             vbd.Id,
                             vbd.TrichYeu,
                             vbd.VanBanDanhDau,
                             vbd.NgayVanBan,
                             vbd.SoGhiSo
                         };
            var lsLichDatXe = new List<clsDashBoardDetail>();

            return getModuleHTML("fas fa-paper-plane", "Văn bản đến", "/Mobile/VBDen/Default.aspx", vbdens.Count());
        }

        /// <summary>
        /// Builds one tile as an anchor. The red badge appears only when newNum is above zero, so
        /// zero and negative counts show a plain tile. The icon, name and URL are concatenated into
        /// the markup as given.
        /// </summary>
        private String getModuleHTML(String fas_Icon, String moduleNanme, String moduleUrl, int newNum)
        {
            String html = "";

            html = "<a href=\"" + moduleUrl + "\" class=\"btn btn-app bg-secondary\">";
            if (newNum > 0)
            {
                html += "<span class=\"badge bg-danger\">" + newNum + "</span>";
            }
            html += "<i class=\"" + fas_Icon + "\"></i>&nbsp;" + moduleNanme;
            html += "</a>";

            return html;
        }
    }
}
