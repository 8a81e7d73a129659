/*
 * Shows leaders' work schedules one day at a time. On first load, Page_Load fills a strip of seven
 * day tabs starting today and builds today's table. A tab click reads the date back from the tab
 * text and rebuilds the table for that day. bindLichDetailLst writes the whole table as an HTML
 * string into LichDetailList: leaders come from the directory, their position names are resolved,
 * and each leader's entries are split into morning and afternoon blocks using rowspans. On every
 * request, the user's groups also decide whether the schedule-management link is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using System.Globalization;
using System.Net.Mail;
using System.Text.RegularExpressions;
using VOfficeProject;

public partial class LichCongTac_Default : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on each request. bindLichDetailLst queries through it, so it
    /// relies on Page_Load having run first, which the page lifecycle ensures before the tab click
    /// handler.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// Holds the HTML table for the chosen day. It starts empty on every request and is filled only
    /// on first load or by a tab click, so any other postback leaves it empty.
    /// </summary>
    public string LichDetailList = "";
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // Runs only on the first request; the tab texts written here are what
            // rtsLichTheoNgay_TabClick later parses back into a date.
            BindToArray();
            
            // Drops the time of day, so the query range in bindLichDetailLst runs from this
            // midnight to the next and covers the whole date. Passing DateTime.Now would miss
            // entries earlier that day.
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            bindLichDetailLst(now);
        }
        // Group membership is read on every request, postbacks included, so the role check below
        // runs each time.
        clsSession infoSession = new clsSession();
        List<VOfficeProject.Group> lstR = infoSession.getGroupsByUserName(Page.User.Identity.Name);
        
        // Maps group display names to short role keys. Several names share one key (PCVP and CVP
        // both give chanhvanphong), a user in several groups collects several keys, and unlisted
        // names add nothing.
        List<string> lstQuyen = new List<string>();
        foreach (var item in lstR)
        {
            switch (item.Name)
            {
                case "Chuyên viên":
                    lstQuyen.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    lstQuyen.Add("donvi");
                    break;
                case "Chỉnh sửa luồng xử lý":
                    lstQuyen.Add("chinhsuaLXL");
                    break;
                case "Văn thư":
                    {
                        lstQuyen.Add("vanthu");
                        break;
                    }
                case "Tổng hợp":
                    lstQuyen.Add("tonghop");
                    break;
                case "PCVP":
                case "CVP":
                    lstQuyen.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    {
                        lstQuyen.Add("lanhdao");
                        break;
                    }
                case "TB":
                case "Phó trưởng phòng":
                case "LDP":
                    lstQuyen.Add("truongphong");
                    break;
            }
        }
         // Any one of the lanhdao, vanthu or chanhvanphong keys is enough to show the management
         // link. This code only ever sets it visible.
         if(lstQuyen.Where(o=>o=="lanhdao"||o=="vanthu"||o=="chanhvanphong").Count()>0)
        {
            hlQuanLyLichLamViec.Visible = true;
        }
    }

    private void BindToArray()
    {
        ArrayList listItems = new ArrayList();

        DateTime ngay = DateTime.Now;

        lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy"); // the last of the 7 day tabs below
        for (int i = 0; i < 7; i++)
        {
            DateTime timeDetail = ngay.AddDays(i);
            // Tab text is the Vietnamese weekday, a space, then the 10-character dd/MM/yyyy date.
            // The tab click handler depends on the date being exactly the last 10 characters.
            listItems.Add(convertThu(timeDetail.DayOfWeek.ToString()) + " " + timeDetail.ToString("dd/MM/yyyy"));

        }
        rtsLichTheoNgay.DataSource = listItems;
        rtsLichTheoNgay.DataBind();
    }
    /// <summary>
    /// DayOfWeek.ToString() yields the English enum names whatever the culture, so these seven
    /// cases cover every day. Any other input is returned unchanged.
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
        // Resets the string to a seven-column header row, so each call replaces the previous day's
        // table. Every body row below has to fill those same seven columns.
        LichDetailList = " <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"width: 100%; border-collapse: collapse; border-width: 1px 1px 1px 1px; border-style: solid; border-color: #808080; \" > " +
            " <tr style=\"width: 100%; border-collapse: collapse; background-color: #CCCCCC; vertical-align: top ;" +
            "font - weight: bold; min-height: 44px; height: 44px; font-weight: bold;\">" +
            "<td style=\"width: 15%; text-align: center; border-bottom: 1px solid #CACACA;border-style: solid; border-width: 0px 1px 0px 0px; vertical-align: middle; font-size: 13px !important;  border-color: #808080;\">Tên và chức vụ</td>" +
            "<td style=\"background-color: #2750AA; border-style: solid; border-width:  1px ; border-color: #808080;  vertical-align: middle; text-align: center; background-color: #CCCCCC; width: 5%; \">Thời gian</td>" +
            "            <td style=\"width: 40%; background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Nội dung</th> " +
            "<td style=\"width: 9%;  background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Địa điểm</td>" +
            "           <td style=\"width: 8%;  background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Chuẩn bị</td> " +
            "<td style=\"width: 12%; background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #808080;  vertical-align: middle; text-align: center;\">Phòng phối hợp</td> " +
            "<td style=\" background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #808080;  vertical-align: middle; text-align: center; width: 10%; background-color: #CCCCCC;\">Chủ trì</td>" +
            "       </tr>" +
            "";
        // Half-open range from ngay up to, but not including, ngay plus one day. With ngay at
        // midnight, this takes every entry on that date and none from the next.
        var lichCongTacs = db.LichCongTacs.Where(o => o.Ngay >= ngay && o.Ngay < ngay.AddDays(1));
        // Leaders are directory entries whose PhongBan text contains this tag, ordered by ThuTu;
        // that order becomes the row order of the table.
        var danhBas = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        var chucvus = db.DM_ChucVus;
        List<clsUsers> lanhDaos = new List<clsUsers>();
        foreach (var danhBa in danhBas)
        {
            clsUsers item = new clsUsers();
            item.UserName = danhBa.MaDanhBa;
            item.TenTaiKhoan = danhBa.HoVaTen;

            string chucVu = "";
            // ChucVu holds ';'-separated items, each beginning with a position id before '#'. For
            // example, "3#a;5#b;" splits into "3#a", "5#b" and an empty piece, which the check
            // below skips. Each id is looked up in DM_ChucVus, ids with no match are dropped, and
            // the names found are joined with commas.
            string[] plitArr = (danhBa.ChucVu ?? "").Split(';');
            foreach (string cvstr in plitArr)
            {
                if (cvstr != null & cvstr !="")
                {
                    string[] mChuVu = cvstr.Split('#');
                    var cvItem = chucvus.Where(o => o.Id == Convert.ToInt32(mChuVu[0])).FirstOrDefault();
                    if (cvItem != null)
                    {
                        chucVu += cvItem.TenChucVu + ",";
                    }
                }
            }
            // Removes the trailing comma, so "A,B," becomes "A,B"; when nothing matched, the
            // string stays empty.
            if (chucVu.Length > 0)
            {
                chucVu = chucVu.Substring(0, chucVu.Length - 1);
            }
            item.ChucVu = chucVu;
            lanhDaos.Add(item);
        }

        foreach (var item in lanhDaos)
        {
            // Entries are matched to a leader through MaDanhBa, which was stored in UserName
            // above.
            var lanhDao = lichCongTacs.Where(o => o.TenLanhDao == item.UserName);
            if (lanhDao.Count() > 0)
            {
                List<clsLichLamViecDetail> lstLichLamViec = new List<clsLichLamViecDetail>();

                foreach (var o in lanhDao)
                {
                    // Each entry's ChiTiet is expanded into detail items. All of one leader's
                    // items for the day are pooled before being split by time.
                    lstLichLamViec.AddRange(XuLy.Convert_LichLamViecDetail_toList(o.ChiTiet));
                }
                // The leader cell spans as many rows as there are detail items. Its row is left
                // open so the first session cell and the first item can join it.
                LichDetailList += "<tr><td style=\" text-align: center; border-style: solid; border-width: 1px;" +
                    "border-color: #808080; vertical-align: middle; font-size: 16px !important;\" rowspan=\"" +
                    lstLichLamViec.Count() + "\">" +
                    "<span style=\"font-weight: bold;  \" > " + HttpUtility.HtmlEncode(item.ChucVu) + "</span><br />" +
                    "<span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</b></span> ";
                // Morning is hours 0 to 11 and afternoon is 12 to 23, each sorted by hour and then
                // minute. An hour outside 0 to 23 falls into neither list.
                var lentq = lstLichLamViec.Where(o => o.Gio >= 0 && o.Gio < 12).OrderBy(o => o.Gio).ThenBy(o => o.Phut);
                var lentqc = lstLichLamViec.Where(o => o.Gio >= 12 && o.Gio < 24).OrderBy(o => o.Gio).ThenBy(o => o.Phut);
                if (lentq.Count() > 0)
                {
                    // Trace: two morning items and one afternoon item give the leader cell a
                    // rowspan of 3 and Sáng a rowspan of 2. Row one holds the leader, Sáng and
                    // item one; row two holds item two; row three holds Chiều and item three.
                    LichDetailList += "<td style=\"border-style: solid; border-width: 1px; border-color: #808080; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + lentq.Count() + "\">Sáng</td>";
                    bool headerRow = true;
                    foreach (var lddetail in lentq)
                    {
                        // The first item continues the row that is already open; each later item
                        // opens its own row, and every item closes its row.
                        if (headerRow)
                        {
                            headerRow = false;
                        }
                        else
                        {
                            LichDetailList += "<tr>";
                        }
                        // Hour and minute are zero-padded to two digits, so 9 and 5 give 09:05.
                        // Every text field is HTML-encoded before it is inserted.
                        LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px; height: 22px;\"><span style=\"font - weight: bold; \">" +
                             ((lddetail.Gio >= 10) ? lddetail.Gio.ToString() : ("0" + lddetail.Gio)) + ":" + ((lddetail.Phut >= 10) ? lddetail.Phut.ToString() : ("0" + lddetail.Phut)) + "</span> - " + HttpUtility.HtmlEncode(lddetail.TieuDe) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.DiaDiem) + "" +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.ChuanBi) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.ThamDu) + "" +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.ChuTri) + "</td>";
                        LichDetailList += "</tr>";
                    }
                }
                if (lentqc.Count() > 0)
                {
                    // The morning block closed its last row, so a new row is opened here. With no
                    // morning items, the Chiều cell instead joins the still-open leader row.
                    if (lentq.Count() > 0)
                    {
                        LichDetailList += "<tr>";
                    }
                    LichDetailList += "<td style=\"border-style: solid; border-width: 0px 1px 1px 0px; border-color: #808080; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + lentqc.Count() + "\">Chiều</td>";
                    bool headerRow = true;
                    foreach (var lddetail in lentqc)
                    {
                        if (headerRow)
                        {
                            headerRow = false;
                        }
                        else
                        {
                            LichDetailList += "<tr>";
                        }
                        LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px; height: 22px;\"><span style=\"font - weight: bold; \">"  +
                             ((lddetail.Gio >= 10) ? lddetail.Gio.ToString() : ("0" + lddetail.Gio)) + ":" + ((lddetail.Phut >= 10) ? lddetail.Phut.ToString() : ("0" + lddetail.Phut)) + "</span> - " + HttpUtility.HtmlEncode(lddetail.TieuDe) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.DiaDiem) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.ChuanBi) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;  text-align: center;\">" + HttpUtility.HtmlEncode(lddetail.ThamDu) +
                             "</td><td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lddetail.ChuTri) + "</td>";
                        LichDetailList += "</tr>";
                    }
                }

            }
            else
            {//báo cáo trống

                // A leader with no entries still gets one row: the name cell plus six empty cells
                // to fill the seven header columns.
                LichDetailList += "<tr><td style=\"width: 12%; text-align: center;border-style: solid; " +
                    "border-width: 1px; border-color: #808080; vertical-align: middle; font-size: 16px !important;\">" +
                    "<span style=\"font-weight: bold;  \" > " + HttpUtility.HtmlEncode(item.ChucVu) + "</span><br />" +
                    "<span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</span></td> ";


                LichDetailList += "<td style=\"border-style: solid; border-width: 0px 1px 1px 0px; border-color: #808080; " +
                    "vertical-align: middle; text-align: center;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td></tr>";
            }
        }
        
        // Closes the table, which was opened with the header at the start of this method.
        LichDetailList += "</table>";
    }
    protected void rtsLichTheoNgay_TabClick(object sender, RadTabStripEventArgs e)
    {
        string tensource = rtsLichTheoNgay.SelectedTab.Text;

        // The last 10 characters are the dd/MM/yyyy date that BindToArray wrote into the tab text.
        string namermoi = tensource.Substring(tensource.Length - 10, 10);
        // An exact-format parse with the invariant culture returns that date at midnight, which is
        // what the query range in bindLichDetailLst expects. Text that does not match the format
        // makes the parse throw.
        DateTime ngay = DateTime.ParseExact(namermoi, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        bindLichDetailLst(ngay);
    }
}
