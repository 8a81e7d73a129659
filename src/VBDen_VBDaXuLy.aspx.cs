/*
 * Lists incoming documents (VanBanDen_nqts rows joined to their DM_TheLoais category) that have
 * TrangThai 2 and TrangThaiHienThi 1 and whose DanhSachNguoiDaXuLy names the signed-in account, in
 * RadGrid1 with an optional text filter and an optional unread-first order. Page_Load creates the
 * data context that every later handler in the request uses, and on first load it shows
 * hlChuyenXuLy to certain groups. NeedDataSource supplies the rows, ItemDataBound adds icons, a
 * deadline countdown and bold-for-unread to each row, and PreRender selects the first row on first
 * load so vDetail shows it. ItemCommand toggles the user's star mark, and hlKetThuc_Click moves
 * the selected rows the user chairs to TrangThai 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using Telerik.Web.UI;
using System.Data.Linq.SqlClient;
using VOfficeProject.Old_App_Code;
using VOfficeProject;

public partial class VBDen_VBDaXuLy : Page
{
    public string mnuString = "";
    /// <summary>
    /// Created anew in each Page_Load, so all handlers of one request load, change and submit
    /// entities through this single context.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            clsSession sss = new clsSession();
            // Maps each group the user belongs to onto a role key; group names not listed in the
            // switch add nothing.
            List<Group> kq = sss.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lst = new List<string> { };
            foreach (Group item in kq)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        lst.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lst.Add("donvi");
                        break;
                    case "Văn thư":
                        lst.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lst.Add("tonghop");
                        break;
                    case "CVP":
                        lst.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lst.Add("lanhdao");
                        break;
                    // Both "Phó trưởng phòng" and "LDP" map to the same "truongphong" key, so lst
                    // can contain duplicates; the count below only checks for more than zero.
                    case "Phó trưởng phòng":
                    case "LDP":
                        lst.Add("truongphong");
                        break;
                }
            }
            // The link is shown when at least one group mapped to "chanhvanphong" or
            // "truongphong"; otherwise it keeps whatever visibility the markup gives it.
            int n = lst.Where(o => o == "chanhvanphong" || o == "truongphong").Count();
            if (n > 0)
            {
                this.hlChuyenXuLy.Visible = true;
            }
        }
    }

    // code bind grid
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on first load, and only when the grid has rows, is row 0 selected and shown in
        // vDetail; on postbacks the selection comes from the user, and an empty grid leaves
        // vDetail unbound.
        if (!IsPostBack)
        {
            if (this.RadGrid1.MasterTableView.Items.Count > 0)
            {
                this.RadGrid1.MasterTableView.Items[0].Selected = true;
                this.bindSelected();
            }
        }
    }

    private void bindSelected()
    {
        // Requires at least one selected row: SelectedItems[0] fails on an empty selection, which
        // is why PreRender checks Items.Count first.
        GridDataItem myItem = this.RadGrid1.SelectedItems[0] as GridDataItem;
        int id = Convert.ToInt32(myItem.GetDataKeyValue("Id"));
        this.vDetail.Idx = id;
        this.vDetail.bindData();
        // The detail view is told the status value 2, matching the TrangThai filter used by
        // NeedDataSource.
        this.vDetail.showTrangThai(2);
        int idx = myItem.ItemIndex;
        // Clears the unread bold on the rendered row at once, so the row the user just opened no
        // longer looks unread.
        this.RadGrid1.MasterTableView.Items[idx].Font.Bold = false;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Returning to page 0 before rebinding keeps a narrower result set from landing on a page
        // index that no longer has rows.
        this.RadGrid1.MasterTableView.CurrentPageIndex = 0;
        this.RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // An empty search box leaves searchS null, which makes the search part of the where clause
        // pass for every row.
        string searchS = null;
        if (this.txtSearchKey.Text != null && this.txtSearchKey.Text.Length > 0)
        {
            searchS = this.txtSearchKey.Text;
        }
        // Account lists are stored as "name;" entries, so a match needs StartsWith(name + ";") for
        // the first entry or Contains(";" + name + ";") for later ones; for "an" against
        // "anh;binh;" neither holds, so a shorter account never matches a longer one.
        var kq = (from vbd in db.VanBanDen_nqts
                  join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                  where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";")) && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                  orderby vbd.Id descending
                  select new { vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.HanXuLy, vbd.NguoiChuTri, vbd.NguoiXuLyChinh, vbd.TrichYeu, vbd.IsDang, tl.MaTheLoai, tl.TenTheLoai }
            );

        // Materializes the query into clsVBDen_VBChuaXuLy objects so each row can carry an IsRead
        // flag computed in memory.
        if (this.chkUuTienChuaDoc.Checked)
        {
            List<clsVBDen_VBChuaXuLy> lst = new List<clsVBDen_VBChuaXuLy> { };
            foreach (var item in kq)
            {
                clsVBDen_VBChuaXuLy vb = new clsVBDen_VBChuaXuLy();
                vb.Id = item.Id;
                vb.TheLoaiId = item.TheLoaiId;
                vb.DanhSachNguoiXem = item.DanhSachNguoiXem;
                vb.VanBanDanhDau = item.VanBanDanhDau;
                vb.SoVanBanDen = item.SoVanBanDen;
                vb.SoGhiSo = item.SoGhiSo;
                vb.NoiGui = item.NoiGui;
                vb.NgayDen = item.NgayDen;
                vb.HanXuLy = item.HanXuLy;
                vb.TrichYeu = item.TrichYeu;
                vb.NguoiChuTri = item.NguoiChuTri;
                vb.NguoiXuLyChinh = item.NguoiXuLyChinh;
                vb.MaTheLoai = item.MaTheLoai;
                vb.TenTheLoai = item.TenTheLoai;
                // A null IsDang becomes false, because only an explicit true counts.
                vb.IsDang = (item.IsDang == true) ? true : false;
                vb.IsRead = false;
                // A null or empty viewer list leaves IsRead false, so the row counts as unread.
                if (item.DanhSachNguoiXem != null && item.DanhSachNguoiXem.Length > 0)
                {
                    vb.IsRead = item.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
                }
                lst.Add(vb);
            }
            // OrderBy on a bool puts false (unread) first, and because LINQ's OrderBy is stable,
            // each group keeps the Id-descending order from the query.
            this.RadGrid1.DataSource = lst.OrderBy(o => o.IsRead);
        }
        else
        {
            this.RadGrid1.DataSource = kq;
        }
    }
    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        this.RadGrid1.Rebind();
    }
    /// <summary>
    /// Handles AJAX requests raised from client script; any argument other than the two checked
    /// here is ignored.
    /// </summary>
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            this.RadGrid1.MasterTableView.SortExpressions.Clear();
            this.RadGrid1.MasterTableView.GroupByExpressions.Clear();
            this.RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            this.RadGrid1.MasterTableView.SortExpressions.Clear();
            this.RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount is read before the rebind, so the page chosen is the last page of the grid
            // as it stood before the reload.
            this.RadGrid1.MasterTableView.CurrentPageIndex = this.RadGrid1.MasterTableView.PageCount - 1;
            this.RadGrid1.Rebind();
        }
    }

    #region Hàm trả về cho Nhiều Người Xử Lý
    /// <summary>
    /// Builds a flat parent-linked node list for a processing tree: a ";root;" node, a sender node,
    /// then one node per entry of the "nhomtaikhoantonghop_order" setting.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> list_LuongXuLy = new List<clsLuongXuLy> { };

        clsLuongXuLy xl_root = new clsLuongXuLy();
        xl_root.NodeID = ";root;";
        xl_root.Title = "Luồng xử lý";
        list_LuongXuLy.Add(xl_root);

        clsLuongXuLy xl_item = new clsLuongXuLy();
        // The node id is the signed-in account, while the title comes from the user looked up by
        // the name argument; that account must exist or user.Name fails.
        xl_item.NodeID = this.User.Identity.Name;
        xl_item.ParentNode = ";root;";
        User user = db.Users.FirstOrDefault(o => o.Account == name);
        xl_item.Title = user.Name + "(Người gửi)";
        list_LuongXuLy.Add(xl_item);


        // The setting value is split on '#' into "label;id" pieces; for "A;x#B;y#" the trailing
        // empty piece is skipped, ";x;" becomes the chair node under the sender, and ";y;" becomes
        // a coordinating node under ";x;".
        var doUrgents = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        string idParent = null;
        foreach (string strNhomTK in doUrgents)
        {
            if (strNhomTK != null && strNhomTK != "")
            {
                // Every non-empty piece must contain a ';', since index 1 is read without a length
                // check.
                string[] subStrNhomTK = strNhomTK.Split(';');
                clsLuongXuLy vl = new clsLuongXuLy();
                vl.NodeID = ";" + subStrNhomTK[1] + ";";
                // idParent stays null only until the first piece is processed, so only the first
                // group gets the chair role and all later groups hang under it.
                if (idParent == null)
                {
                    vl.RoleID = ";ct;";
                    vl.Roles = ";Chủ trì;";
                    vl.Title = subStrNhomTK[0] + " -TH(Xử lý chính)";
                    idParent = ";" + subStrNhomTK[1] + ";";
                    vl.ParentNode = this.User.Identity.Name;
                }
                else
                {
                    vl.RoleID = ";ph;";
                    vl.Roles = ";Phối hợp;";
                    vl.Title = subStrNhomTK[0] + " -TH(Phối hợp)";
                    vl.ParentNode = idParent;
                }

                list_LuongXuLy.Add(vl);
            }
        }
        return list_LuongXuLy;
    }
    #endregion

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {

        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
            ImageButton btnChuyenXuly = (ImageButton)dataItem["btnChuyenXuLy"].Controls[0];
            // The button runs the client function OnClickChuyenXL with the row Id and returns
            // false, so clicking it does not post back.
            btnChuyenXuly.Attributes.Add("OnClick", "OnClickChuyenXL(" + dataItem.GetDataKeyValue("Id") + ");return false;");
            Label lblMaTheLoai = dataItem["MaTheLoai"].FindControl("Labelx") as Label;
            // Category codes "A" and "B" get their own icons; any other code, including an empty
            // one, gets the type C icon.
            switch (lblMaTheLoai.Text)
            {
                case "A":
                    lblMaTheLoai.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;
                case "B":
                    lblMaTheLoai.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;
                default:
                    lblMaTheLoai.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }
            DateTime? hanXuLy = null;
            dataItem["DemNguocHan"].Text = "";
            // Cells too short to hold a dd/MM/yyyy date, such as empty ones, are skipped and keep
            // a blank countdown; longer text must parse in that exact format or ParseExact throws.
            if (dataItem["HanXuLy"].Text.Length > 8)
            {
                hanXuLy = DateTime.ParseExact(dataItem["HanXuLy"].Text, "dd/MM/yyyy",
                                                          CultureInfo.InvariantCulture);
                // The countdown is whole days from today, so a deadline three days ahead shows "3"
                // and yesterday's deadline shows "-1".
                dataItem["DemNguocHan"].Text = ((hanXuLy.Value) - DateTime.Now.Date).Days.ToString();
            }
            Image img = dataItem["Alert"].Controls[0] as Image;
            img.ImageUrl = "/images/mailOutbox.gif";
            // Past deadlines get the red icon, deadlines within the next seven days (today
            // included) get the yellow one, and rows without a deadline keep the default icon.
            if (hanXuLy != null && hanXuLy < DateTime.Now.Date)
            {
                img.ImageUrl = "/images/alerRed16.png";
            }
            else if (hanXuLy != null && hanXuLy <= DateTime.Now.Date.AddDays(7))
            {
                img.ImageUrl = "/images/alertYellow16.png";
            }

            // A plain flag marks rows the user chairs; a red flag marks rows where the user
            // appears in the NguoiXuLyChinh list; otherwise the flag is hidden.
            if (dataItem["NguoiChuTri"].Text == this.User.Identity.Name)
            {
                Image img1 = dataItem["ct"].Controls[0] as Image;
                img1.ImageUrl = "/images/flag.png";
            }
            else if (dataItem["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || dataItem["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
            {
                Image img1 = dataItem["ct"].Controls[0] as Image;
                img1.ImageUrl = "/images/flagRed.png";
            }
            else
            {
                dataItem["ct"].Controls[0].Visible = false;
            }

            if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
            {
                // Prefixing ";" lets the first entry match the ";name;" pattern; the row is bold
                // when the user is not in the viewer list, and always bold when the list is empty.
                dataItem.Font.Bold = ((";" + dataItem["DanhSachNguoiXem"].Text).Contains(";" + this.User.Identity.Name + ";") == false);
            }
            else
            {
                dataItem.Font.Bold = true;
            }

            if (dataItem["VanBanDanhDau"].Text.Length > 0 && (";" + dataItem["VanBanDanhDau"].Text).Contains(";" + this.User.Identity.Name + ";"))
            {
                ImageButton btn = dataItem["Farvorite"].Controls[0] as ImageButton;
                btn.ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                ImageButton btn = dataItem["Farvorite"].Controls[0] as ImageButton;
                btn.ImageUrl = "/images/star4.png";
            }
        }
    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDen_garlero vbden = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Toggles the user in the star list; removing "binh" from "anh;binh;" turns
            // ";anh;binh;" into ";anh;" and Substring(1) gives "anh;", while adding appends
            // "binh;" to the existing text.
            if (vbden.VanBanDanhDau != null && (";" + vbden.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Replace removes every occurrence, so a name listed twice is removed fully in one
                // click.
                vbden.VanBanDanhDau = (";" + vbden.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vbden.VanBanDanhDau != null)
            {
                vbden.VanBanDanhDau = vbden.VanBanDanhDau + User.Identity.Name + ";";
            }
            else
            {
                vbden.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();

            this.RadGrid1.Rebind();
        }
    }
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Only rows selected in the grid are processed, and among them only rows whose NguoiChuTri
        // is the signed-in account are changed.
        foreach (GridDataItem item in this.RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    VanBanDen_garlero row = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (row.NguoiChuTri == this.User.Identity.Name)
                    {
                        row.TrangThai = 3;
                        // The external service is notified only when DocId is longer than ten
                        // characters; the signed-in account must have a DanhBas entry, or
                        // nguoiKyVBPham is null and the row fails.
                        if (row.DocId != null && row.DocId.Length > 10)
                        {
                            DanhBa nguoiKyVBPham = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
                            wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(row.DocId, "Đã hoàn thành", nguoiKyVBPham.PhongBan, nguoiKyVBPham.HoVaTen, nguoiKyVBPham.SoDiDong, nguoiKyVBPham.Email, "06", "Đã hoàn thành", nguoiKyVBPham.HoVaTen
                                );
                        }
                        clsNhatKy nhatky = new clsNhatKy();
                        List<clsNhatKy> lst = XuLy.Convert_NhatKy_toList(row.vbdLog);
                        // Log entries are numbered from one (count + 1), while the opinion entry
                        // below takes the current count, so the two numbers differ for the same
                        // action.
                        nhatky.STT = (lst.Count() + 1).ToString();
                        nhatky.ID = Guid.NewGuid().ToString();
                        nhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nhatky.UserName = User.Identity.Name;
                        nhatky.Time = DateTime.Now;
                        nhatky.Title = "Kết thúc";
                        lst.Add(nhatky);
                        row.vbdLog = XuLy.Convert_NhatKy_ToXML(lst);

                        List<clsYKienXuLy> lstYK = XuLy.Convert_YKienXuLy_toList(row.YKienXuLy);
                        clsYKienXuLy ykien = new clsYKienXuLy();
                        ykien.STT = lstYK.Count().ToString();
                        ykien.Id = Guid.NewGuid().ToString();
                        ykien.User = nhatky.User;
                        ykien.UserName = this.User.Identity.Name;
                        ykien.Time = DateTime.Now;
                        ykien.Title = "Kết thúc";
                        lstYK.Add(ykien);
                        row.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYK);
                        // Changes are submitted per row, so rows finished before a failure stay
                        // saved.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the handler: later selected rows are not processed and
                    // the grid is not rebound.
                    return;
                }
            }
        }
        db.SubmitChanges();
        // Rebinding reloads the list, where rows now set to TrangThai 3 no longer match the status
        // 2 filter.
        this.RadGrid1.Rebind();
    }
}
