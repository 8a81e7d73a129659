/*
 * Inserts a new DM_DoKhan row from the form fields and, once it is saved, queues the client script
 * CloseAndRebind.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using System.Data.SqlClient;

public partial class Admin_DM_DoKhan_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Name, Ma and ThuTu must be non-empty, or the click does nothing. MoTa may be empty.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                DM_DoKhan item = new DM_DoKhan();
                // Id is the current maximum plus one: a maximum of 7 gives 8. An empty table gives
                // 1.
                if(db.DM_DoKhans.Count() > 0)
                    item.Id = db.DM_DoKhans.Max(o => o.Id) + 1;
                else
                    item.Id = 1;
                item.Ma = txtMa.Text;
                item.TenDoKhan = txtName.Text;
                item.MoTa = txtMoTa.Text;
                item.ThuTu = Convert.ToInt32(txtThuTu.Text);
                item.TrangThai = cbTrangThai.Checked;
                db.DM_DoKhans.InsertOnSubmit(item);               
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // A non-numeric ThuTu or a database error is written to the response instead, and
                // no script is queued.
                Response.Write(ex.Message);
            }
    }
}
