/*
 * Edits the DM_LoaiCongViecs row named by the Id in the query string. On the first request,
 * loadDetail reads that row through the context that Page_Load stores in db and fills the form. On
 * submit, a new local context fetches the row again, applies the form values and saves them.
 * Exceptions in that step are written into the response.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
public partial class Admin_DM_LoaiCongViec_Edit : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // When no row has that Id, details is null. Reading its first field then throws, and that
        // read is not inside a try.
        var details = db.DM_LoaiCongViecs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = details.TenLoaiCongViec;
        txtMa.Text = details.MaLoaiCongViec;
        txtMoTa.Text = details.MoTa;
        txtThuTu.Text = details.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(details.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                // This local context hides the db field. The fetched row is tracked by it, so
                // SubmitChanges writes the changed fields back.
                DataClassesDataContext db = new DataClassesDataContext();
                var details = db.DM_LoaiCongViecs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                details.MaLoaiCongViec = txtMa.Text;
                details.TenLoaiCongViec = txtName.Text;
                details.MoTa = txtMoTa.Text;
                // A non-numeric order throws here, before SubmitChanges runs. The catch writes the
                // message, and the stored row keeps its previous values.
                details.ThuTu = Convert.ToInt32(txtThuTu.Text);
                details.TrangThai = cbTrangThai.Checked;
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }
    }
}
