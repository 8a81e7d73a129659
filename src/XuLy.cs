/*
 * Static helpers that turn lists of records into XML strings and back, plus a few text and
 * combo-box utilities. Each ToXML method wraps one fixed-name element per item under a
 * DocumentElement root using LINQ to XML. The matching toList method reads those elements back by
 * absolute XPath with XmlDocument, so the element names on both sides must agree for a round trip.
 * GetAllChildNodes works on the same TableLuongXuLyVBDen layout and follows ParentNode-to-NodeID
 * links to gather a whole subtree. The remaining methods stand alone: a title joiner, an accent
 * stripper and a year-list filler.
 */
using System;
using ExcelDataReader;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services.Description;
using Telerik.Web.UI;
using System.Xml;
using System.Xml.Linq;

using System.Security.Cryptography;
using System.Net.Mail;
using static System.Collections.Specialized.BitVector32;
using System.Xml.Serialization;
using System.Web.UI.WebControls;
using System.Security.AccessControl;

/// <summary>
/// Declares no fields, so every method depends only on its arguments and, for bindYear, on the
/// clock.
/// </summary>
public static class XuLy
{
    // Hàm để lấy tất cả các node con từ các node nhỏ nhất

    public static string GetAllChildNodes(string xml, string parentNodeId)
    {
        // XDocument.Parse throws on malformed XML. The one parsed tree is handed to every
        // recursive call, so each level searches the same document.
        XDocument doc = XDocument.Parse(xml);

        // Lấy tất cả các node TableLuongXuLyVBDen có node cha là parentNodeId
        var childNodes = new List<XElement>();
        // Collects depth-first, with each node listed before its own children: for parent R with
        // child A (ParentNode R) and grandchild B (ParentNode A), the list is A, then B, then A's
        // later siblings in document order.
        GetChildren(doc, parentNodeId, childNodes);

        // Trả về các node con dưới dạng XML string
        if (childNodes.Count == 0)
        {

            // No descendants, or an id that matches nothing, gives an empty string rather than
            // null.
            return "";

        }
        else
        {
            // Each element is serialized with its own markup and the pieces are joined by
            // newlines. When more than one node is found, the result has no single root element
            // and cannot be passed back to XDocument.Parse as is.
            return string.Join(Environment.NewLine, childNodes
                       .Select(x => x.ToString()));

        }
    }
    /// <summary>
    /// Appends to whatever items the combo box already holds and clears nothing, so a second call
    /// adds the years again.
    /// </summary>
    public static void bindYear(RadComboBox rb)
    {
        // Counts down from the current year to 2015 inclusive, newest first. Because the lower
        // bound is fixed, the list gains one item each new calendar year.
        for (int i = DateTime.Now.Year; i >= 2015; i--)
        {
            rb.Items.Add(i.ToString());
        }
        // The fixed-text entry goes last, so index Items.Count - 1 on the next line is exactly
        // this item, and it becomes the selection.
        rb.Items.Add("Tất cả");
        rb.Items[rb.Items.Count - 1].Selected = true;
    }
    // Hàm đệ quy để lấy tất cả các node con
    private static void GetChildren(XDocument doc, string parentNodeId, List<XElement> result)
    {
        // Lấy tất cả các node TableLuongXuLyVBDen mà có node cha là parentNodeId
        var children = doc.Descendants("TableLuongXuLyVBDen")
            .Where(x => (string)x.Element("ParentNode") == parentNodeId);

        // Descendants rescans the whole document on every call, not just the current subtree, so a
        // child is found wherever it sits as long as its ParentNode text equals the id.
        foreach (var child in children)
        {
            // The child is added before its own children are searched, which gives preorder; its
            // NodeID then becomes the parent id for the next level.
            result.Add(child);

            // Đệ quy lấy các node con của node này
            GetChildren(doc, (string)child.Element("NodeID"), result);
        }
    }
    public static string GetDanhSachXuLyByLuongXuly(List<clsLuongXuLy> lxl)
    {
        // Starts empty, so an empty list, or one holding only root entries, returns an empty
        // string.
        string dsxuly = "";
        // Skips entries whose NodeID contains the text root, compared case-sensitively, so a null
        // NodeID throws here. Every other Title is appended with a trailing separator.
        foreach (var luong in lxl.Where(luong => !luong.NodeID.Contains("root")).Select(luong => new { Title = luong.Title }).ToList())
        {
            dsxuly = dsxuly + luong.Title + "; ";
        }
        // Drops the final separator: titles A and B build "A; B; " and become "A; B".
        if (!string.IsNullOrEmpty(dsxuly) && dsxuly.EndsWith("; "))
        {
            dsxuly = dsxuly.Remove(dsxuly.Length - 2);
        }
        return dsxuly;
    }
    public static string ConvertVN(string chucodau)
    {
        // A null input throws at IndexOfAny on the first loop test.
        int index = -1;
        // The two literal strings must stay index-aligned: the character at position i of this set
        // maps to the character at position i of the replacement string. Adding a letter to one
        // means adding its partner at the same position in the other.
        char[] arrChar = "áàảãạâấầẩẫậăắằẳẵặđéèẻẽẹêếềểễệíìỉĩịóòỏõọôốồổỗộơớờởỡợúùủũụưứừửữựýỳỷỹỵÁÀẢÃẠÂẤẦẨẪẬĂẮẰẲẴẶĐÉÈẺẼẸÊẾỀỂỄỆÍÌỈĨỊÓÒỎÕỌÔỐỒỔỖỘƠỚỜỞỠỢÚÙỦŨỤƯỨỪỬỮỰÝỲỶỸỴ".ToCharArray();
        // Each pass finds the leftmost remaining accented character and replaces every copy of it
        // at once, so the loop runs at most once per distinct accented character. For the input
        // đá, the first pass turns đ into d and the second turns á into a, giving da.
        while ((index = chucodau.IndexOfAny(arrChar)) != -1)
        {
            // IndexOfAny gave the character's position in the input, so the character is looked up
            // again to find its position in the table.
            int index2 = "áàảãạâấầẩẫậăắằẳẵặđéèẻẽẹêếềểễệíìỉĩịóòỏõọôốồổỗộơớờởỡợúùủũụưứừửữựýỳỷỹỵÁÀẢÃẠÂẤẦẨẪẬĂẮẰẲẴẶĐÉÈẺẼẸÊẾỀỂỄỆÍÌỈĨỊÓÒỎÕỌÔỐỒỔỖỘƠỚỜỞỠỢÚÙỦŨỤƯỨỪỬỮỰÝỲỶỸỴ".IndexOf(chucodau[index]);
            // Replace returns a new string with every copy of that character swapped, which is
            // what lets the while test eventually fail.
            chucodau = chucodau.Replace(chucodau[index], "aaaaaaaaaaaaaaaaadeeeeeeeeeeeiiiiiooooooooooooooooouuuuuuuuuuuyyyyyAAAAAAAAAAAAAAAAADEEEEEEEEEEEIIIIIOOOOOOOOOOOOOOOOOUUUUUUUUUUUYYYYY"[index2]);
        }
        return chucodau;
    }

