/*
 * Edits the DM_CapKies record whose Id is in the query string. On the first request the form is
 * filled from that record. On submit the record is loaded again by the same Id in a fresh context,
 * the form values are copied onto it and it is saved.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_CapKy_Edit : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // Filling the form only on the first request stops the stored values from overwriting what
        // the user typed before posting back.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    void loadDetail()
    {
        DM_CapKy obj = db.DM_CapKies.FirstOrDefault(o=>o.Id==Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = obj.TenCapKy;
        txtMa.Text = obj.MaCapKy;
        txtMoTa.Text = obj.MoTa;
        txtThuTu.Text = obj.ThuTu.ToString();
        // Convert.ToBoolean turns a null status into false, so the box stays unchecked.
        cbTrangThai.Checked = Convert.ToBoolean(obj.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text!=null  && txtName.Text.Length > 0 && txtMa.Text!=null  && txtMa.Text.Length > 0 && txtThuTu.Text!=null  && txtThuTu.Text.Length > 0)
        {
		try
        {
		
                DataClassesDataContext db = new DataClassesDataContext();
                DM_CapKy obj = db.DM_CapKies.FirstOrDefault(o=>o.Id==Convert.ToInt32(Request.QueryString["Id"]));
                obj.MaCapKy = txtMa.Text;
                obj.TenCapKy = txtName.Text;
                obj.MoTa = txtMoTa.Text;
                obj.ThuTu = Convert.ToInt32(txtThuTu.Text);
                obj.TrangThai = cbTrangThai.Checked;
                db.SubmitChanges();
                // This runs only after SubmitChanges succeeds; if the save fails, the error
                // message is written instead.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }}
    }
}
