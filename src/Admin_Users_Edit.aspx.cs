/*
 * Loads and saves an account together with its DanhBa contact record, both keyed by the "Id"
 * query-string value. On the first load, loadDetail binds the three list boxes and fills the form.
 * Each list box's ItemDataBound handler runs during DataBind and ticks the items that the stored
 * DanhBa strings already contain. hlSubmit_Click validates the form, optionally sets a new
 * membership password, then writes the fields back in the string formats those handlers read, and
 * saves through a data context of its own.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using System.Web.Security;

public partial class Admin_Users_Edit : System.Web.UI.Page
{
    private DataClassesDataContext db;
    /// <summary>
    /// Holds "true" only when the entry's PhongBan equals the fixed unit department string;
    /// otherwise it stays "false".
    /// </summary>
    public string isUnit="false";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    private void loadDetail()
    {
        var modelNoiNhan = db.DM_ChucVus;
        rlChucVu.DataSource = modelNoiNhan.OrderBy(o=>o.ThuTu);
        rlChucVu.DataBind();

        rlPhongBan.DataSource = db.DM_PhongBans.OrderBy(o=>o.TenPhongBan);
        rlPhongBan.DataBind();

        rlDVTrucThuoc.DataSource = db.DM_CoQuanNhanVBs;
        rlDVTrucThuoc.DataBind();
        string userName = Request.QueryString["Id"];
        User user = db.Users.FirstOrDefault(o=>o.Account==userName);
        DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userName);
        // Response.Redirect(string) ends the response, so the field reads below never run with a
        // missing user or DanhBa.
        if (user == null||danhba==null)
        {
            Response.Redirect("/SignIn.aspx");
        }
        if(user.ContentType=="Person")
            cbIsPersonal.Checked = true;
        // Convert.ToBoolean returns false for a null Deleted, so such accounts show as active.
        cbIsActive.Checked = !(Convert.ToBoolean(user.Deleted));

        txtTenTaiKhoan.Text = userName;
        txtTenNguoiDung.Text = danhba.HoVaTen;
        txtHoDem.Text = danhba.HoDem;
        txtTen.Text = danhba.Ten;
        txtEmail.Text = danhba.Email;
        txtDT.Text = danhba.SoDienThoaiCoQuan;
        txtMoTa.Text = danhba.GhiChu;
        txtDiaChi.Text = danhba.DiaChi;
        txtThuTu.Text = danhba.ThuTu.ToString();
        if (danhba.NgaySinh.HasValue)
        {
            // Birth dates in 1900 or earlier are left out of the picker, which then stays empty.
            if (danhba.NgaySinh.Value.Year > 1900)
            {
                rdpSinhNhat.SelectedDate = danhba.NgaySinh;
            }
        }
        if (danhba.PhongBan == "Các đơn vị trực thuộc cục IXVORIA")
        {
            cbIsUnit.Checked = true;
            isUnit = "true";
        }
        MembershipUser mem = Membership.GetUser(userName);
        if (mem != null)
        {
            if (mem.IsLockedOut)
            {
                // The lock box is enabled only for locked-out accounts, so it can only be used to
                // unlock; hlSubmit_Click checks Enabled before unlocking.
                cbIsLock.Checked = true;
                cbIsLock.Enabled = true;
            }
            else cbIsLock.Enabled = false;
        }
    }

    protected void rlChucVu_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem item = e.Item;
        DM_ChucVu data = (DM_ChucVu)item.DataItem;
        string userName = Request.QueryString["Id"];
        DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userName);
        if (danhba.ChucVu != null)
        {
            // ChucVu holds entries shaped "id#text;". Checking both the start and ";id#" avoids
            // partial matches: in "11#A;2#B;", id 1 matches neither test, while id 2 matches
            // ";2#".
            if (danhba.ChucVu.StartsWith(data.Id + "#") || danhba.ChucVu.Contains(";" + data.Id + "#"))
            {
                item.Checked = true;
            }
        }
    }

    protected void rlPhongBan_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem item = e.Item;
        DM_PhongBan data = (DM_PhongBan)item.DataItem;
        string userName = Request.QueryString["Id"];
        DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userName);
        if (danhba.PhongBan != null)
        {
            if (danhba.PhongBan.StartsWith(data.Id + "#") || danhba.PhongBan.Contains(";" + data.Id + "#"))
            {
                item.Checked = true;
            }
        }
    }
    protected void rlDVTrucThuoc_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem item = e.Item;
        DM_CoQuanNhanVB data = (DM_CoQuanNhanVB)item.DataItem;
        string userName = Request.QueryString["Id"];
        DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userName);
        if (danhba.CongTy != null)
        {
            string[] pb = danhba.CongTy.Split(';');
            // CongTy ends with ";", so "A;B;" splits into ["A","B",""]; stopping before the last
            // element skips the empty tail.
            for (int i = 0; i < pb.Length - 1; i++)
            {
                if (data.TenCoQuanDonVi == pb[i])
                {
                    item.Checked = true;
                }
            }
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Names of two characters or fewer end the save without any message.
        if (txtTenTaiKhoan.Text == null || txtTenTaiKhoan.Text.Length <= 2)
        {
            return;
        }
        if (txtTenNguoiDung.Text == null || txtTenNguoiDung.Text.Length <= 2)
        {
            return;
        }
        if (txtPasword.Text != null && txtPasword.Text.Length > 2 && txtPassword2.Text == txtPasword.Text)
        {
            // Creates the membership account if none exists. ChangePassword needs the current
            // password, so it first resets to a generated one and then changes that to the typed
            // one.
            System.Web.Security.MembershipUser mem = System.Web.Security.Membership.GetUser(txtTenTaiKhoan.Text, false) ?? System.Web.Security.Membership.CreateUser(txtTenTaiKhoan.Text, txtPasword.Text);
            mem.UnlockUser();
            var strpa = mem.ResetPassword();
            mem.ChangePassword(strpa, txtPasword.Text);
        }

        // This local context shadows the field, so only this context's SubmitChanges persists the
        // edits below.
        VOfficeProject.DataClassesDataContext db = new DataClassesDataContext();
        string userName = Request.QueryString["Id"];
        User user = db.Users.FirstOrDefault(o => o.Account == userName);
        DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userName);
        


        user.Name = danhba.HoVaTen = txtTenNguoiDung.Text;
        danhba.HoDem = txtHoDem.Text;
        danhba.Ten = txtTen.Text;
        danhba.Email = txtEmail.Text;
        user.MobileNumber = danhba.SoDienThoaiCoQuan = txtDT.Text;
        danhba.DiaChi = txtDiaChi.Text;
        danhba.GhiChu = txtMoTa.Text;
        danhba.TrangThai = cbIsActive.Checked;
        if (txtThuTu.Text != null)
        {
            try
            {
                // Non-numeric input leaves ThuTu at its previous value, because the exception is
                // swallowed.
                danhba.ThuTu = Convert.ToInt32(txtThuTu.Text);
            }
            catch(Exception) { }
        }
        // Deleted is kept as the inverse of TrangThai, which mirrors the active box.
        user.Deleted = !(Convert.ToBoolean(danhba.TrangThai));

        if (!cbIsPersonal.Checked)
        {
            user.AboutMe = danhba.HoVaTen;
            user.ContentType = "SharePointGroup";
        }
        else
        {
            user.ContentType = "Person";
        }

        if (cbIsUnit.Checked)
        {
            // Both fields start empty. If no unit is ticked, they stay "" and ChucVu keeps its old
            // value.
            danhba.PhongBan = danhba.CongTy = "";
            foreach (RadListBoxItem item in rlDVTrucThuoc.CheckedItems)
            {
                int dvId = Convert.ToInt32(item.Value);
                danhba.PhongBan = "Các đơn vị trực thuộc cục IXVORIA";
                // Every ticked unit is kept (rlDVTrucThuoc_ItemDataBound reads a ";" list).
                danhba.CongTy += item.Text + ";";
                danhba.HoVaTen = txtTenNguoiDung.Text;
                danhba.ChucVu = null;
            }
        }
        else
        {
            danhba.CongTy = null;
            var chklist= rlChucVu.CheckedItems;
            // When ChucVu is null, += still works, because a null string concatenates as empty.
            // With nothing ticked, a null value stays null, while an existing value becomes "".
            if(danhba.ChucVu!=null)
                danhba.ChucVu = "";
            foreach (RadListBoxItem item in chklist)
            {
                int cvId = Convert.ToInt32(item.Value);
                // Writes ChucVu in the "id#text;" form that rlChucVu_ItemDataBound matches, for
                // example "3#X;5#Y;".
                danhba.ChucVu += cvId + "#" + item.Text + ";";
            }
            var chklist1 = rlPhongBan.CheckedItems;
            if (danhba.PhongBan != null)
                danhba.PhongBan = "";
            foreach (RadListBoxItem item in chklist1)
            {
                int pbId = Convert.ToInt32(item.Value);
                // Writes PhongBan in the same "id#text;" form that rlPhongBan_ItemDataBound reads
                // back.
                danhba.PhongBan += pbId + "#" + item.Text + ";";
            }


        }
        if (rdpSinhNhat.SelectedDate.HasValue)
            danhba.NgaySinh = rdpSinhNhat.SelectedDate;
        else danhba.NgaySinh = null;

        var user1 = Membership.GetUser(userName);
        // Unlocks only when the box was enabled (the account was locked at load) and the user has
        // now unticked it.
        if (!cbIsLock.Checked &&  user1 != null && cbIsLock.Enabled)
            user1.UnlockUser();

        db.SubmitChanges();
        // Runs the client-side CloseAndRebind function when the returned page starts.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
