/*
 * Loads a notice into the form on the first request for edit or detail. On submit it writes the
 * form back to that notice or inserts a new one, then runs CloseAndRebind in the browser.
 */
using System;
using System.Linq;

namespace VOfficeProject.QuanLyNghiepVu
{
    /// <summary>
    /// Adds, edits or shows an internal notice (idx=add|edit|detail, Id), opened in the dialog of the
    /// notices list (QuanLyNghiepVu_ThongBaoNoiBo), which it rebinds when saved.
    /// </summary>
    public partial class ThongBaoNoiBo_Detail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Both dates start as today, and an edit or detail load overwrites them.
                rdpTuNgay.SelectedDate = rdpDenNgay.SelectedDate = DateTime.Now.Date;
                if (Request.QueryString["idx"] == "edit" || Request.QueryString["idx"] == "detail")
                {
                    DataClassesDataContext db = new DataClassesDataContext();
                    ThongBao tb = db.ThongBaos.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                    // A missing notice closes the dialog at once instead of showing an empty form.
                    if (tb == null)
                    {
                        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
                        return;
                    }
                    txtTieuDe.Text = tb.TieuDe;
                    txtNoiDung.Text = tb.NoiDung;
                    rdpTuNgay.SelectedDate = tb.TuNgay;
                    rdpDenNgay.SelectedDate = tb.DenNgay;
                    rcbTrangThai.SelectedValue = Convert.ToString(tb.TrangThai);
                    // Only edit shows the save button, so detail is read-only.
                    hlSubmit.Visible = Request.QueryString["idx"] == "edit";
                }
            }
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // The title and both dates are required, while NoiDung may be empty.
            if (txtTieuDe.Text.Length == 0 || rdpTuNgay.SelectedDate == null || rdpDenNgay.SelectedDate == null)
            {
                lblStatus.Text = "Bạn chưa nhập đủ các mục *";
                return;
            }
            DataClassesDataContext db = new DataClassesDataContext();
            ThongBao tb;
            // Any idx other than edit saves a new notice.
            if (Request.QueryString["idx"] == "edit")
            {
                tb = db.ThongBaos.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            else
            {
                tb = new ThongBao();
                // Id is the current largest Id plus one, or 1 for an empty table. If the largest
                // is 41, the new notice gets 42.
                tb.Id = db.ThongBaos.Count() > 0 ? db.ThongBaos.Max(o => o.Id) + 1 : 1;
                tb.NguoiPhatHanh = User.Identity.Name;
                tb.SubmitDate = DateTime.Now;
                tb.IsNew = true;
                db.ThongBaos.InsertOnSubmit(tb);
            }
            tb.TieuDe = txtTieuDe.Text;
            tb.NoiDung = txtNoiDung.Text;
            tb.TuNgay = rdpTuNgay.SelectedDate.Value;
            tb.DenNgay = rdpDenNgay.SelectedDate.Value;
            tb.TrangThai = Convert.ToInt32(rcbTrangThai.SelectedValue);
            tb.LastEdited = DateTime.Now;
            // A single SubmitChanges writes either the insert or the update.
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
