/*
 * Shows the details of one incoming document fetched through a cached web service. bindData fills
 * the labels and builds attachment links, then hands three XML strings from the same record to
 * loadTreeView, bindYKien and bindNhatKy. loadTreeView flattens its XML into a list of
 * clsLuongXuLy rows linked by NodeID and ParentNode and binds the tree; rtvLuongXuLy_NodeDataBound
 * then picks the icon, style, tooltip and expansion for each row. Page_Load must run before
 * bindData, because it creates the data context used for the DM_DoMats and DM_DoKhans lookups and
 * resets TrangThaiHTML, which showTrangThai may then fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;
using System.Configuration;
using System.Web.UI.HtmlControls;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class wcVBCucGuiNgoai : UserControl
    {
        /// <summary>
        /// Created fresh on every request in Page_Load, and read only by bindData for the two
        /// lookup tables.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Raw HTML markup that is not encoded. It stays empty unless showTrangThai matched a
        /// status during this request.
        /// </summary>
        public string TrangThaiHTML;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            TrangThaiHTML = "";
            if (!IsPostBack)
            {
                // Set only on the first load. ViewState carries the same random value across every
                // postback of this page instance.
                this.ViewState["_PageID"] = new Random().Next().ToString();
            }
        }
        public void showTrangThai(int TrangThai)
        {
            // The four statuses produce the same block and differ only in the link text. The link
            // runs the client function ShowCapNhatTrangThai, and returning false stops the anchor
            // from navigating. Any other value falls to default and leaves the field as it was,
            // which is empty after Page_Load.
            switch (TrangThai)
            {
                case 0:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"> <label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Chưa xử lý</a></div>";
                    break;
                case 1:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đã giao xử lý</a></div>";
                    break;
                case 2:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Đã xử lý</a></div>";
                    break;
                case 3:
                    TrangThaiHTML = "<div class=\"form-group clearfix\"><label class=\"control-label col-md-3 col-sm-3 col-xs-3\">Trạng thái xử lý</label><a onclick=\"ShowCapNhatTrangThai();return false\" class=\"btn btn-info btn-xs\"><i class=\"glyphicon glyphicon-warning-sign\"></i>&nbsp;Để biết</a></div>";
                    break;
                default:
                    break;
            }
        }
        public void bindData(int Idx)
        {
            // The detail and the file list come from two separate service calls with the same Idx.
            wsCuc.VanBanDen_garlero detail = wsCache.GetWebService().getVBDenTuNgaoiDetail(Idx);

            lblSoVanBanGoc.Text = detail.SoGhiSo;
            // Both dates are printed as day/month/year, whatever the server culture is.
            lblNgayBanHanh.Text = Convert.ToDateTime(detail.NgayVanBan).ToString("dd/MM/yyyy");
            lblNgayNhan.Text = Convert.ToDateTime(detail.NgayDen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.NoiGui;
            // When there is no number, the label keeps whatever text the markup gave it.
            if (detail.SoVanBanDen.HasValue)
                lblSoVanBanDen.Text = detail.SoVanBanDen.ToString();
            // The summary is HTML-encoded before display. Null and empty both give an empty label.
            if (detail.TrichYeu != null && detail.TrichYeu != "")
                lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.TrichYeu);
            else
                lblTrichYeu.Text = "";
            DM_DoMat dm = null;
            // The id from the service is matched against the local table through db. If no row
            // matches, the label keeps its previous text.
            dm = db.DM_DoMats.FirstOrDefault(o => o.Id == detail.DoMatId);
            if (dm != null)
                lblMucMat.Text = dm.TenDoMat;
            DM_DoKhan dk = null;
            dk = db.DM_DoKhans.FirstOrDefault(o => o.Id == detail.DoKhanId);
            if (dk != null)
                lblMucKhan.Text = dk.TenDoKhan;
            if (detail.NguoiKy != null && detail.NguoiKy != "")
                lblNguoiKy.Text = detail.NguoiKy;
            else
                lblNguoiKy.Text = "";
            if (detail.ChucDanhHienThi != null && detail.ChucDanhHienThi != "")
                lblChucDanh.Text = detail.ChucDanhHienThi;
            else
                lblChucDanh.Text = "";
            wsCuc.VanBanDennqtfile[] fileVBDenList = wsCache.GetWebService().getVBDenTuNgaoiFileList(Idx);
            // files starts as null, and concatenating onto null acts like an empty string, so the
            // first link starts clean. Every link, the last included, is followed by ", ".
            string files = null;
            if (fileVBDenList != null)
            {
                foreach (wsCuc.VanBanDennqtfile file in fileVBDenList)
                {
                    // The whole URL, CucVOffice_URL plus file.Path, is HTML-encoded, so a quote in
                    // a path cannot close the single-quoted href attribute.
                    files += "<a href='" + HttpUtility.HtmlEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + file.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(file.Name) + "</a>, ";
                }
            }
            // A null list gives an empty label. An empty array leaves files null, which also shows
            // as empty text.
            if (fileVBDenList != null)
                lblDinhKem.Text = files;
            else
                lblDinhKem.Text = "";
            //Luồng xử lý
            loadTreeView(detail.LuongXuLy);
            // Both methods call LoadXml, so a null or malformed string throws here. By then the
            // labels and the tree are already bound.
            bindYKien(detail);
            bindNhatKy(detail);
        }

        private void bindYKien(wsCuc.VanBanDen_garlero detail)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(detail.YKienXuLy);
            // Each DSYKienXuLy element under DocumentElement becomes one item. STT, ID, User,
            // UserName, Time, Title, Body and ATT must all exist as child elements, because a
            // missing one makes its indexer return null and the next access throws.
            XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");
            List<clsYKienXuLy> listYKien = new List<clsYKienXuLy>();
            foreach (XmlNode node in nodes)
            {
                clsYKienXuLy itemYKien = new clsYKienXuLy();
                itemYKien.STT = node["STT"].InnerText;
                itemYKien.Id = node["ID"].InnerText;
                itemYKien.User = node["User"].InnerText;
                itemYKien.UserName = node["UserName"].InnerText;
                // Parsed with the current culture, so the stored text must match that culture's
                // date format.
                itemYKien.Time = Convert.ToDateTime(node["Time"].InnerText);
                itemYKien.Title = node["Title"].InnerText;
                // IsEmpty is true only for a self-closing element such as <Body/>, and in that
                // case Body stays null.
                if (!node["Body"].IsEmpty)
                    itemYKien.Body = node["Body"].InnerText;
                if (!node["ATT"].IsEmpty)
                {//Kiểm tra nếu không tồn tại tên file, xóa trong chuỗi đi
                    // "@;#" is removed before ";#". In the other order, "x@;#y" would become
                    // "x@y"; in this order it becomes "xy". The edits are written back into the
                    // local XmlDocument only.
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                        itemYKien.ATT = "<tr><td><b>Tệp đính kèm</b>:";
                    // Example: "a.doc;#, b.pdf" becomes "a.doc, b.pdf" after the replacements. It
                    // is then split on the comma, and each part is trimmed and encoded before
                    // being joined again as "a.doc, b.pdf".
                    if (node["ATT"].InnerText.Contains(",") == false)
                    {
                        itemYKien.ATT += HttpUtility.HtmlEncode(node["ATT"].InnerText);
                    }
                    else
                    {
                        itemYKien.ATT += string.Join(", ", node["ATT"].InnerText.Split(',').Select(s => HttpUtility.HtmlEncode(s.Trim())));
                    }
                    itemYKien.ATT += "</td></tr>";
                }
                listYKien.Add(itemYKien);
            }
            // The source is assigned only when at least one item was parsed. Otherwise the list
            // view keeps whatever source it already had.
            if (listYKien.Count() > 0)
                rlvYKienXuLy.DataSource = listYKien;
        }

        private void bindNhatKy(wsCuc.VanBanDen_garlero detail)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Each element must have the same required children as in bindYKien. Body is read
            // without an IsEmpty check, so <Body/> yields an empty string, not null.
            xmlDoc.LoadXml(detail.vbdLog);
            XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> listNhatKy = new List<clsNhatKy>();
            foreach (XmlNode node in nodes)
            {
                clsNhatKy itemNhatKy = new clsNhatKy();
                itemNhatKy.STT = node["STT"].InnerText;
                itemNhatKy.ID = node["ID"].InnerText;
                itemNhatKy.User = node["User"].InnerText;
                itemNhatKy.UserName = node["UserName"].InnerText;
                itemNhatKy.Time = Convert.ToDateTime(node["Time"].InnerText);
                itemNhatKy.Title = node["Title"].InnerText;
                itemNhatKy.Body = node["Body"].InnerText;
                if (!node["ATT"].IsEmpty)
                {
                    //Kiểm tra nếu không tồn tại tên file, xóa trong chuỗi đi
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    // The attachment text is encoded as one piece here, with none of the comma
                    // splitting that bindYKien does.
                    if (node["ATT"].InnerText.Length > 0)
                        itemNhatKy.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                }
                // The group table is built only when NhomXuLy has text. The NguoiChuTri element
                // must still exist; if it is empty, the chair line renders blank.
                if (!node["NhomXuLy"].IsEmpty)
                    if (node["NhomXuLy"].InnerText.Length > 0)
                        itemNhatKy.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>" + ((!node["NguoiChuTri"].IsEmpty) ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";
                listNhatKy.Add(itemNhatKy);
            }
            if (listNhatKy.Count() > 0)
                rlvNhatKy.DataSource = listNhatKy;
        }

        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, Telerik.Web.UI.RadTreeViewContextMenuEventArgs e)
        {
        }

        private void loadTreeView(string xmlString)
        {
            // A null or empty string binds an empty list. DataBind still runs, so the tree shows
            // nothing instead of stale nodes.
            if (xmlString != null && xmlString != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                // Each TableLuongXuLyVBDen element becomes one row. NodeID and Title must exist;
                // the other children are null-checked and optional.
                XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                List<clsLuongXuLy> list = new List<clsLuongXuLy>();
                foreach (XmlNode node in nodes)
                {
                    if (node != null)
                    {
                        clsLuongXuLy item = new clsLuongXuLy();
                        item.NodeID = node["NodeID"].InnerText;
                        if (!node["Title"].IsEmpty)
                            item.Title = node["Title"].InnerText;
                        if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                            item.ParentNode = node["ParentNode"].InnerText;
                        if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                            item.RoleID = node["RoleID"].InnerText;
                        if (node["Roles"] != null && !node["Roles"].IsEmpty)
                            item.Roles = node["Roles"].InnerText;
                        if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                            item.DaDoc = node["DaDoc"].InnerText;
                        if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                            item.DaChoYKien = node["DaChoYKien"].InnerText;
                        if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                            item.TrangThai = node["TrangThai"].InnerText;
                        if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                            item.CongViec = node["CongViec"].InnerText;
                        // The source row is added before the rows derived from it, so in the list
                        // it always comes ahead of its children.
                        list.Add(item);
                        if (item.DaDoc != null)
                        {
                            // Example: NodeID "n5" with DaDoc "x" and CongViec "y" adds the rows
                            // "n5DaDoc", titled "x", and "n5CongViec", titled "y", both with
                            // ParentNode "n5". These derived rows have no RoleID or TrangThai.
                            clsLuongXuLy item1 = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                            list.Add(item1);
                        }
                        if (item.DaChoYKien != null)
                        {
                            clsLuongXuLy item1 = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                            list.Add(item1);
                        }
                        if (item.TrangThai != null)
                        {
                            clsLuongXuLy item1 = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                            list.Add(item1);
                        }
                        if (item.CongViec != null)
                        {
                            clsLuongXuLy item1 = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                            list.Add(item1);
                        }
                    }
                }
                rtvLuongXuLy.DataSource = list;
            }
            else
            {
                rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
            }
            rtvLuongXuLy.DataBind();
        }

        /// <summary>
        /// Only NodeID, Title and ParentNode are set. Every other field stays null, which
        /// NodeDataBound relies on to skip the role icon.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            // The cast assumes every data item came from loadTreeView's list. The context menu is
            // turned off on every node.
            clsLuongXuLy dataItem = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            // RoleID must match exactly, including its surrounding semicolons. For example, ";ph;"
            // and ";Phối hợp;" both give the phoihop icon, while "ph" matches nothing and keeps
            // the default image. Only the ct role is also accepted without semicolons.
            if (dataItem.RoleID != null)
                switch (dataItem.RoleID)
                {
                    case ";db;":
                    case ";Để biết;":
                        e.Node.ImageUrl = "/images/Tree/chutri1.png";
                        break;
                    case ";ph;":
                    case ";Phối hợp;":
                        e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                        break;
                    case ";xlc;":
                    case ";Xử lý chính;":
                        e.Node.ImageUrl = "/images/Tree/xuly.png";
                        break;
                    case ";ct;":
                    case "ct":
                        e.Node.ImageUrl = "/images/Tree/chutri.png";
                        break;
                    case ";cd;":
                    case ";Chỉ đạo;":
                    case ";Giao việc;":
                        e.Node.ImageUrl = "/images/Tree/chidao.png";
                        break;
                }
            // This runs after the switch, so a NodeID containing "root" gets the category icon
            // whatever its role.
            if (dataItem.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else
            {
                // The orange class is applied only when the Title contains both phrases.
                if (dataItem.Title != null && dataItem.Title.Contains("Người gửi") && dataItem.Title.Contains("Ý kiến:"))
                {
                    e.Node.CssClass = "orange";
                }
            }
            // Derived child rows have no TrangThai, so their tooltip is null.
            e.Node.ToolTip = dataItem.TrangThai;
            // This is a substring match against the cvAccount setting, so derived rows such as the
            // account's NodeID plus "DaDoc" match as well.
            if (dataItem.NodeID.Contains(ConfigurationManager.AppSettings["cvAccount"].ToString()))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Marks the node and each of its ancestors as expanded. The recursion stops at Level 0,
        /// the top level, so a node at level 2 makes three calls.
        /// </summary>
        private void expandNodeByUser(Telerik.Web.UI.RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
    }
}
