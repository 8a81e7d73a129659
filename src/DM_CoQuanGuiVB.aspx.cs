/*
 * Lists the sending-agency records in a Telerik grid with a search box, reloads the grid on Ajax
 * requests, and deletes the rows the user has selected. Page_Load creates one data context per
 * request, and every later handler reads and writes through that shared field. NeedDataSource
 * copies each database row into a display object and fills in the province name. The search,
 * reload and delete handlers all end in Rebind, so the grid asks for this source again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Data;
using System.Data.Linq;
using System.Web.Security;
using System.Xml.Serialization;
using System.Web.SessionState;
using System.Data.OleDb;
using VOfficeProject;

public partial class Admin_DM_CoQuanGuiVB : System.Web.UI.Page
{
    /// <summary>
    /// Created anew on every request in Page_Load, which runs before the grid and button events, so
    /// each handler finds it ready.
    /// </summary>
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
      
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
       
            var Details = db.DM_CoQuanGuiVBs;
            List<clasDM_CoQuanGuiVB> liDetails = new List<clasDM_CoQuanGuiVB>();
            var allTinhThanh = db.DM_TinhThanhs;
            foreach (DM_CoQuanGuiVB item in Details)
            {
                
               
                clasDM_CoQuanGuiVB ite = new clasDM_CoQuanGuiVB();
                ite.Id = item.Id;
                ite.MaDonVi = item.MaDonVi;
                ite.TenDonVi = item.TenCoQuanDonVi;
                ite.TenNguoiLienHe = item.TenNguoiLienHe;
                // The province name is found by matching the row's ThuocTinhThanhId against the
                // province table.
                ite.TenTinhThanh = allTinhThanh.FirstOrDefault(o => o.Id== item.ThuocTinhThanhId).TenTinhThanh;
                ite.TrangThai = Convert.ToBoolean(item.TrangThai);
                ite.DT = item.DienThoai;
                ite.Email = item.Email;

                liDetails.Add(ite);
            }
        // The filter runs in memory after every row is built and is case-sensitive: the key "SO"
        // matches the code "SO-01" but not "so-01". An empty box shows all rows.
        if (txtSearchKey.Text!=null&&txtSearchKey.Text.Length>0){
            RadGrid1.DataSource = liDetails.Where(o => o.MaDonVi.Contains(txtSearchKey.Text)||o.TenDonVi.Contains(txtSearchKey.Text)).ToList();
        }
        else
        RadGrid1.DataSource = liDetails;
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
            // Moves to the last page before rebinding; with 3 pages the index becomes 2.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Deletions are only queued here. If any selected row throws, the method returns before
        // SubmitChanges, so none of them are saved and the grid is not rebound.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                   
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    db.DM_CoQuanGuiVBs.DeleteOnSubmit(db.DM_CoQuanGuiVBs.FirstOrDefault(o => o.Id==strKey));
                    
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
