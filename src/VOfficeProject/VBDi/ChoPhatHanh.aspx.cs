/*
 * Lists outgoing documents with status 3 whose drafting unit is one of the current user's
 * departments, and shows the selected one's details, attachments, journal, opinions and
 * processing-flow tree. RadGrid1_NeedDataSource builds the grid query. On first load
 * RadGrid1_PreRender selects the first row, and later SelectedIndexChanged calls bindSelected.
 * bindSelected fills the labels, records the user as a viewer, rebinds the journal and opinion
 * lists (which re-read XML columns of the same row) and builds the tree from the flow XML. Row
 * commands toggle a per-user favorite, finish a document or recall it, each editing
 * semicolon-delimited user lists or XML columns through the one data context that Page_Load
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Xml;
using System.IO;
using System.Data.SqlTypes;
using System.Data.Linq;
using System.Web.Security;
using System.Net.Sockets;
using System.Web.DynamicData;

namespace VOfficeProject.VBDi
{
    public partial class ChoPhatHanh : System.Web.UI.Page
    {
        public string mnuString = "";
        /// <summary>
        /// Assigned in Page_Load, which runs before control events in the page lifecycle, so every
        /// handler in a request reads and submits through this one context.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A new context for every request, so tracked entities and pending changes never carry
            // over between postbacks.
            db = new DataClassesDataContext();


            // The group-to-role mapping runs only on the first render and fills a list local to
            // this block.
            if (!IsPostBack)
            {
                clsSession sess = new clsSession();
                // Group names that match no case are skipped, and both "Phó trưởng phòng" and
                // "LDP" map to the same key "truongphong".
                List<Group> gr = sess.getGroupsByUserName(Page.User.Identity.Name);
                List<string> strRoles = new List<string>();
                foreach (Group g in gr)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            strRoles.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            strRoles.Add("donvi");
                            break;
                        case "Văn thư":
                            strRoles.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            strRoles.Add("tonghop");
                            break;
                        case "CVP":
                            strRoles.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            strRoles.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            strRoles.Add("truongphong");
                            break;
                    }
                }

                // On the first render both of these controls start hidden.
                hlChuyenXuLy.Visible = false;
                LinkButton1.Visible = false;
            }
        }
       
        /// <summary>
        /// Parses the flow XML into a flat list that the tree binds through NodeID/ParentNode
        /// links. Each LuongXuLy element becomes one node, and each present DaDoc, DaChoYKien,
        /// TrangThai or CongViec value becomes an extra child under it. For example, NodeID "abc"
        /// with a DaDoc value gets a child "abcDaDoc" whose ParentNode is "abc".
        /// </summary>
        void loadTreeView(String xmlString)
        {

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);

            // NodeID and Title are read without null checks, so a LuongXuLy element missing either
            // throws a NullReferenceException.
            XmlNodeList lst = doc.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> rlvLst = new List<clsLuongXuLy>();
            foreach (XmlNode node in lst)
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = node["NodeID"].InnerText;
                item.Title = node["Title"].InnerText;
                // IsEmpty is true only for a self-closing element such as <DaDoc/>. An element
                // written as <DaDoc></DaDoc> still passes and yields an empty string, not null.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty) item.ParentNode = node["ParentNode"].InnerText;
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty) item.RoleID = node["RoleID"].InnerText;
                if (node["Roles"] != null && !node["Roles"].IsEmpty) item.Roles = node["Roles"].InnerText;
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty) item.DaDoc = node["DaDoc"].InnerText;
                // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for to give
                // opinion nodes the orange style.
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty) item.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty) item.TrangThai = node["TrangThai"].InnerText;
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty) item.CongViec = node["CongViec"].InnerText;
                rlvLst.Add(item);
                // Children are appended right after their parent, and only for fields that were
                // set above and so are non-null.
                if (item.DaDoc != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    rlvLst.Add(child);
                }
                if (item.DaChoYKien != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    rlvLst.Add(child);
                }
                if (item.TrangThai != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    rlvLst.Add(child);
                }
                if (item.CongViec != null)
                {
                    clsLuongXuLy child = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    rlvLst.Add(child);
                }

            }
            rtvLuongXuLy.DataSource = rlvLst;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a status child with no RoleID, so NodeDataBound's role switch gives it no icon.
        /// </summary>
        clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }
        /// <summary>
        /// Only on the first render does this select the first row and fill the detail panel. After
        /// that, selection changes go through RadGrid1_SelectedIndexChanged.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                    bindSelected();
                }
            }
        }
        /// <summary>
        /// Needs a selected grid row, because SelectedItems[0] throws when none is selected. It
        /// loads that row's record and fills every detail label and list. On a user's first view it
        /// also records them as a viewer and stamps their flow nodes as read.
        /// </summary>
        void bindSelected()
        {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Convert.ToDateTime of a null value gives DateTime.MinValue, so a missing date shows
            // as 01/01/0001.
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");

            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            { 
                lblTrichYeu.Text = detail.TrichYeu;  
            }
            else {lblTrichYeu.Text = "";}
            DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblLoaiVanBan.Text = lvb.TenLoaiVanBan;
            }
            lblTraLoiVB.Text = "";
            // TraLoiCongVan holds incoming-document ids separated by ';' and is parsed only when
            // it contains a ';'. For "12;15;", records 12 and 15 are looked up, and the label
            // becomes "S12, S15, " before trimming, where S is each record's SoGhiSo.
            if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
            {
                string[] strArr = detail.TraLoiCongVan.Split(';');
                foreach (string id in strArr)
                {
                    try
                    {
                        // Skips the empty entry after a trailing ';'. A non-numeric entry throws
                        // in ToInt32, and the empty catch skips it.
                        if (id.Length > 0)
                        {
                            int idTL = Convert.ToInt32(id);
                            VanBanDen_garlero vbTL = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == idTL);
                            if (vbTL != null) lblTraLoiVB.Text += vbTL.SoGhiSo + ", ";
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                // Removes the trailing ", " added after the last number.
                if (lblTraLoiVB.Text.Length > 1)
                {
                    lblTraLoiVB.Text = lblTraLoiVB.Text.Substring(0, lblTraLoiVB.Text.Length - 2);
                }
            }
            // Attachments are matched by VanBanFileId equal to the document Id. With no files,
            // targetHref stays null.
            var vbfiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string targetHref = null;

            foreach (var vbf in vbfiles)
            {
                // Path and name are encoded before they go into the link markup. Each link is
                // followed by a comma.
                targetHref += "<a href='" + HttpUtility.HtmlAttributeEncode(vbf.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(vbf.Name) + "</a>,";
            }

            if (vbfiles != null) lblDinhKem.Text = targetHref;
            else lblDinhKem.Text = "";

            //Thêm vào người đã xem
            bool flag = false;
            // DanhSachNguoiXem stores accounts as "name;" entries, so membership is tested with
            // the trailing separator.
            if (detail.DanhSachNguoiXem != null)
            {
                flag = (detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";"));
            }
            // Runs only on the user's first view. It appends them to the viewer list and marks as
            // read each flow node whose NodeID contains their account, then saves, so later views
            // change nothing.
            if (!flag)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                List<clsLuongXuLy> lst = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy item in lst)
                {
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        // An existing DaDoc shorter than 3 characters counts as unread and is
                        // overwritten with the read timestamp.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lst);
                db.SubmitChanges();
            }
            // Rebinding raises the lists' NeedDataSource handlers, which re-read the selected row
            // from the database.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            // Uses the possibly just-updated LuongXuLy, so the new read mark shows in the tree at
            // once.
            loadTreeView(detail.LuongXuLy);
            // Un-bolds the row on screen to match the viewer entry just recorded, because
            // ItemDataBound bolds rows the user has not viewed.
            int x = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            RadGrid1.MasterTableView.Items[x].Font.Bold = false;
            // The recall link appears only for the person recorded as chairing the document.
            lnkThuHoi.Visible = detail.NguoiChuTri != null && detail.NguoiChuTri.Equals(User.Identity.Name);
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returns to the first page so a shorter result set is not hidden behind a page index
            // past its end.
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.CurrentPageIndex = 0;
            }
            RadGrid1.Rebind();
        }
        /// <summary>
        /// Builds the grid query. The user's directory entry supplies PhongBan as ';'-separated
        /// entries, and the text after the first '#' in each is a department. For example, "a#Phòng
        /// A;b#Phòng B" gives ["Phòng A", "Phòng B"].
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                searchS = txtSearchKey.Text;

            DanhBa db2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            List<string> phongLst = new List<string>();
            // The list is filled only when PhongBan contains a ';'. With no entry, or a single
            // entry and no ';', phongLst stays empty and the grid shows no rows.
            if (db2 != null && db2.PhongBan != null && db2.PhongBan.Contains(';'))
            {
                foreach(var x2 in db2.PhongBan.Split(';'))
                {
                    string findPB = "";
                    if (x2.Contains('#'))
                    {
                        findPB = x2.Substring(x2.IndexOf('#') + 1);
                        phongLst.Add(findPB);
                    }
                         
                }
            }

            // Keeps status-3 documents that either match the search (exact SoVanBanDi, or a
            // substring of the other text fields) or have no search at all, and whose drafting
            // unit is in phongLst. Results are newest first. LINQ to SQL turns phongLst.Contains
            // into an SQL IN list.
            var joined = from vbd in db.VanBanDi_nqts
                         join lvb in db.DM_LoaiVanBans
                             on vbd.LoaiVanBanId equals lvb.Id
                         where vbd.TrangThai == 3 && (((searchS == null)) || (searchS != null && (vbd.SoVanBanDi == searchS || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS))) && phongLst.Contains(vbd.DonViSoanThao.ToString()))
                         orderby vbd.NgayChuyen descending
                         select new
                         {
                             // Id is the grid's data key, and NguoiChuTri, DanhSachNguoiXem and
                             // VanBanDanhDau feed the columns that RadGrid1_ItemDataBound reads by
                             // name.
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
            RadGrid1.DataSource = joined;
        }

        /// <summary>
        /// Handles client-side Ajax requests by argument. "Rebind" clears sorting and grouping and
        /// reloads. "RebindAndNavigate" also jumps to the last page, using the PageCount from
        /// before the reload.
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
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();

            }
        }
        /// <summary>
        /// Builds a two-node flow: a ";root;" root and one child under it. The child's NodeID is
        /// the current user's account, but its title comes from the user looked up by the name
        /// argument plus "(Người gửi)", which NodeDataBound matches to pick the sender icon.
        /// </summary>
        List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            clsLuongXuLy item0 = new clsLuongXuLy();
            item0.NodeID = ";root;";
            item0.Title = "Luồng xử lý";
            lst.Add(item0);

            clsLuongXuLy item1 = new clsLuongXuLy();
            item1.NodeID = User.Identity.Name;
            item1.ParentNode = ";root;";
            User un = db.Users.FirstOrDefault(o => o.Account == name);
            item1.Title = un.Name + "(Người gửi)";
            lst.Add(item1);
            return lst;
        }
        /// <summary>
        /// Parses the selected document's YKienXuLy XML into opinion entries. STT, ID, User,
        /// UserName, Time, Title, Body and ATT must all exist in each DSYKienXuLy element, or the
        /// indexer returns null and the access throws. The DataSource is set only when at least one
        /// entry was read.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(detail.YKienXuLy);

                XmlNodeList lst = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> rlvLst = new List<clsYKienXuLy>();
                foreach (XmlNode node in lst)
                {
                    clsYKienXuLy item = new clsYKienXuLy();
                    item.STT = node["STT"].InnerText;
                    item.Id = node["ID"].InnerText;
                    item.User = node["User"].InnerText;
                    item.UserName = node["UserName"].InnerText;
                    // Convert.ToDateTime parses with the current culture, so the stored time text
                    // must match it.
                    item.Time = Convert.ToDateTime(node["Time"].InnerText);
                    item.Title = node["Title"].InnerText;
                    if (!node["Body"].IsEmpty) item.Body = node["Body"].InnerText;
                    if (!node["ATT"].IsEmpty)
                    {
                        // Strips the "@;#" and then the ";#" markers. For example, "a.pdf;#"
                        // becomes "a.pdf". Only the in-memory XmlDocument changes, not the stored
                        // column.
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                            item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                    }
                    rlvLst.Add(item);
                }
                if (rlvLst.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = rlvLst;
                }
            }
        }

        /// <summary>
        /// Same pattern as the opinion list, but over the vbdLog XML's Logs elements. Here Body is
        /// read unconditionally, and NhomXuLy and NguoiChuTri must also exist.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(detail.vbdLog);

                XmlNodeList lst = doc.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> rlvLst = new List<clsNhatKy>();
                foreach (XmlNode node in lst)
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
                            item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                    }
                    // When a processing group is recorded, it is shown in a highlighted table with
                    // the group and chair text HTML-encoded.
                    if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
                        item.NhomXuLy = @"<table  style=""background-color: navajowhite; width: 100%""><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + @"</td> </tr><tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + @"</td> </tr> </tbody> </table>";


                    rlvLst.Add(item);
                }
                if (rlvLst.Count() > 0)
                {
                    rlvNhatKy.DataSource = rlvLst;
                }
            }
        }

        /// <summary>
        /// Styles each row for the current user. The flag shows only when they chair the document,
        /// the row is bold until their "name;" appears in the viewer list, and the star is lit when
        /// they appear in the favorites list.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                if (dataItem["NguoiChuTri"].Text == User.Identity.Name)
                {
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataItem["ct"].Controls[0].Visible = false;
                }
                if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataItem.Font.Bold = (!dataItem["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";"));
                }
                else
                {
                    dataItem.Font.Bold = true;
                }
                if (dataItem["VanBanDanhDau"].Text.Length > 0 && dataItem["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }
        /// <summary>
        /// Toggles the current user in VanBanDanhDau, a list of "name;" entries. Prefixing ';'
        /// makes the first entry matchable as a whole. For example, removing "tuan" from
        /// "an;tuan;": ";an;tuan;" becomes ";an;", and Substring(1) gives "an;".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                if (vb.VanBanDanhDau != null && (";" + vb.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    vb.VanBanDanhDau = (";" + vb.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else
                {
                    // Adding appends "name;", or starts the list when the column is null.
                    if (vb.VanBanDanhDau != null) vb.VanBanDanhDau += User.Identity.Name + ";";
                    else vb.VanBanDanhDau = User.Identity.Name + ";";
                }
                db.SubmitChanges();
                // Reloading re-runs ItemDataBound so the star image reflects the saved list.
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Picks the node icon from RoleID, and the root and "Người gửi" checks come after it so
        /// they override it. It styles opinion children orange, shows TrangThai as the tooltip, and
        /// expands the path to every node whose NodeID contains the user's account.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            // Disables the context menu on every data-bound node.
            e.Node.EnableContextMenu = false;
            switch (item.RoleID)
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
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else
            {
                if (item.Title.Contains("Người gửi"))
                {
                    e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
                }
            }
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (item.TrangThai != null)
            {
                e.Node.ToolTip = item.TrangThai;
            }
            if (item.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Walks up through parents, expanding each, until it reaches a level-0 node.
        /// </summary>
        void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        /// <summary>
        /// "Chuyển xử lý" clones the clicked node, prefixes its text with "Phê duyệt", inserts it
        /// as the next sibling, sets its Value to its slash-separated path and selects it. "Cho ý
        /// kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode item = e.Node;
            string argument = e.MenuItem.Value;
            switch (argument)
            {
                case "Chuyển xử lý":
                    RadTreeNode addedNode = item.Clone();
                    addedNode.Text = string.Format("Phê duyệt {0}", item.Text);
                    item.InsertAfter(addedNode);
                    addedNode.Value = addedNode.GetFullPath("/");
                    addedNode.Selected = true;
                    break;
                case "Cho ý kiến":
                    break;
            }
        }
        /// <summary>
        /// For each selected row the user chairs, this sets status 3, appends a "Kết thúc" entry to
        /// both the journal and the opinion XML, and saves. Rows chaired by others are left alone.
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
                        VanBanDi_garlero vanBanDi_Garlero = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vanBanDi_Garlero.NguoiChuTri == User.Identity.Name)
                        {
                            vanBanDi_Garlero.TrangThai = 3;
                            clsNhatKy newNK = new clsNhatKy();
                            List<clsNhatKy> lstNK = XuLy.Convert_NhatKy_toList(vanBanDi_Garlero.vbdLog);
                            // Journal entries are numbered one past the existing count, so with 2
                            // entries the new STT is "3".
                            newNK.STT = (lstNK.Count() + 1).ToString();
                            newNK.ID = Guid.NewGuid().ToString();
                            newNK.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            newNK.UserName = User.Identity.Name;
                            newNK.Time = DateTime.Now;
                            newNK.Title = "Kết thúc";
                            lstNK.Add(newNK);
                            vanBanDi_Garlero.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);

                            List<clsYKienXuLy> lstYK = XuLy.Convert_YKienXuLy_toList(vanBanDi_Garlero.YKienXuLy);
                            clsYKienXuLy newYK = new clsYKienXuLy();
                            // The opinion entry's STT is the count before adding, so with 2
                            // existing opinions it gets "2".
                            newYK.STT = (lstYK.Count()).ToString();
                            newYK.Id = Guid.NewGuid().ToString();
                            newYK.User = newNK.User;
                            newYK.UserName = User.Identity.Name;
                            newYK.Time = DateTime.Now;
                            newYK.Title = "Kết thúc";
                            lstYK.Add(newYK);
                            vanBanDi_Garlero.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYK);
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception leaves the handler at once. Rows already saved stay saved,
                        // and later rows and the grid reload are skipped.
                        return;
                    }
                }
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Recalls each selected row that still has status 3 and is chaired by the current user,
        /// skipping all others. It appends "Thu hồi" to both the journal and the opinions, sets
        /// status 99, clears NhomTruoc, and leaves only the user in DanhSachNguoiChuaXuLy.
        /// </summary>
        protected void lnkThuHoi_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected == true)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        // A document no longer at status 3 returns null here and is skipped on the
                        // next line.
                        VanBanDi_garlero vanBanDi_Garlero = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 3);
                        if (vanBanDi_Garlero == null || vanBanDi_Garlero.NguoiChuTri == null || !vanBanDi_Garlero.NguoiChuTri.Equals(User.Identity.Name)) continue;
                        List<clsNhatKy> lstNK = XuLy.Convert_NhatKy_toList(vanBanDi_Garlero.vbdLog);
                        clsNhatKy newNK = new clsNhatKy()
                        {
                            STT = (lstNK.Count + 1).ToString(),
                            ID = Guid.NewGuid().ToString(),
                            User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name,
                            UserName = User.Identity.Name,
                            Time = DateTime.Now,
                            Title = "Thu hồi",
                            Body = "Thu hồi"
                        };
                        lstNK.Add(newNK);
                        vanBanDi_Garlero.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);

                        List<clsYKienXuLy> lstYK = XuLy.Convert_YKienXuLy_toList(vanBanDi_Garlero.YKienXuLy);
                        clsYKienXuLy newYK = new clsYKienXuLy()
                        {
                            STT = (lstYK.Count + 1).ToString(),
                            Id = Guid.NewGuid().ToString(),
                            User = newNK.User,
                            UserName = User.Identity.Name,
                            Time = DateTime.Now,
                            Title = "Thu hồi",
                            Body = "Thu hồi"
                        };
                        lstYK.Add(newYK);
                        vanBanDi_Garlero.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYK);
                        // Status 99 takes the document out of this page's status-3 list once the
                        // grid reloads.
                        vanBanDi_Garlero.TrangThai = 99;
                        vanBanDi_Garlero.NhomTruoc = null;
                        vanBanDi_Garlero.DanhSachNguoiChuaXuLy = User.Identity.Name + ";";

                        db.SubmitChanges();
                    }
                    catch (Exception)
                    {
                        // As in hlKetThuc_Click, an exception ends the handler without reloading
                        // the grid. Rows saved before it stay recalled.
                        return;
                    }
                }
            }
            RadGrid1.Rebind();
        }
    }
}
