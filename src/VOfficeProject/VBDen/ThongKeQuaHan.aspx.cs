/*
 * Lists incoming documents that have a deadline for a chosen month and year in a Telerik grid,
 * with a search box, a detail pane, favourite toggling and deadline alerts. Page_Load works out
 * role keys from the user's groups, fills the month and year pickers, and creates the data context
 * that later handlers use. RadGrid1_NeedDataSource queries with the picker and search values, then
 * keeps rows based on the NguoiChuTri user's place in the processed and processing lists.
 * RadGrid1_ItemDataBound turns each row's bound text into icons, a countdown and a status label.
 * Search, picker changes, Ajax requests and favourite clicks all end in RadGrid1.Rebind, which
 * runs that path again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Drawing;
using VOfficeProject;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
using Image = System.Web.UI.WebControls.Image;

namespace VOfficeProject.VBDen
{
    public partial class ThongKeQuaHan : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on every request in Page_Load, which runs before NeedDataSource and
        /// ItemCommand, so both handlers can use it.
        /// </summary>
        DataClassesDataContext db;
        public string mnuString = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                LoadThang();
                // A random id is kept in ViewState so the role list below gets a session key of
                // its own for this page instance, and two open copies of the page do not share one
                // entry.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                clsSession ss = new clsSession();
                List<Group> ls = ss.getGroupsByUserName(Page.User.Identity.Name);
                List<string> quyens = new List<string>();
                foreach (Group gr in ls)
                {
                    // Several groups can map to role keys here, and both "Phó trưởng phòng" and
                    // "LDP" map to "truongphong". Group names not listed add nothing.
                    switch (gr.Name)
                    {
                        case "Chuyên viên": quyens.Add("chuyenvien"); break;
                        case "Đơn vị trực thuộc": quyens.Add("donvi"); break;
                        case "Chỉnh sửa luồng xử lý": quyens.Add("chinhsuaLXL"); break;
                        case "Văn thư": quyens.Add("vanthu"); break;
                        case "Tổng hợp": quyens.Add("tonghop"); break;
                        case "Phó trưởng phòng":
                        case "LDP": quyens.Add("truongphong"); break;
                        case "CVP": quyens.Add("chanhvanphong"); break;
                        case "Lãnh đạo": quyens.Add("lanhdao"); break;
                    }
                }
                // Stored under "Quyen" plus the page id from ViewState. Any reader of this entry
                // must build the key the same way.
                Session["Quyen" + ViewState["_PageID"]] = quyens;

                var quyenChinh = quyens.Where(o => o == "vanthu" || o == "chanhvanphong").Count();
                XuLy.bindYear(rcbYear);
                var hientai = DateTime.Now.Year.ToString();
                // If the current year is not among the items, nothing is selected here.
                var item = rcbYear.FindItemByText(hientai);
                if (item != null)
                {
                    item.Selected = true;
                }

            }
        }

        private void LoadThang()
        {
            // Cleared first so the twelve items are not added twice. The values are "1" to "12",
            // which NeedDataSource parses back with int.Parse.
            ddlThang.Items.Clear();
            for (var j = 1; j <= 12; j++)
            {
                DropDownListItem item1 = new DropDownListItem();
                item1.Text = "Tháng " + j;
                item1.Value = j.ToString();
                ddlThang.Items.Add(item1);
            }
            ddlThang.SelectedValue = DateTime.Now.Month.ToString();
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // On the first request only, the top row is selected and shown in the detail pane, so
            // the pane is not empty when the page opens.
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }

        private void bindSelected()
        {
            // Needs at least one selected row. The Id data key is passed to the detail control
            // vDetail, which then loads that record.
            int messageID = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            vDetail.Idx = messageID;
            vDetail.bindData();
            int itemIndex = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // The row just opened is no longer drawn in bold, matching the unread styling set in
            // ItemDataBound.
            RadGrid1.MasterTableView.Items[itemIndex].Font.Bold = false;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Goes back to the first page so new search results are not hidden behind an old page
            // index.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {

            int nam = 0;
            // "Tất cả" turns into nam = 0. In that case the query matches the month in any year,
            // and TuNgay/DenNgay are not used by the filter.
            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                nam = 0;
            }
            else
            {
                nam = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }

            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            int thang = int.Parse(ddlThang.SelectedValue);
            // DenNgay is the last day of the chosen month: for month 4, TuNgay is day 1,
            // AddMonths(1) gives day 1 of month 5, and AddDays(-1) gives day 30 of month 4.
            DateTime TuNgay = new DateTime(nam == 0 ? DateTime.Now.Year : nam, thang, 1);
            DateTime DenNgay = TuNgay.AddMonths(1).AddDays(-1);
            // Only rows with TrangThai 2 and a HanXuLy are kept. The inner join drops documents
            // whose TheLoaiId has no DM_TheLoais row. A null searchS turns the text filter off.
            // Results are newest Id first, and the query runs when the loop below enumerates it.
            var idxs = (from vbd in db.VanBanDen_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where (nam == 0 ? vbd.NgayDen.Value.Month == thang : vbd.NgayDen >= TuNgay && vbd.NgayDen.Value.Date <= DenNgay)
                        && vbd.TrangThai == 2 && vbd.HanXuLy != null &&
                        (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) ||
                       vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS ) ||
                       vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS)||
                       vbd.NguoiKy.Contains(searchS)))
                        orderby vbd.Id descending
                        select new
                        {
                            vbd.Id,
                            vbd.TheLoaiId,
                            vbd.DanhSachNguoiXem,
                            vbd.VanBanDanhDau,
                            vbd.SoVanBanDen,
                            vbd.SoGhiSo,
                            vbd.NoiGui,
                            vbd.NgayVanBan,
                            vbd.NgayDen,
                            vbd.HanXuLy,
                            vbd.NguoiChuTri,
                            vbd.NguoiXuLyChinh,
                            vbd.DanhSachNguoiDaXuLy,
                            vbd.DanhSachNguoiDangXuLy,
                            vbd.TrichYeu,
                            vbd.TrangThai,
                            vbd.IsDang,
                            tl.MaTheLoai,
                            tl.TenTheLoai,
                        }).AsQueryable();
            List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy> clsL = new List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy>();
            foreach(var item in idxs)
            {
                VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy cls = new clsVBDen_VBChuaXuLy();
                cls.Id = item.Id;
                cls.TheLoaiId = item.TheLoaiId;
                cls.DanhSachNguoiXem = item.DanhSachNguoiXem;
                cls.VanBanDanhDau = item.VanBanDanhDau;
                cls.SoVanBanDen = item.SoVanBanDen;
                cls.SoGhiSo = item.SoGhiSo;
                cls.NoiGui = item.NoiGui;
                cls.NgayDen = item.NgayDen;
                cls.HanXuLy = item.HanXuLy;
                cls.TrichYeu = item.TrichYeu;
                cls.NguoiChuTri = item.NguoiChuTri;
                cls.NguoiXuLyChinh = item.NguoiXuLyChinh;
                cls.MaTheLoai = item.MaTheLoai;
                cls.TenTheLoai = item.TenTheLoai;
                cls.IsDang = item.IsDang == true;
                cls.IsRead = false;
                // Rows with no processed list or no NguoiChuTri are always kept. They start at
                // TrangThai 0 and become 1 when NguoiChuTri is found in the semicolon-terminated
                // processing list.
                if(item.DanhSachNguoiDaXuLy == null || item.NguoiChuTri == null)
                {
                    cls.TrangThai = 0;
                    if (item.DanhSachNguoiDangXuLy != null && item.NguoiChuTri!=null)
                    {
                        // Entry test for a list like "a;b;": StartsWith("a;") finds the first
                        // name, and Contains(";b;") finds later ones, so a name that is only a
                        // prefix, like "a" in "ab;", does not match.
                        if (item.DanhSachNguoiDangXuLy.StartsWith(item.NguoiChuTri + ";") || item.DanhSachNguoiDangXuLy.Contains(";" + item.NguoiChuTri + ";"))
                        {
                            cls.TrangThai = 1;
                        }
                    }
                    clsL.Add(cls);
                }    
                else if (item.DanhSachNguoiDaXuLy != null && item.NguoiChuTri != null)
                {
                    // The row is kept only when NguoiChuTri is not yet in the processed list, so
                    // documents the NguoiChuTri user has already processed are left out.
                    if (!(item.DanhSachNguoiDaXuLy.StartsWith(item.NguoiChuTri + ";") || item.DanhSachNguoiDaXuLy.Contains(";" + item.NguoiChuTri + ";")))
                    {
                        cls.TrangThai = 0;
                        if (item.DanhSachNguoiDangXuLy != null)
                        {
                            if (item.DanhSachNguoiDangXuLy.StartsWith(item.NguoiChuTri + ";") || item.DanhSachNguoiDangXuLy.Contains(";" + item.NguoiChuTri + ";"))
                            {
                                cls.TrangThai = 1;
                            }
                        }

                        clsL.Add(cls);
                    }  
                }
                   
            }    
            // Only the DataSource is assigned here. The grid binds it itself after this event,
            // handling paging and sorting on the in-memory list.
            RadGrid1.DataSource = clsL;
        }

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
                // PageCount is read before Rebind, so it reflects the row count from the previous
                // binding, and the grid lands on what was then the last page.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                // The label holds the MaTheLoai code. It is overwritten with image HTML: "A" and
                // "B" get their own icons, and any other code gets type_c.
                Label mytemplatelable = ((Label)item["MaTheLoai"].FindControl("Labelx"));
                switch (mytemplatelable.Text)
                {
                    case "A":
                        mytemplatelable.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        mytemplatelable.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        mytemplatelable.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }

                // A flag is shown when the user is the NguoiChuTri. A red flag is shown when the
                // user is an entry in NguoiXuLyChinh, using the same semicolon test as
                // NeedDataSource. Otherwise the image is hidden.
                if (item["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else if (item["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    item["ct"].Controls[0].Visible = false;
                }

                // tinh thoi gian han xu lý
                DateTime? dHanXuLy = null;
                item["DemNguocHan"].Text = "";
                // A dd/MM/yyyy value is 10 characters long, so shorter text such as an empty or
                // non-breaking-space cell is skipped and dHanXuLy stays null.
                if (item["HanXuLy"].Text.Length > 8)
                {
                    dHanXuLy = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // Whole days from today to the deadline: a deadline 3 days past gives -3, and
                    // a deadline 5 days ahead gives 5.
                    item["DemNguocHan"].Text = (dHanXuLy.Value - DateTime.Now.Date).Days.ToString();
                }

                (item["Alert"].Controls[0] as Image).ImageUrl = "/images/mailOutbox.gif";
                // Comparisons with a null dHanXuLy are false, so rows without a deadline keep the
                // mailOutbox icon. Past deadlines turn red, and deadlines from today up to 7 days
                // ahead turn yellow.
                if (dHanXuLy < DateTime.Now.Date)
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alerRed16.png";
                }
                else if (dHanXuLy <= DateTime.Now.Date.AddDays(7))
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alertYellow16.png";
                }

                //show in bold for item that were not read
                if (item["DanhSachNguoiXem"].Text.Length > 0)
                    item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                else
                    item.Font.Bold = true;

                // The lit star shows when the same name-plus-semicolon text is found in
                // VanBanDanhDau. The ItemCommand "Farvorite" branch updates this list.
                if (item["VanBanDanhDau"].Text.Length > 0 && item["VanBanDanhDau"].Text.Contains(this.User.Identity.Name + ";"))
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }

                // Replaces the numeric TrangThai with a label and colour. Codes not listed here
                // keep their number as text.
                switch (item["TrangThai"].Text)
                {
                    case "0":
                        item["TrangThai"].Text = "Chưa xử lý";
                        item["TrangThai"].ForeColor = Color.Black;
                        break;
                    case "1":
                        item["TrangThai"].Text = "Đang xử lý";
                        item["TrangThai"].ForeColor = Color.Orange;
                        break;
                    case "3":
                        item["TrangThai"].Text = "Kết thúc";
                        item["TrangThai"].ForeColor = Color.Purple;
                        break;
                    case "6":
                        item["TrangThai"].Text = "Vào sổ";
                        item["TrangThai"].ForeColor = Color.Red;
                        break;
                    case "7":
                        item["TrangThai"].Text = "Trình phê duyệt";
                        item["TrangThai"].ForeColor = Color.Blue;
                        break;
                    case "2":
                        item["TrangThai"].Text = "Đã chuyển xử lý";
                        item["TrangThai"].ForeColor = Color.Green;
                        break;
                }

                
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "MyClick1")
            {
                // "MyClick1" refreshes the detail pane for the row the grid currently has
                // selected.
                bindSelected();
            }
            else if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                VanBanDen_garlero cls = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                // A ";" is put in front so the first entry also matches ";name;". The same
                // prefixed form is used for removal: "a;u;b;" for user u becomes ";a;u;b;", then
                // ";a;b;", then Substring(1) gives "a;b;".
                if (cls.VanBanDanhDau != null && (";" + cls.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    cls.VanBanDanhDau = (";" + cls.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (cls.VanBanDanhDau != null)
                {
                    // Adding keeps the list format of names each ending in ";". A null list starts
                    // as just "name;".
                    cls.VanBanDanhDau = cls.VanBanDanhDau + this.User.Identity.Name + ";";
                }
                else
                {
                    cls.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                // The change is saved first, and the grid is then rebound so the star icon is read
                // from the stored value.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }

        protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Changing the year or month reruns NeedDataSource with the new picker value but keeps
            // the current page index.
            RadGrid1.Rebind();
        }

        protected void ddlThang_SelectedIndexChanged(object sender, DropDownListEventArgs e)
        {
            RadGrid1.Rebind();
        }
    }
}
