/*
 * Shows one day's work schedule for the staff of a chosen department, built as an HTML table in a
 * string. On first load it fills a seven-day tab strip and fills the department combo from
 * DM_PhongBans. It then preselects the user's own department from their DanhBa row and renders
 * today's table. The tab click and combo change handlers both parse the date from the selected
 * tab's text and rebuild the table through bindLichDetailLst. That method reads the combo's
 * selected value, so the combo must be bound and selected before it runs. On every request the
 * user's groups, mapped to short role keys, decide whether the department combo is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Globalization;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class LichCongTac_LDPLichCongTac : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in Page_Load on each request, which runs before the postback event handlers
    /// that also query through it.
    /// </summary>
    private DataClassesDataContext db;
    /// <summary>
    /// Each bindLichDetailLst call resets this to the header row and appends to it, so it holds
    /// only the last day rendered.
    /// </summary>
    public string LichDetailList = "";
    public string mnuString = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Must be assigned before the event handlers run, because they call bindLichDetailLst,
        // which queries through db.
        db = new DataClassesDataContext();
        
        // Tabs, combo items and the selection are bound only on the first request; postbacks keep
        // them through the controls' view state.
        if (!IsPostBack)
        {
            BindToArray();
            
            // Midnight of today, so the query range [ngay, ngay + 1 day) in bindLichDetailLst
            // covers the whole day.
            DateTime ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            
            var flv = db.DM_PhongBans.OrderBy(o=>o.ThuTu);
            List<clsPhongBanLst> pbLst = new List<clsPhongBanLst>();
            foreach (var fic in flv)
            {
                clsPhongBanLst cs = new clsPhongBanLst();
                cs.Id = fic.Id;
                cs.TenPhongBan = fic.TenPhongBan;
                cs.ThuTu = fic.ThuTu;
                // The value has the form Id#Name; (for example Id 3 gives "3#Name;"), which
                // bindLichDetailLst searches for inside DanhBa.PhongBan.
                cs.FullName = fic.Id + "#" + fic.TenPhongBan + ";";

                pbLst.Add(cs);
            }

            rcbPhongBan.DataSource = pbLst;
            rcbPhongBan.DataValueField = "FullName";
            rcbPhongBan.DataTextField = "TenPhongBan";
            rcbPhongBan.DataBind();

            // This looks up the DanhBa row whose MaDanhBa equals the logged-in user's name.
            var danhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            // phong is null when the user has no DanhBa row, which falls through to the default
            // department name.
            var phong = danhBa != null ? danhBa.PhongBan : null;
            // Only a value containing '#' is treated as an Id#Name; list; anything else, null
            // included, falls back to the literal "Văn phòng".
            if (phong != null && phong.Contains("#"))
            {
                var Phong_tmp = phong.Split(';');
                var tm_phong = Phong_tmp[0].Split('#');
                // The first department, in the "Id#Name;" form of the combo's values.
                phong = Phong_tmp[0] + ";";
            }
            else { phong = "Văn phòng"; }
            // Values here have the Id#Name; form, so the fallback string is selected only if some
            // item's value equals it exactly; otherwise nothing is selected here.
            if (rcbPhongBan.FindItemByValue(phong) != null)
            {
                rcbPhongBan.FindItemByValue(phong).Selected = true;
            }
            // Called after the selection above, because bindLichDetailLst filters staff by
            // rcbPhongBan.SelectedValue.
            bindLichDetailLst(ngay);
           

        }
        // Runs on every request, postbacks included, so the combo's enabled state is decided again
        // each time.
        clsSession cls = new clsSession();
        List<Group> groups = cls.getGroupsByUserName(Page.User.Identity.Name);
        List<string> mGr = new List<string>();
        foreach (Group gr in groups)
        {
            // Several group names map to one key, and names not listed add nothing.
            switch (gr.Name)
            {
                case "Chuyên viên":
                    mGr.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    mGr.Add("donvi");
                    break;
                case "Chỉnh sửa luồng xử lý":
                    mGr.Add("chinhsuaLXL");
                    break;
                case "TB":
                case "Phó trưởng phòng":
                case "LDP":
                    mGr.Add("truongphong");
                    break;
                case "Văn thư":
                    mGr.Add("vanthu");
                    break;
                case "Tổng hợp":
                    mGr.Add("tonghop");
                    break;
                case "PCVP":
                case "CVP":
                    mGr.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    mGr.Add("lanhdao");
                    break;
                default: break;
            }
        }
        // Enables the combo for users holding the tonghop, chanhvanphong or vanthu key. A user
        // only in "Chuyên viên" gets ["chuyenvien"], so the combo keeps the state set in markup.
        if (mGr.Where(o=> o == "tonghop" || o == "chanhvanphong" || o == "vanthu").Count() > 0)
        {
            rcbPhongBan.Enabled = true;
        }
       
        // Shown for every user, whatever their groups.
        hlQuanLyLichLamViec.Visible = true;
    }
    
    /// <summary>
    /// This creates seven tabs, today through today+6, each labelled with the weekday and date.
    /// lblDenNgay shows today+6, the last tab.
    /// </summary>
    private void BindToArray()
    {
        ArrayList myData = new ArrayList();
        DateTime dt = DateTime.Now;
        lblTuNgay.Text = dt.ToString("dd/MM/yyyy");
        lblDenNgay.Text = dt.AddDays(6).ToString("dd/MM/yyyy");
        for (int i = 0; i < 7; i++)
        {
            var dtTmp = dt.AddDays(i);
            // Each tab's text ends with the 10-character dd/MM/yyyy date. The two handlers cut it
            // out with Substring(Length - 10) to find the day.
            myData.Add(convertThu(dtTmp.DayOfWeek.ToString()) + " " + dtTmp.ToString("dd/MM/yyyy"));
        }

        rtsLichTheoNgay.DataSource = myData;
        rtsLichTheoNgay.DataBind();
    }

    /// <summary>
    /// DayOfWeek.ToString() returns the English enum name whatever the culture, so these cases
    /// match. Any other input is returned unchanged.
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

    /// <summary>
    /// Builds the table for one day: one block of rows per staff member of the selected department,
    /// in ThuTu order. Each block holds a morning and an afternoon group of entries, or a single
    /// empty row when the person has nothing that day.
    /// </summary>
    private void bindLichDetailLst(DateTime ngay)
    {
        LichDetailList = " <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"width: 100%; border-collapse: collapse; border-width: 1px 1px 1px 1px; border-style: solid; border-color: #808080; \" >" +
        "  <tr style=\"width: 100%; border-collapse: collapse; background-color: #CCCCCC; vertical-align: top ;font - weight: bold; min-height: 44px; height: 44px; font-weight: bold;\">" +
        "<td style=\"width: 15%; text-align: center; border-bottom: 1px solid #CACACA;border-style: solid; border-width: 0px 1px 0px 0px; vertical-align: middle; font-size: 13px !important;  border-color: #808080;\">Tên và chức vụ</td>" +
        "<td style=\"background-color: #2750AA; border-style: solid; border-width:  1px ; border-color: #808080;  vertical-align: middle; text-align: center; background-color: #CCCCCC; width: 5%; \">Thời gian</td>" + 
        "<td style=\"width: 40%; background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Nội dung</th> "+
        "<td style=\"width: 9%;  background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Địa điểm</td>" +
        "<td style=\"width: 8%;  background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px;border-color: #808080;  vertical-align: middle; text-align: center;\">Chuẩn bị</td>" +
        "<td style=\"width: 12%; background-color: #CCCCCC; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #808080;  vertical-align: middle; text-align: center;\">Phòng phối hợp</td>" +
        "<td style=\" background-color: #2750AA; border-style: solid; border-width: 0px 1px 0px 0px; border-color: #808080;  vertical-align: middle; text-align: center; width: 10%; background-color: #CCCCCC;\">Chủ trì</td>" +
        "</tr>";

        // Deferred query over that day's rows whose ChucVu is "CanBo". It is narrowed per person
        // later, and each Count() or foreach re-runs it.
        var flv = db.LichCongTacs.Where(o => o.Ngay >= ngay && o.Ngay < ngay.AddDays(1)
                && o.ChucVu.Equals("CanBo")
                );

        string phong = rcbPhongBan.SelectedValue;
        
        List<clsUsers> fictmp = new List<clsUsers>();
        // Substring match on the combo value in the Id#Name; form. The ThuTu ordering sets the
        // order of people in the table.
        var fic = db.DanhBas.Where(o => o.PhongBan.Contains(phong)).OrderBy(o => o.ThuTu);
        foreach (var fic2 in fic)
        {
            clsUsers cls = new clsUsers();
            cls.UserName = fic2.MaDanhBa;
            cls.TenTaiKhoan = fic2.HoVaTen;
            string chucvu = "";
            // Titles are resolved only when ChucVu contains ';'. Otherwise cls.ChucVu is left
            // unassigned and the bold title span renders empty.
            if (fic2.ChucVu != null && fic2.ChucVu.Contains(";"))
            {
                string[] chucvus = fic2.ChucVu.Split(';');
                foreach (string s in chucvus)
                {
                    if (s != null & s != "")
                    {
                        // Each entry is Id#Name, and only the Id is used to look up DM_ChucVus.
                        // For "2#A;5#B;" the split gives "2#A", "5#B" and an empty string; the
                        // empty one is skipped, and the two looked-up titles are joined with
                        // commas.
                        string[] mChuVu = s.Split('#');
                        var cv = db.DM_ChucVus
                            .FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                        if (cv != null) chucvu += cv.TenChucVu + ",";
                    }
                }

                // Drops the trailing comma left by the loop, for example "T1,T2," becomes "T1,T2".
                if (chucvu.Length > 0) chucvu = chucvu.Substring(0, chucvu.Length - 1);
                cls.ChucVu = chucvu;
            }
            fictmp.Add(cls);
        }
        foreach (var temp in fictmp)
        {
            // A person's schedule rows are those whose TenLanhDao equals their MaDanhBa.
            var bb = flv.Where(o => o.TenLanhDao == temp.UserName);
            if ( bb.Count()>0)
            {
                List<clsLichLamViecDetail> dataTmp = new List<clsLichLamViecDetail>();

                foreach (var item in bb)
                {
                    // One row's ChiTiet can hold several entries; XuLy converts them, and entries
                    // from all of the person's rows are pooled.
                    dataTmp.AddRange(XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet));
                }

                // Opens the person's first row. The name cell spans dataTmp.Count() rows, which
                // matches the morning plus afternoon rows written below when every Gio is 0 to 23.
                LichDetailList += "<tr>" +
                    "<td style=\"width: 16%; text-align: center; border-style: solid; border-width: 1px;border-color: #808080; vertical-align: middle; font-size: 16px !important;\" rowspan=\"" + dataTmp.Count() + "\">" +
                    "<span style=\"font-weight: bold;  \" > " + HttpUtility.HtmlEncode(temp.ChucVu) + "</span><br />" +

                    "<span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(temp.TenTaiKhoan) +
                    "</b></span>    " +
                    "   </td>";

                // Splits at noon: Gio 0 to 11 is morning and 12 to 23 is afternoon, each sorted by
                // hour then minute.
                var tmp = dataTmp.Where(o => o.Gio >= 0 && o.Gio < 12).OrderBy(o => o.Gio).ThenBy(o => o.Phut);
                var tmp1 = dataTmp.Where(o => o.Gio >= 12 && o.Gio < 24).OrderBy(o => o.Gio).ThenBy(o => o.Phut);

                if (tmp.Count() > 0)
                {
                    // The SÁNG cell spans only the morning entries and shares its first row with
                    // the name cell.
                    LichDetailList += "<td style=\"border-style: solid; border-width: 1px; border-color: #808080; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + tmp.Count() + "\">SÁNG</td>";
                bool first = true;
                foreach (var lv in tmp)
                {
                    // The first entry fills the row already open; each later entry opens its own
                    // row, since the spanning cells cover the missing columns.
                    if (first) { first = false; }
                    else
                    {
                        LichDetailList += "<tr>";
                    }

                    LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px; height: 22px;\">" +
                    "<span style=\"font - weight: bold; \">"
                    + ((lv.Gio >= 10) ? lv.Gio.ToString() : ("0" + lv.Gio.ToString())) + ":" + ((lv.Phut >= 10) ? lv.Phut.ToString() : ("0" + lv.Phut.ToString())) +
                    "</span> - " + HttpUtility.HtmlEncode(lv.TieuDe) + "</td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.DiaDiem) + "</td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ChuanBi) + "</td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;  font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ThamDu) + "</td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ChuTri) + "</td>";

                    LichDetailList += "</tr>";
                }
                }

                if (tmp1.Count() > 0)
                {
                    // A morning block has already closed its rows, so the afternoon needs a new
                    // row. Without a morning block, the afternoon continues the row opened for the
                    // name cell.
                    if (tmp.Count() > 0)
                    {
                        LichDetailList += "<tr>";
                    }
                    LichDetailList += "<td style=\"border-style: solid; border-width: 0px 1px 1px 0px; border-color: #808080; vertical-align: middle; text-align: center; min-height: 28px; height: 28px;\" rowspan=\"" + tmp1.Count() + "\">CHIỀU</td>";
                bool first = true;
                foreach (var lv in tmp1)
                {
                    if (first) { first = false; }
                    else
                    {
                        LichDetailList += "<tr>";
                    }
                    LichDetailList += "<td class=\"pad_item\" align=\"left\" valign=\"middle\" style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px; height: 22px;\">" +
                    "<span style=\"font - weight: bold; \">"
                    + ((lv.Gio >= 10) ? lv.Gio.ToString() : ("0" + lv.Gio.ToString())) + ":" + ((lv.Phut >= 10) ? lv.Phut.ToString() : ("0" + lv.Phut.ToString())) +
                    "</span> - " + HttpUtility.HtmlEncode(lv.TieuDe) + "</td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.DiaDiem) + "</td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ChuanBi) + "</td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ThamDu) + "</td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\">" + HttpUtility.HtmlEncode(lv.ChuTri) + "</td>";

                    LichDetailList += "</tr>";
                }
                }


                
			}
            else
            {
                // No entries: one row with the name cell, then six empty cells.
                LichDetailList += "<tr>" +
                    "<td style=\"width: 12%; text-align: center;border-style: solid; border-width: 1px; border-color: #808080; vertical-align: middle; font-size: 16px !important;\">" +
                    "<span style=\"font-weight: bold;  \" > " + HttpUtility.HtmlEncode(temp.ChucVu) + "</span><br />" +

                    "<span style=\"font-size: 16px;line-height: 1.8;color:blue;\">" + HttpUtility.HtmlEncode(temp.TenTaiKhoan) + "</span></td> ";
                LichDetailList += "<td style=\"border-style: solid; border-width: 0px 1px 1px 0px; border-color: #808080; vertical-align: middle; text-align: center;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                    "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>" +
                   "<td style=\" border-style: solid; border-width: 1px; border-color: #808080;   font -size: 13px;\"></td>";

                LichDetailList += "</tr>";
            }
        }


        LichDetailList += "</tbody></table>";

    }

    protected void rtsLichTheoNgay_TabClick(object sender, RadTabStripEventArgs e)
    {
        string tmpDate = rtsLichTheoNgay.SelectedTab.Text;
        // Takes the last 10 characters of a tab text such as "Thứ 3 dd/MM/yyyy" and parses them as
        // an invariant-culture date at midnight.
        DateTime ngay = DateTime.ParseExact(tmpDate.Substring(tmpDate.Length - 10, 10), "dd/MM/yyyy", CultureInfo.InvariantCulture);
        bindLichDetailLst(ngay); 
        
    }

    /// <summary>
    /// Changing department keeps the day of the currently selected tab and rebuilds the table for
    /// it.
    /// </summary>
    protected void rcbPhongBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        string tmpDate = rtsLichTheoNgay.SelectedTab.Text;
        // Uses the same date parsing as the tab click handler; the new department is picked up
        // inside bindLichDetailLst through SelectedValue.
        DateTime ngay = DateTime.ParseExact(tmpDate.Substring(tmpDate.Length - 10, 10), "dd/MM/yyyy", CultureInfo.InvariantCulture);
        bindLichDetailLst(ngay); 
    }
}
