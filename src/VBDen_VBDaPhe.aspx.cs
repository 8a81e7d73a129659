/*
 * Shows incoming documents from VanBanDen_nqts joined with DM_TheLoais in a Telerik RadGrid, with
 * a detail pane beside it. On the first request, Page_Load turns the user's group names into role
 * keys, stores them in Session under a random per-page key, and shows toolbar links by role.
 * RadGrid1_NeedDataSource builds the query from the year combo, search box and unread-first
 * checkbox. ItemDataBound then dresses each row with icons, a deadline countdown, bold text for
 * unread rows and a status label. bindSelected sends the selected row's Id to vDetail and reads
 * the stored roles back from Session; the search, year, delete, favourite and AJAX handlers all
 * rebind through the same data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VOfficeProject;

public partial class VBDen_VBDaPhe : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in every Page_Load, so the delete and favourite handlers, which run later in
    /// the same request, always use this request's context.
    /// </summary>
    DataClassesDataContext db;
    public string mnuString = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();

        if (!IsPostBack)
        {
            // A random id kept in ViewState gives each open page instance its own Session key for
            // the role list, so two tabs don't overwrite each other's roles.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            clsSession cs = new clsSession();

            List<Group> lst = cs.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lstString = new List<string>();
            foreach (Group g in lst)
            {
                // Maps group display names to internal role keys that later checks compare
                // against; unknown groups add nothing, and both "Phó trưởng phòng" and "LDP" map
                // to the same "truongphong" key.
                switch (g.Name)
                {
                    case "Chuyên viên":
                        lstString.Add("chuyenvien");
                        break;

                    case "Đơn vị trực thuộc":
                        lstString.Add("donvi");
                        break;

                    case "Chỉnh sửa luồng xử lý":
                        lstString.Add("chinhsuaLXL");
                        break;

                    case "Văn thư":
                        lstString.Add("vanthu");
                        break;

                    case "Tổng hợp":
                        lstString.Add("tonghop");
                        break;

                    case "CVP":
                        lstString.Add("chanhvanphong");
                        break;

                    case "Lãnh đạo":
                        lstString.Add("lanhdao");
                        break;

                    case "Phó trưởng phòng":
                        lstString.Add("truongphong");
                        break;

                    case "LDP":
                        lstString.Add("truongphong");
                        break;
                }
            }
            // bindSelected reads this list on later postbacks, so it must be stored before any row
            // selection can happen.
            Session["Quyen" + ViewState["_PageID"]] = lstString;

            // The visibility checks only add links; a user in several groups gets the union, e.g.
            // "vanthu" plus "lanhdao" shows add, forward, delete and opinion.
            if (lstString.Where(o => o == "vanthu" || o == "chanhvanphong").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlChuyenXuLy.Visible = true;
                hlXoa.Visible = true;
            }
            if (lstString.Where(o => o == "chinhsuaLXL").Count() > 0)
            {
                hlChuyenXuLy.Visible = true;
            }
            if (lstString.Where(o => o == "lanhdao").Count() > 0)
            {
                hlChuyenXuLy.Visible = true;
                hlChoYKien.Visible = true;
            }

            // Fills the year combo, then selects the current year if it is listed; otherwise the
            // combo keeps its default selection, which NeedDataSource reads as the filter.
            XuLy.bindYear(rcbYear);
            string curYear = DateTime.Now.Year.ToString();
            Telerik.Web.UI.RadComboBoxItem item = rcbYear.FindItemByText(curYear);
            if (item != null)
                item.Selected = true;
        }
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on the first render does it auto-select row 0 and load its detail, so the pane is
        // never empty at first load; later selections come through ItemCommand "MyClick1".
        if (!IsPostBack)
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
    }

    /// <summary>
    /// Assumes at least one selected row, because it indexes SelectedItems[0]; its callers are
    /// PreRender, which checks for rows, and the row click command.
    /// </summary>
    private void bindSelected()
    {
        int id = Convert.ToInt32((RadGrid1.SelectedItems[0] as Telerik.Web.UI.GridDataItem).GetDataKeyValue("Id"));
        vDetail.Idx = id;
        vDetail.bindData();
        Telerik.Web.UI.GridDataItem item = (Telerik.Web.UI.GridDataItem)RadGrid1.SelectedItems[0];
        int i = item.ItemIndex;
        
        // The status cell is compared against display text, not codes, because ItemDataBound has
        // already replaced code "6" with "Vào sổ" and "7" with "Trình phê duyệt" by the time a row
        // can be selected.
        if(((List<string>)Session["Quyen" + ViewState["_PageID"]]).Where(o => o == "vanthu").Count() > 0)
        {
            switch (item["TrangThai"].Text)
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
        
        // Unbolds the opened row at once, matching the unread styling that ItemDataBound applies
        // from DanhSachNguoiXem.
        RadGrid1.MasterTableView.Items[i].Font.Bold = false;
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Resetting to page 0 makes the new search results start from the first page rather than a
        // page that may no longer exist.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (Telerik.Web.UI.GridDataItem item in RadGrid1.SelectedItems)
        {
            // For every selected row, the rows in VanBanDennqtfiles whose VanBanFileId equals the
            // document Id are queued for deletion together with the document; one SubmitChanges
            // then writes all the deletions at once.
            int id = Convert.ToInt32(item["Id"].Text);
            VanBanDen_garlero itemDel = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == id);
            db.VanBanDennqtfiles.DeleteAllOnSubmit(db.VanBanDennqtfiles.Where(o => o.VanBanFileId == itemDel.Id));
            db.VanBanDen_nqts.DeleteOnSubmit(itemDel);
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        // Year 0 stands for "all years" in the query below, and a null searchS turns the text
        // filter off.
        var vp = new { Year = 0, searchS = (string)null };

        vp = new
        {
            Year = 0,
            searchS = (string)null,
        };

        // The "Tất cả" item keeps Year at 0; any other item's text is parsed as the year number.
        if (((Telerik.Web.UI.RadComboBoxItem)rcbYear.SelectedItem).Text == "Tất cả")
        {
            vp = new
            {
                Year = 0,
                searchS = vp.searchS
            };
        }
        else
        {
            vp = new
            {
                Year = Convert.ToInt32(((Telerik.Web.UI.RadComboBoxItem)rcbYear.SelectedItem).Text),
                searchS = vp.searchS
            };
        }

        // An empty search box leaves searchS null, so every row passes the text filter; otherwise
        // a row matches if any of the listed columns contains the text.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            vp = new
            {
                Year = vp.Year,
                searchS = this.txtSearchKey.Text
            };
        }

        // Rows whose IsDang is true, or whose TrangThai is 66 or 77, are excluded, and newest Ids
        // come first. The query stays deferred until the grid or the loop below enumerates it.
        var sData = db.VanBanDen_nqts
                        .Join(db.DM_TheLoais, vbd => vbd.TheLoaiId, tl => tl.Id, (vbd, tl) => new { vbd, tl })
                        .Where(row => vp.Year == 0 || row.vbd.Nam == vp.Year)
                        .Where(row => row.vbd.IsDang == null || !row.vbd.IsDang.Value)
                        .Where(row => row.vbd.TrangThai != 66)
                        .Where(row => row.vbd.TrangThai != 77)
                        .OrderByDescending(row => row.vbd.Id)
                        .Where(row =>
                    vp.searchS == null
                    || ((!(vp.searchS != null)
                        || (row.vbd.SoVanBanDen.ToString().Contains(vp.searchS)
                        || row.vbd.SoGhiSo.Contains(vp.searchS)
                        || row.vbd.NoiGui.Contains(vp.searchS)
                        || row.vbd.NoiGuiKhongDau.Contains(vp.searchS)
                        || row.vbd.TrichYeu.Contains(vp.searchS)
                        || row.vbd.TrichYeuKhongDau.Contains(vp.searchS)
                        || row.vbd.NguoiKy.Contains(vp.searchS)))))
                        .Select(row => new
                        {
                            Id = row.vbd.Id,
                            TheLoaiId = row.vbd.TheLoaiId,
                            DanhSachNguoiXem = row.vbd.DanhSachNguoiXem,
                            VanBanDanhDau = row.vbd.VanBanDanhDau,
                            SoVanBanDen = row.vbd.SoVanBanDen,
                            SoGhiSo = row.vbd.SoGhiSo,
                            NoiGui = row.vbd.NoiGui,
                            NgayDen = row.vbd.NgayDen,
                            HanXuLy = row.vbd.HanXuLy,
                            NguoiChuTri = row.vbd.NguoiChuTri,
                            NguoiXuLyChinh = row.vbd.NguoiXuLyChinh,
                            TrichYeu = row.vbd.TrichYeu,
                            TrangThai = row.vbd.TrangThai,
                            IsDang = row.vbd.IsDang,
                            MaTheLoai = row.tl.MaTheLoai,
                            TenTheLoai = row.tl.TenTheLoai
                        });

        // Unread-first mode runs the query into memory to compute IsRead per row. OrderBy is
        // stable and false sorts before true, so unread rows come first and the newest-first order
        // holds inside each group.
        if (chkUuTienChuaDoc.Checked)
        {
            List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy> lst = new List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy>();
            foreach (var o in sData)
            {
                VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy it = new VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy();
                it.Id = o.Id;
                it.TheLoaiId = o.TheLoaiId;
                it.DanhSachNguoiXem = o.DanhSachNguoiXem;
                it.VanBanDanhDau = o.VanBanDanhDau;
                it.SoVanBanDen = o.SoVanBanDen;
                it.SoGhiSo = o.SoGhiSo;
                it.NoiGui = o.NoiGui;
                it.NgayDen = o.NgayDen;
                it.HanXuLy = o.HanXuLy;
                it.TrichYeu = o.TrichYeu;
                it.NguoiChuTri = o.NguoiChuTri;
                it.NguoiXuLyChinh = o.NguoiXuLyChinh;
                it.IsDang = (o.IsDang == true ? true : false);
                it.IsRead = false;
                it.MaTheLoai = o.MaTheLoai;
                it.TenTheLoai = o.TenTheLoai;
                // DanhSachNguoiXem holds accounts each ending in ';'. For example, with "a;b;" and
                // user "b", StartsWith("b;") is false but Contains(";b;") is true, so the row
                // counts as read; the two tests keep "ab;" from matching user "b".
                if (o.DanhSachNguoiXem != null && o.DanhSachNguoiXem.Length > 0)
                {
                    it.IsRead = o.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || o.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                }
                lst.Add(it);
            }
            RadGrid1.DataSource = lst.OrderBy(o => o.IsRead);
            return;
        }
        RadGrid1.DataSource = sData;
    }

    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    /// <summary>
    /// Both arguments clear sorting and grouping before rebinding. "RebindAndNavigate" also moves
    /// to the last page, using the PageCount from the previous binding.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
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
    /// Builds a flat flow tree: a root node, a sender node under it, then one node per entry of the
    /// "nhomtaikhoantonghop_order" setting.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> lstLuong = new List<clsLuongXuLy>();

        clsLuongXuLy itemtonghop = new clsLuongXuLy();
        itemtonghop.NodeID = ";root;";
        itemtonghop.Title = "Luồng xử lý";
        lstLuong.Add(itemtonghop);

        clsLuongXuLy itemSend = new clsLuongXuLy();
        itemSend.NodeID = User.Identity.Name;
        itemSend.ParentNode = ";root;";
        User user = db.Users.FirstOrDefault(o => o.Account == name);
        // The title uses the account passed in as name, while the node id is the logged-in
        // account.
        itemSend.Title = user.Name + "(Người gửi)";
        lstLuong.Add(itemSend);

        string tonghop = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
        // Entries are split on '#', and each one on ';' into display text [0] and account [1];
        // empty segments, such as one after a trailing '#', are skipped. For example, "A;a#B;b"
        // puts ";a;" under the sender as "Chủ trì" and ";b;" under ";a;" as "Phối hợp".
        string[] arrTonghop = tonghop.Split('#');
        string master = null;
        foreach (string nametonghop in arrTonghop)
        {
            if (nametonghop != null && nametonghop != "")
            {
                String[] arraytonghop = nametonghop.Split(';');
                clsLuongXuLy itemtonghopChild = new clsLuongXuLy();
                itemtonghopChild.NodeID = ";" + arraytonghop[1] + ";";
                // Only the first non-empty entry becomes the main handler; master then points
                // every later entry at that node.
                if (master == null)
                {
                    itemtonghopChild.RoleID = ";ct;";
                    itemtonghopChild.Roles = ";Chủ trì;";
                    itemtonghopChild.Title = arraytonghop[0] + " -TH(Xử lý chính)";
                    master = ";" + arraytonghop[1] + ";";
                    itemtonghopChild.ParentNode = User.Identity.Name;
                }
                else
                {
                    itemtonghopChild.RoleID = ";ph;";
                    itemtonghopChild.Roles = ";Phối hợp;";
                    itemtonghopChild.Title = arraytonghop[0] + " -TH(Phối hợp)";
                    itemtonghopChild.ParentNode = master;
                }
                lstLuong.Add(itemtonghopChild);
            }
        }
        return lstLuong;
    }

    protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
    {
        if (e.Item is Telerik.Web.UI.GridDataItem)
        {
            // Forwarding is handled on the client: the button calls OnClickChuyenXL with the row
            // Id, and "return false" stops the postback.
            Telerik.Web.UI.GridDataItem item = e.Item as Telerik.Web.UI.GridDataItem;
            (item["btnChuyenXuLy"].Controls[0] as System.Web.UI.WebControls.ImageButton).Attributes.Add("OnClick", "OnClickChuyenXL(" + item.GetDataKeyValue("Id") + ");return false;");

            System.Web.UI.WebControls.Label Labelx = item["MaTheLoai"].FindControl("Labelx") as System.Web.UI.WebControls.Label;
            // Replaces the category code with an icon: A and B get their own images, and every
            // other code gets the C image.
            switch (Labelx.Text)
            {
                case "A":
                    Labelx.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;

                case "B":
                    Labelx.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;

                default:
                    Labelx.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }

            // A plain flag marks the user as NguoiChuTri, a red flag marks the user inside the
            // ';'-ended NguoiXuLyChinh list, and otherwise the image is hidden.
            if (item["NguoiChuTri"].Text == User.Identity.Name)
            {
                ((System.Web.UI.WebControls.Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else
            {
                if (item["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                {
                    ((System.Web.UI.WebControls.Image)item["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    item["ct"].Controls[0].Visible = false;
                }
            }

            //vẽ đếm ngược hạn xử lý
            DateTime? han = null;
            item["DemNguocHan"].Text = "";
            // Parsing is attempted only when the cell text is longer than 8 characters, which
            // excludes empty or short cells; the text must then match dd/MM/yyyy.
            if (item["HanXuLy"].Text.Length > 8)
            {
                han = DateTime.ParseExact(item["HanXuLy"].Text,"dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                // Days left from today. For example, a deadline three days ahead shows "3" and
                // gets the yellow icon below; a past deadline gives a negative count and the red
                // icon.
                item["DemNguocHan"].Text = (han.Value - DateTime.Now.Date).Days.ToString();
            }
              
            ((System.Web.UI.WebControls.Image)item["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
            // The default outbox icon stays when there is no deadline or it is more than 7 days
            // away.
            if (han.HasValue && han.Value < DateTime.Now.Date)
            {
                ((System.Web.UI.WebControls.Image)item["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
            }
            else if (han.HasValue && han.Value <= DateTime.Now.Date.AddDays(7))
            {
                ((System.Web.UI.WebControls.Image)item["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
            }

            //đậm nhạt nếu đã đọc
            if (item["DanhSachNguoiXem"].Text.Length > 0)
            {
                // Prefixing ';' lets the first entry match too. For example, ";a;b;" contains
                // ";a;", so user "a" gets normal weight and other users see the row bold.
                item.Font.Bold = !(";" + item["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                item.Font.Bold = true;
            }

            // The favourite star uses the same ';'-ended account list test, applied to
            // VanBanDanhDau.
            if (item["VanBanDanhDau"].Text.Length > 0 && (";" + item["VanBanDanhDau"].Text).Contains(";" + User.Identity.Name + ";"))
            {
                ((System.Web.UI.WebControls.ImageButton)item["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                ((System.Web.UI.WebControls.ImageButton)item["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
            }

            // Turns status codes into coloured labels; any other code keeps its raw number as
            // text.
            switch (item["TrangThai"].Text)
            {
                case "3":
                    item["TrangThai"].Text = "Kết thúc";
                    item["TrangThai"].ForeColor = System.Drawing.Color.Purple;
                    break;

                case "7":
                    item["TrangThai"].Text = "Trình phê duyệt";
                    item["TrangThai"].ForeColor = System.Drawing.Color.Blue;
                    break;

                case "2":
                    item["TrangThai"].Text = "Đã chuyển xử lý";
                    item["TrangThai"].ForeColor = System.Drawing.Color.Green;
                    break;

                case "6":
                    item["TrangThai"].Text = "Vào sổ";
                    item["TrangThai"].ForeColor = System.Drawing.Color.Red;                   
                    break;
            }
        }
    }

    protected void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
    {
        if (e.CommandName == "MyClick1")
        {
            bindSelected();
        }
        if (e.CommandName == "Farvorite")
        {
            Telerik.Web.UI.GridDataItem item = (Telerik.Web.UI.GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDen_garlero itemUpdate = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // The toggle removes the user when already listed, otherwise appends "name;". For
            // example, removing "a" from "a;b;" gives ";a;b;" → ";b;" → "b;", where Substring(1)
            // drops the added prefix.
            if (itemUpdate.VanBanDanhDau != null && (";" + itemUpdate.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                itemUpdate.VanBanDanhDau = (";" + itemUpdate.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (itemUpdate.VanBanDanhDau != null)
                itemUpdate.VanBanDanhDau += User.Identity.Name + ";";
            else
                itemUpdate.VanBanDanhDau = User.Identity.Name + ";";
            // Saves the change, then rebinds so ItemDataBound redraws the star from the new value.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
       
    }

    /// <summary>
    /// A year change rebinds, and NeedDataSource reads the new selection.
    /// </summary>
    protected void rcbYear_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {
        RadGrid1.Rebind();
    }
}
