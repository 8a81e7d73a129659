/*
 * Lists car bookings, each joined to the directory entry of the person who booked it, newest start
 * time first, in two ways. The page renders the first 20 rows into lvItems on first load and on
 * search, and the static GetPosts web method returns a block of up to 20 rows starting at a given
 * offset. On first load, Page_Load turns the user's group names into role keys and stores them in
 * Session under a key tied to a random per-page id kept in ViewState. For "donvi" users it also
 * hides the footer, then binds the list and puts the lowercase user name in a hidden field. Both
 * query paths repeat the same filter, ordering, status text and lookups, so a change to one
 * usually belongs in the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web.Script.Serialization;

namespace VOfficeProject.Mobile.QuanLyNghiepVu
{
    public partial class LichXeCongTac : System.Web.UI.Page
    {
        /// <summary>
        /// Created on every request, postbacks included, so bindListView has a live context when
        /// called from btnSearch_Click; GetPosts is static and cannot use it, so it opens its own.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Kept in ViewState, this id survives postbacks of the same page, while each fresh
                // load gets a new one and so a separate Session entry.
                ViewState["_PageID"] = new Random().Next().ToString();
                clsSession se = new clsSession();
                List<Group> lG = se.getGroupsByUserName(this.Page.User.Identity.Name);
                List<String> ls = new List<String>();
                // One group can add several keys and keys can repeat: a user in both "Văn thư đến"
                // and "Văn thư" gets "vanthu" twice. "Phó trưởng phòng" and "LDP" both give
                // "truongphong", and unmatched group names add nothing.
                foreach (Group g in lG)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            ls.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            ls.Add("donvi");
                            break;
                        case "Văn thư đến":
                            ls.Add("vanthuden");
                            ls.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            ls.Add("vanthudi");
                            ls.Add("vanthu");
                            break;
                        case "Văn thư":
                            ls.Add("vanthu");
                            break;


                        case "Tổng hợp":
                            ls.Add("tonghop");
                            break;
                        case "CVP":
                            ls.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            ls.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                            ls.Add("truongphong");
                            break;
                        case "LDP":
                            ls.Add("truongphong");
                            break;
                    }
                }
                // With an id of 123456 the key is "Quyen123456".
                Session["Quyen" + ViewState["_PageID"]] = ls;
                // A single "donvi" entry is enough to hide every control whose ID is "footer", at
                // any depth of the page tree.
                if (((List<string>)ls).Where(o => o == "donvi").ToList().Count() > 0)
                {
                    FindControls(this.Page.Controls, "footer").ToList().ForEach(p => p.Visible = false);
                }
                bindListView();
                hhUsername.Value = this.User.Identity.Name.ToLower();
            }
        }
        /// <summary>
        /// Walks the control tree depth first and lazily yields each HtmlGenericControl whose ID
        /// equals the given string. The parameter is compared to IDs, not CSS classes, and the
        /// caller's ToList finishes the walk before any Visible flag changes.
        /// </summary>
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, String className)
        {
            foreach (Control control in controls)
            {
                HtmlGenericControl c = control as System.Web.UI.HtmlControls.HtmlGenericControl;
                if (c != null)
                {
                    String a = c.ID;
                    if (a != null && a.Equals(className))
                        yield return c;
                }
                if (control.HasControls())
                    foreach (HtmlGenericControl o in FindControls(control.Controls, className))
                    {
                        yield return o;
                    }
            }
        }

        //Get a List of Posts from the database
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod]
        public static List<clsDatXe> GetPosts(string username, int startAt, int howMany, string searchS = null)
        {
            // An empty search string is treated like null, meaning no filter, so "" lists every
            // booking; a single space stays a filter.
            string searchString = searchS;
            if (searchString != null && searchString.Length < 1)
            {
                searchString = null;
            }
            DataClassesDataContext db = new DataClassesDataContext();
            // An inner join, so a booking whose NguoiDatXe has no matching MaDanhBa is left out.
            // The search matches a substring in any of five columns. Skip then Take pages the
            // sorted rows: startAt 40 returns rows 41 to 60 at most.
            var raw = (from qhph in db.DatXes
                       join ndp in db.DanhBas on qhph.NguoiDatXe equals ndp.MaDanhBa
                       where (searchString == null
                               || qhph.Ten.Contains(searchString)
                               || qhph.NoiDung.Contains(searchString)
                               || qhph.NguoiDatXe.Contains(searchString)
                               || qhph.DiemDon.Contains(searchString)
                               || qhph.DiemDen.Contains(searchString))
                       orderby qhph.TuNgay descending
                       select new { qhph.Id, qhph.TrangThai, qhph.Ten, qhph.DiemDen, qhph.DiemDon, qhph.ThanhPhanThamGia, qhph.NoiDung, qhph.TuNgay, qhph.DenNgay, qhph.XeId, qhph.LaiXeId, qhph.SoLuongNguoi, ndp.HoVaTen }).Skip(startAt).Take(20);
            List<clsDatXe> lst = new List<clsDatXe>();
            foreach (var item in raw)
            {
                clsDatXe o = new clsDatXe();
                o.Id = item.Id;
                // A null status converts to 0 and falls to the default text, as does any value
                // other than 1 to 3.
                o.TrangThai = Convert.ToInt16(item.TrangThai);
                switch (o.TrangThai)
                {
                    case 1:
                        o.TrangThaiText = "Đang thực hiện";
                        break;
                    case 2:
                        o.TrangThaiText = "Đặt xe thành công";
                        break;
                    case 3:
                        o.TrangThaiText = "Đặt xe không thành công";
                        break;
                    default:
                        o.TrangThaiText = "Chưa thực hiện";
                       break;
                }
               
                o.Ten = item.Ten;
                // A null passenger count becomes 0.
                o.SoCho = Convert.ToInt32(item.SoLuongNguoi);
                o.TuNgay = item.TuNgay;
                // TuNgay and DenNgay must be non-null here; a start of 2:05 PM gives "14:05".
                o.TuLuc = item.TuNgay.Value.ToString("HH:mm");
                o.DenNgay = item.DenNgay;
                o.DenLuc = item.DenNgay.Value.ToString("HH:mm");

                // Driver and vehicle names cost one extra query each per row, and an id with no
                // match leaves LaiXe or TenXe unset.
                DM_LaiXe lx = db.DM_LaiXes.Where(x => x.Id == item.LaiXeId).FirstOrDefault();
                if (lx != null)
                {
                    o.LaiXe = lx.TenLaiXe;
                }
                DM_XeDiCongTac xd = db.DM_XeDiCongTacs.Where(x => x.Id == item.XeId).FirstOrDefault();
                if (xd != null)
                {
                    o.TenXe = xd.TenXe;

                }
                o.ThamGia = item.ThanhPhanThamGia;
                o.Noidung = item.NoiDung;

                o.DiemDon = item.DiemDon;
                o.DiemDen = item.DiemDen;
                // This is the booker's full name from the directory, not the code stored in the
                // booking.
                o.NguoiDatXe = item.HoVaTen;
                lst.Add(o);
            }
            return lst;
            
        }

 
        /// <summary>
        /// Gives the same rows and mapping as GetPosts, always starting at the first row and taking
        /// the search text from txtSearchKey, then binds the result to lvItems.
        /// </summary>
        private void bindListView()
        {

            String searchS = null;
            // An empty textbox means no filter, which matches GetPosts' handling of an empty
            // string.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            var raw = (from qhph in db.DatXes
                       join ndp in db.DanhBas on qhph.NguoiDatXe equals ndp.MaDanhBa
                       where (searchS == null
                               || qhph.Ten.Contains(searchS)
                               || qhph.NoiDung.Contains(searchS)
                               || qhph.NguoiDatXe.Contains(searchS)
                               || qhph.DiemDon.Contains(searchS)
                               || qhph.DiemDen.Contains(searchS))
                       orderby qhph.TuNgay descending
                       select new { qhph.Id, qhph.TrangThai, qhph.Ten, qhph.DiemDen, qhph.DiemDon, qhph.ThanhPhanThamGia, qhph.NoiDung, qhph.TuNgay, qhph.DenNgay, qhph.XeId, qhph.LaiXeId, qhph.SoLuongNguoi, ndp.HoVaTen }).Skip(0).Take(20);
          
            List<clsDatXe> lst = new List<clsDatXe>();
            foreach (var item in raw)
            {
                clsDatXe o = new clsDatXe();
                o.Id = item.Id;
                o.TrangThai = Convert.ToInt16(item.TrangThai);
                switch (o.TrangThai)
                {
                    case 1:
                        o.TrangThaiText = "Đang thực hiện";
                        break;
                    case 2:
                        o.TrangThaiText = "Đặt xe thành công";
                        break;
                    case 3:
                        o.TrangThaiText = "Đặt xe không thành công";
                        break;
                    default:
                        o.TrangThaiText = "Chưa thực hiện";
                        break;                  
                }

                o.Ten = item.Ten;
                o.SoCho = Convert.ToInt32(item.SoLuongNguoi);
                o.TuNgay = item.TuNgay;
                o.TuLuc = item.TuNgay.Value.ToString("HH:mm");
                o.DenNgay = item.DenNgay;
                o.DenLuc = item.DenNgay.Value.ToString("HH:mm");

                DM_LaiXe lx = db.DM_LaiXes.Where(x => x.Id == item.LaiXeId).FirstOrDefault();
                if (lx != null)
                {
                    o.LaiXe = lx.TenLaiXe;
                }
                DM_XeDiCongTac xd = db.DM_XeDiCongTacs.Where(x => x.Id == item.XeId).FirstOrDefault();
                if (xd != null)
                {
                    o.TenXe = xd.TenXe;

                }
                o.ThamGia = item.ThanhPhanThamGia;
                o.Noidung = item.NoiDung;
               
                o.DiemDon = item.DiemDon;
                o.DiemDen = item.DiemDen;
                o.NguoiDatXe = item.HoVaTen;
                lst.Add(o);
            }
            // The bound list replaces whatever lvItems showed before, so a search shows only the
            // first 20 matches.
            lvItems.DataSource = lst;
            lvItems.DataBind();

        }

        /// <summary>
        /// Page_Load binds only on the first request, so this handler is the only place the list is
        /// refreshed on a postback.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
         }
    }
}
