/*
 * Edits an existing receiving-agency record identified by the Id in the query string. The first
 * request binds the province and parent combo boxes and copies the stored values into the form. On
 * submit, the record is loaded again in a new data context, updated from the form and saved. The
 * parent combo carries a placeholder with value "0", which both methods treat as no parent.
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

public partial class Admin_DM_CoQuanNhanVB_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loading only on the first request keeps what the user typed. Doing it on the postback
        // would overwrite the form before hlSubmit_Click reads it.
        if (!IsPostBack)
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
        rcbDonViCha.DataSource = db.DM_CoQuanNhanVBs;
        rcbDonViCha.DataValueField = "Id";
        rcbDonViCha.DataTextField = "TenCoQuanDonVi";
        // Both combos are bound before the record is read so that their SelectedValue can be set
        // from it below.
        rcbDonViCha.DataBind();

        var detail = db.DM_CoQuanNhanVBs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = detail.TenCoQuanDonVi;
        txtMa.Text = detail.MaDonVi;
        txtMoTa.Text = detail.GhiChu;
        rcbTinhThanh.SelectedValue = detail.ThuocTinhThanhId.ToString();
        // A record without a parent leaves the parent combo's selection untouched.
        if(detail.ParentID!=null)
        {
            rcbDonViCha.SelectedValue = detail.ParentID.ToString();
        }    
        txtDienThoai.Text = detail.DienThoai;
        txtFax.Text = detail.Fax;
        txtEmail.Text = detail.Email;
        txtWebsite.Text = detail.Websites;
        txtTenNguoiLienHe.Text = detail.TenNguoiLienHe;
        txtThuTu.Text = detail.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(detail.TrangThai);
    }

    /// <summary>
    /// Runs when DataBind fills rcbDonViCha and puts the "0" placeholder ahead of the real records.
    /// </summary>
    protected void rcbDonViCha_DataBound(object sender, EventArgs e)
    {
        ((RadComboBox)sender).Items.Insert(0, new RadComboBoxItem("---Chọn đơn vị cha---", "0"));
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {

        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0 && txtTenNguoiLienHe.Text != null && txtTenNguoiLienHe.Text.Length > 0)
        {

            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                // The Id is read from the query string again because this postback reloads the
                // record in a fresh context.
                DM_CoQuanNhanVB ite = db.DM_CoQuanNhanVBs.FirstOrDefault(o=>o.Id== Convert.ToInt32(Request.QueryString["Id"]));
               
               
                ite.MaDonVi = txtMa.Text;
                ite.TenCoQuanDonVi = txtName.Text;
                ite.ThuocTinhThanhId = Convert.ToInt32(rcbTinhThanh.SelectedValue);
                ite.DienThoai = txtDienThoai.Text;
                // Choosing the placeholder removes the parent, as on the add page.
                if(rcbDonViCha.SelectedValue!=null&& rcbDonViCha.SelectedValue != "" && rcbDonViCha.SelectedValue != "0")
                {
                    ite.ParentID = Convert.ToInt32(rcbDonViCha.SelectedValue);
                }    
                else ite.ParentID = null;
                ite.Fax = txtFax.Text;
                ite.Email = txtEmail.Text;
                ite.Websites = txtWebsite.Text;
                ite.GhiChu = txtMoTa.Text;
                ite.TenNguoiLienHe = txtTenNguoiLienHe.Text;
                ite.ThuTu = Convert.ToInt32(txtThuTu.Text);
                ite.TrangThai = cbTrangThai.Checked;
               
                // The tracked entity was changed in place, so SubmitChanges writes the update
                // without an insert call.
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);

            }
            catch (Exception ex)
            {
                // A non-numeric order such as "x" ends here: the message is written and the close
                // script is not registered.
                Response.Write(ex.Message);
            }



        }
    }
}
