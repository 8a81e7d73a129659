/*
 * Adds or edits a DM_LoaiSoPhatHanh record on one page. The idx query-string value picks the mode.
 * With idx "edit", the first request fills the form from the record named by Id and closes the
 * dialog if that record is missing. On submit, the handler builds a new record or reloads the
 * existing one, validates the order field as a number, inserts only in add mode, saves, and asks
 * the client page to close and rebind. Messages about missing or invalid input go to lblStatus.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_LoaiSoPhatHanh_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The status box starts checked; in edit mode loadEdit then replaces it with the
            // stored value.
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
        DM_LoaiSoPhatHanh item = db.DM_LoaiSoPhatHanhs.FirstOrDefault(o => o.Id== Convert.ToInt32(Request.QueryString["Id"]));
        // A missing record closes the dialog through CloseAndRebind instead of filling the form.
        if(item==null)
        {
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = item.MaLoaiSoPhatHanh;
        txtName.Text = item.TenLoaiSoPhatHanh;
        txtMoTa.Text = item.MoTa;
        txtThuTu.Text = item.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(item.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text!=null && txtMa.Text.Length>0 && txtThuTu.Text!=null && txtThuTu.Text.Length>0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_LoaiSoPhatHanh newItem = new DM_LoaiSoPhatHanh();
            // Any idx other than "edit" gets a new object whose Id is the largest Id plus one (Ids
            // 4 and 9 give 10), or 1 for an empty table; edit mode swaps in the tracked existing
            // record.
            if (Request.QueryString["idx"] != "edit")
            {
                if (db.DM_LoaiSoPhatHanhs.Count() > 0)
                {
                    newItem.Id = db.DM_LoaiSoPhatHanhs.Max(o => o.Id) + 1;
                }
                else
                {
                    newItem.Id = 1;
                }
            }
            else
                newItem = db.DM_LoaiSoPhatHanhs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                // In edit mode these assignments change the tracked record, which SubmitChanges
                // then writes as an update.
                newItem.MaLoaiSoPhatHanh = txtMa.Text;
                newItem.TenLoaiSoPhatHanh = txtName.Text;
                newItem.MoTa = txtMoTa.Text;
                int thuTu;
                // TryParse rejects non-numeric order text without throwing and shows a message in
                // lblStatus.
                if (!int.TryParse(txtThuTu.Text, out thuTu))
                {
                    lblStatus.Text = "Thứ tự phải là số";
                    // Returning here skips SubmitChanges, so the changes already set on the record
                    // are dropped along with the context.
                    return;
                }
                newItem.ThuTu = thuTu;
                newItem.TrangThai = cbTrangThai.Checked;
            // Only idx "add" queues an insert; an edited record is already tracked, so no insert
            // is needed.
            if (Request.QueryString["idx"] == "add")
            {
                db.DM_LoaiSoPhatHanhs.InsertOnSubmit(newItem);
            }
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            // Shown when the name, code or order field is empty.
            lblStatus.Text = "Bạn chưa nhập đủ các mục *";
        }
    }
}