    public static string Convert_LichLamViecDetail_ToXML(List<clsLichLamViecDetail> lichLst)
    {
        // Writes one Details element per entry, the layout both Lich detail readers expect. A null
        // property becomes a self-closing element, which those readers' IsEmpty checks skip, so
        // the property keeps its default after a round trip. An empty list gives just the root
        // element.
        return new XElement("DocumentElement", lichLst.Select(emp =>
           new XElement("Details",
               new XElement("ID", emp.ID),
               new XElement("TieuDe", emp.TieuDe),

               new XElement("Gio", emp.Gio),
               new XElement("Phut", emp.Phut),
               new XElement("ChuanBi", emp.ChuanBi),
               new XElement("ThamDu", emp.ThamDu),
               new XElement("ChuTri", emp.ChuTri),
               new XElement("DiaDiem", emp.DiaDiem),
               new XElement("Loai", emp.Loai)


               ))).ToString();
    }

    public static List<clsLichLamViecDetail> Convert_LichDatPhongHopDetail_toList(string LichDetail)
    {
        // A null string returns an empty list, while malformed XML makes LoadXml throw.
        if (LichDetail != null)
        {
            List<clsLichLamViecDetail> lichlst = new List<clsLichLamViecDetail>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(LichDetail);
            XmlNodeList nodeList;
            // Only Details elements directly under a DocumentElement root are read, so any other
            // root name yields an empty list.
            nodeList = xmlDoc.SelectNodes("/DocumentElement/Details");



            foreach (XmlNode node in nodeList)
            {
                clsLichLamViecDetail lich = new clsLichLamViecDetail();

                // ID is required: a missing element throws NullReferenceException, and text that
                // is not a GUID throws FormatException.
                lich.ID = new Guid(node["ID"].InnerText);

                // Optional fields are skipped when absent or self-closing. A pair with no text,
                // such as <TieuDe></TieuDe>, is not IsEmpty, so string fields receive an empty
                // string.
                if (node["TieuDe"] != null && !node["TieuDe"].IsEmpty)
                {
                    lich.TieuDe = node["TieuDe"].InnerText;
                }
                if (node["Gio"] != null && !node["Gio"].IsEmpty)
                {
                    // Convert.ToInt32 throws FormatException on empty or non-numeric text, so
                    // <Gio></Gio> fails here while <Gio /> is skipped.
                    lich.Gio = Convert.ToInt32(node["Gio"].InnerText);
                }
                if (node["Phut"] != null && !node["Phut"].IsEmpty)
                {
                    lich.Phut = Convert.ToInt32(node["Phut"].InnerText);
                }
                if (node["ChuanBi"] != null && !node["ChuanBi"].IsEmpty)
                {
                    lich.ChuanBi = node["ChuanBi"].InnerText;
                }
                if (node["ThamDu"] != null && !node["ThamDu"].IsEmpty)
                {
                    lich.ThamDu = node["ThamDu"].InnerText;
                }
                if (node["ChuTri"] != null && !node["ChuTri"].IsEmpty)
                {
                    lich.ChuTri = node["ChuTri"].InnerText;
                }
                if (node["DiaDiem"] != null && !node["DiaDiem"].IsEmpty)
                {
                    lich.DiaDiem = node["DiaDiem"].InnerText;
                }
                if (node["Loai"] != null && !node["Loai"].IsEmpty)
                {
                    lich.Loai = Convert.ToInt32(node["Loai"].InnerText);
                }


                lichlst.Add(lich);
            }
            return lichlst;
        }
        else
        {
            return new List<clsLichLamViecDetail>();
        }
    }
    public static List<clsLichLamViecDetail> Convert_LichLamViecDetail_toList(string LichDetail)
    {
        // Uses the same layout and rules as Convert_LichDatPhongHopDetail_toList: null gives an
        // empty list, ID is required, other fields are optional, and the integer fields need
        // numeric text when present.
        if (LichDetail != null)
        {
            List<clsLichLamViecDetail> lichlst = new List<clsLichLamViecDetail>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(LichDetail);
            XmlNodeList nodeList;
            nodeList = xmlDoc.SelectNodes("/DocumentElement/Details");



            foreach (XmlNode node in nodeList)
            {
                clsLichLamViecDetail lich = new clsLichLamViecDetail();

                lich.ID = new Guid(node["ID"].InnerText);

                if (node["TieuDe"] != null && !node["TieuDe"].IsEmpty)
                {
                    lich.TieuDe = node["TieuDe"].InnerText;
                }
                if (node["Gio"] != null && !node["Gio"].IsEmpty)
                {
                    lich.Gio = Convert.ToInt32(node["Gio"].InnerText);
                }
                if (node["Phut"] != null && !node["Phut"].IsEmpty)
                {
                    lich.Phut = Convert.ToInt32(node["Phut"].InnerText);
                }
                if (node["ChuanBi"] != null && !node["ChuanBi"].IsEmpty)
                {
                    lich.ChuanBi = node["ChuanBi"].InnerText;
                }
                if (node["ThamDu"] != null && !node["ThamDu"].IsEmpty)
                {
                    lich.ThamDu = node["ThamDu"].InnerText;
                }
                if (node["ChuTri"] != null && !node["ChuTri"].IsEmpty)
                {
                    lich.ChuTri = node["ChuTri"].InnerText;
                }
                if (node["DiaDiem"] != null && !node["DiaDiem"].IsEmpty)
                {
                    lich.DiaDiem = node["DiaDiem"].InnerText;
                }
                if (node["Loai"] != null && !node["Loai"].IsEmpty)
                {
                    lich.Loai = Convert.ToInt32(node["Loai"].InnerText);
                }


                lichlst.Add(lich);
            }
            return lichlst;
        }
        else
        {
            return new List<clsLichLamViecDetail>();
        }
    }

