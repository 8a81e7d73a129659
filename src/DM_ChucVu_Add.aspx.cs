/*
 * Creates one DM_ChucVus record from code, name, order and status once the first three are filled
 * in. It saves the record, then registers CloseAndRebind to run in the browser.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_ChucVu_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
   
    protected void hlSubmit_Click(object sender, EventArgs e)
    { if (txtName.Text!=null  && txtName.Text.Length > 0 && txtMa.Text!=null  && txtMa.Text.Length > 0 && txtThuTu.Text!=null  && txtThuTu.Text.Length > 0)
        {
		try
        {
		
                DataClassesDataContext db = new DataClassesDataContext();
                DM_ChucVu obj = new DM_ChucVu();
                if (db.DM_ChucVus.Count() > 0)
                {
                    // The new Id is the largest existing Id plus one: Ids 3 and 9 give 10, and an
                    // empty table gives 1.
                    obj.Id = db.DM_ChucVus.Max(o => o.Id) + 1;
                }
                else
                {
                    obj.Id =1;
                }
                obj.MaChucVu = txtMa.Text;
                obj.TenChucVu = txtName.Text;
                // Order text that is not a number throws here, so the catch writes the message and
                // nothing is saved.
                obj.ThuTu = Convert.ToInt32(txtThuTu.Text);
                obj.TrangThai = cbTrangThai.Checked;
                db.DM_ChucVus.InsertOnSubmit(obj);
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }}
    }
}
