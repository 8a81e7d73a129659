public partial class Admin_Groups_Users
{
    protected global::Telerik.Web.UI.RadListBox RadListBox1;
}
