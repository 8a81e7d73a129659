/*
 * Holds a set of filter values, each with a chosen starting value.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for clsExportFilterVBDen
/// </summary>
public class clsExportFilterVBDen
{
    private int _TrangThai;
    private int _LoaiVB;
    private int _PhanLoai;
    private string _NoiBanHanh;
    private string _NguoiPheDuyet;
    private string _SoVBDen;
    private string _PhongXuLy;
    private Nullable<DateTime> _TuNgay;
    private Nullable<DateTime> _DenNgay;
    private string _SoVanBanGoc;
    private string _TrichYeu;
    private int _Year;
    private string _NguoiKy;
    /// <summary>
    /// IsDang is not set in the constructor, so it starts at 0. The other int filters start at -1.
    /// </summary>
    private int _IsDang;

    public int IsDang { get => _IsDang; set => _IsDang = value; }

    public clsExportFilterVBDen()
    {
        // TrangThai, LoaiVB and PhanLoai start at -1, and SoVBDen starts as the string "-1". Any
        // code that compares against these starting values must use -1 for the ints and "-1" for
        // the string.
        TrangThai = -1;
        LoaiVB = -1;
        PhanLoai = -1;
        // The dates and text filters are set to null, which is already their default. NguoiKy is
        // not assigned and is null as well.
        TuNgay = null;
        DenNgay = null;
        NoiBanHanh = null;
        SoVBDen = "-1";
        NguoiPheDuyet = null;
        PhongXuLy = null;
        SoVanBanGoc = null;
        TrichYeu = null;
        // Year starts at 0, its int default, unlike the three int filters above.
        Year = 0;
    }


    public int PhanLoai { get => _PhanLoai; set => _PhanLoai = value; }
    public string NguoiPheDuyet { get => _NguoiPheDuyet; set => _NguoiPheDuyet = value; }
    public string PhongXuLy { get => _PhongXuLy; set => _PhongXuLy = value; }
    public Nullable<DateTime> TuNgay { get => _TuNgay; set => _TuNgay = value; }
    public Nullable<DateTime> DenNgay { get => _DenNgay; set => _DenNgay = value; }
    public string SoVanBanGoc { get => _SoVanBanGoc; set => _SoVanBanGoc = value; }
    public string TrichYeu { get => _TrichYeu; set => _TrichYeu = value; }
    public int TrangThai { get => _TrangThai; set => _TrangThai = value; }
    public string NoiBanHanh { get => _NoiBanHanh; set => _NoiBanHanh = value; }
    public int LoaiVB { get => _LoaiVB; set => _LoaiVB = value; }
    public string SoVBDen { get => _SoVBDen; set => _SoVBDen = value; }
    public int Year { get => _Year; set => _Year = value; }
    public string NguoiKy { get => _NguoiKy; set => _NguoiKy = value; }

}
