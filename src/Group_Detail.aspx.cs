/*
 * Shows one group as read-only. On the first request it reads the Id query value, loads the
 * matching Groups row and copies its Name and Description into the two text boxes. Postbacks
 * reload nothing.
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

public partial class Admin_Groups_Detail : System.Web.UI.Page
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
        // Expects Id to name an existing group, because _g is used without a null check. A missing
        // Id converts to 0, and non-numeric text makes Convert.ToInt32 throw.
        var _g = db.Groups.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = _g.Name;
        txtDesciption.Text = _g.Description;
    }

}
