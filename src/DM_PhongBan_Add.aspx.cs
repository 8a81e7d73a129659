/*
 * Adds or edits a department in a dialog. The idx query-string value picks the mode and Id names
 * the row to edit. On the first request, loadDetail binds the rcbPhongBanCha, rcbTruongPhong and
 * rcbUuTienKyVBDi combo boxes. For idx=edit, loadEdit then copies the stored row into the form.
 * The submit builds or reloads the row, copies every field back, saves it and registers the client
 * call CloseAndRebind.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;

public partial class Admin_DM_PhongBan_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            cbTrangThai.Checked = true;
            // loadDetail must run before loadEdit, because loadEdit selects combo items that must
            // already be bound.
            loadDetail();
            if (Request.QueryString["idx"] != null && Request.QueryString["idx"] == "edit")
            {
                txtThuTu.Text = "0";
                loadEdit();
            }

        }
    }
    void loadEdit()
    {
        var db = new VOfficeProject.DataClassesDataContext();
        var rs = db.DM_PhongBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
        if (rs == null)
        {
            // With no matching row, for example a missing Id that Convert.ToInt32 turns into 0,
            // the dialog is closed through the client script instead of being filled.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }
        txtMa.Text = rs.MaPhongBan;
        txtName.Text = rs.TenPhongBan;
        txtThuTu.Text = rs.ThuTu.ToString();
        cbTrangThai.Checked = Convert.ToBoolean(rs.TrangThai);
        cbIsDang.Checked = Convert.ToBoolean(rs.IsDang);
        if (rs.TenNguoiLienHe != null)
        {
            // TenNguoiLienHe holds a user Account, the value field of rcbTruongPhong; an unknown
            // account leaves nothing selected.
            var tp = rcbTruongPhong.FindItemByValue(rs.TenNguoiLienHe);
            if (tp != null)
            {
                tp.Selected = true;
            }

        }
        // GhiChu drives the second combo only when it is longer than two characters; otherwise
        // TenNguoiLienHe is used, e.g. an empty GhiChu selects the same account as the first
        // combo.
        if (rs.GhiChu != null && rs.GhiChu.Length > 2)
        {
            var tpKyVB = rcbUuTienKyVBDi.FindItemByValue(rs.GhiChu);
            if (tpKyVB != null)
            {
                tpKyVB.Selected = true;
            }

        }
        else
        {
            if (rs.TenNguoiLienHe != null)
            {
                var tpKyVB = rcbUuTienKyVBDi.FindItemByValue(rs.TenNguoiLienHe);
                if (tpKyVB != null)
                {
                    tpKyVB.Selected = true;
                }

            }
        }

        txtDienThoai.Text = rs.DienThoai;
        txtEmail.Text = rs.Email;
        txtFax.Text = rs.Fax;
        txtWebsite.Text = rs.Websites;
        if (rs.ParentID.HasValue)
        {
            rcbPhongBanCha.SelectedValue = rs.ParentID.ToString();
        }
    }

    void loadDetail()
    {
        var db = new VOfficeProject.DataClassesDataContext();
        // Only departments with a null ParentID are offered as parents, so the parent picked here
        // is always a top-level department.
        var lstPB = db.DM_PhongBans.Where(o => o.ParentID == null);
        if (Request.QueryString["idx"] == "edit" && Request.QueryString["Id"] != null)
        {
            int curId = Convert.ToInt32(Request.QueryString["Id"]);
            // When editing, the department itself is left out so it cannot become its own parent.
            lstPB = lstPB.Where(o => o.Id != curId);

        }
        rcbPhongBanCha.DataSource = lstPB.OrderBy(o => o.TenPhongBan);
        rcbPhongBanCha.DataValueField = "Id";
        rcbPhongBanCha.DataTextField = "TenPhongBan";
        rcbPhongBanCha.DataBind();
        // The item with value 0 is inserted after binding so it stays first; hlSubmit_Click stores
        // it as a null ParentID.
        rcbPhongBanCha.Items.Insert(0, new Telerik.Web.UI.RadComboBoxItem("Không thuộc phòng ban", "0"));

        // Selects user-group links whose group name is one of the four listed; tpLst then keeps
        // users who have at least one such link.
        var tpGLst = from g in db.UsersGroups
                     join gName in db.Groups on g.GroupId equals gName.Id
                     where gName.Name == "LDP" || gName.Name == "Lãnh đạo" || gName.Name == "Phó trưởng phòng" || gName.Name == "Chủ tịch Công Đoàn"
                     select g;
        var tpLst = from u in db.Users
                    where tpGLst.Count(o => o.UserId == u.Id) > 0
                    select u;
        rcbTruongPhong.DataSource = tpLst;
        rcbTruongPhong.DataValueField = "Account";
        rcbTruongPhong.DataTextField = "Name";
        rcbTruongPhong.DataBind();
        // Both combos bind the same query, which runs again on each DataBind, with Account as the
        // value and Name as the text.
        rcbUuTienKyVBDi.DataSource = tpLst;
        rcbUuTienKyVBDi.DataValueField = "Account";
        rcbUuTienKyVBDi.DataTextField = "Name";
        rcbUuTienKyVBDi.DataBind();


    }


    protected void rcbPhongBanCha_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {
        // The lookup runs only for a real parent Id; the 0 item and an empty value are skipped.
        if (rcbPhongBanCha.SelectedValue != "0" && rcbPhongBanCha.SelectedValue != "")
        {
            var db = new VOfficeProject.DataClassesDataContext();
            int parentId = Convert.ToInt32(rcbPhongBanCha.SelectedValue);
            var pb = db.DM_PhongBans.FirstOrDefault(o => o.Id == parentId);
            if (pb != null)
            {
                if (Convert.ToBoolean(pb.IsDang))
                {
                    // The box is only ever checked here and never cleared, so a parent without
                    // IsDang leaves it as it was.
                    cbIsDang.Checked = true;
                }
            }
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text != null && txtName.Text.Length > 0 && txtMa.Text != null && txtMa.Text.Length > 0 && txtThuTu.Text != null && txtThuTu.Text.Length > 0)
        {
            try
            {
                var db = new VOfficeProject.DataClassesDataContext();
                var rs = new DM_PhongBan();
                // Any idx other than edit gives a new Id of the current maximum plus one, e.g. 7
                // when the highest is 6.
                if (Request.QueryString["idx"] != "edit")
                {
                    if (db.DM_PhongBans.Count() > 0)
                    {
                        rs.Id = db.DM_PhongBans.Max(o => o.Id) + 1;
                    }
                    else
                    {
                        rs.Id = 1;
                    }
                }
                else
                {
                    // In edit mode the new object is replaced by the tracked row, so the
                    // assignments below update that row.
                    rs = db.DM_PhongBans.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));

                }
                rs.MaPhongBan = txtMa.Text;
                rs.TenPhongBan = txtName.Text;
                rs.ThuTu = Convert.ToInt32(txtThuTu.Text);
                rs.TrangThai = cbTrangThai.Checked;
                rs.IsDang = cbIsDang.Checked;
                if (rcbPhongBanCha.SelectedValue != "0" && rcbPhongBanCha.SelectedValue != "")
                {
                    rs.ParentID = Convert.ToInt32(rcbPhongBanCha.SelectedValue);
                }
                else
                {
                    rs.ParentID = null;

                }
                rs.TenNguoiLienHe = rcbTruongPhong.SelectedValue;
                rs.GhiChu = rcbUuTienKyVBDi.SelectedValue;
                rs.DienThoai = txtDienThoai.Text;
                rs.Fax = txtFax.Text;
                rs.Email = txtEmail.Text;
                rs.Websites = txtWebsite.Text;
                rs.DsLanhDaoPhongBan = null;
                // The row is queued for insert only when idx is add; in edit mode SubmitChanges
                // saves the tracked row.
                if (Request.QueryString["idx"] == "add")
                {
                    db.DM_PhongBans.InsertOnSubmit(rs);
                }

                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                // The label shows a fixed prompt followed by the exception message, e.g. the
                // message from a non-numeric order value.
                lblStatus.Text = "Bạn phải nhập tất cả các ô có * "+ex.Message;
            }

        }
    }


}
