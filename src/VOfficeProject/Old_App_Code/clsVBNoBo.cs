/*
 * Holds one row for a document view: the people fields NguoiChuTri, NguoiKy and HoVaTen, the
 * nullable dates HanXuLy, NgayBanHanh and NgayDen, and text fields. TrangThai and TheLoai are
 * strings here, not numbers. There is no constructor, so every string starts null, Id 0, IsDang
 * false and the dates null.
 */
using System;

namespace VOfficeProject.Old_App_Code
{
    public class clsVBNoBo
    {
        private int _Id;
        private string _NguoiChuTri;
        private string _NguoiPhuTrach;
        private string _KetQua;
        private bool _IsDang;
        private string _HoVaTen;
        /// <summary>
        /// The backing fields _nguoiKy and _phong are lowercase but are exposed as NguoiKy and
        /// Phong.
        /// </summary>
        private string _nguoiKy;
        private DateTime? _HanXuLy;
        private DateTime? _NgayBanHanh;
        private string _phong;
        private string _TrangThai;
        private string _TheLoai;
        private string _SoVanBanDen;
        private string _SoGhiSo;
        private string _NoiGui;
        private DateTime? _NgayDen;
        private string _TrichYeu;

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
        public string NguoiChuTri
        {
            get { return _NguoiChuTri; }
            set { _NguoiChuTri = value; }
        }
        public string NguoiKy
        {
            get { return _nguoiKy; }
            set { _nguoiKy = value; }
        }
        public DateTime? HanXuLy
        {
            get { return _HanXuLy; }
            set { _HanXuLy = value; }
        }
        public DateTime? NgayBanHanh
        {
            get { return _NgayBanHanh; }
            set { _NgayBanHanh = value; }
        }
        public string Phong
        {
            get { return _phong; }
            set { _phong = value; }
        }
        /// <summary>
        /// Id is an int here, whereas clsVBDen_VBChuaXuLy and clsVBDi_VBChuaXuLy use long.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// TrangThai is a string, so any comparison against it is textual.
        /// </summary>
        public string TrangThai
        {
            get { return _TrangThai; }
            set { _TrangThai = value; }
        }
        public string TheLoai
        {
            get { return _TheLoai; }
            set { _TheLoai = value; }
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
    }
}
