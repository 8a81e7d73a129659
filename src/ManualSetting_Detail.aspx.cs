/*
 * Adds or edits one ManualSettings row, with the mode taken from the idx query value. On first
 * load the cbTrangThai box starts checked, and in edit mode loadEdit fills the form from the row
 * named by Id. Submit checks the required boxes, builds a new row or re-reads the existing one in
 * a fresh context, copies the form into it and saves. Success asks the browser to run
 * CloseAndRebind, and problems are reported in lblStatus.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_ManualSetting_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            cbTrangThai.Checked = true;
            // Only idx=edit loads a row. Any other value leaves the form empty for adding.
            if (Request.QueryString["idx"] != null && Request.QueryString["idx"] == "edit")
            {
                loadEdit();
            }
        }
    }
    #region - Sửa thiết lập -
    private void loadEdit()
    {
        var db = new DataClassesDataContext();
        var _g = db.ManualSettings.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        // An Id with no matching row closes the popup at once instead of showing an empty form.
        if (_g == null)
        {
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = _g.Ma;
        txtName.Text = _g.Ten;
        txtGiaTri.Text = _g.GiaTri;
        txtMoTa.Text = _g.MoTa;
        txtThuTu.Text = _g.ThuTu.ToString();
        // Convert.ToBoolean turns a null TrangThai into false.
        cbTrangThai.Checked = Convert.ToBoolean(_g.TrangThai);
    }
    #endregion
    #region - Sự kiện thêm, sửa thiết lập -
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Ma, name and ThuTu are required. GiaTri and MoTa may be empty.
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            var dc = new DataClassesDataContext();
            var _obj = new ManualSetting();
            // Any idx other than edit gives a new Id: one above the largest, so 4 when ids 1 to 3
            // exist, or 1 when the table is empty.
            if (Request.QueryString["idx"] != "edit")
            {
                if (dc.ManualSettings.Count() > 0)
                {
                    _obj.Id = dc.ManualSettings.Max(o => o.Id) + 1;
                }
                else
                {
                    _obj.Id = 1;
                }
            }
            else
            {
                // The fetched row is tracked by dc, so the assignments below become an update on
                // SubmitChanges.
                _obj = dc.ManualSettings.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            }
            _obj.Ma = txtMa.Text;
            _obj.Ten = txtName.Text;
            _obj.GiaTri = txtGiaTri.Text;
            _obj.MoTa = txtMoTa.Text;
            int thuTu;
            // The number check comes after the text fields are copied but before SubmitChanges, so
            // a ThuTu such as "3a" saves nothing.
            if (!int.TryParse(txtThuTu.Text, out thuTu))
            {
                lblStatus.Text = "Thứ tự phải là số";
                return;
            }
            _obj.ThuTu = thuTu;
            _obj.TrangThai = cbTrangThai.Checked;
            // Only idx=add queues an insert. An edited row is already tracked and needs none.
            if (Request.QueryString["idx"] == "add")
            {
                dc.ManualSettings.InsertOnSubmit(_obj);
            }
            dc.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            lblStatus.Text = "Bạn chưa nhập đủ các mục *";
        }
    }
    #endregion
}
