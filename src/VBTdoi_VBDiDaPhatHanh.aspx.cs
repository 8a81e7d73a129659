/*
 * Shows a grid of outgoing documents with status 4 that the logged-in user has starred, and lets
 * the user search them, view one in the detail control, toggle the star and close documents they
 * chair. Each request builds one DataClassesDataContext in Page_Load, and every later handler
 * reads and saves through it. RadGrid1_NeedDataSource runs the query and maps each row to clsVBDi.
 * RadGrid1_ItemDataBound then styles each row from those objects. Selecting a row, or the first
 * row on initial load, passes its Id to wsVBDiDetail through bindSelected. Star and close actions
 * write to the database, then rebind the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBTdoi_VBDiDaPhatHanh : System.Web.UI.Page
{
    /// <summary>
    /// Data context for the current request; it is created in Page_Load, so handlers that run later
    /// in the page lifecycle depend on that order.
    /// </summary>
    DataClassesDataContext db;
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // Converts the user's group names into role keys. PCVP and CVP both give "chanhvanphong",
        // and TB, Phó trưởng phòng and LDP all give "truongphong", so the list can hold repeats.
        // Group names not listed add nothing.
        clsSession clsses = new clsSession();
        List<Group> groups = clsses.getGroupsByUserName(Page.User.Identity.Name);
        List<String> canCheck = new List<string>();
        foreach (Group g in groups)
        {
            switch (g.Name)
            {
                case ("Chuyên viên"):
                    canCheck.Add("chuyenvien");
                    break;
                case ("Đơn vị trực thuộc"):
                    canCheck.Add("donvi");
                    break;
                case ("Văn thư"):
                    canCheck.Add("vanthu");
                    break;
                case ("Tổng hợp"):
                    canCheck.Add("tonghop");
                    break;
                case ("PCVP"):
                    canCheck.Add("chanhvanphong");
                    break;
                case ("CVP"):
                    canCheck.Add("chanhvanphong");
                    break;
                case ("Lãnh đạo"):
                    canCheck.Add("lanhdao");
                    break;
                case ("TB"):
                    canCheck.Add("truongphong");
                    break;
                case ("Phó trưởng phòng"):
                    canCheck.Add("truongphong");
                    break;
                case ("LDP"):
                    canCheck.Add("truongphong");
                    break;
                default:
                    break;
            }
        }


    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Runs only on the first load, and only if the grid has rows: the first row is selected so
        // the detail pane opens with a document already showing.
        if (!IsPostBack)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
    }

    private void bindSelected()
    {
        // Expects at least one selected row and reads the "Id" data key of the first one into the
        // detail control before binding it.
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        wsVBDiDetail.Idx = Id;
        wsVBDiDetail.bindData();

        // Rebind recreates the grid rows, so the row index is saved first and the same position is
        // selected again afterwards.
        int idx = RadGrid1.SelectedItems[0].ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[idx].Selected = true;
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
        // An empty search box leaves searchS null, which turns the text filter below off.
        String searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Expects a directory entry whose MaDanhBa equals the login name. PhongBan is read as
        // "unit#department;...". For example "X#Văn phòng;Y#Z" splits to "X#Văn phòng", then to
        // its second part, "Văn phòng".
        String phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name)).PhongBan;
        String tenphong = "";
        // Without a '#' the department name stays empty.
        if (phongban != null && phongban.Contains("#"))
        {
            String[] donviphong = phongban.Split(';')[0].Split('#');
            tenphong = donviphong[1];
        }
        // Status 4 and a starred mark for this user are always required. Departments "Lãnh đạo"
        // and "Văn phòng" see every drafting unit, and others see only their own. The search
        // matches the document number exactly, or a substring of the other listed text fields.
        var results_garlero = (from vbd in db.VanBanDi_nqts
                           join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                       where vbd.TrangThai == 4 && (tenphong.Equals("Lãnh đạo") || tenphong.Equals("Văn phòng") || vbd.DonViSoanThao.ToString().Equals(tenphong)) && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";") && (searchS == null || (searchS != null && (vbd.SoVanBanDi.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS)) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)))
                           select new
                           {
                               vbd.Id,
                               vbd.TheLoaiId,
                               vbd.DanhSachNguoiXem,
                               vbd.VanBanDanhDau,
                               vbd.SoVanBanDi,
                               vbd.SoGhiSo,
                               vbd.DonViSoanThao,
                               vbd.NgayChuyen,
                               vbd.TrichYeu,
                               vbd.NguoiChuTri,
                               vbd.KyNhan,
                               lvb.TenLoaiVanBan
                           }).ToList();
        List<clsVBDi> clss = new List<clsVBDi>();
        System.Data.Linq.Table<DM_TheLoai> theloai = db.DM_TheLoais;
        foreach (var o in results_garlero)
        {
            clsVBDi cls = new clsVBDi();
            cls.Id = Convert.ToInt32(o.Id);
            // The viewer and star lists are ';'-terminated login names. A leading ';' is added so
            // that the first name can match too, and a name matches only as a whole entry, never
            // as part of a longer name.
            if (o.DanhSachNguoiXem != null)
                cls.IsRead = (";" + o.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
            else cls.IsRead = false;

            if (o.VanBanDanhDau != null)
                cls.IsFarvorite = (";" + o.VanBanDanhDau).Contains(";" + User.Identity.Name + ";");
            else cls.IsFarvorite = false;
            if (cls.IsFarvorite)
                cls.FarvoriteImg = "/images/star-lit4.png";
            else cls.FarvoriteImg = "/images/star4.png";

            cls.SoVBDi = o.SoVanBanDi;
            cls.SoVanBanGoc = o.SoGhiSo;
            cls.NoiBanHanh = o.DonViSoanThao;
            cls.NgayKhoiThao = o.NgayChuyen;
            cls.TrichYeu = o.TrichYeu;
            cls.NguoiKy = o.KyNhan;
            cls.NguoiChuTri = o.NguoiChuTri;
            cls.LoaiVanBan = o.TenLoaiVanBan;
            clss.Add(cls);
        }

        // NgayKhoiThao holds NgayChuyen, so the newest transfer comes first.
        RadGrid1.DataSource = clss.OrderByDescending(o => o.NgayKhoiThao);
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // The client sends "Rebind" or "RebindAndNavigate". Both drop user sorting and grouping.
        // The second also moves to the last page, using the page count from before the rebind.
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
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
    }
    /// <summary>
    /// Builds a flat node list for a processing-flow tree: a root, the current user as sender, then
    /// the accounts stored in the "nhomtaikhoantonghop_order" setting. The sender's node id is the
    /// current login, while its title comes from the user whose Account equals name.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(String name)
    {
        List<clsLuongXuLy> luongXls = new List<clsLuongXuLy>();
        clsLuongXuLy luongRoot = new clsLuongXuLy();
        luongRoot.NodeID = ";root;";
        luongRoot.Title = "Luồng xử lý";
        luongXls.Add(luongRoot);

        clsLuongXuLy luongSender = new clsLuongXuLy();
        luongSender.NodeID = User.Identity.Name;
        luongSender.ParentNode = ";root;";
        User user = db.Users.FirstOrDefault(o => o.Account == name);
        luongSender.Title = user.Name + "(Người gửi)";
        luongXls.Add(luongSender);

        // The setting is '#'-separated "title;account" pairs, and empty parts are skipped. For
        // example, with "A;a#B;b", node ";a;" becomes the chair under the sender, and ";b;"
        // becomes a coordinator under ";a;".
        String[] users = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        String parenNode = null;
        foreach (String u in users)
        {
            if (u != null && u != "")
            {
                String[] u_ = u.Split(';');
                clsLuongXuLy luong = new clsLuongXuLy();
                luong.NodeID = ";" + u_[1] + ";";

                if (parenNode == null)
                {
                    luong.RoleID = ";ct;";
                    luong.Roles = ";Chủ trì;";
                    luong.Title = u_[0] + " -TH(Xử lý chính)";
                    parenNode = ";" + u_[1] + ";";
                    luong.ParentNode = User.Identity.Name;
                }
                else
                {
                    luong.RoleID = ";ph;";
                    luong.Roles = ";Phối hợp;";
                    luong.Title = u_[0] + " -TH(Phối hợp)";
                    luong.ParentNode = parenNode;
                }
                luongXls.Add(luong);
            }
        }

        return luongXls;
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // DataItem here is the clsVBDi built in NeedDataSource.
            clsVBDi cls = (clsVBDi)item.DataItem;
            ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = cls.FarvoriteImg;

            // The flag shows only when this user is the chairing person; otherwise the image is
            // hidden. Unread rows are drawn in bold.
            if (cls.NguoiChuTri == User.Identity.Name)
            {
                ((System.Web.UI.WebControls.Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }

            if (!cls.IsRead)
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
            VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Toggles this user in the star list. If "u1;u2;" is removed for u1, it becomes
            // ";u1;u2;", then ";u2;" after the replace, then "u2;" once the added ';' is cut.
            // Adding to "u2;" gives "u2;u1;", and a null list starts as "u1;".
            if (vbd.VanBanDanhDau != null && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vbd.VanBanDanhDau != null)
            {
                vbd.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                vbd.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();
            // After a star is removed, the row drops out of the list, because the query requires
            // the star.
            RadGrid1.Rebind();
        }
    }

    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Every selected row is processed, but only documents this user chairs change: their
        // status becomes 3, and a "Kết thúc" entry is added to both the log XML and the opinions
        // XML.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                    VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (vbd.NguoiChuTri == User.Identity.Name)
                    {
                        vbd.TrangThai = 3;

                        clsNhatKy cls = new clsNhatKy();
                        //nhatky
                        List<clsNhatKy> clss = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
                        // The log number counts from one, so with 2 entries the new one is "3".
                        // The opinion number below uses the old count, so with 2 entries it gets
                        // "2".
                        cls.STT = (clss.Count() + 1).ToString();
                        cls.ID = Guid.NewGuid().ToString();
                        cls.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        cls.UserName = User.Identity.Name;
                        cls.Time = DateTime.Now;
                        cls.Title = "Kết thúc";
                        clss.Add(cls);
                        vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(clss);

                        //ykien
                        List<clsYKienXuLy> ykienlist = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
                        clsYKienXuLy clsy = new clsYKienXuLy();
                        clsy.STT = ykienlist.Count().ToString();
                        clsy.Id = Guid.NewGuid().ToString();
                        clsy.User = cls.User;
                        clsy.UserName = User.Identity.Name;
                        clsy.Time = DateTime.Now;
                        clsy.Title = "Kết thúc";
                        ykienlist.Add(clsy);
                        vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienlist);

                        // Each document is saved as soon as it is processed.
                        db.SubmitChanges();
                    }
                }
                catch (Exception) { return; }
            }
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
