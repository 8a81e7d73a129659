/*
 * Fills a form from one DM_LaiXes row and saves it, either as a new row or over an existing one.
 * The query string sets the mode. With idx=edit, the row named by Id is loaded on the first
 * request and updated on submit. With idx=add, a row with the next Id is inserted. A successful
 * save registers the client call CloseAndRebind(). Missing or non-numeric input writes a message
 * to lblStatus and saves nothing.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
public partial class Admin_DM_LaiXe_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // New rows start with the status box checked. In edit mode, loadEdit replaces that
            // value with the stored one.
            cbTrangThai.Checked = true;
            if (Request.QueryString["idx"] != null && Request.QueryString["idx"] == "edit")
            {
                loadEdit();
            }
        }
    }
    private void loadEdit()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        var details = db.DM_LaiXes.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        // When no row matches the Id, the form is left empty and the client is asked to run
        // CloseAndRebind().
        if (details == null)
        {
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = details.Ma;
        txtName.Text = details.TenLaiXe;
        txtDiaChi.Text = details.DiaChi;
        txtDienThoai.Text = details.DienThoai;
        txtThuTu.Text = details.ThuTu.ToString();
        // If the stored status is null, Convert.ToBoolean yields false and the box shows
        // unchecked.
        cbTrangThai.Checked = Convert.ToBoolean(details.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_LaiXe details = new DM_LaiXe();
            if (Request.QueryString["idx"] != "edit")
            {
                // The new Id is one more than the highest Id in the table. With Ids 3 and 7 it
                // becomes 8. The Count check covers an empty table, which starts at 1.
                if (db.DM_LaiXes.Count() > 0)
                {
                    details.Id = db.DM_LaiXes.Max(o => o.Id) + 1;
                }
                else
                {
                    details.Id = 1;
                }
            }
            else
            {
                details = db.DM_LaiXes.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            details.Ma = txtMa.Text;
            details.TenLaiXe = txtName.Text;
            details.DiaChi = txtDiaChi.Text;
            details.DienThoai = txtDienThoai.Text;
            int thuTu;
            // ThuTu is parsed after the text fields are copied but before anything is queued or
            // submitted. A value such as "abc" therefore stops here and leaves the database
            // unchanged.
            if (!int.TryParse(txtThuTu.Text, out thuTu))
            {
                lblStatus.Text = "Thứ tự phải là số";
                return;
            }
            details.ThuTu = thuTu;
            details.TrangThai = cbTrangThai.Checked;
            // Insertion is queued only when idx is add. In edit mode the row fetched above is
            // already tracked by db, so SubmitChanges writes its changed fields.
            if (Request.QueryString["idx"] == "add")
            {
                db.DM_LaiXes.InsertOnSubmit(details);
            }
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            lblStatus.Text = "Bạn chưa nhập đủ các mục *";
        }
    }
}
