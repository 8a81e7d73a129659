/*
 * Assigns roles to a group. The first request binds every role, sorted by Name, into a checkable
 * list, and ItemDataBound ticks each role already linked to the group given by the Id query value.
 * Submit replaces that group's links with exactly the checked roles. Page_Load creates the shared
 * data context before either handler runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_Groups_Roles : System.Web.UI.Page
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
        var _g = db.Roles;
        RadListBox1.DataSource = _g.OrderBy(o => o.Name);
        RadListBox1.DataBind();
    }
    #region - Cập nhật chức danh cho nhóm -
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            var gId = Convert.ToInt32(Request.QueryString["Id"]);
            var rolesGroupOld = db.RolesGroups.Where(o => o.GroupId == gId);
            // Old links are removed and new ones added in one SubmitChanges, which LINQ to SQL
            // runs in a single transaction.
            db.RolesGroups.DeleteAllOnSubmit(rolesGroupOld);
            foreach (RadListBoxItem item in RadListBox1.CheckedItems)
            {
                var rId = Convert.ToInt32(item.Value);
                var _obj = new RolesGroup();
                _obj.GroupId = gId;
                _obj.RoleId = rId;
                db.RolesGroups.InsertOnSubmit(_obj);
            }
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception)
        {
            // Any failure sends the browser back to the group list instead of closing the popup.
            Response.Redirect("/Admin/Groups.aspx");
        }
    }
    #endregion
    /// <summary>
    /// Runs once per role during DataBind and issues one count query per role. A role is checked
    /// when at least one RolesGroups row pairs it with this group.
    /// </summary>
    protected void RadListBox1_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem item = e.Item;
        var dataItem = (Role)item.DataItem;
        var gId = Convert.ToInt32(Request.QueryString["Id"]);
        var rId = Convert.ToInt32(dataItem.Id);
        if (db.RolesGroups.Where(o => o.RoleId == rId && o.GroupId == gId).Count() > 0)
        {
            item.Checked = true;
        }

    }
}
