namespace VOfficeProject.VBDi
{
    public partial class VBDaPhatHanh_ThemMoi
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlDraft;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::System.Web.UI.WebControls.CheckBox chkIsTraLoiCongVan;
        protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
        protected global::System.Web.UI.HtmlControls.HtmlButton btnTimVBDen;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanList;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanListOld;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan2;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan3;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBan4;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadComboBox rcbPhongSoanThao;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::System.Web.UI.WebControls.RadioButtonList rblMucMat;
        protected global::System.Web.UI.WebControls.RadioButtonList rblMucKhan;
        protected global::System.Web.UI.WebControls.TextBox txtSoTrang;
        protected global::System.Web.UI.WebControls.TextBox txtSoBan;
        protected global::System.Web.UI.WebControls.TextBox txtYKien;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiNghiepVu;
        protected global::Telerik.Web.UI.RadComboBox rcbSteeringType;
        protected global::System.Web.UI.WebControls.CheckBox rcbIsPager;
        protected global::System.Web.UI.WebControls.TextBox txtDocReason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThuHoi;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceVBTHuHoi;
        protected global::Telerik.Web.UI.RadListBox rlbThuHoi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThayThe;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceVBThayThe;
        protected global::Telerik.Web.UI.RadListBox rlbChoiceThayThe;
        protected global::Telerik.Web.UI.RadComboBox rcbChoiceDVN;
        protected global::Telerik.Web.UI.RadListBox rlbDVN;
        protected global::Telerik.Web.UI.RadAutoCompleteBox racNoiNhanKhac;
        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
