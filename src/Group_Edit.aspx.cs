/*
 * Edits a group's description. On the first request the name and description boxes are filled from
 * the Groups row named by the Id query value. The submit handler looks that row up again through
 * the context created in Page_Load, overwrites Description, saves, and asks the browser to run
 * CloseAndRebind.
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

public partial class Admin_Groups_Edit : System.Web.UI.Page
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
        var _g = db.Groups.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = _g.Name;
        txtDesciption.Text = _g.Description;
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // Re-querying attaches the row to this request's context, so SubmitChanges sends the
            // update. Only Description is written back; txtName is not.
            db.Groups.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"])).Description = txtDesciption.Text;
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception ex)
        {
            // On failure the error message replaces the description box text and no close script
            // is registered.
            txtDesciption.Text = ex.Message;
        }
    }
}