    public static List<clsYKienXuLy> Convert_YKienXuLy_toList(string YKienXuLy)
    {
        // A null string returns an empty list, while malformed XML makes LoadXml throw.
        if (YKienXuLy != null)
        {
            List<clsYKienXuLy> yklst = new List<clsYKienXuLy>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(YKienXuLy);
            XmlNodeList nodeList;
            // Reads DSYKienXuLy items, the element name Convert_YKienXuLy_ToXML writes.
            nodeList = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");



            foreach (XmlNode node in nodeList)
            {
                clsYKienXuLy yk = new clsYKienXuLy();

                // STT, ID, User, UserName and Time must all be present. A missing one throws
                // NullReferenceException and stops the whole conversion, not just this item.
                yk.STT = node["STT"].InnerText;
                yk.Id = node["ID"].InnerText;
                yk.User = node["User"].InnerText;
                yk.UserName = node["UserName"].InnerText;
                // Convert.ToDateTime parses with the current culture, so the stored text must be
                // readable under the server's culture settings.
                yk.Time = Convert.ToDateTime(node["Time"].InnerText);
                // Title, Body and ATT are not null-checked: each element must exist, though it may
                // be empty. Convert_YKienXuLy_ToXML always writes all three.
                if (!node["Title"].IsEmpty)
                {
                    yk.Title = node["Title"].InnerText;
                }
                if (!node["Body"].IsEmpty)
                {
                    yk.Body = node["Body"].InnerText;
                }
                if (!node["ATT"].IsEmpty)
                {
                    yk.ATT = node["ATT"].InnerText;
                }




                yklst.Add(yk);
            }
            return yklst;
        }
        else
        {
            return new List<clsYKienXuLy>();
        }
    }


