/*
 * Edits the group memberships of the account whose name is passed as the Id query-string value. On
 * first load it lists all groups sorted by name as 'Name- Description' and checks each group the
 * account already belongs to. On submit, the account's memberships are replaced by the checked
 * groups, and the browser is told to run CloseAndRebind().
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_Users_UsersGoups : System.Web.UI.Page
{
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        if(!IsPostBack)
        {
            loadDetail();
        }
    }
    void loadDetail()
    {
        RadListBox1.DataSource = from gLst in db.Groups
                                 orderby gLst.Name
                                 select new { gLst.Id, Name = gLst.Name + "- " + gLst.Description };
        RadListBox1.DataBind();
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Any failure, including an unknown account that makes the lookup throw, redirects to the
        // sign-in page.
        try
        {
            string username = Request.QueryString["Id"];
            int uId = db.Users.FirstOrDefault(o => o.Account == username).Id;
            var ugs = db.UsersGroups.Where(o => o.UserId == uId);
            // The old rows are deleted and the new ones inserted in one SubmitChanges, so the
            // checked items become the complete set; checking nothing leaves the account in no
            // group.
            db.UsersGroups.DeleteAllOnSubmit(ugs);
            foreach (Telerik.Web.UI.RadListBoxItem rlbi in RadListBox1.CheckedItems)
            {
                int gId = Convert.ToInt32(rlbi.Value);
                VOfficeProject.UsersGroup ug = new VOfficeProject.UsersGroup();
                ug.GroupId = gId;
                ug.UserId = uId;
                db.UsersGroups.InsertOnSubmit(ug);
            }
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception ex)
        {
            Response.Redirect("/SignIn.aspx");
        }
    }
    protected void RadListBox1_ItemDataBound(object sender, Telerik.Web.UI.RadListBoxItemEventArgs e)
    {
        Telerik.Web.UI.RadListBoxItem rlbi = e.Item;
        // The item's data key is used as the group id. Each bound item costs one user lookup and
        // one count query.
        int Id = Convert.ToInt32(rlbi.DataKey);
        string username = Request.QueryString["Id"];
        int uId = db.Users.FirstOrDefault(o => o.Account == username).Id;
        if (db.UsersGroups.Where(o => o.UserId == uId && o.GroupId == Id).Count() > 0)
        {
            rlbi.Checked = true;
        }
    }
}
