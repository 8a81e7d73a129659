/*
 * Inserts a DM_NhomCongs record from the dialog's code, name, description, order and status boxes,
 * then registers a startup call to the client function CloseAndRebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_NhomCong_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Status starts checked only on the first request, so an unchecked box that was posted
            // back is kept.
            cbTrangThai.Checked = true;

        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                var rs = new DM_NhomCong();
                if (db.DM_NhomCongs.Count() > 0)
                {
                    // The new Id is one more than the current maximum, e.g. existing Ids 1, 2 and
                    // 5 give 6; an empty table starts at 1.
                    rs.Id = db.DM_NhomCongs.Max(o => o.Id) + 1;
                }
                else
                {
                    rs.Id = 1;
                }
                rs.Ma = txtMa.Text;
                rs.Ten = txtName.Text;
                rs.MoTa = txtMoTa.Text;
                rs.ThuTu = Convert.ToInt32(txtThuTu.Text);
                rs.TrangThai = cbTrangThai.Checked;
                db.DM_NhomCongs.InsertOnSubmit(rs);
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // A non-numeric order value throws above and ends here, with the exception message
                // written into the response.
                Response.Write(ex.Message);
            }

        }
    }


}
