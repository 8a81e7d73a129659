using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBNoiBo
{
    /// <summary>
    /// The internal-document worklists. Rows gives every list its grid rows (the lists' NeedDataSource):
    /// the documents of the list's filter that match the search key, newest first, unread ones first when asked.
    /// The pages the menu names and no class provides (VBDaXuLy, VBKhongXuLy, the clerk's VBNoiBo and VBNBDang)
    /// derive from this class and work as their siblings VBChuaXuLy and VBDangXuLy do: the grid, the detail
    /// control of the selected document, search, star and delete.
    /// </summary>
    public abstract class VBNoiBoDanhSach : System.Web.UI.Page
    {
        protected RadGrid RadGrid1;
        protected TextBox txtSearchKey;
        protected CheckBox chkUuTienChuaDoc;
        protected wcVBNoiBoDetail vDetail;
        protected HyperLink hlThemMoi;
        protected LinkButton hlXoa;
        protected DataClassesDataContext db;

        /// <summary>"user;" starts the ";"-terminated login list, or ";user;" is in it.</summary>
        public static bool Trong(string list, string user)
        {
            return list != null && (list.StartsWith(user + ";") || list.Contains(";" + user + ";"));
        }

        public static List<clsVBNoiBo_VBChuaXuLy> Rows(DataClassesDataContext db, Expression<Func<VanBanNoiBo_garlero, bool>> filter, string searchKey, bool unreadFirst, string user)
        {
            string s = string.IsNullOrEmpty(searchKey) ? null : searchKey;
            var rows = (from vbd in db.VanBanNoiBo_nqts.Where(filter)
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id into tls
                        from tl in tls.DefaultIfEmpty()
                        where s == null || vbd.SoVanBanDen.Contains(s) || vbd.SoGhiSo.Contains(s) || vbd.NoiGui.Contains(s) || vbd.NoiGuiKhongDau.Contains(s)
                            || vbd.TrichYeu.Contains(s) || vbd.TrichYeuKhongDau.Contains(s) || vbd.NguoiKy.Contains(s)
                        orderby vbd.Id descending
                        select new clsVBNoiBo_VBChuaXuLy
                        {
                            Id = vbd.Id, TheLoaiId = vbd.TheLoaiId, DanhSachNguoiXem = vbd.DanhSachNguoiXem, VanBanDanhDau = vbd.VanBanDanhDau,
                            SoVanBanDen = vbd.SoVanBanDen, SoGhiSo = vbd.SoGhiSo, NoiGui = vbd.NoiGui, NgayDen = vbd.NgayDen, HanXuLy = vbd.HanXuLy,
                            TrichYeu = vbd.TrichYeu, NguoiChuTri = vbd.NguoiChuTri, NguoiXuLyChinh = vbd.NguoiXuLyChinh, IsDang = vbd.IsDang ?? false,
                            MaTheLoai = tl.MaTheLoai, TenTheLoai = tl.TenTheLoai, HoVaTen = vbd.NguoiKy
                        }).ToList();
            foreach (var r in rows) r.IsRead = Trong(r.DanhSachNguoiXem, user);
            return unreadFirst ? rows.OrderBy(r => r.IsRead).ToList() : rows;
        }

        /// <summary>The documents of the list.</summary>
        protected abstract Expression<Func<VanBanNoiBo_garlero, bool>> Filter(string user);

        /// <summary>The user's state that the detail control shows (wcVBNoiBoDetail.showTrangThai), none when negative.</summary>
        protected virtual int TrangThai { get { return -1; } }

        /// <summary>A clerk's register: Thêm mới and Xóa for "Văn thư" and "CVP" (as VBDaPhe), and Xóa keeps a document forwarded at or
        /// before midnight three days ago (as VBMoiNhap).</summary>
        protected virtual bool SoVanThu { get { return false; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack && SoVanThu)
                hlThemMoi.Visible = hlXoa.Visible = new clsSession().getGroupsByUserName(User.Identity.Name).Any(o => o.Name == "Văn thư" || o.Name == "CVP");
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            RadGrid1.DataSource = Rows(db, Filter(User.Identity.Name), txtSearchKey.Text, chkUuTienChuaDoc.Checked, User.Identity.Name);
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }

        void bindSelected()
        {
            GridDataItem item = RadGrid1.SelectedItems[0];
            vDetail.Idx = Convert.ToInt32(item.GetDataKeyValue("Id"));
            vDetail.bindData();
            vDetail.showTrangThai(TrangThai);
            item.Font.Bold = false;
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "MyClick1") bindSelected();
            if (e.CommandName == "Farvorite")
            {
                int Id = Convert.ToInt32(((GridDataItem)e.Item).GetDataKeyValue("Id"));
                VanBanNoiBo_garlero vb = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                string me = User.Identity.Name + ";";
                vb.VanBanDanhDau = Trong(vb.VanBanDanhDau, User.Identity.Name) ? (";" + vb.VanBanDanhDau).Replace(";" + me, ";").Substring(1) : vb.VanBanDanhDau + me;
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            GridDataItem item = e.Item as GridDataItem;
            if (item == null) return;
            var row = (clsVBNoiBo_VBChuaXuLy)item.DataItem;
            item.Font.Bold = !row.IsRead;
            ((Label)item["MaTheLoai"].FindControl("Labelx")).Text = "<img src=\"/Images/type_" + (row.MaTheLoai == "A" || row.MaTheLoai == "B" ? row.MaTheLoai.ToLower() : "c") + ".gif\" />";
            ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = (row.VanBanDanhDau ?? "").Contains(User.Identity.Name + ";") ? "/images/star-lit4.png" : "/images/star4.png";
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                long Id = Convert.ToInt64(item.GetDataKeyValue("Id"));
                VanBanNoiBo_garlero vb = db.VanBanNoiBo_nqts.First(o => o.Id == Id);
                if (SoVanThu && vb.NgayChuyen.HasValue && vb.NgayChuyen.Value <= DateTime.Now.Date.AddDays(-3))
                    continue;
                db.VanBanNoiBonqtfiles.DeleteAllOnSubmit(db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Id));
                db.VanBanNoiBo_nqts.DeleteOnSubmit(vb);
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            RadGrid1.Rebind();
        }
    }

    /// <summary>VB đã xử lý: the documents the user has handled.</summary>
    public class VBDaXuLy : VBNoiBoDanhSach
    {
        protected override Expression<Func<VanBanNoiBo_garlero, bool>> Filter(string u)
        {
            return vbd => vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + u + ";"));
        }
        protected override int TrangThai { get { return 2; } }
    }

    /// <summary>VB không xử lý: the documents the user is only informed of ("Để biết") or declined.</summary>
    public class VBKhongXuLy : VBNoiBoDanhSach
    {
        protected override Expression<Func<VanBanNoiBo_garlero, bool>> Filter(string u)
        {
            return vbd => vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiKhongXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + u + ";"));
        }
        protected override int TrangThai { get { return 3; } }
    }

    /// <summary>VB Nội bộ: the clerk's register of all internal documents but the Party's.</summary>
    public class VBNoiBo : VBNoiBoDanhSach
    {
        protected override Expression<Func<VanBanNoiBo_garlero, bool>> Filter(string u)
        {
            return vbd => vbd.IsDang != true;
        }
        protected override bool SoVanThu { get { return true; } }
    }

    /// <summary>VB đi Đảng ủy: the clerk's register of the Party's internal documents.</summary>
    public class VBNBDang : VBNoiBoDanhSach
    {
        protected override Expression<Func<VanBanNoiBo_garlero, bool>> Filter(string u)
        {
            return vbd => vbd.IsDang == true;
        }
        protected override bool SoVanThu { get { return true; } }
    }
}
