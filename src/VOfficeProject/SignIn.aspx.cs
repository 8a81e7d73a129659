/*
 * Signs users in with the membership provider and a non-persistent forms ticket, and signs them
 * out when the page is opened with Logout=1.
 */
using System;
using System.Web.Security;

namespace VOfficeProject
{
    public partial class SignIn : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Logout removes the online-session record, the forms ticket and the ASP.NET session.
            if (!IsPostBack && Request.QueryString["Logout"] == "1")
            {
                if (User.Identity.IsAuthenticated)
                    new clsSession().DeleteSess(User.Identity.Name);
                FormsAuthentication.SignOut();
                Session.Abandon();
            }
        }

        protected void btnSignIn_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Text.Trim();
            if (userName.Length == 0 || txtPassword.Text.Length == 0)
            {
                lblMessage.Text = "Bạn chưa nhập tên đăng nhập hoặc mật khẩu";
                return;
            }
            // A failed check tells a locked-out account apart from a wrong name or password.
            if (!Membership.ValidateUser(userName, txtPassword.Text))
            {
                MembershipUser user = Membership.GetUser(userName);
                lblMessage.Text = user != null && user.IsLockedOut ? "Tài khoản đã bị khóa" : "Tên đăng nhập hoặc mật khẩu không đúng";
                return;
            }
            // false keeps the ticket cookie only for the browser session.
            FormsAuthentication.RedirectFromLoginPage(userName, false);
        }
    }
}
