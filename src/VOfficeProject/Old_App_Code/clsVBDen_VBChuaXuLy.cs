/*
 * Holds one row for a document list. It combines document fields with the flags IsRead and IsDang,
 * VanBanDanhDau, DanhSachNguoiXem and four further strings, DanhSachNguoiChuaXuLy,
 * DanhSachNguoiDangXuLy, DanhSachNguoiDaXuLy and DanhSachNguoiKhongXuLy. The class only stores
 * values; the code that fills it decides their format.
 */
using System;

namespace VOfficeProject.Old_App_Code
{
    public class clsVBDen_VBChuaXuLy
    {
        /// <summary>
        /// Id is a long, while TheLoaiId is a nullable int, so a row may have no TheLoaiId at all.
        /// </summary>
        private long _Id;
        private int? _TheLoaiId;
        private string _DanhSachNguoiXem;
        private string _VanBanDanhDau;
        private string _SoVanBanDen;
        private string _SoGhiSo;
        private string _NoiGui;
        /// <summary>
        /// NgayDen and HanXuLy are nullable; null means no value was set and must be handled before
        /// any date comparison.
        /// </summary>
        private DateTime? _NgayDen;
        private DateTime? _HanXuLy;
        private string _TrichYeu;
        private string _NguoiChuTri;
        /// <summary>
        /// The field is _isRead but the property is IsRead; like IsDang, it defaults to false.
        /// </summary>
        private bool _isRead;
        private string _MaTheLoai;
        private string _TenTheLoai;
        private string _NguoiXuLyChinh;
        private string _DanhSachNguoiChuaXuLy;
        private string _DanhSachNguoiDangXuLy;
        private string _DanhSachNguoiDaXuLy;
        private string _DanhSachNguoiKhongXuLy;
        /// <summary>
        /// TrangThai is a non-nullable int defaulting to 0, unlike the int? TrangThai of
        /// clsVBDi_VBChuaXuLy, so here "unset" and 0 cannot be told apart.
        /// </summary>
        private int _TrangThai;
        private bool _IsDang;

        public bool IsDang
        {
            get { return _IsDang; }
            set { _IsDang = value; }
        }
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        public int? TheLoaiId
        {
            get { return _TheLoaiId; }
            set { _TheLoaiId = value; }
        }
        public string DanhSachNguoiXem
        {
            get { return _DanhSachNguoiXem; }
            set { _DanhSachNguoiXem = value; }
        }
        public string VanBanDanhDau
        {
            get { return _VanBanDanhDau; }
            set { _VanBanDanhDau = value; }
        }
        public string SoVanBanDen
        {
            get { return _SoVanBanDen; }
            set { _SoVanBanDen = value; }
        }
        public string SoGhiSo
        {
            get { return _SoGhiSo; }
            set { _SoGhiSo = value; }
        }
        public string NoiGui
        {
            get { return _NoiGui; }
            set { _NoiGui = value; }
        }
        public DateTime? NgayDen
        {
            get { return _NgayDen; }
            set { _NgayDen = value; }
        }
        public string TrichYeu
        {
            get { return _TrichYeu; }
            set { _TrichYeu = value; }
        }
        public string NguoiChuTri
        {
            get { return _NguoiChuTri; }
            set { _NguoiChuTri = value; }
        }
        public bool IsRead
        {
            get { return _isRead; }
            set { _isRead = value; }
        }
        public string MaTheLoai
        {
            get { return _MaTheLoai; }
            set { _MaTheLoai = value; }
        }
        public string TenTheLoai
        {
            get { return _TenTheLoai; }
            set { _TenTheLoai = value; }
        }
        public string NguoiXuLyChinh
        {
            get { return _NguoiXuLyChinh; }
            set { _NguoiXuLyChinh = value; }
        }
        public DateTime? HanXuLy
        {
            get { return _HanXuLy; }
            set { _HanXuLy = value; }
        }
        public int TrangThai
        {
            get { return _TrangThai; }
            set { _TrangThai = value; }
        }
        public string DanhSachNguoiChuaXuLy
        {
            get { return _DanhSachNguoiChuaXuLy; }
            set { _DanhSachNguoiChuaXuLy = value; }
        }
        public string DanhSachNguoiDangXuLy
        {
            get { return _DanhSachNguoiDangXuLy; }
            set { _DanhSachNguoiDangXuLy = value; }
        }
        public string DanhSachNguoiDaXuLy
        {
            get { return _DanhSachNguoiDaXuLy; }
            set { _DanhSachNguoiDaXuLy = value; }
        }
        public string DanhSachNguoiKhongXuLy
        {
            get { return _DanhSachNguoiKhongXuLy; }
            set { _DanhSachNguoiKhongXuLy = value; }
        }

        /// <summary>
        /// Sets nothing: strings start null, bools false, Id and TrangThai 0, and the nullable
        /// members null.
        /// </summary>
        public clsVBDen_VBChuaXuLy()
        {
        }
    }
}
