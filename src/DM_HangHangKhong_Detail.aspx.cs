/*
 * Lists, adds and edits DM_HangHangKhongs rows in one dialog, with the idx query value choosing
 * the mode. On the first request with idx=edit, loadEdit fills the boxes from the row named by the
 * Id query value. On submit, hlSubmit_Click either reuses that row or builds a new one, copies the
 * boxes into it and saves. After a successful save it emits a CloseAndRebind() startup script.
 */
using System;
using VOfficeProject;
using System.Linq;
using System.Web.UI;

public partial class Admin_DM_HangHangKhong_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // New entries start checked; in edit mode loadEdit then overwrites this with the
            // stored value.
            cbTrangThai.Checked = true;
            if (Request.QueryString["idx"] != null)
            {
                if (Request.QueryString["idx"] == "edit")
                {
                    loadEdit();
                }
            }
        }
    }
    private void loadEdit()
    {
        var m = new DataClassesDataContext();
        // A missing Id converts to 0, which looks up Id 0.
        var d = m.DM_HangHangKhongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        if (d == null)
        {
            // When no row matches, the dialog closes instead of showing empty boxes.
            ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txTenHang.Text = d.TenHangHangKhong;
        txtHotLine.Text = d.Hotline;
        txtDiaChi.Text = d.DiaChi;
        txtWebsite.Text = d.Website;
        txtDienThoai.Text = d.SoDienThoaiDatVe;
        txtMoTa.Text = d.MoTa;
        txtThuTu.Text = d.ThuTu.ToString();
        // The value is converted rather than assigned, so a null stored value shows as unchecked.
        cbTrangThai.Checked = Convert.ToBoolean(d.TrangThai);
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Phone, name and sort order must be non-empty, and sort order must be a whole number. Otherwise only the status label changes.
        int thuTu;
        if ((txtDienThoai.Text != null && txtDienThoai.Text.Length > 0) && (txTenHang.Text != null && txTenHang.Text.Length > 0) && (txtThuTu.Text != null && txtThuTu.Text.Length > 0) && int.TryParse(txtThuTu.Text, out thuTu))
        {
            var db = new DataClassesDataContext();
            DM_HangHangKhong p = new DM_HangHangKhong();
            if (Request.QueryString["idx"] != "edit")
            {
                // The new Id is the current maximum plus one: existing Ids 2 and 9 give 10. The
                // empty table is checked first because Max has no value to return there.
                if (db.DM_HangHangKhongs.Count() > 0)
                {
                    p.Id = db.DM_HangHangKhongs.Max(o => o.Id) + 1;
                }
                else
                {
                    p.Id = 1;
                }
            }
            else
            {
                // p becomes the row this context tracks, so SubmitChanges writes the assignments
                // below as an update.
                p = db.DM_HangHangKhongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            p.TenHangHangKhong = txTenHang.Text;
            p.Hotline = txtHotLine.Text;
            p.DiaChi = txtDiaChi.Text;
            p.SoDienThoaiDatVe = txtDienThoai.Text;
            p.MoTa = txtMoTa.Text;
            p.Website = txtWebsite.Text;
            p.ThuTu = thuTu;
            p.TrangThai = cbTrangThai.Checked;
            if (Request.QueryString["idx"] == "add")
            {
                // The insert is queued only when idx is exactly add.
                db.DM_HangHangKhongs.InsertOnSubmit(p);
            }
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);

        }
        else
        {
            lblStatus.Text = "Bạn chưa nhập đủ các mục *";
        }
    }
}
