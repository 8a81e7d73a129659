/*
 * Shows the rows of the DM_TheLoaiSaches table in a Telerik RadGrid and supports text search,
 * AJAX-triggered refresh and deletion of selected rows. Page_Load creates a new data context on
 * every request, and every handler below uses it. The grid gets its rows through NeedDataSource
 * each time Rebind is called, so search, refresh and delete all end by rebinding instead of
 * assigning data themselves.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_TheLoaiSach : System.Web.UI.Page
{
    /// <summary>
    /// Created again on each request in Page_Load; the handlers below expect it to be set already.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var data = db.DM_TheLoaiSaches;       
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            // A non-empty key matches MaTheLoaiSach, TenTheLoai or MoTa anywhere in the text, and
            // ToList runs the query at once.
            RadGrid1.DataSource = (from o in data
                                   where (o.MaTheLoaiSach.Contains(txtSearchKey.Text) || o.TenTheLoai.Contains(txtSearchKey.Text) || o.MoTa.Contains(txtSearchKey.Text))
                                   select o).ToList();

        }
        else
        {
            RadGrid1.DataSource = data;
        }
    }



    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Clearing the user's sort and grouping before Rebind puts the rows back in
            // data-source order.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount is read before Rebind, so with 3 pages the index becomes 2, the last page.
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
                    var deteleThuocTinh = db.DM_TheLoaiSaches.FirstOrDefault(o => o.Id == strKey);
                    db.DM_TheLoaiSaches.DeleteOnSubmit(deteleThuocTinh);
                }
                catch (Exception)
                {
                    // If any selected row throws, the handler returns before SubmitChanges, so
                    // none of the deletions queued by this click are saved.
                    return;
                }
            }
        }
        // Every deletion queued in the loop is sent in this one call.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
}
