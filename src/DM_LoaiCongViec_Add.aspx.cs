/*
 * Adds one DM_LoaiCongViecs row from the form. The first request checks the status box. On submit
 * the handler validates the required fields, assigns the next Id, copies the inputs and saves
 * them. It then registers CloseAndRebind() on success or writes the exception message on failure.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
public partial class Admin_DM_LoaiCongViec_Add : System.Web.UI.Page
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
        // When any of the name, code or order fields is empty, the handler skips everything and
        // shows no message.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                DM_LoaiCongViec details = new DM_LoaiCongViec();
                // The next Id is the highest existing Id plus one, so Ids 2 and 9 give 10. The
                // Count check covers an empty table, which gets Id 1.
                if (db.DM_LoaiCongViecs.Count() > 0)
                {
                    details.Id = db.DM_LoaiCongViecs.Max(o => o.Id) + 1;
                }
                else
                {
                    details.Id = 1;
                }
                details.MaLoaiCongViec = txtMa.Text;
                details.TenLoaiCongViec = txtName.Text;
                details.MoTa = txtMoTa.Text;
                // Text such as "x" in the order field makes Convert.ToInt32 throw before the
                // insert is queued. The catch writes the message, and nothing is saved.
                details.ThuTu = Convert.ToInt32(txtThuTu.Text);
                details.TrangThai = cbTrangThai.Checked;

                db.DM_LoaiCongViecs.InsertOnSubmit(details);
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
