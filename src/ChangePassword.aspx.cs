/*
 * Lets the signed-in user set a new password through ASP.NET Membership. The current and new
 * passwords must each be at least three characters long, and the new one must match its
 * confirmation. A successful change redirects to the sign-in page with Logout=1. A refusal or an
 * exception message is written to lblStatus.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ChangePassword : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Only lengths below three fail, so 'ab' is rejected and 'abc' is accepted. Both the
        // current and the new password are checked.
        if (txtPassword.Text.Length < 3 || txtNewPassword.Text.Length < 3)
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
        MembershipUser user = Membership.GetUser(User.Identity.Name);
        try
        {
            if (user.ChangePassword(txtPassword.Text, txtNewPasswordComfirm.Text))
            {
                Response.Redirect("/SignIn.aspx?Logout=1");
            }
            else
            {
                lblStatus.Text = "Thay đổi mật khẩu không thành công.";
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
