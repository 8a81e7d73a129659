/*
 * Shows one internal document in a read-only detail view and records that the current user has
 * viewed it. The host sets Idx and calls bindData. bindData fills the labels and the attachment
 * links. It then marks the user as a reader, both in the viewer list and in the processing-flow
 * XML, and binds the flow tree, the opinion list and the activity log. bindData saves the record
 * id in Session under a key made from a random per-page id kept in ViewState. Later postback
 * handlers (tree node binding and the context-menu approve action) read the id back from that key.
 * The "Phê duyệt" menu action appends an opinion and a log entry, saves them, and redirects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Linq;
using ExcelDataReader;
using System.Xml;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using VOfficeProject;


namespace VOfficeProject.VBNoiBo
{
    public partial class wcVBNoiBoDetail : System.Web.UI.UserControl
    {
        /// <summary>
        /// Backing field for Idx: the Id of the document row this control displays.
        /// </summary>
        private int _Idx;
        /// <summary>
        /// The host must set this before calling bindData. On postbacks the handlers overwrite it
        /// with the value bindData stored in Session.
        /// </summary>
        public int Idx
        {
            get { return _Idx; }
            set { _Idx = value; }
        }
        /// <summary>
        /// A fresh LINQ to SQL context is created on every request in Page_Load. Every query and
        /// SubmitChanges in this control goes through it.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Holds the status badge markup built by showTrangThai. Page_Load resets it to an empty
        /// string on each request.
        /// </summary>
        public string TrangThaiHTML;
        protected void Page_Load(object sender, EventArgs e)
        {

            db = new DataClassesDataContext();
            TrangThaiHTML = "";
            if (!IsPostBack)
            {
                // The random id is made only on the first load and then travels in ViewState. Each
                // open page instance therefore gets its own Session key, so two tabs showing
                // different documents do not overwrite each other's Idx.
                this.ViewState["_PageID"] = new Random().Next().ToString();
            }

        }

        /// <summary>
        /// Maps status codes 0 to 3 to a badge whose link calls the client-side
        /// ShowCapNhatTrangThai. Any other code leaves TrangThaiHTML unchanged, which is empty
        /// after Page_Load.
        /// </summary>
        public void showTrangThai(int TrangThai)
        {
            switch (TrangThai)
            {
                case 0:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"> <label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label>" +
                   "<a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Chưa xử lý</a></div>";
                    break;
                case 1:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label>" +
                    "<a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đang xử lý</a></div>";
                    break;
                case 2:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label>" +
                   "<a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đã xử lý</a></div>";
                    break;
                case 3:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label>" +
                   "<a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Để biết</a></div>";
                    break;
                default:
                    break;
            }
        }
        public void bindData()
        {
            // Saves Idx under the per-page key so the handlers that read it back on postback
            // (NodeDataBound and the approve action) can recover it. Those handlers cast the
            // Session value to int, so bindData must have run earlier for this page instance.
            Session["Idx" + this.ViewState["_PageID"]] = Idx;
            // FirstOrDefault returns null when no row has this Id, and the dereferences below
            // require that a matching row exists.
            VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Idx);

            lblSoVanBanGoc.Text = detail.SoGhiSo;
            // Convert.ToDateTime turns a null value into DateTime.MinValue, so a missing date
            // shows as 01/01/0001 rather than failing.
            lblNgayBanHanh.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
            lblNgayNhan.Text = Convert.ToDateTime(detail.NgayDen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.NoiGui;
            if (detail.SoVanBanDen != null)
            {
                lblSoVanBanDen.Text = detail.SoVanBanDen.ToString();
            }
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "";
            }
            lblHanXuLy.Text = "";
            if (detail.HanXuLy != null)
            {
                lblHanXuLy.Text = Convert.ToDateTime(detail.HanXuLy).ToString("dd/MM/yyyy");
            }
            // The document type is optional. With no match the label keeps whatever text it
            // already had.
            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivanban != null)
            {
                lblLoaiCongVan.Text = loaivanban.TenLoaiVanBan;
            }
            if (detail.NguoiKy != null && detail.NguoiKy != "")
            {
                lblNguoiKy.Text = detail.NguoiKy;
            }
            else
            {
                lblNguoiKy.Text = "";
            }
            // Files are linked to the document through VanBanFileId equal to the document Id. Both
            // branches below always set lblDinhKem.
            List<VanBanNoiBonqtfile> vanbanfiles = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Idx).ToList();
            string attachStr = string.Empty;
            const int maxNameLength = 53;


            if (vanbanfiles != null && vanbanfiles.Count > 0)
            {
                foreach (var vbFile in vanbanfiles)
                {
                    // A null name becomes an empty string so the length check and HtmlEncode
                    // always get a value.
                    string name = vbFile.Name ?? string.Empty;
                    // Only names longer than 56 characters are cut. They are cut to 53 characters
                    // plus "...". For example, a 60-character name shows as 53 characters followed
                    // by "..." (56 in total), while a 55-character name is shown whole.
                    if (name.Length > 56)
                    {
                        name = name.Substring(0, maxNameLength) + "...";
                    }

                    // The display name is HTML-encoded. The path is inserted into the href as
                    // stored.
                    attachStr += "<a href='" + vbFile.Path + "' target='_blank'>" + System.Web.HttpUtility.HtmlEncode(name) + "</a><br/>";
                }

                // Removes the final "<br/>" (5 characters) so the last link is not followed by an
                // empty line.
                if (attachStr.EndsWith("<br/>")) attachStr = attachStr.Substring(0, attachStr.Length - 5);

                lblDinhKem.Text = attachStr;
            }
            else
            {
                lblDinhKem.Text = string.Empty;
            }
            // DanhSachNguoiXem is a list of login names, each ending with ";".
            bool daXem = false;
            if (detail.DanhSachNguoiXem != null)
            {
                // A user counts as a viewer if the list starts with "name;" or contains ";name;".
                // For example, with list "u1;u2;" and login "u2", the ";u2;" test matches. With
                // login "u" neither test matches.
                daXem = detail.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || detail.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
                // The read marker is only written when a viewer list already exists. A null list
                // skips this whole block.
                List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
                foreach (clsLuongXuLy item in lstLuongXuLy)
                {
                    // Any flow node whose NodeID contains the login name as a substring is treated
                    // as belonging to the current user.
                    if (item.NodeID.Contains(this.Page.User.Identity.Name))
                    {
                        // A marker shorter than 3 characters counts as unread. An existing read
                        // marker is kept, so the first read time is preserved.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The flow is re-serialized and saved on every call in this branch, whether or not
                // a marker changed.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLy);
                db.SubmitChanges();
            }
            // When DanhSachNguoiXem is null, the string concatenation starts a new list holding
            // just this user's name and ";".
            if (!daXem)
            {
                detail.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }
            // The tree is built from the flow XML as just updated, so the current user's read
            // marker appears at once.
            loadTreeView(detail.LuongXuLy);
            bindYKien();
            bindNhatKy();
            // bindYKien and bindNhatKy only assign DataSource. These Rebind calls make the list
            // views render the new data.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
        }
        /// <summary>
        /// Parses the YKienXuLy XML of the document into clsYKienXuLy items. Each DSYKienXuLy
        /// element must carry STT, ID, User, UserName, Time, Title, Body and ATT children, because
        /// each is indexed without a null check.
        /// </summary>
        private void bindYKien()
        {
            VanBanNoiBo_garlero _vanban = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Idx);
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml needs a well-formed, non-empty string in YKienXuLy.
            xmlDoc.LoadXml(_vanban.YKienXuLy);
            XmlNodeList nodeList = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> lstYKien = new List<clsYKienXuLy>();
            foreach (XmlNode node in nodeList)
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
                    item.Body = node["Body"].InnerText;
                }
                if (!node["ATT"].IsEmpty)
                {
                    // Strips the "@;#" and ";#" separators from the stored attachment list,
                    // leaving plain file names separated by commas.
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                    {
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    }
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    // The "Tệp đính kèm" header row opens only when some text is left after
                    // stripping.
                    if (node["ATT"].InnerText.Length > 0)
                    {
                        item.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                    }

                    // A comma means several names. Each name is looked up among this document's
                    // files and becomes a link when found, otherwise plain encoded text. A single
                    // name without a comma is always shown as plain text.
                    if (node["ATT"].InnerText.Contains(","))
                    {
                        string[] arr = node["ATT"].InnerText.Split(',');
                        if (arr.Length > 0)
                        {
                            // The query is built once and runs again for each name through
                            // FirstOrDefault. Matching uses exact, case-sensitive name equality.
                            IQueryable<VanBanNoiBonqtfile> query = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Idx);
                            foreach (string s in arr)
                            {
                                VanBanNoiBonqtfile fileattack = query.FirstOrDefault(o => o.Name.Equals(s));
                                if (fileattack != null)
                                {
                                    // The anchors are appended one after another with no separator
                                    // between them.
                                    item.ATT += "<a href=\"" + fileattack.Path + "\" target=\"_blank\">";
                                    item.ATT += System.Web.HttpUtility.HtmlEncode(s);
                                    item.ATT += "</a>";

                                }
                                else
                                {
                                    item.ATT += System.Web.HttpUtility.HtmlEncode(s);
                                }

                            }
                        }

                    }
                    else
                    {
                        item.ATT += System.Web.HttpUtility.HtmlEncode(node["ATT"].InnerText);
                    }
                    item.ATT += "</td></tr>";
                }
                lstYKien.Add(item);
            }
            // With no opinion elements the DataSource is left as it was, so the list view keeps
            // any earlier source.
            if (lstYKien.Count() > 0)
            {
                rlvYKienXuLy.DataSource = lstYKien;
            }
        }

        /// <summary>
        /// Parses the vbdLog XML into clsNhatKy log entries. Unlike bindYKien, it indexes Body
        /// directly, so every Logs element needs a Body child.
        /// </summary>
        private void bindNhatKy()
        {
            VanBanNoiBo_garlero _vanban = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Idx);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_vanban.vbdLog);
            XmlNodeList nodeList = xmlDoc.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> lstYKien = new List<clsNhatKy>();
            foreach (XmlNode node in nodeList)
            {
                clsNhatKy item = new clsNhatKy();
                item.STT = node["STT"].InnerText;
                item.ID = node["ID"].InnerText;
                item.User = node["User"].InnerText;
                item.UserName = node["UserName"].InnerText;
                item.Time = Convert.ToDateTime(node["Time"].InnerText);
                item.Title = node["Title"].InnerText;
                item.Body = node["Body"].InnerText;
                if (!node["ATT"].IsEmpty)
                {
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                    {
                        // Log attachments are shown only as encoded text, never as links.
                        item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + System.Web.HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                    }
                }
                // The NhomXuLy element is required. NguoiChuTri is read only when non-empty, and
                // an empty one shows as a blank lead.
                if (!node["NhomXuLy"].IsEmpty)
                {
                    if (node["NhomXuLy"].InnerText.Length > 0)
                    {
                        item.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>"
                            + "<tr><td><b>Nhóm xử lý:</b>" + System.Web.HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>" + System.Web.HttpUtility.HtmlEncode(!node["NguoiChuTri"].IsEmpty ? node["NguoiChuTri"].InnerText : "") + "</td> </tr> </tbody> </table>";
                    }
                }
                lstYKien.Add(item);
            }
            if (lstYKien.Count() > 0)
            {
                rlvNhatKy.DataSource = lstYKien;
            }
        }
        /// <summary>
        /// Handles the tree's context menu. The chosen item's Value selects the action.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {

            RadTreeNode node = e.Node;
            string action = e.MenuItem.Value;
            RadTreeNode copyNode;
            switch (action)
            {
                case "Phê duyệt":
                    copyNode = node.Clone();

                    // The record id is read back from Session because this postback does not run
                    // bindData first.
                    Idx = (int)Session["Idx" + this.ViewState["_PageID"]];
                    VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Idx);
                    // Status 7 follows status 6, which is the only status for which NodeDataBound
                    // offers the approve menu.
                    detail.TrangThai = 7;
                    // Clearing the viewer list means every user counts as not having viewed the
                    // approved document.
                    detail.DanhSachNguoiXem = null;
                    List<clsLuongXuLy> lstLuongXuLyUpdate = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);


                    // Only the first flow node whose Title contains "Phê duyệt" is stamped. If
                    // there is none, nothing is saved, yet the redirect below still happens.
                    clsLuongXuLy xuLy = lstLuongXuLyUpdate.FirstOrDefault(o => o.Title.Contains("Phê duyệt"));
                    if (xuLy != null)
                    {
                        xuLy.DaChoYKien = "Đã phê duyệt văn bản đến " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        xuLy.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLyUpdate);
                        List<clsYKienXuLy> lstYKienxuly = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
                        clsYKienXuLy item = new clsYKienXuLy();
                        // STT continues the existing numbering. For example, two existing opinions
                        // give "3".
                        item.STT = (lstYKienxuly.Count() + 1).ToString();
                        item.Id = Guid.NewGuid().ToString();
                        // The approver shown is the user whose Account equals NguoiChuTri, not the
                        // logged-in user. A missing account makes Name throw.
                        item.User = db.Users.FirstOrDefault(o => o.Account == detail.NguoiChuTri).Name;
                        item.UserName = detail.NguoiChuTri;
                        item.Time = DateTime.Now;
                        item.Title = "Lãnh đạo phê duyệt";
                        item.Body = "Lãnh đạo " + item.User + " đã phê duyệt văn bản";
                        lstYKienxuly.Add(item);
                        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienxuly);
                        // The same approval is also added to the log so it shows in both the
                        // opinion list and the activity log, and everything is saved in one
                        // SubmitChanges.
                        List<clsNhatKy> lstNhatky = XuLy.Convert_NhatKy_toList(detail.vbdLog);
                        clsNhatKy nhatkyitem = new clsNhatKy();
                        nhatkyitem.STT = (lstNhatky.Count() + 1).ToString();
                        nhatkyitem.ID = Guid.NewGuid().ToString();
                        nhatkyitem.User = db.Users.FirstOrDefault(o => o.Account == detail.NguoiChuTri).Name;
                        nhatkyitem.UserName = detail.NguoiChuTri;
                        nhatkyitem.Time = DateTime.Now;
                        nhatkyitem.Title = "Lãnh đạo phê duyệt";
                        nhatkyitem.Body = "Lãnh đạo " + item.User + " đã phê duyệt văn bản";
                        lstNhatky.Add(nhatkyitem);
                        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatky);
                        detail.PheDuyet = detail.NguoiChuTri;
                        db.SubmitChanges();
                    }


                    // Response.Redirect ends the current response, so the break after it is not
                    // reached.
                    Response.Redirect("~/VBDen/VBChuaPhe.aspx");
                    break;

                // Adds a sibling node titled "Phê duyệt <original text>" and selects it. This
                // changes only the tree for this request, and nothing is written to the database.
                case "Chuyển xử lý":
                    copyNode = node.Clone();
                    copyNode.Text = string.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(copyNode);
                    // The value is set after insertion so GetFullPath can include the new node's
                    // ancestors, joined with "/".
                    copyNode.Value = copyNode.GetFullPath("/");
                    copyNode.Selected = true;
                    break;

                case "Cho ý kiến":
                    break;

            }
        }
        /// <summary>
        /// Turns the flow XML into a flat list for the tree. Parent links are carried by NodeID and
        /// ParentNode. Each step also gets child leaves for its read marker, opinion, status and
        /// task.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            if (xmlString != null && xmlString != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                XmlNodeList nodeList = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                List<clsLuongXuLy> lstLuong = new List<clsLuongXuLy>();
                // Rows repeating the same NodeID, ParentNode and RoleID are skipped. For example,
                // a second row "u1|root|;ph;" adds nothing, while "u1|root|;xlc;" is kept.
                HashSet<string> hashSet = new HashSet<string>();
                foreach (XmlNode node in nodeList)
                {
                    if (node != null)
                    {
                        clsLuongXuLy item = new clsLuongXuLy();
                        item.NodeID = node["NodeID"].InnerText;
                        // NodeID and Title elements are required, since they are indexed without a
                        // null check. The other elements are optional.
                        if (!node["Title"].IsEmpty)
                        {
                            item.Title = node["Title"].InnerText;
                        };
                        if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                        {
                            item.ParentNode = node["ParentNode"].InnerText;
                        };
                        if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                        {
                            item.RoleID = node["RoleID"].InnerText;
                        }
                        string itemID = item.NodeID + "|" + item.ParentNode + "|" + item.RoleID;
                        if (hashSet.Add(itemID))
                        {
                            if (node["Roles"] != null && !node["Roles"].IsEmpty)
                            {
                                item.Roles = node["Roles"].InnerText;
                            };
                            if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                            {
                                item.DaDoc = node["DaDoc"].InnerText;
                            }
                            if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                            {
                                // The "Ý kiến:" prefix is what NodeDataBound later looks for to
                                // style opinion leaves.
                                item.DaChoYKien = "Ý kiến:" + node["DaChoYKien"].InnerText;
                            }
                            if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                            {
                                item.TrangThai = node["TrangThai"].InnerText;
                            }
                            if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                            {
                                item.CongViec = node["CongViec"].InnerText;
                            }
                            lstLuong.Add(item);
                            if (item.DaDoc != null)
                            {
                                // The leaf's id is the step's NodeID plus a suffix, for example
                                // "u1DaDoc" under "u1". The leaf's text is the stored value.
                                clsLuongXuLy daDoc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                                lstLuong.Add(daDoc);
                            }
                            if (item.DaChoYKien != null)
                            {
                                clsLuongXuLy daChoYKien = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                                lstLuong.Add(daChoYKien);
                            }
                            if (item.TrangThai != null)
                            {
                                clsLuongXuLy trangThai = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                                lstLuong.Add(trangThai);
                            }
                            if (item.CongViec != null)
                            {
                                clsLuongXuLy congViec = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                                lstLuong.Add(congViec);
                            }
                        }
                    }
                }
                rtvLuongXuLy.DataSource = lstLuong;
            }
            else
            {
                // An empty or null flow string binds an empty list, so the tree is cleared rather
                // than keeping stale nodes.
                rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
            }
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a text-only child leaf with no role, so it gets no role icon in NodeDataBound.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }
        /// <summary>
        /// Left empty, so the list views show only the source assigned by bindYKien and bindNhatKy
        /// before Rebind.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
        }

        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {

        }
        /// <summary>
        /// Runs once per bound node, and each call re-reads the record id from Session and queries
        /// the document again.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            Idx = (int)Session["Idx" + this.ViewState["_PageID"]];
            VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Idx);
            clsLuongXuLy item = ((clsLuongXuLy)e.Node.DataItem);
            // The single & evaluates both conditions. A sender step belonging to the current user
            // gets the opinion menu.
            if (item.Title.Contains("Người gửi") & item.NodeID.Contains(this.Page.User.Identity.Name))
            {
                e.Node.ContextMenuID = "YKienContextMenu";
            }
            else if (item.Title.Contains("Phê duyệt"))
            {
                // The approve menu is offered only while the document status is 6. Any other
                // status disables the menu on that node.
                if (detail.TrangThai == 6)
                {
                    e.Node.ContextMenuID = "PheDuyetContextMenu";
                }
                else
                {
                    e.Node.EnableContextMenu = false;
                }
            }
            else
            {
                e.Node.EnableContextMenu = false;
            }
            if (item.RoleID != null)
            {
                switch (item.RoleID)
                {
                    // Role codes are stored either as short codes or full labels, each wrapped in
                    // ";". Both forms map to the same icon, and "ct" is also accepted without the
                    // semicolons. An unlisted code keeps the default image.
                    case ";Để biết;":
                    case ";db;":
                        e.Node.ImageUrl = "/images/Tree/chutri1.png";
                        break;
                    case ";ph;":
                    case ";Phối hợp;":
                        e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                        break;
                    case ";xlc;":
                    case ";Xử lý chính;":
                        e.Node.ImageUrl = "/images/Tree/xuly.png";
                        break;
                    case "ct":
                    case ";ct;":
                        e.Node.ImageUrl = "/images/Tree/chutri.png";
                        break;
                    case ";cd;":
                    case ";Chỉ đạo;":
                        e.Node.ImageUrl = "/images/Tree/chidao.png";
                        break;
                    case ";Giao việc;":
                        e.Node.ImageUrl = "/images/Tree/chidao.png";
                        break;
                }
            }
            // This runs after the role switch, so a root node always shows the root icon.
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            // Opinion leaves created in loadTreeView get the orange style, and their full text is
            // put in the tooltip.
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
                e.Node.ToolTip = item.Title;
            }

            // A node is expanded when its parent id contains the login name, so children of the
            // user's own steps are visible.
            if (item.ParentNode != null && item.ParentNode.Contains(this.Page.User.Identity.Name))
            {
                e.Node.Expanded = true;
            }
            if (item.NodeID.Contains(this.Page.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the node and then each ancestor in turn, stopping at level 0, so the user's step
        /// is visible from the root.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {

            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }


        }

    }
}
