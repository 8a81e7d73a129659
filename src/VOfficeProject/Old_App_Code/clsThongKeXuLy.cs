/*
 * Holds one report row: an int STT and nine string fields, SoVB through NgayHoanThanhDangXL, each
 * exposed through a plain get/set property with no checks.
 */
namespace VOfficeProject.Old_App_Code
{
    public class clsThongKeXuLy
    {
        private int _STT;
        private string _SoVB;
        private string _NgayGiao;
        private string _TrichYeu;
        private string _PhongBanChuTri;
        private string _ThoiHanXuLy;
        private string _YKienDaXL;
        private string _NgayHoanThanhDaXL;
        private string _YKienDangXL;
        private string _NgayHoanThanhDangXL;

        /// <summary>
        /// Only STT is set, to 0, which is already its default; every string property starts as
        /// null, so readers must handle null rather than empty.
        /// </summary>
        public clsThongKeXuLy()
        {
            STT = 0;
        }

        public int STT
        {
            get { return _STT; }
            set { _STT = value; }
        }
        public string SoVB
        {
            get { return _SoVB; }
            set { _SoVB = value; }
        }
        /// <summary>
        /// NgayGiao, like the other date-named members here, is a string, so this class does no
        /// date parsing or validation.
        /// </summary>
        public string NgayGiao
        {
            get { return _NgayGiao; }
            set { _NgayGiao = value; }
        }
        public string TrichYeu
        {
            get { return _TrichYeu; }
            set { _TrichYeu = value; }
        }
        public string PhongBanChuTri
        {
            get { return _PhongBanChuTri; }
            set { _PhongBanChuTri = value; }
        }
        public string ThoiHanXuLy
        {
            get { return _ThoiHanXuLy; }
            set { _ThoiHanXuLy = value; }
        }
        public string YKienDaXL
        {
            get { return _YKienDaXL; }
            set { _YKienDaXL = value; }
        }
        public string NgayHoanThanhDaXL
        {
            get { return _NgayHoanThanhDaXL; }
            set { _NgayHoanThanhDaXL = value; }
        }
        public string YKienDangXL
        {
            get { return _YKienDangXL; }
            set { _YKienDangXL = value; }
        }
        public string NgayHoanThanhDangXL
        {
            get { return _NgayHoanThanhDangXL; }
            set { _NgayHoanThanhDangXL = value; }
        }
    }
}
