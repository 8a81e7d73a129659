/*
 * Shows DM_XeDiCongTacs rows in a Telerik RadGrid with substring search, AJAX-triggered refresh
 * and bulk deletion of selected rows. Page_Load opens a new data context on every request, and
 * every handler after it uses that context. Changes reach the screen by calling Rebind, which
 * makes the grid request its rows again through NeedDataSource.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_XeDiCongTac : System.Web.UI.Page
{
    /// <summary>
    /// Created per request in Page_Load; the handlers depend on it being set.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var data = db.DM_XeDiCongTacs;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            // Matches Ma, TenXe or MoTa by substring; search results are not ordered by ThuTu.
            RadGrid1.DataSource = (from o in data
                                   where (o.Ma.Contains(txtSearchKey.Text) || o.TenXe.Contains(txtSearchKey.Text) || o.MoTa.Contains(txtSearchKey.Text))
                                   select o).ToList();

        }
        else
        {
            // Without a key, rows are listed ascending by ThuTu.
            RadGrid1.DataSource = data.OrderBy(o=> o.ThuTu);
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
            // Once sort and grouping are cleared, the index is set to PageCount minus one, so 3
            // pages give index 2.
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
                    var deteleThuocTinh = db.DM_XeDiCongTacs.FirstOrDefault(o => o.Id == strKey);
                    db.DM_XeDiCongTacs.DeleteOnSubmit(deteleThuocTinh);
                }
                catch (Exception)
                {
                    // Any exception ends the handler before SubmitChanges, so no deletion from
                    // this click is saved.
                    return;
                }
            }
        }
        // All queued deletions are committed together, and then the grid rebinds.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
}
