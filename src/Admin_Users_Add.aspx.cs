/*
 * Creates a new account from the form: a Membership login plus matching User and DanhBa rows saved
 * in one SubmitChanges. Page_Load fills the three pick lists on first load only. The submit
 * handler validates the input, creates the login, builds both records and then tells the browser
 * to close and rebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using Telerik.Web.UI;

public partial class Admin_Users_Add : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            cbIsActive.Checked = true;
            cbIsPersonal.Checked = true;
            loadDetail();
        }
    }
    private void loadDetail()
    {
        var modelNoiNhan = db.DM_ChucVus;
        rlChucVu.DataSource = modelNoiNhan.OrderBy(o=>o.TenChucVu);
        rlChucVu.DataBind();

        rlPhongBan.DataSource = db.DM_PhongBans.OrderBy(o=>o.TenPhongBan);
        rlPhongBan.DataBind();

        rlDVTrucThuoc.DataSource = db.DM_CoQuanNhanVBs;
        rlDVTrucThuoc.DataBind();
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        VOfficeProject.DataClassesDataContext db = new DataClassesDataContext();
        // Any field of two characters or fewer, or a password mismatch, ends the request with no
        // message.
        if(txtTenTaiKhoan.Text==null||txtTenTaiKhoan.Text.Length<=2)
        {
            return;
        }
        if (txtTenNguoiDung.Text == null || txtTenNguoiDung.Text.Length <= 2)
        {
            return;
        }
        if (txtPasword.Text == null || txtPasword.Text.Length <= 2)
        {
            return;
        }
        if (txtPassword2.Text == null || txtPassword2.Text.Length <= 2)
        {
            return;
        }
        if (txtPassword2.Text != txtPasword.Text)
        {
            return;
        }
        if (db.DanhBas.Where(o => o.MaDanhBa.Equals(txtTenTaiKhoan.Text)).Count() > 0)
        {
            Response.Write("Tài khoản đã tồn tại");
            return;
        }
        // Any Membership account left with the lowercased name is removed before the account is
        // created again, because the duplicate check above only looks at DanhBa.
        System.Web.Security.Membership.DeleteUser(txtTenTaiKhoan.Text.ToLower());
        System.Web.Security.Membership.CreateUser(txtTenTaiKhoan.Text.ToLower(), txtPasword.Text);

        VOfficeProject.User user = new User();

        user.Id = db.Users.Max(o => o.Id) + 1;
        DanhBa danhba = new DanhBa();
        danhba.Id= db.DanhBas.Max(o => o.Id) + 1;
        user.Account = danhba.MaDanhBa = txtTenTaiKhoan.Text.ToLower();

        user.Name = danhba.HoVaTen = txtTenNguoiDung.Text;
        danhba.HoDem = txtHoDem.Text;
        danhba.Ten= txtTen.Text;
        danhba.Email = txtEmail.Text;
        user.MobileNumber= danhba.SoDienThoaiCoQuan = txtDT.Text;
        danhba.DiaChi = txtDiaChi.Text;
        danhba.GhiChu = txtMoTa.Text;
        danhba.TrangThai = cbIsActive.Checked;
        user.Deleted = !(Convert.ToBoolean(danhba.TrangThai));


        // Places the new entry after all others: a maximum ThuTu of 7 gives 8, and 1 is used when
        // no entry has an order.
        int thuTu = 1;
        if (db.DanhBas.Max(o => o.ThuTu) != null)
        {
            thuTu = db.DanhBas.Max(o => o.ThuTu).Value + 1;
        }
        danhba.ThuTu = thuTu;
        if (!cbIsPersonal.Checked)
        {
            user.AboutMe = danhba.HoVaTen;
            user.ContentType = "SharePointGroup";
        }
        else
        {
            user.ContentType = "Person";
        }
        // Unit members get the fixed units marker as PhongBan and a "name;" list of ticked units
        // in CongTy, which starts from null, so two units give "A;B;"; their position list is
        // cleared.
        if (cbIsUnit.Checked)
        {
            danhba.PhongBan = "";
            foreach (RadListBoxItem item in rlDVTrucThuoc.CheckedItems)
            {
                int dvId = Convert.ToInt32(item.Value);
                danhba.PhongBan = "Các đơn vị trực thuộc cục IXVORIA";
                // Every ticked unit is kept (the edit page reads CongTy as a ";" list).
                danhba.CongTy += item.Text + ";";
                danhba.HoVaTen = txtTenNguoiDung.Text;
                danhba.ChucVu = null;
            }
        }
        else
        {
            danhba.CongTy = null;
            // Positions and departments use the "id#name;" format that the users list and the edit
            // page split apart.
            foreach (RadListBoxItem item in rlChucVu.CheckedItems)
            {
                int cvId = Convert.ToInt32(item.Value);
                danhba.ChucVu += cvId + "#" + item.Text + ";";
            }
            foreach (RadListBoxItem item in rlPhongBan.CheckedItems)
            {
                int pbId = Convert.ToInt32(item.Value);
                danhba.PhongBan += pbId + "#" + item.Text + ";";
            }
        }
        db.Users.InsertOnSubmit(user);
        db.DanhBas.InsertOnSubmit(danhba);
        // The date is still saved even though it is set after InsertOnSubmit, because the entity
        // stays tracked until SubmitChanges.
        if (rdpSinhNhat.SelectedDate.HasValue)
        {
            danhba.NgaySinh = rdpSinhNhat.SelectedDate;
        }
        db.SubmitChanges();
        // The startup script runs CloseAndRebind in the browser once the page reloads.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
