/*
 * Lists, in a Telerik grid, the outgoing documents in state 3 that the signed-in account has
 * starred, and lets the user search them, open one in a detail control, toggle the star and close
 * selected ones. Each grid bind runs through RadGrid1_NeedDataSource, which queries the database,
 * builds clsVBDi rows and filters them by the search box; ItemDataBound then styles each row from
 * those objects. Star toggles and closing write back through the page's one data context, created
 * in Page_Load, and then rebind the grid. Account lists in the document columns are strings of
 * account names, each followed by a semicolon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBTdoi_VBDiDaKy : System.Web.UI.Page
{
    /// <summary>
    /// Data context created anew on every request in Page_Load; every handler below reads and
    /// writes through it, and the page life cycle runs Page_Load before the postback event
    /// handlers.
    /// </summary>
    DataClassesDataContext db;
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        clsSession Ss = new clsSession();
        // Each group of the account is mapped to a short key; names that match no case are
        // skipped, and an account in both LDP and Phó trưởng phòng gets "truongphong" twice.
        var strGroups = Ss.getGroupsByUserName(Page.User.Identity.Name);
        var Groups = new List<string>();
        foreach (var objGroup in strGroups)
        {
            switch (objGroup.Name)
            {
                case ("Chuyên viên"):
                    Groups.Add("chuyenvien");
                    break;
                case ("Đơn vị trực thuộc"):
                    Groups.Add("donvi");
                    break;
                case ("Văn thư"):
                    Groups.Add("vanthu");
                    break;
                case ("Tổng hợp"):
                    Groups.Add("tonghop");
                    break;
                case ("CVP"):
                    Groups.Add("chanhvanphong");
                    break;
                case ("Lãnh đạo"):
                    Groups.Add("lanhdao");
                    break;
                case ("LDP"):
                case ("Phó trưởng phòng"):
                    Groups.Add("truongphong");
                    break;
                default:
                    break;
            }
        }
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reads the Id data key of the first selected row; the detail control is pointed at that
        // Id and bound before the grid is rebound.
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        wsVBDiDetail.Idx = Id;
        wsVBDiDetail.bindData();
        // Rebind recreates the grid items and drops the selection, so the row's position is kept
        // here and selected again afterwards; this needs the rebound page to still have a row at
        // that index.
        int index = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[index].Selected = true;
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Rebinding raises NeedDataSource, which reads txtSearchKey itself, so nothing else is
        // needed for the search.
        RadGrid1.Rebind();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Only documents in state 3 whose VanBanDanhDau holds the current account as a whole entry
        // are listed. VanBanDanhDau is a list of account names, each ending in ";".
        var vbds = (from vbd in db.VanBanDi_nqts
                    join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                    where (vbd.TrangThai == 3 && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                    select new
                    {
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
                        TrichYeuKhongDau = vbd.TrichYeuKhongDau,
                        TenLoaiVanBan = lvb.TenLoaiVanBan
                    });
        var gridSource = new List<clsVBDi>();
        var theloais = db.DM_TheLoais;
        foreach (var vbd in vbds)
        {
            clsVBDi obData = new clsVBDi();
            obData.Id = Convert.ToInt32(vbd.Id);
            // Same whole-entry match as the query: for user b and DanhSachNguoiXem "a;b;", ";a;b;"
            // contains ";b;", so the row counts as read, while user "ab" would not match. Null
            // means the list is empty and the row is unread.
            if (vbd.DanhSachNguoiXem != null)
                obData.IsRead = ((";" + vbd.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";"));
            else
                obData.IsRead = false;
            if (vbd.VanBanDanhDau != null)
                obData.IsFarvorite = ((";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"));
            else
                obData.IsFarvorite = false;

            // The star image is picked here; ItemDataBound copies it onto the row's image button.
            if (obData.IsFarvorite)
            {
                obData.FarvoriteImg = "/images/star-lit4.png";
            }
            else
            {
                obData.FarvoriteImg = "/images/star4.png";
            }
            obData.SoVBDi = vbd.SoVanBanDi;
            obData.SoVanBanGoc = vbd.SoGhiSo;
            obData.NoiBanHanh = vbd.DonViSoanThao;
            obData.NgayKhoiThao = vbd.NgayChuyen;
            obData.TrichYeu = vbd.TrichYeu;
            obData.TrichYeuKhongDau = vbd.TrichYeuKhongDau;
            obData.NguoiKy = vbd.KyNhan;
            obData.NguoiChuTri = vbd.NguoiChuTri;
            obData.LoaiVanBan = vbd.TenLoaiVanBan;
            gridSource.Add(obData);
        }
        // A non-empty key returns matching rows in the query's order, without the date sort; an
        // empty key lists every row newest NgayKhoiThao first. Matching is a case-sensitive
        // substring test on the source number, issuing unit, summary, its unaccented form and the
        // outgoing number.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = gridSource.Where(o =>
              ((o.SoVanBanGoc != null) && o.SoVanBanGoc.Contains(txtSearchKey.Text)) ||
             ((o.NoiBanHanh != null) && o.NoiBanHanh.Contains(txtSearchKey.Text)) ||
             ((o.TrichYeu != null) && o.TrichYeu.Contains(txtSearchKey.Text)) ||
             ((o.TrichYeuKhongDau != null) && o.TrichYeuKhongDau.Contains(txtSearchKey.Text))
             ||
             ((o.SoVBDi != null) && o.SoVBDi.ToString().Contains(txtSearchKey.Text))
           ).ToList();
            return;
        }
        RadGrid1.DataSource = gridSource.OrderByDescending(o => o.NgayKhoiThao);

    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Arguments come from client script: "Rebind" clears sorting and grouping and reloads,
        // "RebindAndNavigate" also moves to the last page, and any other argument does nothing.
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
            // PageCount is read before Rebind, so the last page is the one counted in the previous
            // binding.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        // Builds a flat list of tree nodes for a processing flow: a root, a sender node under it,
        // then one node per entry of the "nhomtaikhoantonghop_order" setting. The sender node's ID
        // is the signed-in account, but its title comes from the user found by the name argument.
        List<clsLuongXuLy> objData = new List<clsLuongXuLy>();
        clsLuongXuLy obLuongXL = new clsLuongXuLy();
        obLuongXL.NodeID = ";root;";
        obLuongXL.Title = "Luồng xử lý";
        objData.Add(obLuongXL);

        clsLuongXuLy obNguoiGui = new clsLuongXuLy();
        obNguoiGui.NodeID = User.Identity.Name;
        obNguoiGui.ParentNode = ";root;";
        // FirstOrDefault gives null when no user has that account, and reading Name on the next
        // line then throws.
        var objUser = db.Users.FirstOrDefault(o => o.Account == name);

        obNguoiGui.Title = (objUser.Name) + "(Người gửi)";
        objData.Add(obNguoiGui);

        // The setting value is split on "#" into entries of the form "title;account"; empty
        // entries, such as after a trailing "#", are skipped, and an entry without ";" makes
        // tmpItem[1] throw.
        var nhomXL = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        string parentNode = null;
        foreach (string str in nhomXL)
        {
            if ((str != null) && (str != ""))
            {
                var tmpItem = str.Split(';');
                clsLuongXuLy obXL = new clsLuongXuLy();
                obXL.NodeID = ";" + tmpItem[1] + ";";
                // The first entry becomes the main handler (Chủ trì) under the sender, and every
                // later entry a cooperating node (Phối hợp) under that first one. For "A;x#B;y",
                // ";x;" sits under the sender and ";y;" under ";x;".
                if (parentNode == null)
                {
                    obXL.RoleID = ";ct;";
                    obXL.Roles = ";Chủ trì;";
                    obXL.Title = tmpItem[0] + " -TH(Xử lý chính)";
                    parentNode = ";" + tmpItem[1] + ";";
                    obXL.ParentNode = User.Identity.Name;
                }
                else
                {
                    obXL.RoleID = ";ph;";
                    obXL.Roles = ";Phối hợp;";
                    obXL.Title = tmpItem[0] + " -TH(Phối hợp)";
                    obXL.ParentNode = parentNode;
                }
                objData.Add(obXL);
            }
        }
        return objData;

    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // DataItem is a clsVBDi because NeedDataSource binds lists of that type.
            clsVBDi vbd = (clsVBDi)item.DataItem;

            ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = vbd.FarvoriteImg;
            // The flag image is shown only when the signed-in account is the document's
            // NguoiChuTri; for anyone else it is hidden.
            if (vbd.NguoiChuTri == User.Identity.Name)
            {
                ((System.Web.UI.WebControls.Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }
            // Unread rows are shown in bold.
            if (!vbd.IsRead)
            {
                item.Font.Bold = true;
            }
        }
    }
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {

        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
            // The document is reloaded by Id, so the toggle works on the stored list rather than
            // the displayed one.
            var canBoVanThu = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Toggles the star. If the "name;" entry is present, Replace removes it as a whole entry.
            // Otherwise the token is appended, or starts a new list when the column is null. For
            // example, "a;b;" becomes "a;" for user b, and "a;b;c;" for user c.
            if ((canBoVanThu.VanBanDanhDau != null) && ((";" + canBoVanThu.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")))
                canBoVanThu.VanBanDanhDau = (";" + canBoVanThu.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            else if (canBoVanThu.VanBanDanhDau != null)
                canBoVanThu.VanBanDanhDau = canBoVanThu.VanBanDanhDau + (User.Identity.Name + ";");
            else
                canBoVanThu.VanBanDanhDau = (User.Identity.Name + ";");
            // After saving, the rebind drops an unstarred document from the grid, since
            // NeedDataSource lists only documents the user has starred.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Closes each selected row that the signed-in account presides over by setting TrangThai
        // to 3 and adding a "Kết thúc" entry to both the XML log and the processing-opinion list;
        // rows presided over by others stay unchanged.
        foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
        {
            if (dataItem.Selected)
            {
                // Any exception, such as a missing document or user, ends the loop and returns
                // before the final rebind; rows handled earlier were already saved by their own
                // SubmitChanges.
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)dataItem).GetDataKeyValue("Id"));
                    var vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (vbd.NguoiChuTri == User.Identity.Name)
                    {
                        vbd.TrangThai = 3;
                        #region Lưu Log
                        var ob = new clsNhatKy();
                        var Logs = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
                        // The log numbers entries from 1 (count plus one), while the opinion entry
                        // below uses the plain count, so a first opinion gets STT "0".
                        ob.STT = (Logs.Count() + 1).ToString();
                        ob.ID = Guid.NewGuid().ToString();
                        ob.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        ob.UserName = User.Identity.Name;
                        ob.Time = DateTime.Now;
                        ob.Title = "Kết thúc";
                        Logs.Add(ob);
                        vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(Logs);
                        var YKienXLS = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
                        var obYKXL = new clsYKienXuLy();
                        obYKXL.STT = YKienXLS.Count().ToString();
                        obYKXL.Id = Guid.NewGuid().ToString();
                        obYKXL.User = ob.User;
                        obYKXL.UserName = User.Identity.Name;
                        obYKXL.Time = DateTime.Now;
                        obYKXL.Title = "Kết thúc";
                        YKienXLS.Add(obYKXL);
                        vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKienXLS);

                        db.SubmitChanges();
                        #endregion
                    }
                }
                catch
                {
                    return;
                }
            }
        }
        // Saves anything still pending and rebinds so the grid shows the new states.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }

}
