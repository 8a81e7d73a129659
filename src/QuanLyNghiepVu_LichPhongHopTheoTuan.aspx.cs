/*
 * Builds a weekly meeting-room booking grid as an HTML string that the page emits through the
 * public LichDetailList field. On first load the week starts at midnight today, shifted by whole
 * weeks from the "index" query value. The previous and next buttons read the start date back from
 * lblTuNgay and shift it by seven days. bindLichDetailLst writes a header of seven dated day
 * columns, then a morning row and an afternoon row for each active room, ordered by ThuTu, with
 * each cell listing that room's bookings that overlap the half-day.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class QuanLyNghiepVu_LichPhongHopTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// A new context is created in every Page_Load, and the button handlers run after Page_Load on
    /// postback, so they use the current request's context.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected Label lblTuNgay;
    protected Label lblDenNgay;
    protected LinkButton btnTruoc;
    protected LinkButton btnSau;
    protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    /// <summary>
    /// Stays empty on a postback unless a button handler rebuilds it.
    /// </summary>
    public string LichDetailList = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        if (!IsPostBack)
        {
            // The time is dropped so the half-day bounds built below with AddDays and AddHours
            // fall exactly at 00:00 and 12:00.
            DateTime ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // A missing index converts to 0 and shows the current week, while a non-numeric
                // value throws and is swallowed, which keeps today. For example, index=-2 starts
                // the grid 14 days earlier.
                int index = Convert.ToInt32(Request.QueryString["index"]);
                ngay = ngay.AddDays(index * 7);
            }
            catch (Exception)
            {

            }
            bindLichDetailLst(ngay);
        }

    }

    private void bindLichDetailLst(DateTime ngay)
    {
        ArrayList listDate = new ArrayList();
        DateTime tuNgay = ngay;
        // The button handlers parse this text back with ParseExact, so its format has to stay
        // "dd/MM/yyyy" in both places.
        lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy");
        for (int i = 0; i < 7; i++)
        {
            DateTime ngayTK = tuNgay.AddDays(i);
            // Each header is a Vietnamese weekday label plus the date, and the week begins on
            // whatever weekday ngay falls on, not necessarily Monday.
            listDate.Add(convertThu(ngayTK.DayOfWeek.ToString()) + " " + ngayTK.ToString("dd/MM/yyyy"));
        }

        LichDetailList = " <table style=\"width: 100%; border: 1px solid #C0C0C0; \">" +
            "  <tbody><tr style=\"height:28px;\"><th style=\"text-align: center; width: 10%; border-right: 1px solid #C0C0C0;\">Phòng họp</th>" +
            "<th colspan=\"2\" style=\"text-align: center; width: 6%; border-right: 1px solid #C0C0C0; background-color: #cccccc;\">Thời gian</th>";
        foreach (var date in listDate)
        {
            LichDetailList += "<th style=\"text-align: center;  border-right: 1px solid #C0C0C0; background-color: #cccccc;\">" + date + " </th>";
        }
        LichDetailList += "       </tr>";
        // This deferred prefilter keeps bookings that start or end within eight days of ngay, or
        // that span that whole window, and each cell query below narrows it further.
        var datPhongHops = db.DatPhongHops.Where(o => (o.TuNgay >= ngay && o.TuNgay < ngay.AddDays(8)) || (o.DenNgay >= ngay && o.DenNgay < ngay.AddDays(8)) || (o.TuNgay < ngay && o.DenNgay >= ngay.AddDays(8)));
        foreach (VOfficeProject.DM_PhongHop item in db.DM_PhongHops.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu))
        {
            LichDetailList += "<tr style=\"height:28px;\"><td rowspan=\"2\" style=\"text-align: center; background-color: #EBEFF3; border: 1px solid #C0C0C0;\">" +
            "<font color=\"red\"><b>" + HttpUtility.HtmlEncode(item.TenPhongHop) + "</b></font></td> ";

            LichDetailList += "<td><td style=\"text-align: center; background-color: #FFFFFF; border-bottom: 1px solid #C0C0C0;border-left: 1px solid #C0C0C0; \">SÁNG</td> ";
            for (var i = 0; i < 7; i++)
            {
                // A morning cell for day i takes bookings that start or end in [00:00, 12:00) of
                // that day, or that start before the day and end at or after noon. For example, a
                // booking from 08:00 to 10:00 matches the first test.
                var datPhongs = datPhongHops.Where(o => o.PhongHopId == item.Id && ((o.TuNgay >= ngay.AddDays(i) && o.TuNgay < ngay.AddDays(i).AddHours(12)) ||
                (o.DenNgay >= ngay.AddDays(i) && o.DenNgay < ngay.AddDays(i).AddHours(12)) || (o.TuNgay < ngay.AddDays(i) && o.DenNgay >= ngay.AddDays(i).AddHours(12)))).OrderBy(o => o.TuNgay).ToList();
                LichDetailList += "<td style=\"border: 1px solid #C0C0C0; border-bottom: 1px solid #C0C0C0; height:28px;\">";
                if (datPhongs.Count() > 0)
                {
                    foreach (var datPhong in datPhongs)
                    {
                        // The times shown are the booking's own start and end, even when it covers
                        // several days.
                        LichDetailList += "<b>" + datPhong.TuNgay.Value.ToString("HH:mm") + "-" + datPhong.DenNgay.Value.ToString("HH:mm") + "</b>: " + HttpUtility.HtmlEncode(datPhong.Ten) + "<br />";
                    }
                }
                LichDetailList += "</td>";
            }
            LichDetailList += "</tr>";
            //Chiều
            LichDetailList += "<td><td style=\"width: 6%; text-align: center; background-color: #FFFFFF; border-bottom: 1px solid #C0C0C0;border-left: 1px solid #C0C0C0; vertical-align: middle\">CHIỀU</td> ";
            for (var i = 0; i < 7; i++)
            {
                // The afternoon tests use a strict "> 12:00" bound, so a booking starting at
                // exactly 12:00 and ending by midnight matches neither the morning row nor this
                // one.
                var datPhongs = datPhongHops.Where(o => o.PhongHopId == item.Id && ((o.TuNgay > ngay.AddDays(i).AddHours(12) && o.TuNgay < ngay.AddDays(i + 1)) ||
                (o.DenNgay > ngay.AddDays(i).AddHours(12) && o.DenNgay < ngay.AddDays(i + 1)) || (o.TuNgay < ngay.AddDays(i).AddHours(12) && o.DenNgay >= ngay.AddDays(i + 1)))).OrderBy(o => o.TuNgay).ToList();
                LichDetailList += "<td style=\"border: 1px solid #C0C0C0; height:28px;\">";
                if (datPhongs.Count() > 0)
                {
                    foreach (var datPhong in datPhongs)
                    {
                        LichDetailList += "<b>" + datPhong.TuNgay.Value.ToString("HH:mm") + "-" + datPhong.DenNgay.Value.ToString("HH:mm") + "</b>: " + HttpUtility.HtmlEncode(datPhong.Ten) + "<br />";
                    }
                }
                LichDetailList += "</td>";
            }

            LichDetailList += "</tr>";
        }
        LichDetailList += "</tbody></table>";
    }
    /// <summary>
    /// Other strings are returned unchanged.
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
        // Reading the label makes each click move one week from the week currently on screen.
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(-7);
        bindLichDetailLst(ngay);

    }

    protected void btnSau_Click(object sender, EventArgs e)
    {
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(7);
        bindLichDetailLst(ngay);
    }
}
