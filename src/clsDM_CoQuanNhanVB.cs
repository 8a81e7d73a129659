/*
 * Holds one record in mutable properties backed by private fields: an integer Id, seven strings
 * and the boolean TrangThai. It has the same shape as clasDM_CoQuanGuiVB plus TenDonViCha. Nothing
 * checks or links the values.
 */
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Data.Linq;

/// <summary>
/// Summary description for clsDM_CoQuanNhanVB
/// </summary>
public class clsDM_CoQuanNhanVB
{
    private int _Id;
    private string _MaDonVi;
    private string _TenDonVi;
    private string _TenDonViCha;
    private string _TenTinhThanh;
    private string _DT;
    private string _Email;
    private string _TenNguoiLienHe;
    private bool _TrangThai;
    public int Id { get => _Id; set => _Id = value; }
    public string MaDonVi { get => _MaDonVi; set => _MaDonVi = value; }
    public string TenDonVi { get => _TenDonVi; set => _TenDonVi = value; }
    public string TenDonViCha { get => _TenDonViCha; set => _TenDonViCha = value; }
    public string TenTinhThanh { get => _TenTinhThanh; set => _TenTinhThanh = value; }
    public string DT { get => _DT; set => _DT = value; }
    public string Email { get => _Email; set => _Email = value; }
    public string TenNguoiLienHe { get => _TenNguoiLienHe; set => _TenNguoiLienHe = value; }
    public bool TrangThai { get => _TrangThai; set => _TrangThai = value; }

    public clsDM_CoQuanNhanVB()
    {
        // Every string, including TenDonViCha, starts as an empty string rather than null, so a
        // new instance can be bound or concatenated with no null check. Id is 0 and TrangThai is
        // false.
        Id = 0;
        TenDonVi = "";
        MaDonVi = "";
        TenTinhThanh = "";
        DT = "";
        Email = "";
        TenNguoiLienHe = "";
        TrangThai = false;
        TenDonViCha = "";
    }

}
