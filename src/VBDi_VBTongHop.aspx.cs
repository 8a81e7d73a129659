/*
 * Fills the filter controls once on the first request. After that, RadGrid1 is rebuilt every time
 * the grid asks for data, from a LINQ query over db.VanBanDi_nqts joined with DM_LoaiVanBans, and
 * each filter applies only when it is set. Users outside two named groups see only rows tied to
 * their user name. Row actions save through the same per-request db context: one toggles the user
 * in a semicolon-terminated list, and selecting a row records the user as a viewer and stamps read
 * times before rebinding. Search, AJAX refresh and Excel export all work by adjusting grid state
 * and then calling Rebind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Telerik.Web.UI;
using Telerik.Web.UI.ExportInfrastructure;
using VOfficeProject;

public class VBDi_VBTongHop : System.Web.UI.Page
{
    /// <summary>
    /// Data context created fresh on every request in Page_Load; every handler below reads and
    /// saves through it, so it must exist before any grid event runs.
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
    protected RadComboBox rcbThongKeTheo;
    protected RadAutoCompleteBox racNguoiXuLyChinh;
    protected System.Web.UI.WebControls.HiddenField hidNguoiXuLyChinh;
    protected RadComboBox rcbLoaiVanBan;
    protected RadComboBox rcbPhongXuLy;
    protected System.Web.UI.WebControls.TextBox txtNguoiKy;
    protected System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
    protected System.Web.UI.WebControls.LinkButton btnSearch;
    protected System.Web.UI.WebControls.HyperLink hlChoYKien;
    protected System.Web.UI.WebControls.LinkButton btnLamLai;
    protected RadGrid RadGrid1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Pressing Enter in any filter box submits through btnSearch.
        this.Form.DefaultButton = this.btnSearch.UniqueID;
        db = new DataClassesDataContext();
        // Combos are filled only on the first request; on postbacks their items and selections
        // come back from view state, and rebinding them here would discard the user's choices.
        if (!IsPostBack)
        {
            loadData();
        }
    }

    private void loadData()
    {
        // Lists only types whose KieuLoaiVBValue equals this exact literal, in ThuTu order; the
        // inserted item with value 0 means no type filter, matching the loaiVB == 0 test in
        // RadGrid1_NeedDataSource.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataBind();
        rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));


        List<clsUsers> lstUsers = new List<clsUsers>();
        var users = from o in db.DanhBas where o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;") select o;
        var cvs = db.DM_ChucVus;
        foreach (var item in users)
        {
            clsUsers c = new clsUsers();
            c.UserName = item.MaDanhBa;
            c.TenTaiKhoan = item.HoVaTen;
            // Builds a suffix of position codes: ChucVu holds entries such as "3#...;5#...;", and
            // the number before '#' in each entry is looked up by Id in DM_ChucVus.
            string chucvu = "-";
            foreach (var cv in item.ChucVu.Split(';'))
            {
                // Skips the empty piece that follows the final ';'.
                if (cv != null && cv != "")
                {
                    string[] mChuVu = cv.Split('#');
                    chucvu += (cvs.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                }
            }
            // Drops the trailing comma, so "-A,B," becomes "-A,B"; with no positions the lone "-"
            // is removed, leaving an empty suffix.
            chucvu = chucvu.Substring(0, chucvu.Length - 1);
            c.TenTaiKhoan += chucvu;
            lstUsers.Add(c);
        }

        rcbPhongXuLy.DataSource = db.DM_PhongBans;
        rcbPhongXuLy.DataTextField = "TenPhongBan";
        // The department name, not its Id, is the item value because the grid filter matches it as
        // text inside DonViSoanThao; the placeholder value 0 is turned back into an empty filter.
        rcbPhongXuLy.DataValueField = "TenPhongBan";
        rcbPhongXuLy.DataBind();
        rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));

       
        XuLy.bindYear(rcbYear);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Goes back to the first page so a narrower result cannot leave the grid on a page that no
        // longer exists.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
       
    }

    /// <summary>
    /// Exports data only and all pages, opens the file in a new window, and uses a fixed file name;
    /// btnXuatExcel_Click calls this before exporting.
    /// </summary>
    public void ConfigureExport()
    {
        RadGrid1.ExportSettings.ExportOnlyData = true;
        RadGrid1.ExportSettings.OpenInNewWindow = true;
        RadGrid1.ExportSettings.FileName = "ThongKe_VanBan";
        RadGrid1.ExportSettings.IgnorePaging = true;
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Client scripts request a refresh with this AJAX argument; sorting and grouping are
        // cleared so the grid falls back to the query's newest-first order.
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
            // PageCount still holds the value from the previous binding, because Rebind has not
            // run yet, so this targets what was then the last page.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {

            // Reads the selected row's Id data key and parses its YKienXuLy XML. Each DSYKienXuLy
            // node must have STT, ID, User, UserName, Time, Title, Body and ATT children, and Body
            // and ATT are wrapped in table-row HTML only when they are not empty.
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            var x2 = new XmlDocument();
            x2.LoadXml(detail.YKienXuLy);
            var nodelist2 = x2.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> lstYKXL = new List<clsYKienXuLy>();
            foreach (XmlNode item2 in nodelist2)
            {
                clsYKienXuLy YKiXL = new clsYKienXuLy();
                YKiXL.STT = item2["STT"].InnerText;
                YKiXL.Id = item2["ID"].InnerText;
                YKiXL.User = item2["User"].InnerText;
                YKiXL.UserName = item2["UserName"].InnerText;
                YKiXL.Time = Convert.ToDateTime(item2["Time"].InnerText);
                YKiXL.Title = item2["Title"].InnerText;
                if (!item2["Body"].IsEmpty)
                {
                    YKiXL.Body = "  <tr> <td>Nội dung: </td><td>" + item2["Body"].InnerText + " </td> </tr>";
                }
                if (!item2["ATT"].IsEmpty)
                {
                    YKiXL.ATT = "  <tr> <td>Tệp đính kèm: </td><td>" + item2["ATT"].InnerText + " </td> </tr>";
                }
                lstYKXL.Add(YKiXL);
            }
        }
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Members of either named group see every row; anyone else sees only rows they created or
        // where their user name appears in one of the four handler lists.
        string u = User.Identity.Name;
        bool viewAll = new clsSession().getGroupsByUserName(u).Any(o => o.Name == "Văn thư" || o.Name == "Lãnh đạo");
        // Each filter has a sentinel meaning "not set": year 0 for no selection or the all item, 0
        // for state and type when the combo value is empty, an empty department when the
        // placeholder 0 is chosen, and empty text boxes.
        int year = rcbYear.SelectedItem == null || rcbYear.SelectedItem.Text == "Tất cả" ? 0 : Convert.ToInt32(rcbYear.SelectedItem.Text);
        int trangThai = Convert.ToInt32(rcbThongKeTheo.SelectedValue == "" ? "0" : rcbThongKeTheo.SelectedValue);
        int loaiVB = Convert.ToInt32(rcbLoaiVanBan.SelectedValue == "" ? "0" : rcbLoaiVanBan.SelectedValue);
        string phong = rcbPhongXuLy.SelectedValue == "0" ? "" : rcbPhongXuLy.SelectedValue;
        DateTime? tuNgay = rdpTuNgay.SelectedDate, denNgay = rdpDenNgay.SelectedDate;
        string so = txtSoVanBanDen.Text, nguoiKy = txtNguoiKy.Text, trichYeu = txtTrichYeu.Text, traLoi = txtTraLoiCongVan.Text, xuLyChinh = racNguoiXuLyChinh.Text;
        // Every clause has the form sentinel || condition, so filters that are not set drop out.
        // Handler lists are semicolon-terminated user names: StartsWith(u + ";") matches the first
        // entry and Contains(";" + u + ";") matches later ones. For u = "an", "binh;an;" matches
        // but "tran;" does not. Rows are ordered by NgayVanBan, newest first.
        RadGrid1.DataSource = from vbd in db.VanBanDi_nqts
                              join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                              where vbd.TrangThaiHienThi == 1 && (year == 0 || vbd.Nam == year)
                                  && (tuNgay == null || vbd.NgayVanBan >= tuNgay) && (denNgay == null || vbd.NgayVanBan <= denNgay)
                                  && (so == "" || vbd.SoVanBanDi.Contains(so) || vbd.SoGhiSo.Contains(so))
                                  && (trangThai == 0 || vbd.TrangThai == trangThai) && (loaiVB == 0 || vbd.LoaiVanBanId == loaiVB)
                                  && (phong == "" || vbd.DonViSoanThao.Contains(phong)) && (nguoiKy == "" || vbd.KyNhan.Contains(nguoiKy))
                                  && (trichYeu == "" || vbd.TrichYeu.Contains(trichYeu) || vbd.TrichYeuKhongDau.Contains(trichYeu))
                                  && (traLoi == "" || vbd.TraLoiCongVan.Contains(traLoi)) && (xuLyChinh == "" || vbd.LuongXuLy.Contains(xuLyChinh))
                                  && (viewAll || vbd.NguoiTao == u
                                      || vbd.DanhSachNguoiChuaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + u + ";")
                                      || vbd.DanhSachNguoiDangXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + u + ";")
                                      || vbd.DanhSachNguoiDaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + u + ";")
                                      || vbd.DanhSachNguoiKhongXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + u + ";"))
                              orderby vbd.NgayVanBan descending
                              select new { vbd.Id, vbd.SoGhiSo, vbd.NgayVanBan, vbd.TrichYeu, vbd.DonViSoanThao, vbd.KyNhan, vbd.TrangThai, vbd.VanBanDanhDau, lvb.TenLoaiVanBan };
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
    }
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        // Toggles the current user in VanBanDanhDau, a semicolon-terminated list of user names; a
        // null list starts with just this user.
        if (e.CommandName == "Farvorite")
        {
            GridDataItem dataItem = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            string ReplaceString = User.Identity.Name + ";";
            // The added leading ';' lets the first entry match the same pattern as the others. To
            // remove "binh;" from "an;binh;", the code tests ";an;binh;", replaces ";binh;" with
            // ";" to get ";an;", and Substring(1) drops the added ';', giving "an;".
            if ((detail.VanBanDanhDau != null) && (";" + detail.VanBanDanhDau).Contains(";" + ReplaceString))
            {
                detail.VanBanDanhDau = (";" + detail.VanBanDanhDau).Replace(";" + ReplaceString, ";").Substring(1);
            }
            else if (detail.VanBanDanhDau != null)
            {
                detail.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                detail.VanBanDanhDau = User.Identity.Name + ";";
            }
            // Saves the toggle, then rebinds so the marker column shows the new list.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
       
    }
    protected void btnSearch_Click1(object sender, EventArgs e)
    {

        // Rebinds without resetting the page index, unlike btnSearch_Click.
        RadGrid1.Rebind();
    }
    protected void btnXuatExcel_Click(object sender, EventArgs e)
    {
        ConfigureExport();
        RadGrid1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        RadGrid1.ExportSettings.IgnorePaging = true;
        RadGrid1.ExportSettings.ExportOnlyData = true;
        RadGrid1.ExportSettings.OpenInNewWindow = true;
        // Hides action and non-data columns by unique name so that only data columns reach the
        // spreadsheet.
        foreach (GridColumn c in RadGrid1.MasterTableView.RenderColumns)
        {
            if (c.UniqueName == "TheLoai" || c.UniqueName == "command2" || c.UniqueName == "ct" || c.UniqueName == "Farvorite")
            {
                c.Visible = false;
            }
        }

        RadGrid1.MasterTableView.ExportToExcel();
    }
    protected void RadGrid1_GridExporting(object source, GridExportingArgs e)
    {
        if (e.ExportType == ExportType.Excel)
        {
            // The Excel output is handled as HTML text here; a body border style is inserted just
            // before </head>.
            string style = "<style> body { border:solid 0.1pt #CCCCCC; }</style>";
            e.ExportOutput = e.ExportOutput.Replace("</head>", style + "</head>");
        }

    }
    protected void btnLamLai_Click(object sender, EventArgs e)
    {
        // Reloads the page with a plain request, so every filter returns to its initial empty
        // state.
        Response.Redirect("/VBDi/VBTongHop.aspx");
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        // rowIndex is captured before Rebind so the row at the same position can be selected again
        // afterwards.
        int rowIndex = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        bool ischecked = false;
        // The viewer list is semicolon-terminated; read marks are written only when the user's
        // name is not already in it, so this happens once per user.
        if (detail.DanhSachNguoiXem != null)
        {
            ischecked = detail.DanhSachNguoiXem.Contains(this.Page.User.Identity.Name + ";");
        }
        if (!ischecked)
        {
            detail.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
            // Converts LuongXuLy to a list through XuLy. Every flow node whose NodeID contains the
            // user name gets a read timestamp, unless DaDoc already holds 3 or more characters, so
            // an earlier timestamp is kept.
            List<clsLuongXuLy> llx = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);

            foreach (var item in llx)
            {
                if (item.NodeID.Contains(this.Page.User.Identity.Name))
                {
                    if (item.DaDoc == null || item.DaDoc.Length < 3)
                    {
                        item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
            }

            // Writes the updated nodes back as XML and saves them together with the viewer list.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(llx);
            db.SubmitChanges();
        }
        RadGrid1.Rebind();
        // Rebind recreates the grid items, so the selection is set again on the row at the stored
        // index.
        RadGrid1.MasterTableView.Items[rowIndex].Selected = true;
    }
}