    public static List<clsNhatKy> Convert_NhatKy_toList(string nhatky)
    {
        if (nhatky != null)
        {
            List<clsNhatKy> nklst = new List<clsNhatKy>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(nhatky);
            XmlNodeList nodeList;
            // Reads Logs items from Convert_NhatKy_ToXML. Children are fetched by name, so their
            // order in the writer, with ATT last, does not matter.
            nodeList = xmlDoc.SelectNodes("/DocumentElement/Logs");



            foreach (XmlNode node in nodeList)
            {
                clsNhatKy nk = new clsNhatKy();

                // The same five fields are required as in the opinion reader, and Time is parsed
                // the same culture-dependent way.
                nk.STT = node["STT"].InnerText;
                nk.ID = node["ID"].InnerText;
                nk.User = node["User"].InnerText;
                nk.UserName = node["UserName"].InnerText;
                nk.Time = Convert.ToDateTime(node["Time"].InnerText);
                if (!node["Title"].IsEmpty)
                {
                    nk.Title = node["Title"].InnerText;
                }
                if (!node["Body"].IsEmpty)
                {
                    nk.Body = node["Body"].InnerText;
                }
                if (!node["ATT"].IsEmpty)
                {
                    nk.ATT = node["ATT"].InnerText;
                }
                // NhomXuLy must exist, like Title, Body and ATT, but NguoiChuTri alone is
                // null-checked and may be missing.
                if (!node["NhomXuLy"].IsEmpty)
                {
                    nk.NhomXuLy = node["NhomXuLy"].InnerText;
                }
                if (node["NguoiChuTri"] != null && !node["NguoiChuTri"].IsEmpty)
                {
                    nk.NguoiChuTri = node["NguoiChuTri"].InnerText;
                }



                nklst.Add(nk);
            }
            return nklst;
        }
        else
        {
            return new List<clsNhatKy>();
        }
    }

