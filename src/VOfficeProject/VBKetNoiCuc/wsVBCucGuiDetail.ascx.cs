/*
 * Fills a read-only detail view of a document record fetched from a web service through wsCache,
 * with its fields, attachment links, comments, log and a tree of its processing flow. bindData is
 * the entry point: it fills the labels, marks the current user as a viewer and stamps a read time
 * on their flow entries, then hands the record to loadTreeView, bindYKien and bindNhatKy. Those
 * three parse XML strings carried on the record into lists of clsLuongXuLy, clsYKienXuLy and
 * clsNhatKy for the Telerik controls. bindData uses db, which Page_Load creates, so Page_Load must
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using VOfficeProject.Old_App_Code;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.wsCuc;
using System.Xml;
using Telerik.Web.UI;
using System.Xml.Serialization;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class wsVBCucGuiDetail : System.Web.UI.UserControl
    {
        /// <summary>
        /// Data context created in Page_Load; bindData calls SubmitChanges on it.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Status markup for the page to emit; Page_Load resets it to empty on each request and
        /// showTrangThai fills it.
        /// </summary>
        public string TrangThaiHTML;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            TrangThaiHTML = "";
        }
        /// <summary>
        /// Maps a status code from 0 to 3 to a labelled button whose onclick calls the client
        /// function ShowCapNhatTrangThai. Any other code leaves TrangThaiHTML as it was, which is
        /// empty after Page_Load.
        /// </summary>
        public void showTrangThai(int TrangThai)
        {
            switch (TrangThai)
            {
                case 0:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"> <label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Chưa xử lý</a></div>";
                    break;
                case 1:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đã giao xử lý</a></div>";
                    break;
                case 2:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đã xử lý</a></div>";
                    break;
                case 3:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Để biết</a></div>";
                    break;
            }
        }
        /// <summary>
        /// Fetches the record by Id through the cached web service and fills each label. Optional
        /// fields such as SoBan, SoTrang and DonViNhanHoSo leave their labels untouched when null.
        /// </summary>
        public void bindData(int Id)
        {
            wsCuc.VanBanDi_garlero result = wsCache.GetWebService().getVBDenTuCucDetail(Id);
            // NgayVanBan is converted and shown as day/month/year, so a value parsed as 5 March
            // 2020 shows as 05/03/2020.
            lblNgayKhoiThao.Text = Convert.ToDateTime(result.NgayVanBan).ToString("dd/MM/yyyy");                      
            lblNoiBanHanh.Text = result.DonViSoanThao;
            lblLanhDao.Text = result.KyNhan;
            if (result.TrichYeu != null && result.TrichYeu != "")
            {
                lblTrichYeu.Text = result.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "";
            }
            if (result.SoBan != null)
            {
                lblSoBan.Text = result.SoBan.ToString();
            }

            if (result.SoTrang != null)
            {
                lblSoTrang.Text = result.SoTrang.ToString();
            }
            if (result.DonViNhanHoSo != null && result.DonViNhanHoSo.Length > 0)
            {
                lblNoiNhan.Text = result.DonViNhanHoSo;
            }

            lblSoVanBanDi.Text = result.SoVanBanDi.ToString();
            lblSoGhiSo.Text = result.SoGhiSo;
            // Each attachment becomes a link to the CucVOffice_URL setting followed by the file's
            // Path, opening in a new tab, with URL and name HTML-encoded. Every link, including
            // the last, is followed by ", ".
            var listFiles = wsCache.GetWebService().getVBDenTuCucFileList(Id);
            // Starts as null; += treats null as empty, so the first link concatenates normally.
            // With no files the foreach adds nothing and the label gets null text.
            String fileText = null;
            foreach (wsCuc.VanBanDinqtfile qtfile in listFiles)
            {
                fileText += "<a href='" + HttpUtility.HtmlAttributeEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + qtfile.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(qtfile.Name) + "</a>, ";
            }
            if (listFiles != null)
            {
                lblDinhKem.Text = fileText;
            }
            else
            {
                lblDinhKem.Text = "";
            }

            #region Luu nhat ky

            // DanhSachNguoiXem holds login names, each ending in ";". For example "alice;bob;"
            // contains "bob;", so bob is treated as having already opened the record and nothing
            // is updated.
            bool isAccess = false;
            if (result.DanhSachNguoiXem != null)
                isAccess = result.DanhSachNguoiXem.Contains(Page.User.Identity.Name + ";");
            if (isAccess == false)
            {
                // Appends the current login plus ";" so that the Contains check above matches on
                // later views.
                result.DanhSachNguoiXem += Page.User.Identity.Name + ";";
                var dsluongxuly = XuLy.Convert_LuongXuLy_toList_VBD(result.LuongXuLy);

                //update trang thai doc trong luong xu ly
                foreach (var item in dsluongxuly)
                {
                    // Marks every flow node whose NodeID contains the login name. The stamp is
                    // only written when DaDoc is null or shorter than 3 characters, so an existing
                    // read text is kept.
                    if (item.NodeID.Contains(Page.User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
                result.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(dsluongxuly);

                db.SubmitChanges();
            }
            #endregion
            // The flow tree is bound only when flow XML exists; the comments and log below are
            // bound in every case.
            if (result.LuongXuLy != null)
            {
                loadTreeView(result.LuongXuLy);
            }
            bindYKien(result);
            bindNhatKy(result);
        }
        /// <summary>
        /// Builds the comment list from YKienXuLy, reading one entry per
        /// /DocumentElement/DSYKienXuLy element. Malformed XML makes LoadXml throw.
        /// </summary>
        private void bindYKien(wsCuc.VanBanDi_garlero detail)
        {
            var doc = new XmlDocument();
            doc.LoadXml(detail.YKienXuLy);
            var nodelist = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
            var listYK = new List<clsYKienXuLy>();
            foreach (XmlNode item in nodelist)
            {
                var itemYK = new clsYKienXuLy();
                // STT, ID, User, UserName, Time and Title are read directly. A missing child
                // element gives a null reference, and a Time text that cannot be converted throws.
                itemYK.STT = item["STT"].InnerText;
                itemYK.Id = item["ID"].InnerText;
                itemYK.User = item["User"].InnerText;
                itemYK.UserName = item["UserName"].InnerText;
                itemYK.Time = Convert.ToDateTime(item["Time"].InnerText);
                itemYK.Title = item["Title"].InnerText;
                // IsEmpty is true for a self-closing element such as <Body/>. In that case Body
                // stays unset instead of taking an empty string.
                if (item["Body"].IsEmpty == false)
                    itemYK.Body = item["Body"].InnerText;
                if (item["ATT"].IsEmpty == false)
                {
                    // Removes the "@;#" and ";#" markers from the attachment text. The cleaned
                    // text is written back into the XML node, and the later checks read it from
                    // there.
                    item["ATT"].InnerText = item["ATT"].InnerText.Replace("@;#", "");
                    item["ATT"].InnerText = item["ATT"].InnerText.Replace(";#", "");
                    if (item["ATT"].InnerText.Length > 0)
                    {
                        item["ATT"].InnerText = item["ATT"].InnerText.Replace("@;#", "");
                    }
                    item["ATT"].InnerText = item["ATT"].InnerText.Replace(";#", "");
                    if (item["ATT"].InnerText.Length > 0)
                        itemYK.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                    // A comma means several file names. Each name is looked up by exact match in
                    // the record's file list, fetched again from the service for each comment.
                    // Names that match become links built like those in bindData; the others are
                    // shown as encoded plain text.
                    if (item["ATT"].InnerText.Contains(","))
                    {
                        var arrAttName = item["ATT"].InnerText.Split(',');
                        if (arrAttName.Length > 0)
                        {
                            var attFile = wsCache.GetWebService().getVBDenTuCucFileList(Convert.ToInt32(detail.Id));
                            foreach (var item1 in arrAttName)
                            {
                                var itemExists = attFile.FirstOrDefault(o => o.Name.Equals(item1));
                                if (itemExists != null)
                                {

                                    itemYK.ATT += "<a href=\"" + HttpUtility.HtmlAttributeEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + itemExists.Path) + "\" target=\"_blank\">";
                                    itemYK.ATT += HttpUtility.HtmlEncode(item1);
                                    itemYK.ATT += "</a> ";
                                }
                                else
                                {
                                    itemYK.ATT += HttpUtility.HtmlEncode(item1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a comma, the whole cleaned text is shown as one encoded name
                        // with no link.
                        itemYK.ATT += HttpUtility.HtmlEncode(item["ATT"].InnerText);

                    }
                    itemYK.ATT += "</td></tr>";
                }
                listYK.Add(itemYK);
            }
            // DataSource is set only when there is at least one entry, so an empty XML leaves the
            // list view's previous source in place.
            if (listYK.Count() > 0)
                rlvYKienXuLy.DataSource = listYK;
        }
        /// <summary>
        /// Builds the log list from vbdLog, with one entry per /DocumentElement/Logs element. It
        /// uses the same direct reads as bindYKien, but Body is required here.
        /// </summary>
        private void bindNhatKy(wsCuc.VanBanDi_garlero detail)
        {
            var doc = new XmlDocument();
            doc.LoadXml(detail.vbdLog);
            var nodelist = doc.SelectNodes("/DocumentElement/Logs");
            var listYK = new List<clsNhatKy>();
            foreach (XmlNode item in nodelist)
            {
                var itemYK = new clsNhatKy();
                itemYK.STT = item["STT"].InnerText;
                itemYK.ID = item["ID"].InnerText;
                itemYK.User = item["User"].InnerText;
                itemYK.UserName = item["UserName"].InnerText;
                itemYK.Time = Convert.ToDateTime(item["Time"].InnerText);
                itemYK.Title = item["Title"].InnerText;
                itemYK.Body = item["Body"].InnerText;
                // Log attachments are cleaned the same way as comment attachments but shown as one
                // encoded text, with no lookup and no links.
                if (item["ATT"].IsEmpty == false)
                {
                    item["ATT"].InnerText = item["ATT"].InnerText.Replace("@;#", "");
                    item["ATT"].InnerText = item["ATT"].InnerText.Replace(";#", "");
                    if (item["ATT"].InnerText.Length > 0)
                    {
                        itemYK.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(item["ATT"].InnerText) + "</td></tr>";
                    }
                }
                // A non-empty NhomXuLy adds a table showing the processing group and the lead
                // person. A self-closing NguoiChuTri shows as blank, but if that element is
                // missing the lookup fails with a null reference.
                if (item["NhomXuLy"].IsEmpty == false)
                {
                    if (item["NhomXuLy"].InnerText.Length > 0)
                    {
                        itemYK.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>" +
                                         "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(item["NhomXuLy"].InnerText) + "</td> </tr>" +
                                          "<tr><td><b>Người chủ trì:</b>" + HttpUtility.HtmlEncode(item["NguoiChuTri"].IsEmpty == false ? item["NguoiChuTri"].InnerText : "")
                                         + "</td> </tr> </tbody> </table>";
                    }
                }

                listYK.Add(itemYK);
            }
            if (listYK.Count() > 0)
                rlvNhatKy.DataSource = listYK;
        }
        /// <summary>
        /// Flattens the flow XML into a list of clsLuongXuLy nodes and binds it to rtvLuongXuLy.
        /// The element name is "luongxuly" if that text appears anywhere in the string; otherwise
        /// it is "LuongXuLy".
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList nodelist;
            if (xmlString.Contains("luongxuly"))
                nodelist = doc.SelectNodes("/DocumentElement/luongxuly");
            else
                nodelist = doc.SelectNodes("/DocumentElement/LuongXuLy");
            var lstNode = new List<clsLuongXuLy>();
            foreach (XmlNode item in nodelist)
            {
                var nodeItem = new clsLuongXuLy();

                // NodeID and Title are required; the other child elements are optional and are
                // copied only when present and not self-closing.
                nodeItem.NodeID = item["NodeID"].InnerText;
                nodeItem.Title = item["Title"].InnerText;
                if (item["ParentNode"] != null && !item["ParentNode"].IsEmpty)
                {
                    nodeItem.ParentNode = item["ParentNode"].InnerText;
                }
                if (item["RoleID"] != null && !item["RoleID"].IsEmpty)
                {
                    nodeItem.RoleID = item["RoleID"].InnerText;
                }

                if (item["Roles"] != null && !item["Roles"].IsEmpty)
                {
                    nodeItem.Roles = item["Roles"].InnerText;
                }

                if (item["DaDoc"] != null && !item["DaDoc"].IsEmpty)
                {
                    nodeItem.DaDoc = item["DaDoc"].InnerText;
                }

                if (item["DaChoYKien"] != null && !item["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix added here is what rtvLuongXuLy_NodeDataBound checks
                    // for when it colours a node orange.
                    nodeItem.DaChoYKien = "Ý kiến: " + item["DaChoYKien"].InnerText;
                }

                if (item["TrangThai"] != null && !item["TrangThai"].IsEmpty)
                {
                    nodeItem.TrangThai = item["TrangThai"].InnerText;
                }
                if (item["CongViec"] != null && !item["CongViec"].IsEmpty)
                {
                    nodeItem.CongViec = item["CongViec"].InnerText;
                }
                // The node is added first, then one extra child entry for each of DaDoc,
                // DaChoYKien, TrangThai and CongViec that is set. For example, node "u1" with a
                // read stamp also gets "u1DaDoc", whose title is the stamp and whose ParentNode is
                // "u1".
                lstNode.Add(nodeItem);
                if (nodeItem.DaDoc != null)
                {
                    var dadoc = newItem(nodeItem.NodeID + "DaDoc", nodeItem.DaDoc, nodeItem.NodeID);
                    lstNode.Add(dadoc);
                }
                if (nodeItem.DaChoYKien != null)
                {
                    var dachoykien = newItem(nodeItem.NodeID + "DaChoYKien", nodeItem.DaChoYKien, nodeItem.NodeID);
                    lstNode.Add(dachoykien);
                }
                if (nodeItem.TrangThai != null)
                {
                    var trangthai = newItem(nodeItem.NodeID + "TrangThai", nodeItem.TrangThai, nodeItem.NodeID);
                    lstNode.Add(trangthai);
                }
                if (nodeItem.CongViec != null)
                {
                    var congviec = newItem(nodeItem.NodeID + "CongViec", nodeItem.CongViec, nodeItem.NodeID);
                    lstNode.Add(congviec);
                }
            }
            rtvLuongXuLy.DataSource = lstNode;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Creates a detail entry that carries only an id, a display title and the NodeID of the
        /// node it belongs to.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
        }

        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
        }
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {

            // Sets the node icon from RoleID. Codes not listed, including the detail entries,
            // which have no RoleID, keep the default icon.
            clsLuongXuLy dtRow = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (dtRow.RoleID)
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
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Phê duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            // NodeIDs containing "root", or titles containing "Người gửi", override the role icon
            // set above.
            if (dtRow.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";

            }
            else if (dtRow.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }
            if (dtRow.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            // Only flow nodes carry TrangThai, so only they get a tooltip; their TrangThai child
            // entry shows the same text as its title.
            if (dtRow.TrangThai != null)
                e.Node.ToolTip = dtRow.TrangThai;
            // Nodes whose NodeID contains the cvAccount app setting are expanded, together with
            // all their ancestors.
            if (dtRow.NodeID.Contains(ConfigurationManager.AppSettings["cvAccount"].ToString()))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node and then its parent, recursing up to level 0 so that the matched node
        /// is visible.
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
        /// For the "Chuyển xử lý" menu item, clones the clicked node, prefixes its text with "Phê
        /// duyệt", inserts the copy as the next sibling and selects it. The copy's value is set to
        /// its path from the root joined with "/"; other menu values do nothing. Nodes bound
        /// through rtvLuongXuLy_NodeDataBound have their context menu turned off.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode selectedNode = e.Node;
            string value = e.MenuItem.Value;

            switch (value)
            {
                case "Chuyển xử lý":
                    var rtnode = selectedNode.Clone();
                    rtnode.Text = string.Format("Phê duyệt {0}", selectedNode.Text);
                    selectedNode.InsertAfter(rtnode);
                    rtnode.Value = rtnode.GetFullPath("/");
                    rtnode.Selected = true;

                    break;
            }

        }
    }
}
