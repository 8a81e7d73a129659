/*
 * Plain data holders with no logic beyond get and set. clsNhatKy holds string fields plus a
 * nullable Time; clsPhongBan holds strings, two bool flags and an int ThuTu; clsQuanLyLichLamViec
 * holds a Guid key, an int LichId and string fields. clsQuanLyLichLamViecRPT repeats the string
 * fields of clsQuanLyLichLamViec as public fields and adds STT. Their starting states differ:
 * clsPhongBan and clsQuanLyLichLamViecRPT set their strings to empty in a constructor, while the
 * other two classes leave them null.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;

/// <summary>
/// No constructor, so every property, Time included, starts null until assigned.
/// </summary>
public class clsNhatKy
{
    private string _STT;
    private string _ID;
    private string _User;
    private string _UserName;
    private DateTime? _Time;
    private string _Title;
    private string _Body;
    private string _NhomXuLy;
    private string _NguoiChuTri;
    private string _ATT;
    /// <summary>
    /// STT and ID are strings, not numbers, so sorting them as text puts "10" before "9".
    /// </summary>
    public string STT
    {
        get { return _STT; }
        set { _STT = value; }
    }

    public string ID
    {
        get { return _ID; }
        set { _ID = value; }
    }

    public string User
    {
        get { return _User; }
        set { _User = value; }
    }

    public string UserName
    {
        get { return _UserName; }
        set { _UserName = value; }
    }

    /// <summary>
    /// Nullable, so an entry can exist without a time value; readers need a HasValue or null check
    /// before using it.
    /// </summary>
    public DateTime? Time
    {
        get { return _Time; }
        set { _Time = value; }
    }

    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    public string Body
    {
        get { return _Body; }
        set { _Body = value; }
    }

    public string NhomXuLy
    {
        get { return _NhomXuLy; }
        set { _NhomXuLy = value; }
    }

    public string NguoiChuTri
    {
        get { return _NguoiChuTri; }
        set { _NguoiChuTri = value; }
    }

    public string ATT
    {
        get { return _ATT; }
        set { _ATT = value; }
    }
}

public class clsPhongBan
{
    private int _Id;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    private string _MaPhongBan;
    public string MaPhongBan
    {
        get { return _MaPhongBan; }
        set { _MaPhongBan = value; }
    }

    private string _TenPhongBan;
    public string TenPhongBan
    {
        get { return _TenPhongBan; }
        set { _TenPhongBan = value; }
    }

    private string _PhongBanCha;
    public string PhongBanCha
    {
        get { return _PhongBanCha; }
        set { _PhongBanCha = value; }
    }

    private string _DienThoai;
    public string DienThoai
    {
        get { return _DienThoai; }
        set { _DienThoai = value; }
    }

    private string _Email;
    public string Email
    {
        get { return _Email; }
        set { _Email = value; }
    }

    private string _TenNguoiLienHe;
    public string TenNguoiLienHe
    {
        get { return _TenNguoiLienHe; }
        set { _TenNguoiLienHe = value; }
    }

    private bool _TrangThai;
    public bool TrangThai
    {
        get { return _TrangThai; }
        set { _TrangThai = value; }
    }

    private bool _IsDang;
    public bool IsDang
    {
        get { return _IsDang; }
        set { _IsDang = value; }
    }

    private int _ThuTu;
    public int ThuTu{
        get{ return _ThuTu; }
        set{ _ThuTu = value; }
    }

    /// <summary>
    /// Every string property becomes empty rather than null; Id, ThuTu and IsDang keep their
    /// defaults of 0 and false, and TrangThai is set to false explicitly.
    /// </summary>
    public clsPhongBan()
    {
        MaPhongBan = "";
        TenPhongBan = "";
        PhongBanCha = "";
        DienThoai = "";
        Email = "";
        TenNguoiLienHe = "";        
        TrangThai = false;        
    }
}

/// <summary>
/// No constructor, so the string properties start null; Ngay and ThoiGian are plain strings, so no
/// date or time check happens here.
/// </summary>
public class clsQuanLyLichLamViec
{
    private Guid _id;
    private int _lichId;
    private String _tenLanhDao;
    private String _uName;
    private String _ngay;
    private String _noiDung;
    private String _diaDiem;
    private String _chuanBi;
    private String _tpThamDu;
    private String _thoiGian;


    public string TenLanhDao
    {
        get { return _tenLanhDao; }
        set { _tenLanhDao = value; }
    }

    public Guid Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public String Ngay
    {
        get { return _ngay; }
        set { _ngay = value; }
    }

    public String NoiDung
    {
        get { return _noiDung; }
        set { _noiDung = value; }
    }

    public String DiaDiem
    {
        get { return _diaDiem; }
        set { _diaDiem = value; }
    }

    public String ChuanBi
    {
        get { return _chuanBi; }
        set { _chuanBi = value; }
    }

    public String TpThamDu
    {
        get { return _tpThamDu; }
        set { _tpThamDu = value; }
    }

    public String ThoiGian
    {
        get { return _thoiGian; }
        set { _thoiGian = value; }
    }

    public String UName
    {
        get { return _uName; }
        set { _uName = value; }
    }

    public int LichId
    {
        get { return _lichId; }
        set { _lichId = value; }
    }
}

/// <summary>
/// Uses public fields instead of properties; the constructor sets all eight to empty strings, so
/// none is null until a caller assigns one.
/// </summary>
public class clsQuanLyLichLamViecRPT
{
    public String STT;
    public String TenLanhDao;
    public String Ngay;
    public String NoiDung;
    public String DiaDiem;
    public String ChuanBi;
    public String TpThamDu;
    public String ThoiGian;

    public clsQuanLyLichLamViecRPT()
    {
        STT = "";
        TenLanhDao = "";
        Ngay = "";
        NoiDung = "";
        DiaDiem = "";
        TpThamDu = "";
        ThoiGian = "";
        ChuanBi = "";
    }
}
