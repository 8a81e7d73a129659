/*
 * Lists outgoing documents with TrangThai 9 and a NgayChuyen on or after a fixed cutoff in a
 * Telerik grid. For the selected row it shows details, attachments, the log, the opinions and a
 * processing tree, and it lets the user move selected rows to TrangThai 3. Page_Load maps the
 * user's group names to role keys and stores them in Session["Quyen"]; bindSelected reads that
 * list back, so Page_Load must run earlier in the same request. One DataClassesDataContext,
 * created in Page_Load, is shared by every handler, and its tracked changes are written by
 * whichever handler calls SubmitChanges. On the first GET, RadGrid1_PreRender selects row 0 and
 * calls bindSelected. bindSelected records the viewer, rebinds both list views and builds the tree
 * from the stored LuongXuLy XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.Data.Linq;
using Telerik.Web.UI;

namespace VOfficeProject.VBDi
{
    public partial class VBChoTrinhKy : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load on every request before any event handler runs, so handlers can use it
        /// without a null check. Edits from different handlers are tracked by this one context and
        /// saved together by the next SubmitChanges.
        /// </summary>
        private DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // A new context is made per request because the page object itself is created anew for
            // each request.
            db = new DataClassesDataContext();
            clsSession session = new clsSession();
            // Each group name of the signed-in account is turned into a role key. Names not listed
            // in the switch add nothing, and two groups with the same key add it twice. Every
            // later check uses Count() > 0, so a repeated key does no harm.
            List<Group> allGr = session.getGroupsByUserName(this.Page.User.Identity.Name);
            var quyen = new List<string>();
            foreach (Group gr in allGr)
            {
                // Several group names share one key: "PCVP" and "CVP" both give "chanhvanphong",
                // and "TB", "Phó trưởng phòng" and "LDP" all give "truongphong".
                switch (gr.Name)
                {
                    case "Chuyên viên":
                        quyen.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        quyen.Add("donvi");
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
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        quyen.Add("truongphong");
                        break;
                }
            }
            // Holding either "chanhvanphong" or "vanthu" is enough to show all four action
            // controls. Otherwise they keep the visibility set in the markup.
            if (quyen.Where(o => o == "chanhvanphong" || o == "vanthu").Count() > 0)
            {
                hlCapNhat.Visible = true;
                hlChoYKien.Visible = true;
                lnkChuyenPhatHanh.Visible = true;
                hlTraLai.Visible = true;
            }
            // Written on every load. bindSelected casts this value back to List<string>, and it
            // depends on this assignment having run first in the same request.
            Session["Quyen"] = quyen;
        }
        /// <summary>
        /// Each selected row is handled in turn: a "Chuyển  phát hành" entry is appended to both
        /// vbdLog and YKienXuLy, the status fields are set, and the row is saved. A row whose
        /// CapKyId is not 3, or any exception, ends the whole handler with return. The remaining
        /// selected rows are then skipped and no redirect happens. Rows saved before that point
        /// stay saved.
        /// </summary>
        protected void lnkChuyenPhatHanh_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
            {
                if (dataItem.Selected)
                {
                    try
                    {
                        // The grid's data key "Id" is the record's primary key. It comes from the
                        // Id column in the RadGrid1_NeedDataSource projection.
                        int strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                        VanBanDi_garlero vbDi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        // If no record is found, vbDi is null and reading CapKyId throws. The
                        // catch below then ends the handler.
                        if (vbDi.CapKyId != 3) return;
                        List<clsNhatKy> li = XuLy.Convert_NhatKy_toList(vbDi.vbdLog);
                        clsNhatKy _log = new clsNhatKy();
                        // STT is the next sequence number after the existing entries. For example,
                        // 4 entries in vbdLog give STT "5".
                        _log.STT = (li.Count() + 1).ToString();
                        _log.ID = Guid.NewGuid().ToString();
                        _log.UserName = this.User.Identity.Name;
                        _log.Time = System.DateTime.Now;
                        // The chained assignment sets Title first and then gives Body the same
                        // text.
                        _log.Body = _log.Title = "Chuyển  phát hành";
                        li.Add(_log);
                        vbDi.vbdLog = XuLy.Convert_NhatKy_ToXML(li);

                        //Cho ý kiến
                        List<clsYKienXuLy> listY_Kien = XuLy.Convert_YKienXuLy_toList(vbDi.YKienXuLy);
                        clsYKienXuLy _YKienXuLy = new clsYKienXuLy();
                        _YKienXuLy.STT = (listY_Kien.Count() + 1).ToString();
                        _YKienXuLy.Id = Guid.NewGuid().ToString();
                        // The display name comes from the Users row whose Account equals the
                        // login. If there is no such row, FirstOrDefault returns null and .Name
                        // throws, which is caught below.
                        _YKienXuLy.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                        _YKienXuLy.UserName = this.User.Identity.Name;
                        _YKienXuLy.Time = System.DateTime.Now;
                        _YKienXuLy.Body = _YKienXuLy.Title = "Chuyển  phát hành";
                        listY_Kien.Add(_YKienXuLy);
                        vbDi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listY_Kien);
                        // Once saved, TrangThai is no longer 9, so the record drops out of the
                        // grid query after the redirect.
                        vbDi.TrangThai = (byte)3;
                        vbDi.TrangThaiHienThi = (byte)1;
                        // Saving after each row keeps earlier rows committed even if a later row
                        // fails and the handler returns.
                        db.SubmitChanges();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            // The redirect makes a fresh GET of this page, so the grid queries again and the moved
            // rows disappear.
            db.SubmitChanges();
            Response.Redirect("/VBDi/VBChoTrinhKy.aspx");
        }
        /// <summary>
        /// Each /DocumentElement/LuongXuLy element becomes one clsLuongXuLy. Each optional field
        /// that is present and non-empty also becomes a child leaf whose NodeID is the parent
        /// NodeID plus the field name. For example, NodeID ";a;" with DaDoc present gives an extra
        /// item ";a;DaDoc" whose ParentNode is ";a;" and whose Title is the DaDoc text.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xmlString);
            XmlNodeList xmlnode = xmldoc.SelectNodes("/DocumentElement/LuongXuLy");
            var _LuongXuLys = new List<clsLuongXuLy>();
            foreach (XmlNode _xmlItem in xmlnode)
            {
                clsLuongXuLy kq = new clsLuongXuLy();

                // NodeID and Title are required. If either element is missing, the indexer returns
                // null and InnerText throws. This method does not catch that.
                kq.NodeID = _xmlItem["NodeID"].InnerText;
                kq.Title = _xmlItem["Title"].InnerText;
                // Each optional field is read only when its element exists and is not self-closing
                // (IsEmpty is true for <X/>). Otherwise the property stays null and no child leaf
                // is made for it.
                if (_xmlItem["ParentNode"] != null && !_xmlItem["ParentNode"].IsEmpty)
                {
                    kq.ParentNode = _xmlItem["ParentNode"].InnerText;
                }
                if (_xmlItem["RoleID"] != null && !_xmlItem["RoleID"].IsEmpty)
                {
                    kq.RoleID = _xmlItem["RoleID"].InnerText;
                }
                if (_xmlItem["Roles"] != null && !_xmlItem["Roles"].IsEmpty)
                {
                    kq.Roles = _xmlItem["Roles"].InnerText;
                }
                if (_xmlItem["DaDoc"] != null && !_xmlItem["DaDoc"].IsEmpty)
                {
                    kq.DaDoc = _xmlItem["DaDoc"].InnerText;
                }
                if (_xmlItem["DaChoYKien"] != null && !_xmlItem["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for when it
                    // gives the node the "orange" CSS class.
                    kq.DaChoYKien = "Ý kiến: " + _xmlItem["DaChoYKien"].InnerText;
                }
                if (_xmlItem["TrangThai"] != null && !_xmlItem["TrangThai"].IsEmpty)
                {
                    kq.TrangThai = _xmlItem["TrangThai"].InnerText;
                }
                if (_xmlItem["CongViec"] != null && !_xmlItem["CongViec"].IsEmpty)
                {
                    kq.CongViec = _xmlItem["CongViec"].InnerText;
                }
                // The parent is added before its leaves, so the list order is each node followed
                // by its detail items.
                _LuongXuLys.Add(kq);

                if (kq.DaDoc != null)
                {
                    clsLuongXuLy xlDaDoc = newItem(kq.NodeID + "DaDoc", kq.DaDoc, kq.NodeID);
                    _LuongXuLys.Add(xlDaDoc);
                }
                if (kq.DaChoYKien != null)
                {
                    clsLuongXuLy xlDaChoYKien = newItem(kq.NodeID + "DaChoYKien", kq.DaChoYKien, kq.NodeID);
                    _LuongXuLys.Add(xlDaChoYKien);
                }
                if (kq.TrangThai != null)
                {
                    clsLuongXuLy xlTrangThai = newItem(kq.NodeID + "TrangThai", kq.TrangThai, kq.NodeID);
                    _LuongXuLys.Add(xlTrangThai);
                }
                if (kq.CongViec != null)
                {
                    clsLuongXuLy xlCongViec = newItem(kq.NodeID + "CongViec", kq.CongViec, kq.NodeID);
                    _LuongXuLys.Add(xlCongViec);
                }
            }
            // Binding raises rtvLuongXuLy_NodeDataBound once per item in this list, which sets
            // icons, tooltips and expansion.
            rtvLuongXuLy.DataSource = _LuongXuLys;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf with only NodeID, Title and ParentNode. RoleID stays null, so the role
        /// switch in rtvLuongXuLy_NodeDataBound matches no case for it.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy() { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }
        /// <summary>
        /// Only on the first GET, and only when there are rows, the first row is selected and its
        /// details are bound. On postbacks, selection goes through RadGrid1_SelectedIndexChanged
        /// instead.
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
        /// Needs at least one selected grid row; SelectedItems[0] throws otherwise. Callers call it
        /// only after a row is selected. A missing record makes detail null and the next lines
        /// throw.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
           
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            // A null or empty TrichYeu shows as an empty label.
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "";
            }
            // If no document type matches, the label is not assigned and keeps whatever text it
            // already had.
            DM_LoaiVanBan dm_lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (dm_lvb != null)
            {
                lblLoaiVanBan.Text = dm_lvb.TenLoaiVanBan;
            }

            // Attachments are the VanBanDinqtfiles rows whose VanBanFileId equals the selected
            // record's Id.
            IQueryable<VanBanDinqtfile> file_dkems = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string file_dkem = null;
            foreach (VanBanDinqtfile tepdk in file_dkems)
            {

                // Path and Name are HTML-encoded before being put into the anchor markup. A comma
                // follows every link, so two files give "<a…>A</a>,<a…>B</a>," with a trailing
                // comma.
                file_dkem = file_dkem + "<a href='" + HttpUtility.HtmlAttributeEncode(tepdk.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(tepdk.Name) + "</a>,";
            }
            if (file_dkems != null)
            {
                lblDinhKem.Text = file_dkem;
            }
            else
            {
                lblDinhKem.Text = "";
            }
            // DanhSachNguoiXem is a string of accounts, each ending in ";". The current account
            // counts as having viewed the record when "name;" occurs in that string.
            bool ischeckView = false;
            if (detail.DanhSachNguoiXem != null)
            {
                ischeckView = detail.DanhSachNguoiXem.Contains(this.User.Identity.Name + ";");
            }
            // On this user's first view, the account is appended to the viewer list. Each flow
            // node whose NodeID contains the account gets a DaDoc timestamp if it has none or one
            // shorter than 3 characters. The record is then saved.
            if (!ischeckView)
            {
                detail.DanhSachNguoiXem = detail.DanhSachNguoiXem + this.User.Identity.Name + ";";
                List<clsLuongXuLy> li = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy item in li)
                {
                    if (item.NodeID.Contains(this.User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + System.DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The flow XML is rewritten from the modified list, so the tree built below shows
                // the new DaDoc leaf.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(li);
                db.SubmitChanges();
            }
            // Rebinding raises the two NeedDataSource handlers, which read the same selected row
            // again.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            // This uses detail.LuongXuLy after the save above, so the current reader's DaDoc
            // appears straight away.
            loadTreeView(detail.LuongXuLy);
            int IndexItem = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // The selected row is now read, so the bold that RadGrid1_ItemDataBound sets for
            // unread rows is removed.
            RadGrid1.MasterTableView.Items[IndexItem].Font.Bold = false;

            // Session["Quyen"] was set by Page_Load earlier in this request. The buttons are
            // switched only for users with "chanhvanphong" or "vanthu".
            if (((List<string>)Session["Quyen"]).Where(o => o == "chanhvanphong" || o == "vanthu").Count() > 0)
            {
                // If a DanhBas entry under a PhongBan containing "#Lãnh đạo Cảng vụ" has a
                // MaDanhBa containing detail.NguoiKy, lnkTrinhKy is shown and lnkChuyenPhatHanh
                // hidden. Otherwise the opposite.
                if (db.DanhBas.Where(o => o.PhongBan.Contains("#Lãnh đạo Cảng vụ") && o.MaDanhBa.Contains(detail.NguoiKy)).Count() > 0)
                {
                    lnkTrinhKy.Visible = true;
                    lnkChuyenPhatHanh.Visible = false;
                }
                else
                {
                    lnkTrinhKy.Visible = false;
                    lnkChuyenPhatHanh.Visible = true;
                }
            }
        }
        /// <summary>
        /// A postback row selection redraws the detail panel through the same path as the first
        /// render.
        /// </summary>
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        /// <summary>
        /// Jumping back to page 0 keeps the grid from staying on a page index beyond the new,
        /// possibly shorter, result.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.CurrentPageIndex = 0;
            }
            RadGrid1.Rebind();
        }
        /// <summary>
        /// Supplies the grid's rows from a LINQ to SQL query. An empty search box means no text
        /// filter. The inner join means only records with a matching DM_LoaiVanBans row are listed.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // Records with NgayChuyen before this fixed date never appear in the grid.
            DateTime gioihanNgay = new DateTime(2018, 1, 1);

            // With a search term, a row matches on one of: exact equality of SoVanBanDi as text,
            // or a substring of SoGhiSo, DonViSoanThao, TrichYeu, TrichYeuKhongDau or KyNhan.
            // Results are ordered newest NgayChuyen first.
            var vbdens = from vbd in db.VanBanDi_nqts
                         join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                         where vbd.TrangThai == 9
                          && vbd.NgayChuyen >= gioihanNgay && (searchS == null || (searchS != null && (vbd.SoVanBanDi.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS)) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)))
                         orderby vbd.NgayChuyen descending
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
            // The projected names (Id, NguoiChuTri, DanhSachNguoiXem, VanBanDanhDau) are the
            // fields that the data key and RadGrid1_ItemDataBound read by column name.
            RadGrid1.DataSource = vbdens;

        }
        /// <summary>
        /// The client sends "Rebind" or "RebindAndNavigate". Both clear sorting and grouping before
        /// rebinding. The second also moves to the last page, using PageCount as it stands before
        /// the rebind. Other arguments do nothing.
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
        /// Builds a flow list: a ";root;" node, then a sender node keyed by the current login but
        /// titled from the account passed in as name. The group comes from the ManualSettings value
        /// "nhomtaikhoantonghop_order": entries are split on '#' and each is "display;account". The
        /// first entry becomes ";ct;" under the sender, and each later one becomes ";ph;" under the
        /// first. For example, "A;a#B;b" gives ";a;" under the sender and ";b;" under ";a;".
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> li = new List<clsLuongXuLy>();
            clsLuongXuLy l = new clsLuongXuLy();
            l.NodeID = ";root;";
            l.Title = "Luồng xử lý";
            li.Add(l);
            clsLuongXuLy l1 = new clsLuongXuLy();
            l1.NodeID = this.User.Identity.Name;
            l1.ParentNode = ";root;";
            // A missing Users row makes nguoiXl null and the next line throws.
            var nguoiXl = db.Users.FirstOrDefault(o => o.Account == name);
            l1.Title = nguoiXl.Name + "(Người gửi)";
            li.Add(l1);
            // If the setting row is missing, this throws. An entry without ';' makes
            // account_split[1] below throw IndexOutOfRangeException.
            var _nhomxuly = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
            String _chuTriPrev = null;
            foreach (string _account in _nhomxuly)
            {
                // Empty pieces, such as the one after a trailing '#', are skipped.
                if (_account != null && _account != "")
                {
                    string[] account_split = _account.Split(';');
                    clsLuongXuLy l2 = new clsLuongXuLy();
                    l2.NodeID = ";" + account_split[1] + ";";
                    if (_chuTriPrev == null)
                    { 
                        //Xử lý chính
                        l2.RoleID = ";ct;";
                        l2.Roles = ";Chủ trì;";
                        l2.Title = account_split[0] + " -TH(Xử lý chính)";
                        _chuTriPrev = ";" + account_split[1] + ";";
                        l2.ParentNode = this.User.Identity.Name;
                    }
                    else
                    {
                        //Phối hợp
                        l2.RoleID = ";ph;";
                        l2.Roles = ";Phối hợp;";
                        l2.Title = account_split[0] + " -TH(Phối hợp)";
                        l2.ParentNode = _chuTriPrev;
                    }

                    li.Add(l2);
                }
            }
            return li;
        }
        /// <summary>
        /// Parses the selected record's YKienXuLy XML directly, one clsYKienXuLy per DSYKienXuLy
        /// element. STT, ID, User, UserName, Time and Title must exist. Body and ATT are read only
        /// when not self-closing, but their elements must still exist, because IsEmpty on a missing
        /// element throws.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
              
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(detail.YKienXuLy);
                XmlNodeList xmlnode = xmldoc.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> _YKienXuLys = new List<clsYKienXuLy>();
                foreach (XmlNode _xmlItem in xmlnode)
                {
                    clsYKienXuLy xlItem = new clsYKienXuLy();
                    xlItem.STT = _xmlItem["STT"].InnerText;
                    xlItem.Id = _xmlItem["ID"].InnerText;
                    xlItem.User = _xmlItem["User"].InnerText;
                    xlItem.UserName = _xmlItem["UserName"].InnerText;
                    xlItem.Time = Convert.ToDateTime(_xmlItem["Time"].InnerText);
                    xlItem.Title = _xmlItem["Title"].InnerText;
                    if (!_xmlItem["Body"].IsEmpty)
                    {
                        xlItem.Body = _xmlItem["Body"].InnerText;
                    }
                    if (!_xmlItem["ATT"].IsEmpty)
                    {
                        // The two markers are removed in order. "x@;#y" becomes "xy" in the first
                        // pass, whereas removing ";#" first would leave "x@y". Only the in-memory
                        // XmlDocument changes, not the stored value.
                        _xmlItem["ATT"].InnerText = _xmlItem["ATT"].InnerText.Replace("@;#", "");
                        _xmlItem["ATT"].InnerText = _xmlItem["ATT"].InnerText.Replace(";#", "");
                        if (_xmlItem["ATT"].InnerText.Length > 0)
                        {
                            // Cleaned attachment text is HTML-encoded before being put into the
                            // row markup.
                            xlItem.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(_xmlItem["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    _YKienXuLys.Add(xlItem);
                }
                // With no entries, DataSource is not assigned here.
                if (_YKienXuLys.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = _YKienXuLys; ;
                }
            }
        }
        /// <summary>
        /// Same parsing pattern for the vbdLog XML, one clsNhatKy per Logs element. Here Body is
        /// read unconditionally, and the NhomXuLy element must exist for its IsEmpty check.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));

                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(detail.vbdLog);
                XmlNodeList xmlnode = xmldoc.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> _NhatKys = new List<clsNhatKy>();
                foreach (XmlNode _xmlItem in xmlnode)
                {
                    clsNhatKy xlItem = new clsNhatKy();
                    xlItem.STT = _xmlItem["STT"].InnerText;
                    xlItem.ID = _xmlItem["ID"].InnerText;
                    xlItem.User = _xmlItem["User"].InnerText;
                    xlItem.UserName = _xmlItem["UserName"].InnerText;
                    xlItem.Time = Convert.ToDateTime(_xmlItem["Time"].InnerText);
                    xlItem.Title = _xmlItem["Title"].InnerText;
                    xlItem.Body = _xmlItem["Body"].InnerText;
                    if (!_xmlItem["ATT"].IsEmpty)
                    {
                        _xmlItem["ATT"].InnerText = _xmlItem["ATT"].InnerText.Replace("@;#", "");
                        _xmlItem["ATT"].InnerText = _xmlItem["ATT"].InnerText.Replace(";#", "");
                        if (_xmlItem["ATT"].InnerText.Length > 0)
                        {
                            xlItem.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(_xmlItem["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    if (!_xmlItem["NhomXuLy"].IsEmpty && _xmlItem["NhomXuLy"].InnerText.Length > 0)
                    {
                        // The group block is added only when NhomXuLy has text. A self-closing
                        // NguoiChuTri element leaves the "Người chủ trì" cell blank.
                        xlItem.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(_xmlItem["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>"+(!_xmlItem["NguoiChuTri"].IsEmpty? HttpUtility.HtmlEncode(_xmlItem["NguoiChuTri"].InnerText):"")+ "</td> </tr> </tbody> </table>";
                    }
                    _NhatKys.Add(xlItem);
                }
                if (_NhatKys.Count() > 0)
                {
                    rlvNhatKy.DataSource = _NhatKys; ;
                }

            }
        }
        /// <summary>
        /// For each data row: the "ct" flag image shows only when NguoiChuTri equals the current
        /// login, the row is bold when the login is not in DanhSachNguoiXem, and the star icon
        /// reflects VanBanDanhDau.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                if (dataItem["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    ((System.Web.UI.WebControls.Image)dataItem["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataItem["ct"].Controls[0].Visible = false;
                }
                if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // Bold means unread: the row is bold unless "login;" occurs in the viewer
                    // list. An empty cell text also gives bold.
                    dataItem.Font.Bold = !dataItem["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                }
                else
                {
                    dataItem.Font.Bold = true;
                }

                // A lit star is shown when "login;" occurs in VanBanDanhDau; otherwise the unlit
                // star is used.
                if (dataItem["VanBanDanhDau"].Text.Length > 0 && dataItem["VanBanDanhDau"].Text.Contains(this.User.Identity.Name + ";"))
                {
                    ((System.Web.UI.WebControls.ImageButton)dataItem["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((System.Web.UI.WebControls.ImageButton)dataItem["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
                }
            }
        }
        /// <summary>
        /// The "Farvorite" command toggles the current login in the record's VanBanDanhDau list.
        /// That list is a string of accounts, each ending in ";".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
              
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // Putting ";" in front lets the first entry match too. To remove b from "a;b;c;":
                // ";a;b;c;" becomes ";a;c;" and then, after Substring(1), "a;c;". Starting from
                // "b;c;", the result is "c;".
                if (detail.VanBanDanhDau != null && (";" + detail.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    detail.VanBanDanhDau = (";" + detail.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else
                {
                    // A null list starts fresh with only this login.
                    if(detail.VanBanDanhDau!=null)
                    detail.VanBanDanhDau = detail.VanBanDanhDau + this.User.Identity.Name + ";";
                    else
                         detail.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                // Saves and rebinds so RadGrid1_ItemDataBound redraws the star.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// Sets each tree node's icon from RoleID. Root and sender titles then override that icon.
        /// Items whose title contains "Ý kiến:" get the orange class, TrangThai becomes the
        /// tooltip, and nodes whose NodeID contains the current login are expanded up to the root.
        /// Context menus are turned off for every node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy _node = (clsLuongXuLy)e.Node.DataItem; ;
            e.Node.EnableContextMenu = false;
            switch (_node.RoleID)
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
                case ";cd;":
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            // This check runs after the role switch, so a root node always gets the category icon.
            // A node whose title contains "Người gửi" gets the sender icon only when it is not a
            // root node.
            if (_node.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (_node.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }
            if (_node.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (_node.TrangThai != null)
            {
                e.Node.ToolTip = _node.TrangThai;
            }

            // Expanding this node and its ancestors makes the current user's place in the flow
            // visible on load.
            if (_node.NodeID.Contains(this.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Recurses up through ParentNode, expanding each node, and stops once it has expanded a
        /// level-0 node.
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
        /// "Chuyển xử lý" clones the clicked node and inserts the clone right after it. The clone's
        /// text gets a "Phê duyệt " prefix, its value is set to its "/"-separated full path, and it
        /// is selected. "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode node = e.Node;
            switch (e.MenuItem.Value)
            {
                case "Chuyển xử lý":
                    RadTreeNode clonedNode = node.Clone();
                    clonedNode.Text = string.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(clonedNode);
                    clonedNode.Value = clonedNode.GetFullPath("/");
                    clonedNode.Selected = true;
                    break;
                case "Cho ý kiến":
                    break;
            }
        }

        /// <summary>
        /// For each selected row whose NguoiChuTri equals the current login, it sets TrangThai 3,
        /// appends "Kết thúc" entries to vbdLog and YKienXuLy, and saves. Rows with a different
        /// NguoiChuTri are skipped silently. Any exception ends the handler with no redirect.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
            {
                if (dataItem.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                        VanBanDi_garlero vbden = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vbden.NguoiChuTri == this.User.Identity.Name)
                        {
                            vbden.TrangThai = (byte)3;
                            clsNhatKy _log = new clsNhatKy();
                            List<clsNhatKy> li = XuLy.Convert_NhatKy_toList(vbden.vbdLog);
                            _log.STT = (li.Count() + 1).ToString();
                            _log.ID = System.Guid.NewGuid().ToString();
                            // The display name is looked up once here. A missing Users row throws
                            // and goes to the catch.
                            _log.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                            _log.UserName = this.User.Identity.Name;
                            _log.Time = System.DateTime.Now;
                            _log.Title = "Kết thúc";
                            li.Add(_log);
                            vbden.vbdLog = XuLy.Convert_NhatKy_ToXML(li);

                            //Cho ý kiến
                            List<clsYKienXuLy> listY_Kien = XuLy.Convert_YKienXuLy_toList(vbden.YKienXuLy);
                            clsYKienXuLy _YKienXuLy = new clsYKienXuLy();
                            _YKienXuLy.STT = listY_Kien.Count().ToString();
                            _YKienXuLy.Id = System.Guid.NewGuid().ToString();
                            // The opinion entry reuses the display name already found for the log
                            // entry.
                            _YKienXuLy.User = _log.User;
                            _YKienXuLy.UserName = this.User.Identity.Name;
                            _YKienXuLy.Time = System.DateTime.Now;
                            _YKienXuLy.Title = "Kết thúc";
                            listY_Kien.Add(_YKienXuLy);
                            vbden.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listY_Kien);

                            // Each matching row is saved on its own, so rows before a failing one
                            // stay committed.
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            db.SubmitChanges();
            // The fresh GET re-runs the grid query. Rows set to TrangThai 3 no longer match
            // TrangThai 9 and drop out.
            Response.Redirect("/VBDi/VBChoTrinhKy.aspx");
        }
    }
}
