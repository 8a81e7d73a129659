namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDaKy_LaySo
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan2;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan3;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan4;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadComboBox rcbPhongSoanThao;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiNghiepVu;
        protected global::Telerik.Web.UI.RadComboBox rcbSteeringType;
        protected global::System.Web.UI.WebControls.CheckBox rcbIsPager;
        protected global::System.Web.UI.WebControls.TextBox txtDocReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThayThe;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceVBTHuHoi;
        protected global::Telerik.Web.UI.RadListBox rlbThuHoi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThuHoi;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceVBThayThe;
        protected global::Telerik.Web.UI.RadListBox rlbChoiceThayThe;
        protected global::System.Web.UI.WebControls.LinkButton hlAllCV;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceDVN;
        protected global::Telerik.Web.UI.RadListBox rlbDVN;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::System.Web.UI.WebControls.Button btnPrev;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.TextBox txtPageNum;
        protected global::System.Web.UI.WebControls.TextBox txtPIN;
        protected global::System.Web.UI.WebControls.Button btnKySo;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtPageWidth;
        protected global::System.Web.UI.WebControls.TextBox txtPageHeight;
        protected global::System.Web.UI.WebControls.TextBox txtSigX;
        protected global::System.Web.UI.WebControls.TextBox txtSigY;
    }
}
