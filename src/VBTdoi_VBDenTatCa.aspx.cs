/*
 * Lists the incoming documents the signed-in account has starred in a Telerik grid, with a search
 * box, a detail panel, a star toggle and a finish action. One data context, created in Page_Load,
 * serves every handler in the request. Grid binding always goes through RadGrid1_NeedDataSource,
 * so every handler that calls Rebind reloads the list from the database. Selecting a row feeds its
 * Id to vDetail. Starring and finishing write the document record and then rebind. Account lists
 * are stored as strings where each name is followed by a semicolon.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBTdoi_VBDenTatCa : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    /// <summary>
    /// On the first load only, the first row is selected and its details are shown. Postbacks leave
    /// selection to the grid's own events.
    /// </summary>
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if(RadGrid1.MasterTableView.Items.Count>0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
    }
    /// <summary>
    /// Needs at least one selected row. Index 0 of SelectedItems is used, so only the first
    /// selection drives the detail panel.
    /// </summary>
    private void bindSelected()
    {
        GridDataItem item = RadGrid1.SelectedItems[0] as GridDataItem;
        int id = Convert.ToInt32(item.GetDataKeyValue("Id"));
        vDetail.Idx = id;
        vDetail.bindData();

        // Rebind clears the grid's selection, so the row index is read first and reselected after
        // the reload. This assumes the same position still exists in the reloaded list.
        int selectIndex = RadGrid1.SelectedItems[0].ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[selectIndex].Selected = true;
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
        // An empty box leaves searchS null, which the query below treats as no filter.
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }

        Table<VanBanDen_garlero> vbdTable = db.VanBanDen_nqts;
        Table<DM_TheLoai> tlTable = db.DM_TheLoais;

        // Lists only documents whose star list holds the current account as a whole entry. The
        // incoming number must match the search text exactly, while every other field only has to
        // contain it. An empty search box applies no text filter.
        var list = from vbd in vbdTable
                   join tl in tlTable on vbd.TheLoaiId equals tl.Id
                   where vbd.TrangThaiHienThi > 0 && vbd.TrangThai != 8 && vbd.TrangThai != 1 && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")
                   && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS)
                    || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)
                    || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS)
                    || vbd.TrichYeuKhongDau.Contains(searchS)
                    || vbd.NguoiKy.Contains(searchS) )))
                   select new
                   {
                       Id = vbd.Id,
                       TheLoaiId = vbd.TheLoaiId,
                       DanhSachNguoiXem = vbd.DanhSachNguoiXem,
                       VanBanDanhDau = vbd.VanBanDanhDau,
                       SoVanBanDen = vbd.SoVanBanDen,
                       SoGhiSo = vbd.SoGhiSo,
                       NoiGui = vbd.NoiGui,
                       NgayNhan = vbd.NgayDen,
                       TrichYeu = vbd.TrichYeu,
                       NguoiChuTri = vbd.NguoiChuTri,
                       MaTheLoai = tl.MaTheLoai
                   };

        // Query rows are copied into clsVBDen objects so the grid gets precomputed display values:
        // label markup, read and star flags, and the star image path.
        List<clsVBDen> listVBDen = new List<clsVBDen>();
        var listDM_TheLoai = db.DM_TheLoais;
        foreach (var item in list)
        {
            clsVBDen itemVBDen = new clsVBDen();
            itemVBDen.Id = Convert.ToInt32(item.Id);

            string ma = item.MaTheLoai;

            // Category code "A" gets the danger label, "B" the warning label, and any other code
            // the success label.
            switch (ma)
            {
                case "A":
                    { itemVBDen.TheLoai = "<span class='label label-danger'>" + item.MaTheLoai + "</span>"; break; }
                case "B":
                    { itemVBDen.TheLoai = "<span class='label label-warning'>" + item.MaTheLoai + "</span>"; break; }
                default:
                    { itemVBDen.TheLoai = "<span class='label label-success'>" + item.MaTheLoai + "</span>"; break; }
            }
            // Prefixing ";" lets the first name match as a whole entry. For example, "u1;u2;"
            // becomes ";u1;u2;", which contains ";u2;" but not ";u;". A null viewer list counts as
            // unread.
            if (item.DanhSachNguoiXem != null)
            {
                itemVBDen.IsRead = (";" + item.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                itemVBDen.IsRead = false;
            }
            if (item.VanBanDanhDau != null)
            {
                itemVBDen.IsFarvorite = (";" + item.VanBanDanhDau).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                itemVBDen.IsFarvorite = false;
            }
            if (itemVBDen.IsFarvorite)
            {
                itemVBDen.FarvoriteImg = "/images/star-lit4.png";
            }
            else
            {
                itemVBDen.FarvoriteImg = "/images/star4.png";
            }
            itemVBDen.SoVBDen = item.SoVanBanDen;
            itemVBDen.SoVanBanGoc = item.SoGhiSo;
            itemVBDen.NoiBanHanh = item.NoiGui;
            itemVBDen.NgayNhan = item.NgayNhan;
            itemVBDen.TrichYeu = item.TrichYeu;
            itemVBDen.NguoiChuTri = item.NguoiChuTri;

            listVBDen.Add(itemVBDen);
        }
        // Sorting by receipt date, newest first, happens in memory after the database rows have
        // been materialised.
        RadGrid1.DataSource = from o in listVBDen
                              orderby o.NgayNhan descending
                              select o;
    }
    /// <summary>
    /// Client-side AJAX calls pass one of two arguments. Both clear sort and grouping so the
    /// default date order returns. "RebindAndNavigate" also jumps to the last page, using the page
    /// count from before the reload. Any other argument does nothing.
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
    /// Builds a flat list of tree nodes linked by ParentNode. It contains a root, a node for the
    /// current account titled with the name of the account passed in, and one node per entry of a
    /// stored setting. The user row and the setting row must both exist, or the property reads
    /// throw.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
        clsLuongXuLy xl1 = new clsLuongXuLy();
        xl1.NodeID = ";root;";
        xl1.Title = "Luồng xử lý";
        lst.Add(xl1);
        clsLuongXuLy xl2 = new clsLuongXuLy();
        xl2.NodeID = User.Identity.Name; xl2.ParentNode = ";root;";
        User nguoiGui = db.Users.Where(o => o.Account == name).FirstOrDefault();
        xl2.Title = nguoiGui.Name + "(Người gửi)";
        lst.Add(xl2);

        // The setting value is split on '#' into "title;id" parts. For example, "X;a#Y;b" yields
        // node ";a;" as the main handler under the current account, and ";b;" as a coordinating
        // node under ";a;".
        string[] donViXuLys = db.ManualSettings.Where(o => o.Ma == "nhomtaikhoantonghop_order").FirstOrDefault().GiaTri.Split(new char[] { '#' });
        string strRootNode = null;
        foreach (string s in donViXuLys)
        {
            // Empty parts, such as one after a trailing '#', are skipped. Each remaining part
            // needs at least two ';' fields, or arrTitleValue[1] throws.
            if (s == null || s == "") continue;
            string[] arrTitleValue = s.Split(';');

            clsLuongXuLy xl = new clsLuongXuLy();
            xl.NodeID = ";" + arrTitleValue[1] + ";";
            // The first non-empty entry becomes the single main-handler node. Every later entry
            // hangs under it as a coordinating node.
            if (strRootNode == null)
            {
                xl.RoleID = ";ct;"; xl.Roles = ";Chủ trì;"; xl.Title = arrTitleValue[0] + " -TH(Xử lý chính)";
                strRootNode = ";" + arrTitleValue[1] + ";"; xl.ParentNode = User.Identity.Name;
            }
            else
            {
                xl.RoleID = ";ph;"; xl.Roles = ";Phối hợp;"; xl.Title = arrTitleValue[0] + " -TH(Phối hợp)"; xl.ParentNode = strRootNode;
            }
            lst.Add(xl);
        }
        return lst;
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // DataItem is a clsVBDen because NeedDataSource binds a list of them.
            clsVBDen dataRowView = (clsVBDen)item.DataItem;

            ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = dataRowView.FarvoriteImg;
            // The flag is shown only on rows where the current account is the presiding person.
            // For other rows the control is hidden rather than left without an image.
            if (dataRowView.NguoiChuTri == User.Identity.Name)
            {
                ((Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }
            // Unread rows are shown in bold.
            if (!dataRowView.IsRead)
            {
                item.Font.Bold = true;
            }
      
        }
    }
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        // Toggles the current account in the document's star list, then rebinds. Because the list
        // shows only starred documents, unstarring makes the row disappear after the reload.
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDen_garlero vanBanDen = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            if (vanBanDen.VanBanDanhDau != null && (";" + vanBanDen.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removes the whole entry. For example, ";u1;u2;" with ";u2;" replaced by ";"
                // gives ";u1;", and Substring(1) drops the added prefix to leave "u1;". Removing
                // u1 instead gives "u2;".
                vanBanDen.VanBanDanhDau = (";" + vanBanDen.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vanBanDen.VanBanDanhDau != null)
            {
                // Appending "name;" keeps the rule that every entry ends with a semicolon.
                vanBanDen.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                vanBanDen.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }
    /// <summary>
    /// For each selected row whose presiding person is the current account, sets TrangThai to 3. It
    /// then appends a "Kết thúc" entry to both the XML log and the XML opinion list. Each row is
    /// saved as soon as it is processed.
    /// </summary>
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    VanBanDen_garlero vanBanDen = db.VanBanDen_nqts.Where(o => o.Id == strKey).FirstOrDefault();
                    if (vanBanDen.NguoiChuTri == User.Identity.Name)
                    {
                        vanBanDen.TrangThai = 3;
                        clsNhatKy nhatKy = new clsNhatKy();
                        List<clsNhatKy> listNhatKy = XuLy.Convert_NhatKy_toList(vanBanDen.vbdLog);
                        // Log numbers run from 1: a log with two entries gets STT "3". The opinion
                        // entry below uses the old count instead, so the same case gives "2".
                        nhatKy.STT = (listNhatKy.Count() + 1).ToString();
                        nhatKy.ID = Guid.NewGuid().ToString();
                        nhatKy.User = db.Users.Where(o => o.Account == User.Identity.Name).FirstOrDefault().Name;
                        nhatKy.UserName = User.Identity.Name;
                        nhatKy.Time = DateTime.Now;
                        nhatKy.Title = "Kết thúc";
                        listNhatKy.Add(nhatKy);
                        vanBanDen.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);
                        List<clsYKienXuLy> yKienXuLy = XuLy.Convert_YKienXuLy_toList(vanBanDen.YKienXuLy);
                        clsYKienXuLy yKien = new clsYKienXuLy();
                        yKien.STT = yKienXuLy.Count().ToString();
                        yKien.Id = Guid.NewGuid().ToString();
                        yKien.User = nhatKy.User;
                        yKien.UserName = User.Identity.Name;
                        yKien.Time = DateTime.Now;
                        yKien.Title = "Kết thúc";
                        yKienXuLy.Add(yKien);
                        vanBanDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yKienXuLy);
                        db.SubmitChanges();
                    }
                }
                catch (Exception ex)
                {
                    Response.Redirect("/Default.aspx?" + ex.Message);
                    return;
                }
            }
        }
        // After the loop, pending changes are submitted and the grid is reloaded so changed
        // statuses show.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
