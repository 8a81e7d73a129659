/*
 * Lists tasks the signed-in user assigned (NguoiGiao) whose end time has passed and that have no
 * completion time, in a Telerik grid ordered by deadline, with unread ones shown in bold.
 * Selecting a row fills the detail labels, lists attachments as links and stamps ThoiGianDoc the
 * first time, then rebinds and reselects the row. A search box filters the loaded rows in memory,
 * and ajax requests can reset sorting and grouping and jump to the last page. Processing-flow
 * entries can be built from XML or from a setting and are drawn in a tree with role icons. A close
 * action updates each selected row with a status, a log entry and an opinion entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Telerik.Web.UI;

public partial class CongViec_CVDaGiao_QuaHan : System.Web.UI.Page
{
    /// <summary>
    /// A new data context is created in every Page_Load, and every handler reads and saves through
    /// it, so handlers rely on Page_Load having run first.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
    }
    /// <summary>
    /// Turns each TableLuongXuLyVBDen row of the XML into a flow entry, plus one child entry for
    /// each of DaDoc, DaChoYKien, TrangThai and CongViec that has a value, then binds the flat list
    /// to the tree. Every row must contain all of these elements, because a missing one makes the
    /// indexer return null.
    /// </summary>
    void loadTreeView(string xmlString)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlString);
        XmlNodeList xnls = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
        List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
        foreach (XmlNode xn in xnls)
        {
            clsLuongXuLy luongXuLy = new clsLuongXuLy();
            luongXuLy.NodeID = xn["NodeID"].InnerText;
            luongXuLy.Title = xn["Title"].InnerText;
            // IsEmpty is true only for a self-closing element such as <ParentNode/>, while
            // <ParentNode></ParentNode> passes the check and gives an empty string rather than
            // null.
            if (!xn["ParentNode"].IsEmpty)
            {
                luongXuLy.ParentNode = xn["ParentNode"].InnerText;
            }
            if (!xn["RoleID"].IsEmpty)
            {
                luongXuLy.RoleID = xn["RoleID"].InnerText;
            }
            if (!xn["Roles"].IsEmpty)
            {
                luongXuLy.Roles = xn["Roles"].InnerText;
            }
            if (!xn["DaDoc"].IsEmpty)
            {
                luongXuLy.DaDoc = xn["DaDoc"].InnerText;
            }
            if (!xn["DaChoYKien"].IsEmpty)
            {
                luongXuLy.DaChoYKien = xn["DaChoYKien"].InnerText;
            }
            if (!xn["TrangThai"].IsEmpty)
            {
                luongXuLy.TrangThai = xn["TrangThai"].InnerText;
            }
            if (!xn["CongViec"].IsEmpty)
            {
                luongXuLy.CongViec = xn["CongViec"].InnerText;
            }
            lstLuongXuLy.Add(luongXuLy);
            // Child ids join the parent id and the field name. For example, NodeID ';u1;' with
            // DaDoc 'x' gives ';u1;DaDoc', titled 'x', with ParentNode ';u1;'.
            if (luongXuLy.DaDoc != null)
            {
                clsLuongXuLy lXLItem = newItem(luongXuLy.NodeID + "DaDoc", luongXuLy.DaDoc, luongXuLy.NodeID);
                lstLuongXuLy.Add(lXLItem);
            }
            if (luongXuLy.DaChoYKien != null)
            {
                clsLuongXuLy lXLItem = newItem(luongXuLy.NodeID + "DaChoYKien", luongXuLy.DaChoYKien, luongXuLy.NodeID);
                lstLuongXuLy.Add(lXLItem);
            }
            if (luongXuLy.TrangThai != null)
            {
                clsLuongXuLy lXLItem = newItem(luongXuLy.NodeID + "TrangThai", luongXuLy.TrangThai, luongXuLy.NodeID);
                lstLuongXuLy.Add(lXLItem);
            }
            if (luongXuLy.CongViec != null)
            {
                clsLuongXuLy lXLItem = newItem(luongXuLy.NodeID + "CongViec", luongXuLy.CongViec, luongXuLy.NodeID);
                lstLuongXuLy.Add(lXLItem);
            }
        }
        rtvLuongXuLy.DataSource = lstLuongXuLy;
        rtvLuongXuLy.DataBind();
    }
    /// <summary>
    /// Builds a leaf entry with no RoleID, so the tree binding gives it no role icon.
    /// </summary>
    clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy lXLItem = new clsLuongXuLy();
        lXLItem.NodeID = NodeID;
        lXLItem.Title = Title;
        lXLItem.ParentNode = ParentNode;
        return lXLItem;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the first selected item is used, and its Id data key must name an existing
        // QuanLyCongViec row.
        int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        VOfficeProject.QuanLyCongViec cv =db.QuanLyCongViecs.FirstOrDefault(o => o.Id == Id);
        lblYKienXuLy.Text = cv.YKienXuLy;
        // Dates are written day/month/year only when present; a null date leaves its label as it
        // was.
        if (cv.ThoiGianBatDau.HasValue)
        {
            lblThoiGianBatDau.Text = Convert.ToDateTime(cv.ThoiGianBatDau).ToString("dd/MM/yyyy");
        }

        if (cv.ThoiGianKetThuc.HasValue)
        { 
            lblThoiGianKetThuc.Text = Convert.ToDateTime(cv.ThoiGianKetThuc).ToString("dd/MM/yyyy");
        }
       
        lblNoiDung.Text = cv.NoiDung;
        var files = db.QuanLyCongViecFiles.Where(o => o.CongViecFileId == Id);
        // Starts as null so that having no attachments can be told apart from having some.
        // Concatenating onto null treats it as empty, so two files give '<a…>A</a>,<a…>B</a>,'
        // with a trailing comma.
        string linkfiles = null;
        foreach (VOfficeProject.QuanLyCongViecFile filestr in files)
        {
            // The path is attribute-encoded and the name HTML-encoded before they are placed in
            // the markup.
            linkfiles += "<a href='" + HttpUtility.HtmlAttributeEncode(filestr.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(filestr.Name) + "</a>,";
        }
        if (linkfiles != null)
        {
            lblDinhKem.Text = linkfiles;
        }
        else
        {
            lblDinhKem.Text = "n/a";
        }
        //UseThoiGianDoc
        bool kt = false;
        // ThoiGianDoc is set only on the first view, so later selections keep the original read
        // time. Setting it makes IsRead true, which removes the bold on the next bind.
        if (cv.ThoiGianDoc.HasValue)
        {
            kt = true;
        }
        if(!kt)
        {
            cv.ThoiGianDoc = DateTime.Now;
            db.SubmitChanges();
        }
        // The item index is taken before Rebind and applied again afterwards so the same row stays
        // selected. Rows are ordered by ThoiGianKetThuc, which reading does not change.
        int stt=((GridItem)RadGrid1.SelectedItems[0]).ItemIndex;

        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[(stt)].Selected = true;
    }
    /// <summary>
    /// Search only rebinds; the filtering itself happens in RadGrid1_NeedDataSource, which uses
    /// txtSearchKey.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        // Clearing the sort and group expressions makes the rebound grid show the query's own
        // deadline order.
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
            // PageCount - 1 is the zero-based index of the last page; for example, 3 pages give
            // index 2.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Builds a fixed flow: a root entry, then the sender entry under it, titled from the Users row
    /// for name, then one entry per '#'-separated item of the nhomtaikhoantonghop_order setting.
    /// Each item is 'label;id'. The first item becomes the ';ct;' entry under the sender, and each
    /// later one becomes a ';ph;' entry under the first. For example, 'A;a#B;b' puts ';a;' under
    /// the sender and ';b;' under ';a;'.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> lstLXL = new List<clsLuongXuLy>();
        clsLuongXuLy lXL = new clsLuongXuLy();
        lXL.NodeID = ";root;";
        lXL.Title = "Luồng xử lý";
        lstLXL.Add(lXL);
        clsLuongXuLy lXL0 = new clsLuongXuLy();
        lXL0.NodeID = User.Identity.Name;
        lXL0.ParentNode = ";root;";
        VOfficeProject.User u = db.Users.FirstOrDefault(o => o.Account == name);
        lXL0.Title = u.Name + "(Người gửi)";
        lstLXL.Add(lXL0);

        string[] values = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        string pNode = null;
        foreach (string value in values)
        {
            // Empty pieces, such as one after a trailing '#', are skipped. Every other piece needs
            // at least one ';', or m[1] throws.
            if (value != null && value != "")
            {
                string[] m = value.Split(';');
                clsLuongXuLy lXL1 = new clsLuongXuLy();
                lXL1.NodeID = ";"+m[1]+";";
                // pNode stays null until the first item is placed, which is how the first item
                // becomes the main handler and the parent of all the others.
                if (pNode == null)
                {
                    lXL1.RoleID = ";ct;";
                    lXL1.Roles = ";Chủ trì;";
                    lXL1.Title = m[0] + " -TH(Xử lý chính)";
                    pNode =";"+ m[1]+";";
                    lXL1.ParentNode = User.Identity.Name;
                    
                }
                else
                {
                    lXL1.RoleID = ";ph;";
                    lXL1.Roles = ";Phối hợp;";
                    lXL1.Title = m[0] + " -TH(Phối hợp)";
                    lXL1.ParentNode = pNode;

                }
                lstLXL.Add(lXL1);
            }
        }
        return lstLXL;
    }
    protected void rlvYKienXuLy_NeedDataSource(object sender, Telerik.Web.UI.RadListViewNeedDataSourceEventArgs e)
    {

    }
    protected void rlvNhatKy_NeedDataSource(object sender, Telerik.Web.UI.RadListViewNeedDataSourceEventArgs e)
    {

    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = (GridDataItem)e.Item;
            // The cast holds because NeedDataSource binds clsCongViec objects, and the
            // GridDataItem check above keeps header and footer items out.
            clsCongViec _congViec = (clsCongViec)dataItem.DataItem;
            if (!_congViec.IsRead)
            {
                dataItem.Font.Bold = true;
            }
        }
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        DateTime now = DateTime.Now;
        // The left join keeps tasks with no matching LoaiCongViec and gives them an empty LinhVuc.
        // A null ThoiGianKetThuc never satisfies '< now', so tasks without an end time are not
        // listed. NguoiGui is filled from NguoiNhan.
        var lst = (from cv in db.QuanLyCongViecs
                   join lcv in db.DM_LoaiCongViecs on cv.LoaiCongViecId equals lcv.Id into g
                   from lcv in g.DefaultIfEmpty()
                   where cv.NguoiGiao == User.Identity.Name && cv.ThoiGianKetThuc < now && cv.ThoiGianHoanThanh == null
                   orderby cv.ThoiGianKetThuc
                   select new clsCongViec { Id = cv.Id, Ma = cv.Ma, NoiDung = cv.NoiDung ?? "", LinhVuc = lcv == null ? "" : lcv.TenLoaiCongViec, NguoiGui = cv.NguoiNhan,
                       ThoiGianBatDau = cv.ThoiGianBatDau, ThoiGianKetThuc = cv.ThoiGianKetThuc, IsRead = cv.ThoiGianDoc != null }).ToList();
        // Search filters the already loaded list in memory. string.Contains is case-sensitive, so
        // the key 'HD' matches 'HD-01' but not 'hd-01'.
        RadGrid1.DataSource = txtSearchKey.Text.Length > 0 ? lst.Where(cks).ToList() : lst;
    }
    bool cks(clsCongViec o)
    {
        // The query coalesces NoiDung and LinhVuc to empty strings, so only Ma must be non-null
        // here.
        return o.Ma.Contains(txtSearchKey.Text) || o.NoiDung.Contains(txtSearchKey.Text) || o.LinhVuc.Contains(txtSearchKey.Text);
    }
    protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
    {
        clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;

        e.Node.EnableContextMenu = false;

        // Role ids are matched with their surrounding semicolons, e.g. ';ct;'. An unmatched or
        // null RoleID keeps the default image.
        switch (item.RoleID)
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
        // This check comes after the switch, so the root image replaces any role icon.
        if (item.NodeID == ";root;")
        {
            e.Node.ImageUrl = "/images/Tree/luong.gif";

        }
        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        e.Node.ToolTip = item.TrangThai;
        // Only the entry whose id is the user name wrapped in semicolons is expanded, along with
        // its ancestors, so the user's own branch opens.
        if (item.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }

    }
    /// <summary>
    /// Expands the node, then recurses through ParentNode until Level 0. For example, a node at
    /// level 2 expands itself, its parent and the top-level node.
    /// </summary>
    void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
            expandNodeByUser(rtn.ParentNode);
    }
    protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
    {
        RadTreeNode currentNode = e.Node;
        string name = e.MenuItem.Value;

        switch (name)
        {
            case ("Chuyển xử lý"):
                // The clone is inserted as the next sibling, with 'Phê duyệt' put in front of its
                // text. Its value is set to its '/'-joined full path after InsertAfter, because
                // that path depends on the node's new position.
                RadTreeNode node2 = (RadTreeNode)currentNode.Clone();
                node2.Text = string.Format("Phê duyệt {0}", currentNode.Text);
                currentNode.InsertAfter(node2);
                node2.Value = node2.GetFullPath("/");
                node2.Selected = true;
                break;
        }
    }


    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
            // Only rows whose NguoiChuTri is the current user are changed, and each one is saved
            // at once by its own SubmitChanges.
            foreach (GridDataItem row in RadGrid1.MasterTableView.Items)
            {
                if (row.Selected == true)
                {
                    // Any exception ends the whole handler at once, so later rows, the final
                    // SubmitChanges and the Rebind are skipped, while rows saved earlier stay
                    // saved.
                    try
                    {
                        int strKey = Convert.ToInt32(row.GetDataKeyValue("Id"));
                        VOfficeProject.VanBanDen_garlero _vbD = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (_vbD.NguoiChuTri == User.Identity.Name)
                        {
                            _vbD.TrangThai = 3;
                            //*** save log
                            clsNhatKy _nhatky = new clsNhatKy();
                            List<clsNhatKy> lstlog = XuLy.Convert_NhatKy_toList(_vbD.vbdLog);
                            // Log numbering is one-based, so two existing entries give STT '3'.
                            // The opinion entry below uses the plain count, so two existing
                            // opinions give '2'.
                            _nhatky.STT = (lstlog.Count() + 1).ToString();
                            _nhatky.ID = Guid.NewGuid().ToString();
                            _nhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            _nhatky.UserName = User.Identity.Name;
                            _nhatky.Time = DateTime.Now;
                            _nhatky.Title = "Kết thúc";
                            lstlog.Add(_nhatky);
                            _vbD.vbdLog = XuLy.Convert_NhatKy_ToXML(lstlog);
                            //***save YKien
                            List<clsYKienXuLy> lstykien = XuLy.Convert_YKienXuLy_toList(_vbD.YKienXuLy);
                            clsYKienXuLy _ykien = new clsYKienXuLy();
                            _ykien.STT = lstykien.Count().ToString();
                            _ykien.Id = Guid.NewGuid().ToString();
                            _ykien.User = _nhatky.User;
                            _ykien.UserName = User.Identity.Name;
                            _ykien.Time = DateTime.Now;
                            _ykien.Title = "Kết thúc";
                            lstykien.Add(_ykien);
                            _vbD.YKienXuLy= XuLy.Convert_YKienXuLy_ToXML(lstykien);
                            db.SubmitChanges();

                        }
                    }
                    catch(Exception ex) { return; }
              }
            }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
