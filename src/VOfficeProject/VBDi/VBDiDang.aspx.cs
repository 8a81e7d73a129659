/*
 * Shows a grid of outgoing documents from the VanBanDi_nqts table and lets the current user
 * inspect, flag, mark processed or delete them. Page_Load works out the user's permission keys
 * from their groups, sets which buttons are visible, and stores the keys in Session under a
 * per-page id that dsVBDiDang later reads to decide whether every document is visible. Selecting a
 * row runs bindSelected, which fills the detail labels, records that the user has read it, and
 * rebinds the two list views and the tree, each parsed from an XML string column. The tree, list
 * views and grid then style their items through their data-bound handlers, and most changes are
 * saved through the one DataContext that Page_Load creates for the request.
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

namespace VOfficeProject.VBDi
{
    public partial class VBDiDang : System.Web.UI.Page
    {


        /// <summary>
        /// Created in Page_Load, so every handler below depends on Page_Load having run first in
        /// the same request.
        /// </summary>
        private DataClassesDataContext db;
        public static string folderPath = "VanBanDinqtfile";
        public string mnuString = "";
        /// <summary>
        /// Evaluated when the page object is built, so each request starts again from the Uploads
        /// root and the year and month parts are appended once per request in Page_Load.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        #region Event Handler
        protected void Page_Load(object sender, EventArgs e)
        {

            // One DataContext per request; entities loaded through it are tracked, so the later
            // SubmitChanges calls write back whatever was changed on them.
            db = new DataClassesDataContext();
            // The year folder is created when missing, but the month part appended afterwards is
            // only added to the string, for example a trailing \7\ in July, and no directory is
            // created for it here.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month + "\\";



            clsSession session = new clsSession();
            // Each group name is mapped to a short permission key; unknown names add nothing, and
            // a user in two groups that map to the same key gets that key twice, which the Count()
            // > 0 checks below tolerate.
            List<Group> UserGroup = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> quyen = new List<string>();
            foreach (Group g in UserGroup)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        quyen.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        quyen.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                        quyen.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        quyen.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        quyen.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        quyen.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        quyen.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "TB":
                    case "LDP":
                        quyen.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }

            // Visibility is only ever switched on here, so a user with several keys gets the
            // union, for example chanhvanphong plus vanthu shows all three buttons.
            if (quyen.Where(o => o == "chanhvanphong" || o == "tonghop").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlCapNhat.Visible = true;
            }
            if (quyen.Where(o => o == "vanthu").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlCapNhat.Visible = true;
                hlXoa.Visible = true;
            }
            if (quyen.Where(o => o == "chinhsuaLXL").Count() > 0)
            {
                hlCapNhat.Visible = true;
            }

            // Shown for every user regardless of permission keys.
            hlChuyenXuLy.Visible = true;



            if (!IsPostBack)
            {
                // The random id is created only on the first load and then travels in ViewState,
                // so postbacks from the same page instance find their own Session entry while
                // another open tab gets a different one.
                this.ViewState["_PageID"] = new Random().Next().ToString();
            }

            // Rewritten on every request, including postbacks, so dsVBDiDang always reads keys
            // that match the current group membership.
            Session["Quyen" + this.ViewState["_PageID"]] = quyen;
        }

        /// <summary>
        /// Builds a flat list for the tree from the stored flow XML: one item per flow element plus
        /// one child item for each status field that element carries.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList elementList;
            // The check is case-sensitive and looks anywhere in the string, so any lowercase
            // "luongxuly" text selects the lowercase element path; otherwise the capitalised path
            // is queried.
            if (xmlString.Contains("luongxuly"))
                elementList = doc.SelectNodes("/DocumentElement/luongxuly");
            else
                elementList = doc.SelectNodes("/DocumentElement/LuongXuLy");

            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            foreach (XmlNode elem in elementList)
            {
                var luongxuly = new clsLuongXuLy();
                // NodeID and Title are read without null checks, so an element lacking either
                // child throws a NullReferenceException and nothing is bound.
                luongxuly.NodeID = elem["NodeID"].InnerText;
                luongxuly.Title = elem["Title"].InnerText;

                // Optional fields are copied only when present and non-empty; an empty element
                // such as <RoleID/> leaves the property null, which later decides whether a child
                // item is added.
                if (elem["ParentNode"] != null && !elem["ParentNode"].IsEmpty)
                {
                    luongxuly.ParentNode = elem["ParentNode"].InnerText;
                }

                if (elem["RoleID"] != null && !elem["RoleID"].IsEmpty)
                {
                    luongxuly.RoleID = elem["RoleID"].InnerText;
                }

                if (elem["Roles"] != null && !elem["Roles"].IsEmpty)
                {
                    luongxuly.Roles = elem["Roles"].InnerText;
                }

                if (elem["DaDoc"] != null && !elem["DaDoc"].IsEmpty)
                {
                    luongxuly.DaDoc = elem["DaDoc"].InnerText;
                }

                if (elem["DaChoYKien"] != null && !elem["DaChoYKien"].IsEmpty)
                {
                    // The prefix is what rtvLuongXuLy_NodeDataBound looks for to colour the
                    // opinion line.
                    luongxuly.DaChoYKien = "Ý kiến: " + elem["DaChoYKien"].InnerText;
                }

                if (elem["TrangThai"] != null && !elem["TrangThai"].IsEmpty)
                {
                    luongxuly.TrangThai = elem["TrangThai"].InnerText;
                }

                if (elem["CongViec"] != null && !elem["CongViec"].IsEmpty)
                {
                    luongxuly.CongViec = elem["CongViec"].InnerText;
                }

                lst.Add(luongxuly);
                // Each status child gets the owner's NodeID plus the field name as its id and the
                // owner's NodeID as its parent, for example node ";a;" with DaDoc yields
                // ";a;DaDoc" beneath ";a;".
                if (luongxuly.DaDoc != null)
                {
                    clsLuongXuLy item = newItem(luongxuly.NodeID + "DaDoc", luongxuly.DaDoc, luongxuly.NodeID);
                    lst.Add(item);
                }
                if (luongxuly.DaChoYKien != null)
                {
                    clsLuongXuLy item = newItem(luongxuly.NodeID + "DaChoYKien", luongxuly.DaChoYKien, luongxuly.NodeID);
                    lst.Add(item);
                }
                if (luongxuly.TrangThai != null)
                {
                    clsLuongXuLy item = newItem(luongxuly.NodeID + "TrangThai", luongxuly.TrangThai, luongxuly.NodeID);
                    lst.Add(item);
                }
                if (luongxuly.CongViec != null)
                {
                    clsLuongXuLy item = newItem(luongxuly.NodeID + "CongViec", luongxuly.CongViec, luongxuly.NodeID);
                    lst.Add(item);
                }
            }
            rtvLuongXuLy.DataSource = lst;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf item for the tree with only id, text and parent set, so RoleID stays null
        /// and the node gets no role icon.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Needs at least one selected grid row, since SelectedItems[0] is read directly; it is
        /// reached from RadGrid1_SelectedIndexChanged, where a selection exists.
        /// </summary>
        private void bindSelected()
        {

            int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            // A missing row leaves detail null and the next line throws.
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "";
            }
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblLoaiVanBan.Text = lvb.TenLoaiVanBan;
            }
            if (detail.GhiChu != null && detail.GhiChu != "")
            {
                lblGhiChu.Text = detail.GhiChu;
            }
            else
            {
                lblGhiChu.Text = "";
            }

            lblTraLoiVB.Text = "";
            // Only lists containing a semicolon are expanded, so a value that holds a single Id
            // without a semicolon shows nothing here.
            if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
            {
                foreach (string idd in detail.TraLoiCongVan.Split(';'))
                {
                    try
                    {
                        // Empty parts, such as the one after a trailing semicolon, are skipped,
                        // and parts that are not numbers throw inside the try and are passed over.
                        if (idd.Length > 0)
                        {
                            int idTL = Convert.ToInt32(idd);
                            var vbdtl = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == idTL);
                            if (vbdtl != null)
                            {
                                lblTraLoiVB.Text += vbdtl.SoGhiSo + ", ";
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
                // Drops the trailing ", " left by the loop, so "12;15;" with both found gives
                // "SoGhiSo12, SoGhiSo15" and not a dangling comma.
                if (lblTraLoiVB.Text.Length > 1)
                {
                    lblTraLoiVB.Text = lblTraLoiVB.Text.Substring(0, lblTraLoiVB.Text.Length - 2);
                }
            }


            // Deferred query; it runs when the foreach enumerates it, and each link is
            // HTML-encoded and followed by a comma.
            var attFile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string attLink = null;
            foreach (var att in attFile)
            {
                attLink += "<a href='" + HttpUtility.HtmlEncode(att.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(att.Name) + "</a>,";
            }
            if (attFile != null)
            {
                lblDinhKem.Text = attLink;
            }
            else
            {
                lblDinhKem.Text = "";
            }


            // Cap nhat trang thai da doc
            var isRead = false;
            // Matching at the start or between semicolons stops a name from matching inside a
            // longer one, for example "an" does not match "tan;".
            if (detail.DanhSachNguoiXem != null)
            { isRead = (detail.DanhSachNguoiXem.StartsWith(Page.User.Identity.Name + ";") || detail.DanhSachNguoiXem.Contains(";" + Page.User.Identity.Name + ";")); }

            if (!isRead)
            {
                // The list is semicolon-terminated, so the user is appended as "name;" to keep
                // that format for the checks above.
                detail.DanhSachNguoiXem += this.User.Identity.Name + ";";

                var LXL = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (var l in LXL)
                {
                    // Every flow node whose id contains the user name is stamped, so a user
                    // appearing at several places in the flow is marked read at each one.
                    if (l.NodeID.Contains(this.User.Identity.Name))
                    {
                        // A DaDoc value shorter than three characters is treated as not yet read
                        // and is overwritten with the timestamp.
                        if (l.DaDoc == null || l.DaDoc.Length < 3)
                            l.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");

                    }
                }

                // The flow is saved back as XML before SubmitChanges, so the tree loaded below
                // already shows the new read mark.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(LXL);
                db.SubmitChanges();
            }

            // Both list views read the selected row again through their NeedDataSource handlers.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();


            if (detail.LuongXuLy != null)
            {
                loadTreeView(detail.LuongXuLy);
            }

            // The index is the row's position within the current grid page, used to unbold the row
            // straight away instead of waiting for the next rebind.
            int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        #endregion


        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returns to the first page because the new filter can leave fewer pages than the
            // current page number.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Both commands clear sorting and grouping; "RebindAndNavigate" also moves to the last
            // page, using the PageCount from before the rebind.
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Builds a default flow: a root, the current user as sender, then the accounts stored in
        /// the settings row, where the first becomes the lead under the sender and each later one
        /// is placed under the lead.
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            clsLuongXuLy parentNode0 = new clsLuongXuLy() { NodeID = ";root;", Title = "Luồng xử lý" };
            lst.Add(parentNode0);

            clsLuongXuLy parentNode = new clsLuongXuLy();
            parentNode.NodeID = Page.User.Identity.Name;
            parentNode.ParentNode = ";root;";
            // The sender's title comes from the Users row for the given name; if no row matches,
            // user is null and the next line throws.
            var user = db.Users.FirstOrDefault(o => o.Account == name);
            parentNode.Title = user.Name + "(Người gửi)";
            lst.Add(parentNode);


            // A missing settings row makes FirstOrDefault return null and reading GiaTri throws.
            string nodeID = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;




            // The value is a '#'-separated list of "display;account" pairs; empty pieces, such as
            // one after a trailing '#', are skipped.
            string[] arrUser = nodeID.Split('#');
            string ChuTri = null;
            foreach (string itemuser in arrUser)
            {
                if (itemuser != null && itemuser != "")
                {
                    string[] arrInfo = itemuser.Split(';');
                    clsLuongXuLy node = new clsLuongXuLy();
                    // Each entry needs a ';', otherwise arrInfo[1] throws; the account is wrapped
                    // in semicolons, for example "B;b1" gives ";b1;".
                    node.NodeID = ";" + arrInfo[1] + ";";
                    // Only the first non-empty entry takes the lead role; with "A;a1#B;b1", ";a1;"
                    // hangs under the sender and ";b1;" hangs under ";a1;".
                    if (ChuTri == null)
                    {
                        node.RoleID = ";ct;";
                        node.Roles = ";Chủ trì;";
                        node.Title = arrInfo[0] + " -TH(Xử lý chính)";
                        ChuTri = ";" + arrInfo[1] + ";";
                        node.ParentNode = Page.User.Identity.Name; ;
                    }
                    else
                    {
                        node.RoleID = ";ph;";
                        node.Roles = ";Phối hợp;";
                        node.Title = arrInfo[0] + " -TH(Phối hợp)";
                        node.ParentNode = ChuTri;
                    }

                    lst.Add(node);
                }

            }
            return lst;
        }

        #region ListViewEvent
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            // Without a selected row the DataSource is left unset and the list view binds whatever
            // it already holds.
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
                var item = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                // The YKienXuLy column must hold well-formed XML; null or malformed text makes
                // LoadXml throw.
                doc.LoadXml(item.YKienXuLy);
                XmlNodeList elementList = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> lst = new List<clsYKienXuLy>();
                foreach (XmlNode elem in elementList)
                {
                    var ykienxuly = new clsYKienXuLy();

                    // STT, ID, User, UserName, Time and Title must all exist, and Time must parse
                    // as a date, or the handler throws.
                    ykienxuly.STT = elem["STT"].InnerText;
                    ykienxuly.Id = elem["ID"].InnerText;
                    ykienxuly.User = elem["User"].InnerText;
                    ykienxuly.UserName = elem["UserName"].InnerText;
                    ykienxuly.Time = Convert.ToDateTime(elem["Time"].InnerText); ;
                    ykienxuly.Title = elem["Title"].InnerText;

                    // Body and ATT are tested with IsEmpty, which only covers an empty element; a
                    // missing element still throws.
                    if (!elem["Body"].IsEmpty)
                    {
                        ykienxuly.Body = elem["Body"].InnerText;
                    }

                    if (!elem["ATT"].IsEmpty)
                    {
                        // The "@;#" and ";#" markers are removed from the in-memory copy only; the
                        // stored XML is not changed.
                        elem["ATT"].InnerText = elem["ATT"].InnerText.Replace("@;#", "");
                        elem["ATT"].InnerText = elem["ATT"].InnerText.Replace(";#", "");
                        if (elem["ATT"].InnerText.Length > 0)
                        {
                            elem["ATT"].InnerText = elem["ATT"].InnerText.Replace("@;#", "");
                        }
                        elem["ATT"].InnerText = elem["ATT"].InnerText.Replace(";#", "");
                        if (elem["ATT"].InnerText.Length > 0)
                        {
                            ykienxuly.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                        }

                        // A comma-separated list is linked name by name, while a single name
                        // without a comma is shown as encoded text with no link.
                        if (elem["ATT"].InnerText.Contains(","))
                        {
                            var arrAtt = elem["ATT"].InnerText.Split(',');
                            if (arrAtt.Count() > 0)
                            {
                                // The query is limited to this document's files and runs once per
                                // name; each name must equal a stored file Name exactly to become
                                // a link.
                                var query = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
                                foreach (string item1 in arrAtt)
                                {
                                    var file = query.FirstOrDefault(o => o.Name.Equals(item1));
                                    if (file != null)
                                    {
                                        ykienxuly.ATT += "<a href=\"" + HttpUtility.HtmlEncode(file.Path) + "\" target=\"_blank\">";
                                        ykienxuly.ATT += HttpUtility.HtmlEncode(item1);
                                        ykienxuly.ATT += "</a>";
                                    }
                                    else
                                    {
                                        // Names are concatenated with no separator, so two
                                        // unmatched names run together in the output.
                                        ykienxuly.ATT += HttpUtility.HtmlEncode(item1);
                                    }
                                }
                            }

                        }
                        else
                        {
                            ykienxuly.ATT += HttpUtility.HtmlEncode(elem["ATT"].InnerText);
                        }


                        ykienxuly.ATT += "</td></tr>";
                    }


                    lst.Add(ykienxuly);
                }
                // An empty list leaves the DataSource untouched.
                if (lst.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = lst;
                }
            }
        }

        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
                var item = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                // The vbdLog column must hold well-formed XML; null or malformed text makes
                // LoadXml throw.
                doc.LoadXml(item.vbdLog);
                XmlNodeList elementList = doc.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> lst = new List<clsNhatKy>();
                foreach (XmlNode elem in elementList)
                {
                    var nhatky = new clsNhatKy();

                    nhatky.STT = elem["STT"].InnerText;
                    nhatky.ID = elem["ID"].InnerText;
                    nhatky.User = elem["User"].InnerText;
                    nhatky.UserName = elem["UserName"].InnerText;
                    nhatky.Time = Convert.ToDateTime(elem["Time"].InnerText); ;
                    nhatky.Title = elem["Title"].InnerText;
                    // Unlike the opinion list, Body is required here and a missing element throws.
                    nhatky.Body = elem["Body"].InnerText;

                    if (!elem["ATT"].IsEmpty)
                    {
                        elem["ATT"].InnerText = elem["ATT"].InnerText.Replace("@;#", "");
                        elem["ATT"].InnerText = elem["ATT"].InnerText.Replace(";#", "");
                        if (elem["ATT"].InnerText.Length > 0)
                        {
                            nhatky.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(elem["ATT"].InnerText) + "</td></tr>";
                        }
                    }

                    // The group block is built only when NhomXuLy has text; NguoiChuTri must still
                    // exist as an element, but may be empty.
                    if (!elem["NhomXuLy"].IsEmpty && elem["NhomXuLy"].InnerText.Length > 0)
                    {
                        nhatky.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\">" +
                           "<tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>" +
                           "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(elem["NhomXuLy"].InnerText) + "</td> </tr>" +
                           "<tr><td><b>Người chủ trì:</b>" + (!elem["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(elem["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";
                    }

                    lst.Add(nhatky);
                }
                if (lst.Count() > 0)
                {
                    rlvNhatKy.DataSource = lst;
                }
            }
        }
        #endregion
        #region Grid Event

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                // The forward button calls OnClickChuyenXL with the row's Id and returns false, so
                // the click stays in the browser and causes no postback.
                var item = e.Item as GridDataItem;
                ((ImageButton)((GridEditableItem)item)["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)item).GetDataKeyValue("Id")+ ");return false;");
                // Rows where the current user is the lead get a flag; on other rows the flag
                // control is hidden.
                if (((GridEditableItem)item)["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    ((Image)((GridEditableItem)item)["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else
                {
                    ((GridEditableItem)item)["ct"].Controls[0].Visible = false;
                }

                // kiem tra nguoi do doc

                if (((GridEditableItem)item)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // A row is bold while the current user's "name;" is not in the viewed list; a
                    // row with an empty list is always bold.
                    item.Font.Bold = !((GridEditableItem)item)["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                }
                else
                {
                    item.Font.Bold = true;
                }

                // For this single hard-coded account the bold result above is overridden and rows
                // are never bold.
                if (this.User.Identity.Name == "user01")
                {
                    item.Font.Bold = false;
                }

                //Check nguoi danh dau
                if (((GridEditableItem)item)["VanBanDanhDau"].Text.Length > 0 && ((GridEditableItem)item)["VanBanDanhDau"].Text.Contains(this.User.Identity.Name + ";"))
                {
                    ((ImageButton)((GridEditableItem)item)["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((ImageButton)((GridEditableItem)item)["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
                }

                // Runs after the flag logic, so status "99" replaces the icon and makes it visible
                // even where it was hidden above.
                if (((GridEditableItem)item)["TrangThai"].Text == "99")
                {
                    ((Image)((GridEditableItem)item)["ct"].Controls[0]).ImageUrl = "/images/draft_versions.png";
                    ((GridEditableItem)item)["ct"].Controls[0].Visible = true;
                }
            }
        }


        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {

            // Toggles the current user in the row's semicolon-terminated flag list, then saves and
            // rebinds so the star image updates.
            if (e.CommandName == "Farvorite")
            {
                GridDataItem dataitem = (GridDataItem)e.Item;

                int Id = Convert.ToInt32(((GridEditableItem)dataitem).GetDataKeyValue("Id"));
                var fileitem = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // A semicolon is prepended so the first entry can also be matched as ";name;".
                if (fileitem.VanBanDanhDau != null && (";" + fileitem.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    // The match is collapsed to a single semicolon and the prepended one is cut
                    // off; for example, removing a from "a;b;" gives ";a;b;", then ";b;", then
                    // "b;".
                    fileitem.VanBanDanhDau = (";" + fileitem.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (fileitem.VanBanDanhDau != null)
                {
                    fileitem.VanBanDanhDau += this.User.Identity.Name + ";";
                }
                else
                {
                    fileitem.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        #endregion

        #region TreeView Events
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            var lxl = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            // Picks the icon from the node's role code; unlisted codes, including the null RoleID
            // of status child items, keep the default icon.
            switch (lxl.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png"; break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png"; break;
                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png"; break;
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png"; break;
                case ";Ký duyệt;":
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                case ";Phê duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                default:
                    break;
            }
            // Root and sender are checked after the role switch, so their icons override any role
            // icon.
            if (lxl.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (lxl.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }

            // Matches the prefix added in loadTreeView, so only opinion lines are coloured.
            if (lxl.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            if (lxl.TrangThai != null)
            {
                e.Node.ToolTip = lxl.TrangThai;
            }

            // Nodes whose parent id contains the user name are opened so the user's own children
            // are visible.
            if (lxl.ParentNode != null && lxl.ParentNode.Contains(this.Page.User.Identity.Name))
            {
                e.Node.Expanded = true;
            }

            // Nodes for the current user are opened together with all their ancestors through
            // expandNodeByUser.
            if (lxl.NodeID.Contains(this.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the node and walks up one level per call until it reaches level 0, the top of
        /// the tree.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode selectedNode = e.Node;
            // Add a new clone of the selected node with combined text values
            switch (e.MenuItem.Value)
            {
                // Clones the clicked node, prefixes its text, inserts the copy right after the
                // original and sets its value to the slash-joined path from the root.
                case "Chuyển xử lý":

                    RadTreeNode cloned = selectedNode.Clone();
                    cloned.Text = String.Format("Phê duyệt {0}", selectedNode.Text);
                    selectedNode.InsertAfter(cloned); // Add the node to the tree
                    cloned.Value = cloned.GetFullPath("/");
                    cloned.Selected = true;
                    break;
                case "Cho ý kiến":

                    break;
            }
        }
        #endregion
        #region Footer Button Events
        protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
        {
            // Uses the same filter and search text as the grid, loaded into memory, so only
            // documents currently matching the list are handled.
            var result = dsVBDiDang().ToList();
            // The directory entry gives the full name used for the log and for finding the flow
            // node; if none is found, the account name is used for the log and the flow is left
            // unstamped.
            var u = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name);

            foreach (var vt in result)
            {
                // Only documents where the user is still pending or in progress are changed;
                // others in the list are left untouched.
                if ((vt.DanhSachNguoiChuaXuLy != null && (vt.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";") || vt.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";")))
                     || (vt.DanhSachNguoiDangXuLy != null && (vt.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || vt.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";")))
                    )
                {
                    // Mark as read
                    bool isRead = false;
                    if (vt.DanhSachNguoiXem != null)
                    { isRead = (vt.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || vt.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";")); }

                    if (!isRead)
                    {
                        vt.DanhSachNguoiXem += this.User.Identity.Name + ";";
                    }

                    //Mark as processed
                    // Thay doi Da xu ly, Dang xy ly va chua xu ly
                    if (vt.DanhSachNguoiChuaXuLy != null && vt.DanhSachNguoiChuaXuLy.Length > 1)
                    {
                        // A leading semicolon is ensured so the first entry can be removed too;
                        // for example, removing a from "a;b;" gives ";a;b;" and then ";b;".
                        if (!vt.DanhSachNguoiChuaXuLy.StartsWith(";"))
                        {
                            vt.DanhSachNguoiChuaXuLy = ";" + vt.DanhSachNguoiChuaXuLy;
                        }
                        vt.DanhSachNguoiChuaXuLy = vt.DanhSachNguoiChuaXuLy.Replace(";" + this.User.Identity.Name + ";", ";");
                    }
                    else
                    {
                        // A null or one-character list is reset to ";".
                        vt.DanhSachNguoiChuaXuLy = ";";
                    }

                    if (vt.DanhSachNguoiDangXuLy != null && vt.DanhSachNguoiDangXuLy.Length > 1)
                    {
                        if (!vt.DanhSachNguoiDangXuLy.StartsWith(";"))
                        {
                            vt.DanhSachNguoiDangXuLy = ";" + vt.DanhSachNguoiDangXuLy;
                        }
                        vt.DanhSachNguoiDangXuLy = vt.DanhSachNguoiDangXuLy.Replace(";" + this.User.Identity.Name + ";", ";");
                    }
                    else
                    {
                        vt.DanhSachNguoiDangXuLy = ";";
                    }

                    if (vt.DanhSachNguoiDaXuLy != null && vt.DanhSachNguoiDaXuLy.Length > 1)
                    {
                        if (!vt.DanhSachNguoiDaXuLy.StartsWith(";"))
                        {
                            vt.DanhSachNguoiDaXuLy = ";" + vt.DanhSachNguoiDaXuLy;
                        }
                    }
                    else
                    {
                        vt.DanhSachNguoiDaXuLy = ";";
                    }
                    // The user is appended after the list has been normalised to start with ";",
                    // for example "x;" becomes ";x;a;".
                    vt.DanhSachNguoiDaXuLy += this.User.Identity.Name + ";";

                    //Change LuongXu Ly
                    var LXL = XuLy.Convert_LuongXuLy_toList_VBD(vt.LuongXuLy);
                    // Only the first flow node whose title contains the user's full name gets the
                    // processed status.
                    var item2 = u != null ? LXL.FirstOrDefault(o => o.Title.Contains(u.HoVaTen)) : null;
                    if (item2 != null)
                    {
                        item2.TrangThai = "Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
                    }
                    vt.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(LXL);

                    //Log
                    var Logs = XuLy.Convert_NhatKy_toList(vt.vbdLog);
                    var log = new clsNhatKy();
                    // The log number is the existing count plus one, while the opinion number set
                    // further down is the existing count without adding one.
                    log.STT = (Logs.Count() + 1).ToString();
                    log.ID = Guid.NewGuid().ToString();
                    log.User = u != null ? u.HoVaTen : this.User.Identity.Name;
                    log.UserName = this.User.Identity.Name;
                    log.Time = DateTime.Now;
                    log.Title = "Hoàn thành tất cả - Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
                    Logs.Add(log);
                    vt.vbdLog = XuLy.Convert_NhatKy_ToXML(Logs);

                    //YKyen xu ly
                    var YKienXuLy = XuLy.Convert_YKienXuLy_toList(vt.YKienXuLy);
                    var ndung = new clsYKienXuLy();
                    ndung.STT = YKienXuLy.Count().ToString();
                    ndung.Id = Guid.NewGuid().ToString();
                    ndung.User = log.User;
                    ndung.UserName = this.User.Identity.Name;
                    ndung.Time = DateTime.Now;
                    ndung.Title = "Hoàn thành tất cả - Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
                    YKienXuLy.Add(ndung);
                    vt.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKienXuLy);
                }
            }
            // All the changed documents are saved in a single SubmitChanges call after the loop.
            db.SubmitChanges();
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        // The Party's outgoing documents that the list shows and "Hoàn thành tất cả" marks as processed.
        private IQueryable<VanBanDi_garlero> dsVBDiDang()
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // Reads the permission keys stored by Page_Load; if the Session entry is missing,
            // viewALl is false and only the user's own documents are returned.
            var quyen = (List<string>)Session["Quyen" + this.ViewState["_PageID"]];
            bool viewALl = quyen != null && quyen.Where(o => o == "vanthu").Count() > 0;
            // The query is deferred and translated to SQL; a document appears if it is flagged
            // IsDang, has display status 1, is visible to the user, does not have status 5, 3, 9
            // or 8, and matches the search text when one is given.
            return db.VanBanDi_nqts.Where(vbd => vbd.IsDang.Value
                  && vbd.TrangThaiHienThi == 1
                && (viewALl || (vbd.NguoiTao == this.User.Identity.Name
                    || (vbd.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";"))
                     || (vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";"))
                     || (vbd.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";"))
                        || (vbd.DanhSachNguoiKhongXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + this.User.Identity.Name + ";"))
                    ))
                    && (!((vbd.TrangThai == 5) || vbd.TrangThai == 3 || vbd.TrangThai == 9 || vbd.TrangThai == 8)
                    && (searchS == null || (vbd.SoVanBanDi.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)))
                )
                );
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            var list = dsVBDiDang();
            if (chbUuTienChuaDoc.Checked)
            {
                // Read rows sort as 1 and unread rows as 0, so unread rows come first, each group
                // ordered by newest NgayChuyen.
                list = list.OrderBy(o => o.DanhSachNguoiXem.Contains(this.User.Identity.Name + ";") ? 1 : 0).ThenByDescending(o => o.NgayChuyen);
            }
            else
            {
                list = list.OrderByDescending(o => o.NgayChuyen);
            }
            RadGrid1.DataSource = list;
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // Only rows selected on the current grid page are visited.
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                        var row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        var VBDFile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == row.Id).ToList();
                        foreach (var item2 in VBDFile)
                        {
                            // The files on disk are removed before the database rows, using each
                            // stored Path mapped to a server path.
                            File.Delete(Server.MapPath(item2.Path));
                        }
                        db.VanBanDinqtfiles.DeleteAllOnSubmit(VBDFile);
                        db.VanBanDi_nqts.DeleteOnSubmit(row);
                        // Each row is saved on its own, so rows deleted before a failure stay
                        // deleted.
                        db.SubmitChanges();
                    }
                    catch (Exception ex)
                    {
                        // Any error ends the handler at once, skipping the rest of the selection
                        // and the redirect below.
                        return;
                    }
                }
            }
            db.SubmitChanges();
            // Redirecting reloads the page from scratch, so the grid and the detail panel no
            // longer refer to the deleted rows.
            Response.Redirect("/VBDi/VBDiDang.aspx");
        }
        #endregion


    }
}
