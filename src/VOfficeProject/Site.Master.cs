/*
 * Runs on every request of a page that uses this master. It records the user's online session and
 * maps the user's groups to role keys. It then builds the menu HTML for litMenu from the rows
 * clsMenu returns for each key, grouped into titled sections by AddSection. Links for
 * administrators, clerks and department heads are appended after the sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace VOfficeProject
{
    /// <summary>
    /// Master page of the signed-in pages: the menu rows that clsMenu gives the user's roles, and
    /// the online-session bookkeeping that the admin master page also keeps.
    /// </summary>
    public partial class Site : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            clsSession sess = new clsSession();
            string userName = Page.User.Identity.Name;
            // Stale session rows are purged first, then the row for this user and remote address
            // is refreshed or created.
            sess.DeleteLostSess();
            if (sess.IsExitSess(userName, Request.ServerVariables["REMOTE_ADDR"]))
                sess.UpdateSess(userName, Request.ServerVariables["REMOTE_ADDR"]);
            else
                sess.InsertSess(userName, Request.ServerVariables["REMOTE_ADDR"]);

            List<Group> groups = sess.getGroupsByUserName(userName);
            List<string> roles = RoleKeys(groups);
            clsMenu menu = new clsMenu();
            StringBuilder html = new StringBuilder();
            // Each role key contributes its own rows, so a user with two keys gets both sets and
            // AddSection removes the overlap.
            AddSection(html, "Văn bản đến", roles.SelectMany(menu.getVBDenMenu));
            AddSection(html, "Văn bản đi", roles.SelectMany(menu.getVBDiMenu));
            AddSection(html, "Văn bản nội bộ", roles.SelectMany(menu.getVBNoiBoMenu));
            AddSection(html, "Tin nhắn", roles.SelectMany(menu.getTNNBMenu));
            AddSection(html, "Mở rộng", roles.SelectMany(menu.getMoRongMenu));
            if (groups.Any(o => o.Name == "Quản trị"))
                html.Append("<a href=\"/Admin/Users.aspx\">Quản trị hệ thống</a><br/>");
            // The exchange account and the outgoing documents waiting for submission (clerks only), and a
            // department head's drill-down of his department's work.
            if (roles.Contains("vanthu"))
                html.Append("<a href=\"/ChangePasswordVPDTCuc.aspx\">Tài khoản trục liên thông</a><br/><a href=\"/VBDi/VBChoTrinhKy.aspx\">VB đi chờ trình ký</a><br/>");
            // Applies to department heads only. Their DanhBa row's PhongBan must contain '#', and
            // the part before the first '#' is used. For "Phòng A#12" the link gets
            // TenPhong=Phòng+A.
            DanhBa me = roles.Contains("truongphong") ? new DataClassesDataContext().DanhBas.FirstOrDefault(o => o.MaDanhBa == userName) : null;
            if (me != null && me.PhongBan != null && me.PhongBan.Contains("#"))
                html.Append("<a href=\"/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=").Append(HttpUtility.UrlEncode(me.PhongBan.Split('#')[0])).Append("&amp;Type=1\">Công việc của phòng</a><br/>");
            litMenu.Text = html.ToString();
            litUser.Text = HttpUtility.HtmlEncode(userName);
        }

        /// <summary>The role keys (chuyenvien, vanthu, lanhdao ...) that the menus are tagged with, of the user's groups.</summary>
        public static List<string> RoleKeys(IEnumerable<Group> groups)
        {
            List<string> roles = new List<string>();
            foreach (Group group in groups)
            {
                // Unknown group names add nothing, and keys are not deduplicated: a user in both
                // PCVP and CVP gets chanhvanphong twice.
                switch (group.Name)
                {
                    case "Chuyên viên": roles.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": roles.Add("donvi"); break;
                    case "Chỉnh sửa luồng xử lý": roles.Add("chinhsuaLXL"); break;
                    case "Văn thư": roles.Add("vanthu"); break;
                    case "Văn thư đại diện": roles.Add("vanthudaidien"); break;
                    case "Tổng hợp": roles.Add("tonghop"); break;
                    case "PCVP":
                    case "CVP": roles.Add("chanhvanphong"); break;
                    case "Lãnh đạo": roles.Add("lanhdao"); break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP": roles.Add("truongphong"); break;
                }
            }
            return roles;
        }

        /// <summary>
        /// Writes one section from the rows sorted by Id, keeping only the first row of each Menu
        /// and Path pair, so a row repeated by two roles appears once. A section with no rows
        /// writes nothing, not even its title.
        /// </summary>
        static void AddSection(StringBuilder html, string title, IEnumerable<clsMenuRow> rows)
        {
            List<clsMenuRow> list = new List<clsMenuRow>();
            foreach (clsMenuRow row in rows.OrderBy(o => o.Id))
                if (!list.Any(o => o.Menu == row.Menu && o.Path == row.Path))
                    list.Add(row);
            if (list.Count == 0) return;
            html.Append("<h4>").Append(HttpUtility.HtmlEncode(title)).Append("</h4>");
            foreach (clsMenuRow row in list)
            {
                // A row without a Path becomes a bold caption, and any other row becomes a link to
                // its trimmed Path.
                if (string.IsNullOrEmpty(row.Path))
                    html.Append("<b>").Append(HttpUtility.HtmlEncode(row.Menu)).Append("</b><br/>");
                else
                    html.Append("<a href=\"").Append(HttpUtility.HtmlAttributeEncode(row.Path.Trim())).Append("\">").Append(HttpUtility.HtmlEncode(row.Menu)).Append("</a><br/>");
            }
        }
    }
}
