public partial class VBDi_VBDaPhatHanh
{
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.HyperLink hlThemMoi;
    protected global::System.Web.UI.WebControls.HyperLink hlCapNhat;
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::System.Web.UI.WebControls.HyperLink hlChuyenXuLy;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
    protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
    protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
    protected global::System.Web.UI.WebControls.Label lblLanhDao;
    protected global::System.Web.UI.WebControls.Label lblTrichYeu;
    protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
    protected global::System.Web.UI.WebControls.Label lblGhiChu;
    protected global::System.Web.UI.WebControls.Label lblTraLoiVB;
    protected global::System.Web.UI.WebControls.Label lblDinhKem;
}
