/*
 * Lists internal notices for the signed-in user. On the first request the page maps the user's
 * group names to role keys and stores them in Session under a key made from a random id kept in
 * ViewState. It hides any control with ID "footer" for the "donvi" role and binds the first 20
 * notices. The search button rebinds using the text box as a filter. The static GetPosts runs the
 * same query for script callers at any offset, but it builds its roles again from the groups and
 * maps two more group names.
 */
using Telerik.Web.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Data.Linq;
using System.Web.Configuration;
using System.Web.Services;
using System.Web.Script.Services;
using System.Security.Cryptography;
using System.Net.Mail;

namespace VOfficeProject.Mobile.QuanLyNghiepVu
{
    public class ThongBaoNoiBo : System.Web.UI.Page
    {
        /// <summary>
        /// Created only on the first request or lazily in bindListView. On a postback it starts as
        /// null, so bindListView builds a new context.
        /// </summary>
        DataClassesDataContext db;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadScriptBlock RadScriptBlock1;
        protected HiddenField hhUsername;
        protected ListView lvItems;
        public string mnuString = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                db = new DataClassesDataContext();
                // Each page instance gets its own Session key, so two open pages in one session
                // keep separate role lists.
                ViewState["_PageID"] = new Random().Next().ToString();
                clsSession session = new clsSession();
                List<Group> groups = session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> roles = new List<string>();
                foreach (Group grp in groups)
                {
                    switch (grp.Name)
                    {
                        case "Chuyên viên": roles.Add("chuyenvien"); break;
                        case "Đơn vị trực thuộc": roles.Add("donvi"); break;
                        case "Văn thư": roles.Add("vanthu"); break;
                        case "Tổng hợp": roles.Add("tonghop"); break;
                        case "CVP": roles.Add("chanhvanphong"); break;
                        case "Lãnh đạo": roles.Add("lanhdao"); break;
                        case "Phó trưởng phòng": roles.Add("truongphong"); break;
                        case "LDP": roles.Add("truongphong"); break;
                    }
                }
                // Read back in bindListView. If this entry is missing, that method uses an empty
                // list, so the user sees only their own notices and published ones.
                Session["Quyen" + ViewState["_PageID"]] = roles;

