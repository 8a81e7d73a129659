/*
 * Shows one VanBanDi_nqts record, chosen by the Id query-string value, on a mobile page: header
 * labels, attachment links, a PDF picker, two list views parsed from XML columns, and a tree built
 * from the processing-flow XML. Page_Load prepares a year/month upload folder on every request
 * and, on first load only, calls bindData. bindData fills the labels, records the current user as
 * a viewer, stamps their read time into the flow XML and saves it. It then rebinds both list
 * views, which reload the record in their NeedDataSource handlers, and builds the tree, whose
 * NodeDataBound handler picks icons and expands nodes. The link buttons redirect elsewhere,
 * passing the same Id on.
 */
using System;
using System.Collections.Generic;
using Telerik.Web.UI;
using System.Linq;

using System.Xml;
using System.IO;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBChoKy_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load on every request, so every handler and helper below depends on
        /// Page_Load having run first.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Built when the page instance is constructed. folderPath is static, so it is set before
        /// this instance initializer runs and des ends in "\Uploads\VanBanDinqtfile\". Page_Load
        /// then appends the year and month folders.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Web-relative counterpart of des. After Page_Load it reads
        /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/".
        /// </summary>
        public string resultPath = "/Uploads/";
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Set by bindrcbFilesLst and rcbFilesLst_SelectedIndexChanged to the chosen file's Path,
        /// or to "" when "Không chọn" (value 0) is selected. It is public, so page markup can read
        /// it.
        /// </summary>
        public string url = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // These appends run on every request, postbacks included. A new page instance per
            // request means the fields start from their initializers each time and are not
            // appended twice.
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            // The year folder is created before the month folder inside it. Each Exists check
            // leaves existing folders untouched.
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The month is an int converted to text, so it is not zero-padded: March gives "\3",
            // not "\03".
            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            
            db = new DataClassesDataContext();
            // bindData runs only when the page is not a postback. The viewer list and the read
            // stamp are therefore written on the initial GET and not on later clicks.
            if (!IsPostBack)
            {
                
                clsSession user = new clsSession();

                List<Group> gus = user.getGroupsByUserName(Page.User.Identity.Name);
                List<string> list = new List<string>();
                // A group can add more than one key: "Văn thư đi" adds both "vanthudi" and
                // "vanthu". The same key can appear twice if the user is in several matching
                // groups, and unmatched group names add nothing.
                foreach (var gu in gus)
                {
                    switch (gu.Name)
                    {
                        case "Chuyên viên":
                            list.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            list.Add("donvi");
                            break;
                        case "Văn thư đến":
                            list.Add("vanthuden");
                            break;
                        case "Văn thư đi":
                            list.Add("vanthudi");
                            list.Add("vanthu");
                            break;
                        case "Văn thư":
                            list.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            list.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            list.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            list.Add("lanhdao");
                            break;
                        case "TB":
                        case "Phó trưởng phòng":
                        case "LDP":
                            list.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                bindData();
            }
        }
        /// <summary>
        /// Fills the picker with attachments of this record whose name ends in ".pdf" in any letter
        /// case, appends a "Không chọn" item, then sets url from the current selection.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var results = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.ToLower().EndsWith(".pdf"));
            rcbFilesLst.DataSource = results;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            // Added after DataBind so that binding does not replace it and it sits at the end of
            // the list.
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không chọn", "0"));


            // A value of "0" means no file. Any other value is parsed as a file Id and that file's
            // Path becomes url.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = file.Path;
            }       
        
        }
        /// <summary>
        /// Repeats the selection logic of bindrcbFilesLst when the user picks another item. url is
        /// rebuilt per request, so it holds the path only for this postback.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = file.Path;
            }
        }
        /// <summary>
        /// Reloads the record and turns each /DocumentElement/Logs element of its vbdLog XML into a
        /// clsNhatKy. STT, ID, User, UserName, Time, Title and Body are read directly, so each Logs
        /// element must contain them.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var getvb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(getvb.vbdLog);
            XmlNodeList xnList = xmlDoc.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> nhatkys = new List<clsNhatKy>();
            foreach (XmlNode xn in xnList)
            {
                clsNhatKy nhatky = new clsNhatKy();
                nhatky.STT = xn["STT"].InnerText;
                nhatky.ID = xn["ID"].InnerText;
                nhatky.User = xn["User"].InnerText;
                nhatky.UserName = xn["UserName"].InnerText;
                // Convert.ToDateTime parses the text with the server's current culture.
                nhatky.Time = Convert.ToDateTime(xn["Time"].InnerText);
                nhatky.Title = xn["Title"].InnerText;
                nhatky.Body = xn["Body"].InnerText;
                // XmlElement.IsEmpty is true only for the short form such as <NguoiChuTri/>. An
                // element written as <NguoiChuTri></NguoiChuTri> still gets the label wrapper,
                // with an empty value.
                if (!xn["NguoiChuTri"].IsEmpty)
                {
                    nhatky.NguoiChuTri = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Người chủ trì:</label>" +
                       "<label class=\"col-8 col-form-label\">" + Server.HtmlEncode(xn["NguoiChuTri"].InnerText) + "</label></div>";
                }
                if (!xn["ATT"].IsEmpty)
                {
                    nhatky.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                        "<label class=\"col-8 col-form-label\">" + xn["ATT"].InnerText + "</label></div>";
                }
                if (!xn["NhomXuLy"].IsEmpty)
                {
                    nhatky.NhomXuLy = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nhóm xử lý tiếp theo:</label>" +
                        "<label class=\"col-8 col-form-label\">" + Server.HtmlEncode(xn["NhomXuLy"].InnerText) + "</label></div>";
                }
                nhatkys.Add(nhatky);
            }
            // With zero log entries DataSource is never assigned.
            if (nhatkys.Count() > 0)
            {
                rlvNhatKy.DataSource = nhatkys;
            }

        }
        /// <summary>
        /// Same pattern as rlvNhatKy_NeedDataSource, reading /DocumentElement/DSYKienXuLy elements
        /// from the YKienXuLy column. Here Body is the optional field wrapped in label HTML, so it
        /// also needs the ID, STT, User, UserName, Time and Title children.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var getvb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(getvb.YKienXuLy);
            XmlNodeList xnList = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> ykxulies = new List<clsYKienXuLy>();
            foreach (XmlNode xn in xnList)
            {
                clsYKienXuLy ykxulie = new clsYKienXuLy();
                ykxulie.STT = xn["STT"].InnerText;
                ykxulie.Id = xn["ID"].InnerText;
                ykxulie.User = xn["User"].InnerText;
                ykxulie.UserName = xn["UserName"].InnerText;
                ykxulie.Time = Convert.ToDateTime(xn["Time"].InnerText);
                ykxulie.Title = xn["Title"].InnerText;

                if (!xn["Body"].IsEmpty)
                {
                    ykxulie.Body = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Nội dung:</label>" +
                        "<label class=\"col-8 col-form-label\">" + Server.HtmlEncode(xn["Body"].InnerText) + "</label></div>";
                }
                if (!xn["ATT"].IsEmpty)
                {
                    ykxulie.ATT = "   <div class=\"form-group\"> <label class=\"col-4 col-form-label\">Đính kèm:</label>" +
                        "<label class=\"col-8 col-form-label\">" + xn["ATT"].InnerText + "</label></div>";
                }

                ykxulies.Add(ykxulie);
            }
            if (ykxulies.Count() > 0)
            {
                rlvYKienXuLy.DataSource = ykxulies;
            }
        }
        /// <summary>
        /// Runs once per first load. It fills the header labels and attachment links, marks the
        /// document as viewed (saving once per user), rebinds both list views, builds the flow tree
        /// and fills the PDF picker.
        /// </summary>
        private void bindData()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            // Convert.ToDateTime on a null NgayChuyen returns DateTime.MinValue, so a missing date
            // shows as "01/01/0001".
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = Server.HtmlEncode(detail.DonViSoanThao);
            lblLanhDao.Text = Server.HtmlEncode(detail.KyNhan);
            // Both null and "" show as "n/a".
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = Server.HtmlEncode(detail.TrichYeu);
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }

            // If no type row matches LoaiVanBanId, lblLoaiVanBan keeps whatever text it already
            // had.
            DM_LoaiVanBan loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivb != null)
            {
                lblLoaiVanBan.Text = Server.HtmlEncode(loaivb.TenLoaiVanBan);
            }

            var files = from o in db.VanBanDinqtfiles
                        where o.VanBanFileId == Id
                        select o;
            // Starts as null so "n/a" is shown only when the record has no file rows. Every link,
            // the last included, is followed by ", ". Two files give "<a…>a.pdf</a>,
            // <a…>b.docx</a>, ". Unlike the picker, all file types are listed here.
            string vbfile = null;
            foreach (var file in files)
            {
                vbfile += "<a href='" + System.Web.HttpUtility.HtmlAttributeEncode(file.Path) + "' target='_blank'>" + Server.HtmlEncode(file.Name) + "</a>, ";
            }
            if (vbfile != null)
            {
                lblDinhKem.Text = vbfile;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }

            bool da_xem = false;
            // DanhSachNguoiXem is a run of user names each ending in ";", e.g. "an;binh;". The
            // check looks for the current name followed by ";".
            if (detail.DanhSachNguoiXem != null)
            {
                da_xem = detail.DanhSachNguoiXem.Contains(this.User.Identity.Name + ";");
            }

            if (!da_xem)
            {
                List<clsLuongXuLy> clsLXL;
                // In C#, concatenating null with a string yields the string, so the first viewer
                // gives just "name;".
                detail.DanhSachNguoiXem = detail.DanhSachNguoiXem + this.User.Identity.Name + ";";
                clsLXL = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (var item in clsLXL)
                {
                    // Matches every flow entry whose NodeID contains the user name as a substring.
                    if (item.NodeID.Contains(this.User.Identity.Name))
                    {
                        // A DaDoc text of three or more characters is kept, so an earlier read
                        // stamp is not overwritten.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + System.DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The edited list is turned back into XML. SubmitChanges then saves the new viewer
                // list and the flow in one call. On the next visit da_xem is true, so this block
                // is skipped.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(clsLXL);
                db.SubmitChanges();
            }

            // Rebind makes the list views call their NeedDataSource handlers, which load the
            // record again on their own.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            if (detail.LuongXuLy != null)
            {
                // Receives the flow XML that may have just been updated, so the user's new read
                // stamp appears in the tree.
                loadTreeView(detail.LuongXuLy);
            }
            bindrcbFilesLst();
            

        }
        /// <summary>
        /// Parses the flow XML into a flat list for rtvLuongXuLy. Each flow entry is followed by
        /// extra child entries for its DaDoc, DaChoYKien, TrangThai and CongViec values. Each
        /// child's NodeID is the parent NodeID plus the field name, and its ParentNode is the
        /// parent NodeID. Example: entry "u1" with a DaDoc value adds child "u1DaDoc" titled with
        /// that text.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            XmlNodeList xnList;
            // XPath matching is case-sensitive, so the element name is chosen by whether the
            // lowercase spelling "luongxuly" appears anywhere in the XML string.
            if (xmlString.Contains("luongxuly"))
            {
                xnList = xmlDoc.SelectNodes("/DocumentElement/luongxuly");
            }
            else
            {
                xnList = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
            }

            List<clsLuongXuLy> clsLXL = new List<clsLuongXuLy>();
            foreach (XmlNode xn in xnList)
            {
                clsLuongXuLy newclsLXL = new clsLuongXuLy();
                newclsLXL.NodeID = xn["NodeID"].InnerText;
                newclsLXL.Title = xn["Title"].InnerText;
                if (xn["ParentNode"] != null && !xn["ParentNode"].IsEmpty)
                {
                    newclsLXL.ParentNode = xn["ParentNode"].InnerText;
                }
                if (xn["RoleID"] != null && !xn["RoleID"].IsEmpty)
                {
                    newclsLXL.RoleID = xn["RoleID"].InnerText;
                }
                if (xn["Roles"] != null && !xn["Roles"].IsEmpty)
                {
                    newclsLXL.Roles = xn["Roles"].InnerText;
                }
                if (xn["DaDoc"] != null && !xn["DaDoc"].IsEmpty)
                {
                    newclsLXL.DaDoc = xn["DaDoc"].InnerText;
                }
                if (xn["DaChoYKien"] != null && !xn["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for to mark a
                    // node orange.
                    newclsLXL.DaChoYKien = "Ý kiến: " + xn["DaChoYKien"].InnerText;
                }
                if (xn["TrangThai"] != null && !xn["TrangThai"].IsEmpty)
                {
                    newclsLXL.TrangThai = xn["TrangThai"].InnerText;
                }
                if (xn["CongViec"] != null && !xn["CongViec"].IsEmpty)
                {
                    newclsLXL.CongViec = xn["CongViec"].InnerText;
                }
                clsLXL.Add(newclsLXL);

                if (newclsLXL.DaDoc != null)
                {
                    clsLuongXuLy item = newItem((newclsLXL.NodeID + "DaDoc"), newclsLXL.DaDoc, newclsLXL.NodeID);
                    clsLXL.Add(item);
                }
                if (newclsLXL.DaChoYKien != null)
                {
                    clsLuongXuLy item = newItem((newclsLXL.NodeID + "DaChoYKien"), newclsLXL.DaChoYKien, newclsLXL.NodeID);
                    clsLXL.Add(item);
                }
                if (newclsLXL.TrangThai != null)
                {
                    clsLuongXuLy item = newItem((newclsLXL.NodeID + "TrangThai"), newclsLXL.TrangThai, newclsLXL.NodeID);
                    clsLXL.Add(item);
                }
                if (newclsLXL.CongViec != null)
                {
                    clsLuongXuLy item = newItem((newclsLXL.NodeID + "CongViec"), newclsLXL.CongViec, newclsLXL.NodeID);
                    clsLXL.Add(item);
                }
            }
            rtvLuongXuLy.DataSource = clsLXL;
            rtvLuongXuLy.DataBind();

        }
        /// <summary>
        /// Builds a child entry with no RoleID. NodeDataBound then gives it the default phoihop1
        /// icon unless its Title or NodeID triggers an override.
        /// </summary>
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
        /// khi click mỗi node
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            // "Chuyển xử lý" clones the clicked node and inserts the copy as the next sibling,
            // with the text "Phê duyệt " before the original text. The copy's Value becomes its
            // full text path joined by "/", and the copy is selected. "Cho ý kiến" does nothing.
            RadTreeNode clickedNode = e.Node;
            string btnvalue = e.MenuItem.Value;
            switch (btnvalue)
            {
                case "Chuyển xử lý":
                    RadTreeNode newItem = clickedNode.Clone();
                    newItem.Text = string.Format("Phê duyệt {0}", clickedNode.Text);
                    clickedNode.InsertAfter(newItem);
                    newItem.Value = newItem.GetFullPath("/");                    
                    newItem.Selected = true;
                    break;
                case "Cho ý kiến":

                    break;

            }

        }
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            // DataItem is a clsLuongXuLy from the list built in loadTreeView.
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            // The context menu is turned off on every data-bound node.
            e.Node.EnableContextMenu = false;
            // Roles are matched as exact strings, mostly wrapped in semicolons. Only "ct" is also
            // accepted without them, and any other value, null included, gets phoihop1.
            switch (item.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";Kiểm tra;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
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
            // These checks run after the switch and replace its icon. A NodeID containing "root"
            // wins over a Title containing "Người gửi".
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (item.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (item.TrangThai != null)
            {
                e.Node.ToolTip = item.TrangThai;
            }
            // Child entries such as "nameDaDoc" also contain the user name, so the user's own
            // entries and their details are opened.
            if (item.NodeID.Contains(Page.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }

        }
        /// <summary>
        /// Expands the node and then each ancestor up to the top level, where Level is 0, so the
        /// node is visible when the tree loads.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        private void RedirectPrePage()
        {
            // Optional: If you stored the previous URL earlier
            string prevUrl = Session["PreviousPage"] as string;
            // Only a path starting with a single "/" is accepted. A value starting with "//" is
            // read by browsers as a protocol-relative address that can point to another host, so
            // it falls through to the default page.
            if (!string.IsNullOrWhiteSpace(prevUrl) &&
                prevUrl.StartsWith("/") && !prevUrl.StartsWith("//"))   // chỉ chấp nhận URL nội bộ
            {
                // endResponse false together with CompleteRequest ends the request without the
                // ThreadAbortException that Response.Redirect(url) raises. The return keeps the
                // fallback redirect from running as well.
                Response.Redirect(prevUrl, endResponse: false);
                Context.ApplicationInstance.CompleteRequest();          // dừng pipeline hiện tại
                return;
            }

            // Default fallback: change to any page you want
            Response.Redirect("/Mobile/VBDi/VBChoKy.aspx", endResponse: false);
            Context.ApplicationInstance.CompleteRequest();
        }
        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
        protected void lnkKyDuyet_Click(object sender, EventArgs e)
        {
            // Passes the Id query-string value on unchanged.
            Response.Redirect("VBChoKy_KyDuyet.aspx?Id=" + Request.QueryString["Id"]);
        }
        protected void lnkTraLaiClick(object sender, EventArgs e)
        {
            Response.Redirect("VBChoKy_TraLai.aspx?Id=" + Request.QueryString["Id"]);
        }
    }
}
