/*
 * Holds one row of five values: the integer STT and four strings. There is no constructor, so the
 * strings start as null. NgaySinh is a string, so sorting or comparing on it follows text order,
 * not date order.
 */
using System.Data.Linq;
using System.Web;
using Telerik.Web.UI;


/// <summary>
/// Summary description for clsISinhNhat
/// </summary>
public class clsISinhNhat
{
    private int _STT;
    private string _HoVaTen;
    private string _ChucVu;
    private string _NgaySinh;
    private string _Phong;

    public int STT { get => _STT; set => _STT = value; }
    public string HoVaTen { get => _HoVaTen; set => _HoVaTen = value; }
    public string ChucVu { get => _ChucVu; set => _ChucVu = value; }
    public string NgaySinh { get => _NgaySinh; set => _NgaySinh = value; }
    public string Phong { get => _Phong; set => _Phong = value; }
}
