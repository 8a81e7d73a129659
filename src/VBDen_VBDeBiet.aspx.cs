/*
 * Lists the incoming documents from VanBanDen_nqts, joined to their category, that have the
 * current user in their DanhSachNguoiKhongXuLy list, optionally filtered by the search box, and
 * shows the selected one in vDetail. Per-user state on each row (viewers, people who starred it,
 * main handlers) is kept as lists of names each ending in ";". Membership is tested with "starts
 * with name;" or "contains ;name;". NeedDataSource feeds the grid, and ItemDataBound turns those
 * lists into bold rows, flags and stars. ItemCommand toggles the star, and hlKetThuc_Click closes
 * selected documents that the user leads, appending log and comment entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using VOfficeProject.Old_App_Code;
using System.Linq.Expressions;

public partial class VBDen_VBDeBiet : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request; the later handlers run after Page_Load, so reads
    /// and writes all go through this instance.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // The group check runs only on the first request.
        if (!IsPostBack)
        {
            clsSession XuLyQuyen = new clsSession();
            List<Group> GroupNames = XuLyQuyen.getGroupsByUserName(Page.User.Identity.Name);
            List<string> grName = new List<string>();
            foreach (var item in GroupNames)
            {
                // "Phó trưởng phòng" falls through to the "LDP" case, so both give "truongphong";
                // group names not listed add nothing.
                switch (item.Name)
                {
                    case "Chuyên viên": grName.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": grName.Add("donvi"); break;
                    case "Văn thư": grName.Add("vanthu"); break;
                    case "Tổng hợp": grName.Add("tonghop"); break;
                    case "CVP": grName.Add("chanhvanphong"); break;
                    case "Lãnh đạo": grName.Add("lanhdao"); break;
                    case "Phó trưởng phòng":
                    case "LDP": grName.Add("truongphong"); break;
                }
            }
            // Shows the link for members of CVP, LDP or Phó trưởng phòng; otherwise the link keeps
            // the visibility it already has.
            if (grName.Where(o => o.Equals("chanhvanphong") || o.Equals("truongphong")).Count() > 0) { hlChuyenXuLy.Visible = true; }
        }
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            // With no rows nothing is selected, and bindSelected is not called, since it reads
            // SelectedItems[0].
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
    }
    /// <summary>
    /// Requires at least one selected row. The unbolding only lasts for this render: the next bind
    /// sets bold again from DanhSachNguoiXem in ItemDataBound.
    /// </summary>
    private void bindSelected()
    {
        int Id = Convert.ToInt32(RadGrid1.SelectedItems[0].GetDataKeyValue("Id"));
        vDetail.Idx = Id;
        vDetail.bindData();
        vDetail.showTrangThai(3);//Đã đọc
        int ind = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
        RadGrid1.MasterTableView.Items[ind].Font.Bold = false;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Going back to page 0 keeps a smaller result from leaving the grid on a page past its
        // end.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }    
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        // Empty text leaves searchS null, which the query reads as "no text filter".
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0) searchS = txtSearchKey.Text;
        // For user "an", the list "an;bo;" matches through StartsWith and "bo;an;" through
        // Contains(";an;"), but "ban;" matches neither. The query is deferred and runs when the
        // loop below or the grid enumerates it.
        var items = (from vbd in db.VanBanDen_nqts
                     join tl in db.DM_TheLoais
                     on vbd.TheLoaiId equals tl.Id
                     where (vbd.TrangThai == 2) && (vbd.TrangThaiHienThi == 1)
                     && ((vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";")))
                     && ((searchS == null) ||
                            (((vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) ||
                              vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))))
                     orderby vbd.NgayDen descending
                     select new
                     {
                         vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.HanXuLy, vbd.TrichYeu, vbd.NguoiChuTri,vbd.NguoiXuLyChinh, vbd.IsDang,
                         tl.MaTheLoai,
                         tl.TenTheLoai
                     });
        // When checked, the rows are copied into clsVBDen_VBChuaXuLy so that a per-user IsRead can
        // be computed. They are then ordered unread (false) first; OrderBy is stable, so
        // newest-first order holds within each group.
        if (chkUuTienChuaDoc.Checked == true)
        {
            List<clsVBDen_VBChuaXuLy> lstItem = new List<clsVBDen_VBChuaXuLy>();
            foreach (var item in items)
            {
                clsVBDen_VBChuaXuLy cl = new clsVBDen_VBChuaXuLy();
                cl.Id = item.Id;
                cl.TheLoaiId = item.TheLoaiId;
                cl.DanhSachNguoiXem = item.DanhSachNguoiXem;
                cl.VanBanDanhDau = item.VanBanDanhDau;
                cl.SoVanBanDen = item.SoVanBanDen;
                cl.SoGhiSo = item.SoGhiSo;
                cl.NoiGui = item.NoiGui;
                cl.NgayDen = item.NgayDen;
                cl.HanXuLy = item.HanXuLy;
                cl.TrichYeu = item.TrichYeu;
                cl.NguoiChuTri = item.NguoiChuTri;cl.NguoiXuLyChinh = item.NguoiXuLyChinh;
                cl.MaTheLoai = item.MaTheLoai;
                cl.TenTheLoai = item.TenTheLoai;
                cl.IsRead = false;
                // Both null and false give false.
                cl.IsDang = (item.IsDang == true) ? true : false;
                // A null or empty viewer list leaves the row unread.
                if (item.DanhSachNguoiXem != null && item.DanhSachNguoiXem.Length > 0)
                {
                    cl.IsRead = (item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || (item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";")));
                }

                lstItem.Add(cl);
            }
            RadGrid1.DataSource = lstItem.OrderBy(o => o.IsRead);
        }
        else 
            RadGrid1.DataSource = items;
    }
    
    public string mnuString="";
    

    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Any other argument does nothing.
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
            // PageCount is read before Rebind, so it comes from the previous binding.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
            var lbl = dataItem["MaTheLoai"].FindControl("Labelx") as Label;
            // Codes "A" and "B" get their own icons; any other code, empty included, gets type_c.
            switch (lbl.Text)
            {
                case "A": lbl.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />"; break;
                case "B": lbl.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />"; break;
                default: lbl.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />"; break;
            }
            
            
            // Image 2 la ưu tiên
            Image Img_UT = dataItem["ct"].Controls[0] as Image;
            // Being the lead (NguoiChuTri) takes precedence over the flagRed case for main
            // handlers; anyone else gets a hidden icon.
            if (dataItem["NguoiChuTri"].Text == User.Identity.Name) Img_UT.ImageUrl = "/images/flag.png";
            else if (dataItem["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || dataItem["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";")) Img_UT.ImageUrl = "/images/flagRed.png";
            else dataItem["ct"].Controls[0].Visible = false;


            // Adding ";" in front lets one Contains also find the first entry: "an;bo;" becomes
            // ";an;bo;", which contains ";an;". A row is bold when the user is not in the viewer
            // list.
            if (dataItem["DanhSachNguoiXem"].Text.Length > 0) dataItem.Font.Bold = (((";" + dataItem["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";")) ? false : true);
            else dataItem.Font.Bold = true;
            // Uses the same leading-";" test on the list of users who starred the row.
            if (dataItem["VanBanDanhDau"].Text.Length > 0 && (";" + dataItem["VanBanDanhDau"].Text).Contains(";" + User.Identity.Name + ";"))
            {
                ImageButton farvorite = dataItem["Farvorite"].Controls[0] as ImageButton;
                farvorite.ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                ImageButton farvorite = dataItem["Farvorite"].Controls[0] as ImageButton;
                farvorite.ImageUrl = "/images/star4.png";
            }
        }
        
    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var o = db.VanBanDen_nqts.FirstOrDefault(o2 => o2.Id == Id);
            // For user "an", "an;bo;" becomes ";an;bo;", then replacing ";an;" with ";" gives
            // ";bo;", and Substring(1) gives "bo;". Otherwise "an;" is appended, or becomes the
            // whole list when the list is null.
            if (o.VanBanDanhDau != null && (";" + o.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")) o.VanBanDanhDau = (";" + o.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            else if (o.VanBanDanhDau != null) o.VanBanDanhDau += User.Identity.Name + ";";
            else o.VanBanDanhDau = User.Identity.Name + ";";
            // Saved before Rebind so the star is redrawn from the stored list.
            db.SubmitChanges();

            RadGrid1.Rebind();
        }

    }
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Walks only the rows rendered on the current grid page.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    var objVanBanDen = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    // Rows where the user is not NguoiChuTri are skipped without any message.
                    if (objVanBanDen.NguoiChuTri == User.Identity.Name)
                    {
                        objVanBanDen.TrangThai = 3;
                        //Kết thúc liên thông
                        if (objVanBanDen.DocId != null && objVanBanDen.DocId.Length > 10)
                        {
                            var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                            VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(objVanBanDen.DocId, "Đã hoàn thành", user.PhongBan, user.HoVaTen, user.SoDiDong, user.Email, "06", "Đã hoàn thành", user.HoVaTen);
                        }

                        //Lịch sử
                        clsNhatKy nhatKy = new clsNhatKy();
                        List<clsNhatKy> lstTrinhKy = XuLy.Convert_NhatKy_toList(objVanBanDen.vbdLog);
                        // The log entry number is one-based (count + 1), while the comment entry
                        // number at STT is the count taken before adding.
                        nhatKy.STT = (lstTrinhKy.Count() + 1).ToString();
                        nhatKy.ID = System.Guid.NewGuid().ToString();
                        nhatKy.User = db.Users.FirstOrDefault(o => o.Account == Page.User.Identity.Name).Name;
                        nhatKy.UserName = Page.User.Identity.Name;
                        nhatKy.Time = System.DateTime.Now;
                        nhatKy.Title = "Kết thúc";
                        lstTrinhKy.Add(nhatKy);
                        objVanBanDen.vbdLog = XuLy.Convert_NhatKy_ToXML(lstTrinhKy);

                        // Ý kiến xử lý
                        List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(objVanBanDen.YKienXuLy);
                        clsYKienXuLy newItemYK = new clsYKienXuLy();
                        newItemYK.STT = lstYKien.Count().ToString();
                        newItemYK.Id = System.Guid.NewGuid().ToString();
                        newItemYK.User = nhatKy.User;
                        newItemYK.UserName = Page.User.Identity.Name;
                        newItemYK.Time = System.DateTime.Now;
                        newItemYK.Title = "Kết thúc";
                        lstYKien.Add(newItemYK);
                        objVanBanDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
                        // Each closed document is saved on its own. If any step throws, the method
                        // returns at once: later selected rows are left alone and the grid is not
                        // rebound, while rows saved earlier stay saved.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
        // Rebind after the loop so closed documents are reloaded from the database.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
