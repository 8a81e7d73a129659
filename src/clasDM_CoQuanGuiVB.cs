/*
 * Holds one record in mutable properties backed by private fields: an integer Id, six strings and
 * the boolean TrangThai. Nothing checks or links the values.
 */
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Data.Linq;

/// <summary>
/// Summary description for clasDM_CoQuanGuiVB
/// </summary>
public class clasDM_CoQuanGuiVB
{
    private int _Id;
    private string _MaDonVi;
    private string _TenDonVi;
    private string _TenTinhThanh;
    private string _DT;
    private string _Email;
    private string _TenNguoiLienHe;
    private bool _TrangThai;
    public int Id { get => _Id; set => _Id = value; }
    public string MaDonVi { get => _MaDonVi; set => _MaDonVi = value; }
    public string TenDonVi { get => _TenDonVi; set => _TenDonVi = value; }
    public string TenTinhThanh { get => _TenTinhThanh; set => _TenTinhThanh = value; }
    public string DT { get => _DT; set => _DT = value; }
    public string Email { get => _Email; set => _Email = value; }
    public string TenNguoiLienHe { get => _TenNguoiLienHe; set => _TenNguoiLienHe = value; }
    public bool TrangThai { get => _TrangThai; set => _TrangThai = value; }

    public clasDM_CoQuanGuiVB()
    {
        // Every string starts as an empty string rather than null, so a new instance can be read
        // or concatenated with no null check. Id and TrangThai get their type defaults.
        Id = 0;
        TenDonVi = "";
        MaDonVi = "";
        TenTinhThanh = "";
        DT = "";
        Email = "";
        TenNguoiLienHe = "";
        TrangThai = false;
    }

}
