/*
 * Edits or adds one DM_Role row in a form driven by the query string: idx chooses "add" or "edit"
 * and Id gives the key. The first load checks the status box and, when editing, loadEdit fills the
 * fields from the stored row. hlSubmit_Click validates the input, creates or loads the row, saves
 * it and registers a startup call to CloseAndRebind on the client.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.Linq;
using VOfficeProject;

public partial class Admin_DM_Role_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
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
        // An Id with no matching row calls CloseAndRebind and leaves the fields unfilled.
        DM_Role item = db.DM_Roles.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        if (item == null)
        {
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = item.Ma;
        txtName.Text = item.Ten;
        txtMoTa.Text = item.MoTa;
        txtThuTu.Text = item.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(item.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Ma, Ten and ThuTu are required; MoTa can be empty.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();            
            DM_Role item = new DM_Role();
            if (Request.QueryString["idx"] != "edit")
            {
                // New rows take the highest Id plus one, or 1 when the table is empty, so Ids 3
                // and 9 give 10.
                if (db.DM_Roles.Count() > 0)
                {
                    item.Id = db.DM_Roles.Max(o => o.Id) + 1;
                }
                else
                {
                    item.Id = 1;
                }
            }
            else
            {
                item = db.DM_Roles.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }

            item.Ma = txtMa.Text;
            item.Ten = txtName.Text;
            item.MoTa = txtMoTa.Text;
            int thuTu;
            // A ThuTu that is not an integer stops here, before SubmitChanges, so the row is not
            // saved.
            if (!int.TryParse(txtThuTu.Text, out thuTu))
            {
                lblStatus.Text = "Thứ tự phải là số";
                return;
            }
            item.ThuTu = thuTu;
            item.TrangThai = cbTrangThai.Checked;

            // Insertion happens only for "add"; an edited row fetched by FirstOrDefault is already
            // tracked, and SubmitChanges updates it.
            if (Request.QueryString["idx"] == "add")
            {
                db.DM_Roles.InsertOnSubmit(item);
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
