/*
 * Lists the people who have an entry in tblSessions in RadGrid1. RadGrid1_NeedDataSource joins
 * each session to its DanhBa row by user name. It turns the ChucVu and PhongBan strings into
 * comma-separated text and numbers the rows from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace VOfficeProject
{
    public partial class WindowsOnlineList : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load, which runs before the grid asks for data.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            this.db = new DataClassesDataContext();
           
        }

        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            List<clsISinhNhat> lt = new List<clsISinhNhat>();
            var now = DateTime.Now.Date;

            var firstDayOfMonth = new DateTime(now.Year, now.Month, 1).AddMonths(1);
            var lastDayOfMonth = firstDayOfMonth.AddDays(1);

            // Yields one row per session, so a user with several sessions appears several times.
            var data = from sess in db.tblSessions
                       join d in db.DanhBas
                                   on sess.UserName equals d.MaDanhBa
                       select new
                       {
                           d.HoVaTen,
                           d.ChucVu,
                           d.PhongBan
                       };
            var phongban = db.DM_ChucVus;
            int stt = 0;
            foreach (var s in data)
            {
                var cv = "";
                // ChucVu holds entries like 3#a;5#b; where the number before # is looked up in
                // DM_ChucVus, giving the two names joined by a comma; text without a semicolon
                // yields an empty position.
                if (s.ChucVu != null && s.ChucVu.Length > 0 && s.ChucVu.Contains(";"))
                {
                    var mChuVu = s.ChucVu.Split(';');
                    foreach (var ss in mChuVu)
                    {
                        if (ss != null && ss != "")
                        {
                            cv += (phongban.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(ss.Split('#')[0]))).TenChucVu + ",");
                        }
                    }
                    // Removes the trailing comma left by the loop.
                    if (cv.Length > 1)
                    {
                        cv = cv.Substring(0, (cv.Length - 1));
                    }
                }
                var phong = "";
                // Each PhongBan entry keeps the text after #, e.g. 2#Sales;4#IT; becomes Sales,IT;
                // text without a semicolon stays empty.
                if (s.PhongBan != null && s.PhongBan.Length > 0 && s.PhongBan.Contains(";"))
                {
                    foreach (var ss in s.PhongBan.Split(';'))
                    {
                        if (ss != null && ss != "")
                        {
                            var _split_ss = ss.Split('#');
                            phong += (_split_ss[1] + ",");
                        }
                    }
                    if (phong.Length > 1)
                    {
                        phong = phong.Substring(0, (phong.Length - 1));
                    }
                }

                var d = new clsISinhNhat();
                // STT counts up from 1 in query order.
                d.STT = ++stt;
                d.HoVaTen = s.HoVaTen;
                d.ChucVu = cv;
                d.Phong = phong;
                lt.Add(d);
            }
            this.RadGrid1.DataSource = lt;
        }
    }
}
