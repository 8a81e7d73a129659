/*
 * Inserts one DM_KieuGiaoBans row from the dialog's boxes. On success it emits a CloseAndRebind()
 * startup script, and on an exception it writes the message into the response.
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;

public partial class Admin_DM_KieuGiaoBan_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // New entries start with the status box checked.
            cbTrangThai.Checked = true;
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Name, code and sort order must all be non-empty. Otherwise the click does nothing and
        // shows no message.
        if ((txtName.Text != null && txtName.Text.Length > 0) && (txtMa.Text != null && txtMa.Text.Length > 0) && (txtThuTu.Text != null && txtThuTu.Text.Length > 0))
        {
            try
            {
                var db = new DataClassesDataContext();
                DM_KieuGiaoBan p = new DM_KieuGiaoBan();
                if (db.DM_KieuGiaoBans.Count() > 0)
                {
                    // The new Id is the current maximum plus one: Ids 1, 4 and 5 give 6. An empty
                    // table gives 1.
                    p.Id = db.DM_KieuGiaoBans.Max(o => o.Id) + 1;
                }
                else
                {
                    p.Id = 1;
                }
                p.MaKieuGiaoBan = txtMa.Text;
                p.TenKieuGiaoBan = txtName.Text;
                p.MoTa = txtMoTa.Text;
                // Non-numeric text throws here, before InsertOnSubmit, so no row is added.
                p.ThuTu = Convert.ToInt32(txtThuTu.Text);
                p.TrangThai = cbTrangThai.Checked;

                db.DM_KieuGiaoBans.InsertOnSubmit(p);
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
