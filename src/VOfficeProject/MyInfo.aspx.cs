/*
 * Shows and saves the signed-in user's profile. Page_Load opens a data context on every request
 * but fills the form from the User and DanhBa rows, both keyed by the login name, only on the
 * first load, so values typed before a postback are kept. hlSubmit_Click reloads both rows in its
 * own context and copies the form back into them. It also stores any uploaded signature images
 * under /Uploads/SignImage/ in the tblSignFilePDFModel row, saves everything with one
 * SubmitChanges and asks the client to run CloseAndRebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace VOfficeProject
{
    public partial class MyInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load and used by loadDetail; the save handler opens its own context
        /// instead.
        /// </summary>
        private DataClassesDataContext db;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            this.db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                loadDetail();
            }
        }

        private void loadDetail()
        {
            var phongban = db.DM_ChucVus;
            string username = this.User.Identity.Name;

            User user = db.Users.FirstOrDefault(o => o.Account == username);
            DanhBa uDanhbaUser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
            // Both rows must exist for the login name, and Response.Redirect ends the request
            // here, so the field assignments below never run with a missing row.
            if (user == null || uDanhbaUser == null)
            {
                Response.Redirect("/SignIn.aspx");
            }
            txtTenTaiKhoan.Text = username;
            txtTenNguoiDung.Text = uDanhbaUser.HoVaTen;
            txtHoDem.Text = uDanhbaUser.HoDem;
            txtTen.Text = uDanhbaUser.Ten;
            txtEmail.Text = uDanhbaUser.Email;
            txtDT.Text = uDanhbaUser.SoDiDong;
            txtMoTa.Text = uDanhbaUser.GhiChu;
            txtDiaChi.Text = uDanhbaUser.DiaChi;
            if(uDanhbaUser.NgaySinh.HasValue)
            {
                // Dates in or before 1900 leave the picker empty, e.g. 1900-01-01 is not shown
                // while 1985-06-01 is.
                if (uDanhbaUser.NgaySinh.Value.Year > 1900)
                {
                    rdpSinhNhat.SelectedDate = uDanhbaUser.NgaySinh;
                }
            }
            txtTaiKhoanKySo.Text = uDanhbaUser.TaiKhoanKySo;

            // The signature tab is switched on here, and the save handler only processes signature
            // data while this tab is visible.
            Telerik.Web.UI.RadTab raddtab = RadTabStrip1.FindTabByText("Ký số");
            if(raddtab != null)
            {
                raddtab.Visible = true;
            }

            var myFileSignPdfModel = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(uDanhbaUser.MaDanhBa));
            if (myFileSignPdfModel != null)
            {
                imgSig.ImageUrl = myFileSignPdfModel.ImagePath;
                imgSigKyDuyet.ImageUrl = myFileSignPdfModel.ImagePathKyDuyet;
            }

        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Account and display names of two characters or fewer end the save with nothing
            // written and no message shown.
            if (txtTenTaiKhoan.Text == null || txtTenTaiKhoan.Text.Length <= 2)
            {
                return;
            }
            if (txtTenNguoiDung.Text == null || txtTenNguoiDung.Text.Length <= 2)
            {
                return;
            }
            DataClassesDataContext _db = new DataClassesDataContext();
            string username = this.User.Identity.Name;

            User user = _db.Users.FirstOrDefault(o => o.Account == username);
            DanhBa uDanhbaUser = _db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
            if (RadTabStrip1.FindTabByText("Ký số").Visible)
            {
                // A missing signature row is inserted and submitted at once, so the image paths
                // set below are saved as an update by the final SubmitChanges.
                tblSignFilePDFModel myFile = _db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(uDanhbaUser.MaDanhBa));
                if(myFile == null)
                {
                    myFile = new tblSignFilePDFModel();
                    myFile.MaDanhBa = uDanhbaUser.MaDanhBa;
                    _db.tblSignFilePDFModels.InsertOnSubmit(myFile);
                    _db.SubmitChanges();
                }

                if (ruFileInput.UploadedFiles != null && ruFileInput.UploadedFiles.Count > 0)
                {
                    // Only the first uploaded file is used, and a non-image file is ignored so the
                    // stored path stays as it was.
                    var pictureFile = ruFileInput.UploadedFiles[0];
                    if (IsImageFile(pictureFile.FileName))
                    {
                        var pathDir = "/Uploads/SignImage/";
                        // The GUID replaces the uploaded name but keeps its extension, e.g.
                        // sig.PNG becomes <guid>.PNG, so two uploads do not land on the same file.
                        var fileName = Guid.NewGuid().ToString() + System.IO.Path.GetExtension(pictureFile.FileName);
                        var path = System.IO.Path.Combine(Server.MapPath("~" + pathDir), fileName);
                        pictureFile.SaveAs(path);
                        myFile.ImagePath = pathDir + fileName;
                    }
                }

                if (ruFileInputKyDuyet.UploadedFiles != null && ruFileInputKyDuyet.UploadedFiles.Count > 0)
                {
                    var pictureFile = ruFileInputKyDuyet.UploadedFiles[0];
                    if (IsImageFile(pictureFile.FileName))
                    {
                        var pathDir = "/Uploads/SignImage/";
                        var fileName = Guid.NewGuid().ToString() + System.IO.Path.GetExtension(pictureFile.FileName);
                        var path = System.IO.Path.Combine(Server.MapPath("~" + pathDir), fileName);
                        pictureFile.SaveAs(path);
                        myFile.ImagePathKyDuyet = pathDir + fileName;
                    }
                }

                myFile.isVisible = 1;

            }
            // The display name is written to both the User and DanhBa rows.
            user.Name = uDanhbaUser.HoVaTen = txtTenNguoiDung.Text;
            uDanhbaUser.HoDem = txtHoDem.Text;
            uDanhbaUser.Ten = txtTen.Text;
            uDanhbaUser.Email = txtEmail.Text;
            string mobile = txtDT.Text;
            if(mobile != null && mobile.Length > 0)
            {
                // Separators are stripped before storing, e.g. "090 123.456" becomes "090123456",
                // and both tables receive the same cleaned value.
                mobile = mobile.Replace(" ","");
                mobile = mobile.Replace(".", "");
                mobile = mobile.Replace(",", "");
                mobile = mobile.Replace(";", "");
            }
            user.MobileNumber = uDanhbaUser.SoDiDong = mobile;
            uDanhbaUser.DiaChi = txtDiaChi.Text;
            uDanhbaUser.GhiChu = txtMoTa.Text;
            // Deleted is the inverse of the contact's TrangThai flag, so the account follows the
            // contact's status.
            user.Deleted = !Convert.ToBoolean(uDanhbaUser.TrangThai);
            // An empty picker clears the stored birthday instead of keeping the old one.
            if(rdpSinhNhat.SelectedDate != null)
            {
                uDanhbaUser.NgaySinh = rdpSinhNhat.SelectedDate;
            }
            else
            {
                uDanhbaUser.NgaySinh = null;
            }
            uDanhbaUser.TaiKhoanKySo = txtTaiKhoanKySo.Text;
            _db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// Decides by extension only: a.png maps to image/png and is accepted, a.svg maps to
        /// image/svg+xml and is rejected, and a.pdf or a null name map to non-image types and are
        /// rejected.
        /// </summary>
        private static bool IsImageFile(string fileName)
        {
            var mimeType = MimeMapping.GetMimeMapping(fileName ?? string.Empty);
            return mimeType != null && mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase)
                && !mimeType.Equals("image/svg+xml", StringComparison.OrdinalIgnoreCase);
        }

       
    }
}
