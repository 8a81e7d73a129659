/*
 * Holds a set of filter values, each with a chosen starting value.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for clsExportFilterVBDi
/// </summary>
public class clsExportFilterVBDi
{
    private int _TrangThai;
    private int _LoaiVB;
    private string _NguoiKy;
    /// <summary>
    /// Here SoVanBanden is an int. In clsExportFilterVBDen the matching SoVBDen is a string.
    /// </summary>
    private int _SoVanBanden;
    private string _PhongXuLy;
    private Nullable<DateTime> _TuNgay;
    private Nullable<DateTime> _DenNgay;
    private string _TrichYeu;
    private int _Year;
    public int TrangThai { get => _TrangThai; set => _TrangThai = value; }
    public int LoaiVB { get => _LoaiVB; set => _LoaiVB = value; }
    public string NguoiKy { get => _NguoiKy; set => _NguoiKy = value; }
    public int SoVanBanden { get => _SoVanBanden; set => _SoVanBanden = value; }
    public string PhongXuLy { get => _PhongXuLy; set => _PhongXuLy = value; }
    public Nullable<DateTime> TuNgay { get => _TuNgay; set => _TuNgay = value; }
    public Nullable<DateTime> DenNgay { get => _DenNgay; set => _DenNgay = value; }
    public string TrichYeu { get => _TrichYeu; set => _TrichYeu = value; }
    public int Year { get => _Year; set => _Year = value; }

    public clsExportFilterVBDi()
    {
        // TrangThai, LoaiVB and SoVanBanden start at -1. The three strings start as null and Year
        // starts at 0. TuNgay and DenNgay are not assigned and stay null.
        TrangThai = -1;
        LoaiVB = -1;
        NguoiKy = null;
        SoVanBanden = -1;
        PhongXuLy = null;
        TrichYeu = null;
        Year = 0;
    }
}
