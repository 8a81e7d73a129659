/*
 * Edits one DM_DoMat row picked by the Id query-string value. loadDetail fills the form on the
 * first load only. hlSubmit_Click reloads the row in a fresh data context, copies the form back
 * and saves it.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using System.Data.SqlClient;

public partial class Admin_DM_DoMat_Edit : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // On postbacks the form keeps the user's edits, so it is only filled when the page first
        // loads.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }   

    
    private void loadDetail()
    {
        // With no Id in the query string, the lookup uses 0.
        DM_DoMat item = db.DM_DoMats.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = item.TenDoMat;
        txtMa.Text = item.Ma;
        txtMoTa.Text = item.MoTa;
        txtThuTu.Text = item.ThuTu.ToString();
        // A null TrangThai becomes false, so the box starts unchecked.
        cbTrangThai.Checked = Convert.ToBoolean(item.TrangThai);        
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                // The row is loaded again in this local context so that its change tracking covers
                // the assignments below.
                DM_DoMat item = db.DM_DoMats.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                item.Ma = txtMa.Text;
                item.TenDoMat = txtName.Text;
                item.MoTa = txtMoTa.Text;
                item.ThuTu = Convert.ToInt32(txtThuTu.Text);
                item.TrangThai = cbTrangThai.Checked;
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // Errors, such as a non-numeric ThuTu or no row for the Id, go to the response,
                // and CloseAndRebind is not queued.
                Response.Write(ex.Message);
            }
    }
}
