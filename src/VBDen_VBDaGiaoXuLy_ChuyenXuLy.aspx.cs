/*
 * Routes an incoming document, the VanBanDen_nqts row whose Id is in the query string, to further
 * handlers. Page_Load prepares a year/month upload folder, and on first load loadDetail shows the
 * document, rebuilds the current user's branch of the stored processing flow into rtvLuongXuLy and
 * binds the department/staff tree. The flow being edited and the staff list live in Session under
 * keys suffixed with the random _PageID in ViewState, so loadTreeView, hlThemCB_Click,
 * delNodeLuongXuLy and hlSubmit_Click share them across postbacks. hlSubmit_Click merges that flow
 * into the stored XML, updates the status lists, saves uploads, appends log and opinion entries
 * and commits once.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

#endregion

public partial class VBDen_VBDaGiaoXuLy_ChuyenXuLy : Page
{
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// Recreated in every Page_Load because fields do not survive postbacks; bindCanBoTree,
    /// rgDinhKem_NeedDataSource and hlLamLai_Click use it, while loadDetail and hlSubmit_Click open
    /// their own contexts.
    /// </summary>
    private DataClassesDataContext db;

    /// <summary>
    /// Physical folder for uploads; Page_Load appends the year and month on every request, so files
    /// always go to the folder for the current month.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// URL form of des, stored in VanBanDennqtfile.Path; after Page_Load it reads
    /// "/Uploads/VanBanDennqtfile/Y/M/" with the month not zero-padded (month 3 gives "3").
    /// </summary>
    public string resultPath = "/Uploads/" + folderPath;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();


        //folder năm
        des += DateTime.Now.Year.ToString();
        // Runs on postbacks too, so the target folder exists before hlSubmit_Click saves files
        // into it.
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        //folder tháng
        des = des + "\\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        // Ends with a slash so a file name can be appended directly when building dfile.Path.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            // Set only on first load and kept in ViewState, so every postback of this window finds
            // the same Session keys, while another window of the page in the same session gets its
            // own lists.
            ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();

            var clsSessionObject = new clsSession();

            var groupsByUserNameList = clsSessionObject.getGroupsByUserName(Page.User.Identity.Name);
            var newListGroupsUserNew = new List<string>();
            foreach (var group in groupsByUserNameList)
                switch (group.Name)
                {
                    case "Chuyên viên":
                        newListGroupsUserNew.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        newListGroupsUserNew.Add("donvi");
                        break;
                    case "Văn thư":
                        newListGroupsUserNew.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        newListGroupsUserNew.Add("tonghop");
                        break;
                    case "CVP":
                        newListGroupsUserNew.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        newListGroupsUserNew.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        newListGroupsUserNew.Add("truongphong");
                        break;
                }

            // hlThemCB_Click disables these after one "Chỉ đạo" or "Chủ trì" node is added; they
            // are enabled again only on a fresh load.
            rbCD.Enabled = true;
            rdCT.Enabled = true;
            var danhBaInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == Page.User.Identity.Name);
            if (danhBaInfo != null)
            {
                // ChucVu holds "#...;" tokens, so the deadline picker is enabled only when that
                // exact token appears in the string.
                if (danhBaInfo.ChucVu.Contains("#Giám đốc;"))
                {
                    rdpHanXuLy.Enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Resets the session flow to the root via loadTreeView(null), then re-adds only the subtree
    /// that starts at the first stored node whose Title contains the user's full name, relabelled
    /// as the sender under the root. Fills the labels and status, then binds the staff tree.
    /// </summary>
    private void loadDetail()
    {
        var db = new DataClassesDataContext();
        var myInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == Page.User.Identity.Name);

        var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        var listLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
        loadTreeView(null);

        // Title match is by substring, so a title such as the user's name followed by "(Chủ trì)"
        // matches; the first such node wins.
        var filterListLuongXuLy = listLuongXuLy.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
        if (filterListLuongXuLy != null)
        {
            filterListLuongXuLy.Title = myInfo.HoVaTen + "(Người gửi)";
            filterListLuongXuLy.ParentNode = ";root;";
            // ";Giao việc;" as RoleID gives the sender the "chidao" icon in
            // rtvLuongXuLy_NodeDataBound.
            filterListLuongXuLy.Roles = filterListLuongXuLy.RoleID = ";Giao việc;";

            // The node is appended before its descendants; loadAllChildNode then matches children
            // on the node's original NodeID, which is left unchanged here.
            loadTreeView(filterListLuongXuLy);
            loadAllChildNode(filterListLuongXuLy, listLuongXuLy);
        }

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }

        var filterLoaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (filterLoaiVanBan != null)
        {
            lblPhanLoai.Text = filterLoaiVanBan.TenLoaiVanBan;
        }

        rdpHanXuLy.SelectedDate = detail.HanXuLy;

        RadComboBoxItem filterRadComboBoxItem = null;
        // Each status list is a ";"-separated list of usernames; prefixing ";" lets the first
        // entry match, e.g. "a;b;" becomes ";a;b;", which contains ";a;". The checks run in the
        // order Không, Đã, Đang, Chưa, and the first hit wins; both Đang and Chưa select "Đang xử
        // lý".
        if (detail.DanhSachNguoiKhongXuLy != null && (";" + detail.DanhSachNguoiKhongXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            filterRadComboBoxItem = rcbTrangThaiXuLy.FindItemByText("Để biết");
        }
        else if (detail.DanhSachNguoiDaXuLy != null && (";" + detail.DanhSachNguoiDaXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            filterRadComboBoxItem = rcbTrangThaiXuLy.FindItemByText("Đã xử lý");
        }
        else if (detail.DanhSachNguoiDangXuLy != null && (";" + detail.DanhSachNguoiDangXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            filterRadComboBoxItem = rcbTrangThaiXuLy.FindItemByText("Đang xử lý");
        }
        else if (detail.DanhSachNguoiChuaXuLy != null && (";" + detail.DanhSachNguoiChuaXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            filterRadComboBoxItem = rcbTrangThaiXuLy.FindItemByText("Đang xử lý");
        }

        if (filterRadComboBoxItem != null)
        {
            filterRadComboBoxItem.Selected = true;
        }

        // Only the approver sees the stored note, and hlSubmit_Click writes the textbox back to
        // GhiChu only for the approver.
        if (detail.NguoiPheDuyet != null)
        {
            if (detail.NguoiPheDuyet.Equals(User.Identity.Name))
            {
                txtYKienXuLy.Text = detail.GhiChu;
            }
        }

        // Must be set before bindCanBoTree, which reads rbIsDang to choose which departments to
        // list.
        if (detail.IsDang != null)
        {
            if (detail.IsDang.Value)
            {
                rbIsDang.SelectedValue = "1";
            }
        }

        bindCanBoTree();
    }

    /// <summary>
    /// Builds one flat list of department nodes followed by staff nodes, linked by
    /// NodeID/ParentNode, for RadTreeView binding, and stores it in Session for getSelectedCB.
    /// Departments are filtered by IsDang: with "1" only IsDang == true, otherwise null or false.
    /// </summary>
    private void bindCanBoTree()
    {
        var listDanhBa = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        var isDang = rbIsDang.SelectedValue == "1";
        var listPhongBans = db.DM_PhongBans.Where(o => o.TrangThai == true && (isDang && o.IsDang == true || !isDang && (o.IsDang == null || o.IsDang != true))).OrderBy(o => o.ThuTu).ToList();
        // A department keeps a ParentNode only when its parent is also in the filtered list;
        // otherwise ParentNode stays null and it shows at the top level.
        var setParent = new HashSet<int>(listPhongBans.Select(o => o.Id));

        var listCanBoXuLyTreeNode = new List<clsCanBoXuLyTreeNode>();
        var listCBXLTN = new List<clsCanBoXuLyTreeNode>();

        foreach (var dmPhongBan in listPhongBans)
        {
            var newCanBoXuLyTreeNode = new clsCanBoXuLyTreeNode();
            newCanBoXuLyTreeNode.NodeID = dmPhongBan.Id.ToString();
            newCanBoXuLyTreeNode.NodeTitle = dmPhongBan.TenPhongBan;
            newCanBoXuLyTreeNode.LienHe = dmPhongBan.TenNguoiLienHe;
            newCanBoXuLyTreeNode.IsPhongBan = true;

            if (dmPhongBan.ParentID != null && setParent.Contains(dmPhongBan.ParentID.Value))
            {
                newCanBoXuLyTreeNode.ParentNode = dmPhongBan.ParentID.Value.ToString();
            }

            listCanBoXuLyTreeNode.Add(newCanBoXuLyTreeNode);
        }

        var tblDM_ChucVu = db.DM_ChucVus;
        foreach (var row in listCanBoXuLyTreeNode)
        {
            foreach (var duser in listDanhBa)
            {
                if (duser.PhongBan != null)
                {
                    // Staff are linked to departments by name, not by id, so a person whose
                    // PhongBan lists two departments appears under both.
                    if (duser.PhongBan.Contains("#" + row.NodeTitle + ";"))
                    {
                        var newPan = new clsCanBoXuLyTreeNode();
                        newPan.NodeID = duser.MaDanhBa;
                        newPan.NodeTitle = duser.HoVaTen;
                        if (duser.ChucVu != null)
                        {
                            var arrChucVu = duser.ChucVu.Split(';'); //1#5;2#6;

                            // Only the first position token is used: for ChucVu "3#x;" arrCV[0] is
                            // "3", and the title gets " - " plus the MaChucVu of DM_ChucVu row 3.
                            if (arrChucVu[0].Count() > 0)
                            {
                                var arrCV = arrChucVu[0].Split('#');
                                newPan.NodeTitle = newPan.NodeTitle + " - " +
                                                   tblDM_ChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0]))
                                                       .MaChucVu;
                            }
                        }

                        newPan.ParentNode = row.NodeID.ToString();

                        listCBXLTN.Add(newPan);
                    }
                }
            }
        }

        // Staff are appended after every department, so each parent precedes its children in the
        // bound list.
        foreach (var clsCanBoXuLyTreeNode in listCBXLTN)
        {
            listCanBoXuLyTreeNode.Add(clsCanBoXuLyTreeNode);
        }

        rtvUserByPhongBan.DataSource = listCanBoXuLyTreeNode;
        rtvUserByPhongBan.DataTextField = "NodeTitle";
        rtvUserByPhongBan.DataFieldID = "NodeID";
        rtvUserByPhongBan.DataFieldParentID = "ParentNode";
        rtvUserByPhongBan.DataValueField = "NodeID";
        rtvUserByPhongBan.DataBind();

        Session["UserByPhongBan" + ViewState["_PageID"]] = listCanBoXuLyTreeNode;
    }

    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Lists the attachments whose VanBanFileId matches the query-string Id.
        rgDinhKem.DataSource =
            db.VanBanDennqtfiles.Where(o =>
                o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
    }

    /// <summary>
    /// Depth-first: each child of row is appended through loadTreeView, which rebinds the tree, and
    /// then its own children follow, so parents always precede children in the session list.
    /// </summary>
    private void loadAllChildNode(clsLuongXuLy row, List<clsLuongXuLy> lst)
    {
        foreach (var item in lst)
        {
            if (item.ParentNode != null)
            {
                if (item.ParentNode == row.NodeID)
                {
                    loadTreeView(item);
                    loadAllChildNode(item, lst);
                }
            }
        }
    }

    /// <summary>
    /// With null, replaces the session flow with a single root node (";root;", "Luồng xử lý");
    /// otherwise appends row to the existing session list. The whole tree is rebound each time, and
    /// the first "Chỉ đạo" node, or failing that the sender, is selected so hlThemCB_Click attaches
    /// new people under it by default.
    /// </summary>
    private void loadTreeView(clsLuongXuLy row)
    {
        List<clsLuongXuLy> newlist;
        if (row == null)
        {
            newlist = new List<clsLuongXuLy>();

            row = new clsLuongXuLy();
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            newlist.Add(row);
        }
        else
        {
            newlist = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            newlist.Add(row);
        }

        rtvLuongXuLy.DataSource = newlist;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + ViewState["_PageID"]] = newlist;

        var filterClsLuongXuLy = newlist.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
        if (filterClsLuongXuLy == null)
        {
            filterClsLuongXuLy = newlist.FirstOrDefault(o => o.Title.Contains("Người gửi"));
        }
        if (filterClsLuongXuLy != null)
        {
            // FindNodeByText needs the full title, which is why the titles carry their role
            // suffix.
            var rtn = rtvLuongXuLy.FindNodeByText(filterClsLuongXuLy.Title);
            if (rtn != null)
            {
                rtn.Selected = true;
            }
        }
    }

    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
    }

    /// <summary>
    /// Commits the edited flow: merges the session list into the stored flow XML, updates
    /// responsible people and the status lists, notifies new recipients, saves uploads and appends
    /// log and opinion entries, all in one SubmitChanges. Any exception is shown in lblStatus.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // A missing session list, for example after the session ends, means there is nothing
            // to merge.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }

            // A fresh context tracks only the changes made in this handler, so SubmitChanges
            // writes just those.
            var newDb = new DataClassesDataContext();

            var vb = newDb.VanBanDen_nqts.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));

            if (vb.NguoiPheDuyet != null)
            {
                if (vb.NguoiPheDuyet.Equals(User.Identity.Name))
                {
                    vb.GhiChu = txtYKienXuLy.Text;
                }
            }

            // delete node username login
            var listLuongXuLy = XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy);
            var lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

            var nhomxulytiep = "";

            // All stored descendants of the user's node are removed, so the session subtree
            // replaces them; removeAllChild leaves the node itself in place so its status can be
            // stamped later.
            var filter_lxl = listLuongXuLy.FirstOrDefault(o => o.NodeID.Contains(";" + User.Identity.Name + ";") || o.NodeID.Equals(User.Identity.Name));
            if (filter_lxl != null)
            {
                foreach (var childitem in removeAllChild(listLuongXuLy, filter_lxl))
                {
                    listLuongXuLy.Remove(childitem);
                }
            }

            foreach (var item in lst)
            {
                if (item.RoleID != null)
                {
                    // The lead assignment takes effect only for the approver; PhongXuLy comes from
                    // the lead's first PhongBan token, e.g. "#A;#B;" gives "#A", then "A".
                    if (item.RoleID == ";ct;" && vb.NguoiPheDuyet == User.Identity.Name)
                    {
                        vb.NguoiChuTri = item.NodeID.Replace(";", "");

                        var username_ct = newDb.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiChuTri))
                            .PhongBan;
                        if (username_ct != null)
                        {
                            if (username_ct.Contains("#"))
                            {
                                var arr = username_ct.Split(';')[0].Split('#');
                                vb.PhongXuLy = arr[1];
                            }
                        }
                    }

                    // A node can only be added under an existing one, so a ";ct;" parent comes
                    // earlier in lst; NguoiXuLyChinh is set only for a child of the current
                    // NguoiChuTri.
                    if (item.RoleID == ";xlc;" && (item.ParentNode.Replace(";", "") == vb.NguoiChuTri))
                    {
                        vb.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                    }

                    if (item.RoleID.Contains(";cd;") && vb.NguoiPheDuyet == User.Identity.Name)
                    {
                        vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                    }
                }

                // Every node except the user and the root adds its username to NhomXuLyTiep and
                // leaves DanhSachNguoiXem; only those not already in the stored flow are appended
                // and counted as new recipients in nhomxulytiep.
                if (!item.NodeID.Contains(";" + User.Identity.Name + ";") &&
                    !item.NodeID.Equals(User.Identity.Name) && !item.Title.Contains("Luồng xử lý"))
                {
                    var usernameRow = item.NodeID.Replace(";", "");
                    vb.NhomXuLyTiep += usernameRow + ";";

                    if (listLuongXuLy.Count(p => p.NodeID.Equals(";" + usernameRow + ";") || item.NodeID.Equals(usernameRow)) == 0)
                    {
                        listLuongXuLy.Add(item);
                        nhomxulytiep += item.NodeID.Replace(";", "") + ";";
                    }

                    if (vb.DanhSachNguoiXem != null)
                    {
                        vb.DanhSachNguoiXem = vb.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";");
                    }
                }
            }

            // Each of the four status lists is given a leading ";" and the user is removed, e.g.
            // ";a;me;b;" becomes ";a;b;"; null or one-character lists reset to ";". This keeps the
            // ";name;" format for the appends below.
            if (vb.DanhSachNguoiChuaXuLy != null && vb.DanhSachNguoiChuaXuLy.Length > 1)
            {
                if (!vb.DanhSachNguoiChuaXuLy.StartsWith(";"))
                    vb.DanhSachNguoiChuaXuLy = ";" + vb.DanhSachNguoiChuaXuLy;
                vb.DanhSachNguoiChuaXuLy = vb.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
            }
            else
            {
                vb.DanhSachNguoiChuaXuLy = ";";
            }

            if (vb.DanhSachNguoiDangXuLy != null && vb.DanhSachNguoiDangXuLy.Length > 1)
            {
                if (!vb.DanhSachNguoiDangXuLy.StartsWith(";"))
                    vb.DanhSachNguoiDangXuLy = ";" + vb.DanhSachNguoiDangXuLy;
                vb.DanhSachNguoiDangXuLy = vb.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
            }
            else
            {
                vb.DanhSachNguoiDangXuLy = ";";
            }

            if (vb.DanhSachNguoiDaXuLy != null && vb.DanhSachNguoiDaXuLy.Length > 1)
            {
                if (!vb.DanhSachNguoiDaXuLy.StartsWith(";"))
                    vb.DanhSachNguoiDaXuLy = ";" + vb.DanhSachNguoiDaXuLy;
                vb.DanhSachNguoiDaXuLy = vb.DanhSachNguoiDaXuLy.Replace(";" + User.Identity.Name + ";", ";");
            }
            else
            {
                vb.DanhSachNguoiDaXuLy = ";";
            }

            if (vb.DanhSachNguoiKhongXuLy != null && vb.DanhSachNguoiKhongXuLy.Length > 1)
            {
                if (!vb.DanhSachNguoiKhongXuLy.StartsWith(";"))
                    vb.DanhSachNguoiKhongXuLy = ";" + vb.DanhSachNguoiKhongXuLy;
                vb.DanhSachNguoiKhongXuLy = vb.DanhSachNguoiKhongXuLy.Replace(";" + User.Identity.Name + ";", ";");
            }
            else
            {
                vb.DanhSachNguoiKhongXuLy = ";";
            }

            var node_login = listLuongXuLy.FirstOrDefault(o => o.NodeID.Contains(";" + User.Identity.Name + ";") || o.NodeID.Equals(User.Identity.Name));
            // The user is put back into exactly one list by the chosen status: Đang goes to
            // DangXuLy, Đã goes to DaXuLy and ChoYKien, and anything else goes to KhongXuLy. The
            // flow node gets a timestamped status shown later as its tooltip.
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
            {
                if (node_login != null)
                    node_login.TrangThai = "Đã chuyển xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                vb.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
            }
            else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                vb.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                vb.DanhSachNguoiChoYKien += User.Identity.Name + ";";

                if (node_login != null)
                    node_login.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                vb.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
            }

            // The opinion and its time are recorded on the user's flow node only when the textbox
            // is non-empty.
            if (node_login != null && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                node_login.DaChoYKien = txtYKienXuLy.Text;
                node_login.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }

            vb.NhomXuLyTiep += nhomxulytiep;

            //Begin SendMail, SendMessenger
            var noidung = "Văn bản đến " + vb.SoGhiSo + " vừa được chuyển/Cập nhật xử lý";

            // Notifications go only to new recipients (nhomxulytiep), and only when at least one
            // channel box is checked.
            if (vb.NhomXuLyTiep != null)
            {
                if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
                {
                    var objClsSMS_TNNB_Email = new clsSMS_TNNB_Email();
                    objClsSMS_TNNB_Email.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked,
                        noidung, nhomxulytiep, User.Identity.Name);
                }
            }

            //End SendMail, SendMessenger

            vb.DanhSachNguoiChuaXuLy += string.Concat(nhomxulytiep.Split(';').Where(o => o.Length > 0 && !vb.DanhSachNguoiChuaXuLy.Contains(";" + o + ";")).Select(o => o + ";"));

            // New recipients were just added to DanhSachNguoiChuaXuLy, skipping any already
            // present as ";name;". The merged flow is now written back as XML.
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(listLuongXuLy);

            #region files

            var lstnk = XuLy.Convert_NhatKy_toList(vb.vbdLog);

            // Ids are assigned by hand as the current maximum plus one and then increase per file,
            // so the first file in an empty table gets 1.
            var id_dfile = (long)0;
            if (newDb.VanBanDennqtfiles.Count() > 0)
            {
                id_dfile = newDb.VanBanDennqtfiles.Max(o => o.Id);
            }

            var newnk = new clsNhatKy();
            foreach (UploadedFile uploadfile in rauFiles.UploadedFiles)
            {
                var i = 0;
                var targetFolder1 = Server.MapPath("~" + resultPath);
                var targetPath1 = Path.Combine(targetFolder1,
                    uploadfile.GetNameWithoutExtension() + uploadfile.GetExtension());
                var fileName = uploadfile.GetNameWithoutExtension() + uploadfile.GetExtension();
                // Avoids overwriting: if "a.pdf" exists the file becomes "a_1.pdf", then
                // "a_2.pdf", and so on. The folder is the same one Page_Load prepared.
                while (File.Exists(targetPath1))
                {
                    i++;
                    targetPath1 = Path.Combine(targetFolder1,
                        uploadfile.GetNameWithoutExtension() + "_" + i + uploadfile.GetExtension());
                    fileName = uploadfile.GetNameWithoutExtension() + "_" + i + uploadfile.GetExtension();
                }

                //Luu file vao folder
                uploadfile.SaveAs(targetPath1);

                var dfile = new VanBanDennqtfile();
                dfile.Id = ++id_dfile;
                dfile.Name = fileName;
                dfile.VanBanFileId = vb.Id;
                dfile.Path = resultPath + fileName;

                newDb.VanBanDennqtfiles.InsertOnSubmit(dfile);

                // Appending to a null string treats it as empty, so ATT becomes a comma-terminated
                // list such as "a.pdf,b_1.pdf,".
                newnk.ATT += fileName + ",";
            }


            #endregion

            // The sequence number is the existing entry count plus one, written as text.
            newnk.STT = (lstnk.Count() + 1).ToString();
            newnk.ID = Guid.NewGuid().ToString();
            newnk.User = newDb.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            newnk.UserName = User.Identity.Name;
            newnk.Time = DateTime.Now;
            newnk.Title = "Chuyển xử lý";
            newnk.Body = txtYKienXuLy.Text;
            newnk.NhomXuLy = nhomxulytiep;
            lstnk.Add(newnk);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstnk);

            // add new ykien
            var lstykxl = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            // The opinion entry mirrors the log entry and reuses its display name and attachment
            // list.
            var kq = new clsYKienXuLy();
            kq.STT = (lstykxl.Count() + 1).ToString();
            kq.Id = Guid.NewGuid().ToString();
            kq.User = newnk.User;
            kq.UserName = User.Identity.Name;
            kq.Time = DateTime.Now;
            kq.Title = "Chuyển xử lý";
            kq.Body = txtYKienXuLy.Text;
            kq.ATT = newnk.ATT;
            lstykxl.Add(kq);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstykxl);

            vb.HanXuLy = rdpHanXuLy.SelectedDate;
            if (vb.TrangThai != null)
            {
                // Status 7 is moved to 2 when the document is passed on; other statuses are left
                // unchanged.
                if (vb.TrangThai == 7)
                {
                    vb.TrangThai = 2;
                }
            }

            newDb.SubmitChanges();

            // The client-side CloseAndRebind runs only after a successful commit.
            ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Visible = true;
        }
    }

    /// <summary>
    /// Returns every descendant of father, not father itself; grandchildren are added before their
    /// parent, so the deepest nodes come first.
    /// </summary>
    private List<clsLuongXuLy> removeAllChild(List<clsLuongXuLy> lst, clsLuongXuLy father)
    {
        var newlst = new List<clsLuongXuLy>();
        foreach (var item in lst)
        {
            if (item.ParentNode != null)
            {
                if (item.ParentNode == father.NodeID)
                {
                    newlst.AddRange(removeAllChild(lst, item));
                    newlst.Add(item);
                }
            }
        }

        return newlst;
    }

    /// <summary>
    /// Turns the checked staff-tree nodes into new flow items whose NodeID is wrapped as ";name;".
    /// A department with an empty LienHe is skipped, and a node with a LienHe is replaced by the
    /// node whose NodeID equals it. The current user is never returned.
    /// </summary>
    private List<clsLuongXuLy> getSelectedCB()
    {
        var newlst = new List<clsLuongXuLy>();

        var listCanBoXuLyTreeNode = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];
        foreach (var node in rtvUserByPhongBan.CheckedNodes)
        {
            // A node with this exact text expands to every node whose ParentNode is "DVTT" instead
            // of being looked up itself.
            if (node.Text == "Các đơn vị trực thuộc cục IXVORIA")
            {
                foreach (var donvi in listCanBoXuLyTreeNode.Where(o => o.ParentNode == "DVTT"))
                {
                    var newdonvi = new clsLuongXuLy();
                    newdonvi.NodeID = ";" + donvi.NodeID + ";";
                    newdonvi.Title = donvi.NodeTitle;

                    newlst.Add(newdonvi);
                }

                continue;
            }

            var canbo = listCanBoXuLyTreeNode.FirstOrDefault(o => o.NodeID == node.Value);
            if (canbo != null)
            {
                if (canbo.IsPhongBan == true && string.IsNullOrEmpty(canbo.LienHe))
                    canbo = null;
            }
            if (canbo != null)
            {
                if (canbo.LienHe != null && canbo.LienHe != "")
                {
                    canbo = listCanBoXuLyTreeNode.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                }
            }

            var newrow = new clsLuongXuLy();

            if (canbo != null)
            {
                if (canbo.NodeID != User.Identity.Name)
                {
                    newrow.NodeID = ";" + canbo.NodeID + ";";
                    newrow.Title = canbo.NodeTitle;
                    newlst.Add(newrow);
                }
            }
        }

        return newlst;
    }

    /// <summary>
    /// Unchecks the first checked node until the checked count reaches zero.
    /// </summary>
    public void clear(RadTreeView mTreeView)
    {
        while (mTreeView.CheckedNodes.Count > 0)
        {
            mTreeView.CheckedNodes[0].Checked = false;
        }
    }

    /// <summary>
    /// Adds the checked people under the selected flow node with the role from the radio buttons,
    /// "Để biết" by default. Later checks override earlier ones, so Phối hợp or Xử lý chính wins
    /// over Chỉ đạo or Chủ trì. With no usable selection it reselects the default node instead of
    /// adding.
    /// </summary>
    protected void hlThemCB_Click(object sender, EventArgs e)
    {
        try
        {
            lblStatus.Visible = false;

            var lstLog = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

            var selectedCB = getSelectedCB();
            if (selectedCB.Count < 1) return;

            clsLuongXuLy parentNode;
            if (rtvLuongXuLy.SelectedNode != null)
            {
                if (rtvLuongXuLy.SelectedNode.Text.Length > 0)
                {
                    var lxlParentText = rtvLuongXuLy.SelectedNode.Text;
                    parentNode = lstLog.FirstOrDefault(o => o.Title == lxlParentText);
                    var condition = "Để biết";
                    if (rbCD.Checked)
                    {
                        // Only one "Chỉ đạo" node and one "Chủ trì" node are allowed in the flow;
                        // a second attempt does nothing.
                        if (lstLog.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0) return;
                        condition = "Chỉ đạo";
                    }

                    if (rdCT.Checked)
                    {
                        if (lstLog.Where(o => o.Title.Contains("Chủ trì")).Count() > 0) return;
                        condition = "Chủ trì";
                    }

                    if (rdPH.Checked)
                    {
                        condition = "Phối hợp";
                    }

                    if (rdXLC.Checked)
                    {
                        condition = "Xử lý chính";
                    }

                    switch (condition)
                    {
                        case "Chỉ đạo":
                            // Single-person roles take only the first checked person; a NodeID
                            // already in the flow stops the handler.
                            var newcd = selectedCB.FirstOrDefault();
                            newcd.ParentNode = parentNode.NodeID;

                            if (lstLog.Where(o => o.NodeID.Equals(newcd.NodeID)).Count() > 0) return;

                            newcd.Title = newcd.Title + "(Chỉ đạo)";
                            newcd.Roles = ";Chỉ đạo;";
                            newcd.RoleID = ";cd;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(newcd);
                            rbCD.Checked = false;
                            rbCD.Enabled = false;
                            break;
                        case "Chủ trì":
                            var newct = selectedCB.FirstOrDefault();
                            newct.ParentNode = parentNode.NodeID;

                            if (lstLog.Where(o => o.NodeID.Equals(newct.NodeID)).Count() > 0) return;

                            newct.Title = newct.Title + "(Chủ trì)";
                            newct.Roles = ";Chủ trì;";
                            newct.RoleID = ";ct;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(newct);
                            rdCT.Checked = false;
                            rdCT.Enabled = false;
                            break;
                        case "Phối hợp":
                            // Multi-person roles add every checked person not already in the flow,
                            // each one appended and rebound separately.
                            foreach (var item in selectedCB)
                            {
                                item.ParentNode = parentNode.NodeID;
                                if (lstLog.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
                                {
                                    item.Title = item.Title + "(Phối hợp)";
                                    item.RoleID = ";ph;";
                                    item.Roles = ";Phối hợp;";
                                    clear(rtvUserByPhongBan);
                                    loadTreeView(item);
                                }
                            }

                            break;
                        case "Xử lý chính":
                            var newxlc = selectedCB.FirstOrDefault();
                            newxlc.ParentNode = parentNode.NodeID;
                            if (lstLog.Where(o => o.NodeID.Equals(newxlc.NodeID)).Count() > 0) return;
                            newxlc.Title = newxlc.Title + "(Xử lý chính)";
                            newxlc.RoleID = ";xlc;";
                            newxlc.Roles = ";Xử lý chính;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(newxlc);
                            rdXLC.Checked = false;
                            rdXLC.Enabled = false;
                            break;
                        case "Để biết":
                            foreach (var item in selectedCB)
                            {
                                item.ParentNode = parentNode.NodeID;
                                if (lstLog.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
                                {
                                    item.Title = item.Title + "(Để biết)";
                                    item.RoleID = ";db;";
                                    item.Roles = ";Để biết;";
                                    clear(rtvUserByPhongBan);
                                    loadTreeView(item);
                                }
                            }

                            break;
                    }
                }
                else
                {
                    var xlcnode = lstLog.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
                    if (xlcnode == null)
                    {
                        xlcnode = lstLog.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                    }

                    if (xlcnode != null)
                    {
                        var rtn = rtvLuongXuLy.FindNodeByText(xlcnode.Title);
                        if (rtn != null)
                        {
                            rtn.Selected = true;
                        }
                    }
                }
            }
            else
            {
                var xlcnode = lstLog.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
                if (xlcnode == null)
                {
                    xlcnode = lstLog.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                }

                if (xlcnode != null)
                {
                    var rtn = rtvLuongXuLy.FindNodeByText(xlcnode.Title);
                    if (rtn != null)
                    {
                        rtn.Selected = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Visible = true;
        }
    }

    /// <summary>
    /// Discards unsaved edits by rebuilding the session flow from the stored XML, as loadDetail
    /// does.
    /// </summary>
    protected void hlLamLai_Click(object sender, EventArgs e)
    {
        loadTreeView(null);
        var listLuongXuLy =
            XuLy.Convert_LuongXuLy_toList(db.VanBanDen_nqts
                .FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"])).LuongXuLy);

        loadTreeView(null);
        var myInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == Page.User.Identity.Name);
        var filterListLuongXuLy = listLuongXuLy.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
        if (filterListLuongXuLy != null)
        {
            filterListLuongXuLy.Title = myInfo.HoVaTen + "(Người gửi)";
            filterListLuongXuLy.ParentNode = ";root;";
            filterListLuongXuLy.Roles = filterListLuongXuLy.RoleID = ";Giao việc;";

            loadTreeView(filterListLuongXuLy);
            loadAllChildNode(filterListLuongXuLy, listLuongXuLy);
        }
    }

    /// <summary>
    /// Removes the children first, recursively, and then the node, matched by Title; each removal
    /// rebinds the tree and stores the list back in Session.
    /// </summary>
    private void delNodeLuongXuLy(RadTreeNode selectedNode)
    {
        var lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

        foreach (RadTreeNode child in selectedNode.Nodes)
        {
            delNodeLuongXuLy(child);
        }

        // Re-read because the recursive calls have stored their own updates under the same key.
        lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
        lst.Remove(lst.FirstOrDefault(o => o.Title == selectedNode.Text));
        rtvLuongXuLy.DataSource = lst;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + ViewState["_PageID"]] = lst;
    }

    protected void hlXoaCB_Click(object sender, EventArgs e)
    {
        if (rtvLuongXuLy.SelectedNode == null) return;
        delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
    }

    protected void rdCT_Click(object sender, EventArgs e)
    {
    }

    protected void hlDoiXuLy_Click(object sender, EventArgs e)
    {
    }

    protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        // Hides delete for the root and its direct children, so the sender node cannot be removed;
        // for the root the first test succeeds, so its null ParentNode is never read.
        if (rtvLuongXuLy.SelectedNode.Text.Contains("Luồng xử lý") ||
            rtvLuongXuLy.SelectedNode.ParentNode.Text.Contains("Luồng xử lý"))
        {
            hlXoaCB.Visible = false;
        }
        else
        {
            hlXoaCB.Visible = true;
        }
    }

    /// <summary>
    /// Picks an icon by RoleID, with the root icon taking precedence, styles "Ý kiến:" titles
    /// orange, shows the status stamp as the tooltip and expands the path to the user's own node.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        var row = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;

        switch (row.RoleID)
        {
            case ";db;":
                e.Node.ImageUrl = "/images/Tree/chutri1.png";
                break;
            case ";ph;":
                e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                break;
            case ";xlc;":
                e.Node.ImageUrl = "/images/Tree/xuly.png";
                break;
            case ";ct;":
                e.Node.ImageUrl = "/images/Tree/chutri.png";
                break;
            case ";cd;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
            case ";Giao việc;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
        }

        if (row.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }

        if (row.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }

        e.Node.ToolTip = row.TrangThai;
        if (row.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }

    /// <summary>
    /// Expands rtn and each ancestor up to the top level.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
        {
            expandNodeByUser(rtn.ParentNode);
        }
    }

    /// <summary>
    /// Expands every branch that holds the current user, including each department copy of them.
    /// </summary>
    protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        var row = (clsCanBoXuLyTreeNode)e.Node.DataItem;
        if (row.NodeID == User.Identity.Name)
        {
            expandNodeByUser(e.Node);
        }
    }

    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllLXL.Checked)
        {
            var lstAllNode = rtvUserByPhongBan.GetAllNodes();
            foreach (var itemNode in lstAllNode)
            {
                // Only nodes whose FullPath has no "/" are checked, meaning top-level nodes;
                // unchecking clears every node.
                if (!itemNode.FullPath.Contains("/"))
                {
                    itemNode.Checked = true;
                }
            }
        }
        else
        {
            var lstAllNode = rtvUserByPhongBan.GetAllNodes();
            foreach (var itemNode in lstAllNode)
            {
                itemNode.Checked = false;
            }
        }
    }

    /// <summary>
    /// Rebinding also replaces the staff list in Session, so getSelectedCB then resolves against
    /// the new department set.
    /// </summary>
    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindCanBoTree();
    }
}
