/*
 * Holds one row for a document list, with document fields, the IsRead and IsDang flags, and
 * HoVaTen. DonViSoanThao is exposed twice: directly, and through DonViSoanThaoi, which forwards to
 * it. Both names therefore read and write the same _DonViSoanThao field.
 */
using System;

namespace VOfficeProject.Old_App_Code
{
    public class clsVBDi_VBChuaXuLy
    {
        private long _Id;
        private bool _isRead;
        private int? _TheLoaiId;
        private string _DanhSachNguoiXem;
        private string _VanBanDanhDau;
        private string _SoVanBanDi;
        private string _SoGhiSo;
        private string _GhiChu;
        private string _DonViSoanThao;
        /// <summary>
        /// NgayVanBan and NgayChuyen are nullable; null means unset.
        /// </summary>
        private DateTime? _NgayVanBan;
        private DateTime? _NgayChuyen;
        private string _TrichYeu;
        private string _NguoiChuTri;
        private string _KyNhan;
        private string _TrichYeuKhongDau;
        private string _TenLoaiVanBan;
        /// <summary>
        /// TrangThai here is a nullable int, so null stays distinct from 0.
        /// </summary>
        private int? _TrangThai;
        private bool _IsDang;
        private string _HoVaTen;

   
        public string HoVaTen
        {
            get { return _HoVaTen; }
            set { _HoVaTen = value; }
        }
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        public bool IsDang
        {
            get { return _IsDang; }
            set { _IsDang = value; }
        }
        public bool IsRead
        {
            get { return _isRead; }
            set { _isRead = value; }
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
        public string SoVanBanDi
        {
            get { return _SoVanBanDi; }
            set { _SoVanBanDi = value; }
        }
        public string SoGhiSo
        {
            get { return _SoGhiSo; }
            set { _SoGhiSo = value; }
        }
        public string GhiChu
        {
            get { return _GhiChu; }
            set { _GhiChu = value; }
        }
        /// <summary>
        /// Forwards to the DonViSoanThao property, not the field, so any change to that property's
        /// accessors also changes this one.
        /// </summary>
        public string DonViSoanThaoi
        {
            get { return DonViSoanThao; }
            set { DonViSoanThao = value; }
        }
        public DateTime? NgayVanBan
        {
            get { return _NgayVanBan; }
            set { _NgayVanBan = value; }
        }
        public DateTime? NgayChuyen
        {
            get { return _NgayChuyen; }
            set { _NgayChuyen = value; }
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
        public string KyNhan
        {
            get { return _KyNhan; }
            set { _KyNhan = value; }
        }
        public string TrichYeuKhongDau
        {
            get { return _TrichYeuKhongDau; }
            set { _TrichYeuKhongDau = value; }
        }
        public string TenLoaiVanBan
        {
            get { return _TenLoaiVanBan; }
            set { _TenLoaiVanBan = value; }
        }
        public int? TrangThai
        {
            get { return _TrangThai; }
            set { _TrangThai = value; }
        }
        public string DonViSoanThao
        {
            get { return _DonViSoanThao; }
            set { _DonViSoanThao = value; }
        }

        /// <summary>
        /// Empty constructor: strings start null, bools false, Id 0, and the nullable members null.
        /// </summary>
        public clsVBDi_VBChuaXuLy()
        { }
    }
}
