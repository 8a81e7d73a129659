/*
 * Holds one row for a document list: document fields, the IsRead and IsDang flags, HoVaTen,
 * NguoiChuTri and NguoiXuLyChinh, and TheLoaiId with MaTheLoai and TenTheLoai. Its members match
 * clsVBDen_VBChuaXuLy, except that it adds HoVaTen and lacks TrangThai and the four lists other
 * than DanhSachNguoiXem.
 */
using System;

namespace VOfficeProject.Old_App_Code
{
    public class clsVBNoiBo_VBChuaXuLy
    {
        private long _Id;
        /// <summary>
        /// TheLoaiId is nullable, and MaTheLoai and TenTheLoai are separate strings, so nothing in
        /// this class keeps the three in step.
        /// </summary>
        private int? _TheLoaiId;
        private string _DanhSachNguoiXem;
        private string _VanBanDanhDau;
        private string _SoVanBanDen;
        private string _SoGhiSo;
        private string _NoiGui;
        /// <summary>
        /// NgayDen and HanXuLy are nullable; null means unset.
        /// </summary>
        private DateTime? _NgayDen;
        private DateTime? _HanXuLy;
        private string _TrichYeu;
        private string _NguoiChuTri;
        private string _NguoiXuLyChinh;
        /// <summary>
        /// The field is _isRead, exposed as IsRead; it is false until set.
        /// </summary>
        private bool _isRead;
        private string _MaTheLoai;
        private string _TenTheLoai;
        private bool _IsDang;
        private string _HoVaTen;
        public string HoVaTen
        {
            get { return _HoVaTen; }
            set { _HoVaTen = value; }
        }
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
        public DateTime? HanXuLy
        {
            get { return _HanXuLy; }
            set { _HanXuLy = value; }
        }
        public string NguoiXuLyChinh
        {
            get { return _NguoiXuLyChinh; }
            set { _NguoiXuLyChinh = value; }
        }

        /// <summary>
        /// Sets nothing: strings start null, IsRead and IsDang false, and Id 0.
        /// </summary>
        public clsVBNoiBo_VBChuaXuLy()
        {
        }
    }
}
