/*
 * Builds a weekly vehicle schedule as an HTML table string in the public field LichDetailList: one
 * row per active vehicle, ordered by ThuTu, and one column per day over seven days. Each cell
 * lists the bookings that overlap that day. The first load starts the week at today shifted by the
 * "index" query value in whole weeks. The back and forward buttons read the current start date
 * from lblTuNgay, whose text survives postbacks, and rebuild the table seven days earlier or
 * later.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Globalization;
using VOfficeProject;

public partial class QuanLyNghiepVu_LichXeCongTacTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in every Page_Load, which runs before the button handlers, so bindLichDetailLst
    /// always has a live context.
    /// </summary>
    DataClassesDataContext db;
    public string LichDetailList = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // The time is dropped so that each day's cell covers midnight to midnight.
            var ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // A missing "index" converts to 0. A non-numeric one throws, is caught, and leaves
                // the week starting today.
                var index = Convert.ToInt32(Request.QueryString["index"]);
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
        ArrayList heder = new ArrayList();
        var begindate = ngay;
        lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy");
       
        for (int i =0; i < 7; i ++)
        {
            var date = begindate.AddDays(i);
            heder.Add(convertThu(date.DayOfWeek.ToString())+" "+date.ToString("dd/MM/yyyy"));
        }
       
        
        LichDetailList = " <table class=\"table table-hover\">  <tbody><tr ><th>Tên xe</th>";
        foreach(var item in heder)
        {
            LichDetailList += "<th>"+item+" </th>";
        }
        
        LichDetailList += "       </tr>";
        // The query is deferred, and each cell's query below builds on it. A booking matches if it
        // starts or ends inside the range, or spans all of it.
        var lstDatXe = (from o in db.DatXes
                        where (o.TuNgay >= ngay && o.TuNgay < ngay.AddDays(8)
                            || o.DenNgay >= ngay && o.DenNgay < ngay.AddDays(8)
                            || o.TuNgay< ngay && o.DenNgay >= ngay.AddDays(8))
                        select o);
        foreach (var item in db.DM_XeDiCongTacs.Where(o => o.TrangThai == true).OrderBy(o =>o.ThuTu))
        {
            LichDetailList += "<tr><td ><b>" + HttpUtility.HtmlEncode(item.TenXe) + "</b></td> ";
            for (int i = 0; i < 7; i++)
            {
                // A booking from Monday 10:00 to Wednesday 09:00 appears in Monday's cell by its
                // start, Tuesday's by spanning it, and Wednesday's by its end.
                var lstItem = lstDatXe.Where(o => o.XeId == item.Id && ((o.TuNgay >= ngay.AddDays(i) && o.TuNgay < ngay.AddDays(i + 1))
                            || (o.DenNgay >= ngay.AddDays(i) && o.DenNgay < ngay.AddDays(i + 1))
                            || (o.TuNgay < ngay.AddDays(i) && o.DenNgay >= ngay.AddDays(i + 1)))).OrderBy(o => o.TuNgay).ToList();
                LichDetailList += "<td>";
                if (lstItem.Count() > 0)
                {
                    foreach (var datXe in lstItem)
                    {
                        // Only clock times are shown, so a multi-day booking shows the same times
                        // in every cell it appears in.
                        LichDetailList += "<b>" + datXe.TuNgay.Value.ToString("HH:mm") + "-" + datXe.DenNgay.Value.ToString("HH:mm")+"</b>: "+HttpUtility.HtmlEncode(datXe.Ten)+"<br />";
                    }
                }
                LichDetailList += "</td>";
            }
            LichDetailList += "</tr>";
        }
        LichDetailList += "</tbody></table>";
    }
    /// <summary>
    /// Expects the invariant English enum names from DayOfWeek.ToString(); any other input is
    /// returned unchanged.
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
        // The parse format must match the one written to lblTuNgay in bindLichDetailLst.
        var ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(-7);
        bindLichDetailLst(ngay);
    }

    protected void btnSau_Click(object sender, EventArgs e)
    {
        var ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(7);
        bindLichDetailLst(ngay);
    }
}
