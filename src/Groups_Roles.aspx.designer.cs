public partial class Admin_Groups_Roles
{
    protected global::Telerik.Web.UI.RadListBox RadListBox1;
}
