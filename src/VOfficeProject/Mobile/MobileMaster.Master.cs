using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace VOfficeProject.Mobile
{
    /// <summary>
    /// Master page of the mobile pages: a way home, and the menu rows of the page's module (clsMobileMenu: incoming,
    /// outgoing or internal documents) that the user's roles give.
    /// </summary>
    public partial class MobileMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            clsMobileMenu menu = new clsMobileMenu();
            string module = Request.FilePath.Split('/')[2];
            Func<string, List<clsMenuRow>> rows = module == "VBDen" ? menu.getVBDenMenu
                : module == "VBDi" ? menu.getVBDiMenu : module == "VBNoiBo" ? (Func<string, List<clsMenuRow>>)menu.getVBNoiBoMenu : null;
            if (rows == null) return;
            StringBuilder html = new StringBuilder();
            HashSet<string> shown = new HashSet<string>();
            foreach (clsMenuRow row in VOfficeProject.Site.RoleKeys(new clsSession().getGroupsByUserName(Page.User.Identity.Name)).SelectMany(rows).OrderBy(o => o.Id))
                if (shown.Add(row.Menu))
                    html.Append("<a href=\"").Append(HttpUtility.HtmlAttributeEncode(row.Path)).Append("\">").Append(HttpUtility.HtmlEncode(row.Menu)).Append("</a> | ");
            litMenu.Text = html.ToString();
        }
    }
}
