public partial class CongViec_CVDaGiao_QuaHan
{
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::System.Web.UI.WebControls.Label lblYKienXuLy;
    protected global::System.Web.UI.WebControls.Label lblThoiGianBatDau;
    protected global::System.Web.UI.WebControls.Label lblThoiGianKetThuc;
    protected global::System.Web.UI.WebControls.Label lblNoiDung;
    protected global::System.Web.UI.WebControls.Label lblDinhKem;
}
