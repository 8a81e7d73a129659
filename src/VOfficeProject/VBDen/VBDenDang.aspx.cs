/*
 * Lists the incoming documents flagged IsDang in a Telerik RadGrid, filtered by year, by search
 * text and by whether the signed-in user appears in the document's handler lists, and shows
 * toolbar links according to the user's groups. On first load, Page_Load maps the user's group
 * names to permission keys and stores them in Session under a key suffixed with a random id kept
 * in ViewState. NeedDataSource, bindSelected and the toolbar logic all read that same list across
 * postbacks. NeedDataSource builds a LINQ to SQL query, and ItemDataBound then decorates each row
 * with icons, a deadline countdown, bold text and a status label. Selecting a row passes its Id to
 * the vDetail control, while the star command and the delete link write through the shared context
 * and rebind the grid.
 */
using ExcelDataReader;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.Linq;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class VBDenDang : System.Web.UI.Page
    {
        public string mnuString = "";
        /// <summary>
        /// Page_Load creates a new context on every request, so every handler that runs later in
        /// the same request uses it; handlers that change data call SubmitChanges on it.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // The random id makes the Session key specific to this page instance, so each load
                // keeps its own permission list; storing it in ViewState lets postbacks find the
                // same key.
                ViewState["_PageID"] = new Random().Next().ToString();
                clsSession dsSes = new clsSession();
                List<Group> gr = dsSes.getGroupsByUserName(Page.User.Identity.Name);
                List<string> quyen = new List<string>();
                foreach (Group grs in gr)
                {

                    // Group names must match exactly and unknown names are ignored; both LDP and
                    // Phó trưởng phòng give truongphong. A user in several groups gets several
                    // keys.
                    switch (grs.Name)
                    {
                        case "Chuyên viên":
                            quyen.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            quyen.Add("donvi");
                            break;
                        case "Chỉnh sửa luồng xử lý":
                            quyen.Add("chinhsuaLXL");
                            break;
                        case "Văn thư":
                            quyen.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            quyen.Add("tonghop");
                            break;
                        case "CVP":
                            quyen.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            quyen.Add("lanhdao");
                            break;
                        case "LDP":
                        case "Phó trưởng phòng":
                            quyen.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                // Later handlers read this list by the same composed key instead of querying the
                // groups again.
                Session["Quyen" + ViewState["_PageID"]] = quyen;
                // Users with vanthu or chanhvanphong get the add, transfer and delete links;
                // everyone else gets hlCXL instead. The checks below only make links visible, so
                // chinhsuaLXL or lanhdao add the transfer link on top of either case.
                if (quyen.Where(o => o == "vanthu" || o == "chanhvanphong").Count() > 0)
                {
                    hlThemMoi.Visible = true;
                    hlChuyenXuLy.Visible = true;
                    hlXoa.Visible = true;
                }
                else
                {
                    hlCXL.Visible = true;
                }
                if (quyen.Where(o => o == "chinhsuaLXL").Count() > 0)
                {
                    hlChuyenXuLy.Visible = true;
                }
                if (quyen.Where(o => o == "lanhdao").Count() > 0)
                {
                    hlChuyenXuLy.Visible = true;
                    hlChoYKien.Visible = true;
                }
                // The current year is preselected if bindYear added it; otherwise the combo keeps
                // whatever selection bindYear left.
                XuLy.bindYear(rcbYear);
                string year = DateTime.Now.Year.ToString();
                // lay item tuong ung voi nam
                RadComboBoxItem item = rcbYear.FindItemByText(year);

                if (item != null)
                {
                    item.Selected = true;
                }
                // The status column is hidden by default and shown only to vanthu or lanhdao
                // users.
                RadGrid1.MasterTableView.GetColumn("TrangThai").Visible = false;
                if (quyen.Where(o => o == "vanthu" || o == "lanhdao").Count() > 0)
                {
                    RadGrid1.MasterTableView.GetColumn("TrangThai").Visible = true;
                }
            }

        }

        /// <summary>
        /// On first load only, the first row is selected and shown in the detail pane. Because rows
        /// are ordered by Id descending, that is the newest document. Nothing is selected when the
        /// grid is empty.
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
        /// Requires at least one selected row and reads its Id data key into vDetail. For vanthu
        /// users, the sign/submit link depends on the status cell text, which ItemDataBound has
        /// already turned from codes 6 and 7 into these labels. Visibility of that link is not
        /// changed for other users.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            vDetail.Idx = Id;
            vDetail.bindData();
            GridDataItem gr1 = (GridDataItem)RadGrid1.SelectedItems[0];
            int index = gr1.ItemIndex;
            if (((List<string>)Session["Quyen" + ViewState["_PageID"]]).Where(o => o == "vanthu").Count() > 0)
            {
                switch (gr1["TrangThai"].Text)
                {
                    case "Vào sổ":
                        hlKySoVBDen_TrinhPheDuyet.Visible = true;
                        break;
                    case "Trình phê duyệt":
                        hlKySoVBDen_TrinhPheDuyet.Visible = true;
                        break;
                    default:
                        hlKySoVBDen_TrinhPheDuyet.Visible = false;
                        break;
                }
            }

            // Un-bolds the row, because ItemDataBound marks rows bold while the user is not yet in
            // the viewer list.
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Resets to the first page so a narrower result set is not shown from a page index
            // that may no longer exist.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        /// <summary>
        /// For each selected row, queues the document and every file row whose VanBanFileId equals
        /// its Id for deletion. A single SubmitChanges then applies them all together. The Id comes
        /// from the "Id" cell text, not the data key.
        /// </summary>
        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem di in RadGrid1.SelectedItems)
            {
                int Id = Convert.ToInt32(di["Id"].Text);
                VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                db.VanBanDennqtfiles.DeleteAllOnSubmit(db.VanBanDennqtfiles.Where(o => o.VanBanFileId == detail.Id));
                db.VanBanDen_nqts.DeleteOnSubmit(detail);
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            int Year = 0;
            // The "Tất cả" item means all years; Year 0 turns the year condition off in the query.
            if (rcbYear.SelectedItem.Text == "Tất cả")
            {

                Year = 0;
            }
            else
            {
                Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }
            string searchS = null;
            // An empty search box leaves searchS null, which makes the whole search clause true.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }

            // If the Session entry is gone, an empty list is used, so the user is treated as
            // non-vanthu and sees only documents they are involved in.
            List<string> quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]] ?? new List<string>();
            bool xemFull = false;
            if (quyen.Where(o => o == "vanthu").Count() > 0)
            {
                xemFull = true;
            }

            // The handler lists are account names, each ending in ';'. A match needs "name;" at
            // the start or ";name;" inside, so account "an" matches "lan;an;" through ";an;" but
            // does not match "tuan;". vanthu users skip this check. Status 66 and 77 are excluded,
            // and the search term is a substring match over the number, register number, sender,
            // summary and signer fields.
            var query = from vbd in db.VanBanDen_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where (Year == 0 || vbd.Nam == Year)
                        && vbd.IsDang == true
                        && (vbd.TrangThai != 66 && vbd.TrangThai != 77)
                        && (
                        xemFull ||
                           (
                            vbd.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiKhongXuLy.StartsWith(this.User.Identity.Name + ";")
                            || vbd.DanhSachNguoiKhongXuLy.Contains(";" + this.User.Identity.Name + ";")
                            )
                        )
                        && (
                        searchS == null ||
                            (
                                (
                                 (searchS != null && (
                                    vbd.SoVanBanDen.ToString().Contains(searchS)
                                    || vbd.SoGhiSo.Contains(searchS)
                                    || vbd.NoiGui.Contains(searchS)
                                    )
                                 || vbd.NoiGuiKhongDau.Contains(searchS)
                                    || vbd.TrichYeu.Contains(searchS)
                                    || vbd.TrichYeuKhongDau.Contains(searchS)
                                    || vbd.NguoiKy.Contains(searchS)

                                 )
                             )
                        ))
                        orderby vbd.Id descending
                        select new
                        {

                            // The query is deferred; it runs only when the grid enumerates the
                            // DataSource or the loop below iterates it.
                            vbd.Id
                            , vbd.TheLoaiId
                            , vbd.DanhSachNguoiXem
                            , vbd.VanBanDanhDau
                            , vbd.SoVanBanDen
                            , vbd.SoGhiSo
                            , vbd.NoiGui
                            , vbd.NgayDen
                            , vbd.HanXuLy
                            , vbd.TrichYeu
                            , vbd.NguoiChuTri
                            , vbd.NguoiXuLyChinh
                            , vbd.TrangThai
                            , vbd.IsDang
                            , tl.MaTheLoai
                            , tl.TenTheLoai
                        };
            // Materializes every row to compute a per-user read flag. OrderBy on a bool puts false
            // (unread) first, and because LINQ to Objects OrderBy is stable, Id-descending order
            // is kept within each group.
            if (chkUuTienChuaDoc.Checked)
            {

                List<clsVBDen_VBChuaXuLy> VBConLai = new List<clsVBDen_VBChuaXuLy>();
                foreach (var row in query)
                {
                    clsVBDen_VBChuaXuLy vb = new clsVBDen_VBChuaXuLy();
                    vb.Id = row.Id;
                    vb.TheLoaiId = row.TheLoaiId;
                    vb.DanhSachNguoiXem = row.DanhSachNguoiXem;
                    vb.VanBanDanhDau = row.VanBanDanhDau;
                    vb.SoVanBanDen = row.SoVanBanDen;
                    vb.SoGhiSo = row.SoGhiSo;
                    vb.NoiGui = row.NoiGui;
                    vb.NgayDen = row.NgayDen;
                    vb.HanXuLy = row.HanXuLy;
                    vb.TrichYeu = row.TrichYeu;
                    vb.NguoiChuTri = row.NguoiChuTri;
                    vb.NguoiXuLyChinh = row.NguoiXuLyChinh;
                    // Nullable database values are flattened: a null IsDang becomes false and a
                    // null TrangThai becomes 0.
                    vb.IsDang = row.IsDang == true ? true : false;
                    vb.TrangThai = row.TrangThai ?? 0;
                    vb.MaTheLoai = row.MaTheLoai;
                    vb.TenTheLoai = row.TenTheLoai;
                    vb.IsRead = false;
                    if (row.DanhSachNguoiXem != null && row.DanhSachNguoiXem.Length > 0)
                    {
                        // Uses the same start-or-inside match as the query, so a null or empty
                        // viewer list stays unread.
                        vb.IsRead = row.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || row.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                    }
                    VBConLai.Add(vb);
                }
                RadGrid1.DataSource = VBConLai.OrderBy(o => o.IsRead);
                return;


            }
            // Without the unread-first option, the grid binds the query directly and SQL does the
            // ordering.
            RadGrid1.DataSource = query;

        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Client script posts "Rebind" to refresh with sorting and grouping cleared.
        /// "RebindAndNavigate" also jumps to the last page, using PageCount from the data bound
        /// before this rebind.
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
        /// Builds a flat tree list: a root node, then the sender node (NodeID is the current
        /// account, but the title comes from the user whose Account equals name). The setting
        /// nhomtaikhoantonghop_order holds '#'-separated "title;account" entries. The first
        /// non-empty entry becomes the lead under the sender, and every later entry becomes a
        /// coordinator under the lead. For example, "X;x#Y;y" gives ";x;" under the sender and
        /// ";y;" under ";x;".
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name) // lay luong xu ly to DB
        {
            List<clsLuongXuLy> lstLuongXL = new List<clsLuongXuLy>();
            clsLuongXuLy node = new clsLuongXuLy();
            node.NodeID = ";root;";
            node.Title = "Luồng xử lý";
            lstLuongXL.Add(node);
            clsLuongXuLy node1 = new clsLuongXuLy();
            node1.NodeID = User.Identity.Name;
            node1.ParentNode = ";root;";

            User user1 = db.Users.FirstOrDefault(o => o.Account == name);
            node1.Title = user1.Name + "(Người gửi)";
            lstLuongXL.Add(node1);

            string listUserXuLy = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
            string[] userT = listUserXuLy.Split('#');
            string userCT = null;
            foreach (string us in userT)
            {
                if (us != null && us != "")
                {
                    string[] stUs = us.Split(';');
                    clsLuongXuLy node2 = new clsLuongXuLy();
                    node2.NodeID = ";" + stUs[1] + ";";
                    if (userCT == null)
                    {
                        node2.RoleID = ";ct;";
                        node2.Roles = ";Chủ trì;";
                        node2.Title = stUs[0] + " -TH(Xử lý chính)";
                        userCT = ";" + stUs[1] + ";";
                        node2.ParentNode = User.Identity.Name;
                    }
                    else
                    {
                        node2.RoleID = ";ph;";
                        node2.Roles = ";Phối hợp;";
                        node2.Title = stUs[0] + " -TH(Phối hợp)";
                        node2.ParentNode = userCT;
                    }
                    lstLuongXL.Add(node2);
                }
            }


            return lstLuongXL;
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                ImageButton btnext1 = (ImageButton)((GridEditableItem)dataItem)["btnChuyenXuLy"].Controls[0];
                // The transfer button calls the client function OnClickChuyenXL with the row Id;
                // returning false stops the postback.
                btnext1.Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)dataItem).GetDataKeyValue("Id") + ");return false;");
                Label lbl = ((GridEditableItem)dataItem)["MaTheLoai"].FindControl("Labelx") as Label;
                // Category codes A and B get their own icons; any other code, including empty,
                // gets the type C icon.
                switch (lbl.Text)
                {
                    case "A":
                        lbl.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        lbl.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        lbl.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }
                // flag.png marks the user as NguoiChuTri (exact match); otherwise flagRed.png
                // marks them in the NguoiXuLyChinh list; otherwise the icon is hidden.
                if (((GridEditableItem)dataItem)["NguoiChuTri"].Text == User.Identity.Name)
                {
                    (((GridEditableItem)dataItem)["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flag.png";
                }
                else if (((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";")
                    || ((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                {
                    (((GridEditableItem)dataItem)["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    ((GridEditableItem)dataItem)["ct"].Controls[0].Visible = false;
                }
                // Only a HanXuLy text longer than 8 characters is parsed as dd/MM/yyyy. The
                // countdown is the number of whole days from today to the deadline: a deadline a
                // week ahead shows 7, yesterday shows -1, and no deadline leaves it blank.
                DateTime? hanXuLy = null;
                ((GridEditableItem)dataItem)["DemNguocHan"].Text = "";
                if (((GridEditableItem)dataItem)["HanXuLy"].Text.Length > 8)
                {
                    hanXuLy = DateTime.ParseExact(((GridEditableItem)dataItem)["HanXuLy"].Text, "dd/MM/yyyy",
                                      System.Globalization.CultureInfo.InvariantCulture);

                    ((GridEditableItem)dataItem)["DemNguocHan"].Text = (hanXuLy.Value - DateTime.Now.Date).Days.ToString();
                }
                (((GridEditableItem)dataItem)["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/mailOutbox.gif";
                // The icon defaults to mailOutbox.gif. A past deadline turns it red, and a
                // deadline from today up to seven days ahead inclusive turns it yellow.
                if (hanXuLy.HasValue)
                {
                    if (hanXuLy.Value < DateTime.Now.Date)
                    {
                        (((GridEditableItem)dataItem)["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/alerRed16.png";
                    }
                    else
                    {
                        if (hanXuLy.Value <= DateTime.Now.Date.AddDays(7))
                        {
                            (((GridEditableItem)dataItem)["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/alertYellow16.png";
                        }
                    }
                }
                // A row stays bold until the viewer list contains the account followed by ';'; an
                // empty list means bold.
                if (((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataItem.Font.Bold = !((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                {
                    dataItem.Font.Bold = true;
                }

                // The star is lit only when the bookmark list contains the account followed by
                // ';'.
                if (((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Length > 0)
                {
                    if (((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                    {
                        (((GridEditableItem)dataItem)["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star-lit4.png";
                    }
                    else
                    {
                        (((GridEditableItem)dataItem)["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star4.png";

                    }
                }
                else
                {
                    (((GridEditableItem)dataItem)["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star4.png";

                }



                // Status codes 3, 7, 2 and 6 become labels with colours; any other code stays as
                // its number text.
                switch (((GridEditableItem)dataItem)["TrangThai"].Text)
                {
                    case "3":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Kết thúc";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = System.Drawing.Color.Purple;
                        break;
                    case "7":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Trình phê duyệt";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = System.Drawing.Color.Blue;
                        break;
                    case "2":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Đã chuyển xử lý";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = System.Drawing.Color.Green;
                        break;
                    case "6":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Vào sổ";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = System.Drawing.Color.Red;
                        break;
                }

            }
        }

        /// <summary>
        /// MyClick1 shows the clicked row in the detail pane. Farvorite toggles the current account
        /// in the document's bookmark list, saves it and rebinds so the star refreshes.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "MyClick1")
            {
                bindSelected();
            }
            if (e.CommandName == "Farvorite")
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridEditableItem)dataItem).GetDataKeyValue("Id"));
                VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                // Prefixing ';' lets the first entry match ";name;". For example, "an;binh;" with
                // user binh becomes ";an;binh;", then ";an;", and Substring(1) drops the added ';'
                // to give "an;".
                if (detail.VanBanDanhDau != null && (";" + detail.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    detail.VanBanDanhDau = (";" + detail.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else
                {
                    if (detail.VanBanDanhDau != null)
                    {
                        // Adding appends "name;" so the list keeps its every-entry-ends-with-';'
                        // form.
                        detail.VanBanDanhDau = detail.VanBanDanhDau + (User.Identity.Name + ";");
                    }
                    else
                    {
                        detail.VanBanDanhDau = User.Identity.Name + ";";
                    }
                }
                db.SubmitChanges();
                RadGrid1.Rebind();

            }


        }

        /// <summary>
        /// Changing the year rebinds the grid, and NeedDataSource reads the new selection.
        /// </summary>
        protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadGrid1.Rebind();
        }
    }
}
