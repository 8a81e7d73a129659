/*
 * Holds one record's values as plain get/set properties, with every backing field declared at the
 * top of the Properties region. There is no constructor, so Id and TrangThaiVB start at 0, IsRead
 * and IsFarvorite at false, and every string, DateTime? and int? at null. Pairs such as TrangThai
 * and TrangThaiVB, or LoaiVanBanID and LoaiVanBan, are stored separately and never kept in step
 * here.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Telerik.Web.UI;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
/// Summary description for ClsVBDi
/// </summary>
public class clsVBDi
    {
        #region Properties
        private int _Id;
        private string _NguoiChuTri;
        private string _TrangThai;
        /// <summary>
        /// An int stored separately from the string TrangThai; nothing links their values.
        /// </summary>
        private int _TrangThaiVB;
        private string _nguoiKy;
        /// <summary>
        /// NgayKhoiThao and NgayVanBan are DateTime?, so null means never set, and nothing checks
        /// one against the other.
        /// </summary>
        private DateTime? _NgayKhoiThao;
        private DateTime? _NgayVanBan;
        private string _phong;
        private string _TheLoai;
        private bool _IsRead;
        private bool _IsFarvorite;
        /// <summary>
        /// Starts as null here, unlike clsVBDen, whose constructor sets a default path, so callers
        /// must supply it.
        /// </summary>
        private string _FarvoriteImg;
        private string _SoVBDi;
        private string _SoVanBanGoc;
        private string _NoiBanHanh;
        private string _TrichYeu;
        /// <summary>
        /// Not derived from TrichYeu; whatever fills the object has to set both.
        /// </summary>
        private string _TrichYeuKhongDau;
        private int? _TheLoaiID;
        /// <summary>
        /// LoaiVanBanID and the LoaiVanBan text are set independently of each other.
        /// </summary>
        private int? _LoaiVanBanID;
        private string _LoaiVanBan;
        private string _KetQua;
        /// <summary>
        /// Each accessor returns or stores its field unchanged, with no checks.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        public string TrangThai
        {
            get { return _TrangThai; }
            set { _TrangThai = value; }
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
        public DateTime? NgayKhoiThao
        {
            get { return _NgayKhoiThao; }
            set { _NgayKhoiThao = value; }
        }
        public DateTime? NgayVanBan
        {
            get { return _NgayVanBan; }
            set { _NgayVanBan = value; }
        }
        public string Phong
        {

            get { return _phong; }
            set { _phong = value; }
        }
        public string TheLoai
        {
            get { return _TheLoai; }
            set { _TheLoai = value; }
        }
        public bool IsRead
        {
            get { return _IsRead; }
            set { _IsRead = value; }
        }
        public bool IsFarvorite
        {
            get { return _IsFarvorite; }
            set { _IsFarvorite = value; }
        }
        public string FarvoriteImg
        {
            get { return _FarvoriteImg; }
            set { _FarvoriteImg = value; }
        }
        public string SoVBDi
        {
            get { return _SoVBDi; }
            set { _SoVBDi = value; }
        }
        public string SoVanBanGoc
        {
            get { return _SoVanBanGoc; }
            set { _SoVanBanGoc = value; }
        }
        public string NoiBanHanh
        {
            get { return _NoiBanHanh; }
            set { _NoiBanHanh = value; }
        }
        public string TrichYeu
        {
            get { return _TrichYeu; }
            set { _TrichYeu = value; }
        }
        public string TrichYeuKhongDau
        {
            get { return _TrichYeuKhongDau; }
            set { _TrichYeuKhongDau = value; }
        }
        public int? TheLoaiID
        {
            get { return _TheLoaiID; }
            set { _TheLoaiID = value; }
        }
        public int? LoaiVanBanID
        {
            get { return _LoaiVanBanID; }
            set { _LoaiVanBanID = value; }
        }
        public string LoaiVanBan
        {
            get { return _LoaiVanBan; }
            set { _LoaiVanBan = value; }
        }
        public string KetQua
        {
            get { return _KetQua; }
            set { _KetQua = value; }
        }
        public int TrangThaiVB
        {
            get { return _TrangThaiVB; }
            set { _TrangThaiVB = value; }
        }
        #endregion
    }
