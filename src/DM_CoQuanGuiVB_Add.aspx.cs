/*
 * Adds a new sending-agency record from a form. On first load it fills the province combo box; on
 * submit it checks the required fields, builds the entity with the next Id after the current
 * maximum, and inserts it. Success or failure is then reported back to the browser.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_CoQuanGuiVB_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's province choice intact for the submit
        // postback.
        if(!IsPostBack)
        {
            loadDetail();
        }    
    }

    private void loadDetail()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        rcbTinhThanh.DataSource = db.DM_TinhThanhs;
        rcbTinhThanh.DataValueField = "Id";
        rcbTinhThanh.DataTextField = "TenTinhThanh";
        rcbTinhThanh.DataBind();
       
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
       
        // Name, code, order and contact name must be non-empty, and other fields may be blank. If
        // any required field is empty, nothing happens.
        if(txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0&&txtTenNguoiLienHe.Text!=null&&txtTenNguoiLienHe.Text.Length>0)
        {
           
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                DM_CoQuanGuiVB ite = new DM_CoQuanGuiVB();
              
                // Existing Ids 3 and 7 give 8, and an empty table gives 1.
                if (db.DM_CoQuanGuiVBs.Count()>0)
                {
                    ite.Id = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                }
                else
                {
                    ite.Id = 1;
                }
                ite.MaDonVi = txtMa.Text;
                ite.TenCoQuanDonVi = txtName.Text;
                ite.ThuocTinhThanhId = Convert.ToInt32(rcbTinhThanh.SelectedValue);
                ite.DienThoai = txtDienThoai.Text;
                ite.Fax = txtFax.Text;
                ite.Email = txtEmail.Text;
                ite.Websites = txtWebsite.Text;
                ite.GhiChu = txtMoTa.Text;
                ite.TenNguoiLienHe = txtTenNguoiLienHe.Text;
                // A non-numeric order such as "a" throws here, and the catch writes the message
                // instead of saving.
                ite.ThuTu = Convert.ToInt32(txtThuTu.Text);
                ite.TrangThai = cbTrangThai.Checked;
                db.DM_CoQuanGuiVBs.InsertOnSubmit(ite);
                db.SubmitChanges();
                // Registered only after a successful save; on error the message is written and no
                // script runs.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);

            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
           

            
        }
    }
}
