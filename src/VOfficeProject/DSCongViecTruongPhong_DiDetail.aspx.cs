/*
 * Fills a RadGrid with outgoing documents drafted by one department, each paired with its document
 * type name. Page_Load creates the data context, and NeedDataSource then reads "TenPhong" as a
 * department Id. It loads that department and binds a deferred query over VanBanDi_nqts joined to
 * DM_LoaiVanBans.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject
{
    public partial class DSCongViecTruongPhong_DiDetail : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        }
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // Despite its name, this holds a department Id. A missing value converts to 0.
            int TenPhong = Convert.ToInt32(Request.QueryString["TenPhong"]);
            var phong = db.DM_PhongBans.FirstOrDefault(o => o.Id.Equals(TenPhong));

            // If no department has this Id, DataSource stays unset.
            if (phong != null)
                RadGrid1.DataSource =
                    from vbd in db.VanBanDi_nqts
                    join lvb in db.DM_LoaiVanBans
                        on vbd.LoaiVanBanId equals lvb.Id
                    where (vbd.DonViSoanThao != null && vbd.DonViSoanThao.ToString().Equals(phong.TenPhongBan.ToString()))
                    select new
                    {
                        vbd.Id,
                        vbd.TheLoaiId,
                        vbd.DanhSachNguoiXem,
                        vbd.VanBanDanhDau,
                        vbd.SoVanBanDi,
                        vbd.SoGhiSo,
                        vbd.GhiChu,
                        vbd.DonViSoanThao,
                        vbd.NgayVanBan,
                        vbd.NgayChuyen,
                        vbd.HanXuLy,
                        vbd.TrichYeu,
                        vbd.NguoiChuTri,
                        vbd.KyNhan,
                        lvb.TenLoaiVanBan
                    };

        }
    }
}
