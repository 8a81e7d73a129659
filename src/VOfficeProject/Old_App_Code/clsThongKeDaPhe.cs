/*
 * Carries one flat report row with no logic. It holds a long Id, a row number STT, an integer
 * TrangThai and text columns such as SoVBDen, SoVB, NgayGiao, NoiGui, TrichYeu, NguoiPhe,
 * YKienNguoiPhe, NguoiChiDao and NguoiChuTri. Whoever fills it sets each property, and the display
 * reads them back unchanged.
 */
using System.Web;
using System.Data.SqlClient;

namespace VOfficeProject.Old_App_Code
{
    public class clsThongKeDaPhe
    {
        long _Id;
        int _STT;
        string _SoVBDen;
        string _SoVB;
        /// <summary>
        /// Dates are held as strings, so any formatting is done where the object is filled, and
        /// nothing here parses or orders them.
        /// </summary>
        string _NgayGiao;
        string _NgayVanBan;
        string _NoiGui;
        string _TrichYeu;
        string _NguoiPhe;
        string _YKienNguoiPhe;
        string _NguoiChiDao;
        string _NguoiChuTri;
        /// <summary>
        /// TrangThai is a plain integer code; what its values mean is decided by the code that
        /// fills and reads it.
        /// </summary>
        int _TrangThai;

        /// <summary>
        /// Sets the three numeric properties to 0 through their setters; every string property
        /// stays null until assigned, so readers must allow null text.
        /// </summary>
        public clsThongKeDaPhe()
        {
            this.Id = 0;
            this.STT = 0;
            this.TrangThai = 0;
        }
        public int STT
        {
            get { return _STT; }
            set { _STT = value; }
        }
        public int TrangThai
        {
            get { return _TrangThai; }
            set { _TrangThai = value; }
        }
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string SoVB
        {
            get { return _SoVB; }
            set { _SoVB = value; }
        }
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

        public string YKienNguoiPhe
        {
            get { return _YKienNguoiPhe; }
            set { _YKienNguoiPhe = value; }
        }
        public string SoVBDen
        {
            get { return _SoVBDen; }
            set { _SoVBDen = value; }
        }
        public string NgayVanBan
        {
            get { return _NgayVanBan; }
            set { _NgayVanBan = value; }
        }
        public string NoiGui
        {
            get { return _NoiGui; }
            set { _NoiGui = value; }
        }
        public string NguoiPhe
        {
            get { return _NguoiPhe; }
            set { _NguoiPhe = value; }
        }

        public string NguoiChiDao
        {
            get { return _NguoiChiDao; }
            set { _NguoiChiDao = value; }
        }
        public string NguoiChuTri
        {
            get { return _NguoiChuTri; }
            set { _NguoiChuTri = value; }
        }

    }
}
