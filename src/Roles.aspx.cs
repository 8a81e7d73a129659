/*
 * Shows Roles records in a RadGrid with search and bulk delete. Page_Load creates a new data
 * context in db on every request, before any handler runs, so every handler reads and saves
 * through that context. Searching, deleting and the Ajax requests each end in Rebind, which makes
 * the grid call NeedDataSource again with the current search text.
 */
using System;
using System.Linq;
using Telerik.Web.UI;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_Roles : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // An empty key lists every role; otherwise only roles whose Name contains the key are
        // listed.
        if (txtSearchKey.Text!=null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = db.Roles.Where(o => o.Name.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = db.Roles;
        }
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount - 1 is the zero-based index of the last page: 5 pages give index 4.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {               
                try
                {
                        int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        db.Roles.DeleteOnSubmit(db.Roles.FirstOrDefault(o=>o.Id==strKey));
                    
                }
                catch (Exception)
                {
                    // Returning here skips SubmitChanges, so deletions queued for rows selected
                    // earlier are not saved.
                    return;
                }
            }
        }
        // All deletions queued in the loop are sent together in this one call.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
}
