/*
 * Shows one outgoing document record chosen by Idx. Labels get its fields and attachment links,
 * the current user is recorded as a viewer, and the XML columns for the processing flow, opinions
 * and log are parsed into a tree view and two list views. A host sets Idx and calls bindData after
 * Page_Load has created the data context. bindData then calls loadTreeView, bindYKien and
 * bindNhatKy, and each of them reads the same row again by Idx. Tree nodes are styled as they
 * bind, and nodes tied to the current user are expanded up to the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Telerik.Web.UI;
using System.Xml;
using System.Web.Security;
using System.Security.Principal;
using System.Security.Cryptography;
using System.IO;
using VOfficeProject;
public partial class VBDi_wsVBDiDetail : System.Web.UI.UserControl
{
    /// <summary>
    /// Id of the record to show; bindData reads it and also stores it in session under a key unique
    /// to this page instance.
    /// </summary>
    private int _Idx;
    /// <summary>
    /// Created fresh in each Page_Load, so bindData must run after Page_Load. Entities loaded
    /// through it are tracked, so SubmitChanges in bindData persists edits made to detail.
    /// </summary>
    private DataClassesDataContext db;
    /// <summary>
    /// Markup for the status row; reset to empty on each load and set only by showTrangThai.
    /// </summary>
    public string TrangThaiHTML;
    public int Idx { get { return _Idx; } set { _Idx = value; } }
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        TrangThaiHTML = "";
        if (!IsPostBack)
        {
            // A random number chosen on first load and kept in ViewState across postbacks gives
            // each page instance its own session key, so two tabs showing different records do not
            // overwrite each other's Idx entry.
            ViewState["_PageID"] = new Random().Next().ToString();
        }

    }
    public void showTrangThai(int TrangThai)
    {
        // Values 0 to 3 each select a status label. Any other value leaves TrangThaiHTML empty, as
        // Page_Load set it. Each block carries a link that calls the client function
        // ShowCapNhatTrangThai.
        switch (TrangThai)
        {
            case 0:
                TrangThaiHTML = @"<div class=""form-group clearfix""> <label class=""control-label col-md-3 col-sm-3 col-xs-3"">Trạng thái xử lý</label><a onclick=""ShowCapNhatTrangThai();return false"" class=""btn btn-info btn-xs""><i class=""glyphicon glyphicon-warning-sign""></i>&nbsp;Chưa xử lý</a></div>";
                break;
            case 1:
                TrangThaiHTML = @"<div class=""form-group clearfix""><label class=""control-label col-md-3 col-sm-3 col-xs-3"">Trạng thái xử lý</label><a onclick=""ShowCapNhatTrangThai();return false"" class=""btn btn-info btn-xs""><i class=""glyphicon glyphicon-warning-sign""></i>&nbsp;Đã giao xử lý</a></div>";
                break;
            case 2:
                TrangThaiHTML = @"<div class=""form-group clearfix""><label class=""control-label col-md-3 col-sm-3 col-xs-3"">Trạng thái xử lý</label><a onclick=""ShowCapNhatTrangThai();return false"" class=""btn btn-info btn-xs""><i class=""glyphicon glyphicon-warning-sign""></i>&nbsp;Đã xử lý</a></div>";
                break;
            case 3:
                TrangThaiHTML = @"<div class=""form-group clearfix""><label class=""control-label col-md-3 col-sm-3 col-xs-3"">Trạng thái xử lý</label><a onclick=""ShowCapNhatTrangThai();return false"" class=""btn btn-info btn-xs""><i class=""glyphicon glyphicon-warning-sign""></i>&nbsp;Để biết</a></div>";
                break;
            default: break;
        }

    }
    public void bindData()
    {
        // The key is "Idx" plus the page id; with a _PageID of 12345 the key is Idx12345.
        Session["Idx" + ViewState["_PageID"]] = Idx;

        // Idx must match an existing row, because detail is used below without a null check.
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Idx);
        // If NgayVanBan is null, Convert.ToDateTime returns DateTime.MinValue, which shows as
        // 01/01/0001.
        lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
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

        // When no type row matches, the label keeps whatever text it already had.
        DM_LoaiVanBan loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (loaivb != null)
        {
            lblLoaiVanBan.Text = loaivb.TenLoaiVanBan;
        }
        if (detail.SoBan != null)
            lblSoBan.Text = detail.SoBan.ToString();
        if (detail.SoTrang != null)
            lblSoTrang.Text = detail.SoTrang.ToString();
        if (detail.DonViNhanHoSo != null && detail.DonViNhanHoSo.Length > 0)
        {
            lblNoiNhan.Text = detail.DonViNhanHoSo;
        }

        lblSoVanBanDi.Text = detail.SoVanBanDi;
        lblSoGhiSo.Text = detail.SoGhiSo;
        // Attachments are the rows whose VanBanFileId equals this record's Id.
        List<VanBanDinqtfile> docs = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Idx).ToList();
        if (docs != null && docs.Count > 0)
        {
            string lstFile = string.Empty;
            foreach (var doc in docs)
            {
                string fileName = doc.Name ?? string.Empty;
                if (fileName.Length > 56) // safe length
                {
                    // A name longer than 56 characters is cut to 53 plus three dots, so 56 are
                    // shown; a 60-character name shows its first 53 characters followed by "...".
                    fileName = fileName.Substring(0, 53) + "...";
                }

                // Path and name are HTML-encoded before going into the href and the link text, and
                // each link is followed by a line break.
                lstFile += "<a href='" + HttpUtility.HtmlEncode(doc.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(fileName) + "</a>" + "<br/>";

            }
            // Drops the 5-character trailing break so the list does not end with an empty line.
            if (lstFile.EndsWith("<br/>")) lstFile = lstFile.Substring(0, lstFile.Length - 5);
            lblDinhKem.Text = lstFile;
        }
        else
        {
            lblDinhKem.Text = string.Empty;
        }

        // DanhSachNguoiXem is a list of user names, each ending in a semicolon, such as "a;b;". A
        // user counts as having seen the record if their name is the first entry or sits between
        // two semicolons. This keeps a name from matching when it is only the tail of another
        // name.
        bool CheckedXemVB = false;
        if (detail.DanhSachNguoiXem != null)
        {
            CheckedXemVB = detail.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") ||
                detail.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
        }
        // On this user's first view, their name is appended, their flow nodes are stamped as read,
        // and both changes are saved in one SubmitChanges call.
        if (!CheckedXemVB)
        {
            detail.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
            List<clsLuongXuLy> listLuong = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
            foreach (clsLuongXuLy item in listLuong)
            {
                // Exact match, so only nodes whose NodeID is the user name get stamped.
                if (item.NodeID == this.Page.User.Identity.Name)
                {
                    // A DaDoc shorter than 3 characters counts as unset, so an existing read stamp
                    // is never overwritten.
                    if (item.DaDoc == null || item.DaDoc.Length < 3)
                    {
                        item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }

                }
            }

            // The flow list is written back to XML, so the read stamp lands in the same column
            // that loadTreeView reads next.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(listLuong);
            db.SubmitChanges();
        }

        // Runs after the save, so the tree already shows the new read stamp.
        if (detail.LuongXuLy != null) loadTreeView(detail.LuongXuLy);
        bindYKien();
        bindNhatKy();
    }
    /// <summary>
    /// Parses the YKienXuLy XML column into clsYKienXuLy items. Each DSYKienXuLy element must have
    /// STT, ID, User, UserName, Time, Title, Body and ATT children, since they are indexed without
    /// null checks.
    /// </summary>
    private void bindYKien()
    {
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Idx);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(detail.YKienXuLy); // string XML
        XmlNodeList nodeList = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
        List<clsYKienXuLy> list = new List<clsYKienXuLy>();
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
                // Removing "@;#" before ";#" leaves no stray "@": "a@;#b" becomes "ab", while the
                // reverse order would give "a@b".
                node["ATT"].InnerText = node["ATT"].InnerText.Replace(@"@;#", "");
                node["ATT"].InnerText = node["ATT"].InnerText.Replace(@";#", "");
                if (node["ATT"].InnerText.Length > 0)
                {
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(@"@;#", "");
                }
                node["ATT"].InnerText = node["ATT"].InnerText.Replace(@";#", "");
                if (node["ATT"].InnerText.Length > 0)
                {
                    item.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                }
                // Comma-separated names are each looked up by exact name among this record's
                // attachments. A match becomes a link to its Path, and the others stay as encoded
                // text. A single name with no comma is shown as text without a lookup.
                if (node["ATT"].InnerText.Contains(","))
                {
                    string[] ar = node["ATT"].InnerText.Split(',');
                    if (ar.Length > 0)
                    {
                        // The query is deferred, so each FirstOrDefault below runs its own
                        // database query.
                        var dinhkem = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Idx);
                        foreach (var att in ar)
                        {
                            VanBanDinqtfile file = dinhkem.FirstOrDefault(o => o.Name.Equals(att));
                            if (file != null)
                            {
                                item.ATT += "<a href=\"" + HttpUtility.HtmlEncode(file.Path) + "\" target=\"_blank\">";
                                item.ATT += HttpUtility.HtmlEncode(att);
                                item.ATT += "</a>";
                            }
                            else
                            {
                                item.ATT += HttpUtility.HtmlEncode(att);
                            }
                        }
                    }
                }
                else
                {
                    item.ATT += HttpUtility.HtmlEncode(node["ATT"].InnerText);
                }
                item.ATT += "</td></tr>";
            }
            list.Add(item);
        }
        // The list view's data source is replaced only when at least one opinion was parsed.
        if (list.Count() > 0)
        {
            rlvYKienXuLy.DataSource = list;
        }
    }
    /// <summary>
    /// Follows the same pattern as bindYKien, over the Logs elements of the vbdLog column. Here
    /// Body is read without a check, and attachment names are shown as encoded text with no links.
    /// </summary>
    private void bindNhatKy()
    {
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Idx);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(detail.vbdLog); // string XML
        XmlNodeList nodeList = doc.SelectNodes("/DocumentElement/Logs");
        List<clsNhatKy> list = new List<clsNhatKy>();
        foreach (XmlNode node in nodeList)
        {
            clsNhatKy log = new clsNhatKy();
            log.STT = node["STT"].InnerText;
            log.ID = node["ID"].InnerText;
            log.User = node["User"].InnerText;
            log.UserName = node["UserName"].InnerText;
            log.Time = Convert.ToDateTime(node["Time"].InnerText);
            log.Title = node["Title"].InnerText;
            log.Body = node["Body"].InnerText;
            if (!node["ATT"].IsEmpty)
            {
                node["ATT"].InnerText = node["ATT"].InnerText.Replace(@"@;#", "");
                node["ATT"].InnerText = node["ATT"].InnerText.Replace(@";#", "");
                if (node["ATT"].InnerText.Length > 0)
                {
                    log.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                }
            }
            // A non-empty NhomXuLy adds a group table, and NguoiChuTri is then read as well, so it
            // must exist as a child whenever NhomXuLy is set.
            if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
            {
                log.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";
            }
            list.Add(log);
        }
        if (list.Count() > 0)
        {
            rlvNhatKy.DataSource = list;
        }
    }
    //this function use for xmlstring have tree item = parent
    private void loadTreeView(String xmlString)
    {

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlString);
        XmlNodeList nodeList;
        // The element name follows case: any lowercase "luongxuly" in the text selects the
        // lowercase path, and otherwise the capitalised one is used.
        if (xmlString.Contains("luongxuly"))
        {
            nodeList = doc.SelectNodes("/DocumentElement/luongxuly");
        }
        else
        {
            nodeList = doc.SelectNodes("/DocumentElement/LuongXuLy");
        }
        List<clsLuongXuLy> list = new List<clsLuongXuLy>();
        // The key NodeID|ParentNode|RoleID drops repeated nodes. Two entries "u1|root|;ph;" keep
        // only the first, while the same NodeID under another parent or role is kept.
        HashSet<string> uniqueItems = new HashSet<string>();
        foreach (XmlNode node in nodeList)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = node["NodeID"].InnerText;
            item.Title = node["Title"].InnerText;
            if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
            {
                item.ParentNode = node["ParentNode"].InnerText;
            }
            if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
            {
                item.RoleID = node["RoleID"].InnerText;
            }
            string hasValue = item.NodeID + "|" + item.ParentNode + "|" + item.RoleID;
            bool xcheck = uniqueItems.Add(hasValue);
            if (xcheck)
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
                // Each set detail field (read stamp, opinion, status, task) becomes its own child
                // under the main node. Its NodeID is the parent's id with the field name appended,
                // such as u1DaDoc under u1.
                list.Add(item);
                if (item.DaDoc != null)
                {
                    clsLuongXuLy itemDaDoc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    list.Add(itemDaDoc);
                }
                if (item.DaChoYKien != null)
                {
                    clsLuongXuLy itemDaChoYKien = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    list.Add(itemDaChoYKien);
                }
                if (item.TrangThai != null)
                {
                    clsLuongXuLy itemTrangThai = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    list.Add(itemTrangThai);
                }
                if (item.CongViec != null)
                {
                    clsLuongXuLy itemCongViec = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    list.Add(itemCongViec);
                }

            }
        }

        rtvLuongXuLy.DataSource = list;
        // Binding raises rtvLuongXuLy_NodeDataBound once for each list item.
        rtvLuongXuLy.DataBind();
    }
    /// <summary>
    /// Builds a leaf node with only id, title and parent, so its RoleID is null and the role switch
    /// in NodeDataBound falls to default.
    /// </summary>
    private clsLuongXuLy newItem(String NodeID, String Title, String ParentNode)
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
        clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
        // Context menus are turned off for every bound node.
        e.Node.EnableContextMenu = false;
        // RoleID picks the icon; an unknown or null role leaves the default image.
        switch (item.RoleID)
        {
            case ";db;"://chu tri
                {
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                }
            case ";ph;"://phoi hop
                {
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                }
            case ";Kiểm tra;":
            case ";xlc;"://xu ly chinh
                {
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                }
            case "ct":
            case ";ct;":
                {
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                }
            case ";Ký duyệt;":
            case ";cd;":
                {
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                }
            case ";Phê duyệt;":
            case ";Giao việc;":
                {
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                }
            default:
                break;

        }
        // Checked after the role switch, so a root id or a sender title overrides the role icon.
        if (item.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }
        else if (item.Title.Contains("Người gửi"))
        {
            e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
        }
        // Opinion children were given the "Ý kiến: " prefix in loadTreeView; here they get the
        // orange class and their full text as a tooltip.
        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
            e.Node.ToolTip = item.Title;

        }
        // Uses Contains rather than equality, so the user's detail children, such as u1DaDoc, also
        // open their branch.
        if (item.NodeID.Contains(this.Page.User.Identity.Name))
        {
            expandNodeByUser(e.Node);

        }
    }

    /// <summary>
    /// Walks up through ParentNode, setting Expanded until Level 0, so the node and all its
    /// ancestors open.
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
        RadTreeNode currentNode = e.Node;

        string commandName = e.MenuItem.Value;
        // "Chuyển xử lý" inserts a selected copy of the node directly after it, titled with a "Phê
        // duyệt" prefix, with its Value set to its slash-joined path. Every other value does
        // nothing.
        switch (commandName)
        {
            case "Chuyển xử lý":
                RadTreeNode newNode = currentNode.Clone();
                newNode.Text = String.Format("Phê duyệt {0}", currentNode.Text);
                currentNode.InsertAfter(newNode);
                newNode.Value = newNode.GetFullPath("/");
                newNode.Selected = true;
                break;
            case "Cho ý kiến":
                break;
            default:
                break;
        }
    }
}
