/*
 * Shows the detail page for one incoming document, chosen by the Id query-string value. On the
 * first request Page_Load creates the data context and calls bindData. bindData fills the labels,
 * records the current user as a viewer, stamps that user's flow nodes as read and saves. It then
 * rebinds the log and opinion list views, builds the processing-flow tree and fills the PDF
 * picker. The list views' NeedDataSource handlers reload the record through the same db, so they
 * rely on Page_Load having created it first. The buttons redirect to the opinion or forwarding
 * pages with the same Id, or back to a stored previous page.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Net.Sockets;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO;
using Telerik.Web.UI;
using System.Net.NetworkInformation;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDen_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Recreated on every request in Page_Load; every other method reads through it, so none of
        /// them may run before Page_Load.
        /// </summary>
        private DataClassesDataContext db;
        /// <summary>
        /// Public and written both by bindrcbFilesLst and by the combo's change handler; an empty
        /// string means the "0" item is selected and no file is chosen.
        /// </summary>
        public string url = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Cleared only on the first request, so postbacks keep whatever value is set in
                // the session meanwhile.
                Session["LuongXuLy"] = null;
                bindData();
                // Runs after bindData, so when the cookie holds either of these two paths it
                // overrides bindData and hides both action buttons even for an unfinished
                // document.
                if (Request.Cookies["pagex"] != null)
                {
                    if (Request.Cookies["pagex"].Value.Contains("/Mobile/VBDen/DV_VBTraLai.aspx") || Request.Cookies["pagex"].Value.Contains("/Mobile/VBDen/DV_VBGuiCuc.aspx"))
                    {
                        hlYKien.Visible = false;
                        hlChuyen.Visible = false;
                    }
                }
            }
        }

        private void bindData()
        {
            // Convert.ToInt32 turns a missing Id into 0 and throws FormatException on non-numeric
            // text; the rest of the method dereferences detail, so a row with this Id must exist.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();

            // GetValueOrDefault treats a null status as 0, so it counts as not finished; when the
            // status is DaKetThuc the buttons keep whatever visibility the markup gives them.
            if (detail.TrangThai.GetValueOrDefault() != (int)TrangThai.DaKetThuc)
            {
                hlChuyen.Visible = true;
                hlYKien.Visible = true;
            }

            lblSoVanBanDen.Text = detail.SoVanBanDen.ToString();
            lblSoVanBanGoc.Text = HttpUtility.HtmlEncode(detail.SoGhiSo);
            lblNgayBanHanh.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
            lblNgayNhan.Text = Convert.ToDateTime(detail.NgayDen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = HttpUtility.HtmlEncode(detail.NoiGui);
            // Both null and empty abstracts show "n/a".
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            // When no type row matches, lblLoaiCongVan keeps its markup text.
            DM_LoaiVanBan loaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaiVanBan != null)
            {
                lblLoaiCongVan.Text = HttpUtility.HtmlEncode(loaiVanBan.TenLoaiVanBan);
            }

            // Each attachment becomes a link that opens in a new tab, with the path
            // attribute-encoded and the name HTML-encoded; the separator follows every link, so
            // two files a.pdf and b.doc give "<a…>a.pdf</a>, <a…>b.doc</a>, " with a trailing
            // comma.
            IQueryable<VanBanDennqtfile> dinhKems = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Id);
            var dinhKemText = string.Empty;
            foreach (var item in dinhKems)
            {
                dinhKemText = dinhKemText + "<a href='" + HttpUtility.HtmlAttributeEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>, ";
            }
            if (!string.IsNullOrEmpty(dinhKemText))
            {
                lblDinhKem.Text = dinhKemText;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }
            // DanhSachNguoiXem is one string of user names, each ending in ";", such as
            // "user1;user2;".
            bool DaXem_Check = false;
            if (detail.DanhSachNguoiXem != null)
            {
                DaXem_Check = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            // Only a user's first view changes the record; later views skip both updates and the
            // database write.
            if (!DaXem_Check)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                // The flow XML is turned into a list, and every node whose NodeID contains the
                // user name gets a read stamp unless DaDoc already holds three or more characters.
                // The list is then written back as XML.
                List<clsLuongXuLy> lstLaLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
                foreach (var item in lstLaLuongXuLy)
                {
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
                detail.LuongXuLy =XuLy.Convert_LuongXuLy_ToXML(lstLaLuongXuLy);
                // One SubmitChanges saves both the viewer list and the updated flow XML.
                db.SubmitChanges();
            }

            // Rebind raises the NeedDataSource handlers below, each of which queries the record
            // again by Id.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            // Built from the just-updated LuongXuLy, so the read stamp added above already shows
            // in this same response.
            loadTreeView(detail.LuongXuLy);
            bindrcbFilesLst();
        }

        /// <summary>
        /// A null or DBNull status gives an empty string, and any value without a case gives "Không
        /// xác định"; Convert.ToInt32 throws on a non-numeric string.
        /// </summary>
        protected string GetTrangThai(object trangThai)
        {
            if (trangThai == null || trangThai == DBNull.Value)
                return "";

            switch (Convert.ToInt32(trangThai))
            {
                case 6: return "Vào sổ";
                case 7: return "Trình phê duyệt";
                case 2: return "Đã chuyển xử lý";
                case (int)TrangThai.DaKetThuc: return "Đã kết thúc";
                default: return "Không xác định";
            }
        }

        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            // ToLower makes the extension test case-insensitive, so "Scan.PDF" is listed and
            // "Scan.docx" is not.
            IQueryable<VanBanDennqtfile> dt = db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = dt;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            // The "Không chọn" item with value "0" is added after DataBind, so it is the last
            // item; url is cleared when it is the selected one.
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không chọn", "0"));
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }

            // Looks up the file row for the selected Id and publishes its Path through url.
            VanBanDennqtfile vanBanDennqtfile = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = vanBanDennqtfile.Path;
        }

        /// <summary>
        /// Turns the flow XML into a flat list in which ParentNode refers to another item's NodeID.
        /// Empty or null XML binds an empty list, so the tree is always rebound and then fully
        /// expanded.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            if (xmlString != null && xmlString != "")
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);
                XmlNodeList xmlNodeList = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
                HashSet<string> seen = new HashSet<string>();

                foreach (XmlNode item in xmlNodeList)
                {
                    if (item != null)
                    {
                        clsLuongXuLy a = new clsLuongXuLy();
                        // NodeID and Title are read with no null check, unlike the later fields,
                        // so every TableLuongXuLyVBDen row must contain both elements.
                        a.NodeID = item["NodeID"].InnerText;
                        if (!item["Title"].IsEmpty)
                        {
                            a.Title = item["Title"].InnerText;
                        }
                        if (item["ParentNode"] != null && !item["ParentNode"].IsEmpty)
                        {
                            a.ParentNode = item["ParentNode"].InnerText;
                        }
                        if (item["RoleID"] != null && !item["RoleID"].IsEmpty)
                        {
                            a.RoleID = item["RoleID"].InnerText;
                        }

                        // Rows that repeat the same NodeID, ParentNode and RoleID are dropped, and
                        // the first one wins; a null ParentNode becomes empty, so NodeID "u1" with
                        // RoleID ";xlc;" gives the key "u1||;xlc;".
                        string key = $"{a.NodeID}|{a.ParentNode}|{a.RoleID}";
                        if (seen.Add(key))
                        {

                            if (item["Roles"] != null && !item["Roles"].IsEmpty)
                            {
                                a.Roles = item["Roles"].InnerText;
                            }
                            if (item["DaDoc"] != null && !item["DaDoc"].IsEmpty)
                            {
                                a.DaDoc = item["DaDoc"].InnerText;
                            }
                            if (item["DaChoYKien"] != null && !item["DaChoYKien"].IsEmpty)
                            {
                                a.DaChoYKien = item["DaChoYKien"].InnerText;
                            }
                            if (item["TrangThai"] != null && !item["TrangThai"].IsEmpty)
                            {
                                a.TrangThai = item["TrangThai"].InnerText;
                            }
                            if (item["CongViec"] != null && !item["CongViec"].IsEmpty)
                            {
                                a.CongViec = item["CongViec"].InnerText;
                            }
                            lst.Add(a);

                            // Each non-null status field becomes a child of the person node:
                            // NodeID "u1" with a DaDoc value produces a child with NodeID
                            // "u1DaDoc", that value as Title and "u1" as ParentNode.
                            if (a.DaDoc != null)
                            {
                                clsLuongXuLy d = newItem(a.NodeID + "DaDoc", a.DaDoc, a.NodeID);
                                lst.Add(d);
                            }
                            if (a.DaChoYKien != null)
                            {
                                clsLuongXuLy d = newItem(a.NodeID + "DaChoYKien", a.DaChoYKien, a.NodeID);
                                lst.Add(d);
                            }
                            if (a.TrangThai != null)
                            {
                                clsLuongXuLy d = newItem(a.NodeID + "TrangThai", a.TrangThai, a.NodeID);
                                lst.Add(d);
                            }
                            if (a.CongViec != null)
                            {
                                clsLuongXuLy d = newItem(a.NodeID + "CongViec", a.CongViec, a.NodeID);
                                lst.Add(d);
                            }
                        }
                    }
                }

                rtvLuongXuLy.DataSource = lst;
            }
            else
            {
                rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
            }
            rtvLuongXuLy.DataBind();
            // Opens every node after NodeDataBound has already expanded the current user's path.
            rtvLuongXuLy.ExpandAllNodes();
        }

        /// <summary>
        /// Builds a child node with no RoleID, so NodeDataBound assigns it no role icon.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy a = new clsLuongXuLy()
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
            return a;
        }

        /// <summary>
        /// Every Logs element must hold STT, ID, User, UserName, Time, Title, Body, NguoiChuTri,
        /// ATT and NhomXuLy children; Time is parsed with Convert.ToDateTime, which uses the
        /// current culture.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, Telerik.Web.UI.RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.vbdLog);

            // Lấy danh sách tất cả các thẻ <Logs>
            XmlNodeList logsNodes = doc.SelectNodes("/DocumentElement/Logs");
            
            // Chuyển các thẻ <Logs> thành đối tượng clsNhatKy và thêm vào danh sách
            List<clsNhatKy> lst = new List<clsNhatKy>();
            foreach (XmlNode item in logsNodes)
            {
                clsNhatKy nhatKy = new clsNhatKy();
                nhatKy.STT = item["STT"].InnerText;
                nhatKy.ID = item["ID"].InnerText;
                nhatKy.User = item["User"].InnerText;
                nhatKy.UserName = item["UserName"].InnerText;
                nhatKy.Time = Convert.ToDateTime(item["Time"].InnerText);
                nhatKy.Title = item["Title"].InnerText;
                nhatKy.Body = item["Body"].InnerText;
                if (!item["NguoiChuTri"].IsEmpty)
                {
                    // An optional field is shown only when its element is non-empty, wrapped in a
                    // prebuilt form row; the NguoiChuTri and NhomXuLy text is HTML-encoded.
                    nhatKy.NguoiChuTri = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(item["NguoiChuTri"].InnerText) + "</label></div>";
                }
                if (!item["ATT"].IsEmpty)
                {
                    nhatKy.ATT = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + item["ATT"].InnerText + "</label></div>";
                }
                if (!item["NhomXuLy"].IsEmpty)
                {
                    nhatKy.NhomXuLy = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\" > Nhóm xử lý tiếp theo:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(item["NhomXuLy"].InnerText) + "</label></div>";
                }
                lst.Add(nhatKy);
            }
            // Hiển thị tất cả các đối tượng clsNhatKy
            if (lst.Count() > 0)
            {
                // When there are no entries, DataSource is left unset.
                rlvNhatKy.DataSource = lst;
            }
        }

        /// <summary>
        /// "Chuyển xử lý" clones the clicked node and inserts the copy after it as a sibling, with
        /// a "Phê duyệt" prefix, then selects it. This changes only the tree control and writes
        /// nothing to the database. "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode node = e.Node;
            string value = e.MenuItem.Value;

            switch (value)
            {
                case "Chuyển xử lý":
                    {
                        RadTreeNode pheDuyetNode = node.Clone();
                        pheDuyetNode.Text = string.Format("Phê duyệt {0}", node.Text);
                        node.InsertAfter(pheDuyetNode);
                        // Set after InsertAfter, because GetFullPath walks the node's ancestors
                        // and these are known only once the node sits in the tree.
                        pheDuyetNode.Value = pheDuyetNode.GetFullPath("/");
                        pheDuyetNode.Selected = true;
                        break;
                    }
                case "Cho ý kiến":
                    {
                        break;
                    }
            }
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            // Turns off the context menu on every data-bound node, so the menu handler above
            // cannot be reached from these nodes.
            e.Node.EnableContextMenu = false;

            // RoleID picks the icon, and ";cd;" and ";Giao việc;" share one image; a null or
            // unmatched RoleID, as on the status child nodes, leaves no image.
            switch (item.RoleID)
            {
                case ";db;":
                    {
                        e.Node.ImageUrl = "/images/Tree/debiet.png";
                        break;
                    }
                case ";ph;":
                    {
                        e.Node.ImageUrl = "/images/Tree/phoihop.png";
                        break;
                    }
                case ";xlc;":
                    {
                        e.Node.ImageUrl = "/images/Tree/xuly.png";
                        break;
                    }
                case ";ct;":
                    {
                        e.Node.ImageUrl = "/images/Tree/chutri.png";
                        break;
                    }
                case ";cd;":
                    {
                        e.Node.ImageUrl = "/images/Tree/chidao.png";
                        break;
                    }
                case ";Giao việc;":
                    {
                        e.Node.ImageUrl = "/images/Tree/chidao.png";
                        break;
                    }
            }

            // Assigned after the role switch, so the root always gets this icon whatever its
            // RoleID.
            if (item.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/luong.gif";
            }

            // Title must be non-null here; loadTreeView leaves it unset when the Title element is
            // empty, and Contains would then throw.
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            // The tooltip is null for the status child nodes, which never have TrangThai set.
            e.Node.ToolTip = item.TrangThai;

            // Nodes whose NodeID contains the current user name get their whole path to the root
            // expanded.
            if (item.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Recurses through ParentNode until it reaches a level-0 node, expanding each node on the
        /// way.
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
        /// Same parsing as the log list but over YKienXuLy: STT, ID, User, UserName, Time, Title,
        /// Body and ATT must all exist, and a non-empty Body is HTML-encoded into a form row.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.YKienXuLy);

            // Lấy danh sách tất cả các thẻ 
            XmlNodeList DSYKienXuLyNodes = doc.SelectNodes("/DocumentElement/DSYKienXuLy");

            // Chuyển các thẻ  thành đối tượng clsYKienXuLy và thêm vào danh sách
            List<clsYKienXuLy> lst = new List<clsYKienXuLy>();
            foreach (XmlNode item in DSYKienXuLyNodes)
            {
                clsYKienXuLy nhatKy = new clsYKienXuLy();
                nhatKy.STT = item["STT"].InnerText;
                nhatKy.Id = item["ID"].InnerText;
                nhatKy.User = item["User"].InnerText;
                nhatKy.UserName = item["UserName"].InnerText;
                nhatKy.Time = Convert.ToDateTime(item["Time"].InnerText);
                nhatKy.Title = item["Title"].InnerText;
                if (!item["Body"].IsEmpty)
                {
                    nhatKy.Body = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Nội dung:</label><label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(item["Body"].InnerText) + "</label></div>";
                }

                if (!item["ATT"].IsEmpty)
                {
                    nhatKy.ATT = "   <div class=\"form-group row\"> <label class=\"col-4 col-form-label\">Đính kèm:</label><label class=\"col-8 col-form-label\">" + item["ATT"].InnerText + "</label></div>";
                }
                lst.Add(nhatKy);
            }
            // Hiển thị tất cả các đối tượng clsYKienXuLy
            if (lst.Count() > 0)
            {
                // Left unset when there are no opinions.
                rlvYKienXuLy.DataSource = lst;
            }
        }

        private void RedirectPrePage()
        {
            string preliminaryPage = Session["PreviousPage"] as string;

            // Kiểm tra xem trang trước đó có hợp lệ không (tránh lỗi do URL độc hại)
            if (!string.IsNullOrWhiteSpace(preliminaryPage) &&
                preliminaryPage.StartsWith("/") &&
                !preliminaryPage.StartsWith("//"))
            {
                // Redirect with false followed by CompleteRequest ends the request without the
                // thread abort that Redirect(url) raises; the return keeps the fallback redirect
                // from running.
                Response.Redirect(preliminaryPage, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }

            // Nếu PreviousPage không hợp lệ, quay lại trang mặc định
            Response.Redirect("/Mobile/VBDen/Default.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }


        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        protected void hlYKien_Click(object sender, EventArgs e)
        {
            // Passes the raw Id query value to the opinion page; this overload ends the response
            // immediately.
            Response.Redirect("VBDen_ChoYKien.aspx?Id=" + Request.QueryString["Id"]);
        }

        protected void hlChuyen_Click(object sender, EventArgs e)
        {
            Response.Redirect("VBDen_ChuyenXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Repeats the tail of bindrcbFilesLst: "0" clears url, and any other value looks up the
        /// file and publishes its Path.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            VanBanDennqtfile vanBanDennqtfile = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = vanBanDennqtfile.Path;
        }
    }
}
