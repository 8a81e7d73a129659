/*
 * Adds a DM_LoaiHoSo record. The status box starts checked. On submit, the handler checks the
 * required fields, computes the Id, inserts the row and registers a CloseAndRebind call for the
 * client page. Any exception message is written to the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_LoaiHoSo_Add : System.Web.UI.Page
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
                DM_LoaiHoSo newItem = new DM_LoaiHoSo();
                // The new Id is the largest existing Id plus one, so Ids 2 and 5 give 6; an empty
                // table starts at 1.
                if (db.DM_LoaiHoSos.Count() > 0)
                {
                    newItem.Id = db.DM_LoaiHoSos.Max(o => o.Id) + 1;
                }
                else
                {
                    newItem.Id = 1;
                }

                newItem.MaLoaiHoSo = txtMa.Text;
                newItem.TenLoaiHoSo = txtName.Text;
                newItem.MoTa = txtMoTa.Text;
                // Order text that is not a number throws here, so the row is never queued for
                // insert.
                newItem.ThuTu = Convert.ToInt32(txtThuTu.Text);
                newItem.TrangThai = cbTrangThai.Checked;
                db.DM_LoaiHoSos.InsertOnSubmit(newItem);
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
