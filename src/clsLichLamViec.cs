/*
 * Holds one entry in mutable properties and has an empty constructor. Most values are strings,
 * including ThoiGian, Gio and Phut, so no format or range is enforced on them.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;


/// <summary>
/// Summary description for clsLichLamViec
/// </summary>
public class clsLichLamViec
{
    private string _chucVu;
    private string _ten;
    private string _thoiGian;
    private string _noiDung;
    private int _iD;
    private string _gio;
    private string _phut;
    /// <summary>
    /// Ngay is a non-nullable DateTime, so an entry that was never set reads as DateTime.MinValue,
    /// not null.
    /// </summary>
    private DateTime _ngay;
    private string _chuanbi;
    private string _tPThamDu;
    private string _chuTri;
    /// <summary>
    /// Ma is a Guid and stays at its default value until a caller assigns one.
    /// </summary>
    private Guid _ma;
    public clsLichLamViec()
    {

    }

    public string ChucVu { get => _chucVu; set => _chucVu = value; }
    public string Ten { get => _ten; set => _ten = value; }
    public string ThoiGian { get => _thoiGian; set => _thoiGian = value; }
    public string NoiDung { get => _noiDung; set => _noiDung = value; }
    public int ID { get => _iD; set => _iD = value; }
    public string Gio { get => _gio; set => _gio = value; }
    public string Phut { get => _phut; set => _phut = value; }
    public DateTime Ngay { get => _ngay; set => _ngay = value; }
    public string Chuanbi { get => _chuanbi; set => _chuanbi = value; }
    public string TPThamDu { get => _tPThamDu; set => _tPThamDu = value; }
    public string ChuTri { get => _chuTri; set => _chuTri = value; }
    public Guid Ma { get => _ma; set => _ma = value; }
}
