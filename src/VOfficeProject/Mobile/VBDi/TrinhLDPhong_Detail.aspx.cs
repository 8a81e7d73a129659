/*
 * The page shows one record from VanBanDi_nqts, chosen by the Id query-string value, on a mobile
 * detail view. Page_Load creates a year and month upload folder and a DataClassesDataContext on
 * every request, and calls bindData only on the first request. bindData fills the labels and
 * records the current user as a viewer. It also stamps that user's steps as read in the LuongXuLy
 * XML, rebinds both list views, builds the flow tree and fills the PDF combo box. The list views
 * and the tree rebuild their rows from XML columns of the same record. The link handlers redirect
 * to follow-up pages or delete the record together with its files.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using VOfficeProject.Properties;
using System.Data;
using Telerik.Web.UI;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class TrinhLDPhong_Detail : System.Web.UI.Page
    {
        #region Properties
        /// <summary>
        /// Created fresh in Page_Load on each request, so every handler below runs with a new
        /// context.
        /// </summary>
        DataClassesDataContext db;
        public static String folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Starts at the application root; Page_Load appends the year and then the month, giving
        /// ...\Uploads\VanBanDinqtfile\&lt;year&gt;\&lt;month&gt;.
        /// </summary>
        public String des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public String resultPath = "/Uploads/";
        public string url = "";
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // These fields are reinitialised with each page instance, so the appends here do not
            // pile up across requests.
            resultPath = resultPath + folderPath;
            des = des + DateTime.Now.Year.ToString();

            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            des = des + "\\" + DateTime.Now.Month;

            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            // On postbacks the labels keep their values through ViewState, and the list views
            // fetch their data through their NeedDataSource handlers.
            if (!IsPostBack)
            {
                bindData();
            }
        }

        /// <summary>
        /// Lists only attachments of this record whose name ends in ".pdf" in any letter case, then
        /// sets url from the combo's selected value.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var pdfFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = pdfFiles;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            // Added after DataBind so that binding does not remove it; it ends up as the last
            // item, with value "0".
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không chọn", "0"));
            // Value "0" means no file, so url is cleared; any other value is read as the Id of a
            // VanBanDinqtfiles row, and url becomes that row's Path.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }

            var atc = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = atc.Path;
        }

        /// <summary>
        /// Repeats the tail of bindrcbFilesLst, so url follows the user's new choice on postback.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }

            var atc = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = atc.Path;
        }

        /// <summary>
        /// Reloads the record and parses its vbdLog XML; each /DocumentElement/Logs element becomes
        /// one clsNhatKy row. STT, ID, User, UserName, Time, Title, Body, NguoiChuTri, ATT and
        /// NhomXuLy are read from each element.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.vbdLog);
            XmlNodeList NhatKy = doc.SelectNodes("/DocumentElement/Logs");

            List<clsNhatKy> listResult = new List<clsNhatKy>();

            foreach (XmlNode node in NhatKy)
            {
                clsNhatKy item = new clsNhatKy();
                item.STT = node["STT"].InnerText;

                item.ID = node["ID"].InnerText;
                item.User = node["User"].InnerText;
                item.UserName = node["UserName"].InnerText;
                item.Time = Convert.ToDateTime(node["Time"].InnerText);
                item.Title = node["Title"].InnerText;
                item.Body = node["Body"].InnerText;

                // IsEmpty is true only for a self-closing element such as <NguoiChuTri/>; in that
                // case the property stays unset and no row is rendered for it.
                if (!node["NguoiChuTri"].IsEmpty)
                {
                    // The text is HTML-encoded and wrapped in a ready-made two-column form-group
                    // row, so the template can output it as markup.
                    item.NguoiChuTri = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label>" +
                                        "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) + "</label></div>";
                }

                if (!node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                                        "<label class=\"col-8 col-form-label\">" + node["ATT"].InnerText + "</label></div>";
                }

                if (!node["NhomXuLy"].IsEmpty)
                {
                    item.NhomXuLy = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nhóm xử lý tiếp theo:</label>" +
                                        "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</label></div>";
                }

                listResult.Add(item);
            }

            // With zero Logs elements no DataSource is assigned.
            if (listResult.Count() > 0)
            {
                rlvNhatKy.DataSource = listResult;
            }
        }

        /// <summary>
        /// Same pattern as rlvNhatKy_NeedDataSource, applied to the YKienXuLy column and its
        /// DSYKienXuLy elements; here Body, like ATT, becomes an HTML row only when it is not
        /// self-closing.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(detail.YKienXuLy);
            XmlNodeList YKienXuLy = doc.SelectNodes("/DocumentElement/DSYKienXuLy");

            List<clsYKienXuLy> listResult = new List<clsYKienXuLy>();

            foreach (XmlNode node in YKienXuLy)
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
                    item.Body = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nội dung:</label>" +
                                        "<label class=\"col-8 col-form-label\">" + HttpUtility.HtmlEncode(node["Body"].InnerText) + "</label></div>";
                }
                if (!node["ATT"].IsEmpty)
                {
                    item.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                                        "<label class=\"col-8 col-form-label\">" + node["ATT"].InnerText + "</label></div>";
                }

                listResult.Add(item);
            }

            // As with the log list, no DataSource is assigned when the XML has no entries.
            if (listResult.Count() > 0)
            {
                rlvYKienXuLy.DataSource = listResult;
            }
        }

        private void bindData()
        {
            clsSession ss = new clsSession();
            var groups = ss.getGroupsByUserName(this.Page.User.Identity.Name);
            List<string> Quyen = new List<string>();
            /* Chải quyền */
            foreach (var g in groups)
            {
                // Maps group names to permission keys. A user in several groups collects several
                // keys, and "Văn thư đi" adds two. PCVP and CVP share one key, as do the three
                // truongphong groups. Group names not listed add nothing.
                switch (g.Name)
                {
                    case "Chuyên viên":
                        Quyen.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        Quyen.Add("donvi");
                        break;
                    case "Văn thư đến":
                        Quyen.Add("vanthuden");
                        break;
                    case "Văn thư đi":
                        Quyen.Add("vanthudi");
                        Quyen.Add("vanthu");
                        break;
                    case "Văn thư":
                        Quyen.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        Quyen.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        Quyen.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        Quyen.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "TB":
                    case "LDP":
                        Quyen.Add("truongphong");
                        break;
                }
            }
            // Stored under a key that ends with the page's ViewState "_PageID" value; if that
            // entry is absent, null concatenates as "" and the key is just "Quyen".
            Session["Quyen" + this.ViewState["_PageID"]] = Quyen;

            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            // Both null and "" show "n/a".
            if (!(detail.TrichYeu == null || detail.TrichYeu == ""))
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            // When no type matches LoaiVanBanId, the label keeps its markup default.
            var loaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaiVanBan != null)
            {
                lblLoaiVanBan.Text = loaiVanBan.TenLoaiVanBan;
            }

            //=== Phần file đình kèm ===
            var fileAtcs = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string FileAtc = "";
            foreach (var fileAtc in fileAtcs)
            {
                // Path and Name are encoded before they go into the link. Every link is followed
                // by ", ", so two files give "<a…>a.pdf</a>, <a…>b.pdf</a>, ".
                FileAtc = FileAtc + "<a href='" + HttpUtility.HtmlAttributeEncode(fileAtc.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(fileAtc.Name) + "</a>, ";
            }
            if (!string.IsNullOrEmpty(FileAtc))
            {
                lblDinhKem.Text = FileAtc;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }

            // DanhSachNguoiXem is a list of user names, each ended by ";". This block runs only
            // when the current name plus ";" is not already in the list, so each viewer is added
            // once.
            bool permiss = false;
            if (detail.DanhSachNguoiXem != null)
            {
                permiss = detail.DanhSachNguoiXem.Contains(this.User.Identity.Name + ";");
            }
            //-- KIỂM TRA DANH SÁCH NGƯỜI ĐÃ XEM VĂN BẢN ..............
            if (!permiss)
            {
                detail.DanhSachNguoiXem = detail.DanhSachNguoiXem + this.User.Identity.Name + ";";
                // Round-trips the flow XML through a list. Each step whose NodeID contains the
                // user name gets a read stamp, unless DaDoc already holds three or more
                // characters. The list is then written back and saved.
                var luongXuLys = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (var lx in luongXuLys)
                {
                    if (lx.NodeID.Contains(this.User.Identity.Name))
                    {
                        if (lx.DaDoc == null || lx.DaDoc.Length < 3)
                        {
                            lx.DaDoc = "Đã đọc " + System.DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                //-- SAVE ()
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongXuLys);
                db.SubmitChanges();
            }

            //-- Nhat ky & y kien
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();

            //-- LuongXuLy
            if (detail.LuongXuLy != null)
            {
                // Runs after the save, so the tree already shows the read stamp just added.
                loadTreeView(detail.LuongXuLy);
            }
            // Both links start hidden. For truongphong or chanhvanphong users, the signer
            // (NguoiKy) sees DeNghiPhatHanh and everyone else sees DeNghiTrinhKy; lnkXoa is shown
            // only in this branch and otherwise keeps its markup setting.
            lnkDeNghiPhatHanh.Visible = false;
            lnkDeNghiTrinhKy.Visible = false;
            if (Quyen.Where(o => o.Equals("truongphong") || o.Equals("chanhvanphong")).Count() > 0)
            {
                if (detail.NguoiKy.Equals(this.User.Identity.Name))
                {
                    lnkDeNghiPhatHanh.Visible = true;
                }
                else
                {
                    lnkDeNghiTrinhKy.Visible = true;
                }
                lnkXoa.Visible = true;
            }
            // Bound last, after all labels and lists are filled.
            bindrcbFilesLst();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Builds a flat list in which each node points to its parent through ParentNode. Each step
        /// is followed by up to four extra child nodes whose NodeID is the step's NodeID plus a
        /// suffix; for example, step "u1" with a DaDoc value gets the child "u1DaDoc" under "u1".
        /// </summary>
        private void loadTreeView(String xmlString)
        {
            XmlDocument doc1 = new XmlDocument();
            doc1.LoadXml(xmlString);

            XmlNodeList LuongXuLy;
            // The test looks at the whole XML text; if "luongxuly" appears anywhere, the
            // lower-case element name is used.
            if (xmlString.Contains("luongxuly"))
            {
                LuongXuLy = doc1.SelectNodes("/DocumentElement/luongxuly");
            }
            else
            {
                LuongXuLy = doc1.SelectNodes("/DocumentElement/LuongXuLy");
            }

            List<clsLuongXuLy> listNodes1 = new List<clsLuongXuLy>();

            foreach (XmlNode node in LuongXuLy)
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = node["NodeID"].InnerText;
                item.Title = node["Title"].InnerText;

                // Only NodeID and Title must exist on each step. The other elements are used only
                // when present and not self-closing.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    item.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    item.RoleID = node["RoleID"].InnerText;
                }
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
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for when it
                    // gives these nodes the "orange" CSS class.
                    item.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    item.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    item.CongViec = node["CongViec"].InnerText;
                }
                listNodes1.Add(item);
                if (item.DaDoc != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    listNodes1.Add(child);
                }
                if (item.DaChoYKien != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    listNodes1.Add(child);
                }
                if (item.TrangThai != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    listNodes1.Add(child);
                }
                if (item.CongViec != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    listNodes1.Add(child);
                }
            }
            rtvLuongXuLy.DataSource = listNodes1;
            rtvLuongXuLy.DataBind();
        }
        //clsLuongXuLy
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy()
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode,
            };
            return item;
        }

        /// <summary>
        /// For "Chuyển xử lý", the clicked node is cloned and its text prefixed with "Phê duyệt".
        /// The clone is inserted right after the original as a sibling, its Value becomes its text
        /// path joined by "/", and it is selected. This changes only the tree control and writes
        /// nothing to the database; "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode targetNode = e.Node;
            string Id = e.MenuItem.Value;

            switch (Id)
            {
                case "Chuyển xử lý":
                    RadTreeNode copyNode = targetNode.Clone();
                    copyNode.Text = string.Format("Phê duyệt {0}",
                                                  targetNode.Text);
                    targetNode.InsertAfter(copyNode);
                    copyNode.Value = copyNode.GetFullPath("/");
                    copyNode.Selected = true;
                    break;

                case "Cho ý kiến":
                    break;



            }
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            // Context menus are switched off for each data-bound node.
            clsLuongXuLy nodeChild = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            // Roles are matched as exact strings, mostly in the ";x;" form; "ct" is matched with
            // and without semicolons. Any other value, including the null RoleID of the extra
            // child nodes, falls to the default icon.
            switch (nodeChild.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;

                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;

                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;

                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;

                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                default:
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
            }

            // These two checks run after the role switch, so a NodeID containing "root", or else a
            // title containing "Người gửi", overrides the role icon.
            if (nodeChild.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (nodeChild.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }

            if (nodeChild.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            if (nodeChild.TrangThai != null)
            {
                e.Node.ToolTip = nodeChild.TrangThai;
            }
            // The extra child nodes reuse their step's NodeID as a prefix, so they match the
            // current user too. Matching nodes are opened along with all their ancestors.
            if (nodeChild.NodeID.Contains(this.Page.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the node, then walks up one parent at a time until it reaches a top-level node
        /// (Level 0).
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        #endregion

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        private void RedirectPrePage()
        {

            string RedirectToUrl = Session["PreviousPage"] as string;

            // Only a local path that starts with a single "/" is used. A value such as "//host/x"
            // is refused, because browsers read it as another host; any refused value falls back
            // to the list page.
            if (!string.IsNullOrWhiteSpace(RedirectToUrl) &&
                RedirectToUrl.StartsWith("/") &&
                !RedirectToUrl.StartsWith("//"))
            {
                // Passing false together with CompleteRequest ends the request without aborting
                // the thread.
                Response.Redirect(RedirectToUrl, false);
                Context.ApplicationInstance.CompleteRequest();
            }
            else
            {
                Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
            }

        }

        protected void lnkDeNghiPhatHanhClick(object sender, EventArgs e)
        {
            // The Id is passed on exactly as it was received.
            Response.Redirect("TrinhLDPhong_DeNghiPhatHanh.aspx?Id=" + Request.QueryString["Id"]);
        }

        protected void lnkDeNghiTrinhKy_Click(object sender, EventArgs e)
        {
            Response.Redirect("TrinhLDPhong_DeNghiTrinhKy.aspx?Id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Deletes only a record whose TrangThai is 2. Files on disk are removed first, then their
        /// rows, then the record, in one SubmitChanges.
        /// </summary>
        protected void lnkXoa_Click(object sender, EventArgs e)
        {
            try
            {
                int strKey = Convert.ToInt32(Request.QueryString["Id"]);
                var row = db.VanBanDi_nqts.FirstOrDefault(o => (o.Id == strKey && o.TrangThai == 2));
                if (row != null)
                {
                    var lsRowfile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == row.Id).ToList();
                    foreach (var rowfile in lsRowfile)
                    {

                        System.IO.File.Delete(Server.MapPath(rowfile.Path));
                    }
                    db.VanBanDinqtfiles.DeleteAllOnSubmit(lsRowfile);
                    db.VanBanDi_nqts.DeleteOnSubmit(row);
                    db.SubmitChanges();
                }
            }
            catch (Exception)
            {

                // Any exception ends the handler here, so the page stays where it is instead of
                // redirecting.
                return;
            }
            db.SubmitChanges();
            // Also reached when no matching record is found, in which case nothing is deleted.
            Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx");
        }
    }
}
