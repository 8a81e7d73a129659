/*
 * Carries three int ids, the text fields SoHieuVanBan, TenThongTin and LienQuan, and three
 * nullable dates. Properties store and return values unchanged.
 */
using System;

namespace VOfficeProject.Old_App_Code
{
    public class clsThongTinLienQuan
    {
        private int _Id_VanBan;
        private int _Id_VanBanCha;
        private int _Id_ThongTinLienQuan;
        private string _SoHieuVanBan;
        private string _TenThongTin;
        /// <summary>
        /// These dates are nullable, so an unknown date stays null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? _NgayBanHanh;
        private DateTime? _NgayHieuLuc;
        private DateTime? _NgayHetHieuLuc;
        private string _LienQuan;

        public int Id_VanBan
        {
            get { return _Id_VanBan; }
            set { _Id_VanBan = value; }
        }
        public int Id_VanBanCha
        {
            get { return _Id_VanBanCha; }
            set { _Id_VanBanCha = value; }
        }
        public int Id_ThongTinLienQuan
        {
            get { return _Id_ThongTinLienQuan; }
            set { _Id_ThongTinLienQuan = value; }
        }
        public string SoHieuVanBan
        {
            get { return _SoHieuVanBan; }
            set { _SoHieuVanBan = value; }
        }
        public string TenThongTin
        {
            get { return _TenThongTin; }
            set { _TenThongTin = value; }
        }
        public DateTime? NgayBanHanh
        {
            get { return _NgayBanHanh; }
            set { _NgayBanHanh = value; }
        }
        public DateTime? NgayHieuLuc
        {
            get { return _NgayHieuLuc; }
            set { _NgayHieuLuc = value; }
        }
        public DateTime? NgayHetHieuLuc
        {
            get { return _NgayHetHieuLuc; }
            set { _NgayHetHieuLuc = value; }
        }
        public string LienQuan
        {
            get { return _LienQuan; }
            set { _LienQuan = value; }
        }

        /// <summary>
        /// The ids start at 0 and the three strings at empty, so consumers can concatenate or
        /// compare them without null checks; the dates are not set and stay null.
        /// </summary>
        public clsThongTinLienQuan()
        {
            Id_VanBan = 0;
            Id_VanBanCha = 0;
            Id_ThongTinLienQuan = 0;
            SoHieuVanBan = "";
            TenThongTin = "";
            LienQuan = "";
        }
    }
}
