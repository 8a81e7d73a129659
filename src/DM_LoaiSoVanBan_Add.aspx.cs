/*
 * Builds a new DM_LoaiSoVanBan from the form and saves it. On success it asks the browser to run
 * CloseAndRebind. The status box is checked only on the first load, so a postback keeps the user's
 * choice.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_LoaiSoVanBan_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            cbTrangThai.Checked = true;
        }
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Only the code and the order are required here; an empty name is stored as typed.
        if (txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                var obj = new VOfficeProject.DM_LoaiSoVanBan();

                // The new Id is the largest existing Id plus one, so Ids 2, 5 and 9 give 10. An
                // empty table starts at 1.
                if (db.DM_LoaiSoVanBans.Count() > 0)
                {
                    obj.Id = db.DM_LoaiSoVanBans.Max(o => o.Id) + 1;
                }
                else
                {
                    obj.Id = 1;
                }

                obj.TenLoaiSoVanBan = txtName.Text;
                obj.MaLoaiSoVanBan = txtMa.Text;
                obj.MoTa = txtMoTa.Text;

                // A non-numeric order makes Convert.ToInt32 throw. The catch writes the message
                // into the response, and nothing is inserted.
                obj.ThuTu = Convert.ToInt32(txtThuTu.Text);
                obj.TrangThai = cbTrangThai.Checked;

                db.DM_LoaiSoVanBans.InsertOnSubmit(obj);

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
