/*
 * Holds one room booking in mutable properties with no constructor, so every string starts as
 * null, Id and TrangThai start at 0, and both dates start as null. It has the same booking shape
 * as clsDatXe, with room and invitation values in place of the vehicle values.
 */
using System;
using System.Data.Linq;
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;

/// <summary>
/// Summary description for clsLichPhongHop
/// </summary>
public class clsLichPhongHop
{
    private int _Id;
    /// <summary>
    /// TrangThai, an int, and TrangThaiText, a string, are stored separately. Nothing keeps them in
    /// step.
    /// </summary>
    private int _TrangThai;
    private string _Ten;
    private string _GiayMoi;
    /// <summary>
    /// The dates may be null. TuLuc and DenLuc keep their times as free text, so nothing checks the
    /// format or that the end comes after the start.
    /// </summary>
    private Nullable<DateTime> _TuNgay;
    private Nullable<DateTime> _DenNgay;
    private string _TuLuc;
    private string _DenLuc;
    private string _PhongHop;
    private string _NguoiDatPhong;
    /// <summary>
    /// ThamGia, ChuanBi and DanhSachNguoiXem are single strings. Any list held in them is encoded
    /// by the caller.
    /// </summary>
    private string _ThamGia;
    private string _ChuanBi;
    private string _DanhSachNguoiXem;
    private string _TrangThaiText;

    public int Id { get => _Id; set => _Id = value; }
    public int TrangThai { get => _TrangThai; set => _TrangThai = value; }
    public string Ten { get => _Ten; set => _Ten = value; }
    public string GiayMoi { get => _GiayMoi; set => _GiayMoi = value; }
    public Nullable<DateTime> DenNgay { get => _DenNgay; set => _DenNgay = value; }
    public Nullable<DateTime> TuNgay { get => _TuNgay; set => _TuNgay = value; }
    public string TuLuc { get => _TuLuc; set => _TuLuc = value; }
    public string DenLuc { get => _DenLuc; set => _DenLuc = value; }
    public string PhongHop { get => _PhongHop; set => _PhongHop = value; }
    public string NguoiDatPhong { get => _NguoiDatPhong; set => _NguoiDatPhong = value; }
    public string ThamGia { get => _ThamGia; set => _ThamGia = value; }
    public string ChuanBi { get => _ChuanBi; set => _ChuanBi = value; }
    public string DanhSachNguoiXem { get => _DanhSachNguoiXem; set => _DanhSachNguoiXem = value; }
    public string TrangThaiText { get => _TrangThaiText; set => _TrangThaiText = value; }
}
