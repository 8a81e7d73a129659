/*
 * Shows DM_KieuGiaoBans rows in a Telerik grid with a text search, a delete of selected rows, and
 * rebinds requested through the ajax manager. Page_Load builds one data context per request. Both
 * the grid's data source handler and the delete handler use it, so it must exist before they run.
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;
using Telerik.Web.UI;

public partial class Admin_DM_KieuGiaoBan : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var qUserGroup = db.DM_KieuGiaoBans;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            // A non-empty key keeps rows whose code, name or description contains it. An empty box
            // binds the whole table unfiltered.
            RadGrid1.DataSource = qUserGroup.Where(o => o.MaKieuGiaoBan.Contains(txtSearchKey.Text) || o.TenKieuGiaoBan.Contains(txtSearchKey.Text)
            || o.MoTa.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = qUserGroup;
        }
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Both arguments clear sorting and grouping before reloading. Only the second also
            // jumps to the last page.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // With PageCount 4 the index becomes 3, the last page.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
        {
            if (dataItem.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                    var blsResult = db.DM_KieuGiaoBans.FirstOrDefault(o => o.Id == strKey);

                    db.DM_KieuGiaoBans.DeleteOnSubmit(blsResult);

                }
                catch (Exception)
                {
                    // Any failure returns before SubmitChanges, so none of this click's deletions
                    // are saved and the grid is not rebound.
                    return;
                }
            }
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Rebind raises NeedDataSource, which applies the current search box.
        RadGrid1.Rebind();
    }
}
