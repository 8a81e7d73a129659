/*
 * Lists a representative office's incoming documents in a Telerik grid, filtered by year and
 * search text, and shows the selected one in a detail control whose action links depend on the
 * user's roles and the row's status. On the first request Page_Load turns the user's group names
 * into role keys and stores them in Session under a key built from a random id kept in ViewState.
 * NeedDataSource and bindSelected read that list back, so they need Page_Load to have stored it
 * earlier for the same page. ItemDataBound replaces raw status codes with labels, and bindSelected
 * compares against those labels, so it only works on rows that have already been bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien : System.Web.UI.Page
    {
        /// <summary>
        /// A new data context is created on every request in Page_Load, and the grid and delete
        /// handlers use it after that.
        /// </summary>
        DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Gives each page instance its own Session key, carried across postbacks in
                // ViewState, so two pages open in one session keep separate role lists.
                ViewState["_PageID"] = new Random().Next().ToString();
                clsSession cs = new clsSession();
                var lstGroup = cs.getGroupsByUserName(Page.User.Identity.Name);
                List<string> quyen = new List<string>();
                // Group names must match exactly, and any other name adds nothing. Both "Phó
                // trưởng phòng" and "LDP" map to "truongphong". A repeated key does no harm
                // because later checks only test for presence.
                foreach (var item in lstGroup)
                {
                    switch (item.Name)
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
                        case "Văn thư đại diện":
                            quyen.Add("vanthudaidien");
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
                        case "Phó trưởng phòng":
                        case "LDP":
                            quyen.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                Session["Quyen" + ViewState["_PageID"]] = quyen;

                if (quyen.Count(o => o == "vanthudaidien") > 0)
                {
                    hlThemMoi.Visible = true;
                }

                // Fills the year list and then selects the current year; if that year is not in
                // the list, the combo keeps its default selection.
                XuLy.bindYear(rcbYear);
                string text = DateTime.Now.Year.ToString();
                RadComboBoxItem item1 = rcbYear.FindItemByText(text);
                if (item1 != null)
                {
                    item1.Selected = true;
                }
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Only on the first request, the first row is selected so the detail pane is filled on
            // arrival; with an empty grid nothing is selected and the detail stays unbound.
            if (!IsPostBack)
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                    bindSelected();
                }
        }

        private void bindSelected()
        {
            // Requires a selected row: PreRender checks that rows exist before calling, and
            // SelectedIndexChanged fires on selection.
            int id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            vDetail.Idx = id;
            vDetail.bindData();
            GridDataItem dataItem = (GridDataItem)RadGrid1.SelectedItems[0];
            int index = dataItem.ItemIndex;
            // All four links are hidden first and then re-shown by status and role. A "Khởi tạo"
            // row for a user holding both vanthudaidien and vanthu shows all four. A "Trả lại" row
            // shows only update and delete, and only to vanthudaidien. Any other status shows
            // none.
            hlCapNhat.Visible = false;
            hlXoa.Visible = false;
            hlVaoSo.Visible = false;
            hlTraLai.Visible = false;
            List<string> quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            switch (dataItem["TrangThai"].Text)
            {
                case "Trả lại":
                    if (quyen.Count(o => o == "vanthudaidien") > 0)
                    {
                        hlCapNhat.Visible = true;
                        hlXoa.Visible = true;
                    }
                    break;
                case "Khởi tạo":
                    if (quyen.Count(o => o == "vanthudaidien") > 0)
                    {
                        hlCapNhat.Visible = true;
                        hlXoa.Visible = true;
                    }
                    if (quyen.Count(o => o == "vanthu") > 0)
                    {
                        hlVaoSo.Visible = true;
                        hlTraLai.Visible = true;
                    }
                    break;
                default:
                    break;
            }
            // Clears the bold "unread" look on the selected row; this changes only the display.
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Arguments come from client script. "RebindAndNavigate" reads PageCount before
            // rebinding, so with 3 pages it moves to index 2 of the old page count.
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
                RadGrid1.MasterTableView.CurrentPageIndex =
                RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                // Category codes "A" and "B" get their own icon; any other code, including an
                // empty one, gets the type_c icon.
                Label kyhieu = (Label)((GridEditableItem)dataBoundItem)["MaTheLoai"].FindControl("Labelx");
                switch (kyhieu.Text)
                {
                    case "A":
                        kyhieu.Text = @"<img  src=""/Images/type_a.gif"" style=""border-width:0px;"" />";
                        break;
                    case "B":
                        kyhieu.Text = @"<img  src=""/Images/type_b.gif"" style=""border-width:0px;"" />";
                        break;
                    default:
                        kyhieu.Text = @"<img  src=""/Images/type_c.gif"" style=""border-width:0px;"" />";
                        break;
                }

                // The user as host gets the plain flag. Otherwise the user gets the red flag when
                // their name appears as a whole entry in the semicolon-separated main handlers
                // list, either at the start ("name;") or inside (";name;"). Without either match,
                // the flag image is hidden.
                if (((GridEditableItem)dataBoundItem)["NguoiChuTri"].Text == User.Identity.Name)
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataBoundItem)["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else if (((GridEditableItem)dataBoundItem)["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || ((GridEditableItem)dataBoundItem)["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataBoundItem)["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    ((GridEditableItem)dataBoundItem)["ct"].Controls[0].Visible = false;
                }

                DateTime? hh = null;

                ((GridEditableItem)dataBoundItem)["DemNguocHan"].Text = "";
                // Only text longer than 8 characters is treated as a deadline and parsed as
                // dd/MM/yyyy; shorter text, such as an empty cell, leaves the countdown blank.
                // Longer text in another format makes ParseExact throw. A deadline three days
                // ahead shows 3, and one two days past shows -2.
                if (((GridEditableItem)dataBoundItem)["HanXuLy"].Text.Length > 8)
                {
                    hh = DateTime.ParseExact(((GridEditableItem)dataBoundItem)["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    ((GridEditableItem)dataBoundItem)["DemNguocHan"].Text = (hh.Value - DateTime.Now.Date).Days.ToString();
                }

                ((System.Web.UI.WebControls.Image)((GridEditableItem)dataBoundItem)["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
                // A passed deadline shows red. A deadline from today up to 7 days ahead shows
                // yellow, so 7 days gives yellow and 8 keeps the default outbox icon, as does
                // having no deadline.
                if (hh.HasValue && hh.Value < DateTime.Now.Date)
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataBoundItem)["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                }
                else if (hh.HasValue && hh.Value <= DateTime.Now.Date.AddDays(7))
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataBoundItem)["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                }


                // A row is bold (unread) unless the viewer list contains "name;"; an empty list
                // always counts as unread.
                if (((GridEditableItem)dataBoundItem)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataBoundItem.Font.Bold = !((GridEditableItem)dataBoundItem)["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                }
                else
                {
                    dataBoundItem.Font.Bold = true;
                }


                // Status codes become labels that bindSelected later matches. Codes 6, 7 and 2
                // also force the row to non-bold whatever the viewer list says. An unknown code
                // stays as raw numeric text, and bindSelected then shows no action links for it.
                switch (((GridEditableItem)dataBoundItem)["TrangThai"].Text)
                {
                    case "66": //khởi tạo
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Khởi tạo";
                        break;
                    case "77": //trả lại
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Trả lại";
                        ((GridEditableItem)dataBoundItem)["TrangThai"].ForeColor = System.Drawing.Color.Red;
                        break;
                    case "3": //Kết thúc
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Kết thúc";
                        ((GridEditableItem)dataBoundItem)["TrangThai"].ForeColor = System.Drawing.Color.Purple;
                        break;
                    case "6": //Vào sổ
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Vào sổ";
                        ((GridEditableItem)dataBoundItem)["TrangThai"].ForeColor = System.Drawing.Color.Red;
                        dataBoundItem.Font.Bold = false;
                        break;
                    case "7": //Trình phê duyệt
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Trình phê duyệt";
                        ((GridEditableItem)dataBoundItem)["TrangThai"].ForeColor = System.Drawing.Color.Blue;
                        dataBoundItem.Font.Bold = false;
                        break;
                    case "2": //Đã chuyển xử lý
                        ((GridEditableItem)dataBoundItem)["TrangThai"].Text = "Đã chuyển xử lý";
                        ((GridEditableItem)dataBoundItem)["TrangThai"].ForeColor = System.Drawing.Color.Green;
                        dataBoundItem.Font.Bold = false;
                        break;
                    default:
                        break;
                }
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Resets to the first page so a smaller filtered result cannot leave the grid on a
            // page past its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // Each selected row is looked up again and deleted only if the current user created it
            // and its status is 66 or 77; other rows are skipped silently. Its file rows are
            // deleted with it, and all deletions are sent in a single SubmitChanges.
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                // Reads the id from the "Id" column text, whereas bindSelected uses the grid's
                // data key.
                int id = Convert.ToInt32(((GridEditableItem)item)["Id"].Text);
                VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == id && o.NguoiTao == this.User.Identity.Name && (o.TrangThai==66 || o.TrangThai == 77));
                if (detail == null)
                    continue;
                var vbFile = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == detail.Id);
                db.VanBanDennqtfiles.DeleteAllOnSubmit(vbFile);
                db.VanBanDen_nqts.DeleteOnSubmit(detail);
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        /// <summary>
        /// The representative office's documents of the chosen year whose number, sender or abstract
        /// holds the search text: a clerk of that office sees those he entered, a clerk of the unit
        /// those waiting to be registered (66).
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // A user with only vanthudaidien sees the documents they created. One with only vanthu
            // sees every status-66 document. One with both sees the union, and one with neither
            // sees nothing. "Tất cả" gives year 0, meaning no year filter, and empty search text
            // becomes null, which skips the text filter.
            List<string> quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            bool daiDien = quyen.Contains("vanthudaidien"), vanThu = quyen.Contains("vanthu");
            int nam = rcbYear.SelectedItem.Text == "Tất cả" ? 0 : Convert.ToInt32(rcbYear.SelectedItem.Text);
            string searchS = txtSearchKey.Text.Length > 0 ? txtSearchKey.Text : null;
            RadGrid1.DataSource = from vbd in db.VanBanDen_nqts
                                  join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                                  where ((daiDien && vbd.NguoiTao == User.Identity.Name) || (vanThu && vbd.TrangThai == 66)) && (nam == 0 || vbd.Nam == nam)
                                  && (searchS == null || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS))
                                  orderby vbd.NgayDen descending
                                  select new { vbd.Id, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.HanXuLy, vbd.TrichYeu, vbd.TrangThai, vbd.NguoiChuTri, vbd.NguoiXuLyChinh, vbd.DanhSachNguoiXem, tl.MaTheLoai };
        }

        /// <summary>
        /// Re-evaluates the detail pane and the action links for the newly selected row.
        /// </summary>
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Rebinds with the current search text; unlike btnSearch, it keeps the current page
            // index.
            RadGrid1.Rebind();
        }
    }
}
