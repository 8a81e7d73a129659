/*
 * Lists the incoming documents that the signed-in account has flagged and whose
 * TrangThaiChuaChoYKien is 1, in a grid with a detail pane bound to the selected row.
 * NeedDataSource turns query rows into clsVBDen items sorted newest first. ItemDataBound styles
 * those items, and PreRender selects the first row on the initial load. The flag toggle, approve
 * and undo handlers each change a record, some of it through XML-serialized lists converted by
 * XuLy. They save through the shared data context, then rebind the grid or redirect.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Telerik.Web.UI;
using VOfficeProject;
public partial class VBTdoi_VBDenChuaPhe : Page
{
    /// <summary>
    /// Created anew in Page_Load on each request; every handler below queries and saves through
    /// this one context, so changes made in a handler persist only when it calls SubmitChanges.
    /// </summary>
    private DataClassesDataContext db;
    protected RadCodeBlock RadCodeBlock3;
    protected TextBox txtSearchKey;
    protected Button btnSearch;
    protected RadCodeBlock RadCodeBlock2;
    protected RadWindowManager RadWindowManager1;
    protected RadWindow AddDialog;
    protected RadWindow ChoYKienDialog;
    protected RadWindow DetailDialog;
    protected RadWindow SinhNhatWinDialog;
    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel LoadingPanel1;
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane4;
    protected RadGrid RadGrid1;
    protected RadSplitBar Radsplitbar4;
    protected RadPane Radpane5;
    /// <summary>
    /// Detail pane for the selected document; bindSelected sets its Idx before calling bindData.
    /// </summary>
    protected VBDen_wcVBDenNhatKy vDetail;
    public string mnuString = "";

    /// <summary>
    /// On the first load only, maps each group name of the current account to a short key; "Phó
    /// trưởng phòng" and "LDP" both give "truongphong", and group names not listed add nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            clsSession session = new clsSession();
            var groups = session.getGroupsByUserName(Page.User.Identity.Name);
            List<String> paths = new List<string>();
            foreach (Group group in groups)
            {
                switch (group.Name)
                {
                    case "Đơn vị trực thuộc":
                        paths.Add("donvi");
                        break;
                    case "Văn thư":
                        paths.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        paths.Add("tonghop");
                        break;
                    case "CVP":
                        paths.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        paths.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        paths.Add("truongphong");
                        break;
                    case "Chuyên viên":
                        paths.Add("chuyenvien");
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Runs only on the initial request: if the grid has rows, the first is selected and its
    /// details are bound, so the pane is filled when the page opens.
    /// </summary>
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
    }

    /// <summary>
    /// Requires a selected row. Rebind recreates the grid items and drops the selection, so the
    /// item index is read first and the same index reselected afterwards. For example, selecting
    /// the third row saves index 2, and index 2 is selected again after the rebind.
    /// </summary>
    void bindSelected()
    {
        GridDataItem item = RadGrid1.SelectedItems[0] as GridDataItem;
        int id = Convert.ToInt32(item.GetDataKeyValue("Id"));
        vDetail.Idx = id;
        vDetail.bindData();
        int n = item.ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[n].Selected = true;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // An empty search box leaves searchS null, which turns off the text filter in the query.
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // VanBanDanhDau and DanhSachNguoiXem store accounts as "account;" concatenated, so
        // membership is tested on the whole entry, at the start or after a ";".
        var query = from vbd in db.VanBanDen_nqts
                    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                    where vbd.TrangThaiChuaChoYKien == 1 && (vbd.VanBanDanhDau.StartsWith(User.Identity.Name + ";") || vbd.VanBanDanhDau.Contains(";" + User.Identity.Name + ";"))
                         && (searchS == null || (searchS != null
                                               && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                               || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                    select new { vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.TrichYeu, vbd.NguoiChuTri, tl.MaTheLoai };

        // With a term, a row is kept when SoVanBanDen equals it as text or the term occurs in
        // SoGhiSo, NoiGui, NoiGuiKhongDau, TrichYeu, TrichYeuKhongDau or NguoiKy. ToList runs the
        // query in the database, and the rest of the method works in memory.
        var lst = query.ToList();

        List<clsVBDen> ls_clsvbd = new List<clsVBDen>();
        foreach (var vbd in lst)
        {
            clsVBDen lst_vb = new clsVBDen();

            lst_vb.Id = Convert.ToInt32(vbd.Id);

            // Category badge: code "A" gets label-danger, "B" gets label-warning, and any other
            // value gets label-success; the code text is placed into the HTML as it is.
            switch (vbd.MaTheLoai)
            {
                case "A":
                    lst_vb.TheLoai = "<span class='label label-danger'>" + vbd.MaTheLoai + "</span>";
                    break;
                case "B":
                    lst_vb.TheLoai = "<span class='label label-warning'>" + vbd.MaTheLoai + "</span>";
                    break;
                default:
                    lst_vb.TheLoai = "<span class='label label-success'>" + vbd.MaTheLoai + "</span>";
                    break;
            }

            // A row counts as read when the viewer list contains "account;"; a null list counts as
            // unread, which makes the row bold.
            if (vbd.DanhSachNguoiXem != null)
            {
                lst_vb.IsRead = vbd.DanhSachNguoiXem.Contains(User.Identity.Name + ";") ? true : false;
            }
            else { lst_vb.IsRead = false; }

            if (vbd.VanBanDanhDau != null)
            {
                lst_vb.IsFarvorite = vbd.VanBanDanhDau.Contains(User.Identity.Name + ";");
            }
            else { lst_vb.IsFarvorite = false; }

            // ItemDataBound copies this image path onto the Farvorite button.
            if (lst_vb.IsFarvorite)
            {
                lst_vb.FarvoriteImg = "/images/star-lit4.png";
            }
            else { lst_vb.FarvoriteImg = "/images/star4.png"; }

            lst_vb.SoVBDen = vbd.SoVanBanDen;
            lst_vb.SoVanBanGoc = vbd.SoGhiSo;
            lst_vb.NoiBanHanh = vbd.NoiGui;
            lst_vb.NgayNhan = vbd.NgayDen;
            lst_vb.TrichYeu = vbd.TrichYeu;
            lst_vb.NguoiChuTri = vbd.NguoiChuTri;
            ls_clsvbd.Add(lst_vb);
        }
        // Rows are sorted in memory by NgayNhan, newest first.
        RadGrid1.DataSource = ls_clsvbd.OrderByDescending(o => o.NgayNhan); ;
    }

    /// <summary>
    /// "Rebind" clears sorting and grouping and reloads. "RebindAndNavigate" does the same but
    /// first moves to the last page, using the page count from before the reload. For example, 3
    /// pages give index 2. Any other argument does nothing.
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
    /// Builds a fresh flow tree: a ";root;" node, then a sender node keyed by the current account
    /// but titled with the passed account's name. The setting "nhomtaikhoantonghop_order" is split
    /// on '#', and each non-empty part "x;account" adds a node ";account;". The first becomes Chủ
    /// trì under the sender, and later ones become Phối hợp under the first. Example: "X;a#Y;b"
    /// gives ";a;" under the current user and ";b;" under ";a;". Both the account and the setting
    /// must exist.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> luongXuLys = new List<clsLuongXuLy>();
        clsLuongXuLy first = new clsLuongXuLy();
        first.NodeID = ";root;";
        first.Title = "Luồng xử lý";
        luongXuLys.Add(first);

        clsLuongXuLy second = new clsLuongXuLy();
        second.NodeID = User.Identity.Name;
        second.ParentNode = ";root;";
        var user = db.Users.FirstOrDefault(o => o.Account == name);
        second.Title = user.Name + "(Người gửi)";
        luongXuLys.Add(second);

        string[] rolePlayers = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split(new char[] { '#' });

        string start = null;

        foreach (string rolePlayer in rolePlayers)
        {
            if (rolePlayer != null && rolePlayer != "")
            {
                string[] splits = rolePlayer.Split(new char[] { ';' });
                clsLuongXuLy third = new clsLuongXuLy();
                third.NodeID = ";" + splits[1] + ";";
                if (start == null)
                {
                    third.RoleID = ";ct;";
                    third.Roles = ";Chủ trì;";
                    third.Title = splits[0] + " -TH(Xử lý chính)";
                    start = ";" + splits[1] + ";";
                    third.ParentNode = User.Identity.Name;
                }
                else
                {
                    third.RoleID = ";ph;";
                    third.Roles = ";Phối hợp;";
                    third.Title = splits[0] + " -TH(Phối hợp)";
                    third.ParentNode = start;
                }
                luongXuLys.Add(third);

            }

        }

        return luongXuLys;
    }

    /// <summary>
    /// Approves the first selected row. It sets TrangThai to 7 and clears the viewer list, so the
    /// row shows as unread again. It marks the first flow node whose title contains "Phê duyệt",
    /// then adds an opinion entry and a log entry in that node owner's name. It sets PheDuyet,
    /// saves once and redirects. Such a node must exist.
    /// </summary>
    protected void hlPheDuyet_Click(object sender, EventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {
            int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            detail.TrangThai = 7;
            detail.DanhSachNguoiXem = null;
            List<clsLuongXuLy> ls_LXL = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            clsLuongXuLy cls_LXL = ls_LXL.FirstOrDefault(o => o.Title.Contains("Phê duyệt"));
            // The approval is the approver's, the owner of that node.
            string nguoiPheDuyet = cls_LXL.NodeID.Replace(";", "");
            // The node's fields are plain strings; the list is serialized back into LuongXuLy
            // below, otherwise the change would be lost.
            cls_LXL.DaChoYKien = "Đã phê duyệt văn bản đến " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            cls_LXL.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(ls_LXL);

            List<clsYKienXuLy> ls_Yknh = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            clsYKienXuLy cls_Yknh = new clsYKienXuLy();
            // STT is the 1-based position as text: with 4 existing opinions the new one gets "5".
            // The log entry below is numbered the same way.
            cls_Yknh.STT = (ls_Yknh.Count() + 1).ToString();
            cls_Yknh.Id = Guid.NewGuid().ToString();
            cls_Yknh.User = db.Users.FirstOrDefault(o => o.Account == nguoiPheDuyet).Name;
            cls_Yknh.UserName = nguoiPheDuyet;
            cls_Yknh.Time = DateTime.Now;
            cls_Yknh.Title = "Lãnh đạo phê duyệt";
            cls_Yknh.Body = "Lãnh đạo " + cls_Yknh.User + " đã phê duyệt văn bản";
            ls_Yknh.Add(cls_Yknh);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ls_Yknh);

            List<clsNhatKy> ls_Nk = XuLy.Convert_NhatKy_toList(detail.vbdLog);
            clsNhatKy cls_Nk = new clsNhatKy();
            cls_Nk.STT = (ls_Nk.Count() + 1).ToString();
            cls_Nk.ID = Guid.NewGuid().ToString();
            cls_Nk.User = cls_Yknh.User;
            cls_Nk.UserName = nguoiPheDuyet;
            cls_Nk.Time = DateTime.Now;
            cls_Nk.Title = "Lãnh đạo phê duyệt";
            cls_Nk.Body = "Lãnh đạo " + cls_Yknh.User + " đã phê duyệt văn bản";
            ls_Nk.Add(cls_Nk);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(ls_Nk);

            detail.PheDuyet = cls_Yknh.User;
            db.SubmitChanges();
            Response.Redirect("~/VBDen/VBChuaPhe.aspx");
        }
    }

    /// <summary>
    /// Undoes each selected row and saves it on its own. An exception on any row returns at once,
    /// which keeps the rows already saved and skips the final rebind.
    /// </summary>
    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                    List<clsNhatKy> ls_Nk = XuLy.Convert_NhatKy_toList(detail.vbdLog);
                    // Takes the account from the second-to-last log entry, so the log needs at
                    // least two entries. With 5 entries it reads index 3. Semicolons are removed
                    // before the account is used to rebuild the flow.
                    string name = ls_Nk[ls_Nk.Count() - 2].UserName.Replace(";", "");
                    detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(getLuongXLRestore(name));
                    clsNhatKy cls_Nk = new clsNhatKy();
                    cls_Nk.STT = (ls_Nk.Count() + 1).ToString();
                    // Status 5 is set together with the rebuilt flow and the undo log entry.
                    detail.TrangThai = 5;
                    cls_Nk.ID = Guid.NewGuid().ToString();
                    cls_Nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                    cls_Nk.UserName = User.Identity.Name;
                    cls_Nk.Time = DateTime.Now;
                    cls_Nk.Title = cls_Nk.Body = "Văn bản đến đã được undo";
                    ls_Nk.Add(cls_Nk);
                    detail.vbdLog = XuLy.Convert_NhatKy_ToXML(ls_Nk);
                    db.SubmitChanges();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
        // A final save and rebind refresh the grid after all selected rows are done.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }

    /// <summary>
    /// Relies on the "Farvorite" and "ct" columns holding their button and image as the first
    /// control. The flag image shows only when NguoiChuTri equals the current account and is hidden
    /// otherwise.
    /// </summary>
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            clsVBDen lst = (clsVBDen)item.DataItem;
            (((ImageButton)item["Farvorite"].Controls[0])).ImageUrl = lst.FarvoriteImg;

            if (lst.NguoiChuTri == User.Identity.Name)
            {
                (((Image)item["ct"].Controls[0])).ImageUrl = "/images/flag.png";
            }
            else { (((Image)item["ct"].Controls[0])).Visible = false; }

            if (!(lst.IsRead))
            {
                item.Font.Bold = true;
            }
        }

    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Toggles the current user in the flag list. Removing an account drops its own entry,
            // adding appends it, and a null list starts with just this user.
            if (detail.VanBanDanhDau != null)
            {
                // Prefixing ";" lets the first entry match the same ";account;" pattern as the
                // others, and Substring(1) removes that prefix again. Example: "a;b;c;" without b
                // becomes ";a;b;c;", then ";a;c;", then "a;c;". Removing a gives "b;c;".
                if ((";" + detail.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    detail.VanBanDanhDau = (";" + detail.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else { detail.VanBanDanhDau = detail.VanBanDanhDau + User.Identity.Name + ";"; }
            }
            else
            {
                detail.VanBanDanhDau = User.Identity.Name + ";";
            }
            // After unflagging, the rebind drops the row, because the query lists only documents
            // flagged by the current account.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }

}
