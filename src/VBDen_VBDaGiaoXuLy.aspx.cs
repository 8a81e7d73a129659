using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBDaGiaoXuLy : System.Web.UI.Page
{
    DataClassesDataContext db;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
   
    }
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
    void bindSelected()
    {
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        vDetail.Idx = Id;
        vDetail.bindData();
        vDetail.showTrangThai(1);

        int idx = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.MasterTableView.Items[idx].Font.Bold = false;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }       
        var qr = from vbd in db.VanBanDen_nqts
                 join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                 where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || (vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";")))
                      && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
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
                     vbd.IsDang ,
                     tl.MaTheLoai,
                     tl.TenTheLoai
                 };
        if (chkUuTienChuaDoc.Checked)
        {          
            List<clsVBDen_VBChuaXuLy> lst = new List<clsVBDen_VBChuaXuLy>();
            foreach (var tam in qr)
            {
                clsVBDen_VBChuaXuLy o = new clsVBDen_VBChuaXuLy();
                o.Id = tam.Id;
                o.TheLoaiId = tam.TheLoaiId;
                o.DanhSachNguoiXem = tam.DanhSachNguoiXem;
                o.VanBanDanhDau = tam.VanBanDanhDau;
                o.SoVanBanDen = tam.SoVanBanDen;
                o.SoGhiSo = tam.SoGhiSo;
                o.NoiGui = tam.NoiGui;
                o.NgayDen = tam.NgayDen;
                o.HanXuLy = tam.HanXuLy;
                o.TrichYeu = tam.TrichYeu;
                o.NguoiChuTri = tam.NguoiChuTri;
                o.NguoiXuLyChinh = tam.NguoiXuLyChinh;
                o.MaTheLoai = tam.MaTheLoai;
                o.TenTheLoai = tam.TenTheLoai;
                o.IsRead = false;
                o.IsDang = tam.IsDang == true;
                if (tam.DanhSachNguoiXem != null && tam.DanhSachNguoiXem.Length > 0)
                {
                    o.IsRead = (tam.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || (tam.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";")));
                }
                lst.Add(o);
            }
           
            RadGrid1.DataSource = lst.OrderBy(o => o.IsRead) ;
            return;
            
        }       
        RadGrid1.DataSource = qr;
    }
    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {

        RadGrid1.Rebind();
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }

        if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();

            RadGrid1.MasterTableView.GroupByExpressions.Clear();

            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;

            RadGrid1.Rebind();
        }
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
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

            if (dataItem["NguoiChuTri"].Text == User.Identity.Name)
            {
                (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
            }
            else if (dataItem["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") ||( dataItem["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";")))
            {
                (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";
            }
            else
            {
                dataItem["ct"].Controls[0].Visible = false;
            }

            if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
            {
                dataItem.Font.Bold = !((";" + dataItem["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";"));
            }
            else
                dataItem.Font.Bold = true;

            if (dataItem["VanBanDanhDau"].Text.Length > 0 && (";" + dataItem["VanBanDanhDau"].Text).Contains(";" + User.Identity.Name + ";"))
            {
                (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
            }
            else
                (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
        }
    }
    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            GridDataItem editedItem = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(((GridDataItem)editedItem).GetDataKeyValue("Id"));
            VanBanDen_garlero v = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

            if (v.VanBanDanhDau != null && ((";" + v.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")))
            {
                v.VanBanDanhDau = (";" + v.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (v.VanBanDanhDau != null)
            {
                v.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                v.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
        {
            if (dataItem.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(((GridDataItem)dataItem).GetDataKeyValue("Id"));
                    VanBanDen_garlero v = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    if (v.NguoiChuTri == User.Identity.Name)
                    {
                        v.TrangThai = 3;
                        clsNhatKy nk = new clsNhatKy();
                        
                        List<clsNhatKy> lnk = XuLy.Convert_NhatKy_toList(v.vbdLog);
                        nk.STT = (lnk.Count()+1).ToString();
                        nk.ID = Guid.NewGuid().ToString();
                        nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nk.UserName = User.Identity.Name;
                        nk.Time = DateTime.Now;
                        nk.Title = "Kết thúc";
                        lnk.Add(nk);
                        v.vbdLog = XuLy.Convert_NhatKy_ToXML(lnk);
                        List<clsYKienXuLy> lkxl = XuLy.Convert_YKienXuLy_toList(v.YKienXuLy);
                        clsYKienXuLy x = new clsYKienXuLy();
                        x.STT = lkxl.Count().ToString();
                        x.Id = Guid.NewGuid().ToString();
                        x.User = nk.User;
                        x.UserName = User.Identity.Name;
                        x.Time = DateTime.Now;
                        x.Title = "Kết thúc";
                        lkxl.Add(x);
                        v.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lkxl);
                        db.SubmitChanges();
                    }
                }
                catch (Exception ex) { Response.Redirect("/Default.aspx?" + ex.Message); }
            }
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
