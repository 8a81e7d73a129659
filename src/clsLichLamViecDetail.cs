/*
 * Holds one detail entry with a Guid ID, the integers Gio, Phut, PhongId and Loai, and five
 * strings. The constructor sets only the integers.
 */
using System;
using System.Data.Linq;
using System.Web;
using Telerik.Web.UI;


/// <summary>
/// Summary description for clsLichLamViecDetail
/// </summary>
public class clsLichLamViecDetail
{
    private Guid _Id;
    private string _TieuDe;
    /// <summary>
    /// Gio and Phut are ints here, while clsLichLamViec keeps them as strings. Callers that move
    /// data between the two classes must convert.
    /// </summary>
    private int _Gio;
    private int _Phut;
    private string _ChuanBi;
    private string _ThamDu;
    private string _ChuTri;
    private string _DiaDiem;
    private int _PhongId;
    private int _Loai;

    public Guid ID { get => _Id; set => _Id = value; }
    public string TieuDe { get => _TieuDe; set => _TieuDe = value; }
    public int Gio { get => _Gio; set => _Gio = value; }
    public int Phut { get => _Phut; set => _Phut = value; }
    public string ChuanBi { get => _ChuanBi; set => _ChuanBi = value; }
    public string ThamDu { get => _ThamDu; set => _ThamDu = value; }
    public string ChuTri { get => _ChuTri; set => _ChuTri = value; }
    public string DiaDiem { get => _DiaDiem; set => _DiaDiem = value; }
    public int Loai { get => _Loai; set => _Loai = value; }
    public int PhongId { get => _PhongId; set => _PhongId = value; }

    public clsLichLamViecDetail()
    {
        Loai = 0;
        // The chained assignment sets Phut and then Gio to 0. PhongId keeps its default of 0 and
        // the strings stay null.
        Gio = Phut = 0;
    }
}
