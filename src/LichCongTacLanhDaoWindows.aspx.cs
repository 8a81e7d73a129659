/*
 * Builds a one-day view of the leadership work schedule as raw HTML, along with a scrolling
 * birthday greeting and, for some user groups, a management button. On the first GET, Page_Load
 * calls LoadSinhNhatHTML and then bindLichDetailLst for today's date. Each of these fills a public
 * string field with markup assembled from database rows through the shared db context. On
 * postbacks those two fields stay empty, while the menu string is recomputed on every request from
 * the current user's group names. Helpers convertThu and formatTieuDe give a Vietnamese weekday
 * label and shorten long titles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Web.Security;
using System.Security.Principal;
using Microsoft.Reporting.WebForms;
using System.Data.Linq.SqlClient;
using Newtonsoft.Json;
using VOfficeProject;

public partial class LichCongTacLanhDaoWindows : System.Web.UI.Page
{
    /// <summary>
    /// LINQ to SQL context, assigned in Page_Load and again in LoadSinhNhatHTML, so the schedule
    /// queries later in the same request go through the second instance.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// Birthday marquee markup; stays "" when nobody has a birthday today or the request is a
    /// postback.
    /// </summary>
    public string sinhnhatHtml = "";
    /// <summary>
    /// Schedule table markup produced by bindLichDetailLst; stays "" on postbacks.
    /// </summary>
    public string LichDetailList = "";
    /// <summary>
    /// Link markup that opens the schedule management form; stays "" unless a matching group is
    /// found below.
    /// </summary>
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // The birthday markup is built before the schedule, and both helpers rely on db having
            // been set just above.
            LoadSinhNhatHTML();
            var today = DateTime.Now.Date;
            bindLichDetailLst(today);
            // Appends to whatever text the label already holds; a Wednesday, for example, adds
            // "THỨ 4 NGÀY " followed by the date in dd/MM/yyyy form.
            lblTitle.Text += convertThu(today.DayOfWeek.ToString()).ToUpper() + " NGÀY " + today.ToString("dd/MM/yyyy");
        }
        // The group lookup sits outside the IsPostBack check, so the button markup is rebuilt on
        // every request.
        clsSession LFunctions = new clsSession();
        string MyStr = this.Page.User.Identity.Name;

        // Group names must match the fixed Vietnamese labels exactly. Names that are not listed
        // add nothing, and both "Phó trưởng phòng" and "LDP" map to the same "truongphong" key.
        List<Group> Groups = LFunctions.getGroupsByUserName(MyStr);
        List<string> g = new List<string>();
        foreach (Group grp in Groups)
        {
            switch (grp.Name)
            {
                case "Chuyên viên":
                    g.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    g.Add("donvi");
                    break;
                case "Văn thư":
                    g.Add("vanthu");
                    break;
                case "Tổng hợp":
                    g.Add("tonghop");
                    break;
                case "CVP":
                    g.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    g.Add("lanhdao");
                    break;
                case "Phó trưởng phòng":
                case "LDP":
                    g.Add("truongphong");
                    break;
                default:
                    break;
            }
        }
        // Only the "tonghop" and "chanhvanphong" keys unlock the button, and duplicates in the
        // list do not matter because only the count is checked.
        if (g.Where(o => o == "tonghop" || o == "chanhvanphong").Count() > 0)
        {
            mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-check-square-o\"></i>&nbsp;Quản lý lịch làm việc</a>";
        }
    }
    /// <summary>
    /// Finds directory entries whose birthday falls on today's month and day in any year, and
    /// writes them into a marquee. Each person's position names are looked up by id from ChucVu,
    /// while department names are taken directly from PhongBan; both are stored as "id#name;"
    /// lists. Rows with a null NgaySinh are filtered out before the cast, so the cast never sees
    /// null.
    /// </summary>
    private void LoadSinhNhatHTML()
    {
        // Replaces the context created in Page_Load, and this instance is the one used afterwards
        // by bindLichDetailLst.
        db = new DataClassesDataContext();
        DateTime today = DateTime.Now.Date;

        var sinhnhat = from o in db.DanhBas
                       where
                         o.NgaySinh != null &&
                         ((DateTime)o.NgaySinh).Month == today.Month
                         && ((DateTime)o.NgaySinh).Day == today.Day
                       orderby ((DateTime)o.NgaySinh).Day
                       select o;
        var ChucVus = db.DM_ChucVus;
        // Count() runs one query, and the foreach below runs the same query again.
        if (sinhnhat.Count() > 0)
        {
            sinhnhatHtml = "<table style=\"padding-bottom: 25px; font-weight: bold; color: Blue\"><tbody><tr><td>";
            sinhnhatHtml += "<marquee onmouseover=\"this.stop()\" onmouseout=\"this.start()\" align=\"center\" direction=\"left\" scrollamount=\"2\" width=\"100%\" style=\"display: inline-block; float: left; position: absolute;\">";
            sinhnhatHtml += "Chúc mừng sinh nhật: ";
            foreach (DanhBa sn in sinhnhat)
            {
                string phongban = "";
                // Only values containing ';' are parsed, so a single entry without a trailing ';'
                // leaves phongban empty. For "3#x;5#y;", ids 3 and 5 are looked up, each found
                // TenChucVu is appended with a comma, and ids not found are skipped.
                if (sn.ChucVu != null && sn.ChucVu.Contains(";"))
                {
                    string[] chucvu = sn.ChucVu.Split(';');
                    foreach (string m in chucvu)
                    {
                        if (m != null && m != "" && m.Contains("#"))
                        {
                            String[] mChuVu = m.Split('#');//[0]: id chuc vu; [1]: ten ct chức vụ
                            // Each entry triggers its own FirstOrDefault query against DM_ChucVus.
                            var ThongTinChucVu = ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                            if (ThongTinChucVu != null)
                            {
                                phongban += ThongTinChucVu.TenChucVu + ",";
                            }
                        }
                    }
                    if (phongban.Length > 1)
                    {
                        phongban = phongban.Substring(0, phongban.Length);
                    }
                }
                string phongph = "";
                // Department names come from the text after '#', with no table lookup; parts
                // without '#' are ignored.
                if (sn.PhongBan != null && sn.PhongBan.Contains(";"))
                {
                    string[] phongban1 = sn.PhongBan.Split(';');
                    foreach (string p in phongban1)
                    {
                        if (p != null && p != "" && p.Contains("#"))
                        {
                            String[] mMaPhongBan = p.Split('#');//[0]: id phong ban; [1]: ten ct phong ban
                            phongph += mMaPhongBan[1] + ",";
                        }
                    }
                    if (phongph != null && phongph.Length > 1)
                    {
                        phongph = phongph.Substring(0, phongph.Length);
                    }
                }

                // An honorific is added only for the exact values "Nam" or "Nữ"; any other value,
                // including null, adds none.
                if (sn.GioiTinh != null && sn.GioiTinh.Equals("Nam"))
                {
                    sinhnhatHtml += " Ông ";
                }
                else if (sn.GioiTinh != null && sn.GioiTinh.Equals("Nữ"))
                {
                    sinhnhatHtml += " Bà ";
                }
                // Each field is HTML-encoded before being concatenated into the markup.
                sinhnhatHtml += HttpUtility.HtmlEncode(sn.HoVaTen) + " - " + HttpUtility.HtmlEncode(phongban) + " - " + HttpUtility.HtmlEncode(phongph) + ", ";
            }
            sinhnhatHtml = sinhnhatHtml.Replace(", ", "");
            sinhnhatHtml += "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</marquee></td>  </tr> </tbody> </table>";
        }
    }
    /// <summary>
    /// Takes an English DayOfWeek name and returns its Vietnamese label: Monday becomes "Thứ 2"
    /// through Saturday "Thứ 7", and Sunday becomes "Chủ nhật". Any other string is returned
    /// unchanged.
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
            default:
                break;
        }
        return dayOfWeek;
    }

    /// <summary>
    /// Renders one table for the given date: a header row, then one block per leader in ThuTu
    /// order. Leaders are directory entries whose PhongBan contains the literal entry "8#Lãnh đạo
    /// Cảng vụ;". Schedule records are matched to a leader when TenLanhDao equals MaDanhBa. Their
    /// ChiTiet is expanded into detail items, which are split into morning and afternoon groups
    /// using rowspan cells. A leader with no records still gets one row.
    /// </summary>
    private void bindLichDetailLst(DateTime ngay)
    {
        LichDetailList = " <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"width: 100%; border-collapse: collapse; border-width: 1px 1px 1px 1px; border-style: solid; border-color: #CACACA;\" >  <tr style=\" font-weight: bold;width: 100%; border-collapse: collapse; background-color: #2750AA; vertical-align: top ;font - weight: bold; min-height: 44px; height: 44px; \"><td style=\"width: 18%; text-align: center; border-bottom: 1px solid #CACACA;border-style: solid; border-width: 0px 1px 0px 0px; vertical-align: middle; font-size: 13px !important; color: #FFFFFF;\">Tên và chức vụ</td><td style=\"border-style: solid; border-width: 0px 1px 0px 0px; border-color: #CACACA; vertical-align: middle; text-align: center; font-size: 13px !important; background-color: #2750AA; color: #FFFFFF; width: 5%;\">Thời gian</td><td style=\"width: 35%; color: White; background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #CACACA;  vertical-align: middle; text-align: center; font-size: 13px !important;\">Nội dung</th> <td style=\"width: 9%; color: White; background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #CACACA;  vertical-align: middle; text-align: center;font-size: 13px !important;\">Địa điểm</td> <td style=\"width: 8%; color: White; background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #CACACA;  vertical-align: middle; text-align: center; font-size: 13px !important;\">Chuẩn bị</td> <td style=\"width: 15%; color: White; background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #CACACA;  vertical-align: middle; text-align: center; font-size: 13px !important;\">Phòng phối hợp</td> <td style=\"width: 15%; color: White; background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #CACACA;  vertical-align: middle; text-align: center;  font-size: 13px !important;\">Chủ trì</td>       </tr>";

        // The half-open range covers every time of day on that date. The query is deferred and
        // runs again for each leader below.
        var lstData = db.LichCongTacs.Where(o => o.Ngay >= ngay && o.Ngay < ngay.AddDays(1));

        List<clsUsers> lstLanhDao = new List<clsUsers>();
        var lanhdao = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);

        var ChucVus = db.DM_ChucVus;
        foreach (var item in lanhdao)
        {
            clsUsers u = new clsUsers();
            u.UserName = item.MaDanhBa;
            u.TenTaiKhoan = item.HoVaTen;
            string chucvu = "";
            // ChucVu is parsed as ';'-separated "id#name" entries, with null treated as empty.
            // Unlike the birthday code, a value with a single entry and no ';' is still parsed
            // here.
            string[] list = (item.ChucVu ?? "").Split(';');
            foreach (string x in list)
            {
                if (x != null & x != "")
                {
                    string[] mchucvu = x.Split('#');
                    var ThongTinChucVu = ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mchucvu[0]));
                    if (ThongTinChucVu != null)
                    {
                        chucvu = chucvu + ThongTinChucVu.TenChucVu + ",";
                    }
                }
            }
            // Drops the trailing comma, so "A,B," becomes "A,B".
            if (chucvu.Length > 0)
            {
                chucvu = chucvu.Substring(0, chucvu.Length - 1);
            }
            u.ChucVu = chucvu;
            lstLanhDao.Add(u);
        }
        foreach (var item in lstLanhDao)
        {
            // Each leader filters the deferred day query again, so Count() and the foreach each
            // send a query to the database.
            var query = lstData.Where(o => o.TenLanhDao == item.UserName);
            if (query.Count() > 0)
            {
                List<clsLichLamViecDetail> ChiTietList = new List<clsLichLamViecDetail>();
                foreach (var x in query)
                {
                    // Items from all of the same leader's records are merged into one list before
                    // being grouped by time of day.
                    ChiTietList.AddRange(XuLy.Convert_LichLamViecDetail_toList(x.ChiTiet));
                }
                // The rowspan is the leader's total item count, so the name cell spans the morning
                // and afternoon rows together.
                LichDetailList += "<tr><td style=\"font-weight: bold; text-align: center; border-style: solid; border-width: 1px;border-color: #CACACA; vertical-align: middle; font-size: 16px !important;\" rowspan=\"" + ChiTietList.Count() + "\">";
                if (item.ChucVu != null && item.ChucVu.Length > 0)
                {
                    LichDetailList += HttpUtility.HtmlEncode(item.ChucVu) + "<br />";
                }
                LichDetailList += "<span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</b></span> ";

                // Morning covers Gio 0–11 and afternoon covers 12–23, each sorted by hour and then
                // minute; items with Gio outside 0–23 land in neither group.
                var Buoisang = ChiTietList.Where(o => o.Gio >= 0 && o.Gio < 12).OrderBy(o => o.Gio).ThenBy(o => o.Phut);
                var Buoichieu = ChiTietList.Where(o => o.Gio >= 12 && o.Gio < 24).OrderBy(o => o.Gio).ThenBy(o => o.Phut);
                if (Buoisang.Count() > 0)
                {
                    LichDetailList += "<td style=\"font-weight: bold; border-style: solid; border-width: 1px; border-color: #CACACA; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + Buoisang.Count() + "\">Sáng</td>";
                    // The first morning item continues the row already opened with the leader
                    // cell, and each later item opens its own <tr>.
                    bool firstitem = true;
                    foreach (var item1 in Buoisang)
                    {
                        if (firstitem)
                        {
                            firstitem = false;
                        }
                        else
                        {
                            LichDetailList += "<tr>";
                        }
                        // Hour and minute are zero-padded to two digits, so Gio 9 and Phut 5 give
                        // "09:05". The title is shortened by formatTieuDe before it is encoded.
                        LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; height: 22px;\"><span style=\"font-weight: bold; \">" + (item1.Gio >= 10 ? (item1.Gio + "") : ("0" + item1.Gio)) + ":" + (item1.Phut >= 10 ? (item1.Phut + "") : ("0" + item1.Phut)) + "</span> - " + HttpUtility.HtmlEncode(formatTieuDe(item1.TieuDe)) + "</td><td class=\"pad_item\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;  font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.DiaDiem) + "</td><td class=\"pad_item\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;  font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ChuanBi) + "</td><td class=\"pad_item\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;  font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ThamDu) + "</td><td class=\"pad_item\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ChuTri) + "</td>";
                        LichDetailList += "</tr>";
                    }
                }
                if (Buoichieu.Count() > 0)
                {
                    // The morning loop closed its last row, so an afternoon block that follows it
                    // needs a new <tr>. Without morning items, the Chiều cell continues the
                    // leader's own row.
                    if (Buoisang.Count() > 0)
                    {
                        LichDetailList += "<tr>";
                    }
                    LichDetailList += "<td style=\"font-weight: bold;border-style: solid; border-width: 1px; border-color: #CACACA; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + Buoichieu.Count() + "\">Chiều</td>";

                    bool firstitem1 = true;
                    foreach (var item1 in Buoichieu)
                    {
                        if (firstitem1)
                        {
                            firstitem1 = false;
                        }
                        else
                        {
                            LichDetailList += "<tr>";
                        }
                        LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; height: 22px;\"><span style=\"font-weight: bold; \">" + (item1.Gio >= 10 ? (item1.Gio + "") : ("0" + item1.Gio)) + ":" + (item1.Phut >= 10 ? (item1.Phut + "") : ("0" + item1.Phut)) + "</span> - " + HttpUtility.HtmlEncode(formatTieuDe(item1.TieuDe)) + "</td><td  class=\"pad_item\" style=\"border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.DiaDiem) + "</td><td  class=\"pad_item\" style=\"border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ChuanBi) + "</td><td  class=\"pad_item\" style=\"border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ThamDu) + "</td><td  class=\"pad_item\" style=\"border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px; vertical-align: middle; text-align: center;\">" + HttpUtility.HtmlEncode(item1.ChuTri) + "</td>";
                        LichDetailList += "</tr>";
                    }
                }
            }
            else
            {
                // When the leader has no records that day, a single row holds the leader cell
                // followed by six empty cells.
                LichDetailList += "<tr><td style=\"font-weight: bold;width: 12%; text-align: center;border-style: solid; border-width: 1px; border-color: #CACACA; vertical-align: middle; font-size: 16px !important;\">" + HttpUtility.HtmlEncode(item.ChucVu) + "<br /><span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</span></td> ";
                LichDetailList += "<td style=\"border-style: solid; border-width: 0px 1px 1px 0px; border-color: #CACACA; vertical-align: middle; text-align: center;\"></td><td style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px;\"></td><td style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px;\"></td><td style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px;\"></td><td style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px;\"></td><td style=\" border-style: solid; border-width: 1px; border-color: #CACACA;   font -size: 13px;\"></td></tr>";
            }

        }
        LichDetailList += "</table>";

    }
    /// <summary>
    /// Titles longer than 73 characters are cut to their first 72 plus "...", so a 100-character
    /// title becomes 75 characters. Null titles and titles of 73 characters or fewer pass through
    /// unchanged.
    /// </summary>
    private string formatTieuDe(string tieude)
    {
        if (tieude != null && tieude.Length > 73)
        {
            tieude = tieude.Substring(0, 72) + "...";
        }
        return tieude;
    }
}
