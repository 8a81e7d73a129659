/*
 * Edit form for one DM_TinhThanhs row, used both to add and to edit, depending on the idx query
 * value. On the first GET, Page_Load ticks the status box and, for idx=edit, fills the fields from
 * the row chosen by the Id query value. hlSubmit_Click checks the inputs, builds a new entity or
 * loads the existing one, copies the fields into it and saves. After a successful save, or when
 * the row to edit is not found, it registers the CloseAndRebind startup script.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_TinhThanh_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Default for new rows; loadEdit overwrites it when editing.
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
        var query = db.DM_TinhThanhs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        if (query == null)
        {
            // No matching row: the CloseAndRebind script runs in the browser instead of showing
            // empty fields.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = query.Ma_TinhThanh;
        txtName.Text = query.TenTinhThanh;
        txtThuTu.Text = query.ThuTu.ToString();
        // Convert.ToBoolean turns the stored TrangThai value into the checkbox state.
        cbTrangThai.Checked = Convert.ToBoolean(query.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // The name, code and order fields must all be non-empty, or only the status message is
        // shown.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_TinhThanh data = new DM_TinhThanh();
            if (Request.QueryString["idx"] != "edit")
            {
                if (db.DM_TinhThanhs.Count() > 0)
                {
                    // New Ids are the current maximum plus one: a largest Id of 7 gives 8, and an
                    // empty table gives 1.
                    data.Id = db.DM_TinhThanhs.Max(o => o.Id) + 1;
                }
                else
                {
                    data.Id = 1;
                }
            }
            else
            {
                // The loaded row is tracked by this context, so SubmitChanges updates it without
                // InsertOnSubmit.
                data = db.DM_TinhThanhs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            data.Ma_TinhThanh = txtMa.Text;          
            data.TenTinhThanh = txtName.Text;            
            int thuTu;
            if (!int.TryParse(txtThuTu.Text, out thuTu))
            {
                lblStatus.Text = "Thứ tự phải là số";
                // Returns before SubmitChanges, so the values already copied into data are not
                // saved.
                return;
            }
            data.ThuTu = thuTu;
            data.TrangThai = cbTrangThai.Checked;
            // Only idx=add queues the new entity; an entity that was never inserted is not
            // tracked, and SubmitChanges writes nothing for it.
            if (Request.QueryString["idx"] == "add") {
                db.DM_TinhThanhs.InsertOnSubmit(data);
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
