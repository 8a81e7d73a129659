using System;
using System.Linq;
using Telerik.Web.UI;

namespace VOfficeProject.QuanLyNghiepVu
{
    /// <summary>
    /// The car-booking list that the menu row "Lịch đặt phương tiện" names:
    /// the bookings, latest first, with their requester and status (as the mobile list shows them),
    /// and the booking dialog LichXeCongTac/Detail.aspx to request, view, edit and approve one.
    /// </summary>
    public partial class LichXeCongTac : System.Web.UI.Page
    {
        static readonly string[] trangThai = { "Chưa thực hiện", "Đang thực hiện", "Đặt xe thành công", "Đặt xe không thành công" };

        // Sửa and Duyệt for "Tổng hợp" and "Văn thư" only, as the room list shows them.
        protected bool coQuyen;

        protected void Page_Load(object sender, EventArgs e)
        {
            coQuyen = new clsSession().getGroupsByUserName(Page.User.Identity.Name).Any(o => o.Name == "Tổng hợp" || o.Name == "Văn thư");
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            RadGrid1.DataSource = (from o in db.DatXes
                                   join d in db.DanhBas on o.NguoiDatXe equals d.MaDanhBa
                                   orderby o.TuNgay descending
                                   select new { o.Id, o.Ten, o.TuNgay, o.DenNgay, o.DiemDon, o.DiemDen, d.HoVaTen, o.TrangThai }).ToList()
                .Select(o => new { o.Id, o.Ten, o.TuNgay, o.DenNgay, o.DiemDon, o.DiemDen, o.HoVaTen, TrangThai = trangThai[Convert.ToInt32(o.TrangThai)] });
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            RadGrid1.Rebind();
        }
    }
}
