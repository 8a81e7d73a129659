/*
 * Inserts a new DM_LoaiVanBan built from the form and, after saving, asks the browser to run
 * CloseAndRebind. On the first load the status box is checked and the order field is set to 100.
 * Postbacks keep whatever the user entered.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_LoaiVanBan_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            cbTrangThai.Checked = true;
            txtThuTu.Text = "100";
        }
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0
            && txtMa.Text != null && txtMa.Text.Length > 0
            && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            var db = new VOfficeProject.DataClassesDataContext();
            var obj = new VOfficeProject.DM_LoaiVanBan();

            // The Id is one above the current maximum, so Ids 4 and 11 give 12. An empty table
            // starts at 1.
            if (db.DM_LoaiVanBans.Count() > 0)
            {
                obj.Id = db.DM_LoaiVanBans.Max(o => o.Id) + 1;
            }
            else
            {
                obj.Id = 1;
            }
            obj.MaLoaiVanBan = txtMa.Text;
            obj.TenLoaiVanBan = txtName.Text;
            // Description and kind come from the combo boxes' selected values, not from free text.
            obj.MoTaLoaiVanBan = rcbMoTa.SelectedValue;
            obj.KieuLoaiVBValue = rcbLieuLoaiVB.SelectedValue;
            // This handler has no try/catch, so a non-numeric order or a failed save throws out of
            // it instead of writing a message.
            obj.ThuTu = Convert.ToInt32(txtThuTu.Text);
            obj.TrangThai = cbTrangThai.Checked;

            db.DM_LoaiVanBans.InsertOnSubmit(obj);

            db.SubmitChanges();

            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
