/*
 * Shows one incoming document row from VanBanDen_nqts, chosen by Idx. It fills labels from the row
 * and its lookup tables, lists the attachments as links, records that the current user has viewed
 * the document, and picks a status badge from four semicolon-separated account lists. Three XML
 * columns of the same row feed three views: LuongXuLy becomes the rtvLuongXuLy tree, YKienXuLy the
 * rlvYKienXuLy list, and vbdLog the rlvNhatKy list. bindData must run after Page_Load has created
 * db and after Idx is set. It stores Idx in Session under a key built from ViewState["_PageID"],
 * and the tree's NodeDataBound and context-menu handlers read it back from there on later
 * requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using VOfficeProject;
using Telerik.Web.UI;

public partial class VBDen_wcVBDenNhatKy : System.Web.UI.UserControl
{
    private int _Idx;

    /// <summary>
    /// Id of the VanBanDen_nqts row to show. A plain field does not survive a postback, so the
    /// handlers that run on later requests restore it from Session instead of reading this value.
    /// </summary>
    public int Idx
    {
        get { return _Idx; }
        set { _Idx = value; }
    }

    /// <summary>
    /// A new context is created in every Page_Load, so every query here must run after Page_Load.
    /// Entities loaded through it in the same request are the ones that SubmitChanges writes back.
    /// </summary>
    private DataClassesDataContext db;
    /// <summary>
    /// Holds raw, unencoded HTML for the status badge. It is reset to empty on each load and filled
    /// only by showTrangThai, so it stays empty unless bindData reaches that call in the same
    /// request.
    /// </summary>
    public string TrangThaiHTML;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        TrangThaiHTML = "";
        if (!IsPostBack)
        {

            // The random id is made only on the first request and then kept in ViewState, so
            // postbacks of the same page reuse it. It makes the Session key "Idx"+id distinct for
            // each page instance, so two open pages holding different documents keep separate Idx
            // values.
            ViewState["_PageID"] = new Random().Next().ToString();

        }
    }

    /// <summary>
    /// Maps the code chosen in bindData to a badge. -1 means the user is on none of the lists, and
    /// 0 to 3 stand for the four lists in the order bindData checks them. Any other value matches
    /// no case and leaves TrangThaiHTML unchanged. Every badge calls the client function
    /// ShowCapNhatTrangThai and returns false, so the link never navigates.
    /// </summary>
    public void showTrangThai(int TrangThai)
    {
        switch (TrangThai)
        {
            case -1:
                TrangThaiHTML = "<div class=\"form-group clearfix\"> <label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label>" +
                "<a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Không xác định</a></div>";
                break;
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
        }
    }
    public void bindData()
    {
        //Lưu lại trạng thái id văn bản vào session
        Session["Idx" + ViewState["_PageID"]] = Idx;
        // Only the deadline label is cleared up front, because below it is filled only when
        // HanXuLy has a value.
        lblHanXuLy.Text = "";

        var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Idx);
        // With no matching row the method returns here. Session already holds Idx, the badge stays
        // empty, and the tree and lists are not bound.
        if (detail == null) return;
        lblSoVanBanGoc.Text = HttpUtility.HtmlEncode(detail.SoGhiSo);
        lblNgayBanHanh.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
        lblNgayNhan.Text = Convert.ToDateTime(detail.NgayDen).ToString("dd/MM/yyyy");
        lblNoiBanHanh.Text = HttpUtility.HtmlEncode(detail.NoiGui);
        if (detail.HanXuLy.HasValue)
        {
            lblHanXuLy.Text = Convert.ToDateTime(detail.HanXuLy).ToString("dd/MM/yyyy");
        }

        if (detail.SoVanBanDen != null)
        {
            lblSoVanBanDen.Text = detail.SoVanBanDen.ToString();
        }

        // Free-text fields are HTML-encoded because the labels render their Text as markup. Null
        // and empty values both clear the label.
        if (detail.TrichYeu != null && detail.TrichYeu != "")
        {
            lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
        }
        else
        {
            lblTrichYeu.Text = "";
        }
        if (detail.GhiChu != null && detail.GhiChu != "")
        {
            lblGhiChu.Text = HttpUtility.HtmlEncode(detail.GhiChu);
        }
        else
        {
            lblGhiChu.Text = "";
        }
        // Each lookup label is set only when its catalog row exists. Otherwise it keeps whatever
        // text it already had.
        var ps = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (ps != null)
        {
            lblLoaiCongVan.Text = ps.TenLoaiVanBan;
        }
        var mat = db.DM_DoMats.FirstOrDefault(o => o.Id == detail.DoMatId);
        if (mat != null)
        {
            lblMucMat.Text = mat.TenDoMat;
        }
        var khan = db.DM_DoKhans.FirstOrDefault(o => o.Id == detail.DoKhanId);
        if (khan != null)
        {
            lblMucKhan.Text = khan.TenDoKhan;
        }
        if (detail.NguoiKy != null && detail.NguoiKy != "")
        {
            lblNguoiKy.Text = HttpUtility.HtmlEncode(detail.NguoiKy);
        }
        else
        {
            lblNguoiKy.Text = "";
        }
        if (detail.ChucDanhHienThi != null && detail.ChucDanhHienThi != "")
        {
            lblChucDanh.Text = HttpUtility.HtmlEncode(detail.ChucDanhHienThi);
        }
        else
        {
            lblChucDanh.Text = "";
        }

        // Attachments are the VanBanDennqtfiles rows whose VanBanFileId equals this document's Id.
        var dinhKems = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Idx).ToList();
        string html = string.Empty;
        if (dinhKems != null && dinhKems.Count > 0)
        {
            foreach (var item in dinhKems)
            {
                string nameRaw = item.Name ?? "";
                // Names longer than 56 characters are cut to their first 53 plus "...", so every
                // shortened name is exactly 56 characters long. For example, an 80-character name
                // shows characters 1–53 and the ellipsis. The cut happens before encoding, so an
                // entity such as &amp; is never split.
                if (nameRaw.Length > 56)
                    nameRaw = nameRaw.Substring(0, 53) + "...";

                string nameEnc = System.Web.HttpUtility.HtmlEncode(nameRaw);
                // The name is encoded as element text and the Path as an attribute value. Each
                // link is followed by <br/>.
                html += "<a href='" + System.Web.HttpUtility.HtmlAttributeEncode(item.Path) + "' target='_blank'>" + nameEnc + "</a><br/>";
            }
            // Removing the last five characters drops the trailing <br/>. With three files, the
            // markup then ends in "</a>" and no blank line follows the last link.
            if (html.EndsWith("<br/>"))
                html = html.Substring(0, html.Length - 5);
            lblDinhKem.Text = html;
            lblDinhKem.EnableViewState = true;
        }
        else
            lblDinhKem.Text = "";
       
        // DanhSachNguoiXem holds account names, each followed by ';'. A name counts only at the
        // start as "name;" or elsewhere as ";name;", so "ann" is found in "bob;ann;" but not in
        // "joann;".
        bool DaXem = false;
        ////     Kiểm tra văn bản đã được xem chưa?
        if (detail.DanhSachNguoiXem != null)
        {
            if ((detail.DanhSachNguoiXem.StartsWith(Page.User.Identity.Name + ";")) || (detail.DanhSachNguoiXem.Contains(";" + Page.User.Identity.Name + ";")))
            {
                DaXem = true;
            }
            //Thay đổi trạng thái đã đọc
            List<clsLuongXuLy> lst_LuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            foreach (clsLuongXuLy n in lst_LuongXuLy)
            {
                if (n.NodeID.Contains(this.Page.User.Identity.Name))
                {
                    if (n.DaDoc == null || n.DaDoc.Length < 3)
                    {
                        n.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
            }
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lst_LuongXuLy);
            db.SubmitChanges();
        }
        // Appending to a null list gives just "name;", so a document with no viewers starts a
        // fresh list. This save is separate from the one above, so a first view on a non-null list
        // writes twice.
        if (DaXem == false)
        {
            detail.DanhSachNguoiXem = detail.DanhSachNguoiXem + Page.User.Identity.Name + ";";
            db.SubmitChanges();
        }

        // The lists are checked in a fixed order and the first match wins. A user listed in both
        // DanhSachNguoiChuaXuLy and DanhSachNguoiDaXuLy gets 0. Matching uses the same "name;" /
        // ";name;" rule as the viewer list.
        int TrangThai = -1;
        if (detail.DanhSachNguoiChuaXuLy != null && ((detail.DanhSachNguoiChuaXuLy.StartsWith(Page.User.Identity.Name + ";")) || (detail.DanhSachNguoiChuaXuLy.Contains(";" + Page.User.Identity.Name + ";"))))
        {
            TrangThai = 0;
        }
        else if (detail.DanhSachNguoiDangXuLy != null && ((detail.DanhSachNguoiDangXuLy.StartsWith(Page.User.Identity.Name + ";")) || (detail.DanhSachNguoiDangXuLy.Contains(";" + Page.User.Identity.Name + ";"))))
        {
            TrangThai = 1;
        }
        else if (detail.DanhSachNguoiDaXuLy != null && ((detail.DanhSachNguoiDaXuLy.StartsWith(Page.User.Identity.Name + ";")) || (detail.DanhSachNguoiDaXuLy.Contains(";" + Page.User.Identity.Name + ";"))))
        {
            TrangThai = 2;
        }
        else if (detail.DanhSachNguoiKhongXuLy != null && ((detail.DanhSachNguoiKhongXuLy.StartsWith(Page.User.Identity.Name + ";")) || (detail.DanhSachNguoiKhongXuLy.Contains(";" + Page.User.Identity.Name + ";"))))
        {
            TrangThai = 3;
        }

        showTrangThai(TrangThai);
        // Each loader has its own empty catch. Malformed XML in one column leaves only that view
        // unbound, and the other two still load.
        try
        {
            loadTreeView(detail.LuongXuLy);
        }
        catch
        {
        }
        try
        {
            bindYKien();
        }
        catch
        {

        }
        try
        {
            bindNhatKy();
        }
        catch
        {

        }
        // The list views rebind to whatever DataSource bindYKien and bindNhatKy set above. Their
        // NeedDataSource handlers supply nothing, so these assignments are the only source of
        // their data.
        rlvNhatKy.Rebind();

        rlvYKienXuLy.Rebind();

    }
    /// <summary>
    /// Reloads the row by Idx and parses YKienXuLy, turning each /DocumentElement/DSYKienXuLy
    /// element into a clsYKienXuLy. A missing child element makes the indexer return null and
    /// throw, and the per-entry catch then drops only that entry.
    /// </summary>
    private void bindYKien()
    {
        var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Idx);
        if (detail == null || String.IsNullOrEmpty(detail.YKienXuLy)) return;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(detail.YKienXuLy);
        var lstYKien_NODES = doc.SelectNodes("/DocumentElement/DSYKienXuLy");

        List<clsYKienXuLy> lstYKien = new List<clsYKienXuLy>();
        foreach (XmlNode items in lstYKien_NODES)
        {
            try
            {
                clsYKienXuLy item = new clsYKienXuLy();
                item.STT = items["STT"].InnerText;
                item.Id = items["ID"].InnerText;
                item.User = items["User"].InnerText;
                item.UserName = items["UserName"].InnerText;
                item.Time = Convert.ToDateTime(items["Time"].InnerText);
                item.Title = items["Title"].InnerText;
                // IsEmpty is true for a self-closing element such as <Body/>, and in that case
                // Body stays unset.
                if (!items["Body"].IsEmpty) item.Body = items["Body"].InnerText;
                if (!items["ATT"].IsEmpty)
                {
                    // The order of these two steps matters. "a@;#b" becomes "ab", but stripping
                    // ";#" first would leave "a@b". The edits change only the in-memory XML node;
                    // the column is not saved.
                    items["ATT"].InnerText = items["ATT"].InnerText.Replace("@;#", "");
                    items["ATT"].InnerText = items["ATT"].InnerText.Replace(";#", "");
                    if (items["ATT"].InnerText.Length > 0) item.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                    // Comma-separated names are matched exactly and case-sensitively against this
                    // document's attachment names. A match becomes a link to its Path, and
                    // anything else is shown as encoded text. A piece with a leading space, such
                    // as " b.pdf" after "a.pdf, ", matches no attachment.
                    if (items["ATT"].InnerText.Contains(","))
                    {
                        var files = items["ATT"].InnerText.Split(',');
                        if (files.Length > 0)
                        {
                            var vbdfiles = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Idx);
                            foreach (var file in files)
                            {
                                var attr = vbdfiles.FirstOrDefault(o => o.Name.Equals(file));
                                if (attr != null)
                                {
                                    item.ATT += "<a href=\"" + HttpUtility.HtmlAttributeEncode(attr.Path) + "\" target=\"_blank\">";
                                    item.ATT += HttpUtility.HtmlEncode(file);
                                    item.ATT += "</a>";
                                }
                                else
                                {
                                    item.ATT += HttpUtility.HtmlEncode(file);
                                }

                            }
                        }

                    }
                    else
                    {
                        item.ATT += HttpUtility.HtmlEncode(items["ATT"].InnerText);
                    }
                    item.ATT += "</td></tr>";
                }


                lstYKien.Add(item);
            }
            catch
            {
            }
        }
        // DataSource is set only when at least one entry was parsed. Otherwise the list view's
        // DataSource is left as it was.
        if (lstYKien.Count() > 0)
        {
            rlvYKienXuLy.DataSource = lstYKien;
        }
    }
    /// <summary>
    /// Parses vbdLog in the same way as bindYKien, using /DocumentElement/Logs. Here Body is always
    /// read, and ATT is shown as one encoded string without links.
    /// </summary>
    private void bindNhatKy()
    {
        var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Idx);
        if (detail == null || String.IsNullOrEmpty(detail.vbdLog)) return;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(detail.vbdLog);
        var vbdLogs_NODES = doc.SelectNodes("/DocumentElement/Logs");

        List<clsNhatKy> lstNhatKy = new List<clsNhatKy>();
        foreach (XmlNode items in vbdLogs_NODES)
        {
            try
            {
                clsNhatKy item = new clsNhatKy();
                item.STT = items["STT"].InnerText;
                item.ID = items["ID"].InnerText;
                item.User = items["User"].InnerText;
                item.UserName = items["UserName"].InnerText;
                item.Time = Convert.ToDateTime(items["Time"].InnerText);
                item.Title = items["Title"].InnerText;
                item.Body = items["Body"].InnerText;
                if (!items["ATT"].IsEmpty)
                {
                    items["ATT"].InnerText = items["ATT"].InnerText.Replace("@;#", "");
                    items["ATT"].InnerText = items["ATT"].InnerText.Replace(";#", "");
                    if (items["ATT"].InnerText.Length > 0)
                        item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(items["ATT"].InnerText) + "</td></tr>";
                }
                // Every Logs element needs NhomXuLy, ATT and, when NhomXuLy has text, NguoiChuTri
                // children, even if they are empty. A missing one makes the indexer return null,
                // and the entry is dropped by the catch.
                if (!items["NhomXuLy"].IsEmpty && items["NhomXuLy"].InnerText.Length > 0)
                {
                    item.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>"
                        + "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(items["NhomXuLy"].InnerText) + "</td> </tr>"
                        + "<tr><td><b>Người chủ trì:</b>" + ((!items["NguoiChuTri"].IsEmpty) ? HttpUtility.HtmlEncode(items["NguoiChuTri"].InnerText) : "") + "</td> </tr>"
                        + " </tbody> </table>";
                }

                lstNhatKy.Add(item);
            }
            catch
            {
            }
        }
        if (lstNhatKy.Count() > 0)
        {
            rlvNhatKy.DataSource = lstNhatKy;
        }
    }
    /// <summary>
    /// Runs on postback, so Idx is restored from Session first. The approve menu is attached in
    /// NodeDataBound only while TrangThai is 6, so approving moves the document from 6 to 7.
    /// Clearing DanhSachNguoiXem makes every user count as not having viewed it again.
    /// </summary>
    protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
    {
        RadTreeNode clickedNode = e.Node;
        switch (e.MenuItem.Value)
        {
            case "Phê duyệt":
                Idx = (int)Session["Idx" + ViewState["_PageID"]];
                var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Idx);
                detail.TrangThai = 7;
                detail.DanhSachNguoiXem = null;
                List<clsLuongXuLy> lx = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
                // The first flow node whose Title contains "Phê duyệt" is stamped. SubmitChanges
                // exists only inside this branch, so with no such node the redirect follows and
                // nothing is stored.
                var pheduyet = lx.FirstOrDefault(o => o.Title.Contains("Phê duyệt"));
                if (pheduyet != null)
                {
                    // The approval is the approver's, the owner of the "Phê duyệt" node; PheDuyet keeps
                    // his name, as the other pages do.
                    string nguoiPheDuyet = pheduyet.NodeID.Replace(";", "");
                    pheduyet.DaChoYKien = "Đã phê duyệt văn bản đến " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    pheduyet.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lx);
                    //Lưu ý kiến xử lý văn bản
                    List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
                    clsYKienXuLy item = new clsYKienXuLy();
                    // STT is the next sequence number as text, so a list with 4 entries gets "5".
                    item.STT = (lstYKien.Count() + 1).ToString();
                    item.Id = Guid.NewGuid().ToString();
                    // The display name comes from the Users row whose Account equals the
                    // approver's account.
                    item.User = db.Users.FirstOrDefault(o => o.Account == nguoiPheDuyet).Name;
                    item.UserName = nguoiPheDuyet;
                    item.Time = DateTime.Now;
                    item.Title = "Lãnh đạo phê duyệt";
                    item.Body = "Lãnh đạo " + item.User + " đã phê duyệt văn bản";
                    lstYKien.Add(item);
                    detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
                    //Lưu Nhật ký văn bản
                    List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
                    clsNhatKy nk = new clsNhatKy();
                    nk.STT = (lstNhatKy.Count() + 1).ToString();
                    nk.ID = Guid.NewGuid().ToString();
                    nk.User = db.Users.FirstOrDefault(o => o.Account == nguoiPheDuyet).Name;
                    nk.UserName = nguoiPheDuyet;
                    nk.Time = DateTime.Now;
                    nk.Title = "Lãnh đạo phê duyệt";
                    nk.Body = "Lãnh đạo " + item.User + " đã phê duyệt văn bản";
                    lstNhatKy.Add(nk);
                    detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);

                    detail.PheDuyet = item.User;
                    db.SubmitChanges();
                }

                // Runs whether or not a node matched. The single-argument Response.Redirect ends
                // the request, so the break after it is not reached.
                Response.Redirect("~/VBDen/VBChuaPhe.aspx");
                break;
            case "Chuyển xử lý":
                // Changes only the tree in this request and writes nothing to the database. The
                // clicked node is cloned, its text is prefixed, and the clone is inserted as the
                // next sibling and selected. Its Value becomes the node's path in the tree joined
                // with "/".
                var newItem = clickedNode.Clone();
                //Create a starting point for the text to be displayed inside the node
                newItem.Text = string.Format("Phê duyệt {0}", clickedNode.Text);
                //Add the new node appropriately
                clickedNode.InsertAfter(newItem);
                //Set its Value property
                newItem.Value = newItem.GetFullPath("/");
                newItem.Selected = true;
                break;
            // This menu value has no server-side action.
            case "Cho ý kiến":
                break;
        }
    }
    /// <summary>
    /// Flattens LuongXuLy into a list of clsLuongXuLy and binds the tree. Each step's status fields
    /// also become extra entries whose ParentNode is the step's NodeID. An element without NodeID
    /// is skipped.
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        if (xmlString != null && xmlString != "")
        {
            XmlDocument doc1 = new XmlDocument();
            doc1.LoadXml(xmlString);
            var xmlNodes = doc1.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
            var lstLuongXuLy = new List<clsLuongXuLy>();
            var key_da_them = new HashSet<string>();   
            foreach (XmlNode item in xmlNodes)
            {
                try
                {
                    if (item == null || item["NodeID"] == null) continue;

                    clsLuongXuLy cc = new clsLuongXuLy();

                    cc.NodeID = item["NodeID"].InnerText;
                    // Title must be present. A missing Title element throws, and the catch drops
                    // the whole step.
                    if (!item["Title"].IsEmpty)
                        cc.Title = item["Title"].InnerText;
                    if (item["ParentNode"] != null && !item["ParentNode"].IsEmpty)
                        cc.ParentNode = item["ParentNode"].InnerText;
                    if (item["RoleID"] != null && !item["RoleID"].IsEmpty)
                        cc.RoleID = item["RoleID"].InnerText;
                    // Null parts join as empty text, for example "ann||;ct;". A repeated step is
                    // skipped before its other fields are read, so only its first occurrence is
                    // kept.
                    var dupKey = cc.NodeID + "|" + cc.ParentNode + "|" + cc.RoleID;
                    if (!key_da_them.Add(dupKey)) continue; 
                    if (item["Roles"] != null && !item["Roles"].IsEmpty) //Quyền phê duyệt
                        cc.Roles = item["Roles"].InnerText;
                    if (item["DaDoc"] != null && !item["DaDoc"].IsEmpty) //Đã đọc
                        cc.DaDoc = item["DaDoc"].InnerText;
                    if (item["DaChoYKien"] != null && !item["DaChoYKien"].IsEmpty) //Ykiến
                        cc.DaChoYKien = "Ý kiến:" + item["DaChoYKien"].InnerText;
                    if (item["TrangThai"] != null && !item["TrangThai"].IsEmpty) //Trạng Thái
                        cc.TrangThai = item["TrangThai"].InnerText;
                    if (item["CongViec"] != null && !item["CongViec"].IsEmpty) //Cong viec
                        cc.CongViec = item["CongViec"].InnerText;

                    lstLuongXuLy.Add(cc);
                    if (cc.DaDoc != null)
                    {
                        // A child's NodeID is the step's NodeID plus a suffix, so ";ann;" gives
                        // ";ann;DaDoc". Because that id still contains the account name,
                        // NodeDataBound's account checks also match these children.
                        var cc1 = newItem(cc.NodeID + "DaDoc", cc.DaDoc, cc.NodeID);
                        lstLuongXuLy.Add(cc1);
                    }
                    if (cc.DaChoYKien != null)
                    {
                        var cc1 = newItem(cc.NodeID + "DaChoYKien", cc.DaChoYKien, cc.NodeID);
                        lstLuongXuLy.Add(cc1);
                    }
                    if (cc.TrangThai != null)
                    {
                        var cc1 = newItem(cc.NodeID + "TrangThai", cc.TrangThai, cc.NodeID);
                        lstLuongXuLy.Add(cc1);
                    }
                    if (cc.CongViec != null)
                    {
                        var cc1 = newItem(cc.NodeID + "CongViec", cc.CongViec, cc.NodeID);
                        lstLuongXuLy.Add(cc1);
                    }
                }
                catch
                {
                }

            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
        }
        else
        {
            // Empty or null XML binds an empty list, so the tree shows no nodes.
            rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
        }
        rtvLuongXuLy.DataBind();
    }

    /// <summary>
    /// Builds a child entry that carries only NodeID, Title and ParentNode; its other fields stay
    /// null, including RoleID, so no role icon applies.
    /// </summary>
    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        var lxl = new clsLuongXuLy();
        lxl.NodeID = NodeID;
        lxl.Title = Title;
        lxl.ParentNode = ParentNode;
        return lxl;
    }

    /// <summary>
    /// Both handlers are empty, so the lists get data only from bindYKien and bindNhatKy in the
    /// same request.
    /// </summary>
    protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
    }

    protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {

    }

    /// <summary>
    /// Runs for every node during loadTreeView's DataBind. It restores Idx from Session and reloads
    /// the row to read TrangThai.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        Idx = (int)Session["Idx" + ViewState["_PageID"]];

        var detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Idx);
        var item = (clsLuongXuLy)e.Node.DataItem;
        // A sender node owned by the current user gets the opinion menu. A "Phê duyệt" node gets
        // the approve menu only while TrangThai is 6. Every other node has its context menu
        // disabled.
        if ((item.Title.Contains("Người gửi")) && (item.NodeID.Contains(this.Page.User.Identity.Name)))
        {
            e.Node.ContextMenuID = "YKienContextMenu";
        }
        else
        {
            if ((item.Title.Contains("Phê duyệt")) && (detail != null) && (detail.TrangThai == 6))
            {
                e.Node.ContextMenuID = "PheDuyetContextMenu";
            }
            else
            {
                e.Node.EnableContextMenu = false;
            }
        }
        // Roles match either a short code or a long form wrapped in semicolons, and "ct" also
        // matches bare. Any other RoleID keeps the default icon.
        switch (item.RoleID)
        {
            case ";db;":
            case ";Để biết;":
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
            case ";ct;":
            case "ct":
                e.Node.ImageUrl = "/images/Tree/chutri.png";
                break;
            case ";cd;":
            case ";Chỉ đạo;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
            case ";Giao việc;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
            case ";pd;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
        }
        // Checked after the switch, so any NodeID containing "root" always shows the root icon.
        if (item.NodeID.Contains("root")) e.Node.ImageUrl = "/images/Tree/allCategories.gif";

        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
            e.Node.ToolTip = item.Title;
        }
        //Tự mở rộng node theo yêu cầu

        if (item.ParentNode != null && item.ParentNode.Contains(this.Page.User.Identity.Name))
            e.Node.Expanded = true;
        // Matching is by substring, so the account "an" also matches ";ann;". Nodes owned by the
        // user are opened together with all of their ancestors.
        if (item.NodeID.Contains(this.Page.User.Identity.Name))
            expandNodeByUser(e.Node);
    }
    /// <summary>
    /// Expands the node, then recurses to its parent until reaching level 0. A node at level 3
    /// therefore expands four nodes: itself, its parent, its grandparent and the root.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0 ) expandNodeByUser(rtn.ParentNode);
    }
}
