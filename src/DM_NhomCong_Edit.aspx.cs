/*
 * Edits the DM_NhomCongs row chosen by the Id query-string value. The first request fills the
 * boxes from that row. The submit reloads the row in a new data context, copies the fields back
 * and saves it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_NhomCong_Edit : System.Web.UI.Page
{

    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        if (!IsPostBack)
        {
            // Loading only on the first request keeps the user's posted edits from being
            // overwritten before hlSubmit_Click reads them.
            loadDetail();
        }
    }
    void loadDetail()
    {
        var rs = db.DM_NhomCongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = rs.Ten;
        txtMa.Text = rs.Ma;
        txtMoTa.Text = rs.MoTa;
        txtThuTu.Text = rs.ThuTu.ToString();
        // Convert.ToBoolean turns a null status into false.
        cbTrangThai.Checked = Convert.ToBoolean(rs.TrangThai);

    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                var rs = db.DM_NhomCongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));


                rs.Ma = txtMa.Text;
                rs.Ten = txtName.Text;
                rs.MoTa = txtMoTa.Text;
                // A non-numeric order value throws FormatException here, which is caught below
                // before SubmitChanges runs.
                rs.ThuTu = Convert.ToInt32(txtThuTu.Text);
                rs.TrangThai = cbTrangThai.Checked;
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
