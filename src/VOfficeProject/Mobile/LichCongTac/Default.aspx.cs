/*
 * Builds a mobile list of schedule entries from yesterday onward for users listed under a fixed
 * department marker. On the first request only, Page_Load calls bindLichDetailLst, which loads
 * those DanhBas users and appends their position codes to their names. It then matches each
 * LichCongTac row with ChucVu "LanhDao" to a user by TenLanhDao and binds clsLichRow objects to
 * lvItems, sorted by date and then by user order. Each row's detail HTML comes from
 * ConvertLichDetailToHtml, which parses the stored ChiTiet text through XuLy into table rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.Mobile.LichCongTac
{
    public class Default : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected ListView lvItems;
        public string LichDetailList = "";
        /// <summary>
        /// Public so the markup can emit it; it is set on every request, postbacks included.
        /// </summary>
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-check-square-o\"></i>&nbsp;Quản lý lịch làm việc</a>";
            if (!IsPostBack)
            {
                // Midnight of yesterday, so the Ngay >= filter keeps all of yesterday and
                // everything after it.
                DateTime ngayDangKy = DateTime.Now.Date.AddDays(-1);

                bindLichDetailLst(ngayDangKy);
            }
        }
        /// <summary>
        /// Maps the English names produced by DayOfWeek.ToString to the labels used on the page;
        /// any other input is returned unchanged.
        /// </summary>
        private string convertThu(string dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case "Monday":
                    dayOfWeek = "Thứ 2";
                    break;

                case "Tuesday":
                    dayOfWeek = "Thứ 3";

                    break;

                case "Wednesday":
                    dayOfWeek = "Thứ 4";

                    break;

                case "Thursday":
                    dayOfWeek = "Thứ 5";

                    break;

                case "Friday":
                    dayOfWeek = "Thứ 6";

                    break;

                case "Saturday":
                    dayOfWeek = "Thứ 7";

                    break;

                case "Sunday":
                    dayOfWeek = "Chủ nhật";

                    break;
            }
            return dayOfWeek;
        }
        private void bindLichDetailLst(DateTime ngay)
        {
            LichDetailList = "";
            var lichcongtac = from o in db.LichCongTacs
                              where o.Ngay >= ngay && o.ChucVu.Equals("LanhDao")
                              select o;

            List<clsUsers> lstUser = new List<clsUsers>();
            var userinfo = from o in db.DanhBas
                           where o.PhongBan.Contains("#Lãnh đạo Cảng vụ;")
                           orderby o.ThuTu
                           select o;
            var LShucvu = db.DM_ChucVus;
            foreach (var item in userinfo)
            {
                clsUsers oUser = new clsUsers();
                oUser.UserName = item.MaDanhBa;
                oUser.TenTaiKhoan = item.HoVaTen;
                oUser.ThuTu = item.ThuTu;


                // ChucVu holds ';'-separated entries whose part before '#' is a DM_ChucVus Id.
                // Each Id's MaChucVu is collected with commas, the trailing comma is dropped and a
                // leading '-' is added. For example, ids 3 and 5 with codes A and B append "-A,B"
                // to the name. Empty entries are skipped, and with none the name gets nothing.
                if (item.ChucVu != null)
                {
                    string chucvu = "";
                    foreach (var itemchucvu in item.ChucVu.Split(';'))
                    {
                        if (itemchucvu != null && itemchucvu != "")
                        {
                            string[] mChuVu = itemchucvu.Split('#');

                            chucvu += LShucvu.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                        }
                    }
                    if (chucvu.Length > 0)
                        chucvu = "-" + chucvu.Substring(0, chucvu.Length - 1);
                    oUser.ChucVu = chucvu;
                    oUser.TenTaiKhoan += oUser.ChucVu;
                }

                lstUser.Add(oUser);
            }

            List<clsLichRow> lstRow = new List<clsLichRow>();
            // Counter that gives each bound row a distinct "collapse1", "collapse2", … id in
            // enumeration order.
            int i = 0;
            foreach (var item in lichcongtac)
            {
                // An entry is dropped when it has no TenLanhDao, its name matches no loaded user,
                // or it lacks a date or ChiTiet.
                if (item.TenLanhDao != null)
                {

                    var user = lstUser.FirstOrDefault(o => o.UserName.Equals(item.TenLanhDao));
                    if (user != null)
                    {

                        if (item.Ngay.HasValue && item.ChiTiet != null)
                        {
                            clsLichRow OLich = new clsLichRow("collapse" + (++i).ToString(), item.Ngay.Value.Date, user.UserName, buildNgayText(item.Ngay), user.ThuTu, user.TenTaiKhoan, ConvertLichDetailToHtml(item.ChiTiet));
                            lstRow.Add(OLich);
                        }

                    }
                }
            }

            // Rows are sorted by the date part and then by the user's ThuTu, so one day's entries
            // follow the directory order.
            lvItems.DataSource = lstRow.OrderBy(o => o.Ngay).ThenBy(o => o.ThuTu);
            lvItems.DataBind();
        }
        /// <summary>
        /// Produces the weekday label, then " ngày ", then day/month/year without leading zeros on
        /// day and month; a null date gives an empty string.
        /// </summary>
        private string buildNgayText(DateTime? ngay)
        {
            string text = "";
            if (ngay.HasValue)
            {
                text = convertThu(ngay.Value.DayOfWeek.ToString());
                text += " ngày " + ngay.Value.ToString("d/M/yyyy");
            }
            return text;
        }
        private string ConvertLichDetailToHtml(string ChiTietLich)
        {
            List<clsLichLamViecDetail> lstLich = XuLy.Convert_LichLamViecDetail_toList(ChiTietLich);
            string htmlLich = "";
            // Ordered by Gio only, so entries in the same hour keep their parsed order. Gio and
            // Phut are written by ToString with no padding (8 and 5 give "8:5"), while the text
            // fields are HTML-encoded before insertion.
            foreach (var itemLich in lstLich.OrderBy(o => o.Gio))
            {
                htmlLich += "<tr><th width=\"100px\">Thời gian:</th><th>" + itemLich.Gio.ToString() + ":" + itemLich.Phut.ToString() + "</th></tr>" +
                           "<tr><td>Nội dung: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.TieuDe) + "</span></td></tr>" +
                           "<tr><td>Địa điểm: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.DiaDiem) + "</span></td></tr>" +
                            "<tr><td>Chuẩn bị: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.ChuanBi) + "</span></td></tr>" +
                            "<tr><td>Thành phần: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.ThamDu) + "</span></td></tr>"
                            ;
            }
            return htmlLich;


        }
    }
}
