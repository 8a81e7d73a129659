using System;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Web.UI;

namespace VOfficeProject.TNNB
{
    /// <summary>
    /// Received messages (menu "Tin nhắn đã nhận"): the drafts list over the "Văn bản nhận" rows addressed
    /// to the user.
    /// </summary>
    public class TinNhanDaNhan : TinNhanNhap
    {
        protected void RadGrid1_NeedDataSourceDaNhan(object sender, GridNeedDataSourceEventArgs e)
        {
            string me = User.Identity.Name;
            RadGrid1.DataSource = List(txtSearchKey.Text, "Văn bản nhận", o => o.NguoiNhan == me);
        }

        /// <summary>Messages of one kind that the filter keeps, newest first, found as the drafts list finds them.</summary>
        internal static object List(string search, string loai, Expression<Func<TinNhanNoiBo, bool>> filter)
        {
            var db = new DataClassesDataContext();
            string searchS = string.IsNullOrEmpty(search) ? null : search;
            return from t in db.TinNhanNoiBos.Where(filter)
                   join d in db.DanhBas on t.NguoiGui equals d.MaDanhBa
                   where t.Loai == loai && (searchS == null || t.Chude.Contains(searchS) || t.NoiDung.Contains(searchS) || d.HoVaTen.Contains(searchS))
                   orderby t.NgayGui descending
                   select new { t.Id, t.Chude, d.HoVaTen, t.NhomNhan, t.NgayGui, t.DanhSachNguoiXem };
        }
    }
}
