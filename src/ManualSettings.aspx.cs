/*
 * Lists ManualSettings rows in a RadGrid and supports search, rebinds triggered from the client,
 * and bulk delete. Page_Load creates a data context on every request, before any handler runs, and
 * all handlers share it. Search and delete finish with Rebind, which raises NeedDataSource again
 * to read the table with the current search text.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_ManualSettings : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {

        db = new DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {

        var en = db.ManualSettings;
        // A row matches when Ma, Ten or GiaTri contains the key, so "mail" in any one of them is
        // enough. The filtered list keeps database order, while the unfiltered grid is sorted by
        // Ma.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = en.Where(o => o.Ma.Contains(txtSearchKey.Text) || o.Ten.Contains(txtSearchKey.Text) || o.GiaTri.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = en.OrderBy(o=>o.Ma);
        }
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Clearing sort and grouping before Rebind makes the grid show rows in the order the data
        // source supplies.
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
            // PageCount still holds the count from the last binding. With 41 rows at 20 per page
            // it is 3, so the index becomes 2.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Selected rows are only queued for deletion here and are written by the single
        // SubmitChanges below.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    var strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.ManualSettings.DeleteOnSubmit(db.ManualSettings.FirstOrDefault(o => o.Id == strKey));
                }
                catch (Exception)
                {
                    // A failed conversion or lookup returns before SubmitChanges, so none of the
                    // queued deletions are saved.
                    return;
                }
            }
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
}
