/*
 * Lists the incoming documents the signed-in user is currently handling. Page_Load binds the first
 * 20 rows into lvItems through bindListView. GetPosts returns further pages of the same query as
 * clsListviewRow items to client script, and lvItems_ItemDataBound bolds the rows whose
 * DanhSachNguoiXem list lacks the user. Page_Load also maps the user's group names to role keys,
 * which decide the action buttons in mnuString and whether the footer is hidden. The db field is
 * created at the start of every Page_Load, so bindListView can use it on the first load and on the
 * search postback.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Web.Services;
using System.Web.UI;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDangXuLy : Page
    {
        /// <summary>
        /// Data context for this request. Page_Load sets it, and Page_Load runs before
        /// btnSearch_Click on a postback, so it is already set whenever bindListView runs.
        /// </summary>
        private DataClassesDataContext db;
        /// <summary>
        /// Markup for the action buttons. It stays empty unless the user has the vanthu or lanhdao
        /// key.
        /// </summary>
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The raw URL goes into cookie pagex and into session PreviousPage on every request,
            // postbacks included. The cookie lasts one day, is HttpOnly, and is marked Secure only
            // over HTTPS.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            Session["PreviousPage"] = Request.RawUrl;
            if (!IsPostBack)
            {
                // The lower-cased name is kept in a hidden field on the page. GetPosts replaces
                // whatever username it receives with the signed-in name anyway.
                hhUsername.Value = User.Identity.Name.ToLower();
                bindListView();

                clsSession cd = new clsSession();
                List<Group> l = cd.getGroupsByUserName(Page.User.Identity.Name);
                // Group names become role keys, and names not listed add nothing. One group can
                // add two keys: Văn thư đến adds both vanthuden and vanthu. Duplicate keys are
                // kept, which the counts below tolerate.
                List<string> g = new List<string>();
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

                        case "Văn thư đến":
                            g.Add("vanthuden");
                            g.Add("vanthu");
                            break;

                        case "Văn thư đi":
                            g.Add("vanthudi");
                            break;

                        case "Văn thư":
                            g.Add("vanthu");
                            break;

                        case "Tổng hợp":
                            g.Add("tonghop");
                            break;

                        case "CVP":
                            g.Add("chanhvanphong");
                            break;

                        case "Lãnh đạo":
                            g.Add("lanhdao");
                            break;

                        case "Phó trưởng phòng":
                            g.Add("truongphong");
                            break;

                        case "LDP":
                            g.Add("truongphong");
                            break;
                    }
                }
                // vanthu takes precedence and gets both Thêm mới and Cập nhật. A lanhdao user
                // without vanthu gets only Cập nhật, and anyone else gets no button.
                int _RoleTH = g.Where(o => o == "vanthu").Count();
                if (_RoleTH > 0)
                {
                    mnuString = " <a onclick=\"ShowAddForm();return false\" class=\"btn btn-success btn-sm\"><i class=\"fa fa-pencil\"></i>&nbsp;Thêm mới</a>"
                        + " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>"
                        + "";
                }
                else
                {
                    int _RoleLanhDao = g.Where(o => o == "lanhdao").Count();
                    if (_RoleLanhDao > 0)
                    {
                        mnuString = " <a onclick=\"ShowChuyenXuLy();return false\" class=\"btn btn-info btn-sm\"><i class=\"fa fa-sign-in\"></i>&nbsp;Cập nhật</a>"
                        + "";
                    }
                }
                // For a donvi user, every HtmlGenericControl whose ID is footer is hidden, on the
                // first load only.
                int _RoleDV= g.Where(o => o == "donvi").Count();
                if (_RoleDV > 0)
                {
                    FindControls(Page.Controls, "footer").ToList().ForEach(p =>
                    {
                        p.Visible = false;
                    });
                }
            }
        }

        /// <summary>
        /// Searches the control tree depth-first and lazily yields each HtmlGenericControl whose ID
        /// equals className. Controls without an ID never match.
        /// </summary>
        IEnumerable<System.Web.UI.HtmlControls.HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                var htmlControl = control as System.Web.UI.HtmlControls.HtmlGenericControl;

                if (htmlControl != null)
                {
                    var id = htmlControl.ID;
                    if (id != null && id.Equals(className))
                    {
                        yield return htmlControl;
                    }
                }

                // Children are searched whether or not this control matched, so nested controls
                // with the same ID are all found.
                if (control.HasControls())
                {
                    foreach (var innerControl in FindControls(control.Controls, className))
                    {
                        yield return innerControl;
                    }
                }
            }
        }

        /// <summary>
        /// Page method callable from client script that returns one window of rows. Example:
        /// startAt 20 and howMany 10 skip the 20 matching documents with the highest Id and return
        /// the next 10.
        /// </summary>
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // An empty search string is treated as no search, the same as null.
            if (searchS != null)
            {
                if (searchS.Length < 1)
                {
                    searchS = null;
                }
            }
            // The username argument is never used as passed: it is overwritten with the signed-in
            // user's lower-cased name.
            username = System.Web.HttpContext.Current.User.Identity.Name.ToLower();
            DataClassesDataContext db = new DataClassesDataContext();
            // DanhSachNguoiDangXuLy is matched as names that each end in ';'. With "an;binh;",
            // user an matches by StartsWith("an;") and binh by Contains(";binh;"), while "ban;"
            // matches neither for an. The join keeps only rows that have a DM_TheLoais row. When
            // searchS is set, a match in any one of the listed fields is enough.
            var listVBD_XuLy = from vbd in db.VanBanDen_nqts
                               join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                               where vbd.TrangThai == 2
                                    && vbd.TrangThaiHienThi == 1
                                  && (vbd.DanhSachNguoiDangXuLy.StartsWith(username + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + username + ";"))
                                  && (searchS == null || (searchS != null
                                        && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                        || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)
                                        ))
                               orderby vbd.Id descending
                               select new
                               {
                                   vbd.Id,
                                   vbd.SoGhiSo,
                                   vbd.TrichYeu,
                                   vbd.NgayDen,
                                   vbd.DanhSachNguoiXem,
                                   vbd.NoiGui
                               };
            List<clsListviewRow> list = new List<clsListviewRow>();
            // Skip and Take apply to the ordered query, so the database returns only the requested
            // window.
            foreach (var item in listVBD_XuLy.Skip(startAt).Take(howMany))
            {
                // The row is bold when the user is not in DanhSachNguoiXem, checked with the same
                // delimiter rule. A null list counts as empty, so that row is bold.
                string _style = "normal";
               
                    if ((item.DanhSachNguoiXem ?? "").StartsWith(username + ";") || (item.DanhSachNguoiXem ?? "").Contains(";" + username + ";"))
                    {
                        _style = "normal";
                    }
                    else
                    {
                        _style = "bold";
                    }
                // The date is formatted as day/month/year without leading zeros.
                list.Add(new clsListviewRow(item.Id, item.SoGhiSo, item.TrichYeu, item.NgayDen.Value.ToString("d/M/yyyy"), item.DanhSachNguoiXem, _style));
            }
            return list;
        }
        /// <summary>
        /// Bolds the TrichYeu label of a data row when the hidden DanhSachNguoiXem value is
        /// non-empty and lacks the user's name. The name is compared as given, not lower-cased. An
        /// empty list leaves the label unchanged.
        /// </summary>
        protected void lvItems_ItemDataBound(object sender, System.Web.UI.WebControls.ListViewItemEventArgs e)
        {
            if (e.Item is System.Web.UI.WebControls.ListViewDataItem)
            {
                var dataItem = (System.Web.UI.WebControls.ListViewDataItem)e.Item;
                System.Web.UI.WebControls.Label lbl = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblTrichYeu");
                System.Web.UI.WebControls.HiddenField hh = (System.Web.UI.WebControls.HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                if (hh.Value != null && hh.Value.Length > 0)
                {
                    lbl.Font.Bold = lbl.Font.Bold = (!hh.Value.StartsWith(User.Identity.Name + ";") && !hh.Value.Contains(";" + User.Identity.Name + ";")) == true;
                }
            }
        }
        /// <summary>
        /// Binds the first 20 rows, highest Id first, with the same filters as GetPosts. It matches
        /// User.Identity.Name as given and takes the search text from txtSearchKey, where empty
        /// text means no search.
        /// </summary>
        private void bindListView()
        {
            string searchS = null;
            if (txtSearchKey.Text != null)
            {
                if (txtSearchKey.Text.Length > 0)
                {
                    searchS = txtSearchKey.Text;
                }
            }
            var listVBD_XuLy = from vbd in db.VanBanDen_nqts
                               join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                               where vbd.TrangThai == 2
                                    && vbd.TrangThaiHienThi == 1
                                  && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                                  && (searchS == null || (searchS != null
                                        && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS))
                                        || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)
                                        ))
                               orderby vbd.Id descending
                               select new
                               {
                                   vbd.Id,
                                   vbd.SoGhiSo,
                                   vbd.TrichYeu,
                                   vbd.NgayDen,
                                   vbd.DanhSachNguoiXem,
                                   vbd.NoiGui
                               };
            lvItems.DataSource = listVBD_XuLy.Skip(0).Take(20);
            lvItems.DataBind();
        }

        /// <summary>
        /// A search resets the list to its first 20 matching rows.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }
    }
}
