/*
 * Edits the DM_LoaiHoSo record named by the Id query-string value. The first request fills the
 * form. Submit reloads the record in its own context, copies the fields back onto it, saves it and
 * asks the client page to close and rebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;

public partial class Admin_DM_LoaiHoSo_Edit : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // The form is filled only on the first load, so the user's edits survive postbacks.
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // A missing or non-numeric Id makes Convert.ToInt32 throw, and when no record matches,
        // item is null.
        DM_LoaiHoSo item = db.DM_LoaiHoSos.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = item.TenLoaiHoSo;
        txtMa.Text = item.MaLoaiHoSo;
        txtMoTa.Text = item.MoTa;
        txtThuTu.Text = item.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(item.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // The description and status are optional; the name, code and order fields are required.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text!=null && txtMa.Text.Length>0 && txtThuTu.Text!=null && txtThuTu.Text.Length>0)
        {
            try
            {
                // This local context tracks the reloaded record, and SubmitChanges turns the
                // property changes into an update.
                DataClassesDataContext db = new DataClassesDataContext();
                DM_LoaiHoSo tempItem = db.DM_LoaiHoSos.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                tempItem.MaLoaiHoSo = txtMa.Text;
                tempItem.TenLoaiHoSo = txtName.Text;
                tempItem.MoTa = txtMoTa.Text;
                // A non-numeric order throws, and the catch writes the error without saving.
                tempItem.ThuTu = Convert.ToInt32(txtThuTu.Text);
                tempItem.TrangThai = cbTrangThai.Checked;
                db.SubmitChanges();
                // Adds a startup script that runs the client-side CloseAndRebind function.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }
    }
}
