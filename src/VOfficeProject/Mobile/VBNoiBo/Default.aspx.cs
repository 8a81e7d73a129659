using System;
using System.Linq;

namespace VOfficeProject.Mobile.VBNoiBo
{
    // Sends the user to the first internal-document menu row of his roles, as VBDen/Default and VBDi/Default do.
    public class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            clsMobileMenu menu = new clsMobileMenu();
            clsMenuRow first = VOfficeProject.Site.RoleKeys(new clsSession().getGroupsByUserName(User.Identity.Name))
                .SelectMany(menu.getVBNoiBoMenu).OrderBy(o => o.Id).FirstOrDefault();
            Response.Redirect(first != null && first.Path != "" ? first.Path : "/NotPermission.html");
        }
    }
}
