/*
 * Lists the internal documents that the signed-in user is currently handling, meaning records with
 * TrangThai 2 and TrangThaiHienThi 1 whose semicolon-separated DanhSachNguoiDangXuLy names the
 * user. On the first load, Page_Load binds the newest 20 rows to the list view and maps the user's
 * groups to keys. Those keys choose the action buttons in mnuString and whether footer controls
 * are hidden. GetPosts is a static script method that runs the same query with an offset and count
 * and returns rows for later pages. A row is bold when the user is not in its DanhSachNguoiXem
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Linq;
using System.Web.Services;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Script.Services;
using VOfficeProject.Mobile.VBDen;

namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBDangXuLy : Page
    {
        /// <summary>
        /// Context created on every Page_Load and used by bindListView, so bindListView must not
        /// run before Page_Load.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            /* bắt lỗi khi back browser và bị lỗi http only */
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            // The cookie is marked Secure only when the request came over HTTPS, so it still works
            // over plain HTTP.
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            Session["PreviousPage"] = Request.RawUrl;
            if (!IsPostBack)
            {
                hhUsername.Value = this.User.Identity.Name.ToLower();
                bindListView();
                clsSession cd = new clsSession();
                List<Group> lstGroup = cd.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstGroupName = new List<string>();
                // Group names that no case matches are ignored. PCVP and CVP both map to the same
                // key, as do the three department-head names.
                foreach (Group gr in lstGroup)
                {
                    switch (gr.Name)
                    {
                        case "Chuyên viên":
                            lstGroupName.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstGroupName.Add("donvi");
                            break;
                        case "Chỉnh sửa luồng xử lý":
                            lstGroupName.Add("chinhsuaLXL");
                            break;
                        case "Văn thư":
                           lstGroupName.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstGroupName.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            lstGroupName.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstGroupName.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                        case "TB":
                            lstGroupName.Add("truongphong");
                            break;
                    }
                }
                // The vanthu check comes first, so a user in both vanthu and lanhdao gets the add
                // and update buttons. A user in neither gets no buttons.
                if (lstGroupName.Where(o => o == "vanthu").Count() > 0)
                {
                    mnuString = @" <a onclick=""ShowAddForm();return false"" class=""btn btn-success btn-sm""><i class=""fa fa-pencil""></i>&nbsp;Thêm mới</a> <a onclick=""ShowChuyenXuLy();return false"" class=""btn btn-info btn-sm""><i class=""fa fa-sign-in""></i>&nbsp;Cập nhật</a>";
                }
                else if (lstGroupName.Where(o => o == "lanhdao").Count() > 0)
                {
                    mnuString = @" <a onclick=""ShowChuyenXuLy();return false"" class=""btn btn-info btn-sm""><i class=""fa fa-sign-in""></i>&nbsp;Cập nhật</a>";
                }
                // Hides every HtmlGenericControl whose ID is footer. ToList runs the lazy search
                // to the end before any control is changed.
                if (lstGroupName.Where(o => o == "donvi").Count() > 0) { FindControls(this.Page.Controls, "footer").ToList().ForEach(p => p.Visible = false); }
        }
        }

        /// <summary>
        /// Walks the control tree depth first and yields each HtmlGenericControl whose ID exactly
        /// equals the argument. Despite the parameter name, the match is on ID, not on CSS class.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                HtmlGenericControl item = control as HtmlGenericControl;
                if (item != null)
                {
                    var attr = item.ID;
                    if (attr != null && attr.Equals(className))
                    {
                        yield return item;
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

        [WebMethod]
        [ScriptMethod]
        public static List<clsListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // An empty search string becomes null, so the whole search clause below is skipped and
            // every row the user handles is returned.
            if ((searchS != null) && (searchS.Length < 1))
            {
                searchS = null;
            }
            // The username argument is replaced by the authenticated name in lower case, so the
            // filter always uses the caller's identity.
            username = (HttpContext.Current.User.Identity.Name ?? string.Empty).ToLower();
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsListviewRow> rs = new List<clsListviewRow>();
            // A membership test needs username; right after the name. For example, the user binh
            // matches binh;an; by the prefix test and an;binh; by the contains test, but not
            // an;abinh;.
            var posts = from vbd in db.VanBanNoiBo_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1
                        && (vbd.DanhSachNguoiDangXuLy.StartsWith(username + ";") || (vbd.DanhSachNguoiDangXuLy.Contains(";" + username + ";")))
                        && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                        orderby vbd.Id descending
                        select new { vbd.Id, vbd.DanhSachNguoiXem, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.TrichYeu };
            // Rows are ordered by Id from newest to oldest. startAt 20 with howMany 10 returns the
            // 21st through 30th rows.
            foreach (var v in posts.Skip(startAt).Take(howMany))
            {              
                string xemString = "normal";
                // A null viewer list counts as empty, so the row is bold until the user appears in
                // the list.
                xemString = (!(v.DanhSachNguoiXem ?? "").StartsWith(username + ";") && !(v.DanhSachNguoiXem ?? "").Contains(";" + username + ";")) ? "bold" : "normal";
                rs.Add(new clsListviewRow(v.Id, v.SoGhiSo, v.TrichYeu, v.NgayDen.HasValue ? v.NgayDen.Value.ToString("d/M/yyyy") : string.Empty, v.DanhSachNguoiXem, xemString));
            }
            return rs;
        }

        protected void lvItems_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item is ListViewDataItem)
            {
                var dataItem = (ListViewDataItem)e.Item;
                Label lblTrichYeu = (Label)e.Item.FindControl("lblTrichYeu");
                HiddenField hhDanhSachNguoiXem = (HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                // An empty viewer list leaves the label's font at its default rather than making
                // it bold.
                if ((hhDanhSachNguoiXem.Value != null) && (hhDanhSachNguoiXem.Value.Length > 0))
                {
                    // Compares against the name without lowering its case, while GetPosts
                    // lowercases it.
                    lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = !hhDanhSachNguoiXem.Value.StartsWith(this.User.Identity.Name + ";") && !hhDanhSachNguoiXem.Value.Contains(";" + this.User.Identity.Name + ";"); 
                }
            }
        }

        private void bindListView()
        {
            string searchS = null;
            // Searching only applies when the text box is non-empty. Otherwise the query matches
            // all of the user's rows.
            if ((txtSearchKey.Text != null) && (txtSearchKey.Text.Length > 0))
            {
                searchS = txtSearchKey.Text;
            }
            var posts = from vbd in db.VanBanNoiBo_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1
                        && (vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || (vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";")))
                        && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                        orderby vbd.Id descending
                        select new { vbd.Id, vbd.DanhSachNguoiXem, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.TrichYeu };
            // Binds only the first 20 rows, the same page that GetPosts returns for startAt 0 and
            // howMany 20.
            this.lvItems.DataSource = posts.Skip(0).Take(20);
            lvItems.DataBind();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }

        /// <summary>
        /// Holds the button HTML set in Page_Load. It stays empty on postbacks and for users
        /// without the vanthu or lanhdao key.
        /// </summary>
        public String mnuString = "";
    }
}
