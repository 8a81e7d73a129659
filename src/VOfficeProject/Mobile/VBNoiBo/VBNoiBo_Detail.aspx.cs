/*
 * Shows one internal document record, picked by the Id query-string value, on a mobile page. On
 * first load it fills the labels and attachment links and records the current user as a viewer. It
 * also stamps that user's read entries in the record's processing-flow XML, saves both changes,
 * and then rebinds the log list, the opinion list, the flow tree and the PDF picker. Each request
 * builds a fresh data context in Page_Load, and every later handler in that request queries
 * through it. The public url field carries the chosen PDF path to the markup, and the buttons
 * redirect to the opinion, forwarding or previous pages.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using Telerik.Web.UI;

namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBNoiBo_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in every Page_Load, postbacks included, because NeedDataSource and
        /// SelectedIndexChanged handlers run later in the same request and query through it.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Path of the selected PDF attachment, or empty when the "Không chọn" item (value "0") is
        /// selected; public so the page markup can read it.
        /// </summary>
        public string url = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            if (!IsPostBack)
            {
                // Cleared only on the first GET, so a flow value left in this session by another
                // page is not carried into this one.
                Session["LuongXuLy"] = null;
                bindData();
            }
        }

        /// <summary>
        /// Loads the record, fills the header labels and attachment links, then marks the user as a
        /// reader and saves. The rebinds come last so the tree is built from the LuongXuLy that now
        /// holds the new read stamp.
        /// </summary>
        private void bindData()
        {
            // Convert.ToInt32 turns a missing Id into 0, and a non-numeric Id throws a
            // FormatException.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            // The forward and opinion buttons are switched on only when TrangThai differs from 3;
            // otherwise they keep their markup visibility.
            if (detail.TrangThai != 3)
            {
                hlChuyen.Visible = true;
                hlYKien.Visible = true;
            }      
            lblSoVanBanDen.Text = detail.SoVanBanDen.ToString();
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            lblNgayBanHanh.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
            lblNgayNhan.Text = Convert.ToDateTime(detail.NgayDen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.NoiGui;
            // A null or empty abstract shows "n/a".
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            // When no type matches LoaiVanBanId, the label keeps its markup text.
            DM_LoaiVanBan loaiVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaiVB != null)
            {
                lblLoaiCongVan.Text = loaiVB.TenLoaiVanBan;
            }
            IQueryable<VanBanNoiBonqtfile> attachments = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Id);

            // Starts as null so the check below can tell "no attachments" apart; each link gets a
            // trailing ", ", so two files give "a, b, ". Path and name are HTML-encoded.
            string strAttachment = null;
            foreach (VanBanNoiBonqtfile att in attachments)
            {
                strAttachment += "<a href='" + HttpUtility.HtmlAttributeEncode(att.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(att.Name) + "</a>, ";
            }
            if (strAttachment != null)
            {
                lblDinhKem.Text = strAttachment;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }
            // DanhSachNguoiXem is a string of names each ending in ";", so "an;binh;" already
            // contains "binh;" and the stamping is skipped for user binh.
            bool flagUser = false;

            if (detail.DanhSachNguoiXem != null)
            {
                flagUser = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            if (flagUser == false)
            {
                // Runs only on a user's first view, so later visits never rewrite the flow or the
                // viewer list.
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                List<clsLuongXuLy> myLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
                foreach (clsLuongXuLy item in myLuongXuLy)
                {
                    // Every flow entry whose NodeID contains the user name is stamped, not just
                    // the first.
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        // An existing stamp is kept; null or fewer than three characters counts as
                        // unread.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The edited list goes back to XML, and a single SubmitChanges persists both the
                // viewer list and the flow.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(myLuongXuLy);
                db.SubmitChanges();
            }
            // Rebind makes each list view raise NeedDataSource, which reloads the record from db
            // and parses its own XML column.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            loadTreeView(detail.LuongXuLy);
            bindrcbFilesLst();
        }
        /// <summary>
        /// Offers only attachments of this record whose name ends in ".pdf" in any letter case,
        /// then sets url from the item the combo reports as selected.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var fileInfo = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = fileInfo;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            // Added after DataBind so the bind does not drop it; it becomes the last item, with
            // value "0".
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không chọn", "0"));

            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                VanBanNoiBonqtfile detail = db.VanBanNoiBonqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = detail.Path;
            }
        }
        /// <summary>
        /// Turns the flow XML into a flat list in which each item's ParentNode names its parent's
        /// NodeID, then binds the tree and expands every node. Rows repeating the same NodeID,
        /// ParentNode and RoleID are dropped. Each kept row can get up to four leaf children
        /// showing DaDoc, DaChoYKien, TrangThai and CongViec. A null or empty string binds an empty
        /// list, so the tree clears.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            if (xmlString != null && xmlString != "")
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);
                // Only TableLuongXuLyVBDen rows directly under DocumentElement are read.
                XmlNodeList xmlNodeList = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                List<clsLuongXuLy> luongXuLy = new List<clsLuongXuLy>();
                HashSet<string> uniqueKeys = new HashSet<string>();
                foreach (XmlNode node in xmlNodeList)
                {
                    if (node != null)
                    {
                        clsLuongXuLy item = new clsLuongXuLy();
                        item.NodeID = node["NodeID"].InnerText;
                        if (!node["Title"].IsEmpty)
                        {
                            item.Title = node["Title"].InnerText;
                        }
                        // Optional elements that are absent or empty leave the property null.
                        if ((node["ParentNode"] != null) && (!node["ParentNode"].IsEmpty))
                        {
                            item.ParentNode = node["ParentNode"].InnerText;
                        }
                        if ((node["RoleID"] != null) && (!node["RoleID"].IsEmpty))
                        {
                            item.RoleID = node["RoleID"].InnerText;
                        }

                        // Null parts concatenate as empty, so NodeID "a" with no parent and RoleID
                        // ";xlc;" gives "a||;xlc;". A second row with that key is skipped along
                        // with its child nodes.
                        string key = item.NodeID + "|" + item.ParentNode + "|" + item.RoleID;
                        if (uniqueKeys.Add(key))
                        {
                            if (node["Roles"] != null && !node["Roles"].IsEmpty)
                            {
                                item.Roles = node["Roles"].InnerText;
                            }

                            if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                            {
                                item.DaDoc = node["DaDoc"].InnerText;
                            }

                            if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                            {
                                item.DaChoYKien = node["DaChoYKien"].InnerText;
                            }

                            if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                            {
                                item.TrangThai = node["TrangThai"].InnerText;
                            }

                            if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                            {
                                item.CongViec = node["CongViec"].InnerText;
                            }

                            // The parent goes in before its children, which point back to it
                            // through ParentNode.
                            luongXuLy.Add(item);

                            if (item.DaDoc != null)
                            {
                                // The child's NodeID is the parent's plus a suffix. A row ";u1;"
                                // with DaDoc gives a leaf ";u1;DaDoc" whose title is the stamp
                                // text.
                                clsLuongXuLy childItem = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                                luongXuLy.Add(childItem);
                            }

                            if (item.DaChoYKien != null)
                            {
                                clsLuongXuLy childItem = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                                luongXuLy.Add(childItem);
                            }

                            if (item.TrangThai != null)
                            {
                                clsLuongXuLy childItem = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                                luongXuLy.Add(childItem);
                            }

                            if (item.CongViec != null)
                            {
                                clsLuongXuLy childItem = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                                luongXuLy.Add(childItem);
                            }
                        }
                    }
                }
                rtvLuongXuLy.DataSource = luongXuLy;
            }
            else
            {
                rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
            }
            rtvLuongXuLy.DataBind();
            // Expands the whole tree; NodeDataBound has already expanded the current user's path.
            rtvLuongXuLy.ExpandAllNodes();
        }

        /// <summary>
        /// Builds a leaf with no RoleID, so NodeDataBound gives it no role icon.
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
        /// Reloads the record and maps each Logs row of vbdLog to a clsNhatKy. Optional fields
        /// become prebuilt label-row HTML, with NguoiChuTri and NhomXuLy HTML-encoded.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument docs = new XmlDocument();
            docs.LoadXml(detail.vbdLog);
            XmlNodeList xmlNodeList = docs.SelectNodes("/DocumentElement/Logs");

            List<clsNhatKy> listUser = new List<clsNhatKy>();
            foreach (XmlNode node in xmlNodeList)
            {
                clsNhatKy item = new clsNhatKy();
                item.STT = node["STT"].InnerText;
                item.ID = node["ID"].InnerText;
                item.User = node["User"].InnerText;
                item.UserName = node["UserName"].InnerText;
                // Parsed with Convert.ToDateTime, which follows the current culture.
                item.Time = Convert.ToDateTime(node["Time"].InnerText);
                item.Title = node["Title"].InnerText;
                item.Body = node["Body"].InnerText;
                if (!node["NguoiChuTri"].IsEmpty)
                {
                    item.NguoiChuTri = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) + "</label></div>";
                }
                if (!node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + node["ATT"].InnerText + "</label></div>";
                }
                if (!node["NhomXuLy"].IsEmpty)
                {
                    item.NhomXuLy = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\" > Nhóm xử lý tiếp theo:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</label></div>";
                }
                listUser.Add(item);
            }
            // The data source is assigned only when at least one row exists.
            if (listUser.Count() > 0)
            {
                rlvNhatKy.DataSource = listUser;
            }
        }

        /// <summary>
        /// For "Chuyển xử lý", clones the clicked node, prefixes its text with "Phê duyệt " and
        /// inserts the clone as the next sibling. "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode targetNode = e.Node;
            string menu = e.MenuItem.Value;

            switch (menu)
            {
                case "Chuyển xử lý":
                    RadTreeNode newNode = targetNode.Clone();
                    newNode.Text = string.Format("Phê duyệt {0}", targetNode.Text);
                    targetNode.InsertAfter(newNode);
                    // Must follow InsertAfter, since GetFullPath walks the parents the clone gets
                    // only once it is inserted.
                    newNode.Value = newNode.GetFullPath("/");
                    newNode.Selected = true;
                    break;
                case "Cho ý kiến":
                    break;
            }
        }

        /// <summary>
        /// Styles each bound node: the icon comes from RoleID, the tooltip from TrangThai, and
        /// nodes with "Ý kiến:" in the title get the orange class. The current user's entries are
        /// expanded up to the root. The context menu is turned off for every bound node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy usr = ((clsLuongXuLy)e.Node.DataItem);

            e.Node.EnableContextMenu = false;
            switch (usr.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/debiet.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop.png";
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

            // Checked after the role switch so the root icon always wins.
            if (usr.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/luong.gif";
            }

            if (usr.Title != null && usr.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            e.Node.ToolTip = usr.TrangThai;
            // A substring test, so the child leaves built from the user's NodeID also match and
            // expand their path.
            if (usr.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Recurses up to level 0. A node at level 2 expands itself, its parent and the top-level
        /// ancestor.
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
        /// Works like the log handler, reading DSYKienXuLy rows from YKienXuLy; Body is
        /// HTML-encoded into a label row.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            XmlDocument docs = new XmlDocument();
            docs.LoadXml(detail.YKienXuLy);
            XmlNodeList xmlNodeList = docs.SelectNodes("/DocumentElement/DSYKienXuLy");

            List<clsYKienXuLy> DSYKienXuLy = new List<clsYKienXuLy>();
            foreach (XmlNode node in xmlNodeList)
            {
                clsYKienXuLy item = new clsYKienXuLy();
                item.STT = node["STT"].InnerText;
                item.Id = node["ID"].InnerText;
                item.User = node["User"].InnerText;
                item.UserName = node["UserName"].InnerText;
                item.Time = Convert.ToDateTime(node["Time"].InnerText);
                item.Title = node["Title"].InnerText;
                if (!node["Body"].IsEmpty)
                {
                    item.Body = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Nội dung:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["Body"].InnerText) + "</label></div>";
                }
                if (!node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + node["ATT"].InnerText + "</label></div>";
                }
                DSYKienXuLy.Add(item);
            }

            // As with the log view, the data source is left unset when there are no rows.
            if (DSYKienXuLy.Count() > 0)
            {
                rlvYKienXuLy.DataSource = DSYKienXuLy;
            }
        }
        private void RedirectPrePage()
        {
            string previousPage = Session["PreviousPage"] as string;

            if (!string.IsNullOrWhiteSpace(previousPage) && previousPage.StartsWith("/") && !previousPage.StartsWith("//"))
            {
                // Passing false plus CompleteRequest ends the request without aborting the thread.
                Response.Redirect(previousPage, false);
                Context.ApplicationInstance.CompleteRequest();
            }
            else
            {
                Response.Redirect("/Mobile/VBNoiBo/Default.aspx");
                Context.ApplicationInstance.CompleteRequest();
            }
        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        /// <summary>
        /// Passes the raw Id query value on to the opinion page.
        /// </summary>
        protected void hlYKien_Click(object sender, EventArgs e)
        {
            Response.Redirect("VBNoiBo_ChoYKien.aspx?Id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Passes the raw Id query value on to the forwarding page.
        /// </summary>
        protected void hlChuyen_Click(object sender, EventArgs e)
        {
            Response.Redirect("VBNoiBo_ChuyenXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }
        /// <summary>
        /// Runs on postback, where bindData is skipped, so url is refreshed here for the page being
        /// rendered, using the db made in Page_Load.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                VanBanNoiBonqtfile detail = db.VanBanNoiBonqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = detail.Path;
            }
        }
    }
}
