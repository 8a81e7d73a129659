/*
 * Lists departments in a Telerik grid, with search and deletion of the selected ones.
 * NeedDataSource copies every DM_PhongBans row into a clsPhongBan object, filters the list in
 * memory by the search key and binds the result. The search button and client Ajax requests rebind
 * the grid, which runs NeedDataSource again. Page_Load creates the data context on each request,
 * and the bind and delete handlers share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_PhongBan : System.Web.UI.Page
{


    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
    }

    protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        var datas = new List<clsPhongBan>();
        foreach (var rec in db.DM_PhongBans)
        {
            var rs = new clsPhongBan();
            rs.Id = rec.Id;
            rs.MaPhongBan = rec.MaPhongBan;
            rs.TenPhongBan = rec.TenPhongBan;
            rs.DienThoai = rec.DienThoai;
            rs.Email = rec.Email;
            rs.TenNguoiLienHe = rec.TenNguoiLienHe;
            // Convert.ToBoolean turns null flags into false.
            rs.TrangThai = Convert.ToBoolean(rec.TrangThai);
            rs.IsDang = Convert.ToBoolean(rec.IsDang);
            rs.ThuTu = rec.ThuTu.Value;
            datas.Add(rs);
        }

        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            // The filter runs in memory on the copied list, so Contains is an ordinal,
            // case-sensitive match on code, name or contact.
            RadGrid1.DataSource = datas.ToList().Where(o => o.MaPhongBan.Contains(this.txtSearchKey.Text) || o.TenPhongBan.Contains(this.txtSearchKey.Text) || o.TenNguoiLienHe.Contains(this.txtSearchKey.Text)).ToList();
        }
        else
        {
            // Only the unfiltered list is ordered by ThuTu; search results keep the order in which
            // the rows were read.
            RadGrid1.DataSource = datas.OrderBy(o => o.ThuTu);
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
                    db.DM_PhongBans.DeleteOnSubmit(db.DM_PhongBans.FirstOrDefault(o => o.Id == Key));
                }
                catch (Exception)
                {
                    // Returning here skips SubmitChanges, so a failure on any selected row leaves
                    // every deletion unsaved.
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
