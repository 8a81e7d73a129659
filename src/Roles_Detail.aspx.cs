/*
 * Shows one role as read-only. On the first request it loads the Roles row named by the Id query
 * value into the name and description boxes.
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

public partial class Admin_Roles_Detail : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    private void loadDetail()
    {
        var dc = new DataClassesDataContext();
        // Expects Id to name an existing role, because _g is used without a null check. A missing
        // Id converts to 0.
        var _g = dc.Roles.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = _g.Name;
        txtDesciption.Text = _g.Description;
    }

}
