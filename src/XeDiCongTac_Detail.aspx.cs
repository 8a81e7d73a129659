/*
 * Add and edit form for one DM_XeDiCongTacs row, chosen by the idx query value. On the first GET,
 * Page_Load ticks the status box and, when idx=edit, loadEdit fills code, name, description, order
 * and status from the row whose Id comes from the query string. hlSubmit_Click requires code, name
 * and order, prepares a new or existing entity, copies the fields into it and saves. After a
 * successful save, or when the row to edit does not exist, the CloseAndRebind startup script is
 * registered.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_XeDiCongTac_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // New records start as active; loadEdit replaces this value when editing.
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
        var query = db.DM_XeDiCongTacs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        if (query == null)
        {
            // Row not found: the CloseAndRebind script runs in the browser and the fields stay
            // empty.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = query.Ma;
        txtName.Text = query.TenXe;
        txtMoTa.Text = query.MoTa;
        txtThuTu.Text = query.ThuTu.ToString();
        // Convert.ToBoolean maps the stored TrangThai value to the checkbox.
        cbTrangThai.Checked = Convert.ToBoolean(query.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // MoTa is optional; code, name and order must all be non-empty.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_XeDiCongTac data = new DM_XeDiCongTac();
            if (Request.QueryString["idx"] != "edit")
            {
                if (db.DM_XeDiCongTacs.Count() > 0)
                {
                    // The next Id is the maximum plus one: if the highest is 12, the new row gets
                    // 13; an empty table starts at 1.
                    data.Id = db.DM_XeDiCongTacs.Max(o => o.Id) + 1;
                }
                else
                {
                    data.Id = 1;
                }
            }
            else
            {
                // The fetched row is tracked by this context, so its changes are saved by
                // SubmitChanges alone.
                data = db.DM_XeDiCongTacs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            data.Ma = txtMa.Text;          
            data.TenXe = txtName.Text;
            data.MoTa = txtMoTa.Text;
            int thuTu;
            if (!int.TryParse(txtThuTu.Text, out thuTu))
            {
                lblStatus.Text = "Thứ tự phải là số";
                // Nothing is saved: the method leaves before SubmitChanges, even though some
                // fields were already copied.
                return;
            }
            data.ThuTu = thuTu;
            data.TrangThai = cbTrangThai.Checked;
            // Only idx=add queues an insert; an entity that was never inserted stays untracked and
            // is not written.
            if (Request.QueryString["idx"] == "add") {
                db.DM_XeDiCongTacs.InsertOnSubmit(data);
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
