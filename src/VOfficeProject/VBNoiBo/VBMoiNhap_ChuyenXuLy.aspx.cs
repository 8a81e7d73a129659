/*
 * Lets the signed-in user forward an internal document, the VanBanNoiBo_nqts row chosen by the
 * query-string Id, to further handlers by building a processing-flow tree. Two Telerik trees work
 * together. rtvUserByPhongBan lists departments and staff to pick from, and rtvLuongXuLy shows the
 * flow being built. The flow is a flat clsLuongXuLy list kept in Session under "LuongXuLy" plus a
 * random page id held in ViewState, and every postback handler reads it, appends or removes nodes,
 * rebinds the tree and stores it back. hlSubmit_Click merges that list into the stored flow,
 * updates the semicolon-delimited handler lists, saves uploads and appends log and opinion entries
 * in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using System.Xml;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap_ChuyenXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load on every request; loadDetail and hlSubmit_Click declare their own local
        /// contexts, which hide this field inside those methods.
        /// </summary>
        DataClassesDataContext db;
        public static string folderPath = "VanBanNoiBonqtfile";
        /// <summary>
        /// Built when the page object is constructed, so each request starts from the base folder;
        /// Page_Load then appends the year and month subfolders.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Virtual counterpart of des; Page_Load turns it into
        /// "/Uploads/VanBanNoiBonqtfile/&lt;year&gt;/&lt;month&gt;/" with the month not zero-padded
        /// (March gives "3"), and the trailing slash lets hlSubmit_Click append a file name
        /// directly.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        /// <summary>
        /// Runs on postbacks too, so the year/month upload folder always exists before
        /// hlSubmit_Click saves files into it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // This random id keys both Session entries and survives postbacks in ViewState, so
                // two open copies of this page keep separate flow and staff lists.
                ViewState["_PageID"] = new Random().Next().ToString();
                loadDetail();
                // The Chỉ đạo and Chủ trì role buttons start disabled and Phối hợp preselected;
                // delNodeLuongXuLy is what enables them again.
                rbCD.Enabled = false;
                rdCT.Enabled = false;
                hlXoaCB.Visible = false;
                rdPH.Checked = true;
            }
        }
        private void loadDetail()
        {
            rbCD.Checked = true;
            DataClassesDataContext db = new DataClassesDataContext();

            List<clsUsers> lstUser = new List<clsUsers>();
            var lst = (from o in db.DanhBas where o.TrangThai == true orderby o.ThuTu select o);
            // Convert.ToInt32 turns a missing Id into 0; the Id must match an existing record
            // because detail is dereferenced right away.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            List<clsLuongXuLy> lstNhanLuc = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            // Seeds the Session list with only the root node; the loadTreeView(row) calls below
            // append to that list and need it to exist.
            loadTreeView(null);
            var myInfo = lst.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            // Matching is by substring on Title, so a stored title that carries a role suffix
            // after the full name still matches this user.
            var myLuongXuLy = lstNhanLuc.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
            // If the user already sits in the stored flow, only their own subtree is shown, with
            // their node re-rooted as the sender; otherwise the whole stored flow is rebuilt from
            // its XML.
            if (myLuongXuLy != null)
            {
                myLuongXuLy.Title = myInfo.HoVaTen + "(Người gửi)";
                myLuongXuLy.ParentNode = ";root;";
                // The chained assignment sets both fields to ";Giao việc;", which
                // rtvLuongXuLy_NodeDataBound maps to the chidao icon.
                myLuongXuLy.Roles = myLuongXuLy.RoleID = ";Giao việc;";
                loadTreeView(myLuongXuLy);
                loadAllChildNode(myLuongXuLy, lstNhanLuc);
            }
            else
            {
                loadTreeViewFromXML(detail.LuongXuLy);
            }
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            var dm = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (dm != null)
            {
                lblPhanLoai.Text = dm.TenLoaiVanBan;
            }
            // Only a true IsDang selects "1"; null or false leaves the list's default selection.
            if (detail.IsDang.HasValue)
            {
                if (detail.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }
            // Called last so the department filter reads the IsDang selection made just above.
            bindCanBoTree();
        }
        /// <summary>
        /// Builds one flat list of department nodes and staff nodes, and RadTreeView nests them by
        /// NodeID and ParentNode. Department ids and staff MaDanhBa values share that one ID space.
        /// The list also goes into Session so getSelectedCB can resolve checked values later.
        /// </summary>
        private void bindCanBoTree()
        {
            var lstUser = (from o in db.DanhBas where o.TrangThai == true orderby o.ThuTu select o);
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            // With isDang true only departments whose IsDang is true are kept; with false,
            // departments with IsDang null or false are kept.
            List<DM_PhongBan> lstPhongBan = (from o in db.DM_PhongBans where o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true))) orderby o.ThuTu select o).ToList();
            List<clsCanBoXuLyTreeNode> lstCanBoXuLy = new List<clsCanBoXuLyTreeNode>();
            HashSet<int> phongBanId = new HashSet<int>(lstPhongBan.Select(o => o.Id));

            var newListCheckUser = new List<clsCanBoXuLyTreeNode>();
            foreach (DM_PhongBan row in lstPhongBan)
            {
                clsCanBoXuLyTreeNode newitem = new clsCanBoXuLyTreeNode();
                newitem.NodeID = row.Id.ToString();
                newitem.NodeTitle = row.TenPhongBan;
                newitem.LienHe = row.TenNguoiLienHe;
                newitem.IsPhongBan = true;
                // A parent link is set only when the parent department survived the filter;
                // otherwise the department shows at top level instead of pointing at a missing
                // node.
                if (row.ParentID != null && phongBanId.Contains(row.ParentID.Value))
                {
                    newitem.ParentNode = row.ParentID.ToString();
                }
                lstCanBoXuLy.Add(newitem);
            }

            var dmChucVu = db.DM_ChucVus;

            foreach (var mList in lstCanBoXuLy)
            {
                foreach (var item in lstUser)
                {
                    // DanhBa.PhongBan holds entries shaped "id#name;", so "3#Phòng A;5#Phòng B;"
                    // puts the person under both Phòng A and Phòng B, once per matching
                    // department.
                    if (item.PhongBan != null && item.PhongBan.Contains("#" + mList.NodeTitle + ";"))
                    {
                        var newItemListCheckUser = new clsCanBoXuLyTreeNode();
                        newItemListCheckUser.NodeID = item.MaDanhBa;
                        newItemListCheckUser.NodeTitle = item.HoVaTen;

                        if (item.ChucVu != null)
                        {
                            // ChucVu uses the same "id#...;" shape; only the first entry's id is
                            // used, and a DM_ChucVus row with that id must exist, giving a title
                            // such as "HoVaTen - MaChucVu".
                            var chucvus = item.ChucVu.Split(new char[] { ';' });
                            // Count() here counts characters, so an empty first entry skips the
                            // position suffix.
                            if (chucvus[0].Count() > 0)
                            {
                                var arrCV = chucvus[0].Split(new char[] { '#' });
                                newItemListCheckUser.NodeTitle += " - " + dmChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }

                        newItemListCheckUser.ParentNode = mList.NodeID.ToString();
                        newListCheckUser.Add(newItemListCheckUser);
                    }
                }
            }

            foreach (var item in newListCheckUser)
                lstCanBoXuLy.Add(item);


            rtvUserByPhongBan.DataSource = lstCanBoXuLy;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();
            Session["UserByPhongBan" + ViewState["_PageID"]] = lstCanBoXuLy;
        }
        /// <summary>
        /// Depth-first walk that appends every descendant of row, found by matching ParentNode to
        /// NodeID, to the Session flow list; each append rebinds the tree.
        /// </summary>
        private void loadAllChildNode(clsLuongXuLy row, List<clsLuongXuLy> lst)
        {
            foreach (var item in lst)
            {
                if (item.ParentNode != null && item.ParentNode == row.NodeID)
                {
                    loadTreeView(item);
                    loadAllChildNode(item, lst);
                }
            }
        }
        /// <summary>
        /// Null starts a fresh list holding only the root; a non-null row is appended to the
        /// Session list. Either way the tree is rebound and the first Chỉ đạo node, or failing that
        /// the sender node, is selected, so hlThemCB_Click has a default parent.
        /// </summary>
        private void loadTreeView(clsLuongXuLy row)
        {
            List<clsLuongXuLy> lstNhanLuc = null;
            if (row == null)
            {
                lstNhanLuc = new List<clsLuongXuLy>();
                row = new clsLuongXuLy();
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                lstNhanLuc.Add(row);
            }
            else
            {
                // Needs an earlier loadTreeView(null) or loadTreeViewFromXML for this page id;
                // otherwise the Session entry is null.
                lstNhanLuc = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                lstNhanLuc.Add(row);
            }
            rtvLuongXuLy.DataSource = lstNhanLuc;
            rtvLuongXuLy.DataBind();
            Session["LuongXuLy" + ViewState["_PageID"]] = lstNhanLuc;
            var item = lstNhanLuc.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (item == null)
            {
                item = lstNhanLuc.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            }
            if (item != null)
            {
                RadTreeNode nd = rtvLuongXuLy.FindNodeByText(item.Title);
                if (nd != null) nd.Selected = true;
            }
        }
        /// <summary>
        /// Rebuilds the flow list from XML rows under DocumentElement/TableLuongXuLyVBDen. Each row
        /// must contain the NodeID, Title, ParentNode, RoleID, Roles, DaDoc, DaChoYKien, TrangThai
        /// and CongViec elements, because each is indexed directly.
        /// </summary>
        private void loadTreeViewFromXML(string xmlString)
        {
            List<clsLuongXuLy> lstNhanLuc = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                var doc = new XmlDocument();
                doc.LoadXml(xmlString);
                var xmlNodes = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                HashSet<string> hs = new HashSet<string>();
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    clsLuongXuLy row = new clsLuongXuLy();
                    row.NodeID = xmlNode["NodeID"].InnerText;
                    row.Title = xmlNode["Title"].InnerText;
                    // XmlElement.IsEmpty is true only for a self-closed element such as
                    // <ParentNode />, so an element written as an open and close pair with nothing
                    // between still yields an empty string.
                    if (!xmlNode["ParentNode"].IsEmpty)
                    {
                        row.ParentNode = xmlNode["ParentNode"].InnerText;
                    }
                    if (!xmlNode["RoleID"].IsEmpty)
                    {
                        row.RoleID = xmlNode["RoleID"].InnerText;
                    }
                    // Rows repeating the same NodeID, ParentNode and RoleID are dropped, so the
                    // same person under the same parent in the same role appears once.
                    string key = row.NodeID + "|" + row.ParentNode + "|" + row.RoleID;
                    if (hs.Add(key))
                    {
                        if (!xmlNode["Roles"].IsEmpty)
                        {
                            row.Roles = xmlNode["Roles"].InnerText;
                        }
                        if (!xmlNode["DaDoc"].IsEmpty)
                        {
                            row.DaDoc = xmlNode["DaDoc"].InnerText;
                            // Each non-empty status field becomes a child info node whose NodeID
                            // is the row id plus the field name, for example ";abc;DaDoc", with
                            // the field's text as Title.
                            clsLuongXuLy newitem = newItem(row.NodeID + "DaDoc", row.DaDoc, row.NodeID);
                            lstNhanLuc.Add(newitem);
                        }
                        if (!xmlNode["DaChoYKien"].IsEmpty)
                        {
                            row.DaChoYKien = xmlNode["DaChoYKien"].InnerText;
                            clsLuongXuLy newitem = newItem(row.NodeID + "DaChoYKien", row.DaChoYKien, row.NodeID);
                            lstNhanLuc.Add(newitem);
                        }
                        if (!xmlNode["TrangThai"].IsEmpty)
                        {
                            row.TrangThai = xmlNode["TrangThai"].InnerText;
                            clsLuongXuLy newitem = newItem(row.NodeID + "TrangThai", row.TrangThai, row.NodeID);
                            lstNhanLuc.Add(newitem);
                        }
                        if (!xmlNode["CongViec"].IsEmpty)
                        {
                            row.CongViec = xmlNode["CongViec"].InnerText;
                            clsLuongXuLy newitem = newItem(row.NodeID + "CongViec", row.CongViec, row.NodeID);
                            lstNhanLuc.Add(newitem);
                        }
                        lstNhanLuc.Add(row);
                    }
                }
            }
            else
            {
                // With no stored XML the tree shows only the root node.
                clsLuongXuLy row = new clsLuongXuLy();
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                lstNhanLuc.Add(row);
                clsLuongXuLy newitem = new clsLuongXuLy();
                newitem.NodeID = ";" + User.Identity.Name + ";";
                newitem.ParentNode = ";root;";
            }
            rtvLuongXuLy.DataSource = lstNhanLuc;
            rtvLuongXuLy.DataBind();
            Session["LuongXuLy" + ViewState["_PageID"]] = lstNhanLuc;
        }
        /// <summary>
        /// Expands the path to every occurrence of the current user, who may sit under several
        /// departments.
        /// </summary>
        protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            var dt = (clsCanBoXuLyTreeNode)e.Node.DataItem;
            if (dt.NodeID == User.Identity.Name)
            {
                expandNodeByUser(e.Node);
            }
        }
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy()
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
        }


        /// <summary>
        /// Commits the forward. It merges new flow nodes into the stored flow and rewrites the
        /// handler lists so the user ends up in exactly one status list. It saves uploads, then
        /// appends a log entry and an opinion entry. Nothing in the database changes unless the
        /// single SubmitChanges at the end is reached.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                // The stored flow from the database; new nodes from the Session list are merged
                // into this list, not the other way round.
                List<clsLuongXuLy> lstNhanLuc = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
                // A lost Session list, for example after expiry, sends the user away instead of
                // saving an empty flow.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                string tenDangXuLy = "";
                foreach (var item in lst)
                {
                    // Role holders are taken from RoleID: Chủ trì by exact match and Chỉ đạo by
                    // containment. Xử lý chính counts only when its parent is the current Chủ trì,
                    // so a Chủ trì node earlier in the list is matched against the value set here,
                    // and a later one is matched against the stored value.
                    if (item.RoleID != null)
                    {
                        if (item.RoleID == ";ct;")
                        {
                            detail.NguoiChuTri = item.NodeID.Replace(";", "");
                        }
                        if (item.RoleID.Contains(";cd;"))
                        {
                            detail.NguoiPhuTrach = item.NodeID.Replace(";", "");
                        }
                        if (item.RoleID == ";xlc;" && item.ParentNode.Replace(";", "") == detail.NguoiChuTri)
                        {
                            detail.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                        }
                    }
                    // Skips the root and the current user's own node; every other node's stripped
                    // name is appended to NhomXuLyTiep.
                    if (!item.NodeID.Contains(";" + User.Identity.Name + ";") && !item.NodeID.Equals(User.Identity.Name) && !item.Title.Contains("Luồng xử lý"))
                    {
                        var usernameRow = item.NodeID.Replace(";", "");
                        detail.NhomXuLyTiep = detail.NhomXuLyTiep + usernameRow + ";";
                        // Only names absent from the stored flow, in wrapped ";name;" form, are
                        // merged and queued in tenDangXuLy. An item whose NodeID equals its own
                        // stripped form makes the count equal the whole stored list, so it is
                        // added only when that list is empty.
                        if (lstNhanLuc.Count(o => o.NodeID.Equals(";" + usernameRow + ";") || item.NodeID.Equals(usernameRow)) == 0)
                        {

                            lstNhanLuc.Add(item);
                            tenDangXuLy += item.NodeID.Replace(";", "") + ";";
                        }
                        if (detail.DanhSachNguoiXem != null)
                        {
                            // Takes the person off the viewer list while keeping the separators,
                            // so ";a;b;c;" loses b and becomes ";a;c;".
                            detail.DanhSachNguoiXem = detail.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";");
                        }
                    }
                }

                #region DanhSachNguoiChuaXuLy
                // Each of the four lists is given a leading ";" so the ";user;" pattern can match
                // a first entry, then the current user is removed. For example "a;me;b;" becomes
                // ";a;me;b;" and then ";a;b;". A null or one-character list resets to ";".
                if (detail.DanhSachNguoiChuaXuLy != null && detail.DanhSachNguoiChuaXuLy.Length > 1)
                {
                    if (!detail.DanhSachNguoiChuaXuLy.StartsWith(";"))
                    {
                        detail.DanhSachNguoiChuaXuLy = ";" + detail.DanhSachNguoiChuaXuLy;
                    }
                    detail.DanhSachNguoiChuaXuLy = detail.DanhSachNguoiChuaXuLy.Replace((";" + User.Identity.Name + ";"), ";");
                }
                else
                {
                    detail.DanhSachNguoiChuaXuLy = ";";
                }
                if (detail.DanhSachNguoiDangXuLy != null && detail.DanhSachNguoiDangXuLy.Length > 1)
                {
                    if (!detail.DanhSachNguoiDangXuLy.StartsWith(";"))
                    {
                        detail.DanhSachNguoiDangXuLy = ";" + detail.DanhSachNguoiDangXuLy;
                    }
                    detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy.Replace((";" + User.Identity.Name + ";"), ";");
                }
                else
                {
                    detail.DanhSachNguoiDangXuLy = ";";
                }

                if (detail.DanhSachNguoiDaXuLy != null && detail.DanhSachNguoiDaXuLy.Length > 1)
                {
                    if (!detail.DanhSachNguoiDaXuLy.StartsWith(";"))
                    {
                        detail.DanhSachNguoiDaXuLy = ";" + detail.DanhSachNguoiDaXuLy;
                    }
                    detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy.Replace((";" + User.Identity.Name + ";"), ";");
                }
                else
                {
                    detail.DanhSachNguoiDaXuLy = ";";
                }
                if (detail.DanhSachNguoiKhongXuLy != null && detail.DanhSachNguoiKhongXuLy.Length > 1)
                {
                    if (!detail.DanhSachNguoiKhongXuLy.StartsWith(";"))
                    {
                        detail.DanhSachNguoiKhongXuLy = ";" + detail.DanhSachNguoiKhongXuLy;
                    }
                    detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy.Replace((";" + User.Identity.Name + ";"), ";");
                }
                else
                {
                    detail.DanhSachNguoiKhongXuLy = ";";
                }

                #endregion
                // When the user has no node in the stored flow, a throwaway object takes the
                // status writes below, and they are not saved.
                var myInfo = lstNhanLuc.FirstOrDefault(o => o.NodeID == (";" + User.Identity.Name + ";") || o.NodeID == User.Identity.Name) ?? new clsLuongXuLy();
                // Both "Đang xử lý" and "Đã giao xử lý" put the user in DanhSachNguoiDangXuLy. "Đã
                // xử lý" also adds them to DanhSachNguoiChoYKien. Any other text lands in
                // DanhSachNguoiKhongXuLy and leaves TrangThai unchanged.
                if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
                {
                    myInfo.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";

                }
                else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã giao xử lý")
                {
                    myInfo.TrangThai = "Đã giao xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                }
                else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                {
                    detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
                    detail.DanhSachNguoiChoYKien = detail.DanhSachNguoiChoYKien + User.Identity.Name + ";";
                    myInfo.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                else
                {
                    detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                }

                if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                {
                    myInfo.DaChoYKien = txtYKienXuLy.Text;
                }
                // The opinion time is stamped even when no opinion text was entered.
                myInfo.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                detail.NhomXuLyTiep = detail.NhomXuLyTiep + tenDangXuLy;
                string noidung = "Văn bản đến " + detail.SoGhiSo + " vừa được chuyển/Cập nhật xử lý";

                #region notification
                if (detail.NhomXuLyTiep != null)
                {
                    // A notification goes out only if at least one channel is ticked, and only to
                    // the names newly queued in tenDangXuLy.
                    if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
                    {
                        clsSMS_TNNB_Email ob = new clsSMS_TNNB_Email();
                        ob.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked, noidung, tenDangXuLy, User.Identity.Name);
                    }
                }
                // Newly added handlers start in the not-yet-processed list.
                detail.DanhSachNguoiChuaXuLy = detail.DanhSachNguoiChuaXuLy + tenDangXuLy;
                #endregion

                // For each node titled Xử lý chính, its name is appended unless NguoiXuLyChinh
                // already starts with, or contains, the current user's entry.
                foreach (var xlc in lstNhanLuc)
                {
                    if (xlc.Title.Contains("Xử lý chính"))
                    {
                        if (detail.NguoiXuLyChinh == null || !(detail.NguoiXuLyChinh.StartsWith(User.Identity.Name + ";") || detail.NguoiXuLyChinh.Contains(";" + User.Identity.Name + ";")))
                        {
                            detail.NguoiXuLyChinh = detail.NguoiXuLyChinh + xlc.NodeID.Replace(";", "") + ";";
                        }
                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstNhanLuc);
                var lstNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
                // File ids are assigned here as the current maximum plus one per file, so an empty
                // table gives the first file id 1.
                long vbdfileId = 0;
                if (db.VanBanNoiBonqtfiles.Count() > 0)
                {
                    vbdfileId = db.VanBanNoiBonqtfiles.Max(o => o.Id);
                }
                clsNhatKy nhatky = new clsNhatKy();
                // Name clashes are resolved by counting up, so an existing "a.pdf" leads to trying
                // "a_1.pdf", then "a_2.pdf", until a free name is found.
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int cnt = 0;
                    string savePath = Server.MapPath("~" + resultPath);
                    string saveResult = System.IO.Path.Combine(savePath, file.GetNameWithoutExtension() + file.GetExtension());
                    string fileName = file.GetNameWithoutExtension() + file.GetExtension();
                    while (File.Exists(saveResult))
                    {
                        cnt++;
                        saveResult = System.IO.Path.Combine(savePath, file.GetNameWithoutExtension() + "_" + cnt.ToString() + file.GetExtension());
                        fileName = file.GetNameWithoutExtension() + "_" + cnt.ToString() + file.GetExtension();
                    }

                    // Files are written to disk before SubmitChanges, so a later failure leaves
                    // them on disk without database rows.
                    file.SaveAs(saveResult);

                    VanBanNoiBonqtfile row = new VanBanNoiBonqtfile();
                    row.Id = ++vbdfileId;
                    row.Name = fileName;
                    row.VanBanFileId = detail.Id;
                    row.Path = resultPath + fileName;
                    db.VanBanNoiBonqtfiles.InsertOnSubmit(row);
                    // Collects saved names as "a.pdf,b.pdf," with a trailing comma, and the
                    // opinion entry reuses this same string.
                    nhatky.ATT = nhatky.ATT + fileName + ",";
                }

                // The log number is one-based, so three earlier entries give "4", while the
                // opinion number below uses the plain count and gives "3" for three.
                nhatky.STT = (lstNhatKy.Count() + 1).ToString();
                nhatky.ID = Guid.NewGuid().ToString();
                // Requires a Users row whose Account equals the login name.
                nhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                nhatky.UserName = User.Identity.Name;
                nhatky.Time = DateTime.Now;
                nhatky.Title = "Chuyển xử lý";
                nhatky.Body = txtYKienXuLy.Text;
                nhatky.NhomXuLy = tenDangXuLy;
                lstNhatKy.Add(nhatky);
                detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);

                var ykienxuly = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
                clsYKienXuLy ykx = new clsYKienXuLy();
                ykx.STT = (ykienxuly.Count()).ToString();
                ykx.Id = Guid.NewGuid().ToString();
                ykx.User = nhatky.User;
                ykx.UserName = User.Identity.Name;
                ykx.Time = DateTime.Now;
                ykx.Title = "Chuyển xử lý";
                ykx.Body = txtYKienXuLy.Text;
                ykx.ATT = nhatky.ATT;
                ykienxuly.Add(ykx);
                detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienxuly);
                db.SubmitChanges();
                // The client call is registered only when every step above succeeded.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // Any failure, including the lookups above, is shown to the user; no database
                // changes are committed on this path.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Turns the checked staff-tree nodes into new flow items using the Session list from
        /// bindCanBoTree. A department with no LienHe is dropped, and one with a LienHe is replaced
        /// by that contact's staff node. The current user is always excluded, and NodeIDs come back
        /// wrapped as ";x;".
        /// </summary>
        private List<clsLuongXuLy> getSelectedCB()
        {
            List<clsLuongXuLy> lstSelectedCB = new List<clsLuongXuLy>();
            var lst = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];
            foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
            {
                if (!string.IsNullOrEmpty(node.Value))
                {
                    var canbo = lst.FirstOrDefault(o => o.NodeID == node.Value);
                    if (canbo != null && canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                    {
                        canbo = null;
                    }
                    if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                    {
                        canbo = lst.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                    }
                    if (canbo != null && (!canbo.NodeID.Equals(User.Identity.Name)))
                    {
                        clsLuongXuLy newitem = new clsLuongXuLy();
                        newitem.NodeID = ";" + canbo.NodeID + ";";
                        newitem.Title = canbo.NodeTitle;
                        lstSelectedCB.Add(newitem);
                    }
                }
            }
            return lstSelectedCB;
        }
        /// <summary>
        /// Each pass reads CheckedNodes again and unchecks the first node until none remain.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }
        /// <summary>
        /// Places a single person into the flow under a role and returns false when the person is
        /// refused or any step throws, for example when no node has parentText as Title. The person
        /// must exist in DanhBa, and a title already contained in the list counts as a duplicate.
        /// Leadership members keep parentText as parent. Others go under the selected flow node, or
        /// else, when a Chỉ đạo node exists, under it or under their department head.
        /// </summary>
        private bool addToNode(clsLuongXuLy row, string vaitro, string parentText)
        {
            try
            {
                List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                var pr = lst.FirstOrDefault(o => o.Title == parentText);
                row.ParentNode = pr.NodeID;
                // Substring check, so a shorter name already contained in a longer existing title
                // is also treated as present.
                if (lst.Where(o => o.Title.Contains(row.Title)).Count() > 0)
                {
                    return false;
                }
                //kiểm tra người đưa lên xử lý có thuộc ban lãnh đạo không (trừ lãnh đạo Cảng vụ)
                DanhBa nguoiGui = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(row.NodeID.Replace(";", "")));
                if (nguoiGui == null)
                {
                    return false;
                }
                //nếu chức vụ hiện tại != Lãnh đạo Cảng vụ
                if (!nguoiGui.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
                {
                    if (rtvLuongXuLy.SelectedNode != null)
                    {
                        // The selected node in the flow tree takes precedence over the
                        // department-head rules below.
                        row.ParentNode = lst.FirstOrDefault(o => o.Title.Contains(rtvLuongXuLy.SelectedNode.Text)).NodeID;
                    }
                    else
                    {
                        // With no Chỉ đạo node in the flow, the parent stays the parentText node.
                        var checkLxlNode = lst.FirstOrDefault(o => o.Title.Contains("(Chỉ đạo)"));
                        if (checkLxlNode != null)
                        {
                            // Only a PhongBan equal to this exact whole string goes straight under
                            // Chỉ đạo.
                            if (nguoiGui.PhongBan.Equals("Các đơn vị trực thuộc cục IXVORIA"))
                            {
                                row.ParentNode = checkLxlNode.NodeID;
                            }
                            else
                            {
                                //nguoiGui.PhongBan nếu có 2 chức vụ trở lên thì chọn chức vụ đầu tiên để xử lý làm đường dẫn
                                var tenPhongBanTemp = nguoiGui.PhongBan.Split(';')[0].Split('#');
                                // The first "id#name;" entry supplies the department name at index
                                // 1.
                                string tenPhongBan = tenPhongBanTemp[1];
                                DM_PhongBan myPhongBan = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(tenPhongBan));
                                if (nguoiGui.MaDanhBa == myPhongBan.TenNguoiLienHe) //TenNguoiLienHe == Mã danh bạ của người đc chọn
                                {
                                    //nếu là trưởng phòng thì row.ParentNode set bằng phần tử Luồng xử lý
                                    row.ParentNode = checkLxlNode.NodeID;
                                }
                                else
                                {
                                    // A non-head member goes under the node whose title contains
                                    // their head's full name; the head must already be in the
                                    // flow, or the user is told and nothing is added.
                                    var myTenTruongPhong = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == myPhongBan.TenNguoiLienHe).HoVaTen;
                                    var luongRow = lst.FirstOrDefault(o => o.Title.Contains(myTenTruongPhong));
                                    if (luongRow != null)
                                    {
                                        row.ParentNode = luongRow.NodeID;
                                    }
                                    else
                                    {
                                        lblStatus.Text = "Chưa chọn lãnh đạo phòng cho tài khoản này";
                                        lblStatus.Visible = true;
                                        return false;
                                    }
                                }
                            }

                        }
                    }
                }

                // Each role suffixes the title, sets the role codes and moves the role buttons on:
                // after Chỉ đạo, Chủ trì is preselected if enabled; after Chủ trì, Xử lý chính;
                // after Xử lý chính, Phối hợp. An unrecognised role adds nothing but still returns
                // true.
                switch (vaitro)
                {
                    case "Chỉ đạo":
                        row.Title = row.Title + "(Chỉ đạo)";
                        row.RoleID = ";cd;";
                        row.Roles = ";Chỉ đạo;";
                        rbCD.Checked = false;
                        rbCD.Enabled = false;
                        if (rdCT.Enabled)
                        {
                            rdCT.Checked = true;
                        }
                        loadTreeView(row);
                        break;
                    case "Chủ trì":
                        row.Title = row.Title + "(Chủ trì)";
                        row.RoleID = ";ct;";
                        row.Roles = ";Chủ trì;";
                        rdCT.Checked = false;
                        rdCT.Enabled = false;
                        if (rdXLC.Enabled)
                        {
                            rdXLC.Checked = true;
                        }
                        loadTreeView(row);
                        break;
                    case "Xử lý chính":
                        row.Title = row.Title + "(Xử lý chính)";
                        row.RoleID = ";xlc;";
                        row.Roles = ";Xử lý chính;";
                        rdXLC.Checked = false;
                        rdXLC.Enabled = false;
                        rdPH.Checked = true;
                        loadTreeView(row);
                        break;
                    case "Phối hợp":
                        row.Title = row.Title + "(Phối hợp)";
                        row.RoleID = ";ph;";
                        row.Roles = ";Phối hợp;";
                        loadTreeView(row);
                        break;
                    case "Để biết":
                        row.Title = row.Title + "(Để biết)";
                        row.RoleID = ";db;";
                        row.Roles = ";Để biết;";
                        loadTreeView(row);
                        break;
                }

            }
            catch (Exception e)
            {
                return false;
            }
            // Clears the selection that loadTreeView just made, so the next addToNode without a
            // user selection uses the department-head rules.
            rtvLuongXuLy.SelectedNodes.Clear();
            return true;
        }


        /// <summary>
        /// Adds the checked staff to the flow under the selected flow node. The role comes from the
        /// buttons checked in the order Chỉ đạo, Chủ trì, Xử lý chính, Phối hợp, so a later checked
        /// one wins, and with none checked the role is Để biết. The three single-holder roles are
        /// refused when any Session title already contains them.
        /// </summary>
        protected void hlThemCB_Click(object sender, EventArgs e)
        {
            lblStatus.Visible = false;
            List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            List<clsLuongXuLy> canbo = getSelectedCB();
            if (canbo.Count < 1)
            {
                lblStatus.Text = "Chưa chọn cán bộ cần thêm";
                lblStatus.Visible = true;
                return;
            }
            string lxlParentText = "Luồng xử lý";
            string vaitro = "Để biết";
            if (rbCD.Checked)
            {
                if (lst.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người chỉ đạo";
                    lblStatus.Visible = true;
                    return;
                }
                else
                {
                    vaitro = "Chỉ đạo";
                }
            }
            if (rdCT.Checked)
            {
                if (rdCT.Checked)
                {
                    if (lst.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
                    {
                        lblStatus.Text = "Đã có người chủ trì";
                        lblStatus.Visible = true;
                        return;
                    }
                    else
                    {
                        vaitro = "Chủ trì";
                    }
                }
                else {
                    vaitro = "Chủ trì";
                }
            }
            if (rdXLC.Checked)
            {
                if (lst.Where(o => o.Title.Contains("Xử lý chính")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người xử lý chính";
                    lblStatus.Visible = true;
                    return;
                }
                else
                {
                    vaitro = "Xử lý chính";
                }
            }
            if (rdPH.Checked)
            {
                vaitro = "Phối hợp";
            }
            // The parent is found by the selected node's exact Text, so a parent flow node must be
            // selected.
            if (rtvLuongXuLy.SelectedNode == null)
            {
                lblStatus.Text = "Chưa chọn nhánh nhân lực cần thêm";
                lblStatus.Visible = true;
                return;
            }
            else
            {
                lxlParentText = rtvLuongXuLy.SelectedNode.Text;
            }
            var parent = lst.FirstOrDefault(o => o.Title == lxlParentText);
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            // The stored flow is used to reject people already saved in it, comparing bare and
            // ";"-wrapped forms both ways.
            List<clsLuongXuLy> lstNhanLuc = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            // Shown only when a duplicate is found, with each refused name followed by ":".
            lblStatus.Text = "Đã tồn tại trong cây nhân lực: ";
            switch (vaitro)
            {
                case "Chỉ đạo":
                    clsLuongXuLy cd = canbo.FirstOrDefault();
                    // The current user is exempt from the saved-flow check, though the
                    // Session-list check below still applies.
                    if (cd.NodeID != User.Identity.Name && cd.NodeID != (";" + User.Identity.Name + ";"))
                    {
                        if (lstNhanLuc.Count(o => o.NodeID == cd.NodeID) > 0 || lstNhanLuc.Count(o => o.NodeID == (";" + cd.NodeID + ";")) > 0 || lstNhanLuc.Count(o => cd.NodeID == (";" + o.NodeID + ";")) > 0)
                        {
                            lblStatus.Text += cd.Title + ":";
                            lblStatus.Visible = true;
                            return;
                        }
                    }
                    cd.ParentNode = parent.NodeID;
                    // Someone already in the Session tree is skipped without a message.
                    if (lst.Where(o => o.NodeID.Equals(cd.NodeID)).Count() > 0)
                    {
                        return;
                    }
                    cd.Title = cd.Title + "(Chỉ đạo)";
                    cd.RoleID = ";cd;";
                    cd.Roles = ";Chỉ đạo;";
                    loadTreeView(cd);
                    clear(rtvUserByPhongBan);
                    rbCD.Checked = false;
                    rbCD.Enabled = false;
                    break;
                case "Chủ trì":
                    clsLuongXuLy ct = canbo.FirstOrDefault();
                    if (ct.NodeID != User.Identity.Name && ct.NodeID != (";" + User.Identity.Name + ";"))
                    {
                        if (lstNhanLuc.Count(o => o.NodeID == ct.NodeID) > 0 || lstNhanLuc.Count(o => o.NodeID == (";" + ct.NodeID + ";")) > 0 || lstNhanLuc.Count(o => ct.NodeID == (";" + o.NodeID + ";")) > 0)
                        {
                            lblStatus.Text += ct.Title + ":";
                            lblStatus.Visible = true;
                            return;
                        }
                    }
                    ct.ParentNode = parent.NodeID;
                    if (lst.Where(o => o.NodeID.Equals(ct.NodeID)).Count() > 0)
                    {
                        return;
                    }
                    ct.Title = ct.Title + "(Chủ trì)";
                    ct.RoleID = ";ct;";
                    ct.Roles = ";Chủ trì;";
                    clear(rtvUserByPhongBan);
                    loadTreeView(ct);
                    rdCT.Checked = false;
                    rdCT.Enabled = false;
                    break;
                case "Xử lý chính":
                    var xlc = canbo.FirstOrDefault();
                    xlc.ParentNode = parent.NodeID;
                    // Xử lý chính skips the saved-flow check, and a duplicate is judged by title
                    // substring in the Session list.
                    if (lst.Where(o => o.Title.Contains(xlc.Title)).Count() > 0)
                    {
                        return;
                    }
                    xlc.Title = xlc.Title + "(Xử lý chính)";
                    xlc.RoleID = ";xlc;";
                    xlc.Roles = ";Xử lý chính;";
                    clear(rtvUserByPhongBan);
                    loadTreeView(xlc);
                    rdXLC.Checked = false;
                    rdXLC.Enabled = false;
                    break;
                case "Phối hợp":
                    // Phối hợp and Để biết take every checked person; duplicates are skipped with
                    // continue. canbo is already a separate list, so clearing the staff tree
                    // inside the loop does not change what is iterated.
                    foreach (var item in canbo)
                    {
                        if (item.NodeID != User.Identity.Name && item.NodeID != (";" + User.Identity.Name + ";"))
                        {
                            if (lstNhanLuc.Count(o => o.NodeID == item.NodeID) > 0 || lstNhanLuc.Count(o => o.NodeID == (";" + item.NodeID + ";")) > 0 || lstNhanLuc.Count(o => item.NodeID == (";" + o.NodeID + ";")) > 0)
                            {
                                lblStatus.Text += item.Title + ":";
                                lblStatus.Visible = true;
                                continue;
                            }
                        }
                        item.ParentNode = parent.NodeID;
                        if (lst.Where(o => o.NodeID.Equals(item.NodeID)).Count() > 0)
                        {
                            continue;
                        }
                        item.Title = item.Title + "(Phối hợp)";
                        item.RoleID = ";ph;";
                        item.Roles = ";Phối hợp;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(item);
                    }
                    break;
                case "Để biết":
                    foreach (var item in canbo)
                    {
                        if (item.NodeID != User.Identity.Name && item.NodeID != (";" + User.Identity.Name + ";"))
                        {
                            if (lstNhanLuc.Count(o => o.NodeID == item.NodeID) > 0 || lstNhanLuc.Count(o => o.NodeID == (";" + item.NodeID + ";")) > 0 || lstNhanLuc.Count(o => item.NodeID == (";" + o.NodeID + ";")) > 0)
                            {
                                lblStatus.Text += item.Title + ":";
                                lblStatus.Visible = true;
                                continue;
                            }
                        }
                        item.ParentNode = parent.NodeID;
                        if (lst.Where(o => o.NodeID.Equals(item.NodeID)).Count() > 0)
                        {
                            continue;
                        }
                        item.Title = item.Title + "(Để biết)";
                        item.RoleID = ";db;";
                        item.Roles = ";Để biết;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(item);
                    }
                    break;
            }
            cbCheckAllLXL.Checked = false;
        }

        /// <summary>
        /// Reloading with the same Id gets a new page id, so the flow and staff lists start afresh
        /// under new Session keys.
        /// </summary>
        protected void hlLamLai_Click(object sender, EventArgs e)
        {
            Response.Redirect("VBMoiNhap_ChuyenXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Removes the node and, children first, its whole subtree from the Session list, matching
        /// by exact Title and rebinding after each removal. It then re-enables a role button: Chủ
        /// trì when no Chỉ đạo node remains, otherwise Chỉ đạo.
        /// </summary>
        private void delNodeLuongXuLy(RadTreeNode selectedNode)
        {

            List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            foreach (RadTreeNode child in selectedNode.Nodes)
            {
                delNodeLuongXuLy(child);
            }
            lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            //xóa node được chọn
            lst.Remove(lst.FirstOrDefault(o => o.Title == selectedNode.Text));
            rtvLuongXuLy.DataSource = lst;
            rtvLuongXuLy.DataBind();
            Session["LuongXuLy" + ViewState["_PageID"]] = lst;
            var item = lst.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (item == null)
            {
                item = lst.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                rdCT.Enabled = true;
            }
            else
            {
                rbCD.Enabled = true;
            }
            if (item != null)
            {
                RadTreeNode nd = rtvLuongXuLy.FindNodeByText(item.Title);
                if (nd != null) nd.Selected = true;
            }

        }
        /// <summary>
        /// With no node selected the resulting exception is swallowed, so the click does nothing.
        /// </summary>
        protected void hlXoaCB_Click(object sender, EventArgs e)
        {
            try
            {
                delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
            }
            catch (Exception ex)
            { }
        }
        protected void hlDoiXuLy_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets each flow node's icon from its RoleID, with the root icon taking precedence. Titles
        /// containing "Ý kiến:" get the orange style, and the tooltip shows TrangThai. The path to
        /// the current user's own node is expanded, and the context menu is turned off for every
        /// node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            var dt = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (dt.RoleID)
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
            if (dt.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (dt.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = dt.TrangThai;
            if (dt.NodeID == ";" + User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node and then each ancestor up to the top level.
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
        /// Checking a staff node adds the selection at once through addToNode, unlike
        /// hlThemCB_Click. Here Để biết can be picked explicitly and the default parent text is
        /// always the root. The selection is read before clear unchecks the tree, so clearing does
        /// not lose it. The false returned by addToNode is ignored.
        /// </summary>
        protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {
            lblStatus.Visible = false;
            List<clsLuongXuLy> lstNhanLuc = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            List<clsLuongXuLy> lstCBSelected = getSelectedCB();
            if (lstCBSelected.Count < 1)
            {
                return;
            }
            string lxlParentText = "Luồng xử lý";
            string vaitro = "Để biết";
            if (rbCD.Checked)
            {
                if (lstNhanLuc.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người chỉ đạo";
                    lblStatus.Visible = true;
                    return;
                }
                else
                {
                    vaitro = "Chỉ đạo";
                }
            }
            if (rdCT.Checked)
            {
                if (rdCT.Checked)
                {
                    if (lstNhanLuc.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
                    {
                        lblStatus.Text = "Đã có người chủ trì";
                        lblStatus.Visible = true;
                        return;
                    }
                    else
                    {
                        vaitro = "Chủ trì";
                    }
                }
                else
                {
                    vaitro = "Chủ trì";
                }
            }
            if (rdXLC.Checked)
            {
                if (lstNhanLuc.Where(o => o.Title.Contains("Xử lý chính")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người xử lý chính";
                    lblStatus.Visible = true;
                    return;
                }
                else
                {
                    vaitro = "Xử lý chính";
                }
            }
            if (rdPH.Checked)
            {
                vaitro = "Phối hợp";
            }
            if (rdpDeBiet.Checked)
            {
                vaitro = "Để biết";
            }

            clear(rtvUserByPhongBan);

            // When the selection holds a node with NodeID "DVTT", every other selected person is
            // added, but only for Phối hợp or Để biết; otherwise only the first selected person is
            // added.
            if (lstCBSelected.Count(o => o.NodeID == "DVTT") > 0)
            {
                foreach (var item in lstCBSelected)
                {
                    if (item.NodeID != "DVTT")
                    {
                        if (vaitro == "Phối hợp" || vaitro == "Để biết")
                        {
                            addToNode(item, vaitro, lxlParentText);
                        }
                    }
                }
            }
            else
            {
                addToNode(lstCBSelected.FirstOrDefault(), vaitro, lxlParentText);
            }
        }

        /// <summary>
        /// Switching role unchecks the staff tree so earlier checks are not applied under the new
        /// role; the other role handlers below do the same.
        /// </summary>
        protected void rdPH_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdpDeBiet_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rbCD_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdXLC_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdCT_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        /// <summary>
        /// Binds the attachment grid to the file rows whose VanBanFileId equals the query-string
        /// Id.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            var newlst = from o in db.VanBanNoiBonqtfiles where o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]) select o;
            rgDinhKem.DataSource = newlst;
        }
        /// <summary>
        /// Checking ticks only top-level nodes, those whose FullPath has no "/" separator;
        /// unchecking clears every node.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                var lst = rtvUserByPhongBan.GetAllNodes();
                foreach (var item in lst)
                {
                    if (!item.FullPath.Contains("/"))
                    {
                        item.Checked = true;
                    }
                }
            }
            else
            {
                var lst = rtvUserByPhongBan.GetAllNodes();
                foreach (var item in lst)
                {
                    item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Rebuilding the staff tree for the other IsDang group drops any current checks.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindCanBoTree();
        }
    }
}
