/*
 * Lets a user forward an outgoing document, found by the query-string Id, to further handlers and
 * record their own handling status. On the first load it builds two Telerik trees: staff grouped
 * by department, and a processing flow built from the document's stored LuongXuLy. The working
 * flow list lives in Session under "LuongXuLy" plus a random page ID kept in ViewState, and the
 * staff list lives under "UserByPhongBan" plus the same ID. The add, remove and reset buttons edit
 * only that session list and rebind the flow tree. Submit merges the session list into a fresh
 * parse of the stored flow, rewrites the semicolon-delimited handler lists, saves uploads, appends
 * log and opinion entries, and commits everything with one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using System.IO;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
using System.Xml;
using System.Data.Linq;
using Newtonsoft.Json;
namespace VOfficeProject
{
    public partial class VBDi_VBChuaGiaoXuLy_ChuyenXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Evaluated when the page object is built, from the application root plus the static
        /// folderPath, giving "&lt;root&gt;\Uploads\VanBanDinqtfile\". Page_Load then appends the
        /// year and month folders. A new page object is made for every request, so these appends
        /// never pile up across postbacks.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// URL form of the same folder. After Page_Load it reads
        /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/", where the month is not
        /// zero-padded (March gives "/3/"). Uploaded files are stored under this path.
        /// </summary>
        public string resultPath = "/Uploads/";
        
        /// <summary>
        /// Static, so it is one value for the whole application. Both des and resultPath are built
        /// from it.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Created fresh in Page_Load on every request, so every handler below can use it. hlSubmit
        /// uses its own local context instead.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            resultPath += folderPath;
            // The year folder must exist before the month folder is made inside it.
            // CreateDirectory is only called when the folder is missing.
            des += DateTime.Now.Year.ToString();
            // Create thư mục chính theo năm
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // Tạo thư mục con theo tháng nằm trong thư mục năm chính.
            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // Built from the same year and month as des, so the URL path and the disk folder point
            // to the same place.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            // Trees, labels and role buttons are set up only on the first GET. Postbacks rely on
            // ViewState for the page ID and on Session for the flow and staff lists.
            if (!IsPostBack)
            {
                // Every session key below ends with this value, so two copies of this page open in
                // one session keep separate flow lists. It survives postbacks only through
                // ViewState.
                ViewState["_PageID"] = new Random().Next().ToString();

                // loadDetail runs before the role buttons are set. It reads rbIsDang and may set
                // it, and it seeds the session lists that the later handlers cast without
                // checking.
                loadDetail();
                clsSession _clsSession = new clsSession();
                // Each group name is mapped to a role key. Unknown names are ignored, and
                // duplicates do no harm because only existence is checked below.
                List<Group> lstGroup = _clsSession.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstQuyenIDs = new List<string>();
                foreach (Group item in lstGroup)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstQuyenIDs.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstQuyenIDs.Add("donvi");
                            break;
                        case "Văn thư":
                            lstQuyenIDs.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstQuyenIDs.Add("tonghop");
                            break;
                        case "CVP":
                            lstQuyenIDs.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstQuyenIDs.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstQuyenIDs.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                // The Chỉ đạo, Chủ trì and Xử lý chính buttons and the delete link start hidden.
                // rdPH and rdpDeBiet are not touched here, so their visibility comes from the
                // markup.
                rbCD.Visible = false;
                rdCT.Visible = false;
                rdXLC.Visible = false;
                hlXoaCB.Visible = false;
                // The "lanhdao" and "truongphong" keys unlock the same three buttons. The delete
                // link stays hidden until rtvLuongXuLy_NodeClick shows it.
                if (lstQuyenIDs.Where(o => o == "lanhdao").Count() > 0)
                {
                    rbCD.Visible = true;
                    rbCD.Enabled = true;
                    rdCT.Visible = true;
                    rdCT.Enabled = true;
                    rdXLC.Visible = true;
                }
                if (lstQuyenIDs.Where(o => o == "truongphong").Count() > 0)
                {
                    rbCD.Visible = true;
                    rbCD.Enabled = true;
                    rdXLC.Visible = true;
                    rdCT.Visible = true;
                    rdCT.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Binds the staff tree, then builds the flow tree. If a stored flow node's title contains
        /// the user's full name, that node becomes the sender under the root and only its subtree
        /// is shown. Otherwise the whole stored XML is loaded. Last, it fills the document labels
        /// and the party switch.
        /// </summary>
        private void loadDetail()
        {
            List<clsUsers> lstFull = new List<clsUsers>();
            //Load cây cán bộ
            DanhBa myInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            bindCanBoTree();
            //Load cây luồng xử lý
            int _vanBanId = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero _vanban = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == _vanBanId);
            List<clsLuongXuLy> _lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(_vanban.LuongXuLy);
            // Resets the session list to just the "Luồng xử lý" root. The loadTreeView(row) calls
            // after it append to this fresh list.
            loadTreeView(null);
            // Matching is a substring match on the title, so a title like "<full name>(Chủ trì)"
            // matches, and the first match wins.
            var lxlRoot = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
            if (lxlRoot != null)
            {
                // The matched node is relabelled and hung directly under the root. RoleID ";Giao
                // việc;" gives it the chidao icon in rtvLuongXuLy_NodeDataBound, and the "Người
                // gửi" text makes loadTreeView select it by default.
                lxlRoot.Title = myInfo.HoVaTen + "(Người gửi)";
                lxlRoot.ParentNode = ";root;";
                lxlRoot.Roles = lxlRoot.RoleID = ";Giao việc;";
                loadTreeView(lxlRoot);
                // Only the sender's descendants are added to the editable tree. Other branches
                // stay only in the database, and hlSubmit merges into a fresh parse of the stored
                // flow, so those branches are kept.
                loadAllChildNode(lxlRoot, _lstLuongXuLy);
            }
            else
            {
                loadTreeViewFromXML(_vanban.LuongXuLy);
            }
            lblSoVanBanGoc.Text = _vanban.SoGhiSo;
            if (_vanban.TrichYeu != null)
            {
                lblTrichYeu.Text = _vanban.TrichYeu;
            }
            var _loaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == _vanban.LoaiVanBanId);
            if (_loaiVanBan != null)
            {
                lblPhanLoai.Text = _loaiVanBan.TenLoaiVanBan;
            }
            // For a party document the switch is set to "1" and the staff tree is rebound, so it
            // lists departments flagged IsDang instead of the non-party ones.
            if (_vanban.IsDang.HasValue)
                if (_vanban.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                    bindCanBoTree();
                }
        }
        /// <summary>
        /// Builds one flat list, departments first and then their staff, and lets RadTreeView nest
        /// it through NodeID and ParentNode. The list is also kept in Session so getSelectedCB can
        /// map checked values back to rows, including a department's LienHe contact.
        /// </summary>
        private void bindCanBoTree()
        {
            var userList = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            string maNhomARRAY = string.Empty;
            // With isDang true it keeps only departments whose IsDang is true. With false it keeps
            // those whose IsDang is null or false, so every active department falls into exactly
            // one of the two views.
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            List<DM_PhongBan> _dmPBan = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu).ToList();
            List<clsCanBoXuLyTreeNode> nodeList = new List<clsCanBoXuLyTreeNode>();
            // A parent link is set only when the parent is in the filtered set. A department whose
            // parent was filtered out keeps a null ParentNode and shows at the top level.
            HashSet<int> firstSet = new HashSet<int>(_dmPBan.Select(o => o.Id));
            List<clsCanBoXuLyTreeNode> nodeChilList = new List<clsCanBoXuLyTreeNode>();
            foreach (var pb in _dmPBan)
            {
                clsCanBoXuLyTreeNode parentNode = new clsCanBoXuLyTreeNode();

                parentNode.NodeID = pb.Id.ToString();
                parentNode.NodeTitle = pb.TenPhongBan;
                parentNode.LienHe = pb.TenNguoiLienHe;
                parentNode.IsPhongBan = true;
                if (pb.ParentID != null && firstSet.Contains((int)pb.ParentID))
                {
                    parentNode.ParentNode = ((int)pb.ParentID).ToString();
                }
                nodeList.Add(parentNode);
            }
            var _dmChucVus = db.DM_ChucVus;
            foreach (var pb in nodeList)
            {
                foreach (var item in userList)
                {
                    // Membership is a substring test on "#<department title>;". For example,
                    // PhongBan "3#Phòng A;" puts the person under the department titled "Phòng A".
                    // A person listed in several departments gets a node under each one.
                    if (item.PhongBan != null && item.PhongBan.Contains("#" + pb.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                        node.NodeID = item.MaDanhBa;
                        node.NodeTitle = item.HoVaTen;
                        if (item.ChucVu != null)
                        {
                            // Takes the part of ChucVu before the first ';' and, inside it, the id
                            // before '#'. For example, "5#x;..." looks up DM_ChucVus Id 5, and the
                            // title becomes "<name> - <MaChucVu>". An empty first part adds no
                            // suffix.
                            string[] temp = item.ChucVu.Split(';');
                            if (temp[0].Count() > 0)
                            {
                                var arrCV = temp[0].Split('#');
                                node.NodeTitle += " - " + _dmChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }
                        node.ParentNode = pb.NodeID.ToString();
                        nodeChilList.Add(node);
                    }
                }
            }
            // Staff nodes go after all the departments, so every ParentNode they name already
            // exists in the data source.
            foreach (var pb in nodeChilList)
            {
                nodeList.Add(pb);
            }
            rtvUserByPhongBan.DataSource = nodeList;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();
            // Replaced on every rebind, including after the party switch changes.
            Session["UserByPhongBan" + ViewState["_PageID"]] = nodeList;
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Lists the attachment rows whose VanBanFileId equals the query-string Id.
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])); ;
        }

        /// <summary>
        /// Walks the flow depth-first from row and appends each descendant through loadTreeView.
        /// The tree is rebound once per node. It assumes the ParentNode links form a tree, since a
        /// cycle would recurse without end.
        /// </summary>
        private void loadAllChildNode(clsLuongXuLy row, List<clsLuongXuLy> lst)
        {
            var lstChildNode = lst;
            foreach (var item in lstChildNode)
            {
                if (item.ParentNode != null && item.ParentNode == row.NodeID)
                {
                    loadTreeView(item);
                    loadAllChildNode(item, lst);
                }
            }
        }

        /// <summary>
        /// With null it starts a new session list holding only the "Luồng xử lý" root. With a row
        /// it appends to the existing session list, so a null call must come first on a fresh page.
        /// Either way it rebinds the whole tree, saves the list back, and preselects a default
        /// parent.
        /// </summary>
        private void loadTreeView(clsLuongXuLy row)
        {
            List<clsLuongXuLy> _lstLuongXuLy;
            if (row == null)
            {
                _lstLuongXuLy = new List<clsLuongXuLy>();
                row = new clsLuongXuLy();
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                _lstLuongXuLy.Add(row);
            }
            else
            {
                // This is the same list object that is stored in Session, so rows added here are
                // seen by other code holding that reference, such as hlThemCB_Click's duplicate
                // checks.
                _lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                _lstLuongXuLy.Add(row);
            }
            rtvLuongXuLy.DataSource = _lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + ViewState["_PageID"]] = _lstLuongXuLy;
            // The default parent for new handlers is the first node with "Chỉ đạo" in its title,
            // falling back to the "Người gửi" node.
            var _selectedNode = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if(_selectedNode == null)
            {
                _selectedNode = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            }
            if (_selectedNode != null)
            {
                // FindNodeByText needs the exact node text, which here is the stored Title.
                var node = rtvLuongXuLy.FindNodeByText(_selectedNode.Title);
                if (node != null)
                node.Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds the flow from the stored XML, one row per "/DocumentElement/luongxuly" element.
        /// Each element is read through its NodeID, Title, ParentNode, RoleID, Roles, DaDoc,
        /// DaChoYKien, TrangThai and CongViec children. If any of these children is missing, the
        /// indexer returns null and the call throws.
        /// </summary>
        private void loadTreeViewFromXML(string xmlString)
        {
            List<clsLuongXuLy> _lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                var xml = new System.Xml.XmlDocument();
                xml.LoadXml(xmlString);
                XmlNodeList itemsXML = xml.SelectNodes("/DocumentElement/luongxuly");
                // Keys are "NodeID|ParentNode|RoleID". For example, a second element with
                // "u1|;root;|;ph;" is skipped along with all its annotations, while the same
                // NodeID with a different role is kept.
                HashSet<string> uniqueItems = new HashSet<string>();

                foreach (XmlNode node in itemsXML)
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = node["NodeID"].InnerText;
                    item.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (!node["RoleID"].IsEmpty)
                    {
                        item.RoleID = node["RoleID"].InnerText;
                    }
                    var uniqueKey = item.NodeID + "|" + item.ParentNode + "|" + item.RoleID;

                    if (uniqueItems.Add(uniqueKey))
                    {
                        if (!node["Roles"].IsEmpty)
                        {
                            item.Roles = node["Roles"].InnerText;
                        }
                        if (!node["DaDoc"].IsEmpty)
                        {
                            item.DaDoc = node["DaDoc"].InnerText;
                            // Each non-empty annotation also becomes a leaf under its owner. The
                            // leaf's NodeID is the owner's NodeID plus the field name (for example
                            // "u1DaDoc"), and its title is the annotation text, so the tree shows
                            // read, opinion, status and task details beneath the person.
                            clsLuongXuLy itemNodeDaDoc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                            _lstLuongXuLy.Add(itemNodeDaDoc);
                        }
                        if (!node["DaChoYKien"].IsEmpty)
                        {
                            item.DaChoYKien = node["DaChoYKien"].InnerText;
                            clsLuongXuLy itemDaChoYKien = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                            _lstLuongXuLy.Add(itemDaChoYKien);
                        }
                        if (!node["TrangThai"].IsEmpty)
                        {
                            item.TrangThai = node["TrangThai"].InnerText;
                            clsLuongXuLy itemTrangThai = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                            _lstLuongXuLy.Add(itemTrangThai);
                        }
                        if (!node["CongViec"].IsEmpty)
                        {
                            item.CongViec = node["CongViec"].InnerText;
                            clsLuongXuLy itemCongViec = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                            _lstLuongXuLy.Add(itemCongViec);
                        }
                        _lstLuongXuLy.Add(item);
                    }
                }

            }
            else
            {
                clsLuongXuLy root = new clsLuongXuLy();
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                _lstLuongXuLy.Add(root);
                clsLuongXuLy node = new clsLuongXuLy();
                node.NodeID = User.Identity.Name;
                node.ParentNode = ";root;";
            }
            rtvLuongXuLy.DataSource = _lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // The parsed list replaces the session list, so later add and delete actions work on
            // it.
            Session["LuongXuLy" + ViewState["_PageID"]] = _lstLuongXuLy;
        }

        /// <summary>
        /// Makes a bare flow row with only its id, title and parent set. It is used for the
        /// annotation leaves.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }

        /// <summary>
        /// Returns every descendant of father, not father itself, with children before their
        /// parents. For example, A→B→C returns [C, B] for A. The input list is not changed, so
        /// callers can remove the returned rows after iterating; removing during the foreach would
        /// throw InvalidOperationException.
        /// </summary>
        List<clsLuongXuLy> removeAllChild(List<clsLuongXuLy> lst, clsLuongXuLy father)
        {
            List<clsLuongXuLy> lstRemove = new List<clsLuongXuLy>();
            foreach (var item in lst)
            {
                if (item.ParentNode != null && item.ParentNode == father.NodeID)
                {
                    lstRemove.AddRange(removeAllChild(lst, item));
                    lstRemove.Add(item);
                }
            }
            return lstRemove;
        }

        /// <summary>
        /// Merges the edited session flow into the stored flow and updates the handler lists from
        /// the chosen status. It then saves uploads, appends one log and one opinion entry, and
        /// commits. Any exception is shown in lblStatus.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // The session list can be gone, for example after the session expires. In that
                // case the user is sent to the sorry page.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                DataClassesDataContext db = new DataClassesDataContext();
                int _vanBanId = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDi_garlero _vanban = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == _vanBanId);
                // The stored flow is parsed again from the database. _lstNew is the user's edited
                // copy from Session, and only its new rows are merged in.
                List<clsLuongXuLy> _lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(_vanban.LuongXuLy);
                List<clsLuongXuLy> _lstNew = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                //Remove tất cả nhánh cha con người gửi
                String lstSelectedUser = "";
                // The user's own stored node is found by a NodeID substring match. Its descendants
                // are dropped and the node itself is kept, so the session subtree can take their
                // place.
                var _lstLuongXuLyRemove = _lstLuongXuLy.FirstOrDefault(o => o.NodeID.Contains(User.Identity.Name));
                if (_lstLuongXuLyRemove != null)
                {
                    var _lstNodeRemoveSender = removeAllChild(_lstLuongXuLy, _lstLuongXuLyRemove);
                    foreach (var item in _lstNodeRemoveSender)
                    {
                        _lstLuongXuLy.Remove(item);
                    }
                }
                // The ";ct;" row becomes NguoiChuTri with its semicolons stripped. Every row other
                // than the user's own and the root is added to NhomXuLyTiep. A row is copied into
                // the stored flow and into lstSelectedUser only when no stored row has the same
                // NodeID and RoleID.
                foreach (var item in _lstNew)
                {
                    if (item.RoleID == ";ct;")
                    {
                        _vanban.NguoiChuTri = item.NodeID.Replace(";", "");
                    }
                    if (!item.NodeID.Contains(User.Identity.Name) && !item.Title.Contains("Luồng xử lý"))
                    {
                        _vanban.NhomXuLyTiep += item.NodeID.Replace(";", "") + ";";
                        // For example, stored "u1" with ";ph;" and a session row "u1" with ";ph;"
                        // means u1 is neither added again nor notified. A session row "u1" with
                        // ";ct;" is added as a new node.
                        if (_lstLuongXuLy.Any(o => o != null && o.NodeID == item.NodeID && o.RoleID == item.RoleID) != true)
                        {
                            clsLuongXuLy lxlNew = new clsLuongXuLy();
                            lxlNew.NodeID = item.NodeID;
                            lxlNew.Title = item.Title;
                            lxlNew.ParentNode = item.ParentNode;
                            lxlNew.RoleID = item.RoleID;
                            lxlNew.Roles = item.Roles;
                            lxlNew.DaDoc = item.DaDoc;
                            lxlNew.DaChoYKien = item.DaChoYKien;
                            lxlNew.TrangThai = item.TrangThai;
                            lxlNew.CongViec = item.CongViec;
                            _lstLuongXuLy.Add(lxlNew);
                            lstSelectedUser += item.NodeID.Replace(";", "") + ";";
                        }
                        if (_vanban.DanhSachNguoiXem != null)
                        {
                            _vanban.DanhSachNguoiXem = _vanban.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";") + ";";
                        }
                    }
                }
                // Each of the four status lists gets a leading ';' and loses the current user's
                // ";login;" entry. A null or one-character list resets to ";". For example,
                // "a;me;b;" becomes ";a;me;b;" and then ";a;b;". The user is then added back to
                // exactly one of these lists below.
                if (_vanban.DanhSachNguoiChuaXuLy != null && _vanban.DanhSachNguoiChuaXuLy.Length > 1)
                {
                    if (!_vanban.DanhSachNguoiChuaXuLy.StartsWith(";"))
                    {
                        _vanban.DanhSachNguoiChuaXuLy = ";" + _vanban.DanhSachNguoiChuaXuLy;
                    }
                    _vanban.DanhSachNguoiChuaXuLy = _vanban.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    _vanban.DanhSachNguoiChuaXuLy = ";";
                }
                if (_vanban.DanhSachNguoiDangXuLy != null && _vanban.DanhSachNguoiDangXuLy.Length > 1)
                {
                    if (!_vanban.DanhSachNguoiDangXuLy.StartsWith(";"))
                    {
                        _vanban.DanhSachNguoiDangXuLy = ";" + _vanban.DanhSachNguoiDangXuLy;
                    }
                    _vanban.DanhSachNguoiDangXuLy = _vanban.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    _vanban.DanhSachNguoiDangXuLy = ";";
                }
                if (_vanban.DanhSachNguoiDaXuLy != null && _vanban.DanhSachNguoiDaXuLy.Length > 1)
                {
                    if (!_vanban.DanhSachNguoiDaXuLy.StartsWith(";"))
                    {
                        _vanban.DanhSachNguoiDaXuLy = ";" + _vanban.DanhSachNguoiDaXuLy;
                    }
                    _vanban.DanhSachNguoiDaXuLy = _vanban.DanhSachNguoiDaXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    _vanban.DanhSachNguoiDaXuLy = ";";
                }
                if (_vanban.DanhSachNguoiKhongXuLy != null && _vanban.DanhSachNguoiKhongXuLy.Length > 1)
                {
                    if (!_vanban.DanhSachNguoiKhongXuLy.StartsWith(";"))
                    {
                        _vanban.DanhSachNguoiKhongXuLy = ";" + _vanban.DanhSachNguoiKhongXuLy;
                    }
                    _vanban.DanhSachNguoiKhongXuLy = _vanban.DanhSachNguoiKhongXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    _vanban.DanhSachNguoiKhongXuLy = ";";
                }
                // Looked up after the merge so the status and opinion stamps land on the row that
                // gets serialized.
                var lxlNguoiGui = _lstLuongXuLy.FirstOrDefault(o => o.NodeID.Contains(User.Identity.Name));
                // luu luồng xử lý
                if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã giao xử lý")
                {
                    if (lxlNguoiGui != null)
                        lxlNguoiGui.TrangThai = "Đã giao xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    _vanban.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                }
                else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                {
                    _vanban.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                    _vanban.DanhSachNguoiChoYKien += User.Identity.Name + ";";
                    if (lxlNguoiGui != null)
                        lxlNguoiGui.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                else
                {
                    _vanban.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
                }
                // A non-empty opinion is stored on the user's own flow node with a dd/MM/yyyy
                // HH:mm:ss timestamp.
                if (lxlNguoiGui != null && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0) {
                    lxlNguoiGui.DaChoYKien = txtYKienXuLy.Text;
                    lxlNguoiGui.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                _vanban.NhomXuLyTiep += lstSelectedUser;
                String message = "Văn bản đi " + _vanban.SoGhiSo + " vừa được chuyển/Cập nhật xử lý";
                if (_vanban.NhomXuLyTiep != null)
                {
                    // Notifications go only to the newly added handlers in lstSelectedUser, and
                    // only when at least one channel (SMS, internal message or email) is ticked.
                    if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
                    {
                        clsSMS_TNNB_Email _SMS_TNNB_Email = new clsSMS_TNNB_Email();
                        _SMS_TNNB_Email.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked, message, lstSelectedUser, User.Identity.Name);
                    }
                }
                // Appends each new handler not already present. Splitting "u1;u2;" yields a
                // trailing empty item, which the Length test drops. For example, with ";u1;"
                // already stored, only "u2;" is added, giving ";u1;u2;".
                _vanban.DanhSachNguoiChuaXuLy += string.Concat(lstSelectedUser.Split(';').Where(o => o.Length > 0 && !_vanban.DanhSachNguoiChuaXuLy.Contains(";" + o + ";")).Select(o => o + ";"));
                _vanban.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(_lstLuongXuLy);
                List<clsNhatKy> _lstNhatKy = XuLy.Convert_NhatKy_toList(_vanban.vbdLog);
                // Attachment ids are assigned here as the current maximum plus one, then increased
                // by one for each file.
                long _maxId = 0;
                if (db.VanBanDinqtfiles.Count() > 0)
                {
                    _maxId = db.VanBanDinqtfiles.Max(o => o.Id);
                }
                clsNhatKy _nkDinhKem = new clsNhatKy();
                // Each upload is saved into the year/month folder. A name clash gets a counter
                // suffix: if "report.pdf" exists the file is saved as "report_1.pdf", then
                // "report_2.pdf" and so on.
                foreach (UploadedFile f in rauFiles.UploadedFiles)
                {
                    int file_counter = 0;
                    // This local des shadows the field but resolves to the same folder, from the
                    // URL path set in Page_Load.
                    string des = Server.MapPath("~" + resultPath);
                    string nameExt = Path.Combine(des, f.GetNameWithoutExtension() + f.GetExtension());
                    string name = f.GetNameWithoutExtension() + f.GetExtension();
                    while (File.Exists(nameExt))
                    {
                        file_counter++;
                        nameExt = Path.Combine(des, f.GetNameWithoutExtension() + "_" + file_counter.ToString() + f.GetExtension());
                        name = f.GetNameWithoutExtension() + "_" + file_counter.ToString() + f.GetExtension();
                    }
                    f.SaveAs(nameExt);
                    VanBanDinqtfile _file = new VanBanDinqtfile();
                    _file.Id = ++_maxId;
                    _file.Name = name;
                    _file.VanBanFileId = _vanban.Id;
                    _file.Path = resultPath + name;
                    db.VanBanDinqtfiles.InsertOnSubmit(_file);
                    // The saved names are joined with commas and a trailing comma. The opinion
                    // entry below reuses this value.
                    _nkDinhKem.ATT += name + ",";

                }
                // STT counts from 1. With three existing log entries the new one gets "4".
                _nkDinhKem.STT = (_lstNhatKy.Count() + 1).ToString();
                _nkDinhKem.ID = Guid.NewGuid().ToString();
                // Needs a Users row whose Account equals the login. Without one, the chain throws
                // and the catch shows the message.
                _nkDinhKem.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                _nkDinhKem.UserName = User.Identity.Name;
                _nkDinhKem.Time = DateTime.Now;
                _nkDinhKem.Title = "Chuyển xử lý";
                _nkDinhKem.Body = txtYKienXuLy.Text;
                _nkDinhKem.NhomXuLy = lstSelectedUser;
                _lstNhatKy.Add(_nkDinhKem);
                _vanban.vbdLog = XuLy.Convert_NhatKy_ToXML(_lstNhatKy);
                // Adds an opinion entry that mirrors the log entry: same user, time source, title,
                // body and attachments.
                List<clsYKienXuLy> _lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(_vanban.YKienXuLy);
                clsYKienXuLy _ykienNew = new clsYKienXuLy();
                // Numbered from 1 as the log is.
                _ykienNew.STT = (_lstYKienXuLy.Count() + 1).ToString();
                _ykienNew.Id = Guid.NewGuid().ToString();
                _ykienNew.User = _nkDinhKem.User;
                _ykienNew.UserName = User.Identity.Name;
                _ykienNew.Time = DateTime.Now;
                _ykienNew.Title = "Chuyển xử lý";
                _ykienNew.Body = txtYKienXuLy.Text;
                _ykienNew.ATT = _nkDinhKem.ATT;
                _lstYKienXuLy.Add(_ykienNew);
                _vanban.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(_lstYKienXuLy);
                // One commit writes the document fields, the serialized flow, the log, the
                // opinions and the new attachment rows together.
                db.SubmitChanges();
                // Registers a startup call to the client function CloseAndRebind, which runs only
                // if the commit above succeeded.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // Any failure before SubmitChanges leaves the database untouched and shows the
                // exception text.
                lblStatus.Visible = true;
                lblStatus.Text = ex.Message;
            }
        }

        protected void hlXoaCB_Click(object sender, EventArgs e)
        {
            // Removes the selected flow node and everything under it from the session list. The
            // link is shown only for nodes below the root's direct children.
            delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
        }

        /// <summary>
        /// Turns the checked staff-tree nodes into new flow rows carrying only NodeID and Title. A
        /// department counts only if it has a LienHe, and it is then swapped for the staff row
        /// whose NodeID equals that LienHe. The current user is always left out.
        /// </summary>
        private List<clsLuongXuLy> getSelectedCB()
        {
            List<clsLuongXuLy> myResult = new List<clsLuongXuLy>();
            List<clsCanBoXuLyTreeNode> canboList = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];

            foreach (var node in rtvUserByPhongBan.CheckedNodes)
            {
                var canbo = new clsCanBoXuLyTreeNode();
                if (!String.IsNullOrEmpty(node.Value))
                {
                    // Values are looked up in the session copy saved by bindCanBoTree. Staff rows
                    // never get LienHe set, so they pass through the swap below unchanged.
                    canbo = canboList.FirstOrDefault(o => o.NodeID == node.Value);

                    if (canbo != null)
                    {
                        if (canbo.IsPhongBan)
                        {
                            if (String.IsNullOrEmpty(canbo.LienHe))
                            {
                                canbo = null;
                            }
                        }
                        if (canbo != null)
                        {
                            if (canbo.LienHe != null)
                            {
                                // For example, a checked department with LienHe "u7" yields u7's
                                // staff row. If u7 is not in the tree, the lookup gives null and
                                // nothing is added.
                                if (canbo.LienHe != "")
                                    canbo = canboList.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                            }
                        }
                        clsLuongXuLy lxl = new clsLuongXuLy();
                        if (canbo != null && canbo.NodeID != User.Identity.Name)
                        {
                            lxl.NodeID = canbo.NodeID;
                            lxl.Title = canbo.NodeTitle;
                            myResult.Add(lxl);
                        }
                    }
                }
            }
            return myResult;
        }

        /// <summary>
        /// Unchecks one node at a time. The loop relies on CheckedNodes reflecting each uncheck, so
        /// it stops once none remain.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }
        /// <summary>
        /// Adds the checked staff under the selected flow node, using the role picked by the
        /// buttons. Single-person roles take only the first selected person, and people already in
        /// the flow are skipped.
        /// </summary>
        protected void hlThemCB_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                List<clsLuongXuLy> _lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                List<clsLuongXuLy> selectedCBx = new List<clsLuongXuLy>();
                selectedCBx = getSelectedCB();
                if (selectedCBx.Count < 1)
                {
                    lblStatus.Text = "Chưa chọn cán bộ cần thêm";
                    lblStatus.Visible = true;

                    return;
                }
                // With no selected flow node, it selects the default parent and returns without
                // adding anyone, so the user must click again.
                string lxlParentText = rtvLuongXuLy.SelectedNode != null ? rtvLuongXuLy.SelectedNode.Text : "";
                if (rtvLuongXuLy.SelectedNode == null || rtvLuongXuLy.SelectedNode.Text.Length <= 0)
                {
                    var _selectedNode = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
                    if(_selectedNode == null)
                    {
                        _selectedNode = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                    }
                    if (_selectedNode != null)
                    {
                        var node = rtvLuongXuLy.FindNodeByText(_selectedNode.Title);
                        if (node != null)
                            node.Selected = true;
                    }
                    return;
                }
                // The parent row is found by exact title. If no row matches, lxl is null and the
                // add throws into the catch.
                var lxl = _lstLuongXuLy.FirstOrDefault(o => o.Title == lxlParentText);
                // Starts as "Để biết". Later checks override earlier ones, so with several buttons
                // checked the last match wins: Xử lý chính, then Phối hợp, then Chủ trì, then Chỉ
                // đạo.
                String roleName = "Để biết";
                if (rbCD.Checked)
                {
                    // The flow may hold only one node whose title contains "Chỉ đạo". A second
                    // attempt returns without a message.
                    if (_lstLuongXuLy.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0)
                    {
                        return;
                    }
                    roleName = "Chỉ đạo";
                }
                if (rdCT.Checked)
                {
                    // The same one-per-flow rule applies to "Chủ trì", checked against titles
                    // already in the session list.
                    if (_lstLuongXuLy.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
                    {
                        return;
                    }
                    roleName = "Chủ trì";
                }
                if (rdPH.Checked)
                {
                    roleName = "Phối hợp";
                }
                if (rdXLC.Checked)
                {
                    roleName = "Xử lý chính";
                }
                switch (roleName)
                {
                    case "Chỉ đạo":
                        // The NodeID check runs after ParentNode is set, but an early return
                        // discards this temporary row, so the assignment has no lasting effect.
                        var anyCD = selectedCBx.FirstOrDefault();
                        anyCD.ParentNode = lxl.NodeID;
                        if (_lstLuongXuLy.Where(o => o.NodeID.Equals(anyCD.NodeID)).Count() > 0)
                        {
                            return;
                        }
                        anyCD.Title += "(Chỉ đạo)";
                        anyCD.Roles = ";Chỉ đạo;";
                        anyCD.RoleID = ";cd;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(anyCD);
                        // Disabled after one use. Only the first-load code in Page_Load enables it
                        // again.
                        rbCD.Checked = false;
                        rbCD.Enabled = false;
                        break;
                    case "Chủ trì":
                        var anyCT = selectedCBx.FirstOrDefault();
                        anyCT.ParentNode = lxl.NodeID;
                        if (_lstLuongXuLy.Where(o => o.NodeID.Equals(anyCT.NodeID)).Count() > 0)
                        {
                            return;
                        }
                        anyCT.Title += "(Chủ trì)";
                        anyCT.Roles = ";Chủ trì;";
                        anyCT.RoleID = ";ct;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(anyCT);
                        rdCT.Checked = false;
                        rdCT.Enabled = false;
                        break;
                    case "Phối hợp":
                        // Every selected person becomes a "Phối hợp" row under the same parent.
                        // Since loadTreeView appends to this same session list, a person selected
                        // twice is added only once.
                        foreach (var item in selectedCBx)
                        {
                            item.ParentNode = lxl.NodeID;
                            if (_lstLuongXuLy.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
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
                        var anyXLC = selectedCBx.FirstOrDefault();
                        if (anyXLC != null)
                        {
                            anyXLC.ParentNode = lxl.NodeID;
                            if (_lstLuongXuLy.Where(o => o.NodeID.Equals(anyXLC.NodeID)).Count() > 0)
                            {
                                return;
                            }
                            anyXLC.Title += "(Xử lý chính)";
                            anyXLC.RoleID = ";xlc;";
                            anyXLC.Roles = ";Xử lý chính;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(anyXLC);
                        }
                        // Disabled whenever this branch runs, even when nothing was added.
                        rdXLC.Enabled = false;
                        break;
                    // Same as the Phối hợp branch but with RoleID ";db;", which
                    // rtvLuongXuLy_NodeDataBound shows with the chutri1 icon.
                    case "Để biết":
                        foreach (var item in selectedCBx)
                        {
                            item.ParentNode = lxl.NodeID;
                            if (_lstLuongXuLy.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
                            {
                                item.Title += "(Để biết)";
                                item.RoleID = ";db;";
                                item.Roles = ";Để biết;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(item);
                            }
                        }
                        break;
                    default:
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
        /// Throws away the session edits and rebuilds the flow tree from the stored document, the
        /// same way loadDetail does. The staff tree and labels are left as they are.
        /// </summary>
        protected void hlLamLai_Click(object sender, EventArgs e)
        {
            int _vanBanId = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero _vanban = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == _vanBanId);
            List<clsLuongXuLy> _lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(_vanban.LuongXuLy);
            loadTreeView(null);
            //Load cây cán bộ
            DanhBa myInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            var lxlRoot = _lstLuongXuLy.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
            if (lxlRoot != null)
            {
                lxlRoot.Title = myInfo.HoVaTen + "(Người gửi)";
                lxlRoot.ParentNode = ";root;";
                lxlRoot.Roles = lxlRoot.RoleID = ";Giao việc;";
                loadTreeView(lxlRoot);
                loadAllChildNode(lxlRoot, _lstLuongXuLy);
            }
            else
            {
                loadTreeViewFromXML(_vanban.LuongXuLy);
            }
        }
        /// <summary>
        /// Deletes children first by recursing over the tree nodes, then removes the first session
        /// row whose Title equals the node text. The tree is rebound and saved after every single
        /// removal.
        /// </summary>
        private void delNodeLuongXuLy(RadTreeNode selectedNode)
        {
            List<clsLuongXuLy> _lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            foreach (RadTreeNode childNode in selectedNode.Nodes)
            {
                delNodeLuongXuLy(childNode);
            }
            _lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            _lstLuongXuLy.Remove(_lstLuongXuLy.FirstOrDefault(o => o.Title == selectedNode.Text));

            rtvLuongXuLy.DataSource = _lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + ViewState["_PageID"]] = _lstLuongXuLy;
        }

        protected void rdCT_Click(object sender, EventArgs e)
        {

        }

        protected void hlDoiXuLy_Click(object sender, EventArgs e)
        {

        }

        protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            // The root is tested first, so the root's null ParentNode is never read. The root and
            // its direct children, such as the sender, cannot be deleted.
            if (rtvLuongXuLy.SelectedNode.Text.Contains("Luồng xử lý") || rtvLuongXuLy.SelectedNode.ParentNode.Text.Contains("Luồng xử lý"))
            {
                hlXoaCB.Visible = false;
            }
            else
            {
                hlXoaCB.Visible = true;
            }
        }

        /// <summary>
        /// Sets each flow node's look from its row: an icon by RoleID, a special icon for the root,
        /// orange styling for titles containing "Ý kiến:", and the status as a tooltip. Nodes
        /// belonging to the current user have all their ancestors expanded.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy row = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (row.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                case ";Giao việc;":
                case ";Phê duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                default:
                    break;
            }
            if (row.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (row.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (row.TrangThai != null)
            {
                e.Node.ToolTip = row.TrangThai;
            }
            if (row.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up the parents to level 0 and expands each one, so the user's node is visible.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
                expandNodeByUser(rtn.ParentNode);
        }

        /// <summary>
        /// Checking the box ticks only top-level staff-tree nodes, those whose FullPath has no "/".
        /// Unchecking clears every node.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                foreach (var item in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!item.FullPath.Contains("/"))
                    {
                        item.Checked = true;
                    }
                }
            }
            else
            {
                foreach (var item in rtvUserByPhongBan.GetAllNodes())
                {
                    item.Checked = false;
                }
            }
        }

        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the staff tree for the chosen party or non-party view. Earlier checks are
            // lost and the session staff list is replaced.
            bindCanBoTree();
        }
    }
}
