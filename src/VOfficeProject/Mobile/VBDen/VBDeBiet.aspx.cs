/*
 * Lists incoming-document rows for the signed-in user on a mobile page, and sets which action
 * buttons the user sees based on their group membership. A row is listed when its status is 2, its
 * display flag is 1, and the user's name appears in its semicolon-separated DanhSachNguoiKhongXuLy
 * list. On the first request Page_Load binds the newest 20 rows on the server and maps group names
 * to role tokens. Those tokens choose the button markup in mnuString and decide whether controls
 * with ID "footer" are hidden. GetPosts runs the same filter as a paged script method, and
 * btnSearch reruns the server-side binding with the search box text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Web.Security;
using Telerik.Web.UI;


using System.Data.Linq.SqlClient;
using System.Data.Linq;


namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDeBiet : System.Web.UI.Page
    {
        /// <summary>
        /// Created at the start of every Page_Load, so bindListView only works once Page_Load has
        /// run in the same request.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Public so the page markup can emit it; it stays empty unless the user has the "vanthu"
        /// or "lanhdao" token.
        /// </summary>
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            // Records the current raw URL for one day in an HttpOnly cookie, which is marked
            // Secure only when the request came over HTTPS.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);

            // Stores the same raw URL in session state on every load, including postbacks.
            Session["PreviousPage"] = Request.RawUrl;

            // Role lookup and the initial binding happen only on the first GET; a search postback
            // rebinds through btnSearch_Click instead.
            if (!IsPostBack)
            {
                hhUsername.Value = User.Identity.Name.ToLower();
                bindListView();
                clsSession session = new clsSession();
                List<Group> lstGr = session.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstGroups = new List<string>();
                // Each group name adds its tokens, and one group can add two. "Văn thư đến" adds
                // both "vanthuden" and "vanthu", so that group also gets the full button set.
                // Group names not listed in the switch add nothing.
                foreach (Group item in lstGr)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstGroups.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstGroups.Add("donvi");
                            break;
                        case "Văn thư đến":
                            lstGroups.Add("vanthuden");
                            lstGroups.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            lstGroups.Add("vanthudi");
                            break;
                        case "Văn thư":
                            lstGroups.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstGroups.Add("tonghop");
                            break;
                        case "CVP":
                            lstGroups.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstGroups.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstGroups.Add("truongphong");
                            break;

                    }
                }

                // "vanthu" takes precedence over "lanhdao". A user with both tokens gets the add
                // and update buttons, while a "lanhdao"-only user gets just the update button.
                if (lstGroups.Where(o => o == "vanthu").Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-pencil\"></i>&nbsp;Thêm mới</a>" +
                                " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }
                else if (lstGroups.Where(o => o == "lanhdao").Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }

                if (lstGroups.Where(o => o == "donvi").Count() > 0)
                {
                    // ToList collects every match before any visibility change, so the lazy
                    // recursive search finishes before the tree is touched.
                    FindControls(Page.Controls, "footer").ToList().ForEach(p => { p.Visible = false; });
                }
            }
        }



        /// <summary>
        /// Walks the control tree depth-first and lazily yields each HtmlGenericControl whose ID,
        /// not its CSS class, equals the given string.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                var divControl = control as HtmlGenericControl;

                if (divControl != null)
                {
                    var listClasses = divControl.ID;

                    if (listClasses != null && listClasses.Equals(className))
                        yield return divControl;
                }

                if (control.HasControls())
                {
                    foreach (HtmlGenericControl childControl in FindControls(control.Controls, className))
                    {
                        yield return childControl;
                    }
                }
            }
        }

        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod()]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // The username argument is overwritten with the caller's lowercased identity, so a
            // script caller can only get its own rows.
            username = HttpContext.Current.User.Identity.Name.ToLower();
            // An empty search string is turned into null, so the query applies no text filter for
            // it.
            if (searchS != null && searchS.Length < 1)
            {
                searchS = null;
            }
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsListviewRow> posts = new List<clsListviewRow>();

            // A name matches only when a ';' follows it. In "an;binh;", "an" matches through
            // StartsWith("an;") and "binh" matches through Contains(";binh;"). The search clause
            // passes when there is no search text, or when the text equals the document number or
            // appears in any of the listed text columns.
            var data = from vbd in db.VanBanDen_nqts
                       join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                       where vbd.TrangThai == 2 &&
                             vbd.TrangThaiHienThi == 1 &&
                             (vbd.DanhSachNguoiKhongXuLy.StartsWith(username + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + username + ";")) &&
                                (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                       orderby vbd.Id descending
                       select new
                       {
                           vbd.Id,
                           vbd.DanhSachNguoiXem,
                           vbd.SoGhiSo,
                           vbd.NoiGui,
                           vbd.NgayDen,
                           vbd.TrichYeu
                       };

            // Paging is applied after the newest-first ordering. For example, startAt 20 and
            // howMany 10 returns the 21st through 30th newest rows.
            foreach (var item in data.Skip(startAt).Take(howMany))
            {
                string isBold = "normal";
                // A row is bold when the user is not yet in DanhSachNguoiXem. A null viewer list
                // counts as empty, so such a row is bold.
                if ((item.DanhSachNguoiXem ?? "").StartsWith(username + ";") || (item.DanhSachNguoiXem ?? "").Contains(";" + username + ";"))
                { isBold = "normal"; }
                else { isBold = "bold"; }


                // The date is formatted without leading zeros on the day or month.
                posts.Add(new clsListviewRow(item.Id, item.SoGhiSo, item.TrichYeu, item.NgayDen.Value.ToString("d/M/yyyy"), item.DanhSachNguoiXem, isBold));
            }
            return posts;
        }

        protected void lvItems_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            // Only data rows are handled; empty-data and other template items are skipped.
            if (e.Item is ListViewDataItem)
            {
                ListViewDataItem dataItem = (ListViewDataItem)e.Item;
                Label lblTrichYeu = (Label)e.Item.FindControl("lblTrichYeu");
                HiddenField hhDanhSachNguoiXem = (HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                // When the viewer list is empty, the label keeps the font set in its markup.
                // GetPosts treats the same case as bold.
                if (hhDanhSachNguoiXem.Value != null && hhDanhSachNguoiXem.Value.Length > 0)
                {
                    // This uses the identity name as given, not lowercased, and bolds the summary
                    // only when the user is absent from the viewer list.
                    if (hhDanhSachNguoiXem.Value.StartsWith(this.User.Identity.Name + ";") || hhDanhSachNguoiXem.Value.Contains(";" + this.User.Identity.Name + ";"))
                    { lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = false; }
                    else { lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = true; }

                }

            }
        }

        private void bindListView()
        {
            string searchS = null;
            // Blank search text leaves searchS null, so no text filter is applied.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }

            var query = from vbd in db.VanBanDen_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where vbd.TrangThai == 2 &&
                         vbd.TrangThaiHienThi == 1 &&
                         (vbd.DanhSachNguoiKhongXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + this.User.Identity.Name + ";")) &&
                         (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                        orderby vbd.Id descending
                        select new
                        {
                            vbd.Id,
                            vbd.DanhSachNguoiXem,
                            vbd.SoGhiSo,
                            vbd.NoiGui,
                            vbd.NgayDen,
                            vbd.TrichYeu
                        };


            // The server-side binding shows only the first 20 rows of the newest-first result;
            // GetPosts serves any rows beyond that.
            lvItems.DataSource = query.Skip(0).Take(20);
            lvItems.DataBind();
        }

        /// <summary>
        /// Rebinds with the current search box text through the same filter that Page_Load uses.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }
    }
}
