/*
 * Edits the DM_HinhThucChuyens row named by the Id query value. Page_Load fills the form from that
 * row on the first request. On submit, the handler writes the boxes back through a fresh data
 * context and emits CloseAndRebind().
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;

public partial class Admin_DM_HinhThucChuyen_Edit : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // On postbacks the boxes keep the user's edits and are not reloaded from the database.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        DM_HinhThucChuyen d = db.DM_HinhThucChuyens.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtMa.Text = d.TenHinhChucChuyen;
        txtMoTa.Text = d.MoTa;
        txtThuTu.Text = d.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(d.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if ((txtMa.Text != null && txtMa.Text.Length > 0) && (txtThuTu.Text != null && txtThuTu.Text.Length > 0))
        {
            try
            {
                var db = new DataClassesDataContext();
                // This local context hides the field. The row it loads is tracked, so
                // SubmitChanges updates it without an insert.
                DM_HinhThucChuyen p = db.DM_HinhThucChuyens.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                p.TenHinhChucChuyen = txtMa.Text;
                p.MoTa = txtMoTa.Text;
                // A non-numeric sort order throws here. The catch writes the message, and no
                // change is saved.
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
