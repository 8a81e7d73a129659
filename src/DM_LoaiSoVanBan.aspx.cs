/*
 * Shows DM_LoaiSoVanBans rows in RadGrid1, lets the user filter them with a search box, and
 * deletes the selected rows. Page_Load creates the data context in db on every request.
 * NeedDataSource, the delete handler and the ajax handler all read db, so they rely on Page_Load
 * having run first. The search button and the ajax requests only call Rebind, which makes the grid
 * ask NeedDataSource for its data again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public partial class Admin_DM_LoaiSoVanBan : System.Web.UI.Page
{
    /// <summary>
    /// Holds one context for each request. Deletes are queued on it and then saved together.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
         db = new VOfficeProject.DataClassesDataContext();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var data = db.DM_LoaiSoVanBans;
        // A non-empty key matches code, name or description with Contains. Only the unfiltered
        // list is sorted by ThuTu; search results come back in query order.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = data
                .Where(o => o.MaLoaiSoVanBan.Contains(txtSearchKey.Text)
                    || o.TenLoaiSoVanBan.Contains(txtSearchKey.Text)
                    || o.MoTa.Contains(txtSearchKey.Text)
                    ).ToList();
        }
        else
        {
            RadGrid1.DataSource = data
                 .OrderBy(o => o.ThuTu);
        }

    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // Clears any sorting and grouping the user applied, so the grid shows the data in the
        // order NeedDataSource supplies.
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
            // Jumps to the last page. For example, with 4 pages, PageCount - 1 sets index 3.
            RadGrid1.MasterTableView.CurrentPageIndex =
                RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void hlXoa_Click(object sender, EventArgs e)
    {

        foreach (GridDataItem dataItem in RadGrid1.MasterTableView.Items)
        {
            if (dataItem.Selected == true)
            {
                // If a key conversion or a delete throws, the handler returns before
                // SubmitChanges. Nothing queued is saved and the grid is not rebound.
                try
                {
                    int strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                    var result = from lg in db.DM_LoaiSoVanBans
                                 where lg.Id == strKey
                                 select lg;
                    var objlg = result.FirstOrDefault();


                    db.DM_LoaiSoVanBans.DeleteOnSubmit(objlg);
                }
                catch (Exception)
                {
                    return;
                }

            }


        }
        // Saves every queued delete in one call, after the loop has checked all the rows on the
        // current page.
        db.SubmitChanges();

        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();

    }
}
