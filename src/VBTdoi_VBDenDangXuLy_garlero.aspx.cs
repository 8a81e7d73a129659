/*
 * Lists the incoming documents that the signed-in user has starred, with status 2 and display
 * status 1, in a Telerik grid, and shows the selected one in the vDetail control. One data
 * context, created in Page_Load, is shared by every handler that runs later in the same request.
 * NeedDataSource builds the rows, and ItemDataBound styles them. Grid commands and the finish
 * button write to the database and then rebind, so the list shows the change at once. Client-side
 * AJAX requests can rebind the grid, optionally jumping to the last page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using Telerik.Web.UI;

public partial class VBTdoi_VBDenDangXuLy : System.Web.UI.Page
{
    /// <summary>
    /// Set in Page_Load and used by the grid and button handlers, which run after Load in the page
    /// lifecycle.
    /// </summary>
    DataClassesDataContext db;   

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // The first row is selected and its detail bound only on the first request; later
        // selections come through SelectedIndexChanged.
        if (!IsPostBack)
            if (RadGrid1.MasterTableView.Items.Count>0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
    }

    private void bindSelected()
    {
        // Needs at least one selected row; the detail control is given the row's Id key before
        // bindData runs.
        int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        vDetail.Idx = Id;
        vDetail.bindData();

        // Rebind clears the selection, so the row's position is captured first and reselected by
        // index afterwards.
        int selectedIndex = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[selectedIndex].Selected = true;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        // An empty box leaves searchS null, and the query below then applies no search filter.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }

        // Star and reader lists are strings of account names, each followed by ";", so membership
        // is tested as a whole entry, ";" + name + ";" in ";" + list. Search matches the entry
        // number exactly and the other fields as substrings. An empty box sets no filter.
        var ds = db.VanBanDen_nqts.Join(db.DM_TheLoais, vbd => vbd.TheLoaiId, tl => tl.Id, (vbd, tl) => new { vbd, tl })
            .Where(a => a.vbd.TrangThai == 2 && a.vbd.TrangThaiHienThi==1 
            && (";" + a.vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")
            && (searchS == null || 
                (searchS != null && (
                        a.vbd.SoVanBanDen.ToString().Equals(searchS)
                        || a.vbd.SoGhiSo.Contains(searchS)
                        || a.vbd.NoiGui.Contains(searchS)
                        || a.vbd.NoiGuiKhongDau.Contains(searchS)
                        || a.vbd.TrichYeu.Contains(searchS)
                        || a.vbd.TrichYeuKhongDau.Contains(searchS)
                        || a.vbd.NguoiKy.Contains(searchS)
                        )

                )

            )

            )
            .Select(f => new
            {
                f.vbd.Id,
                f.vbd.TheLoaiId,
                f.vbd.DanhSachNguoiXem,
                f.vbd.VanBanDanhDau,
                f.vbd.SoVanBanDen,
                f.vbd.SoGhiSo,
                f.vbd.NoiGui,
                f.vbd.NgayDen,
                f.vbd.TrichYeu,
                f.vbd.NguoiChuTri,
                f.tl.MaTheLoai
            });

        // Rows are copied into clsVBDen objects so that the category badge, read state and star
        // image can be computed in memory per row.
        List<clsVBDen> lstVanBan = new List<clsVBDen>();

        foreach (var item in ds)
        {
            clsVBDen vanban = new clsVBDen();
            vanban.Id = Convert.ToInt32(item.Id);
            // The category code picks the badge colour: "A" red (danger), "B" amber (warning), any
            // other code green (success).
            switch (item.MaTheLoai)
            {
                case "A":
                    vanban.TheLoai = "<span class='label label-danger'>" + item.MaTheLoai + "</span>";
                    break;
                case "B":
                    vanban.TheLoai = "<span class='label label-warning'>" + item.MaTheLoai + "</span>";
                    break;
                default:
                    vanban.TheLoai = "<span class='label label-success'>" + item.MaTheLoai + "</span>";
                    break;
            }
            // Example: the reader list is "an;binh;" and the user is "binh". The text ";an;binh;"
            // contains ";binh;", so the row is read. A user "bin" would not match, because the
            // leading ";" forces a whole-name match.
            if (item.DanhSachNguoiXem != null)
                vanban.IsRead = ((";" + item.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";"));
            else vanban.IsRead = false;

            if (item.VanBanDanhDau != null)
                vanban.IsFarvorite = ((";" + item.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"));
            else vanban.IsFarvorite = false;
            // The star image path is stored on the row so ItemDataBound can set it on the
            // ImageButton.
            if (vanban.IsFarvorite) 
                vanban.FarvoriteImg = "/images/star-lit4.png";
            else
                vanban.FarvoriteImg = "/images/star4.png";
            vanban.SoVBDen = item.SoVanBanDen;
            vanban.SoVanBanGoc = item.SoGhiSo;
            vanban.NoiBanHanh = item.NoiGui;
            vanban.NgayNhan = item.NgayDen;
            vanban.TrichYeu = item.TrichYeu;
            vanban.NguoiChuTri = item.NguoiChuTri;

            lstVanBan.Add(vanban);
        }

        // Sorting by received date, newest first, happens after mapping, on the in-memory list.
        RadGrid1.DataSource = lstVanBan.OrderByDescending(o => o.NgayNhan);
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // "Rebind" clears the user's sort and grouping and reloads. "RebindAndNavigate" does the
        // same and also moves to the last page, using the page count from before the rebind.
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
    /// Builds a flow tree. The root is ";root;". Under it sits a sender node whose id is the
    /// current user but whose title comes from the account passed in. Under the sender come entries
    /// from the "nhomtaikhoantonghop_order" setting, split on "#" into "title;id" pieces. The first
    /// piece becomes the lead handler, and each later piece is a coordinator under that lead.
    /// Example: "A;x#B;y" gives ";x;" under the sender and ";y;" under ";x;".
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> luonglist = new List<clsLuongXuLy>();

        clsLuongXuLy node = new clsLuongXuLy();
        node.NodeID = ";root;"; node.Title = "Luồng xử lý";
        luonglist.Add(node);

        clsLuongXuLy nguoitao = new clsLuongXuLy();
        nguoitao.NodeID = User.Identity.Name;
        nguoitao.ParentNode = ";root;";
        var tk = db.Users.FirstOrDefault(o => o.Account == name);
        nguoitao.Title = tk.Name + "(Người gửi)";
        luonglist.Add(nguoitao);

        string gttk = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
        string[] arr = gttk.Split('#');
        string parent = null;
        foreach (string item in arr)
        {
            // Empty pieces from leading, trailing or doubled "#" are skipped. Each piece needs at
            // least one ";" or parts[1] throws.
            if (item != null && item != "")
            {

                string[] parts = item.Split(';');
                clsLuongXuLy nguoixem = new clsLuongXuLy();
                nguoixem.NodeID = ";" + parts[1] + ";";
                if (parent == null)
                {
                    nguoixem.RoleID = ";ct;";
                    nguoixem.Roles = ";Chủ trì;";
                    nguoixem.Title = parts[0] + " -TH(Xử lý chính)";
                    parent = ";" + parts[1] + ";";
                    nguoixem.ParentNode = User.Identity.Name;
                }
                else
                {
                    nguoixem.RoleID = ";ph;";
                    nguoixem.Roles = ";Phối hợp;";
                    nguoixem.Title = parts[0] + " -TH(Phối hợp)";
                    nguoixem.ParentNode = parent;
                }
                luonglist.Add(nguoixem);
            }
        }

        return luonglist;
    }

    /// <summary>
    /// Only data rows are styled; header, footer and pager items are skipped.
    /// </summary>
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            clsVBDen dataItem = (clsVBDen)item.DataItem;
            
            var ImageButton = (item["Farvorite"].Controls[0] as ImageButton);
            ImageButton.ImageUrl = dataItem.FarvoriteImg;

            // The flag appears only when the current user is the document's lead handler;
            // otherwise the image is hidden.
            if (dataItem.NguoiChuTri == User.Identity.Name)
            {
                var img = (item["ct"].Controls[0] as Image);
                img.ImageUrl = "/images/flag.png";
            }
            else
                item["ct"].Controls[0].Visible = false;

            // Unread rows are shown in bold.
            if (dataItem.IsRead==false)
            item.Font.Bold = true;
        }
    }

    /// <summary>
    /// Toggles the current user's star on the clicked document.
    /// </summary>
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem dataItem = (GridDataItem)e.Item;
            int? strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
            var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
            // Removal example: the list is "an;binh;" and the user is "an". ";an;binh;" becomes
            // ";binh;", and Substring(1) drops the added ";", leaving "binh;". When the user has
            // no star, the name plus ";" is appended, or starts the list when it is null.
            if (vb.VanBanDanhDau != null && (";" + vb.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                vb.VanBanDanhDau = (";" + vb.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            else if (vb.VanBanDanhDau != null)
                vb.VanBanDanhDau += User.Identity.Name + ";";
            else
                vb.VanBanDanhDau = User.Identity.Name + ";";
            // The change is saved before the rebind, so NeedDataSource reads it. Because the grid
            // lists only starred documents, removing a star drops the row from the list.
            db.SubmitChanges();

            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Finishes each selected document for which the current user is the lead handler; other
    /// selected rows are left unchanged.
    /// </summary>
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
        {
            if (dataItem.Selected == true)
            {
                try
                {
                    var vbd = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                    var ds = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == vbd);
                    if (ds.NguoiChuTri == User.Identity.Name)
                    {
                        // Status 3 moves the document out of this list, which shows status 2 only.
                        ds.TrangThai = 3;

                        clsNhatKy log_hientai = new clsNhatKy();
                        List<clsNhatKy> lstlog = XuLy.Convert_NhatKy_toList(ds.vbdLog);
                        // The log entry number is the current count plus one, while the opinion
                        // entry number below is the count before adding.
                        log_hientai.STT = (lstlog.Count() + 1).ToString();
                        log_hientai.ID = Guid.NewGuid().ToString();
                        log_hientai.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        log_hientai.UserName = User.Identity.Name;
                        log_hientai.Time = DateTime.Now;
                        log_hientai.Title = "Kết thúc";
                        lstlog.Add(log_hientai);
                        // The whole log is re-serialised to XML with the new entry appended and
                        // stored back on the document.
                        ds.vbdLog = XuLy.Convert_NhatKy_ToXML(lstlog);

                        var lstYKien = XuLy.Convert_YKienXuLy_toList(ds.YKienXuLy);
                        clsYKienXuLy YKien = new clsYKienXuLy();
                        YKien.STT = (lstYKien.Count()).ToString();
                        YKien.Id = Guid.NewGuid().ToString();
                        YKien.User = log_hientai.User;
                        YKien.UserName = User.Identity.Name;
                        YKien.Time = DateTime.Now;
                        YKien.Title = "Kết thúc";
                        lstYKien.Add(YKien);
                        ds.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);

                        // Each finished document is saved on its own, so documents handled before
                        // a failure stay finished.
                        db.SubmitChanges();
                    }
                }
                catch (Exception ex)
                {
                    // Any error in a row stops the loop and redirects to the default page with the
                    // exception message in the query string.
                    Response.Redirect("/Default.aspx?" + ex.Message);
                    return;
                }
            }
        }
        db.SubmitChanges();
        // The rebind reloads the list, so finished documents no longer appear.
        RadGrid1.Rebind();
    }
}
