/*
 * Lists task groups in a Telerik grid, with optional text search and deletion of the selected
 * rows. Page_Load creates a new data context on every request, and NeedDataSource and the delete
 * handler both use it. The search button and client Ajax requests only call Rebind, which runs
 * NeedDataSource again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_NhomCongViec : System.Web.UI.Page
{


    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
    }

    protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        var lst = db.DM_NhomCongViecs;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            // The filter stays an IQueryable until ToList, so LINQ to SQL matches the key against
            // name or description in the database.
            RadGrid1.DataSource = lst.Where(o => o.TenNhomCongViec.Contains(this.txtSearchKey.Text) || o.MoTa.Contains(this.txtSearchKey.Text)).ToList();

        }
        else
        {
            RadGrid1.DataSource = lst;
        }
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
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
            // Moves to the last page before rebinding, using the page count from the grid's
            // current state.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (Telerik.Web.UI.GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                int Key;
                try
                {
                    Key = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.DM_NhomCongViecs.DeleteOnSubmit(db.DM_NhomCongViecs.FirstOrDefault(o => o.Id == Key));
                }
                catch (Exception)
                {
                    // A failure on any selected row returns before SubmitChanges, so none of the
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