    public static List<clsLuongXuLy> Convert_LuongXuLy_toList(string luong)
    {
        if (luong != null)
        {
            List<clsLuongXuLy> luongxuly_lst = new List<clsLuongXuLy>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(luong);
            XmlNodeList nodeList;
            // Reads TableLuongXuLyVBDen items, the name Convert_LuongXuLy_ToXML writes and
            // GetAllChildNodes searches.
            nodeList = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");



            foreach (XmlNode node in nodeList)
            {
                clsLuongXuLy luongxuly = new clsLuongXuLy();

                // NodeID and Title are required. Every other field is optional and stays unset
                // when absent or self-closing.
                luongxuly.NodeID = node["NodeID"].InnerText;
                luongxuly.Title = node["Title"].InnerText;
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    luongxuly.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    luongxuly.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    luongxuly.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    luongxuly.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    luongxuly.DaChoYKien = node["DaChoYKien"].InnerText;
                }
                if (node["ThoiGianChoYKien"] != null && !node["ThoiGianChoYKien"].IsEmpty)
                {
                    luongxuly.ThoiGianChoYKien = node["ThoiGianChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    luongxuly.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    luongxuly.CongViec = node["CongViec"].InnerText;
                }



                luongxuly_lst.Add(luongxuly);
            }
            return luongxuly_lst;
        }
        else
        {
            return new List<clsLuongXuLy>();
        }
    }

    public static List<clsLuongXuLy> Convert_LuongXuLy_toList_VBD(string luong)
    {
        if (luong != null)
        {
            List<clsLuongXuLy> luongxuly_lst = new List<clsLuongXuLy>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(luong);
            XmlNodeList nodeList;
            // Picks the item element name with a case-sensitive substring test over the whole XML
            // text. The lowercase name appearing anywhere, even inside a value, selects the
            // luongxuly path; otherwise LuongXuLy is used, the name Convert_LuongXuLy_ToXML_VBD
            // writes.
            if (luong.Contains("luongxuly"))
            {
                nodeList = xmlDoc.SelectNodes("/DocumentElement/luongxuly");
            }
            else
            {
                nodeList = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
                
            }




            foreach (XmlNode node in nodeList)
            {
                clsLuongXuLy luongxuly = new clsLuongXuLy();

                // Every semicolon is removed from NodeID and ParentNode, so a stored id of abc;
                // reads back as abc. The writers emit these values unchanged.
                luongxuly.NodeID = node["NodeID"].InnerText.Replace(";","");
                luongxuly.Title = node["Title"].InnerText;
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    luongxuly.ParentNode = node["ParentNode"].InnerText.Replace(";", "");
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    luongxuly.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    luongxuly.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    luongxuly.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    luongxuly.DaChoYKien = node["DaChoYKien"].InnerText;
                }
                if (node["ThoiGianChoYKien"] != null && !node["ThoiGianChoYKien"].IsEmpty)
                {
                    luongxuly.ThoiGianChoYKien = node["ThoiGianChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    luongxuly.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    luongxuly.CongViec = node["CongViec"].InnerText;
                }



                luongxuly_lst.Add(luongxuly);
            }
            return luongxuly_lst;
        }
        else
        {
            return new List<clsLuongXuLy>();
        }
    }


