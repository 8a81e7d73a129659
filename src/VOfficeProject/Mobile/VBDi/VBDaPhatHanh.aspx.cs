/*
 * Lists outgoing documents that involve the signed-in user. It does this once when the page is
 * first rendered and again through a static AJAX method that returns any slice of the same list.
 * Page_Load stores the current URL in a cookie and in the session, fills a hidden field with the
 * lowercased user name and binds up to 20 matching rows into lvItems. It also hides controls with
 * ID "footer" when one of the user's groups maps to "donvi". bindListView and GetPosts run the
 * same join and filter, newest Id first; bindListView reads its search text from txtSearchKey,
 * while GetPosts takes it as a parameter and pages with startAt and howMany.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI;
using Telerik.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Services;

namespace VOfficeProject.Mobile.VBDi
{
    public class VBDaPhatHanh : System.Web.UI.Page
    {
        /// <summary>
        /// Data context for the instance handlers, created anew in every Page_Load; the static
        /// GetPosts cannot reach it and builds its own.
        /// </summary>
        private DataClassesDataContext db;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadScriptBlock RadScriptBlock1;
        /// <summary>
        /// Receives the signed-in user name, lowercased, and is written only on the first,
        /// non-postback request.
        /// </summary>
        protected HiddenField hhUsername;
        /// <summary>
        /// Bound by bindListView to at most 20 rows, each an anonymous object with Id,
        /// DanhSachNguoiXem, SoGhiSo, DonViSoanThao, NgayVanBan and TrichYeu.
        /// </summary>
        protected ListView lvItems;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Must run before bindListView, which reads db; it is also created on postbacks, so
            // btnSearch_Click can query.
            db = new DataClassesDataContext();
            //Lưu lại đường dẫn đến form xử lý 
            Response.Cookies["pagex"].Value = Request.RawUrl;
            // The cookie is hidden from client script, marked Secure only when the request came
            // over HTTPS, and expires one day from now by server time.
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            // The same raw URL, path plus query string, is also kept in session under
            // PreviousPage.
            Session["PreviousPage"] = Request.RawUrl;
            // Binding and the group check run only on the first request; on postbacks only
            // btnSearch_Click rebinds the list.
            if (!IsPostBack)
            {
                this.hhUsername.Value = this.User.Identity.Name.ToLower();
                bindListView();

                // Each group name the user belongs to is mapped to one or more codes; names not
                // listed add nothing, and a name seen twice adds its code twice.
                clsSession session = new clsSession();
                var groups = session.getGroupsByUserName(Page.User.Identity.Name);
                var groupCodes = new List<String>();
                foreach (var group in groups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            groupCodes.Add("chuyenvien");
                            break;

                        case "Đơn vị trực thuộc":
                            groupCodes.Add("donvi");
                            break;

                        case "Văn thư đến":
                            groupCodes.Add("vanthuden");
                            break;

                        // "Văn thư đi" yields two codes, so such a user also counts as "vanthu".
                        case "Văn thư đi":
                            groupCodes.Add("vanthudi");
                            groupCodes.Add("vanthu");
                            break;

                        case "Văn thư":
                            groupCodes.Add("vanthu");
                            break;

                        case "Tổng hợp":
                            groupCodes.Add("tonghop");
                            break;

                        // Several names collapse into one code: PCVP and CVP both give
                        // "chanhvanphong", and TB, "Phó trưởng phòng" and LDP all give
                        // "truongphong".
                        case "PCVP":
                        case "CVP":
                            groupCodes.Add("chanhvanphong");
                            break;

                        case "Lãnh đạo":
                            groupCodes.Add("lanhdao");
                            break;

                        case "TB":
                        case "Phó trưởng phòng":
                        case "LDP":
                            groupCodes.Add("truongphong");
                            break;
                    }
                }
                // Of all the codes, only "donvi" changes anything here: any group mapping to it
                // hides every HtmlGenericControl with ID "footer" anywhere in the page tree.
                if (groupCodes.Where(o => o == "donvi").Count() > 0)
                {
                    // ToList gathers the lazy sequence first so that List.ForEach can run over it.
                    FindControls(Page.Controls, "footer").ToList().ForEach(p =>
                    {
                        p.Visible = false;
                    });
                }
            }

        }

        /// <summary>
        /// Walks the control tree depth first and lazily yields each HtmlGenericControl whose ID
        /// equals className by an ordinal, case-sensitive comparison; the CSS class is never read.
        /// A matching control is still searched for further matches beneath it.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, String className)
        {
            foreach (Control control in controls)
            {
                var gc = control as HtmlGenericControl;
                if (gc != null)
                {
                    var classes = gc.ID;
                    if (classes != null && classes.Equals(className))
                        yield return gc;
                }

                // Recursion descends into the children of any control, not only
                // HtmlGenericControl, so a footer nested inside a server form or panel is found
                // too.
                if (control.HasControls())
                {
                    foreach (var innerGc in FindControls(control.Controls, className))
                        yield return innerGc;
                }
            }
        }

        /// <summary>
        /// Static method for Ajax Call
        /// </summary>
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod()]
        public static List<clsVBDiListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            DataClassesDataContext db;
            db = new DataClassesDataContext();
            // Whatever the caller passes as username is replaced by the authenticated name,
            // lowercased, so the argument has no effect on the result.
            username = HttpContext.Current.User.Identity.Name.ToLower();
            // An empty search string becomes null, so the search clause below is skipped rather
            // than applied.
            if (searchS != null && searchS.Length < 1)
            {
                searchS = null;
            }

            // Looks up the user's directory entry by MaDanhBa, compared with the lowercased name.
            var phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username).PhongBan;
            if (phongban != null && phongban.Contains("#"))
            {
                var phongban1 = phongban.Split(';')[0];
                var maPhongBan = phongban1.Split('#')[1];
            }
            #region Search
            // Find By Expression<> conditions
            var dataListview = db.VanBanDi_nqts.Join(db.DM_LoaiVanBans,
                                                        vbd => vbd.LoaiVanBanId,
                                                        lvb => lvb.Id,
                                                        (vbd, lvb) => new { vbd, lvb })
                                                        .Where(h => h.vbd.TrangThaiHienThi == 1
                                                            &&
                                                            h.vbd.TrangThai != 5
                                                            &&
                                                            h.vbd.TrangThai != 3
                                                            &&
                                                            h.vbd.TrangThai != 9
                                                            &&
                                                            h.vbd.TrangThai != 8
                                                            &&
                                                            h.vbd.TrangThai != 99
                                                            &&
                                                            (
                                                                h.vbd.NguoiTao.Equals(username) ||
                                                                 h.vbd.DanhSachNguoiChuaXuLy.StartsWith(username + ";") ||
                                                                  h.vbd.DanhSachNguoiChuaXuLy.Contains(";" + username + ";") ||
                                                                 h.vbd.DanhSachNguoiDangXuLy.StartsWith(username + ";") ||
                                                                  h.vbd.DanhSachNguoiDangXuLy.Contains(";" + username + ";") ||
                                                                 h.vbd.DanhSachNguoiDaXuLy.StartsWith(username + ";") ||
                                                                  h.vbd.DanhSachNguoiDaXuLy.Contains(";" + username + ";") ||
                                                                h.vbd.DanhSachNguoiKhongXuLy.StartsWith(username + ";") ||
                                                                  h.vbd.DanhSachNguoiKhongXuLy.Contains(";" + username + ";")
                                                            )
                                                            &&
                                                            (searchS == null ||
                                                                (searchS != null && (
                                                                  h.vbd.SoVanBanDi.ToString().Equals(searchS) ||
                                                                  h.vbd.SoGhiSo.Contains(searchS) ||
                                                                  h.vbd.DonViSoanThao.Contains(searchS)) ||
                                                                  h.vbd.TrichYeu.Contains(searchS) ||
                                                                  h.vbd.TrichYeuKhongDau.Contains(searchS) ||
                                                                  h.vbd.NguoiKy.Contains(searchS))
                                                            )
                                                        )
                                                        .OrderByDescending(h => h.vbd.Id)
                                                        .Select(h => new { h.vbd.Id, h.vbd.DanhSachNguoiXem, h.vbd.SoGhiSo, h.vbd.DonViSoanThao, h.vbd.NgayVanBan,h.vbd.TrichYeu });
            #endregion
            // The query above is an inner join with DM_LoaiVanBans, so documents without a
            // matching type are dropped. It keeps rows with TrangThaiHienThi 1, a TrangThai
            // outside 3, 5, 8, 9 and 99, and the user either as NguoiTao or inside one of four
            // semicolon-separated lists. A list entry matches only when a semicolon follows it:
            // for user "binh", "binh;an;" matches through StartsWith and "an;binh;" through
            // Contains, but "an;binh" does not.
            List<clsVBDiListviewRow> posts = new List<clsVBDiListviewRow>();

            // Rows are ordered by Id descending before paging, so startAt 20 and howMany 10 return
            // the 21st to 30th newest matches; the query executes when this loop starts
            // enumerating.
            foreach (var row in dataListview.Skip(startAt).Take(howMany))
            {
                // NgayVanBan becomes text with day and month without leading zeros and a
                // four-digit year; the slashes follow the current culture's date separator, and a
                // null date gives an empty string. Receiver carries DanhSachNguoiXem.
                posts.Add(new clsVBDiListviewRow()
                {
                    Id = row.Id,
                    SoGhiSo = row.SoGhiSo,
                    TrichYeu = row.TrichYeu,
                    NgayVanBan = row.NgayVanBan == null ?  "" : row.NgayVanBan.Value.ToString("d/M/yyyy"),
                    Receiver = row.DanhSachNguoiXem,
                });
            }
            // The list is serialized for the AJAX caller; a startAt beyond the last match yields
            // an empty list.
            return posts;
        }

        /// <summary>
        /// Row shape returned by GetPosts; its property names are the field names the caller
        /// receives.
        /// </summary>
        public class clsVBDiListviewRow
        {
            public long Id { get; set; }
            public String SoGhiSo { get; set; }
            public String SoSoGhiSo { get; set; }
            /// <summary>
            /// Held as preformatted text rather than DateTime, so the caller receives it ready to
            /// display.
            /// </summary>
            public String NgayVanBan { get; set; }
            public String TrichYeu { get; set; }
            public String Receiver { get; set; }
        }
        /// <summary>
        /// Rebinds on postback using whatever is in txtSearchKey; Page_Load has already created db
        /// by the time this runs.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }
        private void bindListView()
        {
            // searchS stays null for an empty box, which disables the search clause.
            String searchS = null;
            // If Text Search Exist
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // Unlike GetPosts, this uses the identity name without lowercasing it, both in this
            // lookup and in the filter below.
            var phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name).PhongBan;
            // If User Unit exist have user unit
            
            if (phongban != null && phongban.Contains("#"))
            {
                var phongban1 = phongban.Split(';')[0];
                var maPhongBan = phongban1.Split('#')[1];
            }

            #region Select Showing Action of List View
            // Find By Expression<> conditions
            var dataListview = db.VanBanDi_nqts.Join(db.DM_LoaiVanBans,
                                                        vbd => vbd.LoaiVanBanId,
                                                        lvb => lvb.Id,
                                                        (vbd, lvb) => new { vbd, lvb })
                                                        .Where(h => h.vbd.TrangThaiHienThi == 1
                                                            &&
                                                            (
                                                                h.vbd.NguoiTao.Equals(this.User.Identity.Name) ||
                                                                 h.vbd.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";") ||
                                                                  h.vbd.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";") ||
                                                                 h.vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") ||
                                                                  h.vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";") ||
                                                                 h.vbd.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";") ||
                                                                  h.vbd.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";") ||
                                                                h.vbd.DanhSachNguoiKhongXuLy.StartsWith(this.User.Identity.Name + ";") ||
                                                                  h.vbd.DanhSachNguoiKhongXuLy.Contains(";" + this.User.Identity.Name + ";")
                                                            )
                                                            &&
                                                            h.vbd.TrangThai != 5
                                                            &&
                                                            h.vbd.TrangThai != 3
                                                            &&
                                                            h.vbd.TrangThai != 9
                                                            &&
                                                            h.vbd.TrangThai != 8
                                                            &&
                                                            h.vbd.TrangThai != 99
                                                            &&
                                                            (searchS == null ||
                                                                (searchS != null && (
                                                                  h.vbd.SoVanBanDi.ToString().Equals(searchS) ||
                                                                  h.vbd.SoGhiSo.Contains(searchS) ||
                                                                  h.vbd.DonViSoanThao.Contains(searchS)) ||
                                                                  h.vbd.TrichYeu.Contains(searchS) ||
                                                                  h.vbd.TrichYeuKhongDau.Contains(searchS) ||
                                                                  h.vbd.NguoiKy.Contains(searchS))
                                                            )
                                                        )
                                                        .OrderByDescending(h => h.vbd.Id)
                                                        .Select(h => new { h.vbd.Id, h.vbd.DanhSachNguoiXem, h.vbd.SoGhiSo, h.vbd.DonViSoanThao, h.vbd.NgayVanBan, h.vbd.TrichYeu });
            #endregion

            // The query above applies the same filters as GetPosts, apart from the name's casing.
            // Only the 20 newest rows are bound; Skip(0) leaves the start unchanged, and the query
            // executes at DataBind.
            lvItems.DataSource = dataListview.Skip(0).Take(20);
            lvItems.DataBind();
        }
    }
}
