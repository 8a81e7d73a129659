/*
 * Edits one DM_LoaiSoVanBan row chosen by the Id in the query string. The row's values fill the
 * form on the first request, and submit writes the edited fields back. Submit reads the Id from
 * the query string again, so the URL must keep it across postbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_LoaiSoVanBan_Edit : System.Web.UI.Page
{
    /// <summary>
    /// Used only by loadDetail. The submit handler opens its own local context with the same name.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        // Filling the fields only on the first load keeps postbacks from overwriting what the user
        // typed.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // Convert.ToInt32 turns a missing Id query value into 0.
        var row = db.DM_LoaiSoVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        txtName.Text = row.TenLoaiSoVanBan;
        txtMa.Text = row.MaLoaiSoVanBan;
        txtMoTa.Text = row.MoTa;
        txtThuTu.Text = row.ThuTu.ToString();
        // Convert.ToBoolean turns a null status into false, which leaves the box unchecked.
        cbTrangThai.Checked = Convert.ToBoolean(row.TrangThai);
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Name, code and order are all required, whereas the add page accepts an empty name.
        if (txtName.Text != null && txtName.Text.Length > 0
            && txtMa.Text != null && txtMa.Text.Length > 0
            && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                var obj = db.DM_LoaiSoVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                obj.MaLoaiSoVanBan = txtMa.Text;
                obj.TenLoaiSoVanBan = txtName.Text;
                obj.MoTa = txtMoTa.Text;

                obj.ThuTu =  Convert.ToInt32(txtThuTu.Text);
                obj.TrangThai = cbTrangThai.Checked;

                // The row was loaded through this context, so its tracked changes are sent as an
                // update.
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
