/*
 * Creates a DM_LoaiGiaoBan record from a form. The status box starts checked on the first request.
 * On submit, the handler checks the required fields, assigns the next Id itself, inserts the row
 * and asks the client page to close and rebind. If anything throws, the message is written to the
 * response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_LoaiGiaoBant_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
            cbTrangThai.Checked = true;
        }
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text!=null && txtMa.Text.Length>0 && txtThuTu.Text!=null && txtThuTu.Text.Length>0)
        {
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                DM_LoaiGiaoBan newItem = new DM_LoaiGiaoBan();
                // The Id is set here rather than by the database: it is one more than the largest
                // existing Id, so Ids 3 and 7 give 8, or 0 when the table is empty.
                if (db.DM_LoaiGiaoBans.Count() > 0)
                {
                    newItem.Id = db.DM_LoaiGiaoBans.Max(o => o.Id) + 1;
                }
                else
                {
                    newItem.Id = 0;
                }
                
                newItem.MaLoaiGiaoBan = txtMa.Text;
                newItem.TenLoaiGiaoBan = txtName.Text;
                newItem.MoTa = txtMoTa.Text;
                newItem.GiaoBanTheoValue=rcbGBtheo.SelectedValue;
                // Order text that is not a number throws before InsertOnSubmit, so the catch
                // writes the error and nothing is inserted.
                newItem.ThuTu = Convert.ToInt32(txtThuTu.Text);
                newItem.TrangThai = cbTrangThai.Checked;
                db.DM_LoaiGiaoBans.InsertOnSubmit(newItem);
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
