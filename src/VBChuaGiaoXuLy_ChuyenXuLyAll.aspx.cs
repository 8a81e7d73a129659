/*
 * Forwards a batch of documents, whose ids arrive in the AllId query string, to other staff in one
 * step. On first load the page builds a department-and-staff tree and a per-page flow list. That
 * list is kept in Session under a random page id held in ViewState, and it starts with a root node
 * plus the current user as sender. Each add click turns the checked staff into flow nodes with a
 * role under the selected flow node. Submit merges that flow into every document's stored flow,
 * updates its semicolon-delimited user lists, appends a log entry and an opinion entry, and saves
 * all documents with one SubmitChanges.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Security.Cryptography;
using System.Web.Security;
using System.IO;
using System.Data.Linq;
using VOfficeProject;

public partial class VBDi_VBChuaGiaoXuLy_ChuyenXuLyAll : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in Page_Load on every request and used by bindCanBoTree and
    /// rgVBList_NeedDataSource; hlSubmit_Click declares its own local context instead.
    /// </summary>
    private DataClassesDataContext db;
    public static string folderPath = "VanBanDinqtfile";
    /// <summary>
    /// Starts as the uploads folder on disk; Page_Load appends the year and month each request, and
    /// because a new page instance is built per request the appends never pile up.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    public string resultPath = "/Uploads/" + folderPath;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        //***************Get folder path****************************************
        des += DateTime.Now.Year.ToString();
        // Year and month folders are created one level at a time, and the month is not
        // zero-padded, so month 7 gives a folder named 7.
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        des += "\\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        // URL form of the same folder, ending in a slash.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        if (!IsPostBack)
        {
            // The random id keys the Session entries, so two copies of this page open in one
            // session keep separate flow lists; ViewState carries the id across postbacks.
            ViewState["_PageID"] = new Random().Next().ToString();
            // Clears any list under this key before loadDetail creates a new flow.
            Session["LuongXuLy" + ViewState["_PageID"]] = null;
            loadDetail();
            rbCD.Enabled = true;
            rdCT.Enabled = true;
            hlXoaCB.Visible = false;
            clsSession session = new clsSession();
            List<Group> lstTemp = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lstStringGroup = new List<string>();

            foreach (Group g in lstTemp)
            {


                // Maps group display names to internal codes; both "Phó trưởng phòng" and "LDP"
                // become truongphong, and unknown groups add nothing.
                switch (g.Name)
                {
                    case "Chuyên viên": lstStringGroup.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": lstStringGroup.Add("donvi"); break;
                    case "Văn thư": lstStringGroup.Add("vanthu"); break;
                    case "Tổng hợp": lstStringGroup.Add("tonghop"); break;
                    case "CVP": lstStringGroup.Add("chanhvanphong"); break;
                    case "Lãnh đạo": lstStringGroup.Add("lanhdao"); break;
                    case "Phó trưởng phòng": lstStringGroup.Add("truongphong"); break;
                    case "LDP": lstStringGroup.Add("truongphong"); break;
                    default: break;
                }
            }

            // Only users holding chanhvanphong or truongphong keep the "Đang xử lý" status option
            // and the rdXLC role radio.
            if (lstStringGroup.Where(o => o == "chanhvanphong" || o == "truongphong").Count() < 1)
            {
                var deleteItem = this.rcbTrangThaiXuLy.FindItemByText("Đang xử lý");
                if (deleteItem != null)
                {
                    deleteItem.Remove();
                }
                rdXLC.Visible = false;

            }
        }
    }

    /// <summary>
    /// Order matters here: loadTreeView(null) stores a new list holding only the root, and the
    /// second call reads that list from Session and appends the sender to it.
    /// </summary>
    private void loadDetail()
    {
        DataClassesDataContext db1 = new DataClassesDataContext();
        List<clsUsers> lstDelete = new List<clsUsers>();
        DanhBa userObj = db1.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

        bindCanBoTree();

        // luồng xử lý
        loadTreeView(null);

        clsLuongXuLy senduser = new clsLuongXuLy();
        senduser.Title = userObj.HoVaTen + "(Người gửi)";
        senduser.NodeID = userObj.MaDanhBa;
        // ParentNode equals the root's NodeID, so the sender appears directly under the root, and
        // later nodes added under the sender carry the plain login as their ParentNode.
        senduser.ParentNode = ";root;";
        // ";Giao việc;" gets the same icon as ";cd;" in rtvLuongXuLy_NodeDataBound.
        senduser.Roles = senduser.RoleID = ";Giao việc;";
        loadTreeView(senduser);
    }

    /// <summary>
    /// Rebinding replaces the staff tree with the other department set, so any checks made in the
    /// old tree are lost.
    /// </summary>
    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindCanBoTree();
    }

    /// <summary>
    /// Builds one flat list of department nodes followed by staff nodes, and lets the tree derive
    /// the hierarchy from NodeID and ParentNode.
    /// </summary>
    private void bindCanBoTree()
    {
        var lstDanhBa = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);

        bool isDang = this.rbIsDang.SelectedValue == "1";

        // With isDang true only departments whose IsDang is true are kept; with false, departments
        // whose IsDang is null or false are kept.
        List<DM_PhongBan> lstPB = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu).ToList();

        HashSet<int> hsPB = new HashSet<int>(lstPB.Select(o => o.Id));

        List<clsCanBoXuLyTreeNode> lst = new List<clsCanBoXuLyTreeNode>();
        List<clsCanBoXuLyTreeNode> lstUser = new List<clsCanBoXuLyTreeNode>();
        foreach (DM_PhongBan itemPB in lstPB)
        {
            clsCanBoXuLyTreeNode itemTree = new clsCanBoXuLyTreeNode();
            itemTree.NodeID = itemPB.Id.ToString();
            itemTree.NodeTitle = itemPB.TenPhongBan;
            itemTree.LienHe = itemPB.TenNguoiLienHe;
            itemTree.IsPhongBan = true;
            // A department gets a parent only when that parent is in the same filtered set; for
            // example, ParentID 2 becomes ParentNode "2" if department 2 passed the filter, and
            // otherwise the department shows at the top level.
            if (itemPB.ParentID.HasValue && hsPB.Contains(itemPB.ParentID.Value))
            {
                itemTree.ParentNode = itemPB.ParentID.Value.ToString();
            }

            lst.Add(itemTree);
        }

        // Each FirstOrDefault on this table below runs its own query.
        Table<DM_ChucVu> lstChucVu = db.DM_ChucVus;
        foreach (var pb in lst)
        {
            // lstDanhBa is still a query, so it is enumerated again for every department.
            foreach (var itemUser in lstDanhBa)
            {

                // Membership is a substring test: a PhongBan value containing "#Phòng A;" places
                // the person under the department titled "Phòng A", and a person in several
                // departments appears once under each with the same NodeID.
                if (itemUser.PhongBan != null && itemUser.PhongBan.Contains("#" + pb.NodeTitle + ";"))
                {
                    clsCanBoXuLyTreeNode itemUserTree = new clsCanBoXuLyTreeNode();
                    itemUserTree.NodeID = itemUser.MaDanhBa;
                    itemUserTree.NodeTitle = itemUser.HoVaTen;
                    if (itemUser.ChucVu != null)
                    {
                        // Takes the first ';' segment of ChucVu and the part before '#' as a
                        // DM_ChucVu Id; for a value starting "4#", the title gets " - " plus the
                        // MaChucVu of Id 4, and an empty first segment adds nothing.
                        string[] ChucVuArray = itemUser.ChucVu.Split(';');
                        if (ChucVuArray[0].Count() > 0)
                        {
                            string[] arrCV = ChucVuArray[0].Split('#');
                            itemUserTree.NodeTitle += " - " + lstChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                        }
                    }

                    itemUserTree.ParentNode = pb.NodeID.ToString();
                    lstUser.Add(itemUserTree);
                }
            }
        }

        // Staff nodes follow all department nodes, so every parent id they refer to is already in
        // the list.
        foreach (var itemUserTree in lstUser)
        {
            lst.Add(itemUserTree);
        }

        rtvUserByPhongBan.DataSource = lst;
        rtvUserByPhongBan.DataTextField = "NodeTitle";
        rtvUserByPhongBan.DataFieldID = "NodeID";
        rtvUserByPhongBan.DataFieldParentID = "ParentNode";
        rtvUserByPhongBan.DataValueField = "NodeID";
        rtvUserByPhongBan.DataBind();

        // The flat list is kept so getSelectedCB can map checked node values back to these objects
        // on later postbacks.
        Session["UserByPhongBan" + ViewState["_PageID"]] = lst;

    }

    protected void rgVBList_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var queryString = Request.QueryString["AllId"];
        if (!string.IsNullOrWhiteSpace(queryString))
        {
            // 2. Lọc ID hợp lệ và loại trùng
            var idLst = new List<int>();
            // Parses a comma list, skipping blanks, non-numbers and repeats; for example, "3,
            // 5,x,3" gives [3, 5].
            foreach (var s in queryString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(s.Trim(), out var id) && !idLst.Contains(id))
                {
                    idLst.Add(id);
                }
            }

            // The projection stays deferred until the grid enumerates it.
            var query = db.VanBanDi_nqts
                .Where(vbd => idLst.Contains((int)vbd.Id))
                .Select(vbd => new
                {
                    vbd.Id,
                    vbd.SoGhiSo,
                    vbd.TrichYeu
                });

            rgVBList.DataSource = query;
        }
        else
        {
            // A missing or blank AllId leaves the grid empty.
            rgVBList.DataSource = null;
        }
    }

    /// <summary>
    /// With null, starts a new list holding only the root node; otherwise appends the row to the
    /// Session list. Either way it rebinds, saves the list back, and selects the "Chỉ đạo" node, or
    /// else the sender node, so later additions go under it by default.
    /// </summary>
    private void loadTreeView(clsLuongXuLy row)
    {
        List<clsLuongXuLy> lstTemp;
        if (row == null)
        {
            lstTemp = new List<clsLuongXuLy>();
            row = new clsLuongXuLy();
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            lstTemp.Add(row);
        }
        else
        {
            lstTemp = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            lstTemp.Add(row);
        }

        rtvLuongXuLy.DataSource = lstTemp;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + ViewState["_PageID"]] = lstTemp;

        clsLuongXuLy lxlSelectedNodeObj = (from item in lstTemp where item.Title.Contains("Chỉ đạo") select item).FirstOrDefault();
        if (lxlSelectedNodeObj == null)
        {
            lxlSelectedNodeObj = (from item in lstTemp where item.Title.Contains("Người gửi") select item).FirstOrDefault();
        }
        if (lxlSelectedNodeObj != null)
        {
            // Selection is by node text, so the chosen title must match a tree node exactly.
            var lxlSelectedNode = this.rtvLuongXuLy.FindNodeByText(lxlSelectedNodeObj.Title);
            if (lxlSelectedNode != null)
            {
                lxlSelectedNode.Selected = true;
            }
        }
    }

    /// <summary>
    /// Collects every descendant of father depth-first through ParentNode links, listing each child
    /// after its own descendants and leaving father out; for a chain A→B→C with father A the result
    /// is [C, B].
    /// </summary>
    private List<clsLuongXuLy> removeAllChild(List<clsLuongXuLy> lst, clsLuongXuLy father)
    {
        List<clsLuongXuLy> result = new List<clsLuongXuLy>();
        foreach (clsLuongXuLy item in lst)
        {
            if (item != null && item.ParentNode == father.NodeID)
            {
                result.AddRange(removeAllChild(lst, item));
                result.Add(item);
            }
        }
        return result;
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // A missing flow list, such as after session expiry, sends the user to the sorry page
            // before anything is read or changed.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
                return;
            }

            // All documents change in this one context and are saved together at the end, so an
            // exception before SubmitChanges saves none of them.
            DataClassesDataContext db = new DataClassesDataContext();
            var logUser = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

            var queryString = Request.QueryString["AllId"] ?? "";
            // Same parsing as the grid but to long; for example, "7,abc,7" yields [7].
            var idLst = queryString
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => long.TryParse(id, out var val) ? (long?)val : null)
                .Where(id => id.HasValue)
                .Select(id => id.Value)
                .Distinct()
                .ToList();

            List<VanBanDi_garlero> lstVB = db.VanBanDi_nqts.Where(o => idLst.Contains(o.Id)).ToList();
            foreach (VanBanDi_garlero item in lstVB)
            {
                // A document with no stored flow starts from an empty list.
                List<clsLuongXuLy> lstLXL = XuLy.Convert_LuongXuLy_toList_VBD(item.LuongXuLy);
                if (lstLXL == null)
                {
                    lstLXL = new List<clsLuongXuLy>();
                }

                // The user's node is matched with or without surrounding semicolons in NodeID.
                clsLuongXuLy lxlUser = lstLXL.FirstOrDefault(o => o != null && (o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name));

                if (lxlUser != null)
                {
                    // Removes everything this user forwarded earlier while keeping the user's own
                    // node, so submitting again replaces the earlier forwarding instead of adding
                    // to it.
                    var xDelete = removeAllChild(lstLXL, lxlUser);
                    foreach (var itemDelete in xDelete)
                    {
                        lstLXL.Remove(itemDelete);
                    }
                }

                List<clsLuongXuLy> lstTemp = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                clsLuongXuLy lxlCurrent = lstLXL.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);

                string lstNhomXuLy = "";

                // Walks the page's flow and copies it into the document's flow.
                foreach (clsLuongXuLy itemLXL in lstTemp)
                {
                    if (itemLXL.RoleID != null)
                    {
                        // An exact ";ct;" sets NguoiChuTri and a RoleID containing ";cd;" sets
                        // NguoiPhuTrach, both with semicolons stripped; if several nodes match,
                        // the last one wins.
                        if (itemLXL.RoleID == ";ct;")
                        {
                            item.NguoiChuTri = itemLXL.NodeID.Replace(";", "");
                        }
                        if (itemLXL.RoleID.Contains(";cd;"))
                        {
                            item.NguoiPhuTrach = itemLXL.NodeID.Replace(";", "");
                        }
                    }
                    // Skips the root and any node whose NodeID contains the login, which includes
                    // the sender node; children of the sender keep ParentNode equal to the login,
                    // so they attach under the user's existing node in the document flow.
                    if (!itemLXL.NodeID.Contains(User.Identity.Name) && !itemLXL.Title.Contains("Luồng xử lý"))
                    {
                        // A node is added only when no node with the same NodeID and RoleID
                        // exists; a new object is built from the Session node, and its id is
                        // appended to lstNhomXuLy, for example "u1;u2;".
                        if (!lstLXL.Any(o => (o != null && o.NodeID == itemLXL.NodeID && o.RoleID == itemLXL.RoleID)))
                        {
                            clsLuongXuLy lxlNew = new clsLuongXuLy();
                            lxlNew.NodeID = itemLXL.NodeID;
                            lxlNew.Title = itemLXL.Title;
                            lxlNew.ParentNode = itemLXL.ParentNode;
                            lxlNew.RoleID = itemLXL.RoleID;
                            lxlNew.Roles = itemLXL.Roles;

                            // Read, Comment
                            lxlNew.DaDoc = itemLXL.DaDoc;
                            lxlNew.DaChoYKien = itemLXL.DaChoYKien;
                            lxlNew.TrangThai = itemLXL.TrangThai;
                            lxlNew.CongViec = itemLXL.CongViec;

                            lstLXL.Add(lxlNew);
                            lstNhomXuLy += itemLXL.NodeID.Replace(";", "") + ";";
                        }
                        if (item.DanhSachNguoiXem != null) {
                            // Drops a forwarded person from DanhSachNguoiXem only where the id
                            // sits between semicolons; for example, ";u1;u2;" without u1 becomes
                            // ";u2;".
                            item.DanhSachNguoiXem = item.DanhSachNguoiXem.Replace(";" + itemLXL.NodeID.Replace(";", "") + ";", ";");
                        }
                    }
                }

                // The selected status decides which per-document user list receives the login, and
                // "Đang xử lý" or "Đã xử lý" also stamp the user's flow node with the time.
                if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
                {
                    if (lxlCurrent != null)
                    {
                        lxlCurrent.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    item.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                }
                else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                {
                    item.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                    item.DanhSachNguoiChoYKien += User.Identity.Name + ";";
                    if (lxlCurrent != null)
                    {
                        lxlCurrent.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    if (item.DanhSachNguoiDangXuLy != null)
                    {
                        // Prefixing ";" lets the first entry match too; for example, "u1;u2;"
                        // without u1 goes ";u1;u2;" → ";u2;" → "u2;".
                        item.DanhSachNguoiDangXuLy = (";" + item.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                    }
                }
                else
                {
                    // Any other status records the user as not processing.
                    item.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
                }

                // An opinion is stored on the user's node only when text was entered.
                if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                {
                    if (lxlCurrent != null)
                    {
                        lxlCurrent.DaChoYKien = txtYKienXuLy.Text;
                        lxlCurrent.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                }
                // NhomXuLyTiep is appended to without removing repeats.
                item.NhomXuLyTiep += lstNhomXuLy;
                // Adds only ids not already listed; for example, a list "u1;" and a group "u1;u2;"
                // gives "u1;u2;".
                item.DanhSachNguoiChuaXuLy += string.Concat(lstNhomXuLy.Split(';').Where(o => o.Length > 0 && !(";" + item.DanhSachNguoiChuaXuLy).Contains(";" + o + ";")).Select(o => o + ";"));

                bool existUser = false;
                if (item.DanhSachNguoiXem != null)
                {
                    // The login counts as present when it is the first entry or appears between
                    // semicolons.
                    existUser = item.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
                }
                if (!existUser)
                {
                    item.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                }

                if (!string.IsNullOrEmpty(item.DanhSachNguoiChuaXuLy))
                {
                    // Removes the current user from the not-yet-processed list, using the same
                    // prefix step as above.
                    item.DanhSachNguoiChuaXuLy = (";" + item.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }

                // Removes duplicates by trimmed NodeID and RoleID, ignoring case and keeping the
                // first of each pair, before the flow is written back.
                lstLXL = lstLXL
                    .Where(o => o != null)
                    .GroupBy(o => (o.NodeID ?? "").Trim() + "|" + (o.RoleID ?? "").Trim(), StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.First())
                    .ToList();

                item.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLXL);

                List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(item.vbdLog);
                clsNhatKy nhatKy = new clsNhatKy();
                // Log numbering is one-based: a log with 2 entries gets STT "3".
                nhatKy.STT = (lstNhatKy.Count() + 1).ToString();
                nhatKy.ID = Guid.NewGuid().ToString();
                nhatKy.User = logUser == null ? User.Identity.Name : logUser.Name;
                nhatKy.UserName = User.Identity.Name;
                nhatKy.Time = DateTime.Now;
                nhatKy.Title = "Chuyển xử lý";
                nhatKy.Body = txtYKienXuLy.Text;
                nhatKy.NhomXuLy = lstNhomXuLy;
                lstNhatKy.Add(nhatKy);
                item.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);

                List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(item.YKienXuLy);
                clsYKienXuLy yKien = new clsYKienXuLy();
                // Opinion numbering uses the count before adding, so it is zero-based, unlike the
                // log.
                yKien.STT = lstYKien.Count().ToString();
                yKien.Id = Guid.NewGuid().ToString();
                yKien.User = nhatKy.User;
                yKien.UserName = User.Identity.Name;
                yKien.Time = DateTime.Now;
                yKien.Title = "Chuyển xử lý";
                yKien.Body = txtYKienXuLy.Text;
                lstYKien.Add(yKien);
                item.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
            }

            db.SubmitChanges();
            // Runs the client function CloseAndRebind after a successful save; on an exception the
            // message is shown in lblStatus instead.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Visible = true;
        }
    }

    /// <summary>
    /// Turns checked staff-tree nodes into new flow entries by looking up their values in the
    /// Session list saved by bindCanBoTree.
    /// </summary>
    private List<clsLuongXuLy> getSelectedCB()
    {
        List<clsLuongXuLy> lstSelectedCB = new List<clsLuongXuLy>();
        var lstCanBo = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];

        foreach (RadTreeNode node in this.rtvUserByPhongBan.CheckedNodes)
        {

            // This fixed group text stands for every entry whose ParentNode is "DVTT", and each of
            // those is added.
            if (node.Text == "Các đơn vị trực thuộc cục IXVORIA")
            {
                var lstDVTT = lstCanBo.Where(o => o.ParentNode == "DVTT");
                foreach (clsCanBoXuLyTreeNode itemDVTT in lstDVTT)
                {
                    clsLuongXuLy LDDVTT = new clsLuongXuLy();
                    LDDVTT.NodeID = itemDVTT.NodeID;
                    LDDVTT.Title = itemDVTT.NodeTitle;
                    lstSelectedCB.Add(LDDVTT);
                }
            }
            else
            {
                clsCanBoXuLyTreeNode canbo = lstCanBo.FirstOrDefault(o => o.NodeID == node.Value);
                // A department node with no contact is dropped; one with a contact is replaced by
                // the entry whose NodeID equals LienHe, and only department nodes get LienHe.
                if (canbo != null && canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                    canbo = null;
                if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                {
                    canbo = lstCanBo.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                }

                clsLuongXuLy item = new clsLuongXuLy();
                // The current user is never added to their own flow.
                if (canbo != null && canbo.NodeID != User.Identity.Name)
                {
                    item.NodeID = canbo.NodeID;
                    item.Title = canbo.NodeTitle;
                    lstSelectedCB.Add(item);
                }
            }
        }

        return lstSelectedCB;
    }

    public void clear(RadTreeView mTreeView)
    {
        // Unchecking shrinks CheckedNodes, so taking index 0 each time empties it.
        while (mTreeView.CheckedNodes.Count > 0)
        {
            mTreeView.CheckedNodes[0].Checked = false;
        }
    }

    protected void hlThemCB_Click(object sender, EventArgs e)
    {
        try
        {
            this.lblStatus.Visible = false;
            List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            List<clsLuongXuLy> lstSelectedCB = getSelectedCB();
            // With nothing checked the click does nothing.
            if (lstSelectedCB.Count < 1)
            {
                return;
            }

            // With no flow node selected, the default node is selected and the method returns
            // without adding, so the user must click again.
            if (this.rtvLuongXuLy.SelectedNode == null || this.rtvLuongXuLy.SelectedNode.Text.Length <= 0)
            {
                clsLuongXuLy lxlSelectedNodeObj = (from item in lstLuongXuLy where item.Title.Contains("Chỉ đạo") select item).FirstOrDefault();
                if (lxlSelectedNodeObj == null)
                {
                    lxlSelectedNodeObj = (from item in lstLuongXuLy where item.Title.Contains("Người gửi") select item).FirstOrDefault();
                }
                if (lxlSelectedNodeObj != null)
                {
                    var lxlSelectedNode = this.rtvLuongXuLy.FindNodeByText(lxlSelectedNodeObj.Title);
                    if (lxlSelectedNode != null)
                    {
                        lxlSelectedNode.Selected = true;
                    }
                }
                return;
            }
            string lxlParentText = this.rtvLuongXuLy.SelectedNode.Text;

            // The parent is found by exact title, so titles in the flow must be unique.
            clsLuongXuLy lxlSelectedParentNode = (from item in lstLuongXuLy where item.Title == lxlParentText select item).FirstOrDefault();

            // Later radio checks override earlier ones, and "Để biết" is used when none is
            // checked.
            string sType = "Để biết";
            if (rbCD.Checked)
                sType = "Chỉ đạo";

            if (rdCT.Checked)
                sType = "Chủ trì";

            if (rdPH.Checked)
                sType = "Phối hợp";

            if (rdXLC.Checked)
                sType = "Xử lý chính";

            switch (sType)
            {
                case "Chỉ đạo":
                    // Single-person roles take only the first checked person, and a person already
                    // anywhere in the flow stops the add.
                    clsLuongXuLy lxlCD = lstSelectedCB.FirstOrDefault();
                    lxlCD.ParentNode = lxlSelectedParentNode.NodeID;
                    if (lstLuongXuLy.Where(o => o.NodeID.Equals(lxlCD.NodeID)).Count() > 0)
                        return;
                    lxlCD.Title += "(Chỉ đạo)";
                    lxlCD.Roles = ";Chỉ đạo;";
                    lxlCD.RoleID = ";cd;";
                    clear(rtvUserByPhongBan);
                    // After a "Chỉ đạo" node is added, loadTreeView selects it, so later additions
                    // default under it; the radio is disabled so only one can be added.
                    loadTreeView(lxlCD);
                    rbCD.Checked = false;
                    rbCD.Enabled = false;
                    break;
                case "Chủ trì":
                    clsLuongXuLy lxlCT = lstSelectedCB.FirstOrDefault();
                    lxlCT.ParentNode = lxlSelectedParentNode.NodeID;
                    if (lstLuongXuLy.Where(o => o.NodeID.Equals(lxlCT.NodeID)).Count() > 0)
                        return;
                    lxlCT.Title += "(Chủ trì)";
                    lxlCT.Roles = ";Chủ trì;";
                    lxlCT.RoleID = ";ct;";
                    clear(rtvUserByPhongBan);
                    loadTreeView(lxlCT);
                    rdCT.Checked = false;
                    rdCT.Enabled = false;
                    break;
                case "Phối hợp":
                    // Multi-person roles add every checked person not yet in the flow, rebinding
                    // the tree after each one.
                    foreach (clsLuongXuLy lxlPH in lstSelectedCB)
                    {
                        lxlPH.ParentNode = lxlSelectedParentNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(lxlPH.NodeID)).Count() <= 0)
                        {
                            lxlPH.Title += "(Phối hợp)";
                            lxlPH.RoleID = ";ph;";
                            lxlPH.Roles = ";Phối hợp;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(lxlPH);
                        }
                    }
                    break;
                case "Xử lý chính":
                    clsLuongXuLy lxlXuLy = lstSelectedCB.FirstOrDefault();
                    if (lxlXuLy != null)
                    {
                        lxlXuLy.ParentNode = lxlSelectedParentNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(lxlXuLy.NodeID)).Count() > 0)
                            return;
                        lxlXuLy.Title += "(Xử lý chính)";
                        lxlXuLy.RoleID = ";xlc;";
                        lxlXuLy.Roles = ";Xử lý chính;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(lxlXuLy);
                    }
                    rdXLC.Enabled = false;
                    break;
                case "Để biết":
                    foreach (clsLuongXuLy lxlDB in lstSelectedCB)
                    {
                        lxlDB.ParentNode = lxlSelectedParentNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(lxlDB.NodeID)).Count() <= 0)
                        {
                            lxlDB.Title += "(Để biết)";
                            lxlDB.RoleID = ";db;";
                            lxlDB.Roles = ";Để biết;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(lxlDB);
                        }
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Visible = true;
        }
    }

    /// <summary>
    /// Checking marks only top-level nodes, whose FullPath has no "/"; unchecking clears every
    /// node.
    /// </summary>
    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (this.cbCheckAllLXL.Checked)
        {
            var nodes = this.rtvUserByPhongBan.GetAllNodes();
            foreach (var node in nodes)
            {
                if (!node.FullPath.Contains("/"))
                {
                    node.Checked = true;
                }
            }
        }
        else
        {
            var nodes = this.rtvUserByPhongBan.GetAllNodes();
            foreach (var node in nodes)
            {
                node.Checked = false;
            }
        }
    }

    protected void hlLamLai_Click(object sender, EventArgs e)
    {
        // A plain GET with the same AllId runs the first-load path again, so the flow starts over
        // under a new page id.
        Response.Redirect("VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId=" + Request.QueryString["AllId"]);
    }

    /// <summary>
    /// Removes the selected node and all its descendants from the Session list by matching titles,
    /// then rebinds; a title with no match removes nothing.
    /// </summary>
    private void delNodeLuongXuLy(RadTreeNode selectedNode)
    {
        List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
        foreach (RadTreeNode childNode in selectedNode.GetAllNodes())
        {
            lstLuongXuLy.Remove(lstLuongXuLy.FirstOrDefault(o => o.Title == childNode.Text));
        }

        lstLuongXuLy.Remove(lstLuongXuLy.FirstOrDefault(o => o.Title == selectedNode.Text));
        rtvLuongXuLy.DataSource = lstLuongXuLy;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session["LuongXuLy" + ViewState["_PageID"]] = lstLuongXuLy;
    }

    protected void hlXoaCB_Click(object sender, EventArgs e)
    {
        delNodeLuongXuLy(this.rtvLuongXuLy.SelectedNode);
    }

    protected void rdCT_Click(object sender, EventArgs e)
    {

    }
    protected void hlDoiXuLy_Click(object sender, EventArgs e)
    {

    }

    protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        // The delete button is hidden for the root and its direct children, so the root and the
        // sender node cannot be deleted.
        if (rtvLuongXuLy.SelectedNode.Text.Contains("Luồng xử lý") || rtvLuongXuLy.SelectedNode.ParentNode.Text.Contains("Luồng xử lý"))
        {
            hlXoaCB.Visible = false;
        }
        else
        {
            hlXoaCB.Visible = true;
        }
    }
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        clsLuongXuLy entity = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;
        // The icon follows RoleID, and root nodes are then overridden with the category icon.
        switch (entity.RoleID)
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
        if (entity.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }

        // Titles containing "Ý kiến:" are styled with the orange class, and each node's tooltip
        // shows its status text.
        if (entity.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }

        e.Node.ToolTip = entity.TrangThai;

        // Nodes belonging to the current user open their whole ancestor chain.
        if (entity.NodeID == User.Identity.Name)
        {
            expandNodeByUser(e.Node);
        }
    }
    /// <summary>
    /// Walks up through parents until level 0, expanding each one.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
        {
            this.expandNodeByUser(rtn.ParentNode);
        }
    }
}
