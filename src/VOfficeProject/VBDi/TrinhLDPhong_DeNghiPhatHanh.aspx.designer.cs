namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_DeNghiPhatHanh
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.CheckBox chkIsTraLoiCongVan;
        protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanList;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanListOld;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::Telerik.Web.UI.RadComboBox rcbCapKy;
        protected global::Telerik.Web.UI.RadComboBox rcbPhongSoanThao;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::System.Web.UI.WebControls.TextBox txtYKien;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLstKySo;
        protected global::System.Web.UI.WebControls.TextBox txtPageNum;
        protected global::System.Web.UI.WebControls.TextBox txtPIN;
        protected global::System.Web.UI.WebControls.Button btnKySo;
        protected global::System.Web.UI.WebControls.TextBox txtPageWidth;
        protected global::System.Web.UI.WebControls.TextBox txtPageHeight;
        protected global::System.Web.UI.WebControls.TextBox txtSigX;
        protected global::System.Web.UI.WebControls.TextBox txtSigY;
    }
}
