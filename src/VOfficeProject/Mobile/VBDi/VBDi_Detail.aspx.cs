/*
 * Shows one outgoing-document record, picked by the Id in the query string, on a mobile page. On
 * the first load it turns the user's group names into role tokens, fills the labels from the
 * record and records the view. The view is marked both in the record's viewer list and in its
 * processing-flow XML, then saved. The flow XML is then flattened into parent and child items for
 * the tree view, while the log and opinion XML columns are parsed only when their list views ask
 * for data. The shared data context is created at the start of every request, so bindData and the
 * NeedDataSource handlers can rely on it. The "pagex" cookie holds the previous page and is used
 * both to hide the forward button and to send the user back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Xml;

using VOfficeProject.Mobile;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDi_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request, postbacks included, so every later handler
        /// queries a context that already exists.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Role mapping and binding happen only on the first request; on postbacks the controls
            // keep their values through view state.
            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                var lstGroups = session.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstMyRoles = new List<string>();
                // Several group names map to the same token and "Văn thư đi" adds two, so
                // lstMyRoles can hold duplicates; later code only tests membership.
                foreach (Group group in lstGroups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lstMyRoles.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstMyRoles.Add("donvi");
                            break;
                        case "Văn thư đến":
                            lstMyRoles.Add("vanthuden");
                            break;
                        case "Văn thư đi":
                            lstMyRoles.Add("vanthudi");
                            lstMyRoles.Add("vanthu");
                            break;
                        case "Văn thư":
                            lstMyRoles.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstMyRoles.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            lstMyRoles.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstMyRoles.Add("lanhdao");
                            break;
                        case "TB":
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstMyRoles.Add("truongphong");
                            break;
                    }
                }
                // hlChuyen is shown by default after binding and hidden again below when the
                // previous page was the VBTongHop list.
                bindData();
                hlChuyen.Visible = true;

                // Both "Văn thư" and "Văn thư đi" give the "vanthu" token, so either group shows
                // the publish-update link.
                if ((from o in lstMyRoles where o == "vanthu" select o).Count() > 0)
                {
                    hlCapNhatPhatHanh.Visible = true;
                };

                // The cookie value is read only after checking it exists; Contains matches the
                // path anywhere in the value, so a query string or host before or after it still
                // matches.
                if (Request.Cookies["pagex"] != null)
                    if (Request.Cookies["pagex"].Value.Contains("/Mobile/VBDi/VBTongHop.aspx"))
                    {
                        hlChuyen.Visible = false;
                    }
            }
        }
        /// <summary>
        /// Path of the PDF chosen in rcbFilesLst, or empty when "Không chọn" is chosen; it is
        /// public so page markup can read it and starts empty on every request.
        /// </summary>
        public string url = "";
        /// <summary>
        /// Fills the labels with HTML-encoded values, builds the attachment links and records the
        /// view. It then rebinds both list views, builds the flow tree and fills the PDF combo.
        /// </summary>
        private void bindData()
        {
            // A missing Id converts to 0, which matches no record; a non-numeric Id makes Convert
            // throw a FormatException.
            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = HttpUtility.HtmlEncode(detail.DonViSoanThao);
            lblLanhDao.Text = HttpUtility.HtmlEncode(detail.KyNhan);
            // A null or empty summary is shown as "n/a".
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }

            DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblLoaiVanBan.Text = HttpUtility.HtmlEncode(lvb.TenLoaiVanBan);
            }

            // Each file linked to this record becomes a link that opens in a new window, with the
            // path attribute-encoded and the name HTML-encoded. For example, a.pdf and b.doc give
            // two links, each followed by ", ", and the trailing separator is kept.
            var lstFile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            // Starting at null rather than empty lets the check below tell "no files" apart and
            // show "n/a".
            string filehtml = null;
            foreach (var f in lstFile)
            {
                filehtml += "<a href='" + HttpUtility.HtmlAttributeEncode(f.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(f.Name) + "</a>, ";
            }
            if (filehtml != null)
            {
                lblDinhKem.Text = filehtml;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }

            // update view
            bool del = false;
            // The viewer list is a string of "user;" entries; the update below runs only when the
            // user's entry is not found, so the flow XML is stamped and saved once per user.
            if (detail.DanhSachNguoiXem != null)
                del = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            if (!del)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";

                // Every flow step whose NodeID contains the user name gets a read stamp, unless
                // DaDoc already holds three or more characters, so an earlier stamp is kept.
                var luong = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);

                foreach (var item in luong)
                {
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }

                // The flow list is turned back into XML so that the viewer list and the stamps go
                // to the database together in the single SubmitChanges.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luong);

                db.SubmitChanges();
            }

            // Rebind raises NeedDataSource on both list views, and each handler reloads the record
            // by Id and parses its own XML column.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();

            // The tree is built only when flow XML exists, and after the update above it already
            // shows this user's read stamp.
            if (detail.LuongXuLy != null)
            {
                loadTreeView(detail.LuongXuLy);
            }

            bindrcbFilesLst();
        }

        /// <summary>
        /// Lists only attachments whose lowercased name ends in ".pdf", then appends "Không chọn"
        /// with value "0" as the last item. It sets url from the current selection: "0" clears it,
        /// and any other value looks up that file's Path by Id.
        /// </summary>
        private void bindrcbFilesLst()
        {
            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var query = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = query;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không chọn", "0"));
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                var rs = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = rs.Path;
            }
        }

        /// <summary>
        /// Turns the flow XML into a flat list of items for the tree. Steps that repeat the same
        /// NodeID|ParentNode|RoleID key are kept only once, the first time they appear. Each
        /// optional field that is present also becomes a child item under its step, with an ID made
        /// of the step's NodeID plus the field name. For example, step "u1" with DaDoc and
        /// TrangThai gives u1, u1DaDoc and u1TrangThai, and both children have parent u1.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument dom = new XmlDocument();
            dom.LoadXml(xmlString);

            XmlNodeList Nodes;
            // Stored documents use either a lowercase or a capitalised element name; the test
            // looks at the whole text, so "luongxuly" appearing anywhere picks the lowercase path.
            if (xmlString.Contains("luongxuly"))
            {
                Nodes = dom.SelectNodes("/DocumentElement/luongxuly");
            }
            else
            {
                Nodes = dom.SelectNodes("/DocumentElement/LuongXuLy");
            }

            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            HashSet<string> hashSet = new HashSet<string>();

            foreach (XmlNode Node in Nodes)
            {

                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = Node["NodeID"].InnerText;
                item.Title = Node["Title"].InnerText;

                // A missing element or an empty one such as <ParentNode/> leaves the property
                // null.
                if (Node["ParentNode"] != null)
                {
                    if (!Node["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = Node["ParentNode"].InnerText;
                    }
                }

                if (Node["RoleID"] != null)
                {
                    if (!Node["RoleID"].IsEmpty)
                    {
                        item.RoleID = Node["RoleID"].InnerText;
                    }
                }

                // Null parts join as empty text, so a step with no ParentNode and RoleID ";ct;"
                // gives the key "u1||;ct;".
                string keyString = item.NodeID + "|" + item.ParentNode + "|" + item.RoleID;
                // tránh một nút hiển thị nhiều lần
                if (hashSet.Add(keyString))
                {
                    if (Node["Roles"] != null)
                    {
                        if (!Node["Roles"].IsEmpty)
                        {
                            item.Roles = Node["Roles"].InnerText;
                        }
                    }

                    if (Node["DaDoc"] != null)
                    {
                        if (!Node["DaDoc"].IsEmpty)
                        {
                            item.DaDoc = Node["DaDoc"].InnerText;
                        }
                    }

                    if (Node["DaChoYKien"] != null)
                    {
                        if (!Node["DaChoYKien"].IsEmpty)
                        {
                            // The "Ý kiến: " prefix is what NodeDataBound looks for when it gives
                            // opinion children the orange style.
                            item.DaChoYKien = "Ý kiến: " + Node["DaChoYKien"].InnerText;
                        }
                    }

                    if (Node["TrangThai"] != null)
                    {
                        if (!Node["TrangThai"].IsEmpty)
                        {
                            item.TrangThai = Node["TrangThai"].InnerText;
                        }
                    }

                    if (Node["CongViec"] != null)
                    {
                        if (!Node["CongViec"].IsEmpty)
                        {
                            item.CongViec = Node["CongViec"].InnerText;
                        }
                    }

                    lst.Add(item);

                    if (item.DaDoc != null)
                    {
                        var child1 = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        lst.Add(child1);
                    }

                    if (item.DaChoYKien != null)
                    {
                        var child2 = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        lst.Add(child2);
                    }

                    if (item.TrangThai != null)
                    {
                        var child3 = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        lst.Add(child3);
                    }

                    if (item.CongViec != null)
                    {
                        var child4 = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        lst.Add(child4);
                    }
                }
            }

            rtvLuongXuLy.DataSource = lst;
            rtvLuongXuLy.DataBind();
        }

        /// <summary>
        /// Makes a detail leaf that has only an ID, a title and a parent. Its RoleID stays null, so
        /// NodeDataBound falls through to the default icon for it.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            var rs = new clsLuongXuLy()
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
            return rs;
        }

        /// <summary>
        /// Expects each Logs element to carry every child read here, the optional ones included,
        /// because a missing element gives a null and throws. Non-empty optional fields are wrapped
        /// in form-row markup. DataSource is set only when at least one entry was read.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument dom = new XmlDocument();
            dom.LoadXml(detail.vbdLog);

            XmlNodeList Nodes = dom.SelectNodes("/DocumentElement/Logs");

            List<clsNhatKy> lst = new List<clsNhatKy>();
            foreach (XmlNode Node in Nodes)
            {
                clsNhatKy item = new clsNhatKy();

                item.STT = Node["STT"].InnerText;
                item.ID = Node["ID"].InnerText;
                item.User = Node["User"].InnerText;
                item.UserName = Node["UserName"].InnerText;
                item.Time = Convert.ToDateTime(Node["Time"].InnerText);
                item.Title = Node["Title"].InnerText;
                item.Body = Node["Body"].InnerText;
                if (!Node["NguoiChuTri"].IsEmpty)
                {
                    item.NguoiChuTri = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(Node["NguoiChuTri"].InnerText) + "</label></div>";
                }

                if (!Node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + Node["ATT"].InnerText + "</label></div>";
                }

                if (!Node["NhomXuLy"].IsEmpty)
                {
                    item.NhomXuLy = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nhóm xử lý tiếp theo:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(Node["NhomXuLy"].InnerText) + "</label></div>";
                }

                lst.Add(item);
            }

            if (lst.Count() > 0)
            {
                rlvNhatKy.DataSource = lst;
            }
        }

        /// <summary>
        /// "Chuyển xử lý" clones the clicked node, titles the copy "Phê duyệt" plus the original
        /// text and inserts it as the next sibling. The copy's value becomes its slash-joined path
        /// and it is selected. "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode node = e.Node;
            string text = e.MenuItem.Value;

            switch (text)
            {
                case "Chuyển xử lý":
                    RadTreeNode clone = node.Clone();
                    clone.Text = string.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(clone);
                    clone.Value = clone.GetFullPath("/");
                    clone.Selected = true;
                    break;

                case "Cho ý kiến":
                    break;
            }
        }
        /// <summary>
        /// The icon is chosen from the RoleID; for example ";ct;" or "ct" gives chutri.png, and an
        /// unknown or null RoleID gives phoihop1.png. Context menus are switched off on every bound
        /// node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy boundItem = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (boundItem.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;

                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;

                case ";xlc;":
                case ";Kiểm tra;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;

                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;

                case ";cd;":
                case ";Ký duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                case ";Phê duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;

                default:
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
            }

            // These checks run after the switch so that root nodes and "Người gửi" titles override
            // the role icon.
            if (boundItem.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (boundItem.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }

            if (boundItem.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            // Only items built from XML steps carry TrangThai; child leaves show their status as
            // their title instead.
            if (boundItem.TrangThai != null)
            {
                e.Node.ToolTip = boundItem.TrangThai;
            }

            // Child leaf IDs start with their step's NodeID, so they also match the user name and
            // expand along with the step.
            if (boundItem.NodeID.Contains(Page.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the node and then recurses into each parent until it reaches level 0, so the
        /// user's step is visible with its whole branch open.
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
        /// Works like the log handler: each DSYKienXuLy element must carry every child read here,
        /// and the body is wrapped and encoded only when it is not empty.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument dom = new XmlDocument();
            dom.LoadXml(detail.YKienXuLy);

            XmlNodeList Nodes = dom.SelectNodes("/DocumentElement/DSYKienXuLy");

            List<clsYKienXuLy> lst = new List<clsYKienXuLy>();
            foreach (XmlNode Node in Nodes)
            {
                clsYKienXuLy item = new clsYKienXuLy();

                item.STT = Node["STT"].InnerText;
                item.Id = Node["ID"].InnerText;
                item.User = Node["User"].InnerText;
                item.UserName = Node["UserName"].InnerText;
                item.Time = Convert.ToDateTime(Node["Time"].InnerText);
                item.Title = Node["Title"].InnerText;
                if (!Node["Body"].IsEmpty)
                {
                    item.Body = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nội dung:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(Node["Body"].InnerText) + "</label></div>";
                }

                if (!Node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + Node["ATT"].InnerText + "</label></div>";
                }

                lst.Add(item);
            }

            if (lst.Count() > 0)
            {
                rlvYKienXuLy.DataSource = lst;
            }
        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        private void RedirectPrePage()
        {
        var cookie = Request.Cookies["pagex"];

        if (cookie != null && !string.IsNullOrWhiteSpace(cookie.Value))
        {
            var prePage = cookie.Value;

            // CHỈ redirect nội bộ, không cho ra ngoài / scripts
            if (prePage.StartsWith("/") && !prePage.StartsWith("//"))
            {
                // Không abort thread để tránh lỗi (500 / 505)
                Response.Redirect(prePage, false);

                // Kết thúc request pipeline một cách sạch sẽ
                Context.ApplicationInstance.CompleteRequest();
                // Redirect with false does not end the thread, so return is needed to stop the
                // fallback redirect below from also running.
                return;
            }
        }

        // Fallback an toàn
        Response.Redirect("/Mobile/VBDi/TatCaVB.aspx", false);
        // The fallback also completes the request rather than aborting the thread, matching the
        // branch above.
        Context.ApplicationInstance.CompleteRequest();
        }

        protected void hlChuyen_Click(object sender, EventArgs e)
        {
            // Passes the raw Id on unchanged; this overload ends the response by aborting the
            // thread.
            Response.Redirect("VBDi_ChuyenXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Repeats the lookup from bindrcbFilesLst so that url follows the file the user picks on
        /// postback.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                var rs = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = rs.Path;
            }
        }

        protected void hlCapNhatPhatHanh_Click(object sender, EventArgs e)
        {
            // Sends the same Id to the publishing page, which is reachable only through the link
            // shown for the "vanthu" role.
            Response.Redirect("VBDaPhatHanh_PhatHanh.aspx?Id=" + Request.QueryString["Id"]);
        }
    }
}
