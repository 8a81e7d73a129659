/*
 * Holds the values of one record as plain get/set properties, with no validation and no derived
 * values. Strings, DateTime? and int? members start as null, except for what the constructor sets:
 * Id 0, an empty NguoiChuTri, false for IsDang and a fixed image path in FarvoriteImg. IsFarvorite
 * and FarvoriteImg are stored separately, so changing the flag does not change the path. Some
 * backing fields are declared far from their properties.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Telerik.Web.UI;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
/// Summary description for clsVBDen
/// </summary>
public class clsVBDen
{
    #region Properties
    /// <summary>
    /// _NguoiPhuTrach and _KetQua back properties declared after the Properties region.
    /// </summary>
    private int _Id;
    private string _NguoiChuTri;
    private string _NguoiPhuTrach;
    private string _KetQua;
    private bool _IsDang;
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
	
    private string _nguoiKy;
    public string NguoiKy
    {
        get { return _nguoiKy; }
        set { _nguoiKy = value; }
    }
    /// <summary>
    /// HanXuLy, NgayBanHanh, NgayNhan and NgayDen are nullable, so null marks a value that was
    /// never set rather than DateTime.MinValue.
    /// </summary>
    private DateTime? _HanXuLy;
    public DateTime? HanXuLy
    {
        get { return _HanXuLy; }
        set { _HanXuLy = value; }
    }
	private DateTime? _NgayBanHanh;
    public DateTime? NgayBanHanh
    {
        get { return _NgayBanHanh; }
        set { _NgayBanHanh = value; }
    }

    private string _phong;
    public string Phong
    {

        get { return _phong; }
        set { _phong = value;}
    }
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    private string _TrangThai;
    public string TrangThai
    {
        get { return _TrangThai; }
        set { _TrangThai = value; }
    }

    private string _TheLoai;
    public string TheLoai
    {
        get { return _TheLoai; }
        set { _TheLoai = value; }
    }

    private bool _IsRead;
    public bool IsRead
    {
        get { return _IsRead; }
        set { _IsRead = value; }
    }

    /// <summary>
    /// Set independently of FarvoriteImg; keeping the image path in step with this flag is up to
    /// the caller.
    /// </summary>
    private bool _IsFarvorite;
    public bool IsFarvorite
    {
        get { return _IsFarvorite; }
        set { _IsFarvorite = value; }
    }

    private string _FarvoriteImg;
    public string FarvoriteImg
    {
        get { return _FarvoriteImg; }
        set { _FarvoriteImg = value; }
    }
    private string _SoVanBanDen;
    public string SoVanBanDen
    {
        get { return _SoVanBanDen; }
        set { _SoVanBanDen = value; }
    }

    /// <summary>
    /// _SoGhiSo and _NoiGui back the SoGhiSo and NoiGui properties further down, outside the
    /// Properties region.
    /// </summary>
    private string _SoGhiSo;
    private string _NoiGui;
	//Số VBĐến

    private string _SoVBDen;
    /// <summary>
    /// SoVBDen and SoVanBanDen are separate string properties with their own backing fields, and
    /// neither reads the other.
    /// </summary>
    public string SoVBDen
    {
        get { return _SoVBDen; }
        set { _SoVBDen = value; }
    }

    private DateTime? _NgayDen;

    private string _SoVanBanGoc;
    public string SoVanBanGoc
    {
        get { return _SoVanBanGoc; }
        set { _SoVanBanGoc = value; }
    }
	private string _NoiBanHanh;
    public string NoiBanHanh
    {
        get { return _NoiBanHanh; }
        set { _NoiBanHanh = value; }
    }
    private DateTime? _NgayNhan;

    public DateTime? NgayNhan
    {
        get { return _NgayNhan; }
        set { _NgayNhan = value; }
    }

    private string _TrichYeu;

    public string TrichYeu
    {
        get { return _TrichYeu; }
        set { _TrichYeu = value; }
    }

    /// <summary>
    /// Stored as given; nothing here derives it from TrichYeu, so the two can differ if only one is
    /// set.
    /// </summary>
    private string _TrichYeuKhongDau;

    public string TrichYeuKhongDau
    {
        get { return _TrichYeuKhongDau; }
        set { _TrichYeuKhongDau = value; }
    }

    /// <summary>
    /// TheLoaiID and LoaiVanBanID are int? and independent of the TheLoai string, so setting one
    /// does not fill the other.
    /// </summary>
    private int? _TheLoaiID;

    public int? TheLoaiID
    {
        get { return _TheLoaiID; }
        set { _TheLoaiID = value; }
    }
    private string _PheDuyet;

    public string PheDuyet
    {
        get { return _PheDuyet; }
        set { _PheDuyet = value; }
    }
    private int? _LoaiVanBanID;

    public int? LoaiVanBanID
    {
        get { return _LoaiVanBanID; }
        set { _LoaiVanBanID = value; }
    }
    #endregion

    public string NguoiPhuTrach
    {
        get { return _NguoiPhuTrach; }
        set { _NguoiPhuTrach = value; }
    }

    public string KetQua
    {
        get { return _KetQua; }
        set { _KetQua = value; }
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

    #region Constructors

    public clsVBDen()
    {
        Id = 0;
        // Every new instance starts with this path, even though IsFarvorite starts as false.
        FarvoriteImg = "/images/star4.png";
        NguoiChuTri = "";
        // Writes the field directly; the property setter would store the same value.
        _IsDang = false;
    }

    #endregion

}
