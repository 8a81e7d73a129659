namespace VOfficeProject.VBKetNoiCuc {
    
    
    /// <summary>
    /// Lớp wcVBCucGuiNgoai.
    /// </summary>
    /// <remarks>
    /// File thiết kế tự động được tạo tự động.
    /// Để thay đổi, thay vào đó hãy di chuyển khai báo thành viên từ tệp tách sang tệp giao diện người dùng của trang web.
    /// </remarks>
    public partial class wcVBCucGuiNgoai {
        
        /// <summary>
        /// Điều khiển Radsplitter11.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadSplitter Radsplitter11;
        
        /// <summary>
        /// Điều khiển Radpane11.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadPane Radpane11;
        
        /// <summary>
        /// Điều khiển RadTabStrip1.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        
        /// <summary>
        /// Điều khiển Radpane5.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadPane Radpane5;
        
        /// <summary>
        /// Điều khiển RadMultiPage1.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        
        /// <summary>
        /// Điều khiển PageView1.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadPageView PageView1;
        
        /// <summary>
        /// Điều khiển RadCodeBlock3.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock3;
        
        /// <summary>
        /// Điều khiển lblSoVanBanDen.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblSoVanBanDen;
        
        /// <summary>
        /// Điều khiển lblSoVanBanGoc.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        
        /// <summary>
        /// Điều khiển lblNgayBanHanh.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
        
        /// <summary>
        /// Điều khiển lblNgayNhan.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblNgayNhan;
        
        /// <summary>
        /// Điều khiển lblNoiBanHanh.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        
        /// <summary>
        /// Điều khiển lblTrichYeu.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        
        /// <summary>
        /// Điều khiển lblLoaiCongVan.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblLoaiCongVan;
        
        /// <summary>
        /// Điều khiển lblMucMat.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblMucMat;
        
        /// <summary>
        /// Điều khiển lblMucKhan.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblMucKhan;
        
        /// <summary>
        /// Điều khiển lblNguoiKy.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblNguoiKy;
        
        /// <summary>
        /// Điều khiển lblChucDanh.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblChucDanh;
        
        /// <summary>
        /// Điều khiển lblDinhKem.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        
        /// <summary>
        /// Điều khiển rtvLuongXuLy.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        
        /// <summary>
        /// Điều khiển RadPageView1.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        
        /// <summary>
        /// Điều khiển rlvYKienXuLy.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        
        /// <summary>
        /// Điều khiển RadPageView2.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        
        /// <summary>
        /// Điều khiển rlvNhatKy.
        /// </summary>
        /// <remarks>
        /// Khai báo trường được tạo tự động.
        /// Để thay đổi, hãy di chuyển khai báo từ tệp thiết kế sang tệp tách mã.
        /// </remarks>
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
