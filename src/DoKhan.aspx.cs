/*
 * Lists DM_DoKhan rows in RadGrid1, filters them by search text and deletes the selected rows.
 * Page_Load creates db on every request, before any postback event handler runs, so those handlers
 * share it. Each Rebind makes the grid raise RadGrid1_NeedDataSource, which reads txtSearchKey
 * again.
 */
using System;
using Telerik.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Linq;
using VOfficeProject;

public partial class Admin_DM_DoKhan : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        
        
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {            
        var list = db.DM_DoKhans;
        // A key like "AB" keeps rows whose Ma, TenDoKhan or MoTa contains it, which LINQ to SQL
        // runs as SQL LIKE. An empty box binds the whole table.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = list.Where(o=>o.Ma.Contains(txtSearchKey.Text) || o.TenDoKhan.Contains(txtSearchKey.Text) || o.MoTa.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = list;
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
            // CurrentPageIndex is zero-based, so with 3 pages it becomes 2, the last page.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Only rows on the current page are visited. Deletes are queued and then saved by one
        // SubmitChanges. An exception returns before that call, so none are saved.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.DM_DoKhans.DeleteOnSubmit(db.DM_DoKhans.FirstOrDefault(o=>o.Id == strKey));
                }
                catch (Exception) { return; }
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
