/*
 * Forwards a batch of incoming documents, whose ids come from the AllId query string, along one
 * processing flow that the user builds on the page. Page_Load makes a per-year and per-month
 * upload folder path. On first load it also draws a random page key that scopes the Session
 * entries holding the flow list and the staff tree. The user checks staff or departments in
 * rtvUserByPhongBan and picks a role, then hlThemCB_Click appends rows to the flow list in Session
 * and loadTreeView rebinds rtvLuongXuLy from it. hlSubmit_Click merges that flow into each listed
 * document the user takes part in, updates its person lists, log and opinions, and saves
 * everything with one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web.Security;
using VOfficeProject.QuyTrinh;

namespace VOfficeProject.VBDen
{
    public class VBChuaXuLy_ChuyenXuLyAll : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load on every request; bindCanBoTree and rgVBList_NeedDataSource read
        /// this field, so they depend on Page_Load having run first.
        /// </summary>
        DataClassesDataContext db;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected Label lblStatus;
        protected RadPane Radpane2;
        protected RadGrid rgVBList;
        protected RadioButtonList rbIsDang;
        protected TextBox txtYKienXuLy;
        protected RadComboBox rcbTrangThaiXuLy;
        protected CheckBox cbCheckAllLXL;
        protected RadTreeView rtvUserByPhongBan;
        protected RadButton rbCD;
        protected RadButton rdCT;
        protected RadButton rdXLC;
        protected RadButton rdPH;
        protected RadButton rdpDeBiet;
        protected LinkButton hlThemCB;
        protected LinkButton hlLamLai;
        protected LinkButton hlXoaCB;
        protected RadTreeView rtvLuongXuLy;
        public static string folderPath = "VanBanDennqtfile";
        /// <summary>
        /// Physical upload path; Page_Load appends the year folder and then the month folder to it
        /// on each request.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Web-relative form of the same folder; Page_Load appends "/year/month/" to match des.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            // Year and month folders are created one level at a time; the month is appended
            // without a leading zero, so month folders are named 1 to 12.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des += @"\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // Random key that suffixes every Session key of this page, so two copies of the
                // page open in one session keep separate flow lists and staff trees.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Resets this page's flow list before loadDetail seeds it with the root and sender
                // rows.
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
                rbCD.Enabled = true;
                rdCT.Enabled = true;
                hlXoaCB.Visible = false;
                var _session = new clsSession();
                var lst = _session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstRole = new List<string>();
                // Maps each group name of the user to role codes: "Văn thư đến" yields two codes,
                // two names both map to "truongphong", and a name with no case adds nothing.
                foreach (var item in lst)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstRole.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstRole.Add("donvi");
                            break;
                        case "Văn thư đến":
                            lstRole.Add("vanthuden");
                            lstRole.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            lstRole.Add("vanthudi");
                            break;
                        case "Văn thư":
                            lstRole.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstRole.Add("tonghop");
                            break;
                        case "CVP":
                            lstRole.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstRole.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstRole.Add("truongphong");
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the signed-in user's directory entry, taking the lowest ThuTu if several match.
        /// Without an entry or a department it shows a message and stops, so neither tree is bound
        /// and the flow Session entry stays null, which later makes hlSubmit_Click redirect.
        /// </summary>
        private void loadDetail()
        {
            var db = new DataClassesDataContext();

            var listRole = new List<clsUsers>();


            var getUser = db.DanhBas.Where(o => o.TrangThai != true).OrderBy(o => o.HoVaTen);

            var lstPhongBan = (from o in db.DM_PhongBans select o);
            var checkTK = db.DanhBas.OrderBy(o => o.ThuTu).FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name);
            if (checkTK == null || checkTK.PhongBan == null)
            {
                lblStatus.Text = "Tài khoản này không thuộc phòng ban nào";
                lblStatus.Visible = true;
                return;
            }
            bindCanBoTree();

            // The null call starts a fresh list holding only the root and stores it in Session;
            // the next call appends the sender row to that stored list.
            loadTreeView(null);
            var row = new clsLuongXuLy();
            row.Title = checkTK.HoVaTen + "(Người gửi)";
            // NodeIDs in the flow are accounts wrapped in ';', for example ";nva;", and the sender
            // hangs directly under ";root;".
            row.NodeID = ";" + checkTK.MaDanhBa + ";";
            row.ParentNode = ";root;";
            // ";Giao việc;" is the role code that rtvLuongXuLy_NodeDataBound draws with the chidao
            // icon.
            row.Roles = row.RoleID = ";Giao việc;";
            loadTreeView(row);
        }
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the staff tree when the user switches between the two department groups.
            bindCanBoTree();
        }

        /// <summary>
        /// Builds one flat list of department nodes followed by staff nodes, binds it to
        /// rtvUserByPhongBan through NodeID/ParentNode, and keeps it in Session so getSelectedCB
        /// can map checked node values back to entries.
        /// </summary>
        private void bindCanBoTree()
        {
            // Only staff with TrangThai true appear, ordered by ThuTu.
            var getUser = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            var isDang = rbIsDang.SelectedValue == "1";
            // Value "1" keeps departments whose IsDang is true; any other value keeps those whose
            // IsDang is null or false. Only departments with TrangThai true are included either
            // way.
            var lstPB = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu).ToList();
            // A department gets its ParentID as parent only when that parent is also in the
            // filtered list; otherwise ParentNode stays null and the department shows at the top
            // level.
            var lstPhongBanIDs = new HashSet<int>(lstPB.Select(o => o.Id));
            List<clsCanBoXuLyTreeNode> lstPhongBan = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> lstUserXuLy = new List<clsCanBoXuLyTreeNode>();
            foreach (var phongban in lstPB)
            {
                var item = new clsCanBoXuLyTreeNode();
                // Department nodes use the numeric Id as NodeID, while staff nodes use MaDanhBa,
                // so both kinds share one id space in the tree.
                item.NodeID = phongban.Id.ToString();
                item.NodeTitle = phongban.TenPhongBan;
                // getSelectedCB later looks this value up as a staff NodeID to redirect a checked
                // department to that entry.
                item.LienHe = phongban.TenNguoiLienHe;
                item.IsPhongBan = true;
                if (phongban.ParentID != null)
                {
                    if (lstPhongBanIDs.Contains((int)phongban.ParentID))
                        item.ParentNode = phongban.ParentID.ToString();
                }
                lstPhongBan.Add(item);
            }
            var ldChidao = db.DM_ChucVus;
            foreach (var itemPb in lstPhongBan)
            {
                foreach (var user in getUser)
                {
                    // Membership is a text match of "#" + department name + ";" inside the user's
                    // PhongBan string. With "5#Phòng X;7#Phòng Y;" the user gets one node under
                    // each of the two departments, both with the same NodeID.
                    if (user.PhongBan != null && user.PhongBan.Contains("#" + itemPb.NodeTitle + ";"))
                    {
                        var item = new clsCanBoXuLyTreeNode();
                        item.NodeID = user.MaDanhBa;
                        item.NodeTitle = user.HoVaTen;
                        if (user.ChucVu != null)
                        {
                            // Only the first ChucVu entry counts: its part before '#' is parsed as
                            // a DM_ChucVus Id. For "3#...;" the title becomes "Name - " plus the
                            // MaChucVu of Id 3. An empty first entry leaves the title unchanged.
                            var arrCV = user.ChucVu.Split(';');
                            if (arrCV[0].Count() > 0)
                            {
                                var arrCV2 = arrCV[0].Split('#');
                                item.NodeTitle += " - " + ldChidao.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV2[0])).MaChucVu;
                            }
                        }
                        item.ParentNode = itemPb.NodeID.ToString();
                        lstUserXuLy.Add(item);
                    }
                }
            }
            // Staff are appended after all departments, so the list holds departments first and
            // then staff.
            foreach (var userXuLy in lstUserXuLy)
            {
                lstPhongBan.Add(userXuLy);
            }
            rtvUserByPhongBan.DataSource = lstPhongBan;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();
            Session["UserByPhongBan" + ViewState["_PageID"]] = lstPhongBan;
        }

        protected void rgVBList_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // AllId is a comma-separated list. Entries that are not integers are skipped and
            // duplicates are dropped, so "5, 7,,x,5" yields [5, 7].
            var list = Request.QueryString["AllId"];
            if(!string.IsNullOrWhiteSpace(list))
            {
                List<int> idLst = new List<int>();
                var ids = list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var itemid in ids)
                {
                    if (int.TryParse(itemid.Trim(), out int id))
                    {
                        if (!idLst.Contains(id))
                        {
                            idLst.Add(id);
                        }
                    }
                }

                // Only Id, SoGhiSo and TrichYeu are projected; hlSubmit_Click reads each row's Id
                // data key and reloads the full document itself.
                rgVBList.DataSource = db.VanBanDen_nqts.Where(vbd => idLst.Contains((int)vbd.Id))
                                                        .Select(vbd => new { vbd.Id, vbd.SoGhiSo, vbd.TrichYeu });
            }
            else
            {
                // Without ids the grid has no rows, so hlSubmit_Click has nothing to process.
                rgVBList.DataSource = null;
            }
        }

        /// <summary>
        /// With null, starts a new list that holds only the root row. Otherwise it appends the row
        /// to the list already in Session, which an earlier null call must have stored. It then
        /// rebinds the whole tree, stores the list back, and selects a default parent node.
        /// </summary>
        private void loadTreeView(clsLuongXuLy row)
        {
            var lstLuongXuLy = new List<clsLuongXuLy>();
            if (row == null)
            {
                row = new clsLuongXuLy();
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                lstLuongXuLy.Add(row);
            }
            else
            {
                lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                lstLuongXuLy.Add(row);
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + ViewState["_PageID"]] = lstLuongXuLy;
            // Titles carry a role suffix such as "(Chỉ đạo)" or "(Người gửi)", so this selects the
            // first direction node if one exists, else the sender node. New rows then attach under
            // it when nothing else is selected.
            var chidao = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (chidao == null)
                chidao = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            if (chidao != null)
            {
                // FindNodeByText returns the first node with that title, so the selection follows
                // the title and not the row object.
                var n2 = rtvLuongXuLy.FindNodeByText(chidao.Title);
                if (n2 != null)
                    n2.Selected = true;
            }
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // A null flow means the session expired or loadDetail stopped early, and the user
                // is sent to the sorry page instead.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    this.Response.Redirect("/PopupSorry.aspx");
                    return;
                }
                // This local context shadows the field. All document changes are tracked by it and
                // written by the single SubmitChanges at the end, so an exception on any document
                // saves none of them and only shows the message.
                var db = new DataClassesDataContext();
                // Used only for the display name written to the log and the opinion; when there is
                // no match the account name is used instead.
                var currentUser = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                foreach (GridDataItem item in rgVBList.MasterTableView.Items)
                {
                    var Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                    if (vb != null)
                    {
                        var list = XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy) ?? new List<clsLuongXuLy>();
                        string u = this.User.Identity.Name;
                        // Skips a document unless the user is its approver, a node of its stored
                        // flow, or in one of its four person lists. Those lists are ';'-terminated
                        // accounts such as "a;b;", so a match is either "u;" at the start or ";u;"
                        // inside.
                        if (vb.NguoiPheDuyet != u && !list.Any(o => o.NodeID == u || o.NodeID.Contains(";" + u + ";"))
                            && !new[] { vb.DanhSachNguoiChuaXuLy, vb.DanhSachNguoiDangXuLy, vb.DanhSachNguoiDaXuLy, vb.DanhSachNguoiKhongXuLy }.Any(l => l != null && (l.StartsWith(u + ";") || l.Contains(";" + u + ";"))))
                        {
                            continue;
                        }
                        // The same Session flow list is merged into every selected document.
                        var lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                        var NhomXuLyTiep = "";
                        foreach (var node in lstLuongXuLy)
                        {
                            if (node.RoleID != null)
                            {
                                // A ";ct;" node sets the lead person only when the user is the
                                // approver. The department name is the text after '#' in the lead
                                // person's first PhongBan entry, so "5#Phòng X;..." gives "Phòng
                                // X".
                                if (node.RoleID == ";ct;" && vb.NguoiPheDuyet == this.User.Identity.Name)
                                {
                                    vb.NguoiChuTri = node.NodeID.Replace(";", "");
                                    var phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiChuTri)).PhongBan;
                                    if (phongban != null)
                                    {
                                        if (phongban.Contains("#"))
                                        {
                                            var splitPhongBan = phongban.Split(';')[0].Split('#');
                                            vb.PhongXuLy = splitPhongBan[1];
                                        }
                                    }
                                }
                                // Accepted only when the node's parent is the current lead person.
                                // The flow list keeps insertion order, so a ";ct;" node added
                                // earlier has already set NguoiChuTri in this loop.
                                if (node.RoleID == ";xlc;" && node.ParentNode.Replace(";", "") == vb.NguoiChuTri)
                                {
                                    vb.NguoiXuLyChinh = node.NodeID.Replace(";", "");
                                }
                                if (node.RoleID.Contains(";cd;") && vb.NguoiPheDuyet == this.User.Identity.Name)
                                {
                                    vb.NguoiPhuTrach = node.NodeID.Replace(";", "");
                                }
                            }
                            // A node titled "Xử lý chính" appends its account plus ';' to
                            // NguoiXuLyChinh. When the list is null, += on null starts it with
                            // that text; otherwise the append happens only if the current user is
                            // not already in the list.
                            if (node.Title.Contains("Xử lý chính"))
                            {
                                if (vb.NguoiXuLyChinh == null)
                                {
                                    vb.NguoiXuLyChinh += node.NodeID.Replace(";", "") + ";";
                                }
                                else if (!vb.NguoiXuLyChinh.StartsWith(this.User.Identity.Name + ";") && !vb.NguoiXuLyChinh.Contains(";" + this.User.Identity.Name + ";"))
                                {
                                    vb.NguoiXuLyChinh += node.NodeID.Replace(";", "") + ";";
                                }
                            }

                            // Merges a flow node into the document unless its NodeID contains the
                            // user's account (such as the sender row), it is the root, or a node
                            // with the same NodeID and RoleID already exists. Each merged account
                            // goes into NhomXuLyTiep as "a;b;".
                            if (!node.NodeID.Contains(this.User.Identity.Name) && !node.Title.Contains("Luồng xử lý") && !list.Any(o => o.NodeID == node.NodeID && o.RoleID == node.RoleID))
                            {
                                list.Add(node);
                                NhomXuLyTiep += node.NodeID.Replace(";", "") + ";";
                            }
                                
                        }

                        // Adds the user to the viewer list at most once, using the same
                        // start-or-inside match.
                        var existsNguoiXem = false;
                        if (vb.DanhSachNguoiXem != null)
                        {
                            existsNguoiXem = vb.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";")
                                || vb.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
                        }
                        if (!existsNguoiXem)
                        {
                            vb.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                        }
                        // The user's own node in the merged flow is matched with or without the
                        // ';' wrapping; it may be null, and the status and opinion writes below
                        // then skip it.
                        var itemCurrent = list.FirstOrDefault(o => o.NodeID == ";" + this.User.Identity.Name + ";" || o.NodeID == this.User.Identity.Name);
                        // The combo text picks the list: "Đang xử lý" adds the user to the
                        // in-progress list, and "Đã xử lý" adds the user to the done and opinion
                        // lists. Any other text adds the user to the not-processing list.
                        if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
                        {
                            if (itemCurrent != null)
                                itemCurrent.TrangThai = "Đang xử lý " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                            vb.DanhSachNguoiDangXuLy += this.User.Identity.Name + ";";
                        }
                        else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                        {
                            vb.DanhSachNguoiDaXuLy += this.User.Identity.Name + ";";
                            vb.DanhSachNguoiChoYKien += this.User.Identity.Name + ";";
                            if (itemCurrent != null)
                            {
                                itemCurrent.TrangThai = "Đã xử lý " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                                itemCurrent.ThoiGianChoYKien = System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                            }
                            if (vb.DanhSachNguoiDangXuLy != null)
                            {
                                // Prefixing ';' makes a leading entry take the ";u;" form too, so
                                // every occurrence is removed. For example "u;v;" becomes ";u;v;",
                                // then ";v;", then "v;".
                                vb.DanhSachNguoiDangXuLy = (";" + vb.DanhSachNguoiDangXuLy).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                            }
                        }
                        else
                        {
                            vb.DanhSachNguoiKhongXuLy += this.User.Identity.Name + ";";
                        }
                        // The opinion is stored on the user's own node only when text was entered
                        // and the node exists.
                        if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0 && itemCurrent != null)
                        {
                            itemCurrent.DaChoYKien = txtYKienXuLy.Text;
                            itemCurrent.ThoiGianChoYKien = System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        }
                        // New recipients are added to both lists, and then the user is removed
                        // from the not-yet-processed list with the same prefix trick.
                        vb.NhomXuLyTiep += NhomXuLyTiep;
                        vb.DanhSachNguoiChuaXuLy += NhomXuLyTiep;
                        if (!string.IsNullOrEmpty(vb.DanhSachNguoiChuaXuLy)) 
                        {
                            vb.DanhSachNguoiChuaXuLy = (";" + vb.DanhSachNguoiChuaXuLy).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1); 
                        }
                        vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(list);
                        var logs = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                        var log = new clsNhatKy();
                        // Log numbers start at 1: with three existing entries the new STT is "4".
                        log.STT = (logs.Count() + 1).ToString();
                        log.ID = Guid.NewGuid().ToString();
                        log.User = currentUser == null ? this.User.Identity.Name : currentUser.Name;
                        log.UserName = this.User.Identity.Name;
                        log.Time = System.DateTime.Now;
                        log.Title = "Chuyển xử lý";
                        log.Body += txtYKienXuLy.Text;
                        log.NhomXuLy = NhomXuLyTiep;
                        logs.Add(log);
                        vb.vbdLog = XuLy.Convert_NhatKy_ToXML(logs);
                        var YKiens = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                        var yk = new clsYKienXuLy();
                        // Opinion numbers start at 0, unlike the log: with no existing opinions
                        // the new STT is "0".
                        yk.STT = (YKiens.Count()).ToString();
                        yk.Id = Guid.NewGuid().ToString();
                        yk.User = log.User;
                        yk.UserName = this.User.Identity.Name;
                        yk.Time = System.DateTime.Now;
                        yk.Title = "Chuyển xử lý";
                        yk.Body = txtYKienXuLy.Text;
                        YKiens.Add(yk);
                        vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKiens);
                        // A returned document goes back to in-progress; every other state is left
                        // unchanged.
                        if (vb.TrangThai != null)
                        {
                            if (vb.TrangThai == (int)VBD_TrangThai.TraLai)
                            {
                                vb.TrangThai = (byte)VBD_TrangThai.DangXuLy;
                            }
                        }
                    }
                }
                // One save covers every processed document in the grid.
                db.SubmitChanges();
                // Runs the client function CloseAndRebind once the page reloads in the browser.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // Any failure is shown on the page, and because SubmitChanges was not reached, no
                // document is saved.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Turns checked staff-tree nodes into new flow rows with NodeID wrapped in ';', for
        /// example ";nva;". These rows are new objects each call, so callers can change their
        /// titles before adding them.
        /// </summary>
        private List<clsLuongXuLy> getSelectedCB()
        {
            var result = new List<clsLuongXuLy>();
            var lstUser = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];
            foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
            {
                // This fixed label expands into one row for every entry whose ParentNode is
                // "DVTT". These rows skip the current-user check used below.
                if (node.Text == "Các đơn vị trực thuộc cục IXVORIA")
                {
                    foreach (var item in lstUser.Where(o => o.ParentNode == "DVTT"))
                    {
                        var phongban = new clsLuongXuLy();
                        phongban.NodeID = ";" + item.NodeID + ";";
                        phongban.Title = item.NodeTitle;
                        result.Add(phongban);
                    }
                }
                else
                {
                    // A department without a contact is dropped. Any entry with LienHe is replaced
                    // by the entry whose NodeID equals LienHe, and the row is added only if an
                    // entry was found and it is not the signed-in user.
                    var canbo = lstUser.FirstOrDefault(o => o.NodeID == node.Value);
                    if (canbo != null && canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                    {
                        canbo = null;
                    }
                    if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                    {
                        canbo = lstUser.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                    }
                    var phongban = new clsLuongXuLy();
                    if (canbo != null && canbo.NodeID != this.User.Identity.Name)
                    {
                        phongban.NodeID = ";" + canbo.NodeID + ";";
                        phongban.Title = canbo.NodeTitle;
                        result.Add(phongban);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Unchecking a node removes it from CheckedNodes, so reading index 0 each time empties the
        /// collection and ends the loop.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                // clear the checked nodes collection
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }
        /// <summary>
        /// Adds the checked staff to the flow under the selected node with the chosen role. A
        /// NodeID already anywhere in the flow is never added again, so each account appears once
        /// whatever its role.
        /// </summary>
        protected void hlThemCB_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                var lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                var lstPhongBanSelected = getSelectedCB();
                // With nothing checked, the flow is left unchanged.
                if (lstPhongBanSelected.Count < 1)
                {
                    return;
                }
                // With no flow node selected, this only reselects the default parent and returns;
                // the user must click again to add.
                if (rtvLuongXuLy.SelectedNode == null || rtvLuongXuLy.SelectedNode.Text.Length <= 0)
                {
                    var rootNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
                    if (rootNode == null)
                        rootNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                    if (rootNode != null)
                    {
                        var n2 = rtvLuongXuLy.FindNodeByText(rootNode.Title);
                        if (n2 != null)
                            n2.Selected = true;
                    }
                    return;
                }
                var lxlParentText = rtvLuongXuLy.SelectedNode.Text;
                // The parent row is found by title, so when two rows share a title the first one
                // wins.
                var lxlParent = lstLuongXuLy.FirstOrDefault(o => o.Title == lxlParentText);
                //Lấy thông tin vai trò
                string Role = "Để biết";
                // The role checks run in order and later ones override earlier ones, so "Xử lý
                // chính" beats "Phối hợp", which beats "Chủ trì" and "Chỉ đạo". With none checked
                // the role is "Để biết".
                if (rbCD.Checked == true)
                {
                    Role = "Chỉ đạo";
                }
                if (rdCT.Checked == true)
                {
                    Role = "Chủ trì";
                }
                if (rdPH.Checked == true)
                {
                    Role = "Phối hợp";
                }
                if (rdXLC.Checked == true)
                {
                    Role = "Xử lý chính";
                }
                switch (Role)
                {
                    case "Chỉ đạo":
                        // Single-person roles take only the first checked entry and ignore the
                        // rest.
                        var chiDao = lstPhongBanSelected.FirstOrDefault();
                        chiDao.ParentNode = lxlParent.NodeID;
                        var checkChiDao = lstLuongXuLy.Where(o => o.NodeID.Equals(chiDao.NodeID)).Count();
                        // Returning here leaves the checks and buttons as they are, so nothing
                        // changes when the person is already in the flow.
                        if (checkChiDao > 0)
                            return;
                        chiDao.Title += "(Chỉ đạo)";
                        chiDao.Roles = ";Chỉ đạo;";
                        chiDao.RoleID = ";cd;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(chiDao);
                        // Once a direction row is added, the button is unchecked and disabled, so
                        // only one direction row can be added until the page is reloaded.
                        rbCD.Checked = false;
                        rbCD.Enabled = false;
                        break;
                    case "Chủ trì":
                        var chutri = lstPhongBanSelected.FirstOrDefault();
                        chutri.ParentNode = lxlParent.NodeID;
                        var checkChuTri = lstLuongXuLy.Where(o => o.NodeID.Equals(chutri.NodeID)).Count();
                        if (checkChuTri > 0)
                            return;
                        chutri.Title += "(Chủ trì)";
                        chutri.Roles = ";Chủ trì;";
                        chutri.RoleID = ";ct;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(chutri);
                        rdCT.Checked = false;
                        rdCT.Enabled = false;
                        break;
                    case "Phối hợp":
                        // Each new coordinating entry is added and rebound one at a time, and
                        // entries already in the flow are skipped silently.
                        foreach (var item in lstPhongBanSelected)
                        {
                            item.ParentNode = lxlParent.NodeID;
                            var checkPhoiHop = lstLuongXuLy.Where(o => o.NodeID.Equals(item.NodeID)).Count();
                            if (checkPhoiHop <= 0)
                            {
                                item.Title += "(Phối hợp)";
                                item.RoleID = ";ph;";
                                item.Roles = ";Phối hợp;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(item);
                            }
                        }
                        break;
                    case "Xử lý chính":
                        var xuly = lstPhongBanSelected.FirstOrDefault();
                        if (xuly != null)
                        {
                            xuly.ParentNode = lxlParent.NodeID;
                            var checkXuLy = lstLuongXuLy.Where(o => o.NodeID.Equals(xuly.NodeID)).Count();
                            if (checkXuLy <= 0)
                            {
                                xuly.Title += "(Xử lý chính)";
                                xuly.RoleID = ";xlc;";
                                xuly.Roles = ";Xử lý chính;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(xuly);
                            }
                            else
                            {
                                return;
                            }
                        }
                        // Disabled after an add, so only one main-handler row can be added until
                        // the page is reloaded.
                        rdXLC.Enabled = false;
                        break;
                    case "Để biết":
                        foreach (var item in lstPhongBanSelected)
                        {
                            item.ParentNode = lxlParent.NodeID;
                            var checkPhoiHop = lstLuongXuLy.Where(o => o.NodeID.Equals(item.NodeID)).Count();
                            if (checkPhoiHop <= 0)
                            {
                                item.Title += "(Để biết)";
                                // ";db;" is drawn with the chutri1 icon in
                                // rtvLuongXuLy_NodeDataBound.
                                item.RoleID = ";db;";
                                item.Roles = ";Để biết;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(item);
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
        protected void hlLamLai_Click(object sender, EventArgs e)
        {
            // Reloading with the same AllId draws a new page key on first load, so the flow starts
            // over with just the root and sender rows.
            this.Response.Redirect("VBChuaXuLy_ChuyenXuLyAll.aspx?AllId=" + HttpUtility.UrlEncode(this.Request.QueryString["AllId"]));
        }
        /// <summary>
        /// Removes the selected node and all its descendants from the Session flow. Each removal
        /// matches the first row with the same title, and a missing row makes Remove return false
        /// without error. The tree is then rebound.
        /// </summary>
        private void delNodeLuongXuLy(RadTreeNode selectedNode)
        {
            var lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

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
            // hlXoaCB is visible only for nodes below the root's direct children, as set in
            // rtvLuongXuLy_NodeClick.
            delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
        }
        protected void rdCT_Click(object sender, EventArgs e)
        {

        }
        protected void hlDoiXuLy_Click(object sender, EventArgs e)
        {

        }

        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            // Checking selects only top-level nodes, those whose FullPath has no '/'; unchecking
            // clears every node.
            if (cbCheckAllLXL.Checked)
            {
                var nodes = rtvUserByPhongBan.GetAllNodes();
                foreach (var item in nodes)
                {
                    if (!item.FullPath.Contains("/"))
                    {
                        item.Checked = true;
                    }
                }
            }
            else
            {
                var nodes = rtvUserByPhongBan.GetAllNodes();
                foreach (var item in nodes)
                {
                    item.Checked = false;
                }
            }
        }

        protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            // The root text is tested first, so the root's missing parent is never read. The root
            // and its direct children, such as the sender row, cannot be deleted.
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
            // Each node's icon comes from its RoleID, and the root icon overrides it. The tooltip
            // shows the stored status.
            var item = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;

            switch (item.RoleID)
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
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = item.TrangThai;
            // The user's own node is expanded together with all its ancestors.
            if (item.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands this node, then walks up through the parents until level 0.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn) 
        {
            rtn.Expanded = true;
            if (rtn.Level > 0) 
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
    }
}
