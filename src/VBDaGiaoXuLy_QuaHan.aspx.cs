/*
 * Backs a page that lists incoming documents where the signed-in account is still among the
 * current handlers and whose handling deadline has passed, and lets that account act on them.
 * RadGrid1_NeedDataSource builds the list through the data context that Page_Load creates.
 * RadGrid1_ItemDataBound decorates each row with type, deadline, flag, unread and favourite icons,
 * and selecting a row passes its Id to the vDetail control. The action handlers edit the records'
 * semicolon-terminated account lists, append XML log and comment entries through XuLy, save with
 * SubmitChanges and rebind the grid. Account lists are matched by whole entry, either at the start
 * or between two semicolons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

using System.Globalization;
using Newtonsoft.Json;
using Telerik.Web.UI;
using System.Drawing;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBDaGiaoXuLy_QuaHan : System.Web.UI.Page
{
    /// <summary>
    /// Data context shared by the handlers in a request. Page_Load sets it before any grid or
    /// button event runs, so those events can rely on it.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    /// <summary>
    /// Selects the first row and fills the detail view on the first render only, so the page opens
    /// with a document shown. Postbacks keep the user's own selection.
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
    /// Reads the Id data key of the first selected row and hands it to vDetail. It then clears the
    /// bold unread styling that RadGrid1_ItemDataBound gave that row.
    /// </summary>
    private void bindSelected()
    {
        int vanBanId = Convert.ToInt32(((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id")));
        vDetail.Idx = vanBanId;
        vDetail.bindData();
        vDetail.showTrangThai(1);
        // ItemIndex of the selected item points back into MasterTableView.Items on the current
        // page.
        int itemRowInx = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
        (RadGrid1.MasterTableView.Items[itemRowInx] as GridDataItem).Font.Bold = false;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();       
       
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Resets to the first page before rebinding, because the filtered result may have fewer
        // pages than the page now shown.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
  
    /// <summary>
    /// Builds the grid's data on every bind. The search text is read from the box each time, so
    /// paging and sorting keep the current filter.
    /// </summary>
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // An empty box leaves searchS null, which makes the whole search clause true.
        string searchS = null;
        if(txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Keeps records with TrangThai 2 and TrangThaiHienThi 1 whose DanhSachNguoiDangXuLy holds
        // the current account and whose HanXuLy is before the current moment. If a search text is
        // given, it must appear in one of the listed fields. Results are sorted newest NgayDen
        // first. With the list u1;u2; the account u1 matches through StartsWith and u2 through
        // ";u2;", while an account named 2 matches neither test.
        var v = (from vbd in db.VanBanDen_nqts
                 join tl in db.DM_TheLoais
                 on vbd.TheLoaiId equals tl.Id
                 where vbd.TrangThai == 2
                 && vbd.TrangThaiHienThi == 1
                 && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                 && vbd.HanXuLy < DateTime.Now

                 && (
                 searchS == null ||
                 (searchS != null && (
                 (vbd.SoVanBanDen.ToString().Contains(searchS) ||
                 vbd.SoGhiSo.Contains(searchS) ||
                 vbd.NoiGui.Contains(searchS)) ||
                 vbd.NoiGuiKhongDau.Contains(searchS) ||
                 vbd.TrichYeu.Contains(searchS) ||
                 vbd.TrichYeuKhongDau.Contains(searchS) ||
                 vbd.NguoiKy.Contains(searchS)
                 )
                 )
                 )
                 orderby vbd.NgayDen descending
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
                     vbd.HanXuLy,
                     vbd.TrichYeu,
                     vbd.NguoiChuTri,
                     vbd.NguoiXuLyChinh,
                     vbd.IsDang,
                     tl.MaTheLoai,
                     tl.TenTheLoai


                 });
        // With the unread-first option, the query runs here and is copied into clsVBDen_VBChuaXuLy
        // objects, so a computed IsRead flag can be sorted on in memory.
        if (chkUuTienChuaDoc.Checked)
        {
            List<clsVBDen_VBChuaXuLy> ls = new List<clsVBDen_VBChuaXuLy>();
            foreach(var x in v)
            {
                clsVBDen_VBChuaXuLy vX = new clsVBDen_VBChuaXuLy();
                vX.Id = x.Id;
                vX.TheLoaiId = x.TheLoaiId;
                vX.DanhSachNguoiXem = x.DanhSachNguoiXem;
                vX.VanBanDanhDau = x.VanBanDanhDau;
                vX.SoVanBanDen = x.SoVanBanDen;
                vX.SoGhiSo = x.SoGhiSo;
                vX.NoiGui = x.NoiGui;
                vX.NgayDen = x.NgayDen;
                vX.HanXuLy = x.HanXuLy;
                vX.TrichYeu = x.TrichYeu;
                vX.NguoiChuTri = x.NguoiChuTri;
                vX.NguoiXuLyChinh = x.NguoiXuLyChinh;
                vX.MaTheLoai = x.MaTheLoai;
                vX.TenTheLoai = x.TenTheLoai;
                vX.IsRead = false;
                // IsDang is nullable in the query result, and null maps to false.
                vX.IsDang = (x.IsDang == true)? true:false;
        
                // An empty or null viewer list leaves IsRead false, so such records count as
                // unread.
                if (x.DanhSachNguoiXem != null && x.DanhSachNguoiXem.Length > 0)
                {
                    vX.IsRead = x.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || x.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                }
                ls.Add(vX);
                
            }
            // OrderBy puts false before true, so unread records come first. LINQ to Objects
            // sorting is stable, so each group keeps the NgayDen descending order from the query.
            RadGrid1.DataSource = ls.OrderBy(o => o.IsRead);
        }
        else
            RadGrid1.DataSource = v;

    }

    /// <summary>
    /// Rebinds so NeedDataSource picks the list shape that matches the new checkbox state.
    /// </summary>
    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    /// <summary>
    /// Handles client AJAX requests; any argument other than the two names below is ignored.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Clearing sort and group expressions returns the grid to the query's own NgayDen
            // order.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount is read before Rebind, so the last page comes from the data bound earlier.
            // For example, 3 pages gives page index 2.
            RadGrid1.MasterTableView.CurrentPageIndex =
            RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

  
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // Codes A and B get their own icons; any other value, including a blank cell, gets the
            // third icon.
            switch (item["MaTheLoai"].Text)
            {
                case "A":
                    item["TheLoai"].Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;
                case "B":
                    item["TheLoai"].Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;
                default:
                    item["TheLoai"].Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }

            #region Xử lý cảnh báo hạn xử lý: còn 7 ngày vàng, quá hạn đỏ
            DateTime? ngay;
            ngay = null;
            // DemNguocHan is blanked first, so a row without a deadline shows no countdown.
            item["DemNguocHan"].Text = "";
            // Cells without a date are shorter than the dd/MM/yyyy form and are skipped.
            // ParseExact accepts only that exact format.
            if (item["HanXuLy"].Text.Length > 8)
            {
                ngay = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                // Counts whole days from today to the deadline: a deadline 4 days ago shows -4,
                // and one 5 days ahead shows 5.
                item["DemNguocHan"].Text = (ngay.Value - DateTime.Now.Date).Days.ToString();
            }
            (item["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/mailOutbox.gif";
            // Red when the deadline day is before today, yellow when it is today or within the
            // next 7 days, otherwise the default icon. The query compares HanXuLy with the current
            // time, but this check uses dates only. So a deadline earlier today lists the row, yet
            // it shows 0 and yellow.
            if (ngay.HasValue && (ngay.Value < DateTime.Now.Date))
            {
                (item["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/alerRed16.png";
            }
            else if (ngay.HasValue && (ngay.Value <= DateTime.Now.Date.AddDays(7)))
            {
                (item["Alert"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/alertYellow16.png";
            }
            #endregion

            #region Xử lý văn bản quan trọng: đánh dấu cờ cho người chủ trì và người xử lý chính


            // The NguoiChuTri account gets the plain flag. An account listed in NguoiXuLyChinh
            // gets the red flag instead. Rows that match neither hide the image.
            if (item["NguoiChuTri"].Text == User.Identity.Name)
            {
                (item["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flag.png";
            }
            else if (item["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
            {
                (item["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flagRed.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }

            #endregion

            #region Xử lý đánh dấu chưa đọc
            // Bold marks rows the current account has not viewed. A row is bold when the viewer
            // list is empty or lacks the account followed by a semicolon.
            if (item["DanhSachNguoiXem"].Text.Length > 0)
            {

                item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
            }
            else
            {
                item.Font.Bold = true;
            }
            #endregion
            #region Xử lý văn bản Favorite
            // A lit star shows when the account is in VanBanDanhDau. The same ImageButton raises
            // the Farvorite command handled in RadGrid1_ItemCommand.
            if (item["VanBanDanhDau"].Text.Length > 0 && item["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
            {
                (item["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star-lit4.png";

            }
            else
            {
                (item["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star4.png";
            }
            #endregion
        }
    }

    /// <summary>
    /// Toggles the current account in the record's VanBanDanhDau list and saves it at once.
    /// </summary>
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem dataItem = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(((GridEditableItem)dataItem).GetDataKeyValue("Id"));

            VanBanDen_garlero vbd1 = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);



            // Prefixing a semicolon lets the first entry match the same ";name;" pattern as the
            // others. Removing u2 from u1;u2; gives ;u1;u2;, then ;u1; after Replace, and
            // Substring(1) drops the added semicolon to leave u1;.
            if (vbd1.VanBanDanhDau != null && (";" + vbd1.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                vbd1.VanBanDanhDau = (";" + vbd1.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vbd1.VanBanDanhDau != null)
            {
                // Appending the name plus a semicolon keeps the list semicolon-terminated.
                vbd1.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                vbd1.VanBanDanhDau = User.Identity.Name + ";";
            }

            db.SubmitChanges();
            // Rebinds so the star icon is worked out again from the saved list.
            RadGrid1.Rebind();
        }

    }
    /// <summary>
    /// Marks every record that matches the grid's filter and search text as handled by the current
    /// account, on all pages and not only the visible one. All changes are saved in one
    /// SubmitChanges.
    /// </summary>
    protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
    {
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Repeats the grid's filter without the category join or ordering. ToList loads tracked
        // entities that the loop can change.
        List<VanBanDen_garlero> v = (from vbd in db.VanBanDen_nqts
                                 where vbd.TrangThai == 2
                                 && vbd.TrangThaiHienThi == 1
                                 && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                                 && vbd.HanXuLy < DateTime.Now

                                 && (
                                 searchS == null ||
                                 (searchS != null && (
                                 (vbd.SoVanBanDen.ToString().Contains(searchS) ||
                                 vbd.SoGhiSo.Contains(searchS) ||
                                 vbd.NoiGui.Contains(searchS)) ||
                                 vbd.NoiGuiKhongDau.Contains(searchS) ||
                                 vbd.TrichYeu.Contains(searchS) ||
                                 vbd.TrichYeuKhongDau.Contains(searchS) ||
                                 vbd.NguoiKy.Contains(searchS)
                                 )
                                 )
                                 )                                
                                 select
                                 vbd).ToList();
        // Display name looked up once and reused for every log and comment entry below.
        string NguoiThucHien = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        foreach (VanBanDen_garlero vbd in v)
        {
            // Adds the account to the viewer list when it is not already a whole entry. In C#,
            // appending to a null string gives just the new entry.
            if ((vbd.DanhSachNguoiXem == null || (!vbd.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") && !vbd.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
            {
                vbd.DanhSachNguoiXem += User.Identity.Name + ";";
            }
            #region xử lý lưu lưu trình xử lý
            // The processing flow is stored as XML, and this account's node may be stored as
            // ";name;" or as the bare name.
            List<clsLuongXuLy> ls = XuLy.Convert_LuongXuLy_toList(vbd.LuongXuLy);
            clsLuongXuLy l = ls.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);
            if (l != null)
            {
                // A read time is stamped only when no value of at least 3 characters is present,
                // so an earlier read time is kept.
                if (l.DaDoc == null || l.DaDoc.Length < 3)
                {
                    l.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
            }
            #endregion
            #region Loại user hiện tại ra khỏi các danh sách xử lý
            // Removes the account from DanhSachNguoiChuaXuLy, DanhSachNguoiDangXuLy and
            // DanhSachNguoiKhongXuLy with the same prefix, Replace and Substring(1) steps used for
            // favourites. Null lists stay null.
            if(vbd.DanhSachNguoiChuaXuLy != null)
            {
                vbd.DanhSachNguoiChuaXuLy = (";" + vbd.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (vbd.DanhSachNguoiDangXuLy != null)
            {
                vbd.DanhSachNguoiDangXuLy = (";" + vbd.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (vbd.DanhSachNguoiKhongXuLy != null)
            {
                vbd.DanhSachNguoiKhongXuLy = (";" + vbd.DanhSachNguoiKhongXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            // Adds the account to DanhSachNguoiDaXuLy only if it is absent, so running this again
            // does not add a duplicate.
            if(vbd.DanhSachNguoiDaXuLy == null ||  (!vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") && !vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";")))
            {
                vbd.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
            }

            #endregion  
            // The flow is written back to XML only when a node was found, after both the read
            // stamp and the done stamp are set on it.
            if (l != null)
            {
                l.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(ls);
            }

            #region ghi lại log
            // Log entries are numbered from one: an empty log gives STT 1.
            List<clsNhatKy> lsNK = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
            clsNhatKy nk = new clsNhatKy();
            nk.STT = (lsNK.Count() + 1).ToString();
            nk.ID = Guid.NewGuid().ToString();
            nk.User = NguoiThucHien;
            nk.UserName = User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Title = "Hoàn thành tất cả";
            lsNK.Add(nk);
            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(lsNK);
            #endregion
            #region add cả ý kiến xử lý

            List<clsYKienXuLy> lsDs = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);

            clsYKienXuLy newCmt = new clsYKienXuLy();
            // Comment entries use the current count, so the first comment gets STT 0, unlike the
            // log.
            newCmt.STT = (lsDs.Count()).ToString();
            newCmt.Id = Guid.NewGuid().ToString();
            newCmt.User = NguoiThucHien;
            newCmt.UserName = User.Identity.Name;
            newCmt.Time = DateTime.Now;
            newCmt.Title = "Hoàn thành tất cả";
            lsDs.Add(newCmt);

            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lsDs);
            #endregion
        }
        // One SubmitChanges writes all records together. The grid then returns to page 0, where
        // handled records no longer appear because the account has left their
        // DanhSachNguoiDangXuLy.
        db.SubmitChanges();
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    /// <summary>
    /// Closes each selected record on the current grid page when the current account is its
    /// NguoiChuTri. Other selected records are skipped without a message.
    /// </summary>
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                    VanBanDen_garlero vbd1 = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (vbd1.NguoiChuTri == User.Identity.Name)
                    {
                        // The record now has TrangThai 3, so it falls out of the grid's TrangThai
                        // 2 filter on the next bind.
                        vbd1.TrangThai = 3;
                        #region Nếu văn bản đến liên kết thì cập nhật lại cho DocBox
                        // Records with a DocId longer than 10 characters also have their status
                        // sent to a web service. The call carries the account's DanhBas contact
                        // details plus fixed status text and code, and it runs before the local
                        // save.
                        if (vbd1.DocId != null && vbd1.DocId.Length > 10)
                        {
                            DanhBa uAdd = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                            string status = "Đã hoàn thành";
                            string sDonVi = uAdd.PhongBan;
                            string sCanBo = uAdd.HoVaTen;
                            string SDT = uAdd.SoDiDong;
                            string email = uAdd.Email;
                            string iTrangThai = "06";
                            string tructiep = "Đã hoàn thành";
                            string tenND = uAdd.HoVaTen;
                            VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vbd1.DocId, status, sDonVi, sCanBo, SDT, email, iTrangThai, tructiep, tenND);
                        }
                        #endregion
                        #region ghi nhật ký kết thúc văn bản
                        // Appends a log entry titled Kết thúc, numbered one past the current
                        // count.
                        clsNhatKy nl = new clsNhatKy();
                        List<clsNhatKy> ls = XuLy.Convert_NhatKy_toList(vbd1.vbdLog);
                        nl.STT = (ls.Count() + 1).ToString();
                        nl.ID = Guid.NewGuid().ToString();
                        nl.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nl.UserName = User.Identity.Name;
                        nl.Time = DateTime.Now;
                        nl.Title = "Kết thúc";
                        ls.Add(nl);
                        vbd1.vbdLog = XuLy.Convert_NhatKy_ToXML(ls);
                        #endregion
                        #region Sau khi kết thúc ghi ý kiến kết thúc
                        // Appends a matching comment entry that reuses the display name found for
                        // the log entry.
                        List<clsYKienXuLy> lsDs = XuLy.Convert_YKienXuLy_toList(vbd1.YKienXuLy);
                        clsYKienXuLy newCmt = new clsYKienXuLy();
                        newCmt.STT = (lsDs.Count()).ToString();
                        newCmt.Id = Guid.NewGuid().ToString();
                        newCmt.User = nl.User;
                        newCmt.UserName = User.Identity.Name;
                        newCmt.Time = DateTime.Now;
                        newCmt.Title = "Kết thúc";
                        lsDs.Add(newCmt);
                        vbd1.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lsDs);
                        #endregion

                        // Each closed record is saved on its own, so records closed earlier stay
                        // saved if a later one throws.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the loop and returns without the final rebind, so the
                    // grid keeps showing its earlier data.
                    return;
                }
            }
        }
        db.SubmitChanges();
        // Rebinds so closed records drop out of the list.
        RadGrid1.Rebind();
    }

}
