/*
 * Builds a consolidated report of incoming documents on a web page. On the first request it fills
 * the filter combo boxes (document type, category, directing leader, handling department and year)
 * from the database. A search click reads those filters and runs one LINQ query over incoming
 * documents joined with their category, limited to the current user's documents unless the user
 * holds the "vanthu" or "lanhdao" role. It then copies the rows into a typed report table and
 * renders them with a local RDLC report. A static page method supplies autocomplete suggestions
 * for the sender field. The data context is created in Page_Load, so the handlers depend on
 * Page_Load running first on every request.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBDen_KetXuatTongHop : Page
{
    /// <summary>
    /// Recreated on every request in Page_Load; bindReport and loadData use it, but the static
    /// GetCoQuanGuiVB cannot and opens its own.
    /// </summary>
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();

        // Binding only on the first request keeps a postback from rebinding the lists and
        // resetting the user's selections before the search handler reads them.
        if (!IsPostBack)
        {
            loadData();
        }
    }

    protected void btnSearch_Click1(object sender, EventArgs e)
    {
        bindReport();
    }
    private void loadData()
    {
        // Only types marked as incoming-document types are listed, in ThuTu order; the inserted
        // item with value "0" is the "no filter" choice that bindReport tests for.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataBind();
        rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));
        //// Phân loại
        rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        rcbPhanLoai.DataValueField = "Id";
        rcbPhanLoai.DataTextField = "TenTheLoai";
        rcbPhanLoai.DataBind();
        rcbPhanLoai.Items.Insert(0, new RadComboBoxItem("Chọn phânloại", "0"));
        //// Người chỉ đạo
        List<clsUsers> listStaff = new List<clsUsers>();
        // Leaders are directory entries whose PhongBan text contains this department tag; each
        // becomes an item whose value is MaDanhBa and whose text is the name followed by position
        // codes.
        var lstDoanBa = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        var chucvu = db.DM_ChucVus;
        foreach (var danhba in lstDoanBa)
        {
            var user = new clsUsers();
            user.UserName = danhba.MaDanhBa;
            user.TenTaiKhoan = danhba.HoVaTen;
            // The suffix starts as "-", gains each matched code plus a comma, and then loses its
            // last character. With codes A and B it goes "-A,B," to "-A,B"; with no match "-"
            // becomes "", so only the name is shown.
            string tenchucvu = "-";
            // ChucVu is a ';'-separated list whose entries begin with a numeric position id before
            // '#'; empty pieces from a trailing ';' are skipped, and Convert.ToInt32 throws if the
            // id part is not numeric.
            string[] lstchucvu = danhba.ChucVu.Split(';');
            foreach (var cv in lstchucvu)
            {
                if (cv != null && cv != "")
                {
                    var spitem = cv.Split('#');
                    // chucvu is the table itself, so each position entry triggers its own lookup
                    // query.
                    var cvItem = chucvu.FirstOrDefault(o => o.Id == Convert.ToInt32(spitem[0]));
                    if (cvItem != null)
                        tenchucvu = tenchucvu + cvItem.MaChucVu + ",";
                }
            }
            tenchucvu = tenchucvu.Substring(0, tenchucvu.Length - 1);
            user.TenTaiKhoan = user.TenTaiKhoan + tenchucvu;
            listStaff.Add(user);
        }
        // Items are ordered by display text descending, not by ThuTu.
        rcbNguoiPheDuyet.DataSource = listStaff.OrderByDescending(o => o.TenTaiKhoan);
        rcbNguoiPheDuyet.DataValueField = "UserName";
        rcbNguoiPheDuyet.DataTextField = "TenTaiKhoan";
        rcbNguoiPheDuyet.DataBind();
        rcbNguoiPheDuyet.Items.Insert(0, new RadComboBoxItem("Chọn người chỉ đạo", "0"));
        //// Phòng xử lý chính
        rcbPhongXuLy.DataSource = db.DM_PhongBans;
        rcbPhongXuLy.DataTextField = "TenPhongBan";
        // Name rather than Id is the value, because the search matches it by equality against
        // vbd.PhongXuLy.
        rcbPhongXuLy.DataValueField = "TenPhongBan";
        rcbPhongXuLy.DataBind();
        rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));
        //// Năm
        XuLy.bindYear(rcbYear);
    }
    /// <summary>
    /// Page method called by the sender RadAutoCompleteBox; it returns at most 10 agencies whose
    /// name contains the typed text, with the agency Id as item value.
    /// </summary>
    [WebMethod]
    public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
    {
        var items = new List<AutoCompleteBoxItemData>();
        var result = new AutoCompleteBoxData();
        var db = new DataClassesDataContext();
        items = new List<AutoCompleteBoxItemData>();
        // No ordering is applied, so which 10 come back when more match is up to the database;
        // empty text matches every name.
        foreach (var coquan in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
        {
            var item = new AutoCompleteBoxItemData();
            item.Text = coquan.TenCoQuanDonVi;
            item.Value = coquan.Id.ToString();
            items.Add(item);
        }
        result.Items = items.ToArray();
        return result;
    }
    /// <summary>
    /// Reads every filter, queries and shapes the matching documents, fills the report table and
    /// binds the report viewer along with a date-range header.
    /// </summary>
    private void bindReport()
    {
        // The new table takes its columns from the typed dataset; the column names written below
        // must exist there.
        DataTable dt = new DataSetVanBanDen().Tables[0];

        string searchS = null;
        if (txtTrichYeu.Text != null && txtTrichYeu.Text.Length > 0)
        {
            searchS = txtTrichYeu.Text;
        }
        // Group names are mapped to role keys; only "vanthu" and "lanhdao" affect this report, and
        // two different group names both map to "truongphong".
        List<Group> myGroups = new clsSession().getGroupsByUserName(Page.User.Identity.Name);
        List<string> roles = new List<string>();
        foreach (Group role in myGroups)
        {
            switch (role.Name)
            {
                case "Chuyên viên":
                    roles.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    roles.Add("donvi");
                    break;
                case "Văn thư":
                    roles.Add("vanthu");
                    break;
                case "Tổng hợp":
                    roles.Add("tonghop");
                    break;
                case "CVP":
                    roles.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    roles.Add("lanhdao");
                    break;
                case "Phó trưởng phòng":
                    roles.Add("truongphong");
                    break;
                case "LDP":
                    roles.Add("truongphong");
                    break;
            }
        }
        bool viewALl = false;
        // Either role lifts the per-user restriction in the query; every other user sees only
        // documents they created or appear in as a handler.
        if (roles.Where(o => o == "vanthu" || o == "lanhdao").Count() > 0)
        {
            viewALl = true;
        }
        int Year;
        string SoVBDen;
        int loaivb;
        string SoVanBanGoc;
        string NoiGui;
        int panloaiVB;
        string PheDuyet;
        int TrangThai;
        string PhongXuLyLienHe;
        var filterExport = new clsExportFilterVBDen();
        var listPersionCode = db.DanhBas.Select(danhba => new
        {
            MaDanhBa = danhba.MaDanhBa,
            PhongBan = danhba.PhongBan
        });
        // The "Tất cả" item gives year 0, which the query treats as no year filter; any other item
        // text must parse as an integer year.
        if (((RadComboBoxItem)rcbYear.SelectedItem).Text == "Tất cả")
        {
            Year = 0;
        }
        else
        {
            Year = Convert.ToInt32(((RadComboBoxItem)rcbYear.SelectedItem).Text);
        }
        filterExport.Year = Year;
        ////
        SoVBDen = "0";
        // "0" is the no-filter sentinel for this field, so typing exactly 0 also turns the filter
        // off; other text is matched as a substring.
        if (txtSoVanBanDen.Text != null && txtSoVanBanDen.Text != "")
        {
            try
            {
                SoVBDen = txtSoVanBanDen.Text;
            }
            catch (Exception)
            {
                txtSoVanBanDen.Text = "";
            }
        }
        filterExport.SoVBDen = SoVBDen;
        ////
        loaivb = 0;
        // Combo values are record Ids, with "0" reserved for the inserted placeholder item.
        if (rcbLoaiVanBan.SelectedValue != null && rcbLoaiVanBan.SelectedValue != "0")
        {
            filterExport.LoaiVB = loaivb = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        }
        ////
        SoVanBanGoc = "";
        if (txtSoVanBanGoc.Text != null && txtSoVanBanGoc.Text != "")
        {
            filterExport.SoVanBanGoc = txtSoVanBanGoc.Text;
            SoVanBanGoc = txtSoVanBanGoc.Text;
        }
        ////
        NoiGui = "";
        // The autocomplete's typed text is used, not the selected Id, and is matched as a
        // substring of NoiGui.
        if (racNoiGui.Text != null && racNoiGui.Text.Length > 0)
        {
            filterExport.NoiBanHanh = racNoiGui.Text;
            NoiGui = racNoiGui.Text;
        }
        ////
        panloaiVB = 0;
        if (rcbPhanLoai.SelectedValue != null && rcbPhanLoai.SelectedValue != "0")
        {
            filterExport.PhanLoai = panloaiVB = Convert.ToInt32(rcbPhanLoai.SelectedValue);
        }
        ////
        if (((RadComboBoxItem)rcbYear.SelectedItem).Text == "Tất cả")
        {
            Year = 0;
        }
        else
        {
            Year = Convert.ToInt32(((RadComboBoxItem)rcbYear.SelectedItem).Text);
        }
        filterExport.Year = Year;
        ////
        PheDuyet = "";
        // The leader's MaDanhBa is substring-matched against NguoiPhuTrach.
        if (rcbNguoiPheDuyet.SelectedValue != null && rcbNguoiPheDuyet.SelectedValue != "0")
        {
            filterExport.NguoiPheDuyet = rcbNguoiPheDuyet.SelectedValue;
            PheDuyet = rcbNguoiPheDuyet.SelectedValue;
        }
        ////
        if (rdpTuNgay.SelectedDate != null)
        {
            filterExport.TuNgay = rdpTuNgay.SelectedDate;
        }
        if (rdpDenNgay.SelectedDate != null)
        {
            filterExport.DenNgay = rdpDenNgay.SelectedDate;
        }
        ////
        TrangThai = 0;
        // Status value 0 means all statuses; otherwise the selected value must parse as a 16-bit
        // integer.
        if (rcbThongKeTheo.SelectedValue != null && rcbThongKeTheo.SelectedValue != "0")
        {
            TrangThai = filterExport.TrangThai = Convert.ToInt16(rcbThongKeTheo.SelectedValue);
        }
        PhongXuLyLienHe = null;
        if (rcbPhongXuLy.SelectedValue != null && rcbPhongXuLy.SelectedValue != "0")
        {
            // The department combo carries the department name as its value; vbd.PhongXuLy holds
            // the chair's department name.
            filterExport.PhongXuLy = PhongXuLyLienHe = rcbPhongXuLy.SelectedValue;
        }
// Every filter clause has the form "unset sentinel || condition", so an unset filter contributes
// true and the whole predicate is translated into one SQL query. The access clause looks for the
// user name in four ';'-terminated lists, either at the start or after a ';'. For user "u2" the
// list "u1;u2;" matches through ";u2;", while "xu2;" does not. Because SoVanBanDen is text,
// sorting is textual, so "10" comes before "9".
var query =
    from vbd in db.VanBanDen_nqts
    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
    where
        (filterExport.Year == 0 || vbd.Nam == filterExport.Year)
        && (loaivb == 0 || vbd.LoaiVanBanId == loaivb)
        && (SoVBDen == "0" || vbd.SoVanBanDen.Contains(SoVBDen))
        && (SoVanBanGoc == "" || vbd.SoGhiSo.Contains(SoVanBanGoc))
        && (NoiGui == "" || vbd.NoiGui.Contains(NoiGui))
        && (panloaiVB == 0 || vbd.TheLoaiId == panloaiVB)
        && (PheDuyet == "" || vbd.NguoiPhuTrach.Contains(PheDuyet))
        && (TrangThai == 0 || vbd.TrangThai == TrangThai)
        && (filterExport.IsDang == -1 || (filterExport.IsDang == 1 && vbd.IsDang.Value == true) || (filterExport.IsDang == 0 && (vbd.IsDang == null || vbd.IsDang.Value == false)))
        && ((PhongXuLyLienHe == null) || (vbd.PhongXuLy == PhongXuLyLienHe))
        && (!rdpTuNgay.SelectedDate.HasValue || vbd.NgayDen >= rdpTuNgay.SelectedDate)
        && (!rdpDenNgay.SelectedDate.HasValue || vbd.NgayDen <= rdpDenNgay.SelectedDate)
        && (searchS == null || (searchS != null && (vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS))))
       && (viewALl || vbd.NguoiTao == Page.User.Identity.Name // người tạo
            || vbd.DanhSachNguoiChuaXuLy.StartsWith(Page.User.Identity.Name + ";")
            || vbd.DanhSachNguoiChuaXuLy.Contains(";" + Page.User.Identity.Name + ";")
            || vbd.DanhSachNguoiDangXuLy.StartsWith(Page.User.Identity.Name + ";")
            || vbd.DanhSachNguoiDangXuLy.Contains(";" + Page.User.Identity.Name + ";")
            || vbd.DanhSachNguoiDaXuLy.StartsWith(Page.User.Identity.Name + ";")
            || vbd.DanhSachNguoiDaXuLy.Contains(";" + Page.User.Identity.Name + ";")
             || vbd.DanhSachNguoiKhongXuLy.StartsWith(Page.User.Identity.Name + ";")
             || vbd.DanhSachNguoiKhongXuLy.Contains(";" + Page.User.Identity.Name + ";")
           )

    orderby vbd.SoVanBanDen
    select new
    {
        // Some projected fields (VBDanhDau, NguoiChuTri, TrichYeuKhongDau, MaTheLoai) are not
        // copied into the report rows below.
        Id = vbd.Id,
        LoaiVBID = vbd.TheLoaiId,
        VBDanhDau = vbd.VanBanDanhDau,
        SoVanBanDen = vbd.SoVanBanDen,
        SoGhiSo = vbd.SoGhiSo,
        NoiGui = vbd.NoiGui,
        NgayNhan = vbd.NgayDen,
        NgayThang = vbd.NgayVanBan,
        NguoiKy = vbd.NguoiKy,
        HanXuLy = vbd.HanXuLy,
        TrangThai = vbd.TrangThai,
        NguoiChuTri = vbd.NguoiChuTri,
        TrichYeu = vbd.TrichYeu,
        TrichYeuKhongDau=vbd.TrichYeuKhongDau,
        LoaiVanBanID = vbd.LoaiVanBanId,
        PheDuyet = vbd.PheDuyet,
        Phong = vbd.PhongXuLy,
        MaTheLoai = tl.MaTheLoai,
    };
        List<clsVBDen> lstVBDen = new List<clsVBDen>();
        // Count() and the foreach each send the query to the database, so matching documents are
        // fetched in a second round trip.
        if (query != null && query.Count() > 0)
        {
            foreach (var item in query)
            {
                var vBden = new clsVBDen();
                vBden.Id = Convert.ToInt32(item.Id);
                vBden.TheLoaiID = item.LoaiVBID;
                vBden.SoVBDen = item.SoVanBanDen;
                vBden.SoVanBanGoc = item.SoGhiSo;
                vBden.NoiBanHanh = item.NoiGui;
                vBden.NgayNhan = item.NgayNhan;
                vBden.TrichYeu = item.TrichYeu;
                vBden.NguoiKy = item.NguoiKy;
                vBden.NgayBanHanh = item.NgayThang;
                vBden.HanXuLy = item.HanXuLy;
                vBden.TrangThai = item.TrangThai.ToString();
                vBden.PheDuyet = item.PheDuyet;
                vBden.Phong = item.Phong;
                vBden.LoaiVanBanID = item.LoaiVanBanID;
                lstVBDen.Add(vBden);
            }
            // STT numbers the rows from 1 in the query's sort order.
            int i = 1;
            foreach (clsVBDen obj in lstVBDen)
            {
                DataRow dtr = dt.NewRow();
                dtr["STT"] = i++.ToString();
                dtr["SoVB"] = obj.SoVanBanGoc;
                if (obj.NgayBanHanh.HasValue)
                {
                    dtr["NgayBanHanh"] = obj.NgayBanHanh.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    dtr["NgayBanHanh"] = "";
                }
                dtr["NguoiKy"] = obj.NguoiKy;
                dtr["TrichYeu"] = obj.TrichYeu;
                dtr["PhuTrach"] = obj.PheDuyet;
                dtr["DonViChuTri"] = obj.Phong;
                // Without a deadline, ThoiHan is left unset in the row, while a missing issue date
                // is written as an empty string.
                if (obj.HanXuLy.HasValue)
                {
                    dtr["ThoiHan"] = obj.HanXuLy.Value.ToString("dd/MM/yyyy");
                }
                dtr["KetQua"] = "";
                dt.Rows.Add(dtr);

            }
        }
        // Reset clears the previous rendering before the path and data source are set again. The
        // name "DataSet1" must match the dataset name declared in the RDLC file.
        rpvMain.Reset();
        rpvMain.LocalReport.ReportPath = "VBDen/rptTongHopVBden.rdlc";
        rpvMain.LocalReport.DataSources.Clear();
        ReportDataSource rds1 = new ReportDataSource();
        rds1.Name = "DataSet1";
        rds1.Value = dt;
        rpvMain.LocalReport.DataSources.Add(rds1);
        // Create list of parameters
        System.Collections.Generic.List<ReportParameter> paramList = new System.Collections.Generic.List<ReportParameter>();
        DateTime now = DateTime.Now;

        string tuNgay = "";
        string denNgay = "";
        // These strings only label the report header. With no start date, the label is "1/1/1990"
        // and the end label is today. When neither date is chosen but a year Y is, the labels
        // become 01/01/Y to 31/12/Y, computed as 1 January of Y+1 minus one day.
        if (filterExport.TuNgay.HasValue)
        {
            tuNgay = filterExport.TuNgay.Value.ToString("dd/MM/yyyy");
        }
        else
        {
            tuNgay = "1/1/1990";
        }
        if (filterExport.DenNgay.HasValue)
        {
            denNgay = filterExport.DenNgay.Value.ToString("dd/MM/yyyy");
        }
        else
        {
            denNgay = DateTime.Now.Date.ToString("dd/MM/yyyy");
        }
        if (!filterExport.TuNgay.HasValue)
        {
            if (!filterExport.DenNgay.HasValue)
            {
                if (filterExport.Year != 0)
                {
                    tuNgay = new DateTime(filterExport.Year, 1, 1).ToString("dd/MM/yyyy");
                    denNgay = new DateTime(filterExport.Year + 1, 1, 1).AddDays(-1).ToString("dd/MM/yyyy");
                }
            }
        }

        // The third argument marks the parameters as hidden, so the viewer shows no prompt for
        // them.
        paramList.Add(new ReportParameter("TuNgay", tuNgay, false));
        paramList.Add(new ReportParameter("DenNgay", denNgay, false));
        rpvMain.LocalReport.SetParameters(paramList);
        rpvMain.DataBind();
    }
}
