/*
 * Edits the DM_LoaiVanBan row whose Id is in the query string. On the first request loadDetail
 * copies the row into the text boxes, the kind combo and the description combo. Submit reloads the
 * row by the same query Id in a fresh context and saves the form values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_LoaiVanBan_Edit : System.Web.UI.Page
{
    /// <summary>
    /// Serves loadDetail only; the submit handler declares its own local context.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        // Loading only when the request is not a postback keeps the user's edits intact.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // A missing Id in the query string converts to 0.
        var row = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = row.TenLoaiVanBan;
        txtMa.Text = row.MaLoaiVanBan;
        rcbLieuLoaiVB.SelectedValue = row.KieuLoaiVBValue;
        // Only a stored description longer than one character is looked up. A value such as "A"
        // leaves the combo's default selection. A value with no matching item is also skipped.
        if (row.MoTaLoaiVanBan != null && row.MoTaLoaiVanBan.Length > 1)
        {
            var selectMoTa = rcbMoTa.FindItemByValue(row.MoTaLoaiVanBan);
            if (selectMoTa != null)
            {
                selectMoTa.Selected = true;
            }
        }
    
        txtThuTu.Text = row.ThuTu.ToString();
        // Convert.ToBoolean maps a null status to false.
        cbTrangThai.Checked = Convert.ToBoolean(row.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0
            && txtMa.Text != null && txtMa.Text.Length > 0
            && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                // The Id comes from the query string again, so the edit URL must carry it on
                // postback.
                var obj = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                obj.MaLoaiVanBan = txtMa.Text;
                obj.TenLoaiVanBan = txtName.Text;
                obj.MoTaLoaiVanBan = rcbMoTa.SelectedValue;
                obj.ThuTu = Convert.ToInt32(txtThuTu.Text);
                obj.TrangThai = cbTrangThai.Checked;
                obj.KieuLoaiVBValue = rcbLieuLoaiVB.SelectedValue;

                // The row is tracked by this context, so the assignments above become one update.
                db.SubmitChanges();

                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }
    }
}