                if (roles.Where(o => o == "donvi").Count() > 0)
                {
                    // ToList runs the whole search before any Visible flag is changed.
                    this.FindControls(this.Page.Controls, "footer").ToList().ForEach(p => { p.Visible = false; });
                }
                bindListView();
                hhUsername.Value = this.User.Identity.Name.ToLower();
            }
        }

        /// <summary>
        /// Walks the control tree depth first and lazily. It yields each HtmlGenericControl whose
        /// ID equals the argument, not its CSS class, and yields a match before any nested matches.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (var ctrl in controls)
            {
                HtmlGenericControl divCtrl = ctrl as HtmlGenericControl;
                if (divCtrl != null && divCtrl.ID != null &&
                    divCtrl.ID.Equals(className))
                {
                    yield return divCtrl;
                }
                if (((Control)ctrl).HasControls())
                {
                    foreach (var child in FindControls(((Control)ctrl).Controls, className))
                    {
                        yield return child;
                    }
                }
            }
        }

        [WebMethod]
        [ScriptMethod]
        public static List<clsThongBaoNoiBo> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // An empty string is treated like null, so it means no search filter.
            if (searchS != null && searchS.Length < 1)
            {
                searchS = null;
            }
            // The caller-supplied username is replaced with the authenticated name, so results
            // always belong to the current user.
            username = HttpContext.Current.User.Identity.Name;
            DataClassesDataContext db = new DataClassesDataContext();
            clsSession session = new clsSession();
            List<Group> groups = session.getGroupsByUserName(username);
            List<string> quyen = new List<string>();
            foreach (Group grp in groups)
            {
                switch (grp.Name)
                {
                    case "Chuyên viên": quyen.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": quyen.Add("donvi"); break;
                    // These two groups also add the general "vanthu" key. Page_Load does not map
                    // them.
                    case "Văn thư đến": quyen.Add("vanthuden"); quyen.Add("vanthu"); break;
                    case "Văn thư đi": quyen.Add("vanthudi"); quyen.Add("vanthu"); break;
                    case "Văn thư": quyen.Add("vanthu"); break;
                    case "Tổng hợp": quyen.Add("tonghop"); break;
                    case "CVP": quyen.Add("chanhvanphong"); break;
                    case "Lãnh đạo": quyen.Add("lanhdao"); break;
                    case "Phó trưởng phòng": quyen.Add("truongphong"); break;
                    case "LDP": quyen.Add("truongphong"); break;
                }
            }    

            // This is an inner join of notices to directory entries on issuer = MaDanhBa, so a
            // notice whose issuer has no directory entry is dropped.
            var query = db.ThongBaos
                .Join(db.DanhBas, dph => dph.NguoiPhatHanh, ndp => ndp.MaDanhBa, (dph, ndp) => new { dph, ndp })
                .Where(o => quyen.Where(q => (q == "chanhvanphong" || q == "tonghop")).Count() > 0 || o.dph.NguoiPhatHanh == username || o.dph.TrangThai == 2)
                .Where(o => o.dph.DenNgay == null || o.dph.DenNgay.Date >= DateTime.Now.Date)
                .Where(o => searchS == null || o.dph.TieuDe.Contains(searchS) || o.dph.NoiDung.Contains(searchS) || o.dph.NguoiPhatHanh.Contains(searchS))
                .OrderByDescending(o => o.dph.TuNgay)
                .Select(o => new {
                    Id = o.dph.Id,
                    TrangThai = o.dph.TrangThai,
                    TieuDe = o.dph.TieuDe,
                    SubmitDate = o.dph.SubmitDate,
                    LastEdited = o.dph.LastEdited,
                    TuNgay = o.dph.TuNgay,
                    DenNgay = o.dph.DenNgay,
                    IsNew = o.dph.IsNew,
                    HoVaTen = o.ndp.HoVaTen
                });
                
            List<clsThongBaoNoiBo> result = new List<clsThongBaoNoiBo>();
            // For example, startAt = 40 returns rows 41 to 60 of the filtered, sorted list.
            foreach (var thongbao in query.Skip(startAt).Take(20))
            {
                clsThongBaoNoiBo item = new clsThongBaoNoiBo();
                item.Id = (int)thongbao.Id;
                item.TrangThai = Convert.ToInt16(thongbao.TrangThai);
                // Status codes 0, 1 and 2 get their own labels. Any other value shows "n/a".
                switch (item.TrangThai)
                {
                    case 0: item.TrangThaiText = "Chưa phát hành"; break;
                    case 2: item.TrangThaiText = "Đã phát hành"; break;
                    case 1: item.TrangThaiText = "Đã hủy"; break;
                    default: item.TrangThaiText = "n/a"; break;
                }
                item.TieuDe = thongbao.TieuDe;
                // Dates are sent as dd/MM/yyyy strings, for example "05/03/2024".
                item.TuNgay = thongbao.TuNgay.ToString("dd/MM/yyyy");
                item.DenNgay = thongbao.DenNgay.ToString("dd/MM/yyyy");
                item.IsNew = thongbao.IsNew;
                item.NguoiPhatHanh = thongbao.HoVaTen;
                result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// Repeats the GetPosts query for server-side binding. It takes roles from Session instead
        /// of the group lookup and the name from the page's User, and it always loads the first 20
        /// rows into lvItems.
        /// </summary>
        private void bindListView()
        {
            if (db == null)
            {
                db = new DataClassesDataContext();
            }
            string searchS = null;
            // An empty text box leaves searchS null, so no filter is applied.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // If the Session entry was lost, the cast of null gives null and the empty list is
            // used instead.
            List<string> quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]] ?? new List<string>();
            var query = db.ThongBaos
                .Join(db.DanhBas, dph => dph.NguoiPhatHanh, ndp => ndp.MaDanhBa, (dph, ndp) => new { dph, ndp })
                .Where(o => quyen.Where(q => (q == "chanhvanphong" || q == "tonghop")).Count() > 0 || o.dph.NguoiPhatHanh == this.User.Identity.Name || o.dph.TrangThai == 2)
                .Where(o => o.dph.DenNgay == null || o.dph.DenNgay.Date >= DateTime.Now.Date)
                .Where(o => searchS == null || o.dph.TieuDe.Contains(searchS) || o.dph.NoiDung.Contains(searchS) || o.dph.NguoiPhatHanh.Contains(searchS))
                .OrderByDescending(o => o.dph.TuNgay)
                .Select(o => new
                {
                    Id = o.dph.Id,
                    TrangThai = o.dph.TrangThai,
                    TieuDe = o.dph.TieuDe,
                    SubmitDate = o.dph.SubmitDate,
                    LastEdited = o.dph.LastEdited,
                    TuNgay = o.dph.TuNgay,
                    DenNgay = o.dph.DenNgay,
                    IsNew = o.dph.IsNew,
                    HoVaTen = o.ndp.HoVaTen
                });
            
            List<clsThongBaoNoiBo> result = new List<clsThongBaoNoiBo>();
            // Skip(0) gives the first page. GetPosts serves the same query at other offsets.
            foreach (var thongbao in query.Skip(0).Take(20))
            {
                clsThongBaoNoiBo item = new clsThongBaoNoiBo();
                item.Id = (int)thongbao.Id;
                item.TrangThai = Convert.ToInt16(thongbao.TrangThai);
                switch (item.TrangThai)
                {
                    case 0: item.TrangThaiText = "Chưa phát hành"; break;
                    case 2: item.TrangThaiText = "Đã phát hành"; break;
                    case 1: item.TrangThaiText = "Đã hủy"; break;
                    default: item.TrangThaiText = "n/a"; break;
                }
                item.TieuDe = thongbao.TieuDe;
                item.TuNgay = thongbao.TuNgay.ToString("dd/MM/yyyy");
                item.DenNgay = thongbao.DenNgay.ToString("dd/MM/yyyy");
                item.IsNew = thongbao.IsNew;
                item.NguoiPhatHanh = thongbao.HoVaTen;
                result.Add(item);
            }
            lvItems.DataSource = result;
            lvItems.DataBind();
        }        

        /// <summary>
        /// Rebinds from the first row with the current search text, and runs on a postback where db
        /// must be recreated.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }        
    }    
}
