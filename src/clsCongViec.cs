/*
 * Holds one item record: an Id, the strings Ma, NoiDung, LinhVuc, NguoiGui and TheLoai, the
 * nullable start and end times ThoiGianBatDau and ThoiGianKetThuc, and the IsRead flag. Nothing
 * else is set on construction, so the strings start as null.
 */
using System;
using System.Data.Linq;
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Web.ModelBinding;
using System.Web.UI.WebControls;


/// <summary>
/// Summary description for clsCongViec
/// </summary>
public class clsCongViec
{
    private int _Id;
    private string _Ma;
    private string _NoiDung;
    /// <summary>
    /// Both times may be null, so readers must check HasValue before they use Value.
    /// </summary>
    private Nullable<DateTime> _ThoiGianBatDau;
    private Nullable<DateTime> _ThoiGianKetThuc;
    private string _LinhVuc;
    private string _NguoiGui;
    private string _TheLoai;
    private bool _IsRead;

    public int Id { get => _Id; set => _Id = value; }
    public string Ma { get => _Ma; set => _Ma = value; }
    public Nullable<DateTime> ThoiGianBatDau { get => _ThoiGianBatDau; set => _ThoiGianBatDau = value; }
    public string NoiDung { get => _NoiDung; set => _NoiDung = value; }
    public string LinhVuc { get => _LinhVuc; set => _LinhVuc = value; }
    public string NguoiGui { get => _NguoiGui; set => _NguoiGui = value; }
    public string TheLoai { get => _TheLoai; set => _TheLoai = value; }
    public bool IsRead { get => _IsRead; set => _IsRead = value; }
    public Nullable<DateTime> ThoiGianKetThuc { get => _ThoiGianKetThuc; set => _ThoiGianKetThuc = value; }

    public clsCongViec()
    {
        // This repeats the bool default of false and states the starting value of IsRead.
        IsRead = false;
    }
}
