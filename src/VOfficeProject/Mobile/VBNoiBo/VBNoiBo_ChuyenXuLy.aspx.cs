/*
 * Lets a user who already appears in an internal document's processing flow forward it to other
 * staff and record their own processing state. On first load it builds a department-and-staff tree
 * limited to what the current user may see, binds it to rtvUserByPhongBan, and keeps the tree data
 * and an initially empty list of new flow rows in Session, keyed by a random page id held in
 * ViewState. Checking tree nodes maps each node to a flow row through getSelectedCB, tags it with
 * a role and adds it to that Session list; unchecking removes the row. hlSubmit_Click merges those
 * rows into the document's XML flow, moves the user between the status lists, appends log and
 * comment entries, saves once and redirects back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.Linq.SqlClient;

namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBNoiBo_ChuyenXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request; the postback event handlers run after
        /// Page_Load, so they can use it.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            if (!IsPostBack)
            {
                // A random id per page instance, kept in ViewState, is appended to every Session
                // key, so two open copies of this page in one session keep separate lists.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Holds the rows picked in the tree; checkNode adds and removes rows, and
                // hlSubmit_Click reads them.
                Session["LuongXuLy" + ViewState["_PageID"]] = new List<clsLuongXuLy>();
                // Phối hợp is the default role for the first nodes checked.
                rdPH.Checked = true;
                loadDetail();
            }
        }
        /// <summary>
        /// Follows Session["PreviousPage"] only when it is a local path starting with a single "/";
        /// a value starting with "//" would point to another host and falls back to the default
        /// page. Callers return after this call, because page code keeps running after the
        /// redirect.
        /// </summary>
        private void RedirectPrePage()
        {
            string previousPage = Session["PreviousPage"] as string;
            if (!string.IsNullOrWhiteSpace(previousPage) && previousPage.StartsWith("/") && !previousPage.StartsWith("//"))
            {
                Response.Redirect(previousPage, false);
                Context.ApplicationInstance.CompleteRequest();
            }
            else
            {
                Response.Redirect("/Mobile/VBNoiBo/Default.aspx");
                Context.ApplicationInstance.CompleteRequest();
            }
        }
        private void loadDetail()
        {
            // Only active staff are placed in the tree; the unfiltered list is used only to find
            // the current user, who must have a row with a non-null PhongBan.
            var users = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.HoVaTen);
            var danhbas = db.DanhBas.OrderBy(o => o.ThuTu);
            // Materialized because both passes below walk the departments.
            List<DM_PhongBan> DM_PhongBans = db.DM_PhongBans.OrderBy(o => o.ThuTu).ToList();
            DanhBa currentUser = danhbas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            List<clsCanBoXuLyTreeNode> treeData = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> listcanbo = new List<clsCanBoXuLyTreeNode>();//danh sach phong ban


            // First pass: one node per department the current user may see.
            foreach (DM_PhongBan pb in DM_PhongBans)
            {
                {
                    // A user whose PhongBan contains the leadership marker sees every department.
                    // Anyone else sees only departments that appear in their own PhongBan as
                    // "Id#TenPhongBan;".
                    if (currentUser.PhongBan.Contains("#Lãnh đạo Cảng vụ;")
                 || currentUser.PhongBan.Contains(pb.Id + "#" + pb.TenPhongBan + ";"))
                    {
                        clsCanBoXuLyTreeNode cb = new clsCanBoXuLyTreeNode();
                        cb.NodeID = pb.Id.ToString();
                        cb.NodeTitle = pb.TenPhongBan;
                        // LienHe is matched against user NodeIDs (MaDanhBa) in getSelectedCB, so
                        // checking a department assigns its contact person.
                        cb.LienHe = pb.TenNguoiLienHe;
                        cb.IsPhongBan = true;

                        treeData.Add(cb);
                    }
                }
            }

            // Second pass: a node is linked to its parent only if the parent is also visible. For
            // example, department 5 with parent 2 becomes a root when 2 is hidden, so the tree
            // never refers to a missing parent.
            HashSet<string> treeDataNodeIds = new HashSet<string>(treeData.Select(o => o.NodeID));
            foreach (var item in DM_PhongBans)
            {
                var tdItem = treeData.FirstOrDefault(o => o.NodeID == item.Id.ToString());
                if (tdItem != null)
                {
                    if (item.ParentID != null && treeDataNodeIds.Contains(item.ParentID.Value.ToString())) tdItem.ParentNode = item.ParentID.Value.ToString();
                }
            }

            //danh sach nhan vien theo phong ban
            var cvs = db.DM_ChucVus;
            // A user goes under every visible department whose name appears in their PhongBan as
            // "#Name;", so one user can appear under several departments with the same NodeID.
            foreach (var phongban in treeData)
            {
                foreach (DanhBa user in users)
                {
                    if (user.PhongBan != null)
                        if (user.PhongBan.Contains("#" + phongban.NodeTitle + ";"))
                        {
                            clsCanBoXuLyTreeNode cb = new clsCanBoXuLyTreeNode();
                            cb.NodeID = user.MaDanhBa;
                            cb.NodeTitle = user.HoVaTen;

                            if (user.ChucVu != null)
                            {
                                // ChucVu is read as "Id#Name;…" and the id of its first entry is
                                // used. For example, "3#X;" gives arr[0] = "3#X", the id 3, and
                                // the title gets " - " plus the MaChucVu of position 3. The Count
                                // check just tests for a non-empty first entry.
                                string[] arr = user.ChucVu.Split(';');
                                if (arr[0].Count(e => true) > 0)
                                    cb.NodeTitle += " - " + cvs.FirstOrDefault(o => o.Id == int.Parse(arr[0].Split('#')[0])).MaChucVu;
                            }

                            cb.ParentNode = phongban.NodeID.ToString();
                            listcanbo.Add(cb);
                        }
                }
            }
            // User nodes are added after all department nodes.
            foreach (var user in listcanbo)
                treeData.Add(user);
            rtvUserByPhongBan.DataSource = treeData;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            // The tree builds its hierarchy from NodeID and ParentNode, which is why unlinked
            // parents were left empty above.
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";

            rtvUserByPhongBan.DataBind();
            // The tree is not rebuilt on postback, so getSelectedCB reads this saved copy to
            // resolve checked nodes.
            Session["UserByPhongBan" + ViewState["_PageID"]] = treeData;

            // Requires a valid Id in the query string that matches a document.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            var luongxuly = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            // On first load rdPH was just checked, so the label is shown then.
            if (rdPH.Checked)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Chuyển để biết";
            }

            {
                // The current user's own flow row, matched as a plain name or inside the ";name;"
                // form that getSelectedCB produces. It becomes the ParentNode of every row added
                // in checkNode. A user not in the flow is sent back.
                clsLuongXuLy parentNode = luongxuly
                    .FirstOrDefault(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";"));

                if (parentNode != null)
                {
                    Session["ParentNode" + ViewState["_PageID"]] = parentNode;
                }
                else
                {
                    RedirectPrePage();
                    return;
                }
            }


            lblSoVanBanGoc.Text = detail.SoGhiSo;

            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            var loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivb != null)
            {
                lblPhanLoai.Text = loaivb.TenLoaiVanBan;
            }
        }



        /// <summary>
        /// Membership is checked again against the stored flow, not the Session copy, before
        /// anything is changed.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var luongxuly = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            if (!luongxuly.Any(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";")))
            {
                RedirectPrePage();
                return;
            }
            List<clsLuongXuLy> newluongxuly = ((List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]]);


            string NodeIDChon = "";
            foreach (var item in newluongxuly)
            {
                // Strips the wrapping semicolons, for example ";nva;" becomes "nva", so both
                // stored forms of an existing entry can be compared.
                string usernameRow = item.NodeID.Replace(";","");
                {
                    // Only users other than the current one, and not already in the flow (as
                    // ";user;" or "user"), are added to the flow and to NodeIDChon.
                    if (!item.NodeID.Contains(";" + User.Identity.Name + ";") && !item.NodeID.Equals(User.Identity.Name)
                    && luongxuly.Count(p => p.NodeID.Equals(";" + usernameRow + ";") || p.NodeID.Equals(usernameRow)) == 0)
                    {
                        luongxuly.Add(item);
                        // Builds a plain list such as "nva;ttb;" for the group and status fields
                        // below.
                        NodeIDChon += item.NodeID.Replace(";", "") + ";";
                    }
                }
            }

            clsLuongXuLy lxl = luongxuly.FirstOrDefault(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";"));

            // Removes the user from a ";"-separated list. The leading ";" lets the first entry
            // match, and Substring(1) drops it again: "a;u;b;" becomes ";a;b;" and then "a;b;" for
            // user "u"; "u;b;" becomes "b;".
            if (detail.DanhSachNguoiDangXuLy != null)
                detail.DanhSachNguoiDangXuLy = (";" + detail.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            if (detail.DanhSachNguoiChuaXuLy != null)
                detail.DanhSachNguoiChuaXuLy = (";" + detail.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            if (detail.DanhSachNguoiDaXuLy != null)
                detail.DanhSachNguoiDaXuLy = (";" + detail.DanhSachNguoiDaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            if (detail.DanhSachNguoiKhongXuLy != null)
                detail.DanhSachNguoiKhongXuLy = (";" + detail.DanhSachNguoiKhongXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            // The user is added back to exactly one list per known dropdown text. "Đã giao xử lý"
            // uses the same list as "Đang xử lý" but a different flow state; any other text leaves
            // the user removed from all four lists.
            switch (rcbTrangThaiXuLy.SelectedItem.Text)
            {
                case "Đã xử lý":
                    detail.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                    if (lxl != null) 
                        lxl.TrangThai = "Đã xử lý";
                    break;
                case "Đang xử lý":
                    if (lxl != null) 
                        lxl.TrangThai = "Đang xử lý";
                    detail.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                    break;
                case "Đã giao xử lý":
                    if (lxl != null) 
                        lxl.TrangThai = "Đã chuyển xử lý";
                    detail.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                    break;
                case "Để biết":
                    detail.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
                    if (lxl != null) 
                        lxl.TrangThai = "Không xử lý";
                    break;
            }

            // The opinion and its time, stored as a "dd/MM/yyyy HH:mm:ss" string, are written only
            // when text was entered.
            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                if (lxl != null) 
                    lxl.DaChoYKien = txtYKienXuLy.Text;

                if (lxl != null) 
                    lxl.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }

            // New recipients become the next processing group and are added to the
            // not-yet-processed list.
            detail.NhomXuLyTiep += NodeIDChon;
            detail.DanhSachNguoiChuaXuLy += NodeIDChon;
            detail.DanhSachNguoiChuaXuLy = (";" + detail.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);

            // The merged flow, with the new rows and the updated state of the user's own row, is
            // serialized back over the stored XML.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongxuly);

            //lich su
            List<clsNhatKy> NhatKys = XuLy.Convert_NhatKy_toList(detail.vbdLog);
            clsNhatKy NhatKy = new clsNhatKy();
            // STT numbers entries in sequence: with 4 existing entries, the new one gets "5".
            NhatKy.STT = (NhatKys.Count() + 1).ToString();
            NhatKy.ID = Guid.NewGuid().ToString();
            // Requires a Users row whose Account matches the login name; its Name is reused for
            // the comment entry.
            NhatKy.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            NhatKy.UserName = User.Identity.Name;
            NhatKy.Time = DateTime.Now;
            NhatKy.Title = "Chuyển xử lý";
            NhatKy.Body = txtYKienXuLy.Text;
            NhatKy.NhomXuLy = NodeIDChon;
            NhatKys.Add(NhatKy);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(NhatKys);


            //bình luận
            List<clsYKienXuLy> YKienXuLys = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            clsYKienXuLy YKienXuLy = new clsYKienXuLy();
            YKienXuLy.STT = (YKienXuLys.Count() + 1).ToString();
            YKienXuLy.Id = Guid.NewGuid().ToString();
            YKienXuLy.User = NhatKy.User;
            YKienXuLy.UserName = User.Identity.Name;
            YKienXuLy.Time = DateTime.Now;
            YKienXuLy.Title = "Chuyển xử lý";
            YKienXuLy.Body = txtYKienXuLy.Text;
            YKienXuLys.Add(YKienXuLy);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKienXuLys);


            // One SubmitChanges saves the status lists, flow, log and comments together.
            db.SubmitChanges();
            RedirectPrePage();
        }

        /// <summary>
        /// Turns a checked tree node into a new flow row, or returns null when the node has no
        /// value, is not in the saved tree data, is a department without a contact, or names a
        /// contact who is not in the tree. A department with a contact resolves to that contact's
        /// user node. The id is wrapped as ";id;" so that the Contains checks elsewhere match whole
        /// ids: ";nva;" is not found inside ";nvab;".
        /// </summary>
        clsLuongXuLy getSelectedCB(RadTreeNode node)
        {
            clsLuongXuLy c = new clsLuongXuLy();

            List<clsCanBoXuLyTreeNode> treeData = ((List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]]);
            if (string.IsNullOrEmpty(node.Value))
            {
                return null;
            }
            clsCanBoXuLyTreeNode canbo = treeData.FirstOrDefault(o => o.NodeID == node.Value);
            if (canbo == null)
            {
                return null;
            }
            if (canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                return null;
            if (canbo.LienHe != null && canbo.LienHe != "")//người chịu trách nhiệm thì giao xủ lý đến nhưng người này
            {
                clsCanBoXuLyTreeNode canbo2 = treeData.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                if (canbo2 != null)
                    canbo = canbo2;
                else
                    return null;
            }

            c.NodeID = ";" + canbo.NodeID + ";";
            c.Title = canbo.NodeTitle;
            return c;
        }
        /// <summary>
        /// Expands the path down to the current user's own node or nodes, so they are visible when
        /// the page opens.
        /// </summary>
        protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            RadTreeNode rtn = e.Node as RadTreeNode;
            clsCanBoXuLyTreeNode _canbo = (clsCanBoXuLyTreeNode)rtn.DataItem;
            if (_canbo.NodeID == User.Identity.Name)
            {
                expandNodeByUser(e.Node);
            }
        }
        void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            // Recursion stops at a root node (level 0).
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
        /// <summary>
        /// The role comes from the radio buttons, and later checks override earlier ones, so the
        /// order of priority is Chủ trì, Chỉ đạo, Xử lý chính, Phối hợp, with Để biết when none is
        /// set.
        /// </summary>
        void checkNode(RadTreeNode selectedNode)
        {
            lblStatus.Visible = false;
            clsLuongXuLy row = getSelectedCB(selectedNode);
            List<clsLuongXuLy> luongXuLys = ((List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]]);

            if (row == null)
            {
                return;
            }
            clsLuongXuLy parentNode = (clsLuongXuLy)Session["ParentNode" + ViewState["_PageID"]];

            if (selectedNode.Checked)
            {
                string s = "Để biết";
                if (rdPH.Checked)
                {
                    s = "Phối hợp";
                }
                if (rdXLC.Checked)
                {
                    s = "Xử lý chính";
                }
                if (rbCD.Checked)
                {
                    s = "Chỉ đạo";
                }
                if (rdCT.Checked)
                {
                    s = "Chủ trì";
                }

                // A row is added only if no existing row already contains this wrapped id, so a
                // person gets at most one role.
                if (luongXuLys.Where(o => o.NodeID.Contains(row.NodeID)).Count() < 1)
                {
                    switch (s)
                    {
                        // Chỉ đạo, Chủ trì and Xử lý chính each disable their radio button after
                        // one use, so each of these roles is given once per page; Phối hợp and Để
                        // biết can be given repeatedly.
                        case "Chỉ đạo":
                            selectedNode.ImageUrl = "/images/Tree/chidao.png";
                            row.ParentNode = parentNode.NodeID;
                            row.Title += "(Chỉ đạo)";
                            row.RoleID = ";cd;";
                            row.Roles = ";Chỉ đạo;";
                            rbCD.Checked = false;
                            rbCD.Enabled = false;
                            luongXuLys.Add(row);
                            selectedNode.ForeColor = System.Drawing.Color.Cyan;
                            break;
                        case "Chủ trì":
                            selectedNode.ImageUrl = "/images/Tree/chutri.png";
                            row.ParentNode = parentNode.NodeID;
                            row.RoleID = ";ct;";
                            row.Roles = ";Chủ trì;";
                            luongXuLys.Add(row);
                            rdCT.Checked = false;
                            rdCT.Enabled = false;
                            selectedNode.ForeColor = System.Drawing.Color.OrangeRed;
                            break;
                        case "Phối hợp":
                            selectedNode.ImageUrl = "/images/Tree/phoihop.png";
                            row.ParentNode = parentNode.NodeID;
                            row.Title += "(Phối hợp)";
                            row.RoleID = ";ph;";
                            row.Roles = ";Phối hợp;";
                            luongXuLys.Add(row);
                            selectedNode.ForeColor = System.Drawing.Color.Blue;
                            break;
                        case "Xử lý chính":
                            selectedNode.ImageUrl = "/images/Tree/xuly.png";
                            row.ParentNode = parentNode.NodeID;
                            row.Title += "(Xử lý chính)";
                            row.RoleID = ";xlc;";
                            row.Roles = ";Xử lý chính;";
                            rdXLC.Checked = false;
                            rdXLC.Enabled = false;
                            // After the main handler is set, the selection moves to Để biết for
                            // the next checks.
                            rdpDeBiet.Checked = true;
                            luongXuLys.Add(row);
                            selectedNode.ForeColor = System.Drawing.Color.Red;
                            break;
                        case "Để biết":
                            selectedNode.ImageUrl = "/images/Tree/debiet.png";
                            // Green marks a Để biết row; cbCheckAllLXL_CheckedChanged relies on
                            // this color when it unchecks nodes.
                            selectedNode.ForeColor = System.Drawing.Color.Green;
                            row.ParentNode = parentNode.NodeID;
                            row.Title += "(Để biết)";
                            row.RoleID = ";db;";
                            row.Roles = ";Để biết;";
                            luongXuLys.Add(row);
                            break;
                        default:

                            break;
                    }
                }
            }
            else
            {
                selectedNode.ImageUrl = null;
                // When no row matches, Remove receives null and simply returns false.
                luongXuLys.Remove(luongXuLys.FirstOrDefault(o => o.NodeID.Contains(row.NodeID)));
                selectedNode.ForeColor = System.Drawing.Color.Black;
            }

            Session["LuongXuLy" + ViewState["_PageID"]] = luongXuLys;
        }
        /// <summary>
        /// Handles the checked node, then each of its direct children using the child's own Checked
        /// state; deeper levels are not visited.
        /// </summary>
        protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {
            checkNode(e.Node);
            foreach (RadTreeNode selectedNode in e.Node.Nodes)
            {
                checkNode(selectedNode);
            }
        }
        /// <summary>
        /// Forces the node to the given state and always uses the Để biết role, whatever radio
        /// button is selected; used by the check-all box.
        /// </summary>
        void checkNode(RadTreeNode node, bool isChecked = false)
        {
            clsLuongXuLy row = getSelectedCB(node);
            List<clsLuongXuLy> luongXuLys = ((List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]]);

            if (row == null)
            {
                return;
            }
            clsLuongXuLy parentNode = (clsLuongXuLy)Session["ParentNode" + ViewState["_PageID"]];

            if (isChecked)
            {
                node.Checked = true;

                if (luongXuLys.Where(o => o.NodeID.Contains(row.NodeID)).Count() < 1)
                {
                    node.ImageUrl = "/images/Tree/debiet.png";
                    node.ForeColor = System.Drawing.Color.Green;
                    row.ParentNode = parentNode.NodeID;
                    row.Title += "(Để biết)";
                    row.RoleID = ";db;";
                    row.Roles = ";Để biết;";
                    luongXuLys.Add(row);
                }
            }
            else
            {
                node.Checked = false;

                node.ImageUrl = null;
                luongXuLys.Remove(luongXuLys.FirstOrDefault(o => o.NodeID.Contains(row.NodeID)));
                node.ForeColor = System.Drawing.Color.Black;
            }

            Session["LuongXuLy" + ViewState["_PageID"]] = luongXuLys;
        }

        /// <summary>
        /// Only root nodes, those whose FullPath has no "/", are affected. Checking adds each
        /// unchecked root as Để biết. Unchecking clears only checked roots shown in green, so roots
        /// given other roles stay selected.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {

            if (cbCheckAllLXL.Checked)
            {
                foreach (var node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!node.FullPath.Contains("/") && !node.Checked)
                    {
                        checkNode(node, true);
                    }
                }
            }
            else
            {
                foreach (var node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!node.FullPath.Contains("/") && node.Checked && node.ForeColor == System.Drawing.Color.Green)
                    {
                        checkNode(node, false);
                    }
                }
            }
        }


    }
}
