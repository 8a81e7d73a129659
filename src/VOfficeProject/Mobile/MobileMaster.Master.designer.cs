namespace VOfficeProject.Mobile
{
    public partial class MobileMaster
    {
        protected global::System.Web.UI.WebControls.Literal litMenu;
    }
}
