/*
 * Renders a one-week schedule grid for leaders as an HTML string. Page_Load takes today plus a
 * week offset from the query string. The previous and next buttons instead read the start date
 * back from lblTuNgay and shift it by seven days. All three paths call bindLichDetailLst, which
 * fills both date labels and LichDetailList. Each row is a directory entry from the leadership
 * department, each column is one of seven days, and each cell lists the times and titles parsed
 * from that day's schedule records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class LichCongTac_LichLamViecTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request; the button handlers can use it because Load runs
    /// before postback events.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    /// <summary>
    /// Holds the table HTML built by bindLichDetailLst; it stays empty on any request where no bind
    /// runs.
    /// </summary>
    public string LichDetailList = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        if (!IsPostBack)
        {
            DateTime ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // A missing index converts to 0, so the week starts today; a non-numeric value
                // throws, is swallowed, and leaves ngay at today. Example: index=-1 starts seven
                // days back.
                int index = Convert.ToInt32(Request.QueryString["index"]);
                ngay = ngay.AddDays(index * 7);
            }
            catch (Exception ex) {  }
            
            bindLichDetailLst(ngay);
            
        }
    }
    
    private void bindLichDetailLst(DateTime ngay)
    {
        ArrayList arrDayOfWeek = new ArrayList();
        DateTime dt1 = ngay;
        
            // lblTuNgay carries the start date across postbacks and is what the navigation
            // handlers parse, so its dd/MM/yyyy format must match theirs.
            lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
            lblDenNgay.Text = (ngay.AddDays(6)).ToString("dd/MM/yyyy");
        
        for (int i = 0; i < 7; i++)
        {
            DateTime dt = dt1.AddDays((double)i);
            arrDayOfWeek.Add(convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"));
        }
        LichDetailList = " <table class=\"table table-hover\">"+
  "  <tbody><tr ><th>Họ và Tên</th>";
        foreach (var item in arrDayOfWeek)
        {
            LichDetailList += "<th>" + item + " </th>";
        }
        LichDetailList += "       </tr>";
        // Deferred query over eight days from ngay, limited to ChucVu "LanhDao"; each cell below
        // adds its own one-day filter and runs it again.
        var lich = db.LichCongTacs.Where(o => o.Ngay >= ngay && o.Ngay < ngay.AddDays(8) && o.ChucVu.Equals("LanhDao"));

        List<clsUsers> lst = new List<clsUsers>();
        var input = db.DanhBas.Where(o=> o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        var dmChuVu = db.DM_ChucVus;
        foreach (var item in input)
        {
            clsUsers obj = new clsUsers();
            obj.UserName = item.MaDanhBa;
            obj.TenTaiKhoan = item.HoVaTen;
            string chucVu = "";
            // ChucVu holds ';'-separated "id#..." parts; e.g. "3#x;5#y;" yields "3#x", "5#y" and a
            // trailing empty piece that is skipped, giving "Name3,Name5," before the last comma is
            // cut. The part before '#' must be numeric or Convert.ToInt32 throws.
            foreach (string x in (item.ChucVu ?? "").Split(new char[1] { ';' }))
            {
                if (x != null & x != "")
                {
                    var mChuVu = x.Split('#');
                    var cv = dmChuVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                    if (cv != null)
                        chucVu += cv.TenChucVu + ",";
                }
            }
            if (chucVu.Length > 0)
                chucVu = chucVu.Substring(0, chucVu.Length - 1);
            obj.ChucVu = chucVu;
            lst.Add(obj);
        }
        foreach (var item in lst)
        {
            LichDetailList += "<tr><td >" + HttpUtility.HtmlEncode(item.ChucVu) +"<br /><b>"+ HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</b></td> ";
            for (int i = 0; i < 7; i++)
            {
                // Records are matched by TenLanhDao equal to the entry's MaDanhBa, and day i runs
                // from midnight to the next midnight.
                var lstLich = lich.Where(o => o.TenLanhDao == item.UserName && o.Ngay >= ngay.AddDays(i) && o.Ngay < ngay.AddDays(i + 1)).ToList();

                LichDetailList += "<td>";
                if (lstLich.Count() > 0)
                {
                    foreach (var o in lstLich)
                    {
                        List<clsLichLamViecDetail> lstDetail = new List<clsLichLamViecDetail>();
                        // A ChiTiet that fails to parse leaves the list empty, so that record adds
                        // nothing to the cell instead of failing the page.
                        try
                        {
                            if (o.ChiTiet != null)
                            {
                                lstDetail = XuLy.Convert_LichLamViecDetail_toList(o.ChiTiet);
                            }
                        }
                        catch (Exception ex) { lstDetail.Clear(); }
                        foreach (clsLichLamViecDetail detail in lstDetail)
                        {
                            // Minutes are padded to two digits, so hour 8 and minute 5 print as
                            // "8:05"; hour and title are HTML-encoded.
                            LichDetailList += "<b>" + HttpUtility.HtmlEncode(detail.Gio) + ":" + detail.Phut.ToString("00") + "</b> - " + HttpUtility.HtmlEncode(detail.TieuDe) + "<br />";
                        }
                        
                    }

                }

                LichDetailList += "</td>";
            }
            LichDetailList += "</tr>";
        }
        LichDetailList += "</tbody></table>";
    }

    /// <summary>
    /// Maps an English DayOfWeek name to its Vietnamese label; any other string is returned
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
        }
        return dayOfWeek;
    }
    protected void btnTruoc_Click(object sender, EventArgs e)
    {
        // Parses the shown start date with the invariant culture so the dd/MM/yyyy text
        // round-trips, then moves back one week.
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(-7);
        bindLichDetailLst(ngay);
    }
    /// <summary>
    /// Same as btnTruoc_Click, but moves forward seven days.
    /// </summary>
    protected void btnSau_Click(object sender, EventArgs e)
    {
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(7);
        bindLichDetailLst(ngay);
    }
}
