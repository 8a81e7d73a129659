/*
 * Shows a searchable, exportable grid of incoming documents, with the rows a user may see limited
 * by their role. On first load, Page_Load turns the user's group names into role keys and stores
 * them in Session under "Quyen" plus the ViewState "_PageID" value. loadData reads those keys to
 * fill the filter combos. Each grid bind runs RadGrid1_NeedDataSource, which reads every filter
 * control and builds one deferred LINQ to SQL query on the shared DataContext. Unless the user is
 * "vanthu" or "lanhdao", that query keeps only documents the user created or appears in. Two
 * static page methods feed the autocomplete boxes, and grid events toggle a per-user bookmark list
 * and record who viewed and read a document.
 */
using ExcelDataReader;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Xml;
using Telerik.Web.UI;
using VOfficeProject;

/// <summary>
/// The protected control fields match the page's server control IDs, so ASP.NET Web Forms assigns
/// them before Page_Load runs.
/// </summary>
public class VBDen_VBTongHop : System.Web.UI.Page
{
    /// <summary>
    /// Recreated on every request in Page_Load and shared by loadData, the grid handlers and every
    /// SubmitChanges call. The static web methods cannot reach it because they have no page
    /// instance, so they open their own.
    /// </summary>
    DataClassesDataContext db;

    protected RadCodeBlock RadCodeBlock2;
    protected RadWindowManager RadWindowManager1;
    protected RadWindow LuuTruCaNhanDialog;
    protected RadWindow DetailDialog;
    protected RadWindow KetXuatDialog;
    protected RadWindow SinhNhatWinDialog;
    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel LoadingPanel1;
    protected RadComboBox rcbYear;
    protected RadDatePicker rdpTuNgay;
    protected RadDatePicker rdpDenNgay;
    protected System.Web.UI.WebControls.TextBox txtSoVanBanDen;
    protected System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
    protected RadComboBox rcbThongKeTheo;
    protected RadComboBox rcbNguoiPheDuyet;
    protected RadComboBox rcbPhongBan;
    protected System.Web.UI.WebControls.CheckBox cbCheckAllCDVNC;
    protected RadListBox rlbUserByPhong;
    protected RadComboBox rcbLoaiVanBan;
    protected RadComboBox rcbPhanLoai;
    protected RadAutoCompleteBox racNoiGui;
    protected System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected RadComboBox rcbIsDang;
    protected RadAutoCompleteBox racNguoiXuLyChinh;
    protected System.Web.UI.WebControls.HiddenField hidNguoiXuLyChinh;
    protected System.Web.UI.WebControls.LinkButton btnSearch;
    protected System.Web.UI.WebControls.HyperLink hlChoYKien;
    protected System.Web.UI.WebControls.LinkButton btnLamLai;
    protected RadGrid RadGrid1;

    /// <summary>
    /// Runs on every request and always creates the DataContext first. Role setup, filling the
    /// combos and the optional detail popup happen only on the first GET, not on postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            //Kiểm tra người dùng thuộc nhóm nào
            clsSession clsSession = new clsSession();
            // Each group name maps to one role key and unknown groups are ignored. "Phó trưởng
            // phòng" and "LDP" both give "truongphong". A key can appear twice, which does no harm
            // because every later check uses Count or Any.
            List<Group> listGroup = clsSession.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lstQuyen = new List<string>();
            foreach (Group group in listGroup)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        lstQuyen.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lstQuyen.Add("donvi");
                        break;
                    case "Văn thư":
                        lstQuyen.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lstQuyen.Add("tonghop");
                        break;
                    case "CVP":
                        lstQuyen.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lstQuyen.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        lstQuyen.Add("truongphong");
                        break;
                    case "Quản trị":
                        lstQuyen.Add("quantri");
                        break;

