/*
 * Builds one display string from the titles of a list of clsLuongXuLy nodes. The class also
 * carries node, parent, contact and department values as plain properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TreeNode = Telerik.Web.UI.RadTreeNode;
public class clsCanBoXuLyTreeNode
{
    private string _NodeID;
    private string _NodeTitle;
    private string _ParentNode;
    public string NodeID { get => _NodeID; set => _NodeID = value; }
    public string NodeTitle { get => _NodeTitle; set => _NodeTitle = value; }
    public string ParentNode { get => _ParentNode; set => _ParentNode = value; }

    private string _LienHe;
    public string LienHe { get => _LienHe; set => _LienHe = value; }

    private string _PhongBan;
    public string PhongBan { get => _PhongBan; set => _PhongBan = value; }
    public bool IsPhongBan { get; set; }

    /// <summary>
    /// Skips nodes whose NodeID contains "root" and joins the other titles in list order with "; ",
    /// then cuts the trailing separator. For example, root, A and B give "A; B". An empty list, or
    /// one with only root nodes, gives "". A null NodeID throws in Contains.
    /// </summary>
    public static string GetDanhSachXuLyByLuongXuly(List<clsLuongXuLy> lxl)
    {
        string str = "";

        var ds = (from luong in lxl.Where(luong => !luong.NodeID.Contains("root")) select new { Title = luong.Title }).ToList();

        foreach (var i in ds)
        {
            str = str + i.Title + "; ";

        }

        if (!string.IsNullOrEmpty(str) && str.EndsWith("; "))
        {
            str = str.Remove(str.Length - 2);
        }

        return str;
    }
}
