/*
 * Holds one user's display details as plain properties. The constructor sets six of the strings to
 * empty, so those read as empty rather than null until they are assigned.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Telerik.Web.UI;

/// <summary>
/// Summary description for clsUsers
/// </summary>
public class clsUsers
{
    private string _userName;
    private string _tenTaiKhoan;
    private string _tenPhongBan;
    private string _email;
    private string _sdt;
    /// <summary>
    /// SoDiDong and MaChucVu are not set by the constructor, so unlike the other strings they start
    /// as null.
    /// </summary>
    private string _SoDiDong;
    private string _chucVu;
    private string _MaChucVu;
    /// <summary>
    /// Nullable, so an unset value stays null after construction and is distinct from 0.
    /// </summary>
    private int? _ThuTu;
    public string UserName
    {
        get { return _userName; }
        set { _userName = value; }
    }

    public string TenTaiKhoan
    {
        get { return _tenTaiKhoan; }
        set { _tenTaiKhoan = value; }
    }

    public string TenPhongBan
    {
        get { return _tenPhongBan; }
        set { _tenPhongBan = value; }
    }

    public string Email
    {
        get { return _email; }
        set { _email = value; }
    }

    public string Sdt
    {
        get { return _sdt; }
        set { _sdt = value; }
    }

    public string ChucVu
    {
        get { return _chucVu; }
        set { _chucVu = value; }
    }

    public string MaChucVu
    {
        get { return _MaChucVu; }
        set { _MaChucVu = value; }
    }
	public string SoDiDong
    {
        get { return _SoDiDong; }
        set { _SoDiDong = value; }
    }

    public int? ThuTu
    {
        get { return _ThuTu; }
        set { _ThuTu = value; }
    }
    public clsUsers()
    {
        // Assigns through the property setters, which simply store each value.
        UserName = "";
        TenPhongBan = "";
        TenTaiKhoan = "";
        Email = "";
        Sdt = "";
        ChucVu = "";
    }
}
