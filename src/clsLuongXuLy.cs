/*
 * Holds one node of a processing flow as ten string properties. There is no constructor, so every
 * property starts as null.
 */
using System.Web;
using Telerik.Web.UI;


/// <summary>
/// Summary description for clsLuongXuLy
/// </summary>
public class clsLuongXuLy
{
    /// <summary>
    /// clsCanBoXuLyTreeNode.GetDanhSachXuLyByLuongXuly reads NodeID and Title. It drops nodes whose
    /// NodeID contains "root" and needs NodeID to be non-null.
    /// </summary>
    private string _NodeID;
    private string _Title;
    private string _ParentNode;
    private string _RoleID;
    private string _Roles;
    /// <summary>
    /// DaDoc, DaChoYKien and TrangThai are strings, not bools, so readers compare them as text.
    /// </summary>
    private string _DaDoc;
    private string _DaChoYKien;
    private string _TrangThai;
    private string _CongViec;
    private string _ThoiGianChoYKien;

    public string NodeID { get => _NodeID; set => _NodeID = value; }
    public string Title { get => _Title; set => _Title = value; }
    public string ParentNode { get => _ParentNode; set => _ParentNode = value; }
    public string RoleID { get => _RoleID; set => _RoleID = value; }
    public string Roles { get => _Roles; set => _Roles = value; }
    public string DaDoc { get => _DaDoc; set => _DaDoc = value; }
    public string DaChoYKien { get => _DaChoYKien; set => _DaChoYKien = value; }
    public string TrangThai { get => _TrangThai; set => _TrangThai = value; }
    public string CongViec { get => _CongViec; set => _CongViec = value; }
    public string ThoiGianChoYKien { get => _ThoiGianChoYKien; set => _ThoiGianChoYKien = value; }
}
