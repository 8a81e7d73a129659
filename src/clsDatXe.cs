/*
 * Holds one booking record in mutable properties with no constructor, so every string starts as
 * null, Id, TrangThai and SoCho start at 0, and both dates start as null. No property is computed
 * from another, and no setter checks its value.
 */
using System;
using System.Web;
using System.Data.Linq;
using System.Data.SqlClient;
using Telerik.Web.UI;

/// <summary>
/// Summary description for clsDatXe
/// </summary>
public class clsDatXe
{
    private int _Id;
    /// <summary>
    /// TrangThai, an int, and TrangThaiText, a string, are stored separately. Nothing keeps the
    /// text in step with the number.
    /// </summary>
    private int _TrangThai;
    private string _Ten;
    /// <summary>
    /// TuNgay and DenNgay hold dates that may be null. TuLuc and DenLuc hold their times as free
    /// text, so nothing enforces a time format or checks that the end comes after the start.
    /// </summary>
    private Nullable<DateTime> _TuNgay;
    private Nullable<DateTime> _DenNgay;
    private string _TuLuc;
    private string _DenLuc;
    private string _TenXe;
    private string _LaiXe;
    private string _NguoiDatXe;
    private string _TrangThaiText;
    /// <summary>
    /// SoCho is an int and accepts any value, including zero or a negative number.
    /// </summary>
    private int _SoCho;
    private string _DiemDon;
    private string _DiemDen;
    private string _Noidung;
    private string _ThamGia;
    private string _DanhSachNguoiXem;

    public int Id { get => _Id; set => _Id = value; }
    public int TrangThai { get => _TrangThai; set => _TrangThai = value; }
    public string Ten { get => _Ten; set => _Ten = value; }
    public Nullable<DateTime> DenNgay { get => _DenNgay; set => _DenNgay = value; }
    public Nullable<DateTime> TuNgay { get => _TuNgay; set => _TuNgay = value; }
    public string TuLuc { get => _TuLuc; set => _TuLuc = value; }
    public string DenLuc { get => _DenLuc; set => _DenLuc = value; }
    public string TenXe { get => _TenXe; set => _TenXe = value; }
    public string LaiXe { get => _LaiXe; set => _LaiXe = value; }
    public string NguoiDatXe { get => _NguoiDatXe; set => _NguoiDatXe = value; }
    public string TrangThaiText { get => _TrangThaiText; set => _TrangThaiText = value; }
    public int SoCho { get => _SoCho; set => _SoCho = value; }
    public string DiemDon { get => _DiemDon; set => _DiemDon = value; }
    public string DiemDen { get => _DiemDen; set => _DiemDen = value; }
    public string Noidung { get => _Noidung; set => _Noidung = value; }
    public string ThamGia { get => _ThamGia; set => _ThamGia = value; }
    public string DanhSachNguoiXem { get => _DanhSachNguoiXem; set => _DanhSachNguoiXem = value; }
}
