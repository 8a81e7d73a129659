/*
 * Holds one summary row with six integers (STT, Id and four counters) and five strings. None of
 * the properties derives or checks another, so whoever fills the row must keep each value
 * consistent with the others.
 */
using System.Data.Linq;
using System.Web;


/// <summary>
/// Summary description for clsDSCongViecTruongPhong
/// </summary>
public class clsDSCongViecTruongPhong
{
    private int _STT;
    private string _PhongThamMuu;
    private string _LienHeACC;
    private string _VBQuaHanXuLy;
    private int _QuaHanXuLy;
    private int _SapQuaHanXuLy;
    private int _ChuaGiaoXuLy;
    private int _VBDenDaXuLy;
    private string _VBChuaGiaoXuLy;
    private string _VBDaPhatHanh;
    private int _Id;

    public int STT { get => _STT; set => _STT = value; }
    public string PhongThamMuu { get => _PhongThamMuu; set => _PhongThamMuu = value; }
    public string LienHeACC { get => _LienHeACC; set => _LienHeACC = value; }
    /// <summary>
    /// The strings VBQuaHanXuLy, VBChuaGiaoXuLy and VBDaPhatHanh are stored apart from the integer
    /// counters QuaHanXuLy and ChuaGiaoXuLy. Changing one does not update the other.
    /// </summary>
    public string VBQuaHanXuLy { get => _VBQuaHanXuLy; set => _VBQuaHanXuLy = value; }
    public string VBChuaGiaoXuLy { get => _VBChuaGiaoXuLy; set => _VBChuaGiaoXuLy = value; }
    public int QuaHanXuLy { get => _QuaHanXuLy; set => _QuaHanXuLy = value; }
    public int ChuaGiaoXuLy { get => _ChuaGiaoXuLy; set => _ChuaGiaoXuLy = value; }
    public string VBDaPhatHanh { get => _VBDaPhatHanh; set => _VBDaPhatHanh = value; }
    public int SapQuaHanXuLy { get => _SapQuaHanXuLy; set => _SapQuaHanXuLy = value; }
    public int Id { get => _Id; set => _Id = value; }
    public int VBDenDaXuLy { get => _VBDenDaXuLy; set => _VBDenDaXuLy = value; }

    public clsDSCongViecTruongPhong()
    {
        // This zeroes STT and the four counters, which are already their int defaults. Id is not
        // set and stays 0 by default. Every string stays null.
        STT = 0;
        ChuaGiaoXuLy = 0;
        QuaHanXuLy = 0;
        SapQuaHanXuLy = 0;
        VBDenDaXuLy = 0;
    }

}
