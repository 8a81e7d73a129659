/*
 * Lists, for the signed-in user, the internal documents (VanBanNoiBo_nqts) in state 2 and display
 * state 1 whose DanhSachNguoiChuaXuLy list holds that user, newest first. Page_Load records the
 * current URL, binds the first 20 rows into lvItems, and turns the user's group names into codes
 * that decide which action buttons appear and whether the footer is hidden. GetPosts is a static
 * page method that runs the same query for any slice of rows. The search button rebinds the list
 * with the text box as filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using VOfficeProject.Mobile.VBDen;

namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBChuaXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in each Page_Load; bindListView uses it, so it is only ready after
        /// Page_Load has run.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Action-button HTML; stays empty unless the user maps to "vanthu" or "lanhdao".
        /// </summary>
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Stores this page's URL in an HTTP-only cookie that lasts one day, and is marked
            // secure only when the request came over HTTPS.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            Session["PreviousPage"] = Request.RawUrl;
            // Only on first load; the search postback rebinds through btnSearch_Click.
            if (!IsPostBack)
            {
                this.hhUsername.Value = this.User.Identity.Name.ToLower();
                bindListView();
                clsSession cd = new clsSession();
                List<Group> l = cd.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> g = new List<string>();
                // Maps each known group name to a code; unknown names are skipped, and repeated
                // codes do no harm because only their presence is tested.
                foreach (Group item in l)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            g.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            g.Add("donvi");
                            break;
                        case "Chỉnh sửa luồng xử lý":
                            g.Add("chinhsuaLXL");
                            break;
                        case "Văn thư":
                            g.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            g.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            g.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            g.Add("lanhdao");
                            break;
                        case "TB":
                        case "Phó trưởng phòng":
                        case "LDP":
                            g.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                // "vanthu" wins over "lanhdao": it gets both buttons, while "lanhdao" gets only
                // the second one.
                if (g.Where(o => o == "vanthu").Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-pencil\"></i>&nbsp;Thêm mới</a> <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }
                else if (g.Where(o => o == "lanhdao").Count() > 0)
                {
                    mnuString = " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>";
                }
                // Checked on its own, so a user in either button group can still have the footer
                // hidden.
                if (g.Where(o => o == "donvi").Count() > 0)
                {
                    // ToList collects all matches before any Visible flag is changed.
                    FindControls(this.Page.Controls, "footer").ToList().ForEach(p => p.Visible = false);
                }
            }
        }
        /// <summary>
        /// Matches on the control ID, not a CSS class, and walks the tree depth-first, yielding a
        /// parent before its children; the search is lazy until enumerated.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                var htmlControl = control as HtmlGenericControl;
                if (htmlControl != null)
                {
                    var attribute = htmlControl.ID;
                    if (attribute != null && attribute.Equals(className))
                    {
                        yield return htmlControl;
                    }
                }

                //Recursive search.
                if (control.HasControls())
                {
                    foreach (var innerControl in FindControls(control.Controls, className)) { yield return innerControl; }
                }
            }
        }
        /// <summary>
        /// Callable from client script to fetch later rows.
        /// </summary>
        [System.Web.Services.WebMethod, System.Web.Script.Services.ScriptMethod]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // The username argument is always replaced by the authenticated name in lower case, so
            // the client's value is ignored.
            username = System.Web.HttpContext.Current.User.Identity.Name.ToLower();
            // An empty string counts as no search.
            if (searchS != null && searchS.Length < 1)
                searchS = null;
            DataClassesDataContext db2 = new DataClassesDataContext(); ;
            // Lists are semicolon-delimited: with "an;binh;" the user "an" matches through
            // StartsWith and "binh" matches through ";binh;", while "nh" matches neither.
            var query =
                  from vbd in db2.VanBanNoiBo_nqts
                  join tl in db2.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                  where vbd.TrangThai == 2
                  && vbd.TrangThaiHienThi == 1
                  && (vbd.DanhSachNguoiChuaXuLy.StartsWith(username + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + username + ";"))
                  && (searchS == null
                  || (searchS != null
                  && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS)
                  || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)
                  ))
                  )
                  orderby vbd.Id descending
                  select new { vbd.Id, vbd.DanhSachNguoiXem, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.TrichYeu };
            List<clsListviewRow> l = new List<clsListviewRow>();
            // For example, startAt 20 and howMany 20 return the 21st to 40th rows of the
            // Id-descending order.
            foreach (var r in query.Skip(startAt).Take(howMany))
            {
                string boldClassName = "normal";
                // Bold marks rows whose DanhSachNguoiXem does not hold the user, using the same
                // delimiter rule; a null list counts as empty, so the row is bold.
                boldClassName = !(r.DanhSachNguoiXem ?? "").StartsWith(username + ";") && !(r.DanhSachNguoiXem ?? "").Contains(";" + username + ";") ? "bold" : "normal";
                // Needs NgayDen to be set, and formats it as day/month/year with no leading zeros.
                l.Add(new clsListviewRow(r.Id, r.SoGhiSo, r.TrichYeu, r.NgayDen.Value.ToString("d/M/yyyy"), r.DanhSachNguoiXem, boldClassName));
            }
            return l;
        }
        protected void lvItems_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item is ListViewDataItem)
            {
                ListViewDataItem dataItem = (ListViewDataItem)e.Item;
                Label lblTrichYeu = (Label)e.Item.FindControl("lblTrichYeu");
                HiddenField hhDanhSachNguoiXem = (HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                // An empty list leaves the label's bold setting unchanged.
                if (hhDanhSachNguoiXem.Value != null && hhDanhSachNguoiXem.Value.Length > 0)
                {
                    // Compares with the user name as given, while GetPosts lower-cases it.
                    lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = !hhDanhSachNguoiXem.Value.StartsWith(this.User.Identity.Name + ";") && !hhDanhSachNguoiXem.Value.Contains(";" + this.User.Identity.Name + ";");
                }
            }

        }
        private void bindListView()
        {
            string searchS = null;
            // A blank search box means no filter.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // Same filter as GetPosts, but it takes the user name without lower-casing it.
            var query =
                          from vbd in db.VanBanNoiBo_nqts
                          join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                          where vbd.TrangThai == 2
                          && vbd.TrangThaiHienThi == 1
                          && (vbd.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";"))
                          && (searchS == null
                          || (searchS != null
                          && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS)
                          || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)
                          ))
                          )
                          orderby vbd.Id descending
                          select new { vbd.Id, vbd.DanhSachNguoiXem, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.TrichYeu };
            // Binds only the first 20 rows; GetPosts returns any other range.
            lvItems.DataSource = query.Skip(0).Take(20);
            lvItems.DataBind();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Rebinds from the first row using the current search text.
            bindListView();
        }
    }
}
