public partial class Admin_Users_UsersGoups
{
    protected global::Telerik.Web.UI.RadListBox RadListBox1;
}
