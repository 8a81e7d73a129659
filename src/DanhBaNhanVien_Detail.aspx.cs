/*
 * Shows one directory entry, chosen by the Id query value, for editing, and writes the edits back
 * to both its Users row and its DanhBas row. On the first load, loadDetail binds the three
 * RadListBoxes and fills the text fields. That binding raises the three ItemDataBound handlers,
 * which re-read the DanhBas row and tick the items named in its ';'-separated ChucVu, PhongBan and
 * CongTy strings. hlSubmit_Click rebuilds those strings in the same formats, so the items it saves
 * are the ones the handlers tick on the next load. The db field is set in Page_Load, before any of
 * these run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using Telerik.Web.UI;

public partial class QuanLyNghiepVu_DanhBaNhanVien_Detail : System.Web.UI.Page
{
    private DataClassesDataContext db;
    /// <summary>
    /// Holds the text "true" only when the record's PhongBan equals the fixed unit text that
    /// hlSubmit_Click writes for unit records; otherwise it stays "false".
    /// </summary>
    public string isUnit = "false";

    protected void Page_Load(object sender, EventArgs e)
    {
        // A new context is made on every request; the ItemDataBound handlers also query through
        // this field, so it must exist before loadDetail binds the lists.
        db = new DataClassesDataContext(); // khởi tạo ở đây
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    void loadDetail()
    {
        rlChucVu.DataSource = db.DM_ChucVus.OrderBy(o => o.TenChucVu);
        rlChucVu.DataBind();

        rlPhongBan.DataSource = db.DM_PhongBans.OrderBy(o => o.TenPhongBan);
        rlPhongBan.DataBind();

        // Only DM_CoQuanNhanVBs rows whose ParentID is 10 are offered as choices.
        rlDVTrucThuoc.DataSource = db.DM_CoQuanNhanVBs.Where(o => o.ParentID == 10);
        rlDVTrucThuoc.DataBind();

        // Both rows are looked up by the same Id: Users by Account and DanhBas by MaDanhBa.
        string id = Request.QueryString["Id"];
        var detail = db.Users.FirstOrDefault(o => o.Account == id);
        var detail2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == id);
        if (detail == null || detail2 == null)
        {
            // Redirect with one argument ends the response, so when a row is missing the field
            // reads below are not reached.
            Response.Redirect("/SignIn.aspx");
        }
        if (detail.ContentType == "Person")
        { 
            cbIsPersonal.Checked = true;
        }
        
        // Deleted is stored as the inverse of the active box; a null Deleted converts to false,
        // which leaves the box ticked.
        cbIsActive.Checked = !Convert.ToBoolean(detail.Deleted);
        txtTenTaiKhoan.Text = id;
        txtTenNguoiDung.Text = detail2.HoVaTen;
        txtHoDem.Text = detail2.HoDem;
        txtTen.Text = detail2.Ten;
        txtEmail.Text = detail2.Email;
        txtDT.Text = detail2.SoDienThoaiCoQuan;
        txtMoTa.Text = detail2.GhiChu;
        txtDiaChi.Text = detail2.DiaChi;
        // The entry is marked as a unit only when PhongBan exactly matches the text hlSubmit_Click
        // stores for unit records.
        if (detail2.PhongBan == "Các đơn vị trực thuộc cục IXVORIA")
        {
            cbIsUnit.Checked = true;
            isUnit = "true";
        }
    }
    /// <summary>
    /// Runs once per DM_ChucVu item during rlChucVu.DataBind and ticks the item when its Id appears
    /// in ChucVu, which is stored as "id#text;" pairs.
    /// </summary>
    protected void rlChucVu_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem radListItem = e.Item;
        DM_ChucVu drv = (DM_ChucVu)radListItem.DataItem;
        string id = Request.QueryString["Id"];
        var detail2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == id);

        if (detail2.ChucVu != null)
        {
            string[] total = detail2.ChucVu.ToString().Split(';');

            // The stored string ends with ';', so Split leaves an empty last element that the loop
            // bound skips; for example, "3#A;5#B;" gives three parts, and only ids 3 and 5 are
            // checked.
            for (int i = 0; i < total.Length - 1; i++)
            {
                string[] a = total[i].Split('#');

                // Only the part before '#' is compared; the text after it is ignored.
                if (drv.Id == Convert.ToInt32(a[0]))
                {
                    radListItem.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same matching as rlChucVu_ItemDataBound, against the "id#text;" pairs in PhongBan.
    /// </summary>
    protected void rlPhongBan_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem radListItem = e.Item;
        DM_PhongBan drv = (DM_PhongBan)radListItem.DataItem;
        string id = Request.QueryString["Id"];
        var detail2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == id);

        if (detail2.PhongBan != null)
        {
            string[] total = detail2.PhongBan.ToString().Split(';');

            for (int i = 0; i < total.Length - 1; i++)
            {
                string[] a = total[i].Split('#');

                if (drv.Id == Convert.ToInt32(a[0]))
                {
                    radListItem.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// CongTy holds unit names rather than ids, each followed by ';', so items are ticked by an
    /// exact match on TenCoQuanDonVi.
    /// </summary>
    protected void rlDVTrucThuoc_ItemDataBound(object sender, RadListBoxItemEventArgs e)
    {
        RadListBoxItem radListItem = e.Item;
        DM_CoQuanNhanVB drv = (DM_CoQuanNhanVB)radListItem.DataItem;
        string id = Request.QueryString["Id"];

        var detail2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == id);
        if (detail2.CongTy != null)
        {
            string[] total = detail2.CongTy.ToString().Split(';');

            for (int i = 0; i < total.Length - 1; i++)
            {
                if (drv.TenCoQuanDonVi == total[i])
                {
                    radListItem.Checked = true;
                }
            }
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // An account name or full name of two characters or fewer makes the save return without
        // doing anything.
        if (txtTenTaiKhoan.Text == null || txtTenTaiKhoan.Text.Length <= 2)
            return;
        if (txtTenNguoiDung.Text == null || txtTenNguoiDung.Text.Length <= 2)
            return;

        // A new password is applied only when it has at least three characters and both boxes
        // agree. ResetPassword produces a generated password, which then serves as the old
        // password for ChangePassword, so the current password is not needed.
        if (txtPasword.Text != null && txtPasword.Text.Length > 2 && txtPassword2.Text == txtPasword.Text)
        {
            System.Web.Security.MembershipUser user = System.Web.Security.Membership.GetUser(txtTenTaiKhoan.Text);
            string tempPassword = user.ResetPassword();
            user.ChangePassword(tempPassword, txtPasword.Text);
        }

        // This local context shadows the field, so the whole save runs through a fresh context.
        var db = new DataClassesDataContext();
        string id = Request.QueryString["Id"];
        var detail = db.Users.FirstOrDefault(o => o.Account == id);
        var detail2 = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == id);
        detail.Name = detail2.HoVaTen = txtTenNguoiDung.Text;
        detail2.HoDem = txtHoDem.Text;
        detail2.Ten = txtTen.Text;
        detail2.Email = txtEmail.Text;
        detail.MobileNumber = detail2.SoDienThoaiCoQuan = txtDT.Text;
        detail2.DiaChi = txtDiaChi.Text;
        detail2.GhiChu = txtMoTa.Text;
        detail2.TrangThai = cbIsActive.Checked;
        // Deleted is kept as the inverse of TrangThai, which matches how loadDetail sets
        // cbIsActive.
        detail.Deleted = !Convert.ToBoolean(detail2.TrangThai);

        // Entries that are not personal also copy the full name into AboutMe.
        if(!cbIsPersonal.Checked)
        {
            detail.AboutMe = detail2.HoVaTen;
            detail.ContentType = "SharePointGroup";
        }
        else
        {
            detail.ContentType = "Person";
        }

        // Unit records keep CongTy as "name;" entries. PhongBan gets the fixed unit text and
        // ChucVu is cleared only when at least one unit is ticked, because those assignments sit
        // inside the loop.
        if (cbIsUnit.Checked)
        {
            detail2.CongTy = "";
            foreach (RadListBoxItem itm in rlDVTrucThuoc.CheckedItems)
            {
                int itemvalue = Convert.ToInt32(itm.Value);
                
                detail2.PhongBan = "Các đơn vị trực thuộc cục IXVORIA";
                // Every ticked unit is kept (rlDVTrucThuoc_ItemDataBound reads a ";" list).
                detail2.CongTy += itm.Text + ";";
                detail2.HoVaTen =txtTenNguoiDung.Text;
                detail2.ChucVu =null;
            }
        }
        else
        {
            detail2.CongTy = null;
            var nhomcongviec = rlChucVu.CheckedItems;
            // ChucVu is reset to empty only if it is already set. Appending to a null string
            // treats it as empty, so one ticked item gives "3#A;" either way; with nothing ticked,
            // a null value stays null.
            if (detail2.ChucVu != null)
            {
                detail2.ChucVu = "";
            }

            foreach (RadListBoxItem itm in nhomcongviec)
            {
                int itemvalue = Convert.ToInt32(itm.Value);
                detail2.ChucVu += itemvalue + "#" + itm.Text + ";";
            }

            var nhomcongviec2 = rlPhongBan.CheckedItems;
            if (detail2.PhongBan != null)
            {
                detail2.PhongBan = "";
            }

            foreach (RadListBoxItem itm in nhomcongviec2)
            {
                int itemvalue = Convert.ToInt32(itm.Value);
                detail2.PhongBan += itemvalue + "#" + itm.Text + ";";
            }

        }

        db.SubmitChanges();

        // After the save, the page emits a startup call to the client-side CloseAndRebind
        // function.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }

}
