namespace VOfficeProject
{
    public partial class DSCongViecTruongPhong_DenDetail
    {
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
