/*
 * Builds a week-long schedule grid as an HTML table string for the staff of one department, which
 * the page outputs through the public LichDetailList field. On first load, Page_Load takes today
 * plus a week offset from the query string, fills the department combo box, preselects a
 * department, enables the combo for some user groups, then calls bindLichDetailLst. The
 * previous/next buttons and the combo's change event read the week start back from lblTuNgay and
 * rebuild the table, so that label carries the current week across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using VOfficeProject;
using Group = VOfficeProject.Group;
using VOfficeProject.Old_App_Code;
using System.Web.Configuration;
using System.Data.OleDb;
using System.Data;
using System.Text.RegularExpressions;
using ExcelDataReader;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;

public class LichCongTac_LDPLichLamViecTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request, before any postback event handler in the same
    /// request uses it.
    /// </summary>
    DataClassesDataContext db;
    protected Telerik.Web.UI.RadSplitter Radsplitter3;
    protected Telerik.Web.UI.RadPane Radpane2;
    protected Telerik.Web.UI.RadComboBox rcbPhongBan;
    protected System.Web.UI.WebControls.Label lblTuNgay;
    protected System.Web.UI.WebControls.Label lblDenNgay;
    protected System.Web.UI.WebControls.LinkButton btnTruoc;
    protected System.Web.UI.WebControls.LinkButton btnSau;
    protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    /// <summary>
    /// Starts empty on each request and bindLichDetailLst only appends to it, so one bind per
    /// request yields exactly one table.
    /// </summary>
    public string LichDetailList = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        
        db = new DataClassesDataContext();
        
        if (!IsPostBack)
        {
            // A fresh random id is stored in ViewState on each first load and is used as the
            // suffix of the Session key read below.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            // Only the date part is kept, so the week bounds used in the queries start at
            // midnight.
            DateTime ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // Convert.ToInt32 returns 0 for a missing parameter, giving the current week; a
                // non-numeric value throws and is swallowed, leaving today. Example: index=-2
                // moves the start 14 days back.
                int index = Convert.ToInt32(Request.QueryString["index"]);
                ngay = ngay.AddDays(index*7);
            
            }
            catch (Exception)
            {
            }
            List<clsPhongBanLst> lstPb = new List<clsPhongBanLst>();
            foreach (DM_PhongBan row in db.DM_PhongBans.OrderBy(o=>o.ThuTu))
            {
                clsPhongBanLst item = new clsPhongBanLst();
                item.Id = row.Id;
                item.TenPhongBan = row.TenPhongBan;
                item.ThuTu = row.ThuTu;
                // Item values take the form "Id#Name;", the same string that the preselection
                // below and the DanhBa.PhongBan filter in bindLichDetailLst compare against.
                item.FullName = row.Id + "#" + row.TenPhongBan + ";";
                lstPb.Add(item);
            }

            rcbPhongBan.DataSource = lstPb;

            rcbPhongBan.DataValueField = "FullName";
            rcbPhongBan.DataTextField = "TenPhongBan";
            rcbPhongBan.DataBind();
            var a = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            String phongSelect = a.PhongBan;
            // When the user's department string has no '#', the fixed name "Văn phòng" is used
            // instead, and it is selected only if some item value equals it exactly.
            if(phongSelect != null && phongSelect.Contains("#"))
            {
                String[] lstPB = phongSelect.Split(new[] { ';' });
                String[] ob = lstPB[0].Split(new[] { '#' });
            }
            else phongSelect = "Văn phòng";
            if (Session["lichPhong"+ ViewState["_PageID"]] != null)
            {
                phongSelect = Session["lichPhong"+ ViewState["_PageID"]].ToString();
            }
            // If no item value matches, the combo keeps whatever selection DataBind left.
            if (rcbPhongBan.FindItemByValue(phongSelect) != null)
                rcbPhongBan.FindItemByValue(phongSelect).Selected = true;

            #region GroupUser

            clsSession sessionClass = new clsSession();
            List<Group> lstGroup = sessionClass.getGroupsByUserName(Page.User.Identity.Name);
            List<String> lstRole = new List<string>();
            // Several group names map to the same role string, so lstRole may hold duplicates;
            // only membership is tested below.
            foreach (Group group in lstGroup)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        lstRole.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lstRole.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                        lstRole.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        lstRole.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lstRole.Add("tonghop");
                        break;
                    case "LDP":
                        lstRole.Add("truongphong");
                        break;
                    case "Phó trưởng phòng":
                        lstRole.Add("truongphong");
                        break;
                    case "TB":
                        lstRole.Add("truongphong");
                        break;
                    case "PCVP":
                        lstRole.Add("chanhvanphong");
                        break;
                    case "CVP":
                        lstRole.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lstRole.Add("lanhdao");
                        break;
                }
            }
            
            // Holding any one of these three roles enables the combo; otherwise this code leaves
            // its Enabled state untouched.
            if (lstRole.Where(o => (o == "tonghop" || o == "chanhvanphong" || o == "vanthu")).Count() > 0)
            {
                rcbPhongBan.Enabled = true;
            }

            #endregion
            bindLichDetailLst(ngay);
        }

    }
    /// <summary>
    /// Writes the week range into the two labels, appends seven dated header cells, then one row
    /// per department user with seven cells listing that user's schedule entries for each day.
    /// </summary>
    private void bindLichDetailLst(DateTime ngay)
    {
        ArrayList lsthu = new ArrayList();
        DateTime tungay = ngay;
       lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy");
        // Headers follow the start date rather than the calendar week, so a start on a Wednesday
        // gives columns from Thứ 4 through Thứ 3.
        for (int i = 0; i < 7; i++)
        {
            DateTime d = tungay.AddDays(i);
            lsthu.Add(convertThu(d.DayOfWeek.ToString()) + " " + d.ToString("dd/MM/yyyy"));
            
        }
        LichDetailList += @" <table class=""table table-hover"">
                          <tbody><tr >
                            <th style=""width: 80px"">Họ và Tên</th>";
        foreach (object i in lsthu)
        {
            LichDetailList += @"<th>" + i + " </th>";
        }
        LichDetailList += @"
                      </tr>";
        // This query is deferred; it covers records with ChucVu "CanBo" and is narrowed to a
        // single user and day for each cell.
        var tmplich = db.LichCongTacs.Where(o => o.Ngay >= ngay && o.Ngay < ngay.AddDays(8) && o.ChucVu.Equals("CanBo"));
        List<clsUsers> lstUsers = new List<clsUsers>();
        // The selected value is the full "Id#Name;" string, so a user appears only when their
        // PhongBan field equals it exactly.
        String phong = rcbPhongBan.SelectedValue;
        foreach (DanhBa u in db.DanhBas.Where(o => o.PhongBan.Equals(phong)).OrderBy(o=>o.ThuTu))
        {
            clsUsers user = new clsUsers();
            user.UserName = u.MaDanhBa;
            user.TenTaiKhoan = u.HoVaTen;
            String chucvu = "";
            // ChucVu is read as ';'-separated "id#..." segments; the number before each '#' is
            // looked up in DM_ChucVus and the names are joined with commas. Example: "3#a;5#b;"
            // gives "Name3,Name5". A value without ';' leaves user.ChucVu unset.
            if (u.ChucVu != null && u.ChucVu.Contains(";"))
            {
                foreach (string p in (u.ChucVu.Split(new[] { ';' })))
                {
                    if (p != null && p != "")
                    {
                        string[] q = p.Split(new[] { '#' });
                        chucvu += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(q[0])).TenChucVu + ",";
                    }
                }
                // Removes the trailing comma added after the last name.
                chucvu = chucvu.Substring(0, chucvu.Length - 1);
                user.ChucVu = chucvu;
            }

           
            lstUsers.Add(user);
        }

        foreach (clsUsers item in lstUsers)
        {
            // Every value taken from the database is HTML-encoded before being written into the
            // markup.
            LichDetailList += "<tr><td >"+HttpUtility.HtmlEncode(item.ChucVu)+"<br /><b>"+HttpUtility.HtmlEncode(item.TenTaiKhoan) + "</b></td> ";
            for (int i = 0; i < 7; i++)
            {
                // Runs one query per user per day, selecting records whose Ngay falls between
                // midnight of day i and midnight of day i+1.
                var lstLich = tmplich.Where(o => o.TenLanhDao == item.UserName && o.Ngay >= ngay.AddDays(i) && o.Ngay < ngay.AddDays((i + 1))).ToList();
                
                LichDetailList += "<td>";
                if (lstLich.Count() > 0)
                {
                    foreach (LichCongTac lich in lstLich)
                    {
                        List<clsLichLamViecDetail> lstLichChiTiet = new List<clsLichLamViecDetail>();
                        // If ChiTiet cannot be converted, the cell shows nothing for that record
                        // instead of failing the page.
                        try
                        {
                            if (lich.ChiTiet != null)
                                lstLichChiTiet = XuLy.Convert_LichLamViecDetail_toList(lich.ChiTiet);
                        }
                        catch (Exception)
                        {
                            lstLichChiTiet.Clear();
                        }
                        foreach (clsLichLamViecDetail lichChitiet in lstLichChiTiet)
                        {
                            // Each detail is written as bold "Gio:Phut" followed by its title, one
                            // line per detail.
                            LichDetailList += "<b>"+ HttpUtility.HtmlEncode(lichChitiet.Gio) + ":"+ HttpUtility.HtmlEncode(lichChitiet.Phut) +"</b> - "+ HttpUtility.HtmlEncode(lichChitiet.TieuDe)+"<br />";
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
    /// Maps the English DayOfWeek name to its display label; any other input is returned unchanged.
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
        // Parses the label with the same "dd/MM/yyyy" pattern used to write it, with the invariant
        // culture, so the week start survives the postback.
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay= ngay.AddDays(-7);
        bindLichDetailLst(ngay);

    }
    protected void btnSau_Click(object sender, EventArgs e)
    {
        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        ngay = ngay.AddDays(7);
        bindLichDetailLst(ngay);
    }
    /// <summary>
    /// Keeps the current week and rebuilds the grid for the newly selected department.
    /// </summary>
    protected void rcbPhongBan_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {

        DateTime ngay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        bindLichDetailLst(ngay);
    }
}
