/*
 * Maps the signed-in user's group names to role keys and collects the mobile menu items for each
 * role, keeping only the first item seen for each Menu value. It then sends the browser to the
 * path of the item with the lowest Id. If no item remains, or that item's Path is empty, it
 * redirects to NotPermission.html instead. All of this runs only on the first load, not on
 * postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class Default : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        clsSession sess;
        public string vbdi_menu = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            sess = new clsSession();
            // Postbacks skip the check, so the redirect happens only on the initial request.
            if (!IsPostBack)
            {
                checkPermission();

            }
        }
        private void checkPermission()
        {
            List<Group> lGrp = sess.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lRole = new List<string>();

            foreach (Group grp in lGrp)
            {
                // Group names must match exactly, and unlisted groups add nothing. Several groups
                // can give the same role (PCVP and CVP both give chanhvanphong), so lRole may hold
                // repeats; the Menu filter below stops them from adding duplicate items.
                switch (grp.Name)
                {
                    case "Chuyên viên":
                        lRole.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lRole.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                        lRole.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        lRole.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lRole.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        lRole.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lRole.Add("lanhdao");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        lRole.Add("truongphong");
                        break;
                }
            }
            List<clsMenuRow> lAllItem = new List<clsMenuRow>();

            foreach (string role in lRole)
            {
                clsMobileMenu _menu = new clsMobileMenu();

                List<clsMenuRow> lItem = _menu.getVBDiMenu(role);
                foreach (clsMenuRow nItem in lItem)
                {
                    // When roles share a menu entry, the first role in group order supplies the
                    // kept row, because later rows with an equal Menu are dropped.
                    if (lAllItem.Where(o=>o.Menu== nItem.Menu).Count() <= 0)
                    {
                        lAllItem.Add(nItem);
                    }
                }
            }
            // Sorting by Id happens after deduplication, so the landing page is the lowest-Id row
            // among the kept ones, not the first role's first item.
            lAllItem = lAllItem.OrderBy(o=>o.Id).ToList();
            // An empty Path on the top item counts as no permission, even when other items have
            // paths.
            if (lAllItem.Count > 0 && lAllItem.First().Path != "")
            {
                Response.Redirect(lAllItem.First().Path);
            }
            else
            {
                Response.Redirect("/NotPermission.html");
            }
        }
    }
}
