/*
 * Sends a signed-in user to the first page they may open in the internal-document module.
 * Page_Load creates a clsSession on every request, but only the first GET runs checkPermission.
 * That method maps the user's group names to role keys, gathers the menu rows clsMenu returns for
 * each role, and then redirects. If no row has a usable path, it redirects to the no-permission
 * page instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
 
namespace VOfficeProject
{
    public partial class Default : System.Web.UI.Page
    {
        private clsSession sess = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            sess = new clsSession();
            if (!IsPostBack)
            {
                checkPermission();
            }
        }
        /// <summary>
        /// Group names that match no case add no role. Two groups can map to the same key, as PCVP
        /// and CVP both do, and then that role's menu is fetched twice; the de-duplication below
        /// absorbs it.
        /// </summary>
        private void checkPermission()
        {
            var groups = sess.getGroupsByUserName(Page.User.Identity.Name);
            List<string> roles = new List<string>();
            foreach (Group group in groups)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        roles.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        roles.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                        roles.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        roles.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        roles.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        roles.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        roles.Add("lanhdao");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        roles.Add("truongphong");
                        break;
                }
            }
            
            List<clsMenuRow> mMenu = new List<clsMenuRow>();
            foreach (var role in roles)
            {
                clsMenu menu = new clsMenu();
                foreach (clsMenuRow nItem in menu.getVBNoiBoMenu(role))
                {
                    // The first row seen for a given Menu value wins, in group order. If "vanthu"
                    // and "tonghop" both return a row with the same Menu, only the "vanthu" row is
                    // kept, because that role was added first.
                    if (mMenu.Where(o => o.Menu == nItem.Menu).Count() <= 0)
                    {
                        mMenu.Add(nItem);
                    }
                }
            }
            // The landing page is the row with the lowest Id, not the first role's first row.
            mMenu = mMenu.OrderBy(o => o.Id).ToList();
            // A first row with a null or empty Path counts as no permission, even when other rows
            // exist.
            if (mMenu.Count > 0 && mMenu.First().Path != null && mMenu.First().Path != "")
            {
                Response.Redirect(mMenu.First().Path);
            }
            else
            {
                Response.Redirect("/NotPermission.html");
            }
        }
    }
}
