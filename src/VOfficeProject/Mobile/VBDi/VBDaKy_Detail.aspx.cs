/*
 * Shows the detail of one outgoing document, chosen by the Id query value, on a mobile page. On
 * first load the page maps the user's groups to role keys, fills the labels, records that the user
 * has viewed the document, and draws the processing-flow tree. The tree is drawn from the
 * LuongXuLy XML, and each node is styled as it binds. The journal and opinion lists are filled
 * from XML columns of the same record when bindData rebinds them. The shared data context is
 * created on every request before any handler uses it, and url holds the path of the chosen PDF
 * attachment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Xml;


namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDaKy_Detail : System.Web.UI.Page
    {
        DataClassesDataContext db;
        /// <summary>
        /// Static fields are set before instance fields, so folderPath is already assigned when
        /// this line runs. Page_Load then appends the year and month folders.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public static string folderPath = "VanBanDinqtfile";
        public string resultPath = "/Uploads/";
        public string url = "";
        /// <summary>
        /// Runs on every request, postbacks included, so the year and month upload folders are
        /// always in place. The data context is also always created before the event handlers use
        /// it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The month is not zero-padded, so month 3 gives folder "3" and resultPath ends in
            // "/3/".
            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                
                // Group names are mapped to role keys, and only "vanthu" is checked below. That
                // key comes from either "Văn thư đi" or "Văn thư", and it shows the number-taking
                // link.
                clsSession u = new clsSession();
                List<Group> roles = u.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstRoles = new List<string>();
                foreach (Group role in roles)
                {
                    switch (role.Name)
                    {
                        case "Chuyên viên":
                            lstRoles.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstRoles.Add("donvi");
                            break;
                        case "Văn thư đến":
                            lstRoles.Add("vanthuden");
                            break;
                        case "Văn thư đi":
                            lstRoles.Add("vanthudi");
                            lstRoles.Add("vanthu");
                            break;
                        case "Văn thư":
                            lstRoles.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstRoles.Add("tonghop");
                            break;
                        case "PCVP":
                        case ("CVP"):
                            lstRoles.Add("chanhvanphong");
                            break;
                        case ("Phó trưởng phòng"):
                        case ("LDP"):
                        case ("TB"):
                            lstRoles.Add("truongphong");
                            break;
                        case ("Lãnh đạo"):
                            lstRoles.Add("lanhdao");
                            break;
                        default:
                            break;
                    }
                }

                lnkLaySo.Visible = false;
                if (lstRoles.Where(o => o == "vanthu").Count() > 0)
                {
                    lnkLaySo.Visible = true; 
                } 
                bindData();
            }

        }

        /// <summary>
        /// Binds only the PDF attachments of the record, then appends a "Không chọn" item with
        /// value "0" last. If "0" ends up selected, url is cleared; otherwise it takes the Path of
        /// the file whose Id matches the selection.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var files = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = files;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new Telerik.Web.UI.RadComboBoxItem("Không chọn", "0"));
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = file.Path;
        }

        /// <summary>
        /// Repeats the url selection from bindrcbFilesLst when the user picks another file, so the
        /// page renders with the new path.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = file.Path;
        }

        /// <summary>
        /// Called by Rebind in bindData, and again by the list view when it needs data. Each Logs
        /// element must contain STT, ID, User, UserName, Time, Title and Body, or reading it
        /// throws. Time must also parse as a date.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, Telerik.Web.UI.RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.vbdLog);

            XmlNodeList xnList = doc.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> lsts = new List<clsNhatKy>();
            foreach (XmlNode xn in xnList)
            {
                clsNhatKy item = new clsNhatKy();
                item.STT = xn["STT"].InnerText;
                item.ID = xn["ID"].InnerText;
                item.User = xn["User"].InnerText;
                item.UserName = xn["UserName"].InnerText;
                item.Time = Convert.ToDateTime(xn["Time"].InnerText);
                item.Title = xn["Title"].InnerText;
                item.Body = xn["Body"].InnerText;
                // Optional elements become ready-made form-group HTML rows. When an element is
                // missing or in self-closing form, its property stays null and no row shows.
                if (xn["NguoiChuTri"] != null && !xn["NguoiChuTri"].IsEmpty)
                {
                    item.NguoiChuTri = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label>" +
                          "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(xn["NguoiChuTri"].InnerText) + "</label>" +
                          "</div>";
                }
                if (xn["ATT"] != null && !xn["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                          "<label class=\"col-8 col-form-label\">" + xn["ATT"].InnerText + "</label>" +
                          "</div>";
                }
                if (xn["NhomXuLy"] != null && !xn["NhomXuLy"].IsEmpty)
                {
                    item.NhomXuLy = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nhóm xử lý tiếp theo:</label>" +
                          "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(xn["NhomXuLy"].InnerText) + "</label>" +
                          "</div>";
                }
                lsts.Add(item);
            }
            // With no Logs entries the DataSource is left unset, so the list view keeps its empty
            // state.
            if (lsts.Count() > 0) rlvNhatKy.DataSource = lsts;
        }

        /// <summary>
        /// Reads the DSYKienXuLy entries from the YKienXuLy column. Unlike the journal, Body and
        /// ATT are read without a null check, so every entry must contain both elements.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, Telerik.Web.UI.RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.YKienXuLy);

            XmlNodeList xnList = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> lsts = new List<clsYKienXuLy>();
            foreach (XmlNode xn in xnList)
            {
                clsYKienXuLy item = new clsYKienXuLy();
                item.STT = xn["STT"].InnerText;
                item.Id = xn["ID"].InnerText;
                item.User = xn["User"].InnerText;
                item.UserName = xn["UserName"].InnerText;
                item.Time = Convert.ToDateTime(xn["Time"].InnerText);
                item.Title = xn["Title"].InnerText;
                if (!xn["Body"].IsEmpty)
                {
                    item.Body = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nội dung:</label>" +
                          "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(xn["Body"].InnerText) + "</label>" +
                          "</div>";
                }
                if (!xn["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                          "<label class=\"col-8 col-form-label\">" + xn["ATT"].InnerText + "</label>" +
                          "</div>";
                }
                lsts.Add(item);
            }
            if (lsts.Count() > 0) rlvYKienXuLy.DataSource = lsts;
        }
        /// <summary>
        /// Runs only on the first load. It fills the labels, marks the document as viewed, rebinds
        /// both lists and then builds the tree and file combo. The tree and combo steps read the
        /// same record and data context.
        /// </summary>
        private void bindData()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = HttpUtility.HtmlEncode(detail.DonViSoanThao);
            lblLanhDao.Text = HttpUtility.HtmlEncode(detail.KyNhan);
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            var loaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaiVanBan != null) lblLoaiVanBan.Text = HttpUtility.HtmlEncode(loaiVanBan.TenLoaiVanBan);

            // Builds comma-separated links with a trailing ", ". The variable stays null when
            // there are no files, which selects "n/a" below.
            var vbDFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string x = null;
            foreach (var item in vbDFiles)
            {
                x = x + "<a href='"+ HttpUtility.HtmlAttributeEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>, ";
                
            }
            if (x != null) lblDinhKem.Text = x;
            else lblDinhKem.Text = "n/a";

            // DanhSachNguoiXem is a ";"-terminated list of user names. For example, "a;b;" already
            // contains "b;", so user b is not recorded again.
            bool isOwner = false;
            if (detail.DanhSachNguoiXem != null)
            {
                isOwner = detail.DanhSachNguoiXem.Contains(Page.User.Identity.Name + ";");
            }
            // On a first view, the user is appended to the viewer list. Every flow node whose
            // NodeID contains the user name gets a "Đã đọc" timestamp, unless DaDoc already holds
            // 3 or more characters. The flow is then written back as XML and saved.
            if (!isOwner)
            {
                detail.DanhSachNguoiXem += Page.User.Identity.Name + ";";
                List<clsLuongXuLy> clsLX = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (var d in clsLX)
                {
                    if (d.NodeID.Contains(Page.User.Identity.Name))
                    {
                        //Nếu chưa từng đọc
                        if (d.DaDoc == null || d.DaDoc.Length < 3)
                        {
                            d.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(clsLX);
                db.SubmitChanges();
            }
            // Rebind raises the NeedDataSource handlers above, which reload the record by Id.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            //Luồng xử lý
            #region Luồng xử lý
            if (detail.LuongXuLy != null)
            {
                // Receives the LuongXuLy that was just updated, so the user's new read mark
                // already shows in the tree.
                loadTreeView(detail.LuongXuLy);
            }
            #endregion
            bindrcbFilesLst();
        }
        /// <summary>
        /// Turns the flow XML into a flat list for the tree. Each flow node is followed by extra
        /// child entries for its DaDoc, DaChoYKien, TrangThai and CongViec values.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList xnList;
            // Picks the element name by searching the whole string for "luongxuly", so either
            // casing of the row element is accepted.
            if (xmlString.Contains("luongxuly"))
            {
                xnList = doc.SelectNodes("/DocumentElement/luongxuly");
            }
            else
            {
                xnList = doc.SelectNodes("/DocumentElement/LuongXuLy");
            }
            List<clsLuongXuLy> lsts = new List<clsLuongXuLy>();

            foreach (XmlNode xn in xnList)
            {

                clsLuongXuLy item = new clsLuongXuLy();
                //Bind from XML.
                item.NodeID = xn["NodeID"].InnerText;
                item.Title = xn["Title"].InnerText;
                if (xn["ParentNode"] != null && !xn["ParentNode"].IsEmpty)
                {
                    item.ParentNode = xn["ParentNode"].InnerText;
                }
                if (xn["RoleID"] != null && !xn["RoleID"].IsEmpty)
                {
                    item.RoleID = xn["RoleID"].InnerText;
                }
                if (xn["Roles"] != null && !xn["Roles"].IsEmpty)
                {
                    item.Roles = xn["Roles"].InnerText;
                }
                if (xn["DaDoc"] != null && !xn["DaDoc"].IsEmpty)
                {
                    item.DaDoc = xn["DaDoc"].InnerText;
                }
                if (xn["DaChoYKien"] != null && !xn["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix added here is what NodeDataBound later looks for to
                    // colour opinion nodes.
                    item.DaChoYKien = "Ý kiến: " + xn["DaChoYKien"].InnerText;
                }
                if (xn["TrangThai"] != null && !xn["TrangThai"].IsEmpty)
                {
                    item.TrangThai = xn["TrangThai"].InnerText;
                }
                if (xn["CongViec"] != null && !xn["CongViec"].IsEmpty)
                {
                    item.CongViec = xn["CongViec"].InnerText;
                }

                lsts.Add(item);
                // Each extra entry's NodeID is the parent's NodeID plus the field name, and its
                // ParentNode is the parent's NodeID. For example, node "u1" with a read mark gets
                // child "u1DaDoc" titled with the mark text.
                if (item.DaDoc != null)
                {
                    clsLuongXuLy itemTmpij = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    lsts.Add(itemTmpij);
                }
                if (item.DaChoYKien != null)
                {
                    clsLuongXuLy itemTmpij = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    lsts.Add(itemTmpij);
                }
                if (item.TrangThai != null)
                {
                    clsLuongXuLy itemTmpij = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    lsts.Add(itemTmpij);
                }
                if (item.CongViec != null)
                {
                    clsLuongXuLy itemTmpij = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    lsts.Add(itemTmpij);
                }

            }
            rtvLuongXuLy.DataSource = lsts;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf entry with only the id, title and parent set, so its RoleID is null.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }

        /// <summary>
        /// "Chuyển xử lý" inserts a copy of the clicked node right after it, titled "Phê duyệt …".
        /// Its value is the node's full text path joined with "/". "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, Telerik.Web.UI.RadTreeViewContextMenuEventArgs e)
        {
            Telerik.Web.UI.RadTreeNode node = e.Node;
            switch (e.MenuItem.Value)
            {
                case ("Chuyển xử lý"):
                    Telerik.Web.UI.RadTreeNode newNode = node.Clone();
                    newNode.Text = string.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(newNode);
                    newNode.Value = newNode.GetFullPath("/");
                    newNode.Selected = true;
                    break;
                case ("Cho ý kiến"):
                    break;
            }
        }
        /// <summary>
        /// Picks the icon from RoleID; a null RoleID, as on the extra leaf entries, falls to the
        /// default icon. Root and sender checks then override it. The context menu is turned off
        /// for every node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy dataItem = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;

            switch (dataItem.RoleID)
            {

                case (";db;"):
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case (";ph;"):
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case (";xlc;"):
                case (";Kiểm tra;"):
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case ("ct"):
                case (";ct;"):
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case (";cd;"):
                case (";Ký duyệt;"):
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case (";Phê duyệt;"):
                case (";Giao việc;"):
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                default:
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
            }
            // A NodeID containing "root" always gets the category icon, whatever the role.
            // Otherwise a title containing "Người gửi" gets the sender icon.
            if (dataItem.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (dataItem.Title.Contains("Người gửi")) e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            if (dataItem.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (dataItem.TrangThai != null)
            {
                e.Node.ToolTip = dataItem.TrangThai;
            }

            // Matches by substring, so any node whose id contains the current user name is
            // expanded together with its ancestors.
            if (dataItem.NodeID.Contains(Page.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up through ParentNode, expanding each node, and stops at level 0, which is the top
        /// of the tree.
        /// </summary>
        private void expandNodeByUser(Telerik.Web.UI.RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0) expandNodeByUser(rtn.ParentNode);
        }

        /// <summary>
        /// Returns to the page stored in the "pagex" cookie, or to the signed-documents list when
        /// there is none.
        /// </summary>
        private void RedirectPrePage()
        {
            HttpCookie cookie = Request.Cookies["pagex"];
            if (cookie != null && !string.IsNullOrWhiteSpace(cookie.Value))
            {
                string redirectUri = cookie.Value;
                // Only site-relative paths are followed. A value starting with "//" is refused
                // because browsers treat it as a link to another host.
                if (redirectUri.StartsWith("/") && !redirectUri.StartsWith("//"))
                {
                    // Redirecting with endResponse false and then calling CompleteRequest ends the
                    // request without the thread abort that Response.Redirect(url) raises.
                    Response.Redirect(redirectUri, false);
                    Context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }

            Response.Redirect("/Mobile/VBDi/VBDaKy.aspx", false);
            Context.ApplicationInstance.CompleteRequest();

        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        protected void lnkLaySo_Click(object sender, EventArgs e)
        {
            // Passes the same Id on to the number-taking page; the link is visible only to users
            // with the "vanthu" key.
            Response.Redirect("VBDaKy_LaySo.aspx?Id=" + Request.QueryString["Id"]);
        }
    }
}
