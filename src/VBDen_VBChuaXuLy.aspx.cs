/*
 * Code-behind for a Telerik grid page that lists incoming documents still awaiting the signed-in
 * user's processing, with a detail panel for the selected row. NeedDataSource builds the list from
 * one data context created in Page_Load, and every handler reads or changes rows through that
 * context before calling SubmitChanges and Rebind. Per-user membership is stored as
 * semicolon-terminated account lists such as "user1;user2;", tested by prefix or by an embedded
 * ";name;" and removed by a prefix-and-replace pattern. ItemDataBound turns raw column text into
 * icons, countdowns, bolding and status labels. The bulk actions rewrite those lists and append
 * entries to the XML log and opinion columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBChuaXuLy : System.Web.UI.Page
{
    /// <summary>
    /// Created anew on every request in Page_Load, so entities loaded and changed in one postback
    /// are tracked by this instance until SubmitChanges.
    /// </summary>
    private DataClassesDataContext db;
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            clsSession cl = new clsSession();
            // Group names are mapped to short role keys; a group name with no case in the switch
            // adds nothing.
            var Groups = cl.getGroupsByUserName(Page.User.Identity.Name);
            List<String> strN = new List<string>();
            foreach (Group item in Groups)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        strN.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        strN.Add("donvi");
                        break;
                    case "Văn thư":
                        strN.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        strN.Add("tonghop");
                        break;
                    case "CVP":
                        strN.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        strN.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    // Both names map to the same key.
                    case "LDP":
                        strN.Add("truongphong");
                        break;
                }
            }
            // The status column starts hidden and is shown only when the user holds the "vanthu"
            // or "lanhdao" key; this runs on the first load only.
            RadGrid1.MasterTableView.GetColumn("TrangThai").Visible = false;
            if (strN.Where(o => o == "vanthu" || o == "lanhdao").Count() > 0)
            {
                RadGrid1.MasterTableView.GetColumn("TrangThai").Visible = true;
            }
        }
    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {

    }
    private void bindSelected()
    {
        // Uses the first selected item, so at least one row must be selected or the indexer
        // throws.
        int iddv = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        vDetail.Idx = iddv;
        vDetail.bindData();
        // After loading the detail panel for this Id, the selected row is un-bolded so it no
        // longer looks unread until the next rebind recalculates bolding in ItemDataBound.
        vDetail.showTrangThai(0);
        int rowIndex = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.MasterTableView.Items[rowIndex].Font.Bold = false;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Returns to the first page so a narrower result set is not shown from a page index past
        // its end.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        // An empty box leaves searchS null, which makes the search clause in the query match every
        // row.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Keeps rows with status 2 or 7, TrangThaiHienThi 1, and the current account as a whole
        // token in DanhSachNguoiChuaXuLy. The search text is then matched as a substring against
        // the number, the register number, sender, abstract and signer, including the KhongDau
        // columns. Newest Id comes first.
        var data = (from vbd in db.VanBanDen_nqts
                    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                    where (vbd.TrangThai == 2 || vbd.TrangThai == 7) && vbd.TrangThaiHienThi == 1
                    && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";"))
                    && (searchS == null || (searchS != null && ((vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                    || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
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
                        vbd.NgayDen,
                        vbd.TrichYeu,
                        vbd.NguoiChuTri,
                        vbd.NguoiXuLyChinh,
                        vbd.HanXuLy,
                        vbd.TrangThai,
                        vbd.IsDang,
                        tl.MaTheLoai,
                        tl.TenTheLoai,
                    });
        // With the unread-first option the query is run into typed objects so IsRead can be
        // computed per row. Because OrderBy is a stable sort, unread rows (false) come first and
        // each group keeps its Id-descending order.
        if (chkUuTienChuaDoc.Checked)
        {
            List<clsVBDen_VBChuaXuLy> data1 = new List<clsVBDen_VBChuaXuLy>();
            foreach (var item in data)
            {
                clsVBDen_VBChuaXuLy Item1 = new clsVBDen_VBChuaXuLy();
                Item1.Id = item.Id;
                Item1.TheLoaiId = item.TheLoaiId;
                Item1.DanhSachNguoiXem = item.DanhSachNguoiXem;
                Item1.VanBanDanhDau = item.VanBanDanhDau;
                Item1.SoVanBanDen = item.SoVanBanDen;
                Item1.SoGhiSo = item.SoGhiSo;
                Item1.NoiGui = item.NoiGui;
                Item1.NgayDen = item.NgayDen;
                Item1.HanXuLy = item.HanXuLy;
                Item1.TrichYeu = item.TrichYeu;
                Item1.NguoiChuTri = item.NguoiChuTri;
                Item1.NguoiXuLyChinh = item.NguoiXuLyChinh;
                Item1.MaTheLoai = item.MaTheLoai;
                Item1.TenTheLoai = item.TenTheLoai;
                // A null status falls back to 2; otherwise the stored value is copied.
                Item1.TrangThai = 2;
                if (item.TrangThai != null)
                {
                    Item1.TrangThai = Convert.ToInt32(item.TrangThai);
                }
                Item1.IsDang = item.IsDang == true ? true : false;
                Item1.IsRead = false;
                // An empty or null viewer list leaves IsRead false, so such rows are grouped with
                // the unread ones.
                if (item.DanhSachNguoiXem != null && item.DanhSachNguoiXem.Length > 0) {
                    Item1.IsRead = item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                }
                data1.Add(Item1);
            }
            RadGrid1.DataSource = data1.OrderBy(o => o.IsRead);
        }
        else RadGrid1.DataSource = data;


    }

    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Clearing sort and grouping makes the rebind show rows in the query's own order.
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
            // PageCount is read before Rebind, so the target is the last page of the previous
            // result set.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
            // Rows with code "A" or "B" get their own type icon; any other code, including an
            // empty cell, gets the third image.
            switch (dataItem["MaTheLoai"].Text)
            {
                case "A":
                    dataItem["TheLoai"].Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;
                case "B":
                    dataItem["TheLoai"].Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;
                default:
                    dataItem["TheLoai"].Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }
            DateTime? hanXlCal;
            hanXlCal = default(DateTime?);
            dataItem["DemNguocHan"].Text = "";
            // Only text longer than eight characters is parsed as a dd/MM/yyyy date, so shorter
            // cell text leaves the countdown blank and hanXlCal null. The countdown is whole days
            // from today, e.g. a deadline three days ahead shows "3" and yesterday shows "-1".
            if (dataItem["HanXuLy"].Text.Length > 8)
            {
                hanXlCal = DateTime.ParseExact(dataItem["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                dataItem["DemNguocHan"].Text = (hanXlCal.Value - DateTime.Now.Date).Days.ToString();
            }
            ((Image)dataItem["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
            // A past deadline gets the red icon and one within the next seven days, today
            // included, gets the yellow one. A later or missing deadline keeps the default icon.
            if ((hanXlCal.HasValue))
            {
                if (hanXlCal.Value < DateTime.Now.Date)
                {
                    ((Image)dataItem["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                }
                else if (hanXlCal.Value <= DateTime.Now.Date.AddDays(7))
                {
                    ((Image)dataItem["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                }
            }
            // The user as NguoiChuTri gets one flag. Being a token in the NguoiXuLyChinh list gets
            // the other. Anyone else has the flag control hidden.
            if (dataItem["NguoiChuTri"].Text == User.Identity.Name)
            {
                ((Image)dataItem["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else if (dataItem["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || dataItem["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
            {
                ((Image)dataItem["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
            }
            else
            {
                dataItem["ct"].Controls[0].Visible = false;
            }
            if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
            {
                // Prefixing ";" lets the first entry match the ";name;" test, e.g. "user1;user2;"
                // becomes ";user1;user2;". A row stays bold until the user's account appears in
                // the viewer list.
                dataItem.Font.Bold = !(";" + dataItem["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                dataItem.Font.Bold = true;
            }
            // Raw codes 6, 7 and 2 are replaced with a label and colour; any other value is left
            // as the raw text.
            switch (dataItem["TrangThai"].Text)
            {
                case "6":
                    dataItem["TrangThai"].Text = "Vào sổ";
                    dataItem["TrangThai"].ForeColor = System.Drawing.Color.Red;
                    break;
                case "7":
                    dataItem["TrangThai"].Text = "Trình phê duyệt";
                    dataItem["TrangThai"].ForeColor = System.Drawing.Color.Blue;
                    break;
                case "2":
                    dataItem["TrangThai"].Text = "Đã chuyển xử lý";
                    dataItem["TrangThai"].ForeColor = System.Drawing.Color.Green;
                    break;
            }
            // The star is lit when the user's account is a token in VanBanDanhDau, using the same
            // leading-semicolon test as above.
            if (dataItem["VanBanDanhDau"].Text.Length > 0 && (";" + dataItem["VanBanDanhDau"].Text).Contains(";" + User.Identity.Name + ";"))
            {
                ((System.Web.UI.WebControls.ImageButton)dataItem["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                ((System.Web.UI.WebControls.ImageButton)dataItem["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
            }
        }
    }
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            // Toggles the current user's mark on the clicked row and persists it straight away.
            GridDataItem dataItem = (GridDataItem)(e.Item);
            int Id = Convert.ToInt32(((GridEditableItem)dataItem).GetDataKeyValue("Id"));
            VanBanDen_garlero update = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            if (update.VanBanDanhDau != null && (";" + update.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removal example: "user1;user2;" without user2 becomes ";user1;user2;", then
                // ";user1;", then "user1;" after Substring(1).
                update.VanBanDanhDau = (";" + update.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (update.VanBanDanhDau != null)
            {
                // Appending assumes the stored list already ends with ";", keeping every entry
                // terminated.
                update.VanBanDanhDau = update.VanBanDanhDau + User.Identity.Name + ";";
            }
            else update.VanBanDanhDau = User.Identity.Name + ";";
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }
    protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
    {
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Reruns the grid's filter and search without the join, ordering or paging. It therefore
        // acts on every matching row, including rows on other pages.
        List<VanBanDen_garlero> data = (from vbd in db.VanBanDen_nqts
                                    where (vbd.TrangThai == 2 || vbd.TrangThai == 7) && vbd.TrangThaiHienThi == 1
                                    && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";"))
                                    && (searchS == null || (searchS != null && ((vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                    || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                                    select vbd).ToList();
        // The display name is looked up once and reused for every log and opinion entry written
        // below.
        string _hoTen = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        foreach (var item in data)
        {
            // The account is added to the viewer list only when absent. Concatenating onto a null
            // list yields just "name;".
            if (!(item.DanhSachNguoiXem != null && (item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
            {
                item.DanhSachNguoiXem = item.DanhSachNguoiXem + User.Identity.Name + ";";
            }
            //với người xử lý
            List<clsLuongXuLy> lstL = XuLy.Convert_LuongXuLy_toList(item.LuongXuLy);
            // The workflow XML is parsed into nodes; the user's node may be stored with or without
            // surrounding semicolons. With no matching node, the read and done stamps are skipped
            // and LuongXuLy is not rewritten.
            clsLuongXuLy luongXL = lstL.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);
            if (luongXL != null)
            {
                // An existing read stamp of three or more characters is kept, so the first read
                // time is preserved.
                if (luongXL.DaDoc == null || luongXL.DaDoc.Length < 3)
                {
                    luongXL.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
            }
            // The account is removed from the pending list, and from the in-progress and
            // not-processing lists when those exist. It is then added to the done list if not
            // already a token there.
            item.DanhSachNguoiChuaXuLy = (";" + item.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            if (item.DanhSachNguoiDangXuLy != null)
            {
                item.DanhSachNguoiDangXuLy = (";" + item.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (item.DanhSachNguoiKhongXuLy != null)
            {
                item.DanhSachNguoiKhongXuLy = (";" + item.DanhSachNguoiKhongXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (item.DanhSachNguoiDaXuLy == null || (!item.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") && !item.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";")))
            {
                item.DanhSachNguoiDaXuLy = item.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
            }
            if (luongXL != null)
            {
                luongXL.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                item.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstL);
            }
            ///ghi nhật ký

            List<clsNhatKy> cNhatKy = XuLy.Convert_NhatKy_toList(item.vbdLog);
            clsNhatKy nk = new clsNhatKy();
            // Log entries are numbered count+1, while the opinion entry below is numbered with the
            // count before adding.
            nk.STT = (cNhatKy.Count() + 1).ToString();
            nk.ID = Guid.NewGuid().ToString();
            nk.User = _hoTen;
            nk.UserName = User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Title = "Hoàn thành tất cả";
            cNhatKy.Add(nk);
            item.vbdLog = XuLy.Convert_NhatKy_ToXML(cNhatKy);
            //Ý kiến xử lý
            List<clsYKienXuLy> cYKienXuLy = XuLy.Convert_YKienXuLy_toList(item.YKienXuLy);
            clsYKienXuLy nyk = new clsYKienXuLy();
            nyk.STT = cYKienXuLy.Count() + "";
            nyk.Id = Guid.NewGuid().ToString();
            nyk.User = _hoTen;
            nyk.UserName = User.Identity.Name;
            nyk.Time = DateTime.Now;
            nyk.Title = "Hoàn thành tất cả";
            cYKienXuLy.Add(nyk);
            item.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(cYKienXuLy);
        }
        // All changed rows are saved in one SubmitChanges after the loop, then the grid returns to
        // page one.
        db.SubmitChanges();
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }

    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Walks only the selected rows on the current page, and changes only rows where the user
        // is NguoiChuTri. Other selected rows are skipped silently.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                    VanBanDen_garlero update = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (update.NguoiChuTri == User.Identity.Name)
                    {
                        // Status 3 is written here; that value is outside the 2-or-7 filter of
                        // NeedDataSource, so the row drops out of this list after rebind.
                        update.TrangThai = 3;
                        //thông tin nhật ký
                        if (update.DocId != null && update.DocId.Length > 10)
                        {
                            DanhBa nguoigoi = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                            wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(update.DocId, "Đã hoàn thành", nguoigoi.PhongBan, nguoigoi.HoVaTen, nguoigoi.SoDiDong, nguoigoi.Email, "06", "Đã hoàn thành", nguoigoi.HoVaTen);
                        }
                        clsNhatKy nk = new clsNhatKy();
                        List<clsNhatKy> cNhatKy = XuLy.Convert_NhatKy_toList(update.vbdLog);
                        nk.STT = (cNhatKy.Count() + 1).ToString();
                        nk.ID = Guid.NewGuid().ToString();
                        nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nk.UserName = User.Identity.Name;
                        nk.Time = DateTime.Now;
                        nk.Title = "Kết thúc";
                        cNhatKy.Add(nk);
                        update.vbdLog = XuLy.Convert_NhatKy_ToXML(cNhatKy);
                        //Ý kiến xử lý
                        List<clsYKienXuLy> cYKienXuLy = XuLy.Convert_YKienXuLy_toList(update.YKienXuLy);
                        clsYKienXuLy nyk = new clsYKienXuLy();
                        nyk.STT = cYKienXuLy.Count() + "";
                        nyk.Id = Guid.NewGuid().ToString();
                        nyk.User = nk.User;
                        nyk.UserName = User.Identity.Name;
                        nyk.Time = DateTime.Now;
                        nyk.Title = "Kết thúc";
                        cYKienXuLy.Add(nyk);
                        update.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(cYKienXuLy);
                        // Each finished row is saved as soon as it is processed, so rows completed
                        // before a later failure stay saved.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the handler at once. The remaining selected rows are not
                    // processed and the closing SubmitChanges and Rebind are skipped.
                    return;
                }
            }
        }
        // Submits whatever is still pending in the context, then reloads the grid so finished rows
        // disappear.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
