/*
 * Lists outgoing-document rows (VanBanDi_nqts with TrangThai 5) in a grid, shows the selected
 * row's details, and draws its processing flow as a tree alongside two list views, all built from
 * XML stored on that row. Page_Load runs on every request and maps the user's groups to role keys,
 * which it stores in Session under "Quyen" plus a random page ID kept in ViewState. The grid's
 * data source reads those keys later in the request. Selecting a row runs bindSelected, which
 * fills the labels, records the user as a viewer, saves, then rebinds the log and opinion lists
 * and builds the tree. Row commands toggle the user's favourite mark, and hlKetThuc closes records
 * the user chairs, appending entries to both XML logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web.SessionState;
using System.Xml;
using System.IO;
using System.Data.OleDb;
using System.Data;
using System.Net.Mail;
using System.Data.Linq;

namespace VOfficeProject.VBDi
{
    public partial class VBChoKy : System.Web.UI.Page
    {
        public string mnuString = "";

        /// <summary>
        /// Created anew in Page_Load on each request and shared by every handler. Changes to loaded
        /// rows reach the database only through SubmitChanges.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The ID is made only on the first GET and then carried in ViewState, so the session
            // key stays the same for this page across postbacks. Two open copies of the page get
            // different keys and keep their role lists apart.
            if (!IsPostBack)
            {
                ViewState["_PageID"] = new Random().Next().ToString();
            }

            db = new DataClassesDataContext();
            clsSession x = new clsSession();

            List<Group> gps = x.getGroupsByUserName(Page.User.Identity.Name);

            var roles = new List<String>();
            // Each known group name adds one role key, and several names share a key, e.g. "PCVP"
            // and "CVP" both give "chanhvanphong". Unknown names add nothing. Duplicate keys do no
            // harm because every check below only tests Count() > 0.
            foreach (Group gp in gps)
            {
                switch (gp.Name)
                {
                    case "Chuyên viên":
                        roles.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        roles.Add("donvi");
                        break;
                    case "Văn thư":
                        roles.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        roles.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        roles.Add("chanhvanphong");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        roles.Add("truongphong");
                        break;
                    case "Lãnh đạo":
                        roles.Add("lanhdao");
                        break;
                }
            }
            // The list is rebuilt and overwritten on every request, postbacks included, so role
            // changes take effect on the next request.
            Session["Quyen" + ViewState["_PageID"]] = roles;
            // These links are only ever switched on here, never hidden: "lanhdao" shows the return
            // and approve links, and "tonghop" shows the update link.
            if (roles.Where(o => o =="lanhdao" ).Count() > 0)
            {
                hlTraLai.Visible = true;
                hlKyDuyet.Visible = true;
            }
            if (roles.Where(o => o == "tonghop").Count() > 0)
            {
                hlCapNhat.Visible = true;
            }
        }
        /// <summary>
        /// Turns flow XML into a flat list for the tree. Each LuongXuLy element becomes a node, and
        /// each of its optional DaDoc, DaChoYKien, TrangThai or CongViec values becomes an extra
        /// child node whose ID is the parent ID plus that element name. For example, NodeID "a"
        /// with DaDoc text gives a child "aDaDoc" whose parent is "a". NodeID and Title must be
        /// present, because node["NodeID"] returns null when the element is missing and InnerText
        /// then throws.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList lxl = doc.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> lxls = new List<clsLuongXuLy>();

            foreach (XmlNode node in lxl)
            {
                clsLuongXuLy lx = new clsLuongXuLy();
                lx.NodeID = node["NodeID"].InnerText;
                lx.Title = node["Title"].InnerText;
                // A missing element or a self-closed one (IsEmpty) leaves the property null, and a
                // null property adds no child node below.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    lx.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    lx.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    lx.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    lx.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for when it
                    // gives the node the orange CSS class.
                    lx.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    lx.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    lx.CongViec = node["CongViec"].InnerText;
                }
                // The parent is added before its derived children, which then follow in a fixed
                // order: DaDoc, DaChoYKien, TrangThai, CongViec.
                lxls.Add(lx);
                if (lx.DaDoc != null)
                {
                    clsLuongXuLy item = newItem(lx.NodeID + "DaDoc", lx.DaDoc, lx.NodeID);
                    lxls.Add(item);
                }
                if (lx.DaChoYKien != null)
                {
                    clsLuongXuLy item = newItem(lx.NodeID + "DaChoYKien", lx.DaChoYKien, lx.NodeID);
                    lxls.Add(item);
                }
                if (lx.TrangThai != null)
                {
                    clsLuongXuLy item = newItem(lx.NodeID + "TrangThai", lx.TrangThai, lx.NodeID);
                    lxls.Add(item);
                }
                if (lx.CongViec != null)
                {
                    clsLuongXuLy item = newItem(lx.NodeID + "CongViec", lx.CongViec, lx.NodeID);
                    lxls.Add(item);
                }
            }

            rtvLuongXuLy.DataSource = lxls;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Derived items get only an ID, a title and a parent. Their RoleID stays null, so the
        /// RoleID switch in NodeDataBound sets no image, and their TrangThai stays null, so they
        /// get no tooltip.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }
        /// <summary>
        /// Runs only on the first render, after NeedDataSource has filled the grid. It selects the
        /// first row and shows its details. On postbacks the selection changes through
        /// SelectedIndexChanged instead.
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
        /// Needs at least one selected grid row, since SelectedItems[0] throws otherwise. Both
        /// callers meet this: PreRender selects a row first, and SelectedIndexChanged fires on a
        /// selection.
        /// </summary>
        private void bindSelected()
        {
            // The grid's DataKeyNames must include "Id" for GetDataKeyValue to return the key.
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // A null NgayChuyen goes to Convert.ToDateTime as a null object, which gives
            // DateTime.MinValue, so the label shows 01/01/0001.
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

            // When link rows exist, TraLoiCongVan is shown as stored text. Otherwise it is read as
            // ';'-separated VanBanDen IDs whose SoGhiSo values are joined, e.g. "12;15;" gives ids
            // 12 and 15 and the label "SoA;SoB".
            if (db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id).Count() > 0) //Trả lời nhiều văn bản
            {
                lblTraLoiVB.Text = detail.TraLoiCongVan;
            }
            else
            {
                ///// Hiện thị văn bản liên quan
                List<Int64> idList = new List<Int64>();
                // Only text that contains ';' is parsed, so a lone "12" gives an empty list. Parts
                // that are not numbers throw in Convert and are skipped by the empty catch.
                if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
                {
                    string[] ids = detail.TraLoiCongVan.Split(';');
                    foreach (String id in ids)
                    {
                        if (id.Length > 0)
                        {
                            try
                            {
                                idList.Add(Convert.ToInt32(id));
                            }
                            catch (Exception e1)
                            {
                            }
                        }
                    }
                }
                // The local list's Contains becomes an IN filter in SQL. An empty list matches no
                // rows, so the label ends up empty.
                IQueryable<VanBanDen_garlero> lienQuan = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                String text = "";
                foreach (var vbTraLoi in lienQuan)
                {
                    text += vbTraLoi.SoGhiSo + ";";
                }
                text = text.TrimEnd(';');
                lblTraLoiVB.Text = text;
            }
            // Each attachment becomes an HTML-encoded link opening in a new window, followed by a
            // comma. With no files linkDinhKem stays null, and the label is then set to null text.
            var list = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            String linkDinhKem = null;
            foreach (var item in list)
            {
                linkDinhKem += "<a href='" + HttpUtility.HtmlEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>,";
            }
            if (list != null)
            {
                lblDinhKem.Text = linkDinhKem;
            }
            else
            {
                lblDinhKem.Text = "";
            }
            // DanhSachNguoiXem holds account names, each ending in ';'. The user counts as a
            // viewer when "name;" appears anywhere in it.
            bool daXem = false;
            if (detail.DanhSachNguoiXem != null)
            {
                daXem = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            // Only on the first view: the name is appended, and each flow entry whose NodeID
            // contains the account gets a timestamped "Đã đọc" mark if its DaDoc is null or
            // shorter than 3 characters. Later views skip this and change nothing.
            if (!daXem)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                List<clsLuongXuLy> lxlList = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy lxl in lxlList)
                {
                    if (lxl.NodeID.Contains(User.Identity.Name))
                    {
                        if (lxl.DaDoc == null || lxl.DaDoc.Length < 3)
                        {
                            lxl.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lxlList);
                // One call saves both the viewer list and the rewritten flow XML. loadTreeView
                // below reads the updated detail.LuongXuLy, so the new read mark shows at once.
                db.SubmitChanges();
            }
            // The data sources of both list views read SelectedItems again and reload the same row
            // from the database.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            loadTreeView(detail.LuongXuLy);

            // The row is now read, so its bold is cleared in place. ItemDataBound computes the
            // same state from DanhSachNguoiXem on the next rebind.
            int Index = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
            RadGrid1.MasterTableView.Items[Index].Font.Bold = false;
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        /// <summary>
        /// Resets to page 0 so a smaller result set is not hidden behind a page index past its end.
        /// Rebind raises NeedDataSource, which reads txtSearchKey.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
                RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // An empty search box leaves searchS null, which turns off every search condition in
            // the query.
            var searchS = (String)null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;

            }
            // Page_Load runs earlier in every request and writes this entry under the same page
            // ID, so the list is present here.
            List<String> quyen = (List<String>)Session["Quyen" + ViewState["_PageID"]];

            var isChanhVanPhong = false;
            // "chanhvanphong", "tonghop" and "vanthu" see every matching record. Other users see
            // only rows whose NguoiKy equals their account.
            if (quyen.Where(o => o == "chanhvanphong" || o == "tonghop" || o == "vanthu").Count() > 0)
            {
                isChanhVanPhong = true;
            }
            // Only rows with TrangThai 5 and NgayChuyen on or after this cutoff are listed. The
            // inner join with DM_LoaiVanBans drops rows that have no matching type. The search
            // matches SoVanBanDi exactly but the text columns as substrings, so "12" matches
            // number 12 but not 120, yet it matches any TrichYeu containing "12".
            DateTime gioihanNgay = new DateTime(2018, 1, 1);
            var query = from vbd in db.VanBanDi_nqts
                        join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                        where vbd.TrangThai == 5 && vbd.NgayChuyen >= gioihanNgay
                        where (isChanhVanPhong || vbd.NguoiKy.Equals(this.User.Identity.Name))
                        && (searchS == null ||
                        (searchS != null &&
                        (vbd.SoVanBanDi.ToString().Equals(searchS) ||
                        vbd.SoGhiSo.Contains(searchS) ||
                        vbd.DonViSoanThao.Contains(searchS) ||
                        vbd.TrichYeu.Contains(searchS) ||
                        vbd.TrichYeuKhongDau.Contains(searchS) ||
                        vbd.KyNhan.Contains(searchS)))
                        )
                        orderby vbd.Id descending
                        select new
                        {
                            // DanhSachNguoiXem, VanBanDanhDau and NguoiChuTri are projected so
                            // that ItemDataBound can read them from grid cells.
                            Id = vbd.Id,
                            TheLoaiId = vbd.TheLoaiId,
                            DanhSachNguoiXem = vbd.DanhSachNguoiXem,
                            VanBanDanhDau = vbd.VanBanDanhDau,
                            SoVanBanDi = vbd.SoVanBanDi,
                            SoGhiSo = vbd.SoGhiSo,
                            DonViSoanThao = vbd.DonViSoanThao,
                            NgayChuyen = vbd.NgayChuyen,
                            TrichYeu = vbd.TrichYeu,
                            NguoiChuTri = vbd.NguoiChuTri,
                            KyNhan = vbd.KyNhan,
                            TenLoaiVanBan = lvb.TenLoaiVanBan,
                        };
            // The query is deferred and runs when the grid binds, with the grid's paging and
            // sorting applied to it.
            RadGrid1.DataSource = query;
        }
        /// <summary>
        /// Handles arguments sent from client script. Both clear sorting and grouping before
        /// rebinding. Any other argument does nothing.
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
                // PageCount comes from the data bound before this request, so the jump targets the
                // last page of the previous result.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// Builds the opinion list from the selected row's YKienXuLy XML, with one item per
        /// DSYKienXuLy element. Body and ATT are tested with IsEmpty, so those elements must exist
        /// even when empty, or the access throws.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero selectedItem = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(selectedItem.YKienXuLy);
                XmlNodeList lxl = doc.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> lxls = new List<clsYKienXuLy>();

                foreach (XmlNode node in lxl)
                {
                    clsYKienXuLy lx = new clsYKienXuLy();
                    lx.STT = node["STT"].InnerText;
                    lx.Id = node["ID"].InnerText;
                    lx.User = node["User"].InnerText;
                    lx.UserName = node["UserName"].InnerText;
                    lx.Time = Convert.ToDateTime(node["Time"].InnerText);
                    lx.Title = node["Title"].InnerText;
                    if (!node["Body"].IsEmpty)
                    {
                        lx.Body = node["Body"].InnerText;
                    }
                    if (!node["ATT"].IsEmpty)
                    {
                        // Strips the "@;#" and ";#" markers, e.g. "a.pdf;#" becomes "a.pdf". This
                        // only changes the in-memory document and is never saved.
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            lx.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    lxls.Add(lx);

                }
                // With no entries the DataSource is left unset.
                if (lxls.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = lxls;
                }

            }
        }

        /// <summary>
        /// Builds the log list from the selected row's vbdLog XML, one item per Logs element.
        /// Unlike the opinion list, Body is read without an IsEmpty check, so every log element
        /// must carry it.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero selectedItem = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(selectedItem.vbdLog);
                XmlNodeList lxl = doc.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> lxls = new List<clsNhatKy>();

                foreach (XmlNode node in lxl)
                {
                    clsNhatKy lx = new clsNhatKy();
                    lx.STT = node["STT"].InnerText;
                    lx.ID = node["ID"].InnerText;
                    lx.User = node["User"].InnerText;
                    lx.UserName = node["UserName"].InnerText;
                    lx.Time = Convert.ToDateTime(node["Time"].InnerText);
                    lx.Title = node["Title"].InnerText;
                    lx.Body = node["Body"].InnerText;
                    if (!node["ATT"].IsEmpty)
                    {
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            lx.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    // The group-info table is added only when NhomXuLy has text. NguoiChuTri may
                    // be empty, but the element must exist because IsEmpty is read on it.
                    if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
                    {
                        lx.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\">" +
                            "<tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>" +
                            "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr>" +
                            "<tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr>" +
                            " </tbody> </table>";
                    }
                    lxls.Add(lx);
                }
                if (lxls.Count() > 0)
                {
                    rlvNhatKy.DataSource = lxls;
                }
            }
        }

        /// <summary>
        /// Reads cells by column unique name, so the grid must define NguoiChuTri,
        /// DanhSachNguoiXem, VanBanDanhDau, ct and Farvorite columns.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                // The flag shows only on rows the current user chairs, and the image control is
                // hidden on all other rows.
                if (dataBoundItem["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    (dataBoundItem["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataBoundItem["ct"].Controls[0].Visible = false;
                }
                // Rows stay bold (unread) while the viewer list is empty or lacks "name;".
                // bindSelected's viewer update removes the bold after the next bind.
                if (dataBoundItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataBoundItem.Font.Bold = !dataBoundItem["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }

                else
                {
                    dataBoundItem.Font.Bold = true;
                }

                // A lit star marks rows that have "name;" in VanBanDanhDau, which the Farvorite
                // command toggles.
                if (dataBoundItem["VanBanDanhDau"].Text.Length > 0 && dataBoundItem["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    (dataBoundItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (dataBoundItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }
        /// <summary>
        /// Toggles the user in the ';'-terminated VanBanDanhDau list. Adding a leading ';' makes
        /// the match bounded on both sides, e.g. "an;tran;" for user "an" becomes ";an;tran;", the
        /// replace gives ";tran;", and Substring(1) leaves "tran;".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                if (detail.VanBanDanhDau != null && (";" + detail.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    detail.VanBanDanhDau = (";" + detail.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (detail.VanBanDanhDau != null)
                {
                    detail.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    detail.VanBanDanhDau = User.Identity.Name + ";";
                }
                // Saves first, then rebinds so ItemDataBound redraws the star from the stored
                // list.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Runs once for each item in the list from loadTreeView. Only nodes titled with "Ký duyệt"
        /// keep the approval context menu, and the RoleID switch picks an icon. RoleID values
        /// without a case keep the default image.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            if (item.Title.Contains("Ký duyệt"))
            {
                e.Node.ContextMenuID = "PheDuyetContextMenu";
            }
            else
            {
                e.Node.EnableContextMenu = false;
            }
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
                case ";ct;":
                case "ct": 
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";Phê duyệt;":
                case ";Giao việc;":
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }

            // Placed after the switch so that root and sender icons override any role icon.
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
            // Derived child IDs start with the parent NodeID, so the user's own detail nodes also
            // match and expand the same path.
            if (item.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node and then each ancestor in turn, stopping at level 0.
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
        /// Closes every selected record the user chairs: it sets TrangThai to 3 and appends "Kết
        /// thúc" entries to both XML logs. Closed rows no longer pass the TrangThai == 5 filter, so
        /// they drop out of the grid after the rebind. Records chaired by someone else are skipped
        /// silently.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected == true)
                {

                    try
                    {
                        // Each record is saved on its own. An exception returns at once, so
                        // earlier records stay saved, later ones are not processed and the grid is
                        // not rebound.
                        int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vb.NguoiChuTri == User.Identity.Name)
                        {
                            vb.TrangThai = 3; // kết thúc văn bản
                            clsNhatKy lgKetThuc = new clsNhatKy();
                            List<clsNhatKy> lognhatky = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                            // The log number is count+1 while the opinion number below is count,
                            // e.g. with 4 entries in each the log gets "5" and the opinion gets
                            // "4".
                            lgKetThuc.STT = (lognhatky.Count() + 1) + "";
                            lgKetThuc.ID = Guid.NewGuid().ToString();
                            // The display name is looked up in Users by the login account.
                            lgKetThuc.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                            lgKetThuc.UserName = this.User.Identity.Name; ;
                            lgKetThuc.Time = DateTime.Now;
                            lgKetThuc.Title = "Kết thúc";
                            lognhatky.Add(lgKetThuc);
                            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lognhatky);
                            List<clsYKienXuLy> ykienxuly = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                            clsYKienXuLy yKienXuLy = new clsYKienXuLy();
                            yKienXuLy.STT = ykienxuly.Count() + "";
                            yKienXuLy.Id = Guid.NewGuid().ToString();
                            yKienXuLy.User = lgKetThuc.User;
                            yKienXuLy.UserName = this.User.Identity.Name;
                            yKienXuLy.Time = DateTime.Now;
                            yKienXuLy.Title = "Kết thúc";
                            ykienxuly.Add(yKienXuLy);
                            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienxuly);
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception ee)
                    {
                        return;
                    }

                }
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Clicks on the approval context menu reach this handler and make no server-side change.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
        }
    }
}