    public static string Convert_LuongXuLy_ToXML_VBD(List<clsLuongXuLy> ykLst)
    {
        // Writes LuongXuLy items, the fallback name Convert_LuongXuLy_toList_VBD reads. Null
        // fields come out self-closing and are skipped by that reader.
        return new XElement("DocumentElement", ykLst.Select(emp =>
           new XElement("LuongXuLy",
               new XElement("NodeID", emp.NodeID),
               new XElement("Title", emp.Title),

               new XElement("ParentNode", emp.ParentNode),
               new XElement("RoleID", emp.RoleID),
               new XElement("Roles", emp.Roles),
               new XElement("DaDoc", emp.DaDoc),
               new XElement("DaChoYKien", emp.DaChoYKien),
               new XElement("ThoiGianChoYKien", emp.ThoiGianChoYKien),
               new XElement("TrangThai", emp.TrangThai),
               new XElement("CongViec", emp.CongViec)



               ))).ToString();
    }
    public static string Convert_LuongXuLy_ToXML(List<clsLuongXuLy> ykLst)
    {
        // Matches the VBD writer except for the TableLuongXuLyVBDen item name, which is what
        // Convert_LuongXuLy_toList and GetAllChildNodes look for.
        return new XElement("DocumentElement", ykLst.Select(emp =>
           new XElement("TableLuongXuLyVBDen",
               new XElement("NodeID", emp.NodeID),
               new XElement("Title", emp.Title),

               new XElement("ParentNode", emp.ParentNode),
               new XElement("RoleID", emp.RoleID),
               new XElement("Roles", emp.Roles),
               new XElement("DaDoc", emp.DaDoc),
               new XElement("DaChoYKien", emp.DaChoYKien),
               new XElement("ThoiGianChoYKien", emp.ThoiGianChoYKien),
               new XElement("TrangThai", emp.TrangThai),
               new XElement("CongViec", emp.CongViec)



               ))).ToString();
    }
    public static string Convert_YKienXuLy_ToXML(List<clsYKienXuLy> ykLst)
    {
        // The element is named ID but filled from the Id property, mirroring the reader, which
        // maps ID back into Id.
        return new XElement("DocumentElement", ykLst.Select(emp =>
           new XElement("DSYKienXuLy",
               new XElement("STT", emp.STT),
               new XElement("ID", emp.Id),
               new XElement("User", emp.User),
               new XElement("UserName", emp.UserName),
               new XElement("Time", emp.Time),
               new XElement("Title", emp.Title),
               new XElement("Body", emp.Body),
               new XElement("ATT", emp.ATT)


               ))).ToString();
    }
    public static string Convert_NhatKy_ToXML(List<clsNhatKy> nkLst)
    {
        // Always writes every element, including NhomXuLy, which Convert_NhatKy_toList requires to
        // exist. An empty list yields just the DocumentElement root.
        return new XElement("DocumentElement", nkLst.Select(emp =>
           new XElement("Logs",
               new XElement("STT", emp.STT),
               new XElement("ID", emp.ID),
               new XElement("User", emp.User),
               new XElement("UserName", emp.UserName),
               new XElement("Time", emp.Time),
               new XElement("Title", emp.Title),
               new XElement("Body", emp.Body),
               new XElement("NhomXuLy", emp.NhomXuLy),
               new XElement("NguoiChuTri", emp.NguoiChuTri),
               new XElement("ATT", emp.ATT)


               ))).ToString();
    }
}
