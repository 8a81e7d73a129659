/*
 * Lists DM_LoaiSoPhatHanh records in a Telerik RadGrid, filters them with a search box, and
 * deletes the rows the user selects. Page_Load creates a new data context on every request, and
 * the data callback and the delete handler share it. When there is no search text the rows are
 * ordered by ThuTu. The search, delete and AJAX rebind commands each refresh the grid through
 * NeedDataSource.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using System.Data.Linq.SqlClient;

public partial class Admin_DM_LoaiSoPhatHanh : System.Web.UI.Page
{
    /// <summary>
    /// Assigned in Page_Load on each request, so the grid and button handlers on that request can
    /// use it.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var data = db.DM_LoaiSoPhatHanhs;
        // Search results are matched on code, name or description and are not ordered; only the
        // unfiltered list is sorted.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = data.Where(o => o.MaLoaiSoPhatHanh.Contains(txtSearchKey.Text) || o.TenLoaiSoPhatHanh.Contains(txtSearchKey.Text) || o.MoTa.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            // Without search text, rows are ordered by the ThuTu column, so values 1, 2 and 3
            // appear in that order.
            RadGrid1.DataSource = data.OrderBy(o => o.ThuTu);
        }

    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Clearing the user's sort and grouping keeps them from overriding the ThuTu order on
            // rebind.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else
            if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // Goes to the last page as counted before the rebind, for example PageCount 5 gives
            // index 4.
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
                    // Each selected row's delete is only queued; SubmitChanges after the loop
                    // applies them together.
                    db.DM_LoaiSoPhatHanhs.DeleteOnSubmit(db.DM_LoaiSoPhatHanhs.FirstOrDefault(o => o.Id == strKey));
                }
                catch (Exception)
                {
                    // If any selected row fails, the handler returns before SubmitChanges and
                    // nothing is deleted.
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
