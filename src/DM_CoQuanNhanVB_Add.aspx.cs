/*
 * Adds a new receiving-agency record. On first load it fills the province combo and a parent combo
 * that lists the existing records, and a placeholder item is inserted at the top when the parent
 * combo is bound. On submit it checks the required fields, gives the record the next Id after the
 * current maximum, and sets ParentID only when a real parent was chosen. It then saves and tells
 * the browser to run CloseAndRebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_CoQuanNhanVB_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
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
        // DataBind raises DataBound, so the placeholder with value "0" is added after the real
        // records are loaded.
        rcbDonViCha.DataSource = db.DM_CoQuanNhanVBs;
        rcbDonViCha.DataValueField = "Id";
        rcbDonViCha.DataTextField = "TenCoQuanDonVi";
        rcbDonViCha.DataBind();
    }

    /// <summary>
    /// Inserting at index 0 puts the placeholder first; its value "0" is what the submit handler
    /// reads as no parent.
    /// </summary>
    protected void rcbDonViCha_DataBound(object sender, EventArgs e)
    {
        ((RadComboBox)sender).Items.Insert(0, new RadComboBoxItem("---Chọn đơn vị cha---", "0"));
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
       
        if(txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0&&txtTenNguoiLienHe.Text!=null&&txtTenNguoiLienHe.Text.Length>0)
        {
           
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                DM_CoQuanNhanVB ite = new DM_CoQuanNhanVB();
              
                // Existing Ids 2 and 5 give 6, and an empty table gives 1.
                if (db.DM_CoQuanNhanVBs.Count()>0)
                {
                    ite.Id = db.DM_CoQuanNhanVBs.Max(o => o.Id) + 1;
                }
                else
                {
                    ite.Id = 1;
                }
                ite.MaDonVi = txtMa.Text;
                ite.TenCoQuanDonVi = txtName.Text;
                ite.ThuocTinhThanhId = Convert.ToInt32(rcbTinhThanh.SelectedValue);
                ite.DienThoai = txtDienThoai.Text;
                // Null, empty or the placeholder value "0" all leave ParentID unset, which makes
                // the record top-level.
                if (rcbDonViCha.SelectedValue != null && rcbDonViCha.SelectedValue != "" && rcbDonViCha.SelectedValue != "0")
                {
                    ite.ParentID = Convert.ToInt32(rcbDonViCha.SelectedValue);
                }    
                ite.Fax = txtFax.Text;
                ite.Email = txtEmail.Text;
                ite.Websites = txtWebsite.Text;
                ite.GhiChu = txtMoTa.Text;
                ite.TenNguoiLienHe = txtTenNguoiLienHe.Text;
                ite.ThuTu = Convert.ToInt32(txtThuTu.Text);
                ite.TrangThai = cbTrangThai.Checked;
                
                db.DM_CoQuanNhanVBs.InsertOnSubmit(ite);
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);

            }
            catch (Exception ex)
            {
                // Conversion and save errors, such as a non-numeric order, end here with the
                // message written to the page.
                Response.Write(ex.Message);
            }
           

            
        }
    }
}
