/*
 * On first non-postback load, creates a clsSession and passes the signed-in user's name to
 * getUserByName.
 */
using System;
public partial class Popup : System.Web.UI.MasterPage
{
    clsSession sess;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            sess = new clsSession();

            sess.getUserByName(this.Page.User.Identity.Name);
        } // end if (!IsPostBack)
    }

}
