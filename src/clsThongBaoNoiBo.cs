/// <summary>
/// Summary description for clsThongBaoNoiBo
/// </summary>
public class clsThongBaoNoiBo
{
    /// <summary>
    /// Backing fields for the plain get/set properties below; no property validates or changes its
    /// value.
    /// </summary>
    private int _Id;
    /// <summary>
    /// The int TrangThai and the string TrangThaiText are stored separately, so setting one never
    /// updates the other.
    /// </summary>
    private int _TrangThai;
    private string _TieuDe;
    /// <summary>
    /// TuNgay, DenNgay, Ngaydang and NgaySua are strings, not DateTime, so any format or ordering
    /// between them is left to the code that fills them.
    /// </summary>
    private string _TuNgay;
    private string _DenNgay;
    private string _Ngaydang;
    private string _NgaySua;
    private string _NguoiPhatHanh;
    private string _TrangThaiText;
    /// <summary>
    /// With no constructor, this starts as false, the ints at 0 and every string at null.
    /// </summary>
    private bool _IsNew;
    /// <summary>
    /// Held as a single string; this class puts no separator or structure on it.
    /// </summary>
    private string _DanhSachNguoiDaXem;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public int TrangThai
    {
        get { return _TrangThai; }
        set { _TrangThai = value; }
    }

    public string TieuDe
    {
        get { return _TieuDe; }
        set { _TieuDe = value; }
    }

    public string TuNgay
    {
        get { return _TuNgay; }
        set { _TuNgay = value; }
    }

    public string DenNgay
    {
        get { return _DenNgay; }
        set { _DenNgay = value; }
    }

    public string Ngaydang
    {
        get { return _Ngaydang; }
        set { _Ngaydang = value; }
    }

    public string NgaySua
    {
        get { return _NgaySua; }
        set { _NgaySua = value; }
    }

    public string NguoiPhatHanh
    {
        get { return _NguoiPhatHanh; }
        set { _NguoiPhatHanh = value; }
    }

    public string TrangThaiText
    {
        get { return _TrangThaiText; }
        set { _TrangThaiText = value; }
    }
    public bool IsNew
    {
        get { return _IsNew; }
        set { _IsNew = value; }
    }
    public string DanhSachNguoiDaXem
    {
        get { return _DanhSachNguoiDaXem; }
        set { _DanhSachNguoiDaXem = value; }
    }
}
