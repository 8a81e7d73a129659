/*
 * Edits the DM_KieuGiaoBans row named by the Id query value. Page_Load copies the row into the
 * form on the first request only. On submit, the handler writes the boxes back to that row through
 * a fresh data context and emits CloseAndRebind().
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;

public partial class Admin_DM_KieuGiaoBan_Edit : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // On postbacks the user's edits stay in the boxes instead of being overwritten from the
        // database.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // A missing Id converts to 0, which looks up Id 0.
        DM_KieuGiaoBan d = db.DM_KieuGiaoBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = d.TenKieuGiaoBan;
        txtMa.Text = d.MaKieuGiaoBan;
        txtMoTa.Text = d.MoTa;
        txtThuTu.Text = d.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(d.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if ((txtName.Text != null && txtName.Text.Length > 0) && (txtMa.Text != null && txtMa.Text.Length > 0) && (txtThuTu.Text != null && txtThuTu.Text.Length > 0))
        {
            try
            {
                var db = new DataClassesDataContext();
                // The local context hides the field. The row it loads is tracked, so SubmitChanges
                // updates it.
                DM_KieuGiaoBan p = db.DM_KieuGiaoBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                p.MaKieuGiaoBan = txtMa.Text;
                p.TenKieuGiaoBan = txtName.Text;
                p.MoTa = txtMoTa.Text;
                // A non-numeric sort order throws here. The catch writes the message, and nothing
                // is saved.
                p.ThuTu = Convert.ToInt32(txtThuTu.Text);
                p.TrangThai = cbTrangThai.Checked;

                db.SubmitChanges();
                ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }
    }
}
