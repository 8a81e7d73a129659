/*
 * Lists DM_LaiXes rows in RadGrid1, narrows them by the text in txtSearchKey, and deletes the rows
 * the user has selected. Page_Load builds a new data context on every request and keeps it in db.
 * NeedDataSource and hlXoa_Click both use that context, so the delete handler looks up and removes
 * rows through the same context that submits them. Each Rebind call, whether from searching,
 * deleting or the AJAX handler, makes the grid call NeedDataSource again.
 */
using System;
using System.Linq;
using Telerik.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_LaiXe : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }

    protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        var query = db.DM_LaiXes;
        // A non-empty key keeps rows whose Ma, TenLaiXe or DiaChi contains it, and ToList runs
        // that query at once. Without a key, every row is shown, ordered by ThuTu.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = query.Where(o => o.Ma.Contains(txtSearchKey.Text) || o.TenLaiXe.Contains(txtSearchKey.Text) || o.DiaChi.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = query.OrderBy(o => o.ThuTu);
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
            // PageCount comes from the previous binding. With 23 rows at 10 per page it is 3, so
            // the grid moves to page index 2, the last page.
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
                // If reading a key or queuing a delete throws, the handler returns before
                // SubmitChanges, so none of the deletions queued so far are saved.
                try
                {
                    int? strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.DM_LaiXes.DeleteOnSubmit(db.DM_LaiXes.FirstOrDefault(o => o.Id == strKey));
                }
                catch (Exception)
                {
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
