/*
 * Lists DM_PhongHop rows in a Telerik RadGrid, filters them with a search box and deletes the rows
 * the user selected. Page_Load creates the data context on every request. ASP.NET runs Page_Load
 * before control events, so the grid, AJAX and button handlers all use that one context. Each path
 * that changes the view ends in RadGrid1.Rebind, which raises NeedDataSource again to requery the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.Linq;
using VOfficeProject;

public partial class Admin_DM_PhongHop : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        Table<DM_PhongHop> List = db.DM_PhongHops;
        // With a key, a row matches if the key appears in MaPhongHop, TenPhongHop or MoTa; LINQ to
        // SQL turns Contains into a LIKE test and ToList runs it at once. Without a key, rows are
        // sorted by ThuTu.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = List.Where(o => o.MaPhongHop.Contains(txtSearchKey.Text) || o.TenPhongHop.Contains(txtSearchKey.Text) || o.MoTa.Contains(txtSearchKey.Text)).ToList();
        }
        else
        {
            RadGrid1.DataSource = List.OrderBy(o=>o.ThuTu);
        }
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Dropping user sorting and grouping lets the rebound rows keep the order the data
            // source gives.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount comes from the previous binding, so 3 pages gives index 2, the last page.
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
                // An error reading a key or queueing a delete returns before SubmitChanges, so
                // none of the selected rows are deleted.
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.DM_PhongHops.DeleteOnSubmit(db.DM_PhongHops.FirstOrDefault(o => o.Id == strKey));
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
    #region Hàm chức năng
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    #endregion
}
