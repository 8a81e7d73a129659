/*
 * Lets members of a group whose name contains "Văn thư" view and replace the user name and
 * password stored in the ManualSettings row whose Ma is cvAccount. On the first request, Page_Load
 * fills the user name box from that row and calls Login on the cached web service to build the
 * status markup. On postback, btnSubmit_Click checks the inputs, encrypts the new password and
 * saves both values into the same row. Every other user is redirected away before any of this
 * runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VishipelLbrary.Cryptography;

namespace VOfficeProject
{
    public partial class ChangePasswordVPDTCuc : System.Web.UI.Page
    {
        /// <summary>
        /// A new context is created in Page_Load on every request, postbacks included. Page_Load
        /// runs before btnSubmit_Click, and the click handler depends on this field already being
        /// set.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Status box markup, rebuilt on each load. It starts as the red not-configured box. It
        /// becomes the green box only when Login returns true, or a red box that carries the
        /// exception message.
        /// </summary>
        public string trangthaiHTML;
        protected void Page_Load(object sender, EventArgs e)
        {
            trangthaiHTML = @" <span class=""info-box-icon bg-red""><i class=""fa fa-times""></i></span><div class=""info-box-content""> <span class=""info-box-text"">Chưa cấu hình tài khoản</span>  </div>";
            db = new DataClassesDataContext();

            var session = new clsSession();
            // The user must belong to at least one group whose Name contains the given text.
            // Otherwise the one-argument Response.Redirect ends the request here, so the rest of
            // Page_Load does not run.
            if (session.getGroupsByUserName(User.Identity.Name).Where(o => o.Name.Contains("Văn thư")).Count() < 1)
            {
                Response.Redirect("/NotPermission.html");

            }
            // The setting is loaded into txtUserName and the connection is tested only on the
            // first request. On postback the typed text is kept and the status box stays at the
            // default set above.
            if (!IsPostBack)
            {
                var setting = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("cvAccount"));
                if (setting != null)
                {
                    txtUserName.Text = setting.Ten;
                    // The connection is tried only when GiaTri is neither empty nor the literal
                    // text password. If Login returns false, the status keeps the red box set at
                    // the top.
                    if (setting.GiaTri != "" && setting.GiaTri != "password")
                    {
                        try
                        {
                            var ws = Old_App_Code.wsCache.GetWebService();
                 
                         
                            if (ws.Login() == true)
                            {

                                trangthaiHTML = @" <span class=""info-box-icon bg-green""><i class=""fa fa-check-square-o""></i></span><div class=""info-box-content""> <span class=""info-box-text"">Kết nối thành công đến trục liên thông</span>  </div>";
                            }
                        }
                        catch (Exception ex)
                        {

                            trangthaiHTML = @" <span class=""info-box-icon bg-red""><i class=""fa fa-times""></i></span><div class=""info-box-content""> <span class=""info-box-text"">Lỗi kết nối </span> "
                                + ex.Message + @" </div>";
                        }
                    }
                }
                else
                {
                    trangthaiHTML = @" <span class=""info-box-icon bg-red""><i class=""fa fa-times""></i></span><div class=""info-box-content""> <span class=""info-box-text"">Chưa cấu hình tài khoản</span>  </div>";
                }
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Both the user name and the new password need at least 3 characters. For example,
            // "ab" (length 2) is rejected and "abc" passes.
            if (txtUserName.Text.Length < 3 || txtNewPassword.Text.Length < 3)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Mật khẩu phải hơn 3 ký tự";
                return;
            }
            if (txtNewPasswordComfirm.Text != txtNewPassword.Text)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Mật khẩu mới và nhập lại không giống nhau";
                return;
            }

            try
            {
                // The existing row is updated, never created. Ten takes the user name and GiaTri
                // takes the encrypted password, and SubmitChanges writes both before the redirect.
                // If the row is missing, only the status label changes.
                var setting = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("cvAccount"));
                if (setting != null)
                {
                    setting.Ten = txtUserName.Text;

                    Crypto objCrypto = new Crypto();
                    setting.GiaTri = objCrypto.Encrypt(txtNewPassword.Text);
                    db.SubmitChanges();
                    Response.Redirect("/Default.aspx");
                   
                }
                else
                {
                    lblStatus.Text = "Cấu hình không thành công: tài khoản hoặc mật khẩu không đúng.";
                    lblStatus.Visible = true;
                }
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Lỗi: " + ex.Message;
                lblStatus.Visible = true;
            }
        }
    }
}
