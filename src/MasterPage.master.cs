/*
 * On every request, sends users who are not in a group named exactly 'Quản trị' to the sign-in
 * page. It also keeps a session record for each user and IP address. The record is registered on
 * first load and refreshed on each Timer2 tick through checkSess, which uses the clsSession
 * created at the start of Page_Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_MasterPage : System.Web.UI.MasterPage
{
    clsSession sess;
    protected void Page_Load(object sender, EventArgs e)
    {
        sess = new clsSession();
        if (!IsPostBack)
        {
            checkSess();
        }
        checkPermission();
    }

    private void checkPermission()
    {
        VOfficeProject.User user = sess.getUserByName(Page.User.Identity.Name);
        List<VOfficeProject.Group> lstGroups = sess.getGroupsByUserName(Page.User.Identity.Name);
        List<string> lstPermission = new List<string>();
        // A user with no group of that exact name is redirected, including one who has no groups
        // at all.
        if (lstGroups.Where(o => o.Name == "Quản trị").Count() <= 0)
        {
            Response.Redirect("~/SignIn.aspx");
        }
    }

    protected void Timer2_Tick(object sender, EventArgs e)
    {
        checkSess();
    }

    protected void checkSess()
    {
        // DeleteLostSess runs before the existence check, so any record it removes leads to a
        // fresh insert instead of an update. An existing record is updated, and then isTrueTab
        // decides whether the user stays on the page.
        sess.DeleteLostSess();
        if (!sess.IsExitSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]))
        {
            sess.InsertSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]);
        }
        else
        {
            sess.UpdateSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]);
            bool isTrueTab = sess.isTrueTab(Page.User.Identity.Name);
            if (!isTrueTab)
            {
                Response.Redirect("~/SignIn.aspx");
            }
        }
    }
}