                    default:
                        break;
                }
            }
            // Stored in Session so that postbacks, mainly RadGrid1_NeedDataSource, can read the
            // roles without querying groups again. loadData reads this entry on the next line, so
            // it must be set first.
            Session["Quyen" + ViewState["_PageID"]] = lstQuyen;

            // Must run after the Session entry above, because it casts that entry to a list and
            // counts roles in it.
            loadData();
            //Nếu có Id chuyển từ trang Email-->Hiển thị chi tiết VB
            if (Request.QueryString["Id"] != null)
            {
                // Convert.ToInt64 throws on a non-numeric Id. Because the value is parsed to a
                // long, only digits reach the script below.
                long Id = Convert.ToInt64(Request.QueryString["Id"]);
                // The doubled braces are escapes in the interpolated string, so the client
                // receives plain JavaScript that calls showvb with the numeric Id once the client
                // framework has loaded.
                var ajaxScript = $@"
                    Sys.Application.add_load(function () {{
                        showvb({Id});
                    }});
                ";
                // The fixed key "OpenDetailDialog" means a second registration under the same key
                // on one request adds no second script.
                System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "OpenDetailDialog", ajaxScript, true);
            }
        }
    }

    /// <summary>
    /// Fills every filter combo. The department combo stays disabled unless the user has a role
    /// that grants a department list.
    /// </summary>
    private void loadData()
    {
        rcbPhongBan.Enabled = false;
        List<string> lstQuyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
        // "lanhdao" or "vanthu": all departments with TrangThai true, ordered by ThuTu, each
        // valued by its Id. This branch wins when a user also has "truongphong".
        if (lstQuyen.Count(o => o == "lanhdao" || o == "vanthu") > 0)
        {
            rcbPhongBan.Enabled = true;
            rcbPhongBan.DataSource = db.DM_PhongBans.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            rcbPhongBan.DataTextField = "TenPhongBan";
            rcbPhongBan.DataValueField = "Id";
            rcbPhongBan.DataBind();
        }
        else if(lstQuyen.Count(o=>o=="truongphong") > 0)
        {
            rcbPhongBan.Enabled = true;
            var thongtinUser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            string PhongBan = thongtinUser.PhongBan;
            if (PhongBan != null)
            {
                if (PhongBan.Contains(";"))
                {
                    // PhongBan holds "id#name;" segments. "3#A;5#B;" gives items "A" and "B", each
                    // valued with its name. Text is only read when the field contains ";".
                    foreach (string phong in PhongBan.Split(';'))
                    {
                        if (phong.Contains("#"))
                        {
                            string tenPhong = phong.Split('#')[1];
                            rcbPhongBan.Items.Insert(rcbPhongBan.Items.Count, new RadComboBoxItem(tenPhong, tenPhong));
                        }
                    }

                }
            }
        }
        // Inserted at index 0 in every branch, with value "0". RadGrid1_NeedDataSource treats
        // value "0" as no department, and rcbPhongBan_SelectedIndexChanged checks for this item's
        // text.
        rcbPhongBan.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));

        // Only types whose KieuLoaiVBValue equals that fixed string are offered. The placeholder
        // "0" means no type filter in RadGrid1_NeedDataSource.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataBind();
        rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));

        // Active categories ordered by ThuTu. Their Id is matched against TheLoaiId when the grid
        // filters by category.
        rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        rcbPhanLoai.DataValueField = "Id";
        rcbPhanLoai.DataTextField = "TenTheLoai";
        rcbPhanLoai.DataBind();
        rcbPhanLoai.Items.Insert(0, new RadComboBoxItem("Chọn phânloại", "0"));

        List<clsUsers> lstClsUsers = new List<clsUsers>();
        // Approver choices are the DanhBas whose PhongBan contains that fixed "id#name;" segment,
        // in ThuTu order.
        var thongtinUsers = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        var db_ChucVu = db.DM_ChucVus;
        foreach (DanhBa userName in thongtinUsers)
        {
            clsUsers clsUser = new clsUsers();
            clsUser.UserName = userName.MaDanhBa;
            clsUser.TenTaiKhoan = userName.HoVaTen;
            // ChucVu starts as "-", and each "id#..." segment appends the matching MaChucVu plus a
            // comma. For "2#x;5#y;" with codes A and B this gives "-A,B,", and the Substring drops
            // the last comma to leave "-A,B". A person with no positions keeps just "-", which the
            // Substring turns into "", so the name is shown alone.
            string ChucVu = "-";
            foreach (string maCV in userName.ChucVu.Split(';'))
            {
                if (maCV != null & maCV != "")
                {
                    var mChuVu = maCV.Split('#');
                    // The Id is parsed from the part before '#', and FirstOrDefault on the table
                    // sends one query to the database for each position.
                    ChucVu += db_ChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }

            ChucVu = ChucVu.Substring(0, ChucVu.Length - 1);
            // The display text becomes the name followed directly by the codes, for example
            // "Name-A,B".
            clsUser.TenTaiKhoan += ChucVu;
            lstClsUsers.Add(clsUser);
        }

        // Ordered by display text descending. The value is MaDanhBa, which RadGrid1_NeedDataSource
        // matches as a substring of NguoiPhuTrach.
        rcbNguoiPheDuyet.DataSource = lstClsUsers.OrderByDescending(o => o.TenTaiKhoan);
        rcbNguoiPheDuyet.DataValueField = "UserName";
        rcbNguoiPheDuyet.DataTextField = "TenTaiKhoan";
        rcbNguoiPheDuyet.DataBind();
        rcbNguoiPheDuyet.Items.Insert(0, new RadComboBoxItem("Chọn người chỉ đạo", "0"));

        //Year
        XuLy.bindYear(rcbYear);
    }

    /// <summary>
    /// Rebind makes the grid raise NeedDataSource, which rereads every filter control, so nothing
    /// else is needed here.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    /// <summary>
    /// Choosing a real department shows a checklist of its people and the "check all" box. Choosing
    /// the placeholder hides both, and RadGrid1_NeedDataSource then ignores any checked people.
    /// </summary>
    protected void rcbPhongBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbPhongBan.SelectedItem.Text != "Chọn phòng ban")
        {
            cbCheckAllCDVNC.Visible = true;
            rlbUserByPhong.Visible = true;
            rlbUserByPhong.DataSource = null;
            // People are matched by "#" + department name + ";" inside their PhongBan, the same
            // "id#name;" format that loadData splits. The query is deferred and runs at DataBind.
            var DanhBa = db.DanhBas.Where(o => o.PhongBan.Contains("#" + rcbPhongBan.SelectedItem.Text + ";"));

            if (DanhBa != null)
            {
                rlbUserByPhong.DataSource = DanhBa;
                rlbUserByPhong.DataTextField = "HoVaTen";
                rlbUserByPhong.DataValueField = "MaDanhBa";
            }
            rlbUserByPhong.DataBind();
        }
        else
        {
            rlbUserByPhong.Visible = false;
            cbCheckAllCDVNC.Visible = false;
        }
    }

    /// <summary>
    /// Checks every listed person, or unchecks the ones currently checked, so the next search
    /// filters by all or none of the department's people.
    /// </summary>
    protected void cbCheckAllCDVNC_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllCDVNC.Checked)
        {
            foreach (RadListBoxItem item in rlbUserByPhong.Items)
            {
                item.Checked = true;
            }

        }
        else
        {
            foreach (RadListBoxItem item in rlbUserByPhong.CheckedItems)
            {
                item.Checked = false;
            }
        }
    }

    /// <summary>
    /// Page method that the sender autocomplete calls. It returns up to ten sending bodies whose
    /// name contains the typed text, in no set order, each valued by its Id as a string. Empty text
    /// matches every name.
    /// </summary>
    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
    {
        List<AutoCompleteBoxItemData> items = new List<AutoCompleteBoxItemData>();
        AutoCompleteBoxData itemsMessage = new AutoCompleteBoxData();
        DataClassesDataContext db = new DataClassesDataContext();

        items = new List<AutoCompleteBoxItemData>();
        foreach (var o in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
        {
            AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
            item.Text = o.TenCoQuanDonVi;
            item.Value = o.Id.ToString();
            items.Add(item);
        }

        itemsMessage.Items = items.ToArray();
        return itemsMessage;
    }

    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static AutoCompleteBoxData GetNguoiXuLyChinh(RadAutoCompleteContext context)
    {
        List<AutoCompleteBoxItemData> items = new List<AutoCompleteBoxItemData>();
        AutoCompleteBoxData itemsMessage = new AutoCompleteBoxData();

        if (string.IsNullOrWhiteSpace(context.Text))
        {
            itemsMessage.Items = items.ToArray();
            return itemsMessage;
        }

        string search = context.Text.Trim();
        DataClassesDataContext db = new DataClassesDataContext();

        // All positions are loaded into memory once, so the lookups inside the loop below do not
        // query the database for each token.
        var dsChucVu = db.DM_ChucVus.ToList();

        var dsDanhBa = db.DanhBas
                    .Where(d => d.HoVaTen.Contains(search))
                    .OrderBy(d => d.HoVaTen)
                    .Take(20)
                    .ToList();

        foreach (var d in dsDanhBa)
        {
            string chucVuText = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(d.ChucVu))
                {
                    var tokens = d.ChucVu.Split(';');
                    foreach (var t in tokens)
                    {
                        if (string.IsNullOrWhiteSpace(t))
                            continue;
                        // ChucVu holds "id#...;" tokens. Only the part before '#' is used, and
                        // tokens whose Id does not parse or has no matching position are skipped.
                        // For "3#a;7#b;" with codes GD and PGD the result is "GD,PGD".
                        var parts = t.Split('#');
                        int idcv;
                        if (parts.Length >= 1 && int.TryParse(parts[0], out idcv))
                        {
                            var cv = dsChucVu.FirstOrDefault(o => o.Id == idcv);
                            if (cv != null)
                            {
                                if (string.IsNullOrEmpty(chucVuText))
                                    chucVuText = cv.MaChucVu;
                                else
                                    chucVuText += "," + cv.MaChucVu;
                            }
                        }
                    }
                }
            }
            catch { }

            var item = new AutoCompleteBoxItemData();
            // Produces "Name - GD,PGD", or just the name when no codes were found. The fallback
            // filter in RadGrid1_NeedDataSource splits on " - " to get back to the name.
            item.Text = d.HoVaTen + (string.IsNullOrEmpty(chucVuText) ? string.Empty : " - " + chucVuText);
            item.Value = d.MaDanhBa; //dùng MaDanhBa (username) làm value cho autocomplete
            items.Add(item);
        }

        itemsMessage.Items = items.ToArray();
        return itemsMessage;
    }

    /// <summary>
    /// Builds the grid source in this order: read filters, simple column filters, main handler
    /// filter, status, IsDang, department, dates, summary text, role visibility, checked people,
    /// then the join with categories. Each Where adds an AND condition to the deferred query.
    /// Nothing runs in the database until an Any call or the grid bind.
    /// </summary>
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Placeholder source. The early returns below replace it with an empty sequence, and the
        // normal path assigns the final query.
        RadGrid1.DataSource = string.Empty;

        bool isGrantedForView = false;
        List<string> lstQuyen = Session["Quyen" + ViewState["_PageID"]] as List<string>;
        // Only "vanthu" or "lanhdao" may see every document. If the Session entry is missing, for
        // example after the session expires, lstQuyen is null and the restricted view applies.
        if (lstQuyen != null && lstQuyen.Any(o => o == "vanthu" || o == "lanhdao"))
        {
            isGrantedForView = true;
        }

        clsExportFilterVBDen clsExportFilter = new clsExportFilterVBDen();
        string searchS = null;
        if (!string.IsNullOrWhiteSpace(txtTrichYeu.Text))
        {
            searchS = txtTrichYeu.Text.Trim();
        }
        // A value of 1 keeps flagged documents and 0 keeps unflagged or null ones. Any other value
        // adds no IsDang filter.
        clsExportFilter.IsDang = Convert.ToInt32(rcbIsDang.SelectedValue);

        // "0" is the marker for no number filter, so typing "0" into the number box also applies
        // no filter.
        string SoVBDen = "0";
        if (!string.IsNullOrWhiteSpace(txtSoVanBanDen.Text))
        {
            SoVBDen = txtSoVanBanDen.Text.Trim();
        }
        clsExportFilter.SoVBDen = SoVBDen;

        int loaivb = 0;
        if (!string.IsNullOrEmpty(rcbLoaiVanBan.SelectedValue) && rcbLoaiVanBan.SelectedValue != "0")
        {
            loaivb = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            clsExportFilter.LoaiVB = loaivb;
        }

        string SoVanBanGoc = "";
        if (!string.IsNullOrWhiteSpace(txtSoVanBanGoc.Text))
        {
            SoVanBanGoc = txtSoVanBanGoc.Text.Trim();
            clsExportFilter.SoVanBanGoc = SoVanBanGoc;
        }
        string NoiGui = "";
        if (!string.IsNullOrWhiteSpace(racNoiGui.Text))
        {
            NoiGui = racNoiGui.Text.Trim();
            clsExportFilter.NoiBanHanh = NoiGui;
        }
        int panloaiVB = 0;
        if (!string.IsNullOrEmpty(rcbPhanLoai.SelectedValue) && rcbPhanLoai.SelectedValue != "0")
        {
            panloaiVB = Convert.ToInt32(rcbPhanLoai.SelectedValue);
            clsExportFilter.PhanLoai = panloaiVB;
        }

        int year = 0;
        // A null selection or "Tất cả" leaves year at 0, which skips the Nam filter.
        if (rcbYear.SelectedItem != null && rcbYear.SelectedItem.Text != "Tất cả")
        {
            year = Convert.ToInt32(rcbYear.SelectedItem.Text);
        }
        clsExportFilter.Year = year;

        string PheDuyet = "";
        if (!string.IsNullOrEmpty(rcbNguoiPheDuyet.SelectedValue) && rcbNguoiPheDuyet.SelectedValue != "0")
        {
            PheDuyet = rcbNguoiPheDuyet.SelectedValue;
            clsExportFilter.NguoiPheDuyet = PheDuyet;
        }
        DateTime? startDate = null;
        DateTime? endDate = null;
        // Both dates are cut to midnight here. The end date is widened to a whole day later, when
        // the date filter is built.
        if (rdpTuNgay.SelectedDate.HasValue)
        {
            startDate = rdpTuNgay.SelectedDate.Value.Date;
            clsExportFilter.TuNgay = startDate;
        }
        if (rdpDenNgay.SelectedDate.HasValue)
        {
            endDate = rdpDenNgay.SelectedDate.Value.Date; // không .AddDays(1)
            clsExportFilter.DenNgay = endDate;
        }

        int TrangThai = 0;
        if (!string.IsNullOrEmpty(rcbThongKeTheo.SelectedValue) && rcbThongKeTheo.SelectedValue != "0")
        {
            TrangThai = Convert.ToInt32(rcbThongKeTheo.SelectedValue);
            clsExportFilter.TrangThai = TrangThai;
        }

        string PhongXuLyLienHe = null;
        if (!string.IsNullOrEmpty(rcbPhongBan.SelectedValue) && rcbPhongBan.SelectedValue != "0")
        {
            // Matches on item text rather than value because "truongphong" items are valued by
            // name while the others are valued by Id. The text is compared for equality with
            // PhongXuLy.
            PhongXuLyLienHe = rcbPhongBan.SelectedItem.Text;
            clsExportFilter.PhongXuLy = PhongXuLyLienHe;
        }

        // Every filter below composes onto this IQueryable, so each one narrows the same query.
        IQueryable<VanBanDen_garlero> vanBanDens = db.VanBanDen_nqts;
        if (year > 0)
            vanBanDens = vanBanDens.Where(x => x.Nam == year);

        if (loaivb > 0)
            vanBanDens = vanBanDens.Where(x => x.LoaiVanBanId == loaivb);

        if (SoVBDen != "0")
            vanBanDens = vanBanDens.Where(x => x.SoVanBanDen.Contains(SoVBDen));

        if (!string.IsNullOrEmpty(SoVanBanGoc))
            vanBanDens = vanBanDens.Where(x => x.SoGhiSo.Contains(SoVanBanGoc));

        if (!string.IsNullOrEmpty(NoiGui))
            vanBanDens = vanBanDens.Where(x => x.NoiGui.Contains(NoiGui));

        if (panloaiVB > 0)
            vanBanDens = vanBanDens.Where(x => x.TheLoaiId == panloaiVB);

        // Substring match of the chosen approver's MaDanhBa against NguoiPhuTrach.
        if (!string.IsNullOrEmpty(PheDuyet))
            vanBanDens = vanBanDens.Where(x => x.NguoiPhuTrach.Contains(PheDuyet));

        // Nếu filter theo người xử lý chính, chỉ lấy những văn bản mà người đó là người xử lý chính
        try
        {
            // Ưu tiên mã danh bạ từ hidden field (nếu chọn qua autocomplete value)
            string selectedMa = null;
            try
            {
                // The hidden field is read first. When it is empty, the typed text in
                // racNguoiXuLyChinh is used instead.
                selectedMa = hidNguoiXuLyChinh.Value;
            }
            catch { selectedMa = null; }

            if (!string.IsNullOrEmpty(selectedMa))
            {
                var tenTaiKhoanollbound = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == selectedMa);
                // An unknown code, or a person with a blank name below, gives an empty grid and
                // returns before the remaining filters and the Session update.
                if (tenTaiKhoanollbound == null)
                {
                    RadGrid1.DataSource = Enumerable.Empty<object>();
                    return;
                }

                // Lấy tên người dùng từ hồ sơ
                string namePart = tenTaiKhoanollbound.HoVaTen ?? string.Empty;

                if (string.IsNullOrWhiteSpace(namePart))
                {
                    // nếu không lấy được tên người dùng, trả về kết quả rỗng
                    RadGrid1.DataSource = Enumerable.Empty<object>();
                    return;
                }

                // Filter trên LuongXuLy: phải chứa tên người dùng và phải có đánh dấu Xử lý chính
                vanBanDens = vanBanDens.Where(x => x.LuongXuLy != null && x.LuongXuLy.Contains(namePart) && x.LuongXuLy.Contains("(Xử lý chính)"));

                // If no items, return empty
                if (!vanBanDens.Any())
                {
                    RadGrid1.DataSource = Enumerable.Empty<object>();
                    return;
                }
            }
            else
            {
                // Fallback: match by text entered in the autocomplete
                string tenTaiKhoanollbound = null;
                try
                {
                    if (!string.IsNullOrEmpty(racNguoiXuLyChinh.Text))
                        tenTaiKhoanollbound = racNguoiXuLyChinh.Text.Trim();
                }
                catch { }

                if (!string.IsNullOrEmpty(tenTaiKhoanollbound))
                {
                    string namePart = tenTaiKhoanollbound;
                    if (namePart.Contains(" - "))
                    {
                        // Turns an autocomplete label such as "Name - GD,PGD" back into "Name"
                        // before matching it against LuongXuLy.
                        namePart = namePart.Split(new string[] { " - " }, StringSplitOptions.None)[0].Trim();
                    }

                    // Lọc văn bản bằng LuongXuLy theo tên và có đánh dấu Xử lý chính
                    vanBanDens = vanBanDens.Where(x => x.LuongXuLy != null && x.LuongXuLy.Contains(namePart) && x.LuongXuLy.Contains("(Xử lý chính)"));
                    if (!vanBanDens.Any())
                    {
                        RadGrid1.DataSource = Enumerable.Empty<object>();
                        return;
                    }
                }
            }
        }
        catch { }

        if (TrangThai > 0)
        {
            vanBanDens = vanBanDens.Where(x => x.TrangThai == TrangThai);
        }

        if (clsExportFilter.IsDang == 1)
        {
            vanBanDens = vanBanDens.Where(x => x.IsDang == true);
        }
        else if (clsExportFilter.IsDang == 0)
        {
            // Documents whose IsDang is null count as unflagged.
            vanBanDens = vanBanDens.Where(x => x.IsDang == false || x.IsDang == null);
        }

        if (!string.IsNullOrEmpty(PhongXuLyLienHe))
            vanBanDens = vanBanDens.Where(x => x.PhongXuLy == PhongXuLyLienHe);

        //Tu ngay - den ngay
        if (startDate.HasValue)
        {
            var start = startDate.Value;
            // The start bound is inclusive, and documents with no NgayDen are excluded.
            vanBanDens = vanBanDens.Where(x => x.NgayDen.HasValue && x.NgayDen.Value >= start);
        }

        if (endDate.HasValue)
        {
            // Moving one day past the end date and using "<" keeps the whole end day. An end date
            // of 10 March gives NgayDen < 11 March 00:00, so 10 March 23:59 is included.
            var endExclusive = endDate.Value.Date.AddDays(1);
            vanBanDens = vanBanDens.Where(x => x.NgayDen.HasValue && x.NgayDen.Value < endExclusive);
        }

        //Trich yeu
        if (!string.IsNullOrEmpty(searchS))
        {
            // The summary text matches either the original summary or the TrichYeuKhongDau column.
            vanBanDens = vanBanDens.Where(x => x.TrichYeu.Contains(searchS) || x.TrichYeuKhongDau.Contains(searchS));
        }

        if (!isGrantedForView)
        {
            var userName = User.Identity.Name;

            // The person lists are ";"-terminated, as in "ab;b;". StartsWith(user + ";") catches
            // the first entry and Contains(";user;") catches later ones, so user "b" matches that
            // list and user "a" does not.
            string userSearch = ";" + userName + ";";

            // Restricted users see a document they created or one where they appear in any of the
            // four processing lists.
            vanBanDens = vanBanDens.Where(x => x.NguoiTao == userName
                || (x.DanhSachNguoiChuaXuLy != null && (x.DanhSachNguoiChuaXuLy.StartsWith(userName + ";") || x.DanhSachNguoiChuaXuLy.Contains(userSearch)))
                || (x.DanhSachNguoiDangXuLy != null && (x.DanhSachNguoiDangXuLy.StartsWith(userName + ";") || x.DanhSachNguoiDangXuLy.Contains(userSearch)))
                || (x.DanhSachNguoiDaXuLy != null && (x.DanhSachNguoiDaXuLy.StartsWith(userName + ";") || x.DanhSachNguoiDaXuLy.Contains(userSearch)))
                || (x.DanhSachNguoiKhongXuLy != null && (x.DanhSachNguoiKhongXuLy.StartsWith(userName + ";") || x.DanhSachNguoiKhongXuLy.Contains(userSearch)))
            );
        }
        // The checked-people filter applies only when a real department is chosen and at least one
        // person with a non-empty value is checked.
        if (rcbPhongBan.SelectedItem != null)
        {
            if (rcbPhongBan.SelectedItem.Text != "Chọn phòng ban")
            {
                if (rlbUserByPhong.CheckedItems.Count > 0)
                {
                    List<string> selectedUsers = rlbUserByPhong.CheckedItems
                    .Select(x => x.Value)
                    .Where(x => !string.IsNullOrEmpty(x))
                    .ToList();

                    if (selectedUsers.Count > 0)
                    {
                        // Chaining Where calls would AND the people together. This tree joins them
                        // with OrElse instead, so a document matching any checked person passes,
                        // and LINQ to SQL can still translate it. With users u1 and u2 the test is
                        // (u1 in any list) OR (u2 in any list).
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(VanBanDen_garlero), "x");
                        System.Linq.Expressions.Expression combinedExpression = null;

                        foreach (var userName in selectedUsers)
                        {
                            var prefix = userName + ";";
                            var pattern = ";" + userName + ";";

                            // DanhSachNguoiChuaXuLy
                            var propChua = System.Linq.Expressions.Expression.Property(param, "DanhSachNguoiChuaXuLy");
                            // Each of the four columns gets the same test as the role check above:
                            // not null, and then either StartsWith the prefix or Contains the
                            // pattern.
                            var notNullChua = System.Linq.Expressions.Expression.NotEqual(
                                propChua,
                                System.Linq.Expressions.Expression.Constant(null, typeof(string))
                            );
                            var startsWithCall1 = System.Linq.Expressions.Expression.Call(
                                propChua,
                                typeof(string).GetMethod("StartsWith", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(prefix)
                            );
                            var containsCall1 = System.Linq.Expressions.Expression.Call(
                                propChua,
                                typeof(string).GetMethod("Contains", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(pattern)
                            );
                            var exprChua = System.Linq.Expressions.Expression.AndAlso(
                                notNullChua,
                                System.Linq.Expressions.Expression.OrElse(startsWithCall1, containsCall1)
                            );

                            // DanhSachNguoiDangXuLy
                            var propDang = System.Linq.Expressions.Expression.Property(param, "DanhSachNguoiDangXuLy");
                            var notNullDang = System.Linq.Expressions.Expression.NotEqual(
                                propDang,
                                System.Linq.Expressions.Expression.Constant(null, typeof(string))
                            );
                            var startsWithCall2 = System.Linq.Expressions.Expression.Call(
                                propDang,
                                typeof(string).GetMethod("StartsWith", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(prefix)
                            );
                            var containsCall2 = System.Linq.Expressions.Expression.Call(
                                propDang,
                                typeof(string).GetMethod("Contains", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(pattern)
                            );
                            var exprDang = System.Linq.Expressions.Expression.AndAlso(
                                notNullDang,
                                System.Linq.Expressions.Expression.OrElse(startsWithCall2, containsCall2)
                            );

                            // DanhSachNguoiDaXuLy
                            var propDa = System.Linq.Expressions.Expression.Property(param, "DanhSachNguoiDaXuLy");
                            var notNullDa = System.Linq.Expressions.Expression.NotEqual(
                                propDa,
                                System.Linq.Expressions.Expression.Constant(null, typeof(string))
                            );
                            var startsWithCall3 = System.Linq.Expressions.Expression.Call(
                                propDa,
                                typeof(string).GetMethod("StartsWith", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(prefix)
                            );
                            var containsCall3 = System.Linq.Expressions.Expression.Call(
                                propDa,
                                typeof(string).GetMethod("Contains", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(pattern)
                            );
                            var exprDa = System.Linq.Expressions.Expression.AndAlso(
                                notNullDa,
                                System.Linq.Expressions.Expression.OrElse(startsWithCall3, containsCall3)
                            );

                            // DanhSachNguoiKhongXuLy
                            var propKhong = System.Linq.Expressions.Expression.Property(param, "DanhSachNguoiKhongXuLy");
                            var notNullKhong = System.Linq.Expressions.Expression.NotEqual(
                                propKhong,
                                System.Linq.Expressions.Expression.Constant(null, typeof(string))
                            );
                            var startsWithCall4 = System.Linq.Expressions.Expression.Call(
                                propKhong,
                                typeof(string).GetMethod("StartsWith", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(prefix)
                            );
                            var containsCall4 = System.Linq.Expressions.Expression.Call(
                                propKhong,
                                typeof(string).GetMethod("Contains", new[] { typeof(string) }),
                                System.Linq.Expressions.Expression.Constant(pattern)
                            );
                            var exprKhong = System.Linq.Expressions.Expression.AndAlso(
                                notNullKhong,
                                System.Linq.Expressions.Expression.OrElse(startsWithCall4, containsCall4)
                            );

                            // OR tất cả các bộ lọc cho từng user
                            var userExpr = System.Linq.Expressions.Expression.OrElse(
                                exprChua,
                                System.Linq.Expressions.Expression.OrElse(
                                    exprDang,
                                    System.Linq.Expressions.Expression.OrElse(exprDa, exprKhong)
                                )
                            );

                            // Gắn vào biểu thức tổng (OR giữa các user)
                            combinedExpression = combinedExpression == null
                                ? userExpr
                                : System.Linq.Expressions.Expression.OrElse(combinedExpression, userExpr);
                        }

                        if (combinedExpression != null)
                        {
                            // The finished lambda is passed to Where, so it is ANDed with every
                            // filter applied earlier.
                            var lambda = System.Linq.Expressions.Expression.Lambda<Func<VanBanDen_garlero, bool>>(combinedExpression, param);
                            vanBanDens = vanBanDens.Where(lambda);
                        }
                    }

                }
            }
        }

        // The inner join drops documents whose TheLoaiId matches no category. Rows come highest Id
        // first and are projected to the columns the grid uses, plus the category's MaTheLoai.
        var vanBanDens2 = vanBanDens.Join(
                 db.DM_TheLoais,
                 vbd => vbd.TheLoaiId,
                 tl => tl.Id,
                 (vbd, tl) => new { vbd, tl })
             .OrderByDescending(h => h.vbd.Id) // Sắp xếp 
             .Select(h => new
             {
                 h.vbd.Id,
                 h.vbd.TheLoaiId,
                 h.vbd.VanBanDanhDau,
                 h.vbd.SoVanBanDen,
                 h.vbd.SoGhiSo,
                 h.vbd.NoiGui,
                 h.vbd.NgayDen,
                 h.vbd.NgayVanBan,
                 h.vbd.HanXuLy,
                 h.vbd.TrangThai,
                 h.vbd.NguoiChuTri,
                 h.vbd.TrichYeu,
                 h.vbd.TrichYeuKhongDau,
                 h.vbd.LoaiVanBanId,
                 h.vbd.PheDuyet,
                 h.vbd.DanhSachNguoiChuaXuLy,
                 h.vbd.DanhSachNguoiDangXuLy,
                 h.vbd.DanhSachNguoiDaXuLy,
                 h.vbd.DanhSachNguoiKhongXuLy,
                 h.vbd.IsDang,
                 h.tl.MaTheLoai
             });

        // Stored only when the query gets this far, so the early empty-grid returns leave the
        // previous filter object in Session.
        Session["clsExportFilterVBDen"] = clsExportFilter;
        RadGrid1.DataSource = vanBanDens2;
    }

    /// <summary>
    /// Called just before ExportToExcel. IgnorePaging exports every matching row, not only the
    /// current page.
    /// </summary>
    public void ConfigureExport()
    {
        RadGrid1.ExportSettings.ExportOnlyData = true;
        RadGrid1.ExportSettings.OpenInNewWindow = true;
        RadGrid1.ExportSettings.FileName = "ThongKe_VanBan";
        RadGrid1.ExportSettings.IgnorePaging = true;
    }

    /// <summary>
    /// The client posts an argument string. "Rebind" clears sorting and grouping and then rebinds.
    /// "RebindAndNavigate" also moves to the last page, using the PageCount from the previous
    /// binding. Any other argument does nothing.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {

        if (e.Argument == "Rebind")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Only acts when a grid row is selected. It loads that document's YKienXuLy XML and turns each
    /// /DocumentElement/DSYKienXuLy node into a clsYKienXuLy. Body and ATT become HTML table rows
    /// only when their elements are not empty.
    /// </summary>
    protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {
            // Initialize var
            int Id = Convert.ToInt32(((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id")));

            VanBanDen_garlero vBDenObj = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument xd = new XmlDocument();
            // LoadXml throws if YKienXuLy is null or is not well-formed XML.
            xd.LoadXml(vBDenObj.YKienXuLy);
            var xnList = xd.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> lstYKienXuLy = new List<clsYKienXuLy>();
            foreach (XmlNode item in xnList)
            {
                clsYKienXuLy YKXL = new clsYKienXuLy();
                YKXL.STT = item["STT"].InnerText;
                YKXL.Id = item["ID"].InnerText;
                YKXL.User = item["User"].InnerText;
                YKXL.UserName = item["UserName"].InnerText;
                YKXL.Time = Convert.ToDateTime(item["Time"].InnerText);
                YKXL.Title = item["Title"].InnerText;
                if (!item["Body"].IsEmpty)
                {
                    YKXL.Body = "  <tr> <td>Nội dung: </td><td>" + item["Body"].InnerText + " </td> </tr>";
                }
                if (!item["ATT"].IsEmpty)
                {
                    YKXL.ATT = "  <tr> <td>Tệp đính kèm: </td><td>" + item["ATT"].InnerText + " </td> </tr>";
                }
                lstYKienXuLy.Add(YKXL);
            }
        }
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
    }

    /// <summary>
    /// "Farvorite" toggles the current user in the ";"-terminated VanBanDanhDau list and then saves
    /// and rebinds.
    /// </summary>
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(((GridDataItem)e.Item).GetDataKeyValue("Id"));

            var IdVanBanDen = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // The leading ";" lets the first entry match too. For "a;b;" and user b, ";a;b;"
            // contains ";b;", so the replace gives ";a;" and Substring(1) gives "a;".
            if (IdVanBanDen.VanBanDanhDau != null && (";" + IdVanBanDen.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                IdVanBanDen.VanBanDanhDau = (";" + IdVanBanDen.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (IdVanBanDen.VanBanDanhDau != null)
            {
                // User c is appended to "a;b;" to make "a;b;c;". A null list starts as "c;".
                IdVanBanDen.VanBanDanhDau = IdVanBanDen.VanBanDanhDau + User.Identity.Name + ";";
            }
            else
            {
                IdVanBanDen.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();

            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Same behaviour as btnSearch_Click: it only rebinds, which makes the grid reread the filters.
    /// </summary>
    protected void btnSearch_Click1(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    /// <summary>
    /// Hides the category, command, detail and bookmark columns by UniqueName, then applies the
    /// export settings and starts the Excel export.
    /// </summary>
    protected void btnXuatExcel_Click(object sender, EventArgs e)
    {
        RadGrid1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        foreach (GridColumn column in RadGrid1.MasterTableView.RenderColumns)
        {
            if (column.UniqueName == "TheLoai" || column.UniqueName == "command2" || column.UniqueName == "ct" || column.UniqueName == "Farvorite")
            {
                column.Visible = false;
            }
        }
        ConfigureExport();
        RadGrid1.MasterTableView.ExportToExcel();
    }

    protected void RadGrid1_GridExporting(object source, GridExportingArgs e)
    {
        if (e.ExportType == ExportType.Excel)
        {
            string customCss = "<style> body { border:solid 0.1pt #CCCCCC; }</style>";
            // Inserts a border style just before the closing head tag of the Excel output.
            e.ExportOutput = e.ExportOutput.Replace("</head>", customCss + "</head>");
        }
    }

    protected void btnLamLai_Click(object sender, EventArgs e)
    {
        // A fresh GET runs the first-load path of Page_Load again, so every filter control returns
        // to its initial state.
        Response.Redirect("/VBDen/VBTongHop.aspx");
    }

    /// <summary>
    /// Records that the current user has viewed the selected document and marks their steps in its
    /// processing flow as read. It then rebinds the grid and reselects the same row.
    /// </summary>
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        //Get Id
        int Id = Convert.ToInt32(((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id")));
        //Lấy văn bản
        var vanBanDen = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        if (vanBanDen != null)
        {
            bool isExisted = false;
            // Read marks are written only when DanhSachNguoiXem already has a value. The first
            // viewer of a document only gets added to the list below.
            if (vanBanDen.DanhSachNguoiXem != null)
            {
                isExisted = vanBanDen.DanhSachNguoiXem.Contains(Page.User.Identity.Name + ";");
                //Cap nhat thoi gian va xoa Tag mới
                var lst = XuLy.Convert_LuongXuLy_toList(vanBanDen.LuongXuLy);
                foreach (var item in lst)
                {
                    // Every flow node whose NodeID contains the username gets a read time, but
                    // only when DaDoc is null or shorter than 3 characters, so an existing read
                    // time is kept.
                    if (item.NodeID.Contains(Page.User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The edited node list is serialized back to LuongXuLy before SubmitChanges saves
                // it.
                vanBanDen.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lst);

                db.SubmitChanges();
            }

            if (isExisted == false)
            {
                // String concatenation treats a null list as empty, so the first viewer produces
                // "user;".
                vanBanDen.DanhSachNguoiXem = vanBanDen.DanhSachNguoiXem + Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }



        }

        // Store the index of selected item so that its selected state would be preserved after rebinding
        int rowIndex = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;

        //Rebind Grid
        RadGrid1.Rebind();

        RadGrid1.MasterTableView.Items[rowIndex].Selected = true;
    }
}
