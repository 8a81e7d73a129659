/*
 * Serves a list of incoming-document records that the signed-in user is currently handling, on
 * both the first render and later AJAX paging. Page_Load saves the current URL in a cookie and in
 * session, then binds the first 20 rows. On the first request it also turns the user's group names
 * into role keys. Those keys decide the action-button HTML in mnuString and whether "footer"
 * elements are hidden. The GetPosts web method repeats the server-side filter with caller-chosen
 * offset and size, and marks rows in bold when the user is absent from the viewer list.
 */
using Telerik.Web.UI;

using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web.Script.Serialization;

namespace VOfficeProject.Mobile.VBDen
{
    public class VBDaGiaoXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on every Page_Load and used by bindListView; GetPosts is static and opens
        /// its own context instead.
        /// </summary>
        DataClassesDataContext db;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadScriptBlock RadScriptBlock1;
        protected HiddenField hhUsername;
        protected ListView lvItems;
        /// <summary>
        /// Stays empty unless the user's groups map to "vanthu" or "lanhdao" on the first,
        /// non-postback request.
        /// </summary>
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Stores the raw URL for one day; the Secure flag follows the current request, so over
            // plain HTTP the cookie is still sent.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            Session["PreviousPage"] = Request.RawUrl;
            if (!this.IsPostBack)
            {
                // Lower-cased because GetPosts compares against lower-cased semicolon lists.
                hhUsername.Value = this.User.Identity.Name.ToLower();
                bindListView();
                //check quyền
                clsSession cd = new clsSession();
                List<Group> groups = cd.getGroupsByUserName(this.Page.User.Identity.Name);
                List<String> ardGroupName = new List<string>();
                foreach (Group u in groups)
                {
                    switch (u.Name)
                    {
                        // Group names with no case here add nothing. A group such as "Văn thư đến"
                        // adds two keys, so it also earns the "vanthu" menu.
                        case "Chuyên viên":
                            ardGroupName.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            ardGroupName.Add("donvi");
                            break;
                        case "Văn thư đến":
                            ardGroupName.Add("vanthuden");
                            ardGroupName.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            ardGroupName.Add("vanthudi");
                            break;
                        case "Văn thư":
                            ardGroupName.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            ardGroupName.Add("tonghop");
                            break;
                        case "CVP":
                            ardGroupName.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            ardGroupName.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                            ardGroupName.Add("truongphong");
                            break;
                        case "LDP":
                            ardGroupName.Add("truongphong");
                            break;
                    }
                }
                // The else-if gives "vanthu" precedence: a user holding both keys gets the
                // two-button menu, not the single update button.
                if (ardGroupName.Where(o => o.Equals("vanthu")).Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-pencil\"></i>&nbsp;Thêm mới</a>"
                              + " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }
                else if (ardGroupName.Where(o => o.Equals("lanhdao")).Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }
                if (ardGroupName.Where(o => o.Equals("donvi")).Count() > 0)
                {
                    // ToList is needed because List<T>.ForEach is not available on the lazy
                    // iterator.
                    FindControls(this.Page.Controls, "footer").ToList().ForEach(p => p.Visible = false);
                }
            }
        }
        /// <summary>
        /// Walks the whole control tree depth first and yields each HtmlGenericControl whose ID,
        /// not CSS class, equals the given string. Matches nested inside other matches are also
        /// returned.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                if (control is HtmlGenericControl ctl)
                {
                    string sz = ctl.ID;
                    if (sz != null && sz.Equals(className))
                    {
                        yield return ctl;
                    }
                }
                if (control.HasControls())
                {
                    foreach (HtmlGenericControl child in FindControls(control.Controls, className))
                    {
                        yield return child;
                    }
                }
            }
        }

        [WebMethod, System.Web.Script.Services.ScriptMethod]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // An empty search string becomes null, so the search clause below is skipped rather
            // than matching everything by Contains("").
            if (searchS != null && searchS.Length < 1)
            {
                searchS = null;
            }
            // The username argument is replaced by the signed-in name, so the caller's value never
            // reaches the query.
            username = HttpContext.Current.User.Identity.Name.ToLower();
            DataClassesDataContext db = new DataClassesDataContext();
            Table<VanBanDen_garlero> vbds = db.VanBanDen_nqts;
            Table<DM_TheLoai> tls = db.DM_TheLoais;
            List<clsListviewRow> result = new List<clsListviewRow>();
            // Membership is tested as a semicolon-delimited list. With "an;binh;", "an" matches by
            // StartsWith("an;") and "binh" by Contains(";binh;"). A name only matches when a
            // semicolon follows it. Skip and Take page the Id-descending results: startAt 20 with
            // howMany 10 returns the 21st to 30th rows.
            var q = (from vbd in vbds
                     join tl in tls on vbd.TheLoaiId equals tl.Id
                     where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDangXuLy.StartsWith(username + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + username + ";"))
                     && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                        || vbd.NoiGuiKhongDau.Contains(searchS)
                                        || vbd.TrichYeu.Contains(searchS)
                                        || vbd.TrichYeuKhongDau.Contains(searchS)
                                        || vbd.NguoiKy.Contains(searchS))
                         )
                     orderby vbd.Id descending
                     select new { Id = vbd.Id, HandlingUsers = vbd.DanhSachNguoiXem, DocNum = vbd.SoGhiSo, FromInstitution = vbd.NoiGui, DateArrived = vbd.NgayDen, Title = vbd.TrichYeu }
                    ).Skip(startAt).Take(howMany);
            foreach (var item in q)
            {
                string FontWeight = "normal";
                // Bold means the user is not yet in the viewer list (DanhSachNguoiXem), while the
                // filter above used the handling list (DanhSachNguoiDangXuLy).
                if (!item.HandlingUsers.StartsWith(username + ";") && !item.HandlingUsers.Contains(";" + username + ";"))
                {
                    FontWeight = "bold";
                }
                else
                {
                    FontWeight = "normal";
                }
                // The arrival date is formatted without leading zeros, with day before month and a
                // four-digit year.
                result.Add(new clsListviewRow(item.Id, item.DocNum, item.Title, item.DateArrived.Value.ToString("d/M/yyyy"), item.HandlingUsers,FontWeight));
            }

            return result;
        }

        /// <summary>
        /// Applies the same bold rule as GetPosts to server-rendered rows, reading the viewer list
        /// from a hidden field in each item template.
        /// </summary>
        protected void lvItems_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item is ListViewDataItem)
            {
                ListViewDataItem item = (ListViewDataItem)e.Item;
                Label lblTrichYeu = (Label)e.Item.FindControl("lblTrichYeu");
                HiddenField hhDanhSachNguoiXem = (HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                // When the hidden field is empty, the label keeps the template's font weight.
                if (hhDanhSachNguoiXem.Value != null && hhDanhSachNguoiXem.Value.Length > 0)
                {
                    // Here the identity name is used as is, not lower-cased, so matching depends
                    // on the stored list using the same case.
                    lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = !hhDanhSachNguoiXem.Value.StartsWith(this.User.Identity.Name + ";") && !hhDanhSachNguoiXem.Value.Contains(";" + this.User.Identity.Name + ";") ? true : false;
                }
            }
        }

        /// <summary>
        /// Builds the same filter as GetPosts but reads the search text from txtSearchKey and
        /// always takes the first 20 rows. The query runs when DataBind enumerates it.
        /// </summary>
        private void bindListView()
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            var q = (from vbd in db.VanBanDen_nqts
                     join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                     where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";"))
                     && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                        || vbd.NoiGuiKhongDau.Contains(searchS)
                                        || vbd.TrichYeu.Contains(searchS)
                                        || vbd.TrichYeuKhongDau.Contains(searchS)
                                        || vbd.NguoiKy.Contains(searchS))
                         )

                     orderby vbd.Id descending
                     select new { Id = vbd.Id, DanhSachNguoiXem = vbd.DanhSachNguoiXem, SoGhiSo = vbd.SoGhiSo, NoiGui = vbd.NoiGui, NgayDen = vbd.NgayDen, TrichYeu = vbd.TrichYeu }
                    ).Skip(0).Take(20);

            lvItems.DataSource = q;
            lvItems.DataBind();
        }
        /// <summary>
        /// A search postback rebinds from offset 0 using the current text box value.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }
    }
}
