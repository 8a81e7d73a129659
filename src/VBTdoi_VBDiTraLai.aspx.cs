/*
 * Lists outgoing-document records whose TrangThai is 8 and whose VanBanDanhDau flag list contains
 * the signed-in account, and lets the user search, flag and close them. RadGrid1 drives
 * everything: selecting a row makes bindSelected fill the detail labels and attachments, rebind
 * the log and opinion list views, and build the processing-flow tree. The first time an account
 * opens a row, it is added to DanhSachNguoiXem and the matching flow node gets a DaDoc stamp.
 * Every handler uses the data context that Page_Load creates, so Page_Load must run first on each
 * request. Account lists are strings like "a;b;", and each member test looks for ";account;".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web;
using Telerik.Web.UI;
using System.Xml;
using System.Data.Common;
using System.Net.NetworkInformation;

public partial class VBTdoi_VBDiTraLai : System.Web.UI.Page
{
    public String mnuString = "";
    /// <summary>
    /// Set anew on each request in Page_Load, and shared by every handler below, which queries and
    /// submits through it.
    /// </summary>
    private VOfficeProject.DataClassesDataContext db;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();

        clsSession clsSs = new clsSession();
        List<VOfficeProject.Group> Ss = clsSs.getGroupsByUserName(this.Page.User.Identity.Name);
        List<string> Groups = new List<string>();
        foreach (VOfficeProject.Group t in Ss)
        {
            switch (t.Name)
            {
                case "Chuyên viên":
                    Groups.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    Groups.Add("donvi");
                    break;
                case "Văn thư":
                    Groups.Add("vanthu");
                    break;
                case "Tổng hợp":
                    Groups.Add("tonghop");
                    break;
                case "PCVP":
                case "CVP":
                    Groups.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    Groups.Add("lanhdao");
                    break;
                case "TB":
                case "Phó trưởng phòng":
                case "LDP":
                    Groups.Add("truongphong");
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the flow tree from the flow XML. Each flow element becomes a node. Its optional
    /// fields become leaf children under it, so read status, opinion, state and task show beneath
    /// the person.
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlString);
        XmlNodeList nodes;

        // The flow may be in either element name: this page itself writes it back with
        // Convert_LuongXuLy_ToXML_VBD, whose elements are LuongXuLy.
        nodes = doc.SelectNodes("/DocumentElement/luongxuly | /DocumentElement/LuongXuLy");
        List<clsLuongXuLy> ListLuongXuLy = new List<clsLuongXuLy>();
        foreach (XmlNode node in nodes)
        {
            clsLuongXuLy objNew = new clsLuongXuLy();
            // NodeID and Title must be present, because a missing element makes the indexer return
            // null and the InnerText read throws.
            objNew.NodeID = node["NodeID"].InnerText;
            objNew.Title = node["Title"].InnerText;

            // IsEmpty is true only for a self-closing element such as <RoleID/>, so those optional
            // fields stay null and produce no child.
            if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
            {
                objNew.ParentNode = node["ParentNode"].InnerText;
            }

            if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
            {
                objNew.RoleID = node["RoleID"].InnerText;
            }

            if (node["Roles"] != null && !node["Roles"].IsEmpty)
            {
                objNew.Roles = node["Roles"].InnerText;
            }

            if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
            {
                objNew.DaDoc = node["DaDoc"].InnerText;
            }

            if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
            {
                // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for to colour
                // opinion nodes orange.
                objNew.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
            }

            if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
            {
                objNew.TrangThai = node["TrangThai"].InnerText;
            }

            if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
            {
                objNew.CongViec = node["CongViec"].InnerText;
            }

            ListLuongXuLy.Add(objNew);

            // Child ids are the parent id plus a suffix, for example ";u1;" with a DaDoc value
            // yields child ";u1;DaDoc" whose parent is ";u1;". This keeps ids unique while the
            // tree links parent to child.
            if (objNew.DaDoc != null)
            {
                clsLuongXuLy childItem = newItem(objNew.NodeID + "DaDoc", objNew.DaDoc, objNew.NodeID);
                ListLuongXuLy.Add(childItem);
            }

            if (objNew.DaChoYKien != null)
            {
                clsLuongXuLy childItem = newItem(objNew.NodeID + "DaChoYKien", objNew.DaChoYKien, objNew.NodeID);
                ListLuongXuLy.Add(childItem);
            }

            if (objNew.TrangThai != null)
            {
                clsLuongXuLy childItem = newItem(objNew.NodeID + "TrangThai", objNew.TrangThai, objNew.NodeID);
                ListLuongXuLy.Add(childItem);
            }

            if (objNew.CongViec != null)
            {
                clsLuongXuLy childItem = newItem(objNew.NodeID + "CongViec", objNew.CongViec, objNew.NodeID);
                ListLuongXuLy.Add(childItem);
            }
        }

        // The tree is bound from the flat list, with NodeID and ParentNode supplying the
        // hierarchy, so a parent must be listed under its own NodeID for its children to attach.
        rtvLuongXuLy.DataSource = ListLuongXuLy;

        rtvLuongXuLy.DataBind();
    }

    /// <summary>
    /// Makes a leaf flow item with only id, title and parent set. RoleID and TrangThai stay null,
    /// so these leaves get no role icon or tooltip.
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
    /// On the first GET request this selects the first row and shows its details, so the page opens
    /// with a document loaded. Later postbacks rely on the selection event instead.
    /// </summary>
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
        {
            RadGrid1.MasterTableView.Items[0].Selected = true;
            bindSelected();
        }
    }

    /// <summary>
    /// Precondition: RadGrid1 has a selected item. Loads that document, fills the labels, records
    /// the first view, then refreshes logs, opinions, tree and the grid itself.
    /// </summary>
    private void bindSelected()
    {
        // The grid's data key "Id" is the record id, and FirstOrDefault expects a matching row to
        // exist.
        int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");

        lblNoiBanHanh.Text = HttpUtility.HtmlEncode(detail.DonViSoanThao);

        lblLanhDao.Text = HttpUtility.HtmlEncode(detail.KyNhan);

        // An empty or null abstract is shown as "n/a" rather than a blank label.
        if (detail.TrichYeu != null && detail.TrichYeu != "")
        {
            lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
        }
        else
        {
            lblTrichYeu.Text = "n/a";
        }

        var LoaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (LoaiVanBan != null)
        {
            lblLoaiVanBan.Text = HttpUtility.HtmlEncode(LoaiVanBan.TenLoaiVanBan);
        }

        // Attachments are rows whose VanBanFileId equals the document id.
        var files = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
        string a = null;
        foreach (var item in files)
        {
            // Each attachment becomes a link that opens in a new window, followed by a comma. With
            // two files the result is "<a…>x</a>,<a…>y</a>,". Concatenating onto null yields the
            // first link, and with no files a stays null.
            a += "<a href='" + HttpUtility.HtmlAttributeEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>,";
        }

        if (files != null)
        {
            lblDinhKem.Text = a;
        }
        else
        {
            lblDinhKem.Text = "n/a";
        }

        bool isContainUser = false;
        if (detail.DanhSachNguoiXem != null)
        {
            // Prefixing ";" makes the first entry delimited too. With "nam;an;", the account "an"
            // matches ";an;", while "am" does not match inside ";nam;".
            isContainUser = (";" + detail.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
        }

        // Runs only on this account's first view. After it, the account is in DanhSachNguoiXem, so
        // the read stamp and save are not repeated.
        if (!isContainUser)
        {
            detail.DanhSachNguoiXem += User.Identity.Name + ";";

            List<clsLuongXuLy> olist = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
            foreach (clsLuongXuLy t in olist)
            {
                // Convert_LuongXuLy_toList_VBD strips the ';' around the account.
                if (t.NodeID == User.Identity.Name)
                {
                    // Only the flow node whose id equals the account gets the read timestamp.
                    // loadTreeView later shows it as a DaDoc child.
                    t.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                }
            }
            // The flow is written back as XML in the LuongXuLy element form that loadTreeView also
            // accepts, then the viewer list and flow are saved together.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(olist);
            db.SubmitChanges();
        }

        // Both list views read the selected row again in their NeedDataSource handlers, so they
        // must rebind after the selection is known.
        rlvNhatKy.Rebind();
        rlvYKienXuLy.Rebind();
        loadTreeView(detail.LuongXuLy);

        // Rebinding the grid clears its selection, so the row index is saved first and reselected
        // afterwards. The rebind also drops the bold unread styling now that IsRead is true.
        var rowIndex = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[rowIndex].Selected = true;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    /// <summary>
    /// Supplies grid rows: flagged records with TrangThai 8, optionally filtered by the search box.
    /// Results are shaped into clsVBDi and ordered newest first.
    /// </summary>
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        // An empty search box leaves searchS null, which turns the whole text filter in the query
        // off.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }

        string currentDepartment = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name).PhongBan;
        if (currentDepartment != null && currentDepartment.Contains("#"))
        {
            string tmp = currentDepartment.Split(new char[] { ';' })[0].Split(new char[] { '#' })[1];
        }

        // The search text must equal the document number exactly, or appear as a substring in the
        // record number, drafting unit, abstract (with or without diacritics) or signer.
        var olist = from vbd in db.VanBanDi_nqts
                    join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                    where (vbd.TrangThai == 8 && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";") && (searchS == null || (searchS != null && ((vbd.SoVanBanDi.ToString().Equals(searchS)) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)))))
                    select new
                    {
                        vbd.Id,
                        vbd.TheLoaiId,
                        vbd.DanhSachNguoiXem,
                        vbd.VanBanDanhDau,
                        vbd.SoVanBanDi,
                        vbd.SoGhiSo,
                        vbd.DonViSoanThao,
                        vbd.NgayChuyen,
                        vbd.TrichYeu,
                        vbd.NguoiChuTri,
                        vbd.KyNhan,
                        lvb.TenLoaiVanBan
                    };
        List<clsVBDi> ListFSoLieu = new List<clsVBDi>();

        foreach (var item in olist)
        {
            clsVBDi objNew = new clsVBDi();
            objNew.Id = Convert.ToInt32(item.Id);

            if (item.DanhSachNguoiXem != null)
            {
                // The same delimited membership test as in bindSelected. A null viewer list means
                // unread, and ItemDataBound shows the row in bold.
                objNew.IsRead = (";" + item.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                objNew.IsRead = false;
            }

            if (item.VanBanDanhDau != null)
            {
                objNew.IsFarvorite = (";" + item.VanBanDanhDau).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                objNew.IsFarvorite = false;
            }

            // The star image path is chosen here and applied to the ImageButton in
            // RadGrid1_ItemDataBound.
            if (objNew.IsFarvorite)
            {
                objNew.FarvoriteImg = "/images/star-lit4.png";
            }
            else
            {
                objNew.FarvoriteImg = "/images/star4.png";
            }

            objNew.SoVBDi = item.SoVanBanDi;
            objNew.SoVanBanGoc = item.SoGhiSo;
            objNew.NoiBanHanh = item.DonViSoanThao;
            objNew.NgayKhoiThao = item.NgayChuyen;
            objNew.TrichYeu = item.TrichYeu;
            objNew.NguoiKy = item.KyNhan;
            objNew.NguoiChuTri = item.NguoiChuTri;
            objNew.LoaiVanBan = item.TenLoaiVanBan;

            ListFSoLieu.Add(objNew);

        }

        // Rows are sorted by NgayKhoiThao, the transfer date, from newest to oldest.
        RadGrid1.DataSource = ListFSoLieu.OrderByDescending(o => o.NgayKhoiThao);
    }

    /// <summary>
    /// Client-side Ajax calls pass "Rebind" or "RebindAndNavigate". Both clear sorting and grouping
    /// before rebinding. Any other argument does nothing.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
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
            // Moves to the last page index computed from the grid's current paging state before
            // the rebind.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> olist = new List<clsLuongXuLy>();
        clsLuongXuLy item1 = new clsLuongXuLy();
        item1.NodeID = ";root;";
        item1.Title = "Luồng xử lý";
        olist.Add(item1);

        clsLuongXuLy nguoigui = new clsLuongXuLy();
        nguoigui.NodeID = User.Identity.Name;
        nguoigui.ParentNode = ";root;";
        var user = db.Users.FirstOrDefault(o => o.Account == name);
        nguoigui.Title = user.Name + "(Người gửi)";
        olist.Add(nguoigui);

        string nhomTongHopSetting = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
        string[] nhomTongHop = nhomTongHopSetting.Split(new char[] { '#' });
        string firstNode = null;
        foreach (string item in nhomTongHop)
        {
            if (item != null && item != "")
            {
                string[] itemValues = item.Split(new char[] { ';' });
                clsLuongXuLy a = new clsLuongXuLy();
                a.NodeID = ";" + itemValues[1] + ";";
                if (firstNode == null)
                {
                    a.RoleID = ";ct;";
                    a.Roles = ";Chủ trì;";
                    a.Title = itemValues[0] + " -TH(Xử lý chính)";
                    firstNode = ";" + itemValues[1] + ";";
                    a.ParentNode = User.Identity.Name;
                }
                else
                {
                    a.RoleID = ";ph;";
                    a.Roles = ";Phối hợp;";
                    a.Title = itemValues[0] + " -TH(Phối hợp)";
                    a.ParentNode = firstNode;
                }
                olist.Add(a);

            }
        }
        return olist;
    }

    /// <summary>
    /// Shows the processing opinions stored as XML in YKienXuLy for the selected record. With no
    /// selection or no entries, DataSource is left unset.
    /// </summary>
    protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {
        if (RadGrid1.SelectedItems.Count > 0)
        {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VOfficeProject.VanBanDi_garlero itemRow = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument doc = new XmlDocument();
            // Every DSYKienXuLy element needs STT, ID, User, UserName, Time, Title, Body and ATT
            // children, because each is read without a null check. Time must parse as a date.
            doc.LoadXml(itemRow.YKienXuLy);

            XmlNodeList nodes = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> ListNhatKy = new List<clsYKienXuLy>();
            foreach (XmlNode node in nodes)
            {
                clsYKienXuLy objNew = new clsYKienXuLy();
                objNew.STT = node["STT"].InnerText;
                objNew.Id = node["ID"].InnerText;
                objNew.User = node["User"].InnerText;
                objNew.UserName = node["UserName"].InnerText;
                objNew.Time = Convert.ToDateTime(node["Time"].InnerText);
                objNew.Title = node["Title"].InnerText;

                // Body is HTML-encoded and wrapped in a labelled form-group block. A self-closing
                // Body leaves the property null.
                if (!node["Body"].IsEmpty)
                {
                    objNew.Body = "   <div class=\"form-group clearfix\"> <label class=\"control-label col-md-1 col-sm-1 col-xs-12\">Nội dung:</label>" +
                        "<label class=\"title col-md-11 col-sm-11 col-xs-12\">" + HttpUtility.HtmlEncode(node["Body"].InnerText) + "</label></div>";
                }


                if (!node["ATT"].IsEmpty)
                {
                    objNew.ATT = "   <div class=\"form-group clearfix\"> <label class=\"control-label col-md-1 col-sm-1 col-xs-12\">Đính kèm:</label>" +
                        "<label class=\"title col-md-11 col-sm-11 col-xs-12\">" + node["ATT"].InnerText + "</label></div>";
                }

                ListNhatKy.Add(objNew);
            }

            // The source is assigned only when at least one entry was parsed.
            if (ListNhatKy.Count() > 0)
            {
                this.rlvYKienXuLy.DataSource = ListNhatKy;
            }
        }
    }

    /// <summary>
    /// Same pattern as rlvYKienXuLy_NeedDataSource, but over the Logs elements of vbdLog. Optional
    /// chair, attachment and next-group values get labelled blocks.
    /// </summary>
    protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
    {

        if (RadGrid1.SelectedItems.Count > 0)
        {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VOfficeProject.VanBanDi_garlero itemRow = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            XmlDocument doc = new XmlDocument();
            // Each Logs element must contain STT, ID, User, UserName, Time, Title, Body,
            // NguoiChuTri, ATT and NhomXuLy children.
            doc.LoadXml(itemRow.vbdLog);

            XmlNodeList nodes = doc.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> ListNhatKy = new List<clsNhatKy>();
            foreach (XmlNode node in nodes)
            {
                clsNhatKy objNew = new clsNhatKy();
                objNew.STT = node["STT"].InnerText;
                objNew.ID = node["ID"].InnerText;
                objNew.User = node["User"].InnerText;
                objNew.UserName = node["UserName"].InnerText;
                objNew.Time = Convert.ToDateTime(node["Time"].InnerText);
                objNew.Title = node["Title"].InnerText;
                objNew.Body = node["Body"].InnerText;

                // A self-closing NguoiChuTri, ATT or NhomXuLy leaves that property null, so the
                // template shows no block for it.
                if (!node["NguoiChuTri"].IsEmpty)
                {
                    objNew.NguoiChuTri = "   <div class=\"form-group clearfix\"> <label class=\"control-label col-md-1 col-sm-1 col-xs-12\">Người chủ trì:</label>" +
                        "<label class=\"title col-md-11 col-sm-11 col-xs-12\">" + HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) + "</label></div>";
                }
                if (!node["ATT"].IsEmpty)
                {
                    objNew.ATT = "   <div class=\"form-group clearfix\"> <label class=\"control-label col-md-1 col-sm-1 col-xs-12\">Đính kèm:</label>" +
                        "<label class=\"title col-md-11 col-sm-11 col-xs-12\">" + node["ATT"].InnerText + "</label></div>";
                }

                if (!node["NhomXuLy"].IsEmpty)
                {
                    objNew.NhomXuLy = "   <div class=\"form-group clearfix\"> <label class=\"control-label col-md-1 col-sm-1 col-xs-12\">Nhóm xử lý tiếp theo:</label>" +
                        "<label class=\"title col-md-11 col-sm-11 col-xs-12\">" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</label></div>";
                }

                ListNhatKy.Add(objNew);
            }

            if (ListNhatKy.Count() > 0)
            {
                this.rlvNhatKy.DataSource = ListNhatKy;
            }
        }
    }

    /// <summary>
    /// Styles each data row from the clsVBDi built in RadGrid1_NeedDataSource. The cast depends on
    /// that list being the grid's source.
    /// </summary>
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;

            clsVBDi gr = (clsVBDi)item.DataItem;

            (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = gr.FarvoriteImg;
            // The chair flag image is shown only when the signed-in account is the record's
            // NguoiChuTri. Otherwise the image control is hidden.
            if (gr.NguoiChuTri == this.User.Identity.Name)
            {
                (item["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }

            // Unread rows are bold, and viewing a row in bindSelected clears this on the next
            // rebind.
            if (!gr.IsRead)
            {
                item.Font.Bold = true;
            }
        }
    }

    /// <summary>
    /// Toggles the signed-in account in the record's VanBanDanhDau list and saves. The grid lists
    /// only flagged records, so unflagging drops the row after the rebind.
    /// </summary>
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem gr = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(gr.GetDataKeyValue("Id"));
            VOfficeProject.VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Member test on the ";"-prefixed list, the same form used in the grid query.
            if (vbd.VanBanDanhDau != null && (";" + vbd.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
            {
                // Removes the account and its delimiter. With "a;b;" and account "a", ";a;b;"
                // becomes ";b;" and then "b;". With "b;a;" the result is also "b;".
                vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vbd.VanBanDanhDau != null)
            {
                // Appends in the "account;" form that the membership tests expect.
                vbd.VanBanDanhDau += this.User.Identity.Name + ";";
            }
            else
            {
                vbd.VanBanDanhDau = this.User.Identity.Name + ";";
            }

            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Sets icon, colour, tooltip and expansion for each flow node, and turns off its context menu.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        clsLuongXuLy luongXL = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;

        // The icon follows the role code. Codes are stored wrapped in semicolons, plus a bare
        // "ct". A code not listed keeps the default icon.
        switch (luongXL.RoleID)
        {
            case ";db;":
                e.Node.ImageUrl = "/images/Tree/chutri1.png";
                break;
            case ";ph;":
                e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                break;
            case ";xlc;":
            case ";Kiểm tra;":
                e.Node.ImageUrl = "/images/Tree/xuly.png";
                break;
            case "ct":
            case ";ct;":
                e.Node.ImageUrl = "/images/Tree/chutri.png";
                break;
            case ";cd;":
            case ";Ký duyệt;":
            case ";Phê duyệt;":
            case ";Giao việc;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
        }

        // The root node's icon overrides any role icon.
        if (luongXL.NodeID == ";root;")
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }

        // Matches the "Ý kiến: " prefix that loadTreeView puts on opinion leaves.
        if (luongXL.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        if (luongXL.TrangThai != null)
        {
            e.Node.ToolTip = luongXL.TrangThai;
        }

        // Substring match, so the account's own node and its ";…;DaDoc"-style leaves all expand,
        // opening the path to them.
        if (luongXL.NodeID.Contains(User.Identity.Name))
        {
            expandNodeByUser(e.Node);
        }
    }

    /// <summary>
    /// Expands the node and, recursively, each ancestor up to the top level, so the node is
    /// visible.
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
    /// For "Chuyển xử lý", the clicked node is cloned and placed right after it. The clone's value
    /// becomes its "/"-joined path and it is selected. This happens only in the tree, nothing is
    /// saved. The other menu values do nothing.
    /// </summary>
    protected void rtvLuongXuLy_ContextMenuItemClick(object sender, Telerik.Web.UI.RadTreeViewContextMenuEventArgs e)
    {
        RadTreeNode node = e.Node;
        string nodeMenuClick = e.MenuItem.Value;

        switch (nodeMenuClick)
        {
            case "Chuyển xử lý":

                //Create a clone based on the clicked node
                RadTreeNode duplicate = node.Clone();
                // The clone's text is prefixed with "Phê duyệt " and keeps the original's other
                // properties.
                duplicate.Text = string.Format("Phê duyệt {0}", node.Text);
                node.InsertAfter(duplicate);

                //Change the value of the cloned node
                duplicate.Value = duplicate.GetFullPath("/");

                //Select the cloned node
                duplicate.Selected = true;
                break;
            case "Cho ý kiến":
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Closes each selected record where the signed-in account is the chair. It sets TrangThai to
    /// 3, which falls outside the grid's TrangThai 8 filter, and appends a "Kết thúc" entry to both
    /// the log and the opinion XML.
    /// </summary>
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected == true)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    VOfficeProject.VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);

                    // Records chaired by someone else are skipped without any message.
                    if (row.NguoiChuTri == User.Identity.Name)
                    {
                        row.TrangThai = 3;

                        //Bo sung nhat ky ket thuc
                        clsNhatKy objNhatKy = new clsNhatKy();
                        List<clsNhatKy> oListLog = XuLy.Convert_NhatKy_toList(row.vbdLog);
                        // Log entries are numbered one past the current count, so four entries
                        // give the new one STT "5". The opinion entry below takes the current
                        // count as its STT.
                        objNhatKy.STT = (oListLog.Count() + 1).ToString();
                        objNhatKy.ID = Guid.NewGuid().ToString();
                        objNhatKy.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        objNhatKy.UserName = User.Identity.Name;
                        objNhatKy.Time = DateTime.Now;
                        objNhatKy.Title = "Kết thúc";
                        oListLog.Add(objNhatKy);
                        row.vbdLog = XuLy.Convert_NhatKy_ToXML(oListLog);

                        //Bo sung y kien
                        List<clsYKienXuLy> oListYKien = XuLy.Convert_YKienXuLy_toList(row.YKienXuLy);
                        clsYKienXuLy objYkien = new clsYKienXuLy();
                        objYkien.STT = oListYKien.Count().ToString();
                        objYkien.Id = Guid.NewGuid().ToString();
                        objYkien.User = objNhatKy.User;
                        objYkien.UserName = User.Identity.Name;
                        objYkien.Time = DateTime.Now;
                        objYkien.Title = "Kết thúc";
                        oListYKien.Add(objYkien);
                        row.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(oListYKien);

                        // Each closed record is saved on its own, so earlier rows stay saved even
                        // if a later row fails.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the handler at once, skipping the final save and the grid
                    // rebind.
                    return;
                }
            }
        }
        db.SubmitChanges();
        // The rebind removes the closed records, since they no longer have TrangThai 8.
        RadGrid1.Rebind();
    }
}
