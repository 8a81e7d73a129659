/*
 * Lists outgoing-document records with TrangThai 5 whose drafting unit is one of the current
 * user's departments, and shows the selected record's details, handling flow, log and opinions.
 * RadGrid1_NeedDataSource builds the grid query. On the first load, RadGrid1_PreRender selects the
 * first row and calls bindSelected, which fills the labels, records that the user has viewed the
 * record, and rebuilds the flow tree and both list views. The grid's command and link handlers
 * star a record, end its handling (TrangThai 3) or take it back (TrangThai 99). Each of these
 * writes a row through the shared db context and then rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Net.Mail;
using System.Xml;
using System.Data;
using System.IO;
using System.Data.Linq.SqlClient;

namespace VOfficeProject.VBDi
{
    public partial class ChuyenVPTrinhKy : System.Web.UI.Page
    {
        public string mnuString = "";
        /// <summary>
        /// Created again in Page_Load on every request, postbacks included. Page_Load runs before
        /// the control events and PreRender, so every handler below can read and submit through
        /// this context.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Group lookup runs only on the first GET. Each group name is matched exactly against
            // the cases below and mapped to a short role key in roleLst.
            if (!IsPostBack)
            {
                clsSession SessionUser = new clsSession();
                List<Group> roles = SessionUser.getGroupsByUserName(Page.User.Identity.Name);
                List<string> roleLst = new List<string>();
                foreach (Group group in roles)
                {
                    // Groups not named here add nothing. Two names map to the same "truongphong"
                    // key, so a user in both groups gets that key twice.
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            roleLst.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            roleLst.Add("donvi");
                            break;
                        case "Văn thư":
                            roleLst.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            roleLst.Add("tonghop");
                            break;
                        case "CVP":
                            roleLst.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            roleLst.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            roleLst.Add("truongphong");
                            break;
                    }
                }
                #region Permission Filter
              

                // Both links are hidden on the first load, whatever roles were gathered above.
                hlChuyenXuLy.Visible = false;
                LinkButton1.Visible = false;
                #endregion
            }

        }
        /// <summary>
        /// Parses a LuongXuLy XML string into a flat list of tree items and binds it to
        /// rtvLuongXuLy. Each item names its parent through ParentNode. Every step also gets one
        /// extra child item for each of its detail values that is present.
        /// </summary>
        void loadTreeView(String xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList nodeLst = doc.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> lstXuLy = new List<clsLuongXuLy>();
            foreach (XmlNode node in nodeLst)
            {
                clsLuongXuLy xuly = new clsLuongXuLy();
                // NodeID and Title are read without a null check, so every LuongXuLy element must
                // carry both or a NullReferenceException is thrown.
                xuly.NodeID = node["NodeID"].InnerText;
                xuly.Title = node["Title"].InnerText;
                // Optional elements are copied only when they exist and are not self-closing.
                // Absent values stay null, and the sub-node checks below rely on that null.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    xuly.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    xuly.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    xuly.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    xuly.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    // rtvLuongXuLy_NodeDataBound looks for this prefix to colour the node orange.
                    xuly.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    xuly.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    xuly.CongViec = node["CongViec"].InnerText;
                }
                lstXuLy.Add(xuly);
                #region Sub node
                // Each non-null detail becomes its own child of the step, and its ID is the step
                // ID with a suffix added. For example, a step with NodeID "abc" and a DaDoc value
                // gets a child "abcDaDoc" whose title is that DaDoc text.
                if (xuly.DaDoc != null)
                {
                    clsLuongXuLy subNode = newItem(xuly.NodeID + "DaDoc", xuly.DaDoc, xuly.NodeID);
                    lstXuLy.Add(subNode);
                }
                if (xuly.DaChoYKien != null)
                {
                    clsLuongXuLy subNode = newItem(xuly.NodeID + "DaChoYKien", xuly.DaChoYKien, xuly.NodeID);
                    lstXuLy.Add(subNode);
                }
                if (xuly.TrangThai != null)
                {
                    clsLuongXuLy subNode = newItem(xuly.NodeID + "TrangThai", xuly.TrangThai, xuly.NodeID);
                    lstXuLy.Add(subNode);
                }
                if (xuly.CongViec != null)
                {
                    clsLuongXuLy subNode = newItem(xuly.NodeID + "CongViec", xuly.CongViec, xuly.NodeID);
                    lstXuLy.Add(subNode);
                }
                #endregion
            }
            rtvLuongXuLy.DataSource = lstXuLy;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf item that has only an ID, a title and a parent. RoleID and TrangThai stay
        /// null, so NodeDataBound gives the item no role icon and no tooltip.
        /// </summary>
        clsLuongXuLy newItem(string NodeID, String Title, String ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy() { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
            return item;
        }
        
        /// <summary>
        /// Only on the first load, and only when the grid has rows, the first row is selected and
        /// shown. When no records match, the detail panel is left as it is.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
                if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
        /// <summary>
        /// Fills the detail panel for the grid's first selected row, so a selected row is required.
        /// It also marks the record as viewed by the current user. Finally it refreshes the log,
        /// opinion and flow views from the same record.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            // The record is expected to exist. If no record has this Id, detail is null and the
            // next line throws.
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            if (detail.TrichYeu != null && detail.TrichYeu != "")
                lblTrichYeu.Text = detail.TrichYeu;
            else
                lblTrichYeu.Text = "";
            DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblLoaiVanBan.Text = lvb.TenLoaiVanBan;
            }

            lblTraLoiVB.Text = "";
            // The reply list is parsed only when it contains ';'. For example, "12;15;" yields ids
            // 12 and 15, and the label becomes "SoGhiSo12, SoGhiSo15". A single id with no ';'
            // leaves the label empty.
            if (detail.TraLoiCongVan!=null && detail.TraLoiCongVan.Contains(';'))
            {
                string[] strTL = detail.TraLoiCongVan.Split(';');
                foreach (string s in strTL)
                {
                    // An entry that is not a number makes Convert.ToInt32 throw. The empty catch
                    // skips that entry and keeps the others.
                    try
                    {
                        if (s.Length > 0)
                        {
                            int idTL = Convert.ToInt32(s);
                            VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == idTL);
                            if (vbd != null)
                                lblTraLoiVB.Text += vbd.SoGhiSo + ", ";

                        }
                    }
                    catch(Exception) { };
              
                }
                // Removes the trailing ", " left by the loop.
                if (lblTraLoiVB.Text.Length > 1)
                    lblTraLoiVB.Text = lblTraLoiVB.Text.Substring(0, lblTraLoiVB.Text.Length - 2);
            }
            // Each attached file becomes an HTML-encoded link that opens in a new window, and
            // every link is followed by a comma.
            IQueryable<VanBanDinqtfile> tvbdFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);

            string fileList = null;
            foreach (VanBanDinqtfile tvbdFile in tvbdFiles)
            {
                fileList += "<a href='" + HttpUtility.HtmlEncode(tvbdFile.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(tvbdFile.Name) + "</a>,";

            }
            if (tvbdFiles != null)
                lblDinhKem.Text = fileList;
            else
                lblDinhKem.Text = "";
            // DanhSachNguoiXem is a list of account names, each ending in ';'. The first view by
            // this user appends the name and stamps DaDoc on each flow step whose NodeID contains
            // the name and whose DaDoc is shorter than 3 characters. It then writes LuongXuLy back
            // and saves. Later views skip this block, so DaDoc keeps the time of the first read.
            bool HienTai = false;
            if (detail.DanhSachNguoiXem != null)
                HienTai = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            if (!HienTai)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                List<clsLuongXuLy> lstXuLy = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy xuly in lstXuLy)
                {
                    if (xuly.NodeID.Contains(User.Identity.Name))
                    {
                        if (xuly.DaDoc == null || xuly.DaDoc.Length < 3)
                        {
                            xuly.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }

                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstXuLy);
                db.SubmitChanges();
            }
          
            
            // Rebind makes both list views run their NeedDataSource handlers, which read the
            // selected row again. The tree is built from the LuongXuLy just saved, so the new
            // DaDoc stamp shows at once.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            loadTreeView(detail.LuongXuLy);
            // Unbolds the row to match the view just recorded, without rebinding the grid.
            int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
            // The take-back link is shown only to the record's NguoiChuTri.
            lnkThuHoi.Visible = detail.NguoiChuTri!=null && detail.NguoiChuTri.Equals(User.Identity.Name);
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        /// <summary>
        /// Goes back to the first page so that a new search shows its results from the start.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.CurrentPageIndex = 0;
            }
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Department ids come from the user's PhongBan entries. Entries are separated by ';', and
        /// the part after the first '#' in an entry is the id. For example, "A#7;B#12;" gives "7"
        /// and "12". PhongBan with no ';' gives an empty list, and no record matches. When the
        /// search box is empty, searchS stays null and the text filter is off. Otherwise the text
        /// must equal SoVanBanDi or appear in one of the text columns.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            var dbuser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            List<string> phongLst = new List<string>();
            if (dbuser != null && dbuser.PhongBan != null && dbuser.PhongBan.Contains(';'))
            {
                string[] strPB = dbuser.PhongBan.Split(';');
                foreach (string strp in strPB)
                {
                    string idPhong = "";
                    if (strp.Contains('#'))
                    {
                        idPhong = strp.Substring(strp.IndexOf('#') + 1);
                       
                        phongLst.Add(idPhong);

                    }
                }
            }
            var query = from vbd in db.VanBanDi_nqts
                        join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                        where (vbd.TrangThai==5) && phongLst.Contains(vbd.DonViSoanThao.ToString()) && (searchS == null || (searchS != null && (vbd.SoVanBanDi.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS)|| vbd.DonViSoanThao.Contains(searchS)) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS)))
                        orderby vbd.NgayChuyen descending
                        select new
                        {
                            vbd.Id,
                            vbd.TheLoaiId,
                            vbd.DanhSachNguoiXem,
                            vbd.VanBanDanhDau,
                            vbd.SoVanBanDi,
                            vbd.SoGhiSo,
                            vbd.DonViSoanThao,
                            vbd.NgayChuyen,
                            vbd.TrichYeu,
                            vbd.NguoiChuTri,
                            vbd.KyNhan,
                            lvb.TenLoaiVanBan
                        };
            // The query is deferred, so it runs when the grid binds. Rows come newest first by
            // NgayChuyen.
            RadGrid1.DataSource = query;
        }
       

       
        /// <summary>
        /// "Rebind" clears sorting and grouping and then reloads the grid. "RebindAndNavigate" also
        /// moves to the last page. PageCount is read before the rebind, so it is based on the
        /// previous row count.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Builds a two-item flow: a ";root;" item and one child under it. The child's ID is the
        /// current account, and its title is the display name of the given account with "(Người
        /// gửi)" added. NodeDataBound gives these items the root icon and the sender icon. The
        /// given account must exist in Users, or dbUser is null and the title line throws.
        /// </summary>
        List<clsLuongXuLy> getLuongXLRestore(String name)
        {
            List<clsLuongXuLy> lstXuLy = new List<clsLuongXuLy>();
            clsLuongXuLy xlY = new clsLuongXuLy();
            xlY.NodeID = ";root;";
            xlY.Title = "Luồng xử lý";
            lstXuLy.Add(xlY);
            clsLuongXuLy xl = new clsLuongXuLy();
            xl.NodeID = User.Identity.Name;
            xl.ParentNode = ";root;";
            User dbUser = db.Users.FirstOrDefault(o => o.Account == name);
            xl.Title = dbUser.Name + "(Người gửi)";
            lstXuLy.Add(xl);
            return lstXuLy;
        }
        /// <summary>
        /// Reads the selected record's YKienXuLy XML into opinion entries. STT, ID, User, UserName,
        /// Time and Title must be present. Body and ATT may be empty, but the elements must exist
        /// because IsEmpty is called on them directly.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {

            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero vbden = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(vbden.YKienXuLy);
                XmlNodeList nodeLst = doc.SelectNodes("/DocumentElement/DSYKienXuLy");

                List<clsYKienXuLy> ykxl = new List<clsYKienXuLy>();
                foreach (XmlNode node in nodeLst)
                {
                    clsYKienXuLy log = new clsYKienXuLy();
                    log.STT = node["STT"].InnerText;
                    log.Id = node["ID"].InnerText;
                    log.User = node["User"].InnerText;
                    log.UserName = node["UserName"].InnerText;
                    log.Time = Convert.ToDateTime(node["Time"].InnerText);
                    log.Title = node["Title"].InnerText;
                    if (!node["Body"].IsEmpty)
                    {
                        log.Body = node["Body"].InnerText;
                    }
                    if (!node["ATT"].IsEmpty)
                    {
                        // "@;#" is removed before ";#"; in the other order the '@' would be left
                        // behind. For example, "a.pdf@;#" becomes "a.pdf". The edits change only
                        // this in-memory XmlDocument, which is never saved.
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            log.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    ykxl.Add(log);
                }
                // The data source is set only when there is at least one entry. Otherwise the list
                // view keeps whatever source it had.
                if (ykxl.Count() > 0)
                    rlvYKienXuLy.DataSource = ykxl;
            }
        }


        /// <summary>
        /// Same parsing as the opinion list, but for the vbdLog XML. Here Body is required. A
        /// non-empty NhomXuLy adds a handling-group table, which needs a NguoiChuTri element; its
        /// text may be empty.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {

            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero vbden = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(vbden.vbdLog);
                XmlNodeList nodeLst = doc.SelectNodes("/DocumentElement/Logs");

                List<clsNhatKy> nklst = new List<clsNhatKy>();
                foreach (XmlNode node in nodeLst)
                {
                    clsNhatKy log = new clsNhatKy();
                    log.STT = node["STT"].InnerText;
                    log.ID = node["ID"].InnerText;
                    log.User = node["User"].InnerText;
                    log.UserName = node["UserName"].InnerText;
                    log.Time = Convert.ToDateTime(node["Time"].InnerText);
                    log.Title = node["Title"].InnerText;
                    log.Body = node["Body"].InnerText;
                    if (!node["ATT"].IsEmpty)
                    {
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            log.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
                    {
                        log.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";

                    }
                    nklst.Add(log);
                }
                if (nklst.Count() > 0)
                    rlvNhatKy.DataSource = nklst;
            }
        }

        #region Grid events

        /// <summary>
        /// For each row: the flag image shows only when the user is NguoiChuTri. The row is bold
        /// while the user's name plus ';' is missing from the viewer list. The star is lit when the
        /// user appears in VanBanDanhDau.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                if (dataItem["NguoiChuTri"].Text == User.Identity.Name)
                {
                    (dataItem["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flag.png";
                }
                else
                    dataItem["ct"].Controls[0].Visible = false;
                if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataItem.Font.Bold = !dataItem["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                {
                    dataItem.Font.Bold = true;
                }
                if (dataItem["VanBanDanhDau"].Text.Length > 0 && dataItem["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    (dataItem["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (dataItem["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }

        /// <summary>
        /// Toggles the user's star on a record. VanBanDanhDau is a list of names, each ending in
        /// ';'. A leading ';' is added so that the first name can also match ";name;". For example,
        /// removing "b" from "a;b;" gives ";a;" and then "a;". Adding "c" gives "a;b;c;", and
        /// adding to a null list gives "c;".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {

            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDi_garlero file = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                if (file.VanBanDanhDau != null && (";" + file.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    file.VanBanDanhDau = (";" + file.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (file.VanBanDanhDau != null)
                {
                    file.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    file.VanBanDanhDau = User.Identity.Name + ";";
                }
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        #endregion


        #region Tree events
        /// <summary>
        /// Chooses the node icon from RoleID. The root ID and the "Người gửi" title override that
        /// icon. Opinion items are coloured orange, and the TrangThai text becomes the tooltip.
        /// Every node whose ID contains the user's account is expanded together with its ancestors.
        /// The context menu is turned off on every bound node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (item.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";xlc;":
                case ";Kiểm tra;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Phê duyệt;":
                case ";Giao việc;":
                case ";Ký duyệt;":
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if ((item.Title).Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }
            if ((item.Title).Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";

            }
            if (item.TrangThai != null)
            {
                e.Node.ToolTip = item.TrangThai;
            }
            if (item.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Walks up through ParentNode and expands each level until it reaches level 0, the top of
        /// the tree.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        /// <summary>
        /// "Chuyển xử lý" copies the clicked node and inserts the copy as its next sibling, with
        /// "Phê duyệt" added before the text. Value is set after the insert, so that GetFullPath
        /// includes the parents of the new node. "Cho ý kiến" does nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {

            RadTreeNode treenode = e.Node;
            switch (e.MenuItem.Value)
            {
                case "Chuyển xử lý":
                    RadTreeNode newNode = treenode.Clone();
                    newNode.Text = String.Format("Phê duyệt {0}", treenode.Text);
                    treenode.InsertAfter(newNode);
                    newNode.Value = newNode.GetFullPath("/");
                    newNode.Selected = true;
                    break;
                case "Cho ý kiến":
                    break;
            }
        }
        #endregion

      
        /// <summary>
        /// For each selected row where the user is NguoiChuTri, sets TrangThai to 3. It also adds a
        /// "Kết thúc" entry to both the log and the opinion XML, and saves each row. Log STT is
        /// count+1, while opinion STT is the count before the add. Any exception returns at once,
        /// so rows already saved stay saved and the grid is not rebound. Once a row leaves
        /// TrangThai 5, the grid query no longer lists it.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {

            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(((GridDataItem)item).GetDataKeyValue("Id"));
                       VanBanDi_garlero VBDen=db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (VBDen.NguoiChuTri == User.Identity.Name)
                        {
                            VBDen.TrangThai = 3;

                            clsNhatKy log = new clsNhatKy();
                            List<clsNhatKy> nklst = XuLy.Convert_NhatKy_toList(VBDen.vbdLog);
                            log.STT = (nklst.Count() + 1).ToString();
                            log.ID = Guid.NewGuid().ToString();
                            log.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            log.UserName = User.Identity.Name;
                            log.Time = DateTime.Now;
                            log.Title = "Kết thúc";
                            nklst.Add(log);
                            VBDen.vbdLog = XuLy.Convert_NhatKy_ToXML(nklst);
                            clsYKienXuLy ykien = new clsYKienXuLy();
                            List<clsYKienXuLy> ykxllst = XuLy.Convert_YKienXuLy_toList(VBDen.YKienXuLy);
                            ykien.STT = ykxllst.Count().ToString();
                            ykien.Id = Guid.NewGuid().ToString();
                            ykien.User = log.User;
                            ykien.UserName = User.Identity.Name;
                            ykien.Time = DateTime.Now;
                            ykien.Title = "Kết thúc";
                            ykxllst.Add(ykien);
                            VBDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykxllst);
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    { return; }
                }
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        /// <summary>
        /// The record is read again with TrangThai 5, so a record that has already left that state
        /// is skipped. For NguoiChuTri only, adds "Thu hồi" entries to both histories, with STT set
        /// to count+1 in each. It then sets TrangThai to 99, clears NhomTruoc, and leaves only the
        /// user in DanhSachNguoiChuaXuLy.
        /// </summary>
        protected void lnkThuHoi_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(((GridDataItem)item).GetDataKeyValue("Id"));
                        VanBanDi_garlero VBDen = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 5);
                        if (VBDen!=null && VBDen.NguoiChuTri!=null && VBDen.NguoiChuTri.Equals(User.Identity.Name))
                        {
                            
                            //Cập nhật log
                            List<clsNhatKy> lstLogs = XuLy.Convert_NhatKy_toList(VBDen.vbdLog);
                            clsNhatKy log = new clsNhatKy();
                            log.STT = (lstLogs.Count()+1).ToString();
                            log.ID = Guid.NewGuid().ToString();
                            // The current account must exist in Users, or reading Name throws. The
                            // catch then ends the whole loop.
                            log.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            log.UserName = User.Identity.Name;
                            log.Time = DateTime.Now;
                            log.Body = log.Title="Thu hồi";
                            lstLogs.Add(log);
                            VBDen.vbdLog = XuLy.Convert_NhatKy_ToXML(lstLogs);

                            //Cập nhật ý kiến xử lý
                            List<clsYKienXuLy> lstYKXLy = XuLy.Convert_YKienXuLy_toList(VBDen.YKienXuLy);
                            clsYKienXuLy ykien = new clsYKienXuLy();
                            ykien.STT = (lstYKXLy.Count() + 1).ToString();
                            ykien.Id = Guid.NewGuid().ToString();
                            ykien.User = log.User;
                            ykien.UserName = User.Identity.Name;
                            ykien.Time = DateTime.Now;
                            ykien.Body = ykien.Title = "Thu hồi";
                            lstYKXLy.Add(ykien);
                            VBDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKXLy);

                            //Cập nhật trạng thái
                            VBDen.TrangThai = 99;
                            VBDen.NhomTruoc = null;
                            VBDen.DanhSachNguoiChuaXuLy= User.Identity.Name + ";";
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    { return; }
                }
            }
            // After the rebind, the record taken back drops out of the list, because it no longer
            // has TrangThai 5.
            RadGrid1.Rebind();
        }

    }

}
