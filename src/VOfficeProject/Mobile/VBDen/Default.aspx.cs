/*
 * Lists incoming-document rows and routes the mobile incoming-document entry page to a landing
 * menu. The two row classes are plain holders for one list item each: clsListviewRow uses a
 * numeric Id and clsLienThongListviewRow a string Id, with FontBold carrying a font-weight word.
 * On first load the Default page turns the user's groups into role keys and collects the menu rows
 * for each key. It keeps one row per Menu value, sorts the rows by Id and redirects to the first
 * row's Path. If there are no rows or that Path is empty, it redirects to /NotPermission.html.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.Mobile.VBDen
{
    /// <summary>
    /// One row of a document list; every member is a simple get/set over its backing field.
    /// </summary>
    public class clsListviewRow
    {
        private Int64 _Id;
        private string _SoGhiSo;
        private string _TrichYeu;
        private string _NgayDen;
        private string _DanhSachNguoiXem;
        /// <summary>
        /// Holds a font-weight word; GetPosts in LienThong sets it to "bold" or "normal".
        /// </summary>
        private String _fontBold;

        public string SoGhiSo
        {
            get { return _SoGhiSo; }
            set { _SoGhiSo = value; }
        }

        public Int64 Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string TrichYeu
        {
            get { return _TrichYeu; }
            set { _TrichYeu = value; }
        }

        public string NgayDen
        {
            get { return _NgayDen; }
            set { _NgayDen = value; }
        }

        public string DanhSachNguoiXem
        {
            get { return _DanhSachNguoiXem; }
            set { _DanhSachNguoiXem = value; }
        }

        public string FontBold
        {
            get { return _fontBold; }
            set { _fontBold = value; }
        }
        /// <summary>
        /// This constructor leaves FontBold null.
        /// </summary>
        public clsListviewRow(long id, string soghiso, string trichyeu, string ngayden, string danhsachnguoixem)
        {
            Id = id;
            SoGhiSo = soghiso;
            TrichYeu = trichyeu;
            NgayDen = ngayden;
            DanhSachNguoiXem = danhsachnguoixem;
        }
        public clsListviewRow(long id, string soghiso, string trichyeu, string ngayden, string danhsachnguoixem, string fBold)
        {
            Id = id;
            SoGhiSo = soghiso;
            TrichYeu = trichyeu;
            NgayDen = ngayden;
            DanhSachNguoiXem = danhsachnguoixem;
            FontBold = fBold;
        }
    }

    /// <summary>
    /// Same shape as clsListviewRow but with a string Id, because GetPosts fills it from the web
    /// service's DocId.
    /// </summary>
    public class clsLienThongListviewRow
    {
        private string _Id;
        private string _SoGhiSo;
        private string _TrichYeu;
        private string _NgayDen;
        private string _DanhSachNguoiXem;
        private String _fontBold;

        public string SoGhiSo
        {
            get { return _SoGhiSo; }
            set { _SoGhiSo = value; }
        }

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string TrichYeu
        {
            get { return _TrichYeu; }
            set { _TrichYeu = value; }
        }

        public string NgayDen
        {
            get { return _NgayDen; }
            set { _NgayDen = value; }
        }

        public string DanhSachNguoiXem
        {
            get { return _DanhSachNguoiXem; }
            set { _DanhSachNguoiXem = value; }
        }

        public string FontBold
        {
            get { return _fontBold; }
            set { _fontBold = value; }
        }
        public clsLienThongListviewRow(string id, string soghiso, string trichyeu, string ngayden, string danhsachnguoixem)
        {
            Id = id;
            SoGhiSo = soghiso;
            TrichYeu = trichyeu;
            NgayDen = ngayden;
            DanhSachNguoiXem = danhsachnguoixem;
        }
        public clsLienThongListviewRow(string id, string soghiso, string trichyeu, string ngayden, string danhsachnguoixem, string fBold)
        {
            Id = id;
            SoGhiSo = soghiso;
            TrichYeu = trichyeu;
            NgayDen = ngayden;
            DanhSachNguoiXem = danhsachnguoixem;
            FontBold = fBold;
        }
    }

    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in every Page_Load, before checkPermission uses it.
        /// </summary>
        clsSession sess;
        public string vbden_menu = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            sess = new clsSession();
            // Only the first request is checked and redirected; postbacks skip the redirect.
            if (!IsPostBack)
            {
                checkPermission();
            }
        }
        void checkPermission()
        {
            var groups = sess.getGroupsByUserName(this.Page.User.Identity.Name);
            List<String> list = new List<String>();
            foreach (Group item in groups)
            {
                // Group names with no case here add nothing, and several names can give the same
                // key, so list may hold duplicates; the Menu check below absorbs them.
                switch (item.Name)
                {
                    case ("Chuyên viên"): list.Add("chuyenvien"); break;
                    case ("Đơn vị trực thuộc"): list.Add("donvi"); break;
                    case ("Chỉnh sửa luồng xử lý"): list.Add("chinhsuaLXL"); break;
                    case ("Văn thư"): list.Add("vanthu"); break;
                    case ("Tổng hợp"): list.Add("tonghop"); break;
                    // CVP and PCVP both map to "chanhvanphong".
                    case ("CVP"):
                    case ("PCVP"):
                        list.Add("chanhvanphong");
                        break;
                    case ("Lãnh đạo"): list.Add("lanhdao"); break;
                    case ("TB"):
                    case ("LDP"):
                    case ("Phó trưởng phòng"):
                        {
                            list.Add("truongphong");
                            break;
                        }
                }
            }

            List<clsMenuRow> nMenu = new List<clsMenuRow>();

            foreach (String r in list)
            {
                clsMobileMenu mn = new clsMobileMenu();
                var mmn = mn.getVBDenMenu(r);
                foreach (clsMenuRow nItem in mmn)
                {
                    // Keeps only the first row seen for each Menu value, so the order of groups
                    // decides which row survives. For example, if "chuyenvien" and "lanhdao" both
                    // return Menu "A" with different paths, the row from whichever role came first
                    // in list is the one kept.
                    if (nMenu.Where(o => o.Menu == nItem.Menu).Count() <= 0)
                    {
                        nMenu.Add(nItem);
                    }
                }
            }

            // Sorting happens after merging, so the row with the lowest Id across all roles
            // becomes the landing page, whatever its role.
            nMenu = nMenu.OrderBy(o => o.Id).ToList();
            if (nMenu.Count() > 0)
            {
                // An empty Path counts as no permission, the same as having no rows at all.
                if (nMenu.First().Path != "")
                {
                    // This overload ends the response, so the other branch does not run after it.
                    Response.Redirect(nMenu.First().Path);
                }
                else { Response.Redirect("/NotPermission.html"); }
            }
            else { Response.Redirect("/NotPermission.html"); }
        }
    }
}
