namespace VOfficeProject
{
    public partial class DSCongViecTruongPhong_DiDetail
    {
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
