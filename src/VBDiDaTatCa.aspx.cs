/*
 * Lists the published outgoing documents that the signed-in user has starred, shows the selected
 * one in the wsVBDiDetail pane, and lets the user toggle stars or close documents they lead.
 * Page_Load creates the data context that every later handler uses in the same request.
 * RadGrid1_NeedDataSource builds the row list, RadGrid1_ItemDataBound styles each row, and on
 * first load RadGrid1_PreRender selects the first row and loads its detail. Star toggles and the
 * close button write to the database and then rebind the grid, so the list reflects the change at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Drawing.Imaging;
using VOfficeProject;
public partial class VBTdoi_VBDiDaTatCa : System.Web.UI.Page
{
    public string mnuString = "";
    /// <summary>
    /// Data context shared by all handlers; it is assigned in Page_Load, so a handler that runs
    /// before Page_Load would find it null.
    /// </summary>
    private DataClassesDataContext db;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // A fresh context per request, which every grid event and button handler relies on.
        db = new DataClassesDataContext();
        clsSession session = new clsSession();
        var lstRoles = session.getGroupsByUserName(Page.User.Identity.Name);
        var szRole = new List<string>();
        foreach (Group item in lstRoles)
        {
            switch (item.Name)
            {
                case "Chuyên viên":
                    szRole.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    szRole.Add("donvi");
                    break;
                case "Văn thư":
                    szRole.Add("vanthu");
                    break;
                case "Tổng hợp":
                    szRole.Add("tonghop");
                    break;
                case "LDP":
                case "TB":
                case "Phó trưởng phòng":
                    szRole.Add("truongphong");
                    break;
                case "PCVP":
                case "CVP":
                    szRole.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    szRole.Add("lanhdao");
                    break;
            }
        }
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on the first GET: the first row is selected and its detail is loaded, so the detail
        // pane is never empty when the list has rows.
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
    /// Reads the Id data key of the selected row, gives it to the detail control and binds it, then
    /// rebinds the grid. Rebind recreates the grid items, so the same item index is selected again
    /// afterwards. Callers must ensure at least one row is selected.
    /// </summary>
    private void bindSelected()
    {
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        wsVBDiDetail.Idx = Id;
        wsVBDiDetail.bindData();
        int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[index].Selected = true;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {        
        bindSelected();
    }

    protected void btnSearch_Click(object sender, System.EventArgs e)
    {
        RadGrid1.Rebind();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {        
        // An empty search box leaves searchS null, and the query then skips every text condition.
        String searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        VOfficeProject.User vUser = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
        var vPhongBan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name).PhongBan;
        String IdDonViNguoiDung = "";
        if (vPhongBan != null && vPhongBan.Contains("#"))
        {
            IdDonViNguoiDung = vPhongBan.Split(';')[0].Split('#')[1];
        }
        // Keeps published documents (TrangThaiHienThi 1) whose star list holds the user as a whole
        // entry. The list is stored as "name;name;", e.g. "an;binh;": for user "binh",
        // StartsWith("binh;") fails but Contains(";binh;") matches, while user "in" matches
        // neither. With a search term, a row passes if the term equals the document number or
        // appears in the number-in-register, drafting unit, summary, unaccented summary or signer
        // fields.
        var c = (from vbd in db.VanBanDi_nqts join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id 
                where vbd.TrangThaiHienThi == 1                //đã phát hành                
                && (vbd.VanBanDanhDau.StartsWith(User.Identity.Name + ";") || vbd.VanBanDanhDau.Contains(";" + User.Identity.Name + ";"))
                && ((searchS == null) || (String.Format("{0}", vbd.SoVanBanDi).Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS)) || (vbd.TrichYeu.Contains(searchS)) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS))
                select new {vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDi, vbd.SoGhiSo, vbd.DonViSoanThao,
                    vbd.NgayChuyen, vbd.TrichYeu, vbd.NguoiChuTri, vbd.KyNhan, lvb.TenLoaiVanBan});
        List<clsVBDi> lst = new List<clsVBDi>();
        var listTheLoai = db.DM_TheLoais;
        // Maps each query row to clsVBDi. IsRead is true when the viewer list contains the user
        // name followed by a semicolon, and a null list counts as unread. The same rule sets the
        // favourite flag, which picks the lit or plain star image.
        foreach(var q in c)
        {
            clsVBDi vb = new clsVBDi();
            vb.Id = Convert.ToInt32(q.Id);   
            if (q.DanhSachNguoiXem != null)
            {
                vb.IsRead = q.DanhSachNguoiXem.Contains((User.Identity.Name + ";"));
            }
            else
            {
                vb.IsRead = false;
            }
            if (q.VanBanDanhDau != null)
            {
                vb.IsFarvorite = q.VanBanDanhDau.Contains((User.Identity.Name + ";"));
            }
            else
            {
                vb.IsFarvorite = false;                
            }
            if (vb.IsFarvorite == true)
            {
                vb.FarvoriteImg = "/images/star-lit4.png";
            }
            else
            {
                vb.FarvoriteImg = "/images/star4.png";
            }
            vb.SoVBDi = q.SoVanBanDi;
            vb.SoVanBanGoc = q.SoGhiSo;
            vb.NoiBanHanh = q.DonViSoanThao;
            vb.NgayKhoiThao = q.NgayChuyen;
            vb.TrichYeu = q.TrichYeu;
            vb.NguoiKy = q.KyNhan;
            vb.NguoiChuTri = q.NguoiChuTri;
            vb.LoaiVanBan = q.TenLoaiVanBan;
            lst.Add(vb);
        }
        // Newest first, by NgayChuyen copied into NgayKhoiThao.
        RadGrid1.DataSource = lst.OrderByDescending(o => o.NgayKhoiThao);
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        // The "Rebind" argument clears sorting and grouping before reloading, and
        // "RebindAndNavigate" also moves to the last page. Any other argument does nothing.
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
            // PageCount is read before Rebind, so it is the page count of the grid as it was bound
            // before this request.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }

    }
    private List<clsLuongXuLy> getLuongXLRestore(String name)
    {
        List<clsLuongXuLy> lst = new List<clsLuongXuLy>();		
        clsLuongXuLy luongxuly = new clsLuongXuLy();
        luongxuly.NodeID = ";root;";
        luongxuly.Title = "Luồng xử lý";
        lst.Add(luongxuly);

        // them ng gui
        clsLuongXuLy cls_nggui = new clsLuongXuLy();
        cls_nggui.NodeID = User.Identity.Name;
        cls_nggui.ParentNode = ";root;";
        VOfficeProject.User obj = db.Users.FirstOrDefault(o => o.Account == name);
        cls_nggui.Title = obj.Name + "(Người gửi)";
        lst.Add(cls_nggui);

        //them ng nhan truong phong
        string[] arr = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        string v_nhomTaiKhoan_ChuTri = null;
        foreach (string s in arr)
        {
            if (s != null && s != "")
            {
                String[] arr2 = s.Split(';');
                clsLuongXuLy luongxuly2 = new clsLuongXuLy();
                luongxuly2.NodeID = ";" + arr2[1] + ";";
                if (v_nhomTaiKhoan_ChuTri == null)
                {
                    luongxuly2.RoleID = ";ct;";
                    luongxuly2.Roles = ";Chủ trì;";
                    luongxuly2.Title = (arr2[0] + " -TH(Xử lý chính)");
                    v_nhomTaiKhoan_ChuTri = (";" + arr2[1] + ";");
                    luongxuly2.ParentNode = User.Identity.Name;
                }
                else
                {
                    luongxuly2.RoleID = ";ph;";
                    luongxuly2.Roles = ";Phối hợp;";
                    luongxuly2.Title = arr2[0] + " -TH(Phối hợp)";
                    luongxuly2.ParentNode = v_nhomTaiKhoan_ChuTri;
                }
                lst.Add(luongxuly2);
            }
        }
        return lst;
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = (GridDataItem)e.Item as GridDataItem;
            clsVBDi data = (clsVBDi)((GridDataItem)item).DataItem;
            
            ((System.Web.UI.WebControls.ImageButton)item["Farvorite"].Controls[0]).ImageUrl = data.FarvoriteImg;
            // The flag image shows only on rows where the current user is the lead handler. On
            // other rows the control is hidden.
            if (data.NguoiChuTri == User.Identity.Name)
            {
                ((System.Web.UI.WebControls.Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }

            // Unread documents are shown in bold.
            if (data.IsRead == false)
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
            var Item = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Prefixing ";" lets the first entry match the same ";name;" pattern as the others.
            // Removal example: "an;binh;" for user "binh" becomes ";an;binh;", then ";an;" after
            // the replace, then "an;" after Substring(1).
            if ((Item.VanBanDanhDau != null) && (";" + Item.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removes the user's own entry from the star list.
                Item.VanBanDanhDau = (";" + Item.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else
            {
                // Adding a star appends "name;", which keeps the trailing semicolon that the
                // filter and the removal above depend on.
                if (Item.VanBanDanhDau != null)
                {
                    Item.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    Item.VanBanDanhDau = User.Identity.Name + ";";
                }               
            }
            // Saved before Rebind, so the un-starred document drops out of this starred-only list
            // straight away.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }

    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Closes each selected document for which the current user is the lead handler, and
        // silently skips the others.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));
                    VOfficeProject.VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (vb.NguoiChuTri == User.Identity.Name)
                    {
                        // Status 3 marks the document as finished.
                        vb.TrangThai = 3; //Kết thúc
                        //thêm log
                        clsNhatKy nk = new clsNhatKy();
                        // The log is stored as XML and is rebuilt as a list, given a new entry,
                        // then serialized back. The log entry's STT is count+1, so with 2 entries
                        // it becomes "3". The comment entry below uses the bare count, so with 2
                        // comments its STT is "2".
                        List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                        nk.STT = (lstNhatKy.Count() + 1).ToString();
                        nk.ID = Guid.NewGuid().ToString();
                        nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nk.UserName = User.Identity.Name;
                        nk.Time = DateTime.Now;
                        nk.Title = "Kết thúc";
                        lstNhatKy.Add(nk);
                        vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);
                        //thêm YKienXuLy
                        List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                        clsYKienXuLy yk = new clsYKienXuLy();
                        yk.STT = lstYKienXuLy.Count().ToString();
                        yk.Id = Guid.NewGuid().ToString();
                        yk.User = nk.User;
                        yk.UserName = User.Identity.Name;
                        yk.Time = DateTime.Now;
                        yk.Title = "Kết thúc";
                        lstYKienXuLy.Add(yk);
                        vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
                        // Each closed document is saved on its own, so documents closed before a
                        // failure stay saved.
                        db.SubmitChanges();
                    }
                    
                }
                catch (Exception ex)
                {
                    // Any exception ends the handler at once, so later selected rows are not
                    // processed and the grid is not rebound.
                    return;
                }
            }
        }
        db.SubmitChanges();
        // Reloads the grid so the status changes show.
        RadGrid1.Rebind();
    }
}
