/*
 * Serves mobile document lists picked by the request path. Rows reads the module folder and page
 * name from it and builds a filtered LINQ to SQL query over incoming, internal or outgoing
 * documents. Page then fetches one slice by descending Id and shapes each row in memory. Page_Load
 * and the search button bind rows 0 to 19, and GetPosts returns later slices for the client
 * script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using VOfficeProject.Mobile.VBDen;

namespace VOfficeProject.Mobile
{
    /// <summary>
    /// The mobile worklists that the menus (clsMobileMenu) and the pages' back links name and that no class of
    /// their own provides: each shows what its desktop counterpart lists, chosen by the page's URL (module folder
    /// and page name). Like the sibling lists (VBDen/DangXuLy ...) it binds the first 20 rows, newest first, and
    /// GetPosts gives the client script the rows that follow.
    /// </summary>
    public partial class MobileList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, postbacks included, so the latest list URL is kept for a
            // day in an HttpOnly cookie and in the session.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            Session["PreviousPage"] = Request.RawUrl;
            if (!IsPostBack)
            {
                hhUsername.Value = User.Identity.Name.ToLower();
                bindListView();
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }

        private void bindListView()
        {
            lvItems.DataSource = Rows(Request.FilePath, User.Identity.Name, txtSearchKey.Text, 0, 20);
            lvItems.DataBind();
        }

        [WebMethod, ScriptMethod]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // The signed-in user's list, whatever user name the client sends.
            HttpContext context = HttpContext.Current;
            // For a page-method call FilePath still ends at the .aspx file, without the /GetPosts
            // path info, so the same module and page are chosen as for the page itself.
            return Rows(context.Request.FilePath, context.User.Identity.Name, searchS, startAt, howMany);
        }

        static List<clsListviewRow> Rows(string page, string user, string search, int startAt, int howMany)
        {
            // An empty search becomes null, so the s == null test in each query drops the text
            // filter entirely.
            string s = string.IsNullOrEmpty(search) ? null : search;
            // Example: "/Mobile/VBDen/VBChuaXuLy.aspx" splits into "", "Mobile", "VBDen" and
            // "VBChuaXuLy.aspx", giving module VBDen and name VBChuaXuLy. The path therefore needs
            // at least three segments.
            string module = page.Split('/')[2], name = Path.GetFileNameWithoutExtension(page);
            DataClassesDataContext db = new DataClassesDataContext();
            if (module == "VBDen")
            {
                var q = db.VanBanDen_nqts.Where(v => v.TrangThaiHienThi == 1 && (s == null || v.SoGhiSo.Contains(s) || v.TrichYeu.Contains(s) || v.NoiGui.Contains(s)));
                // A page name not listed keeps only the display-state and search filters, so it
                // shows every matching document.
                switch (name)
                {
                    case "VBChuaXuLy": q = q.Where(v => v.TrangThai == 2 || v.TrangThai == 7).Where(In<VanBanDen_garlero>(user, "DanhSachNguoiChuaXuLy")); break;
                    case "VBDaXuLy": q = q.Where(v => v.TrangThai == 2).Where(In<VanBanDen_garlero>(user, "DanhSachNguoiDaXuLy")); break;
                    case "VBDaKetThuc": q = q.Where(v => v.TrangThai == 3).Where(In<VanBanDen_garlero>(user, Lists)); break;
                }
                // Row is a .NET method, so it runs only after Page has fetched the slice from SQL.
                return Page(q.OrderByDescending(v => v.Id), startAt, howMany, v => Row(v.Id, v.SoGhiSo, v.TrichYeu, v.NgayDen, v.DanhSachNguoiXem, user));
            }
            if (module == "VBNoiBo")
            {
                var q = db.VanBanNoiBo_nqts.Where(v => v.TrangThaiHienThi == 1 && (s == null || v.SoGhiSo.Contains(s) || v.TrichYeu.Contains(s) || v.NoiGui.Contains(s)));
                switch (name)
                {
                    case "VBDaXuLy": q = q.Where(v => v.TrangThai == 2).Where(In<VanBanNoiBo_garlero>(user, "DanhSachNguoiDaXuLy")); break;
                    case "VBKhongXuLy": q = q.Where(v => v.TrangThai == 2).Where(In<VanBanNoiBo_garlero>(user, "DanhSachNguoiKhongXuLy")); break;
                    case "VBDaKetThuc": q = q.Where(v => v.TrangThai == 3).Where(In<VanBanNoiBo_garlero>(user, Lists)); break;
                }
                return Page(q.OrderByDescending(v => v.Id), startAt, howMany, v => Row(v.Id, v.SoGhiSo, v.TrichYeu, v.NgayDen, v.DanhSachNguoiXem, user));
            }
            // Outgoing documents. Clerks, the general office and its heads see every document awaiting or
            // past signature; others those they sign.
            bool office = new clsSession().getGroupsByUserName(user).Any(g => g.Name == "Văn thư" || g.Name == "Tổng hợp" || g.Name == "CVP" || g.Name == "PCVP");
            var d = db.VanBanDi_nqts.Where(v => s == null || v.SoGhiSo.Contains(s) || v.TrichYeu.Contains(s) || v.DonViSoanThao.Contains(s));
            switch (name)
            {
                // Office is captured as a constant, so for office users the NguoiKy test falls
                // away. These three cases, unlike the default, apply no TrangThaiHienThi filter.
                case "VBChoKy": d = d.Where(v => v.TrangThai == 5 && (office || v.NguoiKy == user)); break;
                case "VBDaKy": d = d.Where(v => v.TrangThai == 3 && (office || v.NguoiKy == user)); break;
                case "TrinhLDPhong": d = d.Where(v => (v.TrangThai == 2 || v.TrangThai == 99) && (v.NguoiChuTri == user || v.NguoiTao == user
                    || v.DanhSachNguoiChuaXuLy.StartsWith(user + ";") || v.DanhSachNguoiChuaXuLy.Contains(";" + user + ";"))); break;
                default: d = d.Where(v => v.TrangThaiHienThi == 1); break;
            }
            return Page(d.OrderByDescending(v => v.Id), startAt, howMany, v => Row(v.Id, v.SoGhiSo, v.TrichYeu, v.NgayVanBan, v.DanhSachNguoiXem, user));
        }

        static readonly string[] Lists = { "DanhSachNguoiChuaXuLy", "DanhSachNguoiDangXuLy", "DanhSachNguoiDaXuLy", "DanhSachNguoiKhongXuLy" };

        /// <summary>v => the user is an entry of one of the ';'-terminated user lists named.</summary>
        static Expression<Func<T, bool>> In<T>(string user, params string[] lists)
        {
            // The column is chosen by name at run time, so the lambda is built from expression
            // nodes. An unknown name throws in Expression.Property, and passing no names leaves
            // body null, which Expression.Lambda rejects.
            ParameterExpression v = Expression.Parameter(typeof(T), "v");
            Expression body = null;
            foreach (string list in lists)
            {
                MemberExpression column = Expression.Property(v, list);
                // Example: for the list "an;binh;", user "binh" matches through ";binh;", but user
                // "bin" matches neither test, so a prefix of another name is never taken for it.
                Expression one = Expression.OrElse(Expression.Call(column, "StartsWith", null, Expression.Constant(user + ";")),
                    Expression.Call(column, "Contains", null, Expression.Constant(";" + user + ";")));
                body = body == null ? one : Expression.OrElse(body, one);
            }
            return Expression.Lambda<Func<T, bool>>(body, v);
        }

        static List<clsListviewRow> Page<T>(IQueryable<T> query, int startAt, int howMany, Func<T, clsListviewRow> row)
        {
            // Skip and Take run in SQL before AsEnumerable. With startAt 20 and howMany 10, rows
            // 21 to 30 of the ordering are fetched, and only then is row applied.
            return query.Skip(startAt).Take(howMany).AsEnumerable().Select(row).ToList();
        }

        // Bold while the user has not opened the document yet.
        static clsListviewRow Row(long id, string soGhiSo, string trichYeu, DateTime? ngay, string danhSachNguoiXem, string user)
        {
            // This test runs in .NET, so unlike the SQL filters it is case-sensitive, and a null
            // list counts as unread.
            bool read = danhSachNguoiXem != null && (danhSachNguoiXem.StartsWith(user + ";") || danhSachNguoiXem.Contains(";" + user + ";"));
            // The '/' in d/M/yyyy becomes the current culture's date separator, and a missing date
            // shows as an empty string.
            return new clsListviewRow(id, soGhiSo, trichYeu, ngay == null ? "" : ngay.Value.ToString("d/M/yyyy"), danhSachNguoiXem, read ? "normal" : "bold");
        }
    }
}
