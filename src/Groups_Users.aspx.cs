/*
 * Lists the users who belong to one group. On the first request it joins Users to UsersGroups on
 * user id, keeps the rows whose GroupId equals the Id query value, and binds the result to a list
 * box. A missing Id converts to 0.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_Groups_Users : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    private void loadDetail()
    {
        var gId = Convert.ToInt32(Request.QueryString["Id"]);
        // A user with two membership rows for this group appears twice.
        var _g = from o in db.Users
                 join oivp in db.UsersGroups
                     on o.Id equals oivp.UserId
                 where oivp.GroupId == gId
                 select o;
        RadListBox1.DataSource = _g;
        RadListBox1.DataBind();
    }
  
}
