/*
 * Inserts one DM_HinhThucChuyens row from the dialog's boxes. On success it emits a
 * CloseAndRebind() startup script, and on an exception it writes the message into the response.
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;

public partial class Admin_DM_HinhThucChuyen_Add : System.Web.UI.Page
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
        // Only the name and sort order are required. With either empty, the click does nothing and
        // shows no message.
        if ((txtMa.Text != null && txtMa.Text.Length > 0) && (txtThuTu.Text != null && txtThuTu.Text.Length > 0))
        {
            try
            {
                var db = new DataClassesDataContext();
                DM_HinhThucChuyen p = new DM_HinhThucChuyen();
                if (db.DM_HinhThucChuyens.Count() > 0)
                {
                    // The new Id is the current maximum plus one, or 1 when the table is empty.
                    p.Id = db.DM_HinhThucChuyens.Max(o => o.Id) + 1;
                }
                else
                {
                    p.Id = 1;
                }
                p.TenHinhChucChuyen = txtMa.Text;
                p.MoTa = txtMoTa.Text;
                // Non-numeric text throws here, before InsertOnSubmit, so nothing is saved and the
                // catch writes the message.
                p.ThuTu = Convert.ToInt32(txtThuTu.Text);
                p.TrangThai = cbTrangThai.Checked;

                db.DM_HinhThucChuyens.InsertOnSubmit(p);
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
