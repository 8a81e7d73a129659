/*
 * Creates a group from the name and description boxes, saves it, then asks the browser to run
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

public partial class Admin_Groups_Add : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // An empty name does nothing, and no message is shown.
        if (txtName.Text != null && txtName.Text.Length > 0)
        {
            var dc = new DataClassesDataContext();
            var _obj = new Group();
            // The new Id is one above the current largest, so existing ids 1, 2 and 7 give 8.
            _obj.Id = dc.Groups.Max(o => o.Id) + 1;
            _obj.Name = txtName.Text;
            _obj.Description = txtDesciption.Text;
            dc.Groups.InsertOnSubmit(_obj);
            dc.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
