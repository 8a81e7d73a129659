/*
 * Lists the outgoing documents that the signed-in user may see and shows the selected one's
 * details, processing-flow tree, log and opinions. Users can also star documents, mark all of them
 * complete in bulk, or delete them. Page_Load turns the user's groups into role codes and stores
 * them in Session under a random key kept in ViewState; the grid query and the bulk-completion
 * handler both read that list back. Selecting a row calls bindSelected, which marks the document
 * as read, rebinds the log and opinion lists (each reloads the row by the selected key) and builds
 * the tree through loadTreeView. Per-user lists are semicolon-terminated login strings such as
 * "a;b;", matched with StartsWith(user + ";") or Contains(";" + user + ";").
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Telerik.Web.UI;
using System.Xml;
using VOfficeProject;
using System.Security;
using VOfficeProject.Old_App_Code;

public partial class VBDi_VBDaPhatHanh : System.Web.UI.Page
{
    /// <summary>
    /// One data context per request, created in Page_Load; every handler reads through it, and each
    /// SubmitChanges writes the changes to the rows it has loaded.
    /// </summary>
    DataClassesDataContext db;
    public static string folderPath = "VanBanDinqtfile";
    /// <summary>
    /// Starts as the application root plus Uploads\VanBanDinqtfile\; Page_Load then adds the year
    /// and the month, giving &lt;root&gt;\Uploads\VanBanDinqtfile\&lt;year&gt;\&lt;month&gt;\.
    /// </summary>
    public string des = @HttpContext.Current.Server.MapPath("~") + "\\" + "Uploads" + "\\" + folderPath + "\\";
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // Only the year folder is created here; the month segment added below is not created by
        // this method.
        des += System.DateTime.Now.Year;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        des = des + "\\" + System.DateTime.Now.Month + "\\";
        clsSession cs = new clsSession();
        List<Group> list = cs.getGroupsByUserName(Page.User.Identity.Name);
        List<string> Quyen = new List<string>();
        foreach (Group item in list)
        {
            // Group names must match exactly, and unknown groups add nothing. Several names share
            // a code, so a code can appear twice; that does no harm because every check below only
            // tests Count() > 0.
            switch (item.Name)
            {
                case ("Chuyên viên"):
                    Quyen.Add("chuyenvien");
                    break;
                case ("Đơn vị trực thuộc"):
                    Quyen.Add("donvi");
                    break;
                case ("Chỉnh sửa luồng xử lý"):
                    Quyen.Add("chinhsuaLXL");
                    break;
                case ("Văn thư"):
                    Quyen.Add("vanthu");
                    break;
                case ("Tổng hợp"):
                    Quyen.Add("tonghop");
                    break;
                case ("Phó trưởng phòng"):
                case ("LDP"):
                case ("TB"):
                    Quyen.Add("truongphong");
                    break;
                case ("PCVP"):
                case ("CVP"):
                    Quyen.Add("chanhvanphong");
                    break;
                case ("Lãnh đạo"):
                    Quyen.Add("lanhdao");
                    break;
            }
        }
        // These rules only switch links on and never hide them, so a user with no matching role
        // keeps the links' declared visibility.
        if (Quyen.Where(o => o == "chanhvanphong" || o == "tonghop").Count() > 0)
        {
            hlThemMoi.Visible = true;
            hlCapNhat.Visible = true;
        }
        //Cấp quyền Thêm mới văn bản
        if (Quyen.Where(o => o == "vanthu").Count() > 0)
        {
            hlThemMoi.Visible = true;
            hlCapNhat.Visible = true;
            hlXoa.Visible = true;
        }
        //Cập nhật văn bản
        if (Quyen.Where(o => o == "chinhsuaLXL").Count() > 0)
        {
            hlCapNhat.Visible = true;
        }
        hlChuyenXuLy.Visible = true;
        if (!IsPostBack)
        {
            // The id is created once per page instance and survives postbacks in ViewState, so two
            // open copies of the page in one session keep separate role entries.
            ViewState["_PageID"] = new Random().Next().ToString();
        }
        // Rewritten on every load, so the stored role list follows the user's current groups.
        Session["Quyen" + ViewState["_PageID"]] = Quyen;
    }
    //Load luồng xử lý văn bản
    private void loadTreeView(string xmlString)
    {
        // Parses the flow XML into a flat list for the tree control. An item's ParentNode holds
        // its parent's NodeID, and each non-empty status field becomes an extra child leaf under
        // its node.
        XmlDocument xd = new XmlDocument();
        xd.LoadXml(xmlString);
        XmlNodeList nodes;
        // Contains is case-sensitive: XML whose element is named <luongxuly> takes the first path,
        // and XML with only <LuongXuLy> takes the second.
        if (xmlString.Contains("luongxuly"))
            nodes = xd.SelectNodes("/DocumentElement/luongxuly");
        else
            nodes = xd.SelectNodes("/DocumentElement/LuongXuLy");

        List<clsLuongXuLy> lstItem = new List<clsLuongXuLy>();
        foreach (XmlNode node in nodes)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            // NodeID and Title are required; if either element is missing, the indexer returns
            // null and reading InnerText throws.
            item.NodeID = node["NodeID"].InnerText;
            item.Title = node["Title"].InnerText;
            // A missing or self-closing optional element leaves its property null, so no child
            // leaf is added for it.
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
                // colours a node orange.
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
            lstItem.Add(item);
            // Child ids are the parent id plus a suffix, so node "abc" gets leaves "abcDaDoc",
            // "abcDaChoYKien", "abcTrangThai" and "abcCongViec", added in that order.
            if (item.DaDoc != null)
            {
                clsLuongXuLy daDoc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                lstItem.Add(daDoc);
            }

            if (item.DaChoYKien != null)
            {
                clsLuongXuLy yKien = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                lstItem.Add(yKien);
            }

            if (item.TrangThai != null)
            {
                clsLuongXuLy tt = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                lstItem.Add(tt);
            }

            if (item.CongViec != null)
            {
                clsLuongXuLy cv = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                lstItem.Add(cv);
            }
        }
        rtvLuongXuLy.DataSource = lstItem;
        rtvLuongXuLy.DataBind();
    }
    //Class tham số khi load Treeview
    clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy item = new clsLuongXuLy
        {
            NodeID = NodeID,
            Title = Title,
            ParentNode = ParentNode,
        };
        return item;
    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Builds a deferred query. It runs only when the grid binds, and the grid applies paging and
    /// sorting on top of it.
    /// </summary>
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        // An empty search box leaves searchS null, which turns off the whole text-search clause
        // below.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // If the session entry has expired, Quyen is null and viewALl is false, so the user sees
        // only documents they created or appear in.
        List<string> Quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
        bool viewALl = (Quyen != null && Quyen.Where(o => o == "vanthu").Count() > 0);
        string u = User.Identity.Name;
        // Example: for user "b" and DanhSachNguoiDangXuLy "a;b;", StartsWith("b;") is false but
        // Contains(";b;") matches. The StartsWith test covers the first entry, which has no
        // leading semicolon. Documents whose TrangThai is 5, 3, 9, 8 or 99 are left out. Newest
        // NgayChuyen comes first.
        var ut = from vbd in db.VanBanDi_nqts
                 join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                 where vbd.TrangThaiHienThi == 1 && (vbd.IsDang == null || !vbd.IsDang.Value)
                     && (viewALl || vbd.NguoiTao == u
                         || vbd.DanhSachNguoiChuaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + u + ";")
                         || vbd.DanhSachNguoiDangXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + u + ";")
                         || vbd.DanhSachNguoiDaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + u + ";")
                         || vbd.DanhSachNguoiKhongXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + u + ";"))
                     && !(vbd.TrangThai == 5 || vbd.TrangThai == 3 || vbd.TrangThai == 9 || vbd.TrangThai == 8 || vbd.TrangThai == 99)
                     && (searchS == null || vbd.SoVanBanDi.Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS)
                         || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS))
                 orderby vbd.NgayChuyen descending
                 select new { vbd.Id, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDi, vbd.SoGhiSo, vbd.DonViSoanThao, vbd.NgayChuyen, vbd.TrichYeu, vbd.NguoiChuTri, vbd.KyNhan, vbd.TrangThai, lvb.TenLoaiVanBan };
        RadGrid1.DataSource = ut;
    }
    void bindSelected()
    {
        // Needs at least one selected grid row; SelectedItems[0] throws when nothing is selected.
        // The Id data key is expected to match an existing row.
        int Id = Convert.ToInt32(((GridEditableItem)RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        // A null NgayChuyen is passed to Convert.ToDateTime as a null object, which returns
        // DateTime.MinValue and displays as 01/01/0001.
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
        DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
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
        // If reply links exist in the link table, the stored TraLoiCongVan text is shown as is.
        // Otherwise that text is read as incoming-document ids.
        if (db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id).Count() > 0)
        {
            lblTraLoiVB.Text = detail.TraLoiCongVan;
        }
        else
        {
            List<long> idList = new List<long>();
            // Example: "12;x;15;" gives ids 12 and 15; "x" fails conversion and is skipped by the
            // empty catch. A text with no semicolon, such as "12", gives no ids.
            if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
            {
                string[] words = detail.TraLoiCongVan.Split(';');
                foreach (var item in words)
                {
                    if (item.Length > 0)
                    {
                        try
                        {
                            idList.Add(Convert.ToInt32(item));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // The SoGhiSo values come back in database order, not id-list order, and are joined
            // with ';' after the trailing separator is trimmed.
            var listTraLoi = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
            string ketQuaTraLoi = "";
            foreach (var item in listTraLoi)
            {
                ketQuaTraLoi += item.SoGhiSo + ";";
            }
            ketQuaTraLoi = ketQuaTraLoi.TrimEnd(';');
            lblTraLoiVB.Text = ketQuaTraLoi;
        }
        var query = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
        string dinhKemFile = null;
        foreach (var item in query)
        {
            // Each attachment becomes an HTML-encoded link followed by a comma. With no
            // attachments, dinhKemFile stays null and the label ends up empty.
            dinhKemFile += "<a href='" + HttpUtility.HtmlEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>,";
        }
        if (query != null)
        {
            lblDinhKem.Text = dinhKemFile;
        }
        else
        {
            lblDinhKem.Text = "";
        }

        bool isViewed = false;
        if (detail.DanhSachNguoiXem != null)
        {
            // Uses the same two-part membership test as the grid query, so a login that is only
            // the tail of another login does not count as viewed.
            isViewed = detail.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";")
                        ||
                        detail.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
        }
        if (!isViewed)
        {
            // Runs only on the user's first view. It appends the login, then stamps "Đã đọc" with
            // the time on every flow node whose NodeID contains the login and whose DaDoc is null
            // or shorter than three characters, so an earlier stamp is kept.
            detail.DanhSachNguoiXem += User.Identity.Name + ";";
            List<clsLuongXuLy> luongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
            foreach (var item in luongXuLy)
            {
                if (item.NodeID.Contains(User.Identity.Name))
                {
                    if (item.DaDoc == null || item.DaDoc.Length < 3)
                    {
                        item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
            }
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongXuLy);
            // The viewer list and the rewritten flow XML are saved together in one SubmitChanges.
            db.SubmitChanges();
        }
        //Rebind Nhat ky
        rlvNhatKy.Rebind();
        //Rebind Y kien xu ly
        rlvYKienXuLy.Rebind();
        //Rebind luong xu ly
        if (detail.LuongXuLy != null)
        {
            loadTreeView(detail.LuongXuLy);
        }
        // Un-bolds the selected row at once to show it as read, without waiting for a full grid
        // rebind.
        int inx = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.MasterTableView.Items[inx].Font.Bold = false;

    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Returning to page 0 makes sure a smaller result set is not shown starting from a page
        // past its end.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }

    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    /// <summary>
    /// Handles AJAX requests sent from client script. Both arguments clear sorting and grouping
    /// before rebinding; any other argument does nothing.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();


        }
        else
            if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount is read before Rebind, so it counts pages of the previous data; with 3
            // pages the grid moves to index 2.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Rebuilds the opinion list from the YKienXuLy XML of the selected row. STT, ID, User,
    /// UserName, Time, Title, Body and ATT must all be present, because the indexers are
    /// dereferenced without null checks.
    /// </summary>
    protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {
            int Id = Convert.ToInt32(((GridEditableItem)RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(detail.YKienXuLy);
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> lstItem = new List<clsYKienXuLy>();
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
                    item.Body = node["Body"].InnerText;
                if (!node["ATT"].IsEmpty)
                {
                    // Marker strings are removed from the in-memory node only; nothing is saved
                    // back. Example: "a.pdf@;#" becomes "a.pdf".
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                    {
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    }
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                    {
                        item.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                    }
                    // Comma-separated names are each looked up by exact Name among this document's
                    // files. A match becomes a link to its Path and anything else stays plain
                    // text; names are written one after another with no separator.
                    if (node["ATT"].InnerText.Contains(","))
                    {
                        string[] words = node["ATT"].InnerText.Split(',');
                        if(words.Length>0)
                        {
                            // fileItem is a deferred query, so each FirstOrDefault in the loop
                            // sends its own database query.
                            var fileItem = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id );
                            foreach (var item1 in words)
                            {
                                var f = fileItem.FirstOrDefault(o => o.Name.Equals(item1));
                                if (f != null)
                                {
                                    item.ATT += "<a href=\"" + f.Path + "\" target=\"_blank\">";
                                    item.ATT += item1;
                                    item.ATT += "</a>";
                                }
                                else
                                {
                                    item.ATT += item1;
                                }
                            }
                        }
                    }
                    else
                    {
                        item.ATT += node["ATT"].InnerText;
                    }
                    item.ATT += "</td></tr>";
                }
                lstItem.Add(item);
            }
            // With no opinions the DataSource is not assigned, so the list view shows its empty
            // state.
            if (lstItem.Count() > 0)
            {
                rlvYKienXuLy.DataSource = lstItem;
            }
        }
    }
    /// <summary>
    /// Rebuilds the log list from the vbdLog XML. Body, ATT and NhomXuLy must exist on every Logs
    /// element, and NguoiChuTri must exist whenever NhomXuLy has text.
    /// </summary>
    protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {
            int Id = Convert.ToInt32(((GridEditableItem)RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument xm = new XmlDocument();
            xm.LoadXml(detail.vbdLog);
            XmlNodeList tN1 = xm.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> lstItem = new List<clsNhatKy>();
            foreach (XmlNode node in tN1)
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
                        // Unlike the opinion list, the cleaned attachment text here is
                        // HTML-encoded and shown as a single string with no file lookup.
                        item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                    }
                }
                if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
                {
                    item.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody>"
                                    + " <tr>"
                                    + " <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + node["NhomXuLy"].InnerText + "</td> </tr>"
                                    + "<tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? node["NguoiChuTri"].InnerText : "") + "</td> </tr>"
                                    + " </tbody>"
                                    + " </table>";
                }
                lstItem.Add(item);
            }
            if (lstItem.Count() > 0)
            {
                rlvNhatKy.DataSource = lstItem;
            }
        }
    }

    /// <summary>
    /// Styles each data row: it wires the forward button to client script, sets the chair flag,
    /// bolds unread rows, sets the favourite star and adds the draft icon.
    /// </summary>
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            ((ImageButton)((GridEditableItem)item)["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)item).GetDataKeyValue("Id") + ");return false;");
            // The flag image shows only when the NguoiChuTri cell text equals the current login;
            // otherwise the control is hidden.
            if (((GridEditableItem)item)["NguoiChuTri"].Text == User.Identity.Name)
            {
                (((GridEditableItem)item)["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
            }
            else
            {
                ((GridEditableItem)item)["ct"].Controls[0].Visible = false;
            }

            if (((GridEditableItem)item)["DanhSachNguoiXem"].Text.Length > 0)
            {
                // The row is bold unless the viewer text contains "<login>;"; an empty viewer cell
                // always means bold.
                item.Font.Bold = !((GridEditableItem)item)["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
            }
            else
            {
                item.Font.Bold = true;
            }
            // One fixed account name never sees bold rows.
            if (User.Identity.Name == "demo.user")
            {
                item.Font.Bold = false;
            }
            //Favorite
            if ((((GridEditableItem)item)["VanBanDanhDau"].Text.Length > 0) && (((GridEditableItem)item)["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";")))
            {
                (((GridEditableItem)item)["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                (((GridEditableItem)item)["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
            }
            // This runs after the flag logic, so status "98" replaces the flag with the draft icon
            // and makes it visible even for rows where it was hidden.
            switch (((GridEditableItem)item)["TrangThai"].Text)
            {
                case ("98"):
                    (((GridEditableItem)item)["ct"].Controls[0] as Image).ImageUrl = "/images/draft_versions.png";
                    (((GridEditableItem)item)["ct"].Controls[0]).Visible = true;
                    break;
            }
        }

    }

    /// <summary>
    /// Toggles the current user in the row's VanBanDanhDau list, then saves and rebinds the grid so
    /// the star image is refreshed.
    /// </summary>
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
            VanBanDi_garlero dr = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // A ';' is prefixed so the first entry matches too. Example: "a;b;" for user a becomes
            // ";a;b;", then ";b;", then "b;" after Substring(1).
            if (dr.VanBanDanhDau != null && (";" + dr.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                dr.VanBanDanhDau = (";" + dr.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (dr.VanBanDanhDau != null)
            {
                // Adding appends "<login>;": "a;b;" becomes "a;b;c;" for user c, and null becomes
                // "c;".
                dr.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                dr.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Sets icons and state for each bound tree node. Role icons come first; the root and sender
    /// checks then override them, and root takes priority because of the else.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;
        switch (item.RoleID)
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
            case (";Ký duyệt;"):
            case (";Phê duyệt;"):
            case (";Giao việc;"):
            case (";cd;"):
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;

        }
        if (item.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }
        else
            if (item.Title.Contains("Người gửi"))
        {
            e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
        }
        // Matches the prefix that loadTreeView adds to opinion leaves.
        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        if (item.TrangThai != null)
        {
            e.Node.ToolTip = item.TrangThai;
        }

        // A node whose parent id contains the login is expanded, so the user's own children show.
        // A node whose id contains the login is expanded together with all of its ancestors.
        if (item.ParentNode != null && item.ParentNode.Contains(Page.User.Identity.Name))
        {
            e.Node.Expanded = true;
        }
        if (item.NodeID.Contains(User.Identity.Name))
        {
            expandNodeByUser(e.Node);
        }
    }
    /// <summary>
    /// Walks upward through ParentNode until Level 0, the root level, so a node at depth 3 expands
    /// four nodes.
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
    /// Inserts a copy of the clicked node just after it, titled "Phê duyệt &lt;text&gt;". The
    /// copy's Value is its full path joined with '/'. This changes only the tree on screen and
    /// saves nothing.
    /// </summary>
    protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
    {
        RadTreeNode clickedNode = e.Node;

        switch (e.MenuItem.Value)
        {
            case "Chuyển xử lý":
                RadTreeNode cloneNode = clickedNode.Clone();
                cloneNode.Text = string.Format("Phê duyệt {0}", clickedNode.Text);
                clickedNode.InsertAfter(cloneNode);
                cloneNode.Value = cloneNode.GetFullPath("/");
                cloneNode.Selected = true;
                break;
        }
    }
    /// <summary>
    /// Uses the same visibility and search filter as the grid query, loaded into memory. Each
    /// document where the user is pending or in progress is then marked viewed and moved to the
    /// done list, and gets a flow status, a log entry and an opinion entry.
    /// </summary>
    protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
    {
        string searchS = null;
        if(txtSearchKey.Text != null && txtSearchKey.Text.Length >0)
        {
            searchS = txtSearchKey.Text;
        }
        List<string> Quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
        bool viewALl = (Quyen != null && Quyen.Where(o => o == "vanthu").Count() > 0);
        List<VanBanDi_garlero> vbChuaXuLyList = db.VanBanDi_nqts.Where(vbd => vbd.TrangThaiHienThi == 1 && (vbd.IsDang == null || !vbd.IsDang.Value)
            && (viewALl
                ||
                vbd.NguoiTao == User.Identity.Name
                || vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";")
                || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";")
                || vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";")
                || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";")
                || vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";")
                || vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";")
                || vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";")
                || vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";"))
            && !(vbd.TrangThai == 5
                    || vbd.TrangThai == 3
                    || vbd.TrangThai == 9
                    ||vbd.TrangThai==8
                || vbd.TrangThai == 99)
                && (searchS==null
                    || (vbd.SoVanBanDi.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS)
                        || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)
                    )
                )
            ).ToList();

        // The directory entry found by login supplies the full name used to match flow titles and
        // to name the author. If there is no entry, flow matching is skipped and the login is used
        // as the author.
        var u = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
        foreach (var item in vbChuaXuLyList)
        {
            if ((item.DanhSachNguoiChuaXuLy != null && (item.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";")))
                || (item.DanhSachNguoiDangXuLy != null && (item.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))))
            {
                if (!(item.DanhSachNguoiXem != null && (item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
                {
                    item.DanhSachNguoiXem += User.Identity.Name + ";";
                }
               
                // Example: "a;b;" for user a becomes ";a;b;" and then ";b;". A list of length one
                // or less (null, "" or ";") is reset to ";". Either way the result keeps a leading
                // ';'.
                if (item.DanhSachNguoiChuaXuLy != null && item.DanhSachNguoiChuaXuLy.Length > 1)
                {
                    if (!item.DanhSachNguoiChuaXuLy.StartsWith(";"))
                    {
                        item.DanhSachNguoiChuaXuLy = ";" + item.DanhSachNguoiChuaXuLy;
                    }
                    item.DanhSachNguoiChuaXuLy = item.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    item.DanhSachNguoiChuaXuLy = ";";
                }

                if (item.DanhSachNguoiDangXuLy != null && item.DanhSachNguoiDangXuLy.Length > 1)
                {
                    if (!item.DanhSachNguoiDangXuLy.StartsWith(";"))
                    {
                        item.DanhSachNguoiDangXuLy = ";" + item.DanhSachNguoiDangXuLy;
                    }
                    item.DanhSachNguoiDangXuLy = item.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                {
                    item.DanhSachNguoiDangXuLy = ";";
                }

                // The done list gets a leading ';' and the login is appended, so null becomes
                // ";a;" for user a.
                if (item.DanhSachNguoiDaXuLy != null && item.DanhSachNguoiDaXuLy.Length > 1)
                {
                    if (!item.DanhSachNguoiDaXuLy.StartsWith(";"))
                    {
                        item.DanhSachNguoiDaXuLy = ";" + item.DanhSachNguoiDaXuLy;
                    }
                }
                else
                {
                    item.DanhSachNguoiDaXuLy = ";";
                }
                item.DanhSachNguoiDaXuLy += User.Identity.Name + ";";

                //update Luồng xử lý
                List<clsLuongXuLy> luongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(item.LuongXuLy);
                // Only the first flow node whose Title contains the user's full name gets the "Đã
                // xử lý" status.
                var xuly = u != null ? luongXuLy.FirstOrDefault(o => o.Title.Contains(u.HoVaTen)) : null;
                if (xuly != null)
                {
                    xuly.TrangThai = $"Đã xử lý ({DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")})";
                }
                item.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongXuLy);

                //update log
                List<clsNhatKy> nhatKyList = XuLy.Convert_NhatKy_toList(item.vbdLog);
                clsNhatKy newNhatKy = new clsNhatKy();
                // The log STT is count + 1, while the opinion STT below is the count itself; with
                // four existing entries these are "5" and "4".
                newNhatKy.STT = (nhatKyList.Count()+1).ToString();
                newNhatKy.ID = Guid.NewGuid().ToString();
                newNhatKy.User = u != null ? u.HoVaTen : User.Identity.Name;
                newNhatKy.UserName = User.Identity.Name;
                newNhatKy.Time = DateTime.Now;
                newNhatKy.Title = $"Hoàn thành tất cả - Đã xử lý ({DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")})";
                nhatKyList.Add(newNhatKy);
                item.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatKyList);

                //update ykien
                List<clsYKienXuLy> ykienList = XuLy.Convert_YKienXuLy_toList(item.YKienXuLy);
                clsYKienXuLy newYKien = new clsYKienXuLy();
                newYKien.STT = ykienList.Count().ToString();
                newYKien.Id = Guid.NewGuid().ToString();
                newYKien.User = newNhatKy.User;
                newYKien.UserName = User.Identity.Name;
                newYKien.Time = DateTime.Now;
                newYKien.Title = $"Hoàn thành tất cả - Đã xử lý ({DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")})";
                ykienList.Add(newYKien);
                item.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienList);

            }
        }
        // One save covers every changed document; if no document matched, nothing is written.
        db.SubmitChanges();
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    /// <summary>
    /// Deletes each selected row's attachment files from disk, then its file rows and the document
    /// row, saving after each document.
    /// </summary>
    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                    var row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                    var lc = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == row.Id).ToList();
                    //xoa tung FILE JUNK
                    foreach (var item1 in lc)
                    {
                        File.Delete(Server.MapPath("~" + item1.Path));
                    }

                    //xoa thong tin trong DINQTFILE
                    db.VanBanDinqtfiles.DeleteAllOnSubmit(lc);

                    //xoa thong tin trong VBD_garlero
                    db.VanBanDi_nqts.DeleteOnSubmit(row);
                    db.SubmitChanges();
                }
                catch (Exception exx)
                {
                    // Any failure stops the loop and skips the redirect; documents processed
                    // before it stay deleted.
                    return;
                }
            }
        }
        db.SubmitChanges();
        // The redirect reloads the page so the grid is built again without the deleted rows.
        Response.Redirect("/VBDi/VBDaPhatHanh.aspx");
    }
}
