/*
 * Shows a mobile staff directory built from DanhBa rows. On the first request Page_Load saves the
 * page URL in a cookie and maps the user's group names to keys. For users with the "donvi" key it
 * hides elements with id "footer", then bindListView binds the first 20 matching records to
 * lvItems. GetPosts is a static page method that applies the same filter and expansion with
 * paging, so client script can fetch later pages, and btnSearch_Click rebinds using the search box
 * text. Both split each record into one row per department listed in PhongBan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace VOfficeProject.Mobile.QuanLyNghiepVu
{
    public partial class DanhBaNhanVien : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load creates a new data context on each request and bindListView reads it; GetPosts
        /// is static, so it opens its own.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Everything below runs only on the first GET; on a postback only btnSearch_Click
            // binds the list again.
            if (!IsPostBack)
            {
                // Stores this page's full URL in the "pagex" cookie for one day.
                Response.Cookies["pagex"].Value = System.Web.HttpContext.Current.Request.Url.AbsoluteUri;
                Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
                clsSession clsSession = new clsSession();
                var lstGroup = clsSession.getGroupsByUserName(this.Page.User.Identity.Name);
                // Keys collected from the user's groups. A user in several groups gets several
                // keys, and "vanthu" can appear more than once; only "donvi" is read here.
                List<string> lstkey = new List<string>();
                foreach (Group item in lstGroup)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstkey.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstkey.Add("donvi");
                            break;
                        case "Văn thư đến":
                            lstkey.Add("vanthuden");
                            lstkey.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            lstkey.Add("vanthudi");
                            lstkey.Add("vanthu");
                            break;
                        case "Văn thư":
                            lstkey.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstkey.Add("tonghop");
                            break;
                        case "CVP":
                        case "PCVP":
                            lstkey.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstkey.Add("lanhdao");
                            break;
                        case "TB":
                        case "LDP":
                        case "Phó trưởng phòng":
                            lstkey.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                // Users with the "donvi" key lose every element whose id is "footer". ToList runs
                // the lazy search to the end before any visibility changes.
                if (lstkey.Where(o => o == "donvi").Count() > 0)
                {
                    FindControls(this.Page.Controls, "footer").ToList().ForEach(p => { p.Visible = false; });
                }
                this.bindListView();
            }
        }
        /// <summary>
        /// Searches the whole control tree depth-first, parent before children, and lazily yields
        /// each HtmlGenericControl whose server ID (or its "id" attribute when ID is null) equals
        /// the given text. Children of a match are searched too, so nested matches are returned as
        /// well.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                var htmlControl = control as HtmlGenericControl;
                if (htmlControl != null)
                {
                    var nameVar = htmlControl.ID ?? htmlControl.Attributes["id"];
                    if (nameVar != null && nameVar.Equals(className))
                    {
                        yield return htmlControl;
                    }
                }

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
        /// Page method callable from client script. startAt and howMany page over DanhBa records,
        /// not over returned rows, so one page can hold more than howMany rows when records list
        /// several departments.
        /// </summary>
        [WebMethod, System.Web.Script.Services.ScriptMethod]
        public static List<clsUsers> GetPosts(int startAt, int howMany, string searchS = null)
        {
            // An empty search string counts as no filter, so "" returns every record.
            if (searchS != null && searchS.Length < 1)
                searchS = null;
            var db = new DataClassesDataContext();
            var obj = new List<clsUsers>();
            // Sorting by HoVaTen before Skip and Take keeps successive pages in one order while
            // the data is unchanged. The filter matches the raw ChucVu and PhongBan strings, so
            // the code before '#' can match as well.
            foreach (DanhBa item in db.DanhBas.Where(o => (searchS == null || o.HoVaTen.Contains(searchS) || o.MaDanhBa.Contains(searchS) || o.PhongBan.Contains(searchS) || o.ChucVu.Contains(searchS))).OrderBy(o => o.HoVaTen).Skip(startAt).Take(howMany))
            {
                clsUsers clsuser = new clsUsers();
                clsuser.UserName = item.MaDanhBa;
                clsuser.TenTaiKhoan = item.HoVaTen;
                clsuser.Email = item.Email;
                clsuser.Sdt = item.SoDienThoaiCoQuan;
                if (item.ChucVu != null)
                {
                    // ChucVu holds "code#title" entries separated by ';' and is expected to end in
                    // ';', so the last split piece is skipped; each piece that is read must
                    // contain '#'. Example: "a#X;b#Y;" splits into three pieces, two are read, and
                    // ChucVu becomes "X, Y".
                    string[] arrchucvu = item.ChucVu.Split(';');
                    for (int i = 0; i < arrchucvu.Length - 1; i++)
                    {
                        string[] iuput_group_chucvu = arrchucvu[i].Split('#');
                        if (i > 0)
                        {
                            clsuser.ChucVu += ", " + iuput_group_chucvu[1];
                        }
                        else
                        {
                            clsuser.ChucVu = iuput_group_chucvu[1];
                        }
                    }
                }
                if (item.PhongBan != null)
                {
                    // This one fixed value is kept whole as the department name rather than split.
                    if (item.PhongBan != "Các đơn vị trực thuộc cục IXVORIA")
                    {
                        string[] arrphongban = item.PhongBan.Split(';');
                        // Every step after the first adds a copy row for the previous department,
                        // and clsuser keeps the last department read. Example: "p#D1;q#D2;r#D3;"
                        // adds copies for D1 and D2 here, then clsuser is added with D3 after the
                        // loop, giving one row per department.
                        for (int i = 0; i < arrphongban.Length - 1; i++)
                        {
                            string[] iuput_group_phongbamn = arrphongban[i].Split('#');
                            if (i > 0)
                            {
                                string[] iuput_group_phongbamn_0 = arrphongban[i - 1].Split('#');
                                clsUsers item1 = new clsUsers();
                                item1.UserName = item.MaDanhBa;
                                item1.TenTaiKhoan = item.HoVaTen;
                                item1.Email = item.Email;
                                item1.Sdt = item.SoDienThoaiCoQuan;
                                // The copy carries the already joined titles because ChucVu is
                                // processed before PhongBan.
                                item1.ChucVu = clsuser.ChucVu;
                                item1.TenPhongBan = iuput_group_phongbamn_0[1];
                                obj.Add(item1);
                            }
                            clsuser.TenPhongBan = iuput_group_phongbamn[1];
                        }
                    }
                    else
                    {
                        clsuser.TenPhongBan = item.PhongBan;
                    }
                }
                else
                {
                    clsuser.TenPhongBan = "N/A";
                }
                // Added after its copies, so a person's departments appear in stored order.
                obj.Add(clsuser);
            }
            return obj;
        }
        /// <summary>
        /// Loads and expands the first matching records; GetPosts serves later loads.
        /// </summary>
        private void bindListView()
        {
            // An empty box means no filter, the same rule GetPosts applies.
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                searchS = txtSearchKey.Text;
            var obj = new List<clsUsers>();
            // Same filter and order as GetPosts with startAt 0 and howMany 20. The expansion below
            // duplicates the one in GetPosts, so a change to the stored string format must be made
            // in both.
            foreach (DanhBa item in db.DanhBas.Where(o => (searchS == null || o.HoVaTen.Contains(searchS) || o.MaDanhBa.Contains(searchS) || o.PhongBan.Contains(searchS) || o.ChucVu.Contains(searchS))).OrderBy(o => o.HoVaTen).Take(20))
            {
                clsUsers clsuser = new clsUsers();
                clsuser.UserName = item.MaDanhBa;
                clsuser.TenTaiKhoan = item.HoVaTen;
                clsuser.Email = item.Email;
                clsuser.Sdt = item.SoDienThoaiCoQuan;
                if (item.ChucVu != null)
                {
                    string[] arrchucvu = item.ChucVu.Split(';');
                    for (int i = 0; i < arrchucvu.Length - 1; i++)
                    {
                        string[] iuput_group_chucvu = arrchucvu[i].Split('#');
                        if (i > 0)
                        {
                            clsuser.ChucVu += ", " + iuput_group_chucvu[1];
                        }
                        else
                        {
                            clsuser.ChucVu = iuput_group_chucvu[1];
                        }
                    }
                }
                if (item.PhongBan != null)
                {
                    if (item.PhongBan != "Các đơn vị trực thuộc cục IXVORIA")
                    {
                        string[] arrphongban = item.PhongBan.Split(';');
                        for (int i = 0; i < arrphongban.Length - 1; i++)
                        {
                            string[] iuput_group_phongbamn = arrphongban[i].Split('#');
                            if (i > 0)
                            {
                                string[] iuput_group_phongbamn_0 = arrphongban[i - 1].Split('#');
                                clsUsers item1 = new clsUsers();
                                item1.UserName = item.MaDanhBa;
                                item1.TenTaiKhoan = item.HoVaTen;
                                item1.Email = item.Email;
                                item1.Sdt = item.SoDienThoaiCoQuan;
                                item1.ChucVu = clsuser.ChucVu;
                                item1.TenPhongBan = iuput_group_phongbamn_0[1];
                                obj.Add(item1);
                            }
                            clsuser.TenPhongBan = iuput_group_phongbamn[1];
                        }
                    }
                    else
                    {
                        clsuser.TenPhongBan = item.PhongBan;
                    }
                }
                else
                {
                    clsuser.TenPhongBan = "N/A";
                }
                obj.Add(clsuser);
            }

            // The first 20 records, all their department rows; GetPosts pages over records too.
            lvItems.DataSource = obj;
            // Binding replaces what lvItems showed before, so a search shows only its own results.
            lvItems.DataBind();
        }

        /// <summary>
        /// Rebinds from the current search box text, since Page_Load skips binding on postbacks.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }
    }
}
