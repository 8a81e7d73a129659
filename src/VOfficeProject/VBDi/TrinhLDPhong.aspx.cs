/*
 * Shows a user the outgoing documents waiting for them in a grid, and shows the selected
 * document's details, workflow tree, opinions and log. It also lets the user star, forward or
 * delete documents. Page_Load turns the user's group names into role tokens, stores them in
 * Session under a per-page key, and uses them to show action links. The grid's NeedDataSource
 * query feeds the list. Selecting a row, or the first row on first load through PreRender, runs
 * bindSelected. bindSelected fills the labels, records the user as a viewer, and rebinds the two
 * list views and the tree, which parse XML columns of the same record. The context db is created
 * in Page_Load, so every other handler depends on Page_Load having run first.
 */
using System;
using System.Data.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;
using Telerik.Web.UI;
using System.Text.RegularExpressions;


namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong : System.Web.UI.Page
    {
        /// <summary>
        /// LINQ to SQL context created in Page_Load and shared by every handler of the request;
        /// SubmitChanges calls commit whatever it has tracked.
        /// </summary>
        DataClassesDataContext db;
        public static string folderPath = "VanBanDinqtfile";
        public string mnuString = "";

        /// <summary>
        /// Base upload folder on disk. Page_Load appends the year and month subfolders to it for
        /// each request.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Web-relative counterpart of des, extended in Page_Load with the same folder and
        /// year/month parts.
        /// </summary>
        public string resultPath = "/Uploads/";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page ID is created only once and survives postbacks in ViewState, so Session
            // keys built from it stay stable for this page instance while other tabs get their
            // own.
            if (!IsPostBack)
            {
                ViewState["_PageID"] = new Random().Next().ToString();
            }

            resultPath += folderPath;
            // Year and month folders are created one level at a time so that des always exists on
            // disk before anything is written to it.
            des += DateTime.Now.Year.ToString();

            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            // Month is appended without padding, so month 3 gives the folder "3", not "03";
            // resultPath below uses the same form.
            des += @"\" + DateTime.Now.Month;

            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            clsSession qtthd = new clsSession();
            // Group names are mapped to short role tokens. Several group names can map to one
            // token, unknown groups are ignored, and a user in two matching groups gets duplicate
            // tokens.
            List<Group> listRole = qtthd.getGroupsByUserName(Page.User.Identity.Name);

            List<string> roles = new List<string>();
            foreach (Group g in listRole)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        roles.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        roles.Add("donvi");
                        break;
                    case "Văn thư":
                        roles.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        roles.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        roles.Add("chanhvanphong");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        roles.Add("truongphong");
                        break;
                    case "Lãnh đạo":
                        roles.Add("lanhdao");
                        break;
                    default: break;
                }
            }

            // Stored per page ID so bindSelected can later read the roles without querying the
            // groups again.
            Session["Quyen" + ViewState["_PageID"]] = roles;

            // Only the truongphong token also reveals LinkButton1; the other role sets show just
            // the three action links.
            if (roles.Where(o => o == "truongphong").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlCapNhat.Visible = true;
                hlChoYKien.Visible = true;
                LinkButton1.Visible = true;
            }
            if (roles.Where(o => o == "chanhvanphong").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlCapNhat.Visible = true;
                hlChoYKien.Visible = true;
            }

            if (roles.Where(o => o == "chuyenvien").Count() > 0
                || roles.Where(o => o == "vanthu").Count() > 0
                || roles.Where(o => o == "tonghop").Count() > 0)
            {
                hlThemMoi.Visible = true;
                hlCapNhat.Visible = true;
                hlChoYKien.Visible = true;
            }

        }

        /// <summary>
        /// Flattens the workflow XML into a list for the tree control. Each LuongXuLy element
        /// becomes one item, and each non-empty DaDoc, DaChoYKien, TrangThai or CongViec value
        /// becomes an extra child item. A child's NodeID is the parent's NodeID plus a suffix, and
        /// its ParentNode is the parent's NodeID. The NodeID and Title elements are read without a
        /// null check, so every element must have both.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> list = new List<clsLuongXuLy>();

            foreach (XmlNode node in nodes)
            {
                clsLuongXuLy item = new clsLuongXuLy();
                clsLuongXuLy subItem;
                item.NodeID = node["NodeID"].InnerText;
                item.Title = node["Title"].InnerText;
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    item.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    item.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    item.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    item.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound later looks for to
                    // style opinion nodes orange.
                    item.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    item.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    item.CongViec = node["CongViec"].InnerText;
                }

                // The parent is added before its children, so the list keeps each node followed by
                // its detail items.
                list.Add(item);

                if (item.DaDoc != null)
                {
                    subItem = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    list.Add(subItem);
                };

                if (item.DaChoYKien != null)
                {
                    subItem = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    list.Add(subItem);
                };

                if (item.TrangThai != null)
                {
                    subItem = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    list.Add(subItem);
                };

                if (item.CongViec != null)
                {
                    subItem = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    list.Add(subItem);
                };
            }
            rtvLuongXuLy.DataSource = list;
            rtvLuongXuLy.DataBind();
        }
        
        /// <summary>
        /// Builds a leaf item that carries only an ID, a display title and a link to its parent
        /// node.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
            return item;
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // On first load no selection event fires, so the first row is selected here and its
            // details are bound. Postbacks rely on SelectedIndexChanged instead.
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }

        /// <summary>
        /// Fills the detail panel for the first selected grid row, so a row must be selected before
        /// this is called. It also records the current user as a viewer of that record. The tree,
        /// opinion and log views are rebound at the end, and their handlers reread the same record
        /// by the grid's key.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");

            // When link rows exist, the stored reply text is shown as it is. Otherwise
            // TraLoiCongVan is treated as a semicolon-separated list of incoming-document IDs.
            if (db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id).Count() > 0)
            {
                lblTraLoiCongVan.Text = detail.TraLoiCongVan;
            }
            else
            {
                List<long> idList = new List<long>();
                // Only a value containing ";" is split. For example, "12;15;" gives IDs 12 and 15,
                // and the label shows their SoGhiSo values joined by ";". A single ID with no
                // semicolon yields no IDs and an empty label.
                if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
                {
                    foreach (string wkid in detail.TraLoiCongVan.Split(';'))
                    {
                        if (wkid.Length > 0)
                        {
                            try
                            {
                                // Pieces that are not numbers throw and are skipped by the empty
                                // catch, so one bad piece does not stop the others.
                                idList.Add(Convert.ToInt32(wkid));
                            }
                            catch (Exception)
                            {;
                            }
                        }
                    }

                }

                var row = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                string ttl = "";
                foreach (VanBanDen_garlero r in row)
                {
                    ttl += r.SoGhiSo +  ";";
                }
                ttl = ttl.TrimEnd(';');
                lblTraLoiCongVan.Text = ttl;
            }

            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;

            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "";
            }

            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivanban != null)
            {
                lblLoaiVanBan.Text = loaivanban.TenLoaiVanBan;
            }

            IQueryable<VanBanDinqtfile> lstDinhKem = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string fileAttack = null;
            foreach (VanBanDinqtfile item in lstDinhKem)
            {
                // Path and name are encoded before being put into the link HTML. Every link is
                // followed by a comma, including the last.
                fileAttack += "<a href='" + HttpUtility.HtmlAttributeEncode(item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>,";
            }
            if (lstDinhKem != null)
            {
                lblDinhKem.Text = fileAttack;
            }
            else
            {
                lblDinhKem.Text = "";
            }

            bool flagSeen = false;
            if (detail.DanhSachNguoiXem != null)
            {
                // DanhSachNguoiXem is a list of accounts, each ending in ";". Checking for "name;"
                // avoids counting one user twice.
                flagSeen = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            // On the user's first view, the account is appended to the viewer list. Every workflow
            // node whose NodeID contains the account is then stamped as read, unless it already
            // holds a value of 3 or more characters. The result is written back as XML and saved
            // at once.
            if (!flagSeen)
            {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);

                foreach (clsLuongXuLy item in lstLuongXuLy)
                {
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }

                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuongXuLy);
                db.SubmitChanges();
            }

            // Rebinding here makes the list views and the tree reflect the record just selected
            // and updated.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            loadTreeView(detail.LuongXuLy);

            int itemIndex = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // The row is un-bolded right away, because the grid bolds rows whose viewer list lacks
            // the user and that list was only just updated.
            RadGrid1.MasterTableView.Items[itemIndex].Font.Bold = false;

            // Roles saved by Page_Load under this page's key decide which forwarding links appear.
            // If the user is the signer (NguoiKy), the propose-issue link is shown; otherwise the
            // submit-for-signing link is shown.
            var qhh = from phhh in (Session["Quyen" + ViewState["_PageID"]] as List<string>)
                      where phhh == "truongphong" || phhh == "chanhvanphong"
                      select phhh;
            if (qhh.Count() > 0)
            {
                if (detail.NguoiKy.Equals(User.Identity.Name))
                {
                    lnkTrinhKy.Visible = false;
                    lnkDeNghiPhatHanh.Visible = true;
                    lnkDeNghiTrinhKy.Visible = false;
                    lnkChuyenPhatHanh.Visible = false;

                    LinkButton1.Visible = true;
                }
                else
                {
                    lnkDeNghiPhatHanh.Visible = false;
                    lnkDeNghiTrinhKy.Visible = false;
                    lnkTrinhKy.Visible = true;
                    lnkChuyenPhatHanh.Visible = false;

                    LinkButton1.Visible = true;
                }
            }
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        /// <summary>
        /// Goes back to the first page before rebinding, so a new search does not land on a page
        /// index beyond the filtered results.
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
        /// Supplies the grid with records whose TrangThai is 99, transferred on or after a fixed
        /// cutoff date, and involving the user. A record involves the user when it is pending them,
        /// they chair it, or they created it. The query is deferred, so it runs when the grid
        /// enumerates it.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {

            string searchS = null;
            // An empty search box leaves searchS null, which turns the text filter off.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }

            DateTime gioihanNgay = new DateTime(2025, 1, 1);

            var list = from vbd in db.VanBanDi_nqts
                       join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                       where vbd.TrangThai == 99
                              && vbd.NgayChuyen >= gioihanNgay
                              && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";")
                              || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";")
                              || vbd.NguoiChuTri == User.Identity.Name
                              || vbd.NguoiTao == User.Identity.Name)
                       && (searchS == null || (searchS != null
                           && (vbd.SoVanBanDi.ToString().Equals(searchS)
                           || vbd.SoGhiSo.Contains(searchS)
                           || vbd.DonViSoanThao.Contains(searchS))
                           || vbd.TrichYeu.Contains(searchS)
                           || vbd.TrichYeuKhongDau.Contains(searchS)
                           || vbd.KyNhan.Contains(searchS)))
                       orderby vbd.NgayChuyen descending
                       select new
                       {
                           // Id must stay in the projection: bindSelected and the other handlers
                           // read it back as the grid's data key.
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
                           vbd.LoaiVanBanId,
                           lvb.TenLoaiVanBan
                       };
            RadGrid1.DataSource = list;
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Requests from client script. "Rebind" clears sorting and grouping and reloads the
            // grid.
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
                // PageCount is read before rebinding, so the target is the last page of the
                // current data.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Builds the opinion list from the selected record's YKienXuLy XML. When no row is
        /// selected or the XML has no entries, no data source is set. The STT, ID, User, UserName,
        /// Time, Title, Body and ATT elements must all be present, since they are read without null
        /// checks.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
                VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(row.YKienXuLy);
                XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");

                List<clsYKienXuLy> list = new List<clsYKienXuLy>();

                foreach (XmlNode node in nodes)
                {
                    clsYKienXuLy item = new clsYKienXuLy();

                    item.STT = node["STT"].InnerText;
                    item.Id = node["ID"].InnerText;
                    item.User = node["User"].InnerText;
                    item.UserName = node["UserName"].InnerText;
                    item.Time = Convert.ToDateTime(node["Time"].InnerText);
                    item.Title = node["Title"].InnerText;

                    if (!node["Body"].IsEmpty)
                    {
                        item.Body = node["Body"].InnerText;
                    }

                    if (!node["ATT"].IsEmpty)
                    {
                        // The attachment value is cleaned in the parsed copy only: "@;#" markers
                        // are removed first, then ";#". Only non-empty text is encoded into a
                        // table row.
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }

                    list.Add(item);
                }
                if (list.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = list;
                }

            }
        }

        /// <summary>
        /// Same parsing as the opinion list, applied to the vbdLog XML. Here Body is read whether
        /// or not it is empty, and NhomXuLy and NguoiChuTri must also be present.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
                VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(row.vbdLog);
                XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/Logs");

                List<clsNhatKy> list = new List<clsNhatKy>();

                foreach (XmlNode node in nodes)
                {
                    clsNhatKy item = new clsNhatKy();
                    item.STT = node["STT"].InnerText;
                    item.ID = node["ID"].InnerText;
                    item.User = node["User"].InnerText;
                    item.UserName = node["UserName"].InnerText;
                    item.Time = Convert.ToDateTime(node["Time"].InnerText);
                    item.Title = node["Title"].InnerText;
                    item.Body = node["Body"].InnerText;

                    if (!node["ATT"].IsEmpty)
                    {
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                        node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                        if (node["ATT"].InnerText.Length > 0)
                        {
                            item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText) + "</td></tr>";
                        }
                    }

                    // A processing-group box is added only when NhomXuLy has text. Group and chair
                    // values are HTML-encoded before being put into the table markup.
                    if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length > 0)
                    {
                        item.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\">"
                                        + "<tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>"
                                        + "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr>"
                                        + "<tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr>"
                                        + " </tbody> </table>";
                    }

                    list.Add(item);
                }
                if (list.Count() > 0)
                {
                    rlvNhatKy.DataSource = list;
                }

            }
        }

        /// <summary>
        /// Per-row decoration. A flag icon marks rows chaired by the user, bold marks rows the user
        /// has not viewed, and a lit star marks rows the user has starred. All three are decided by
        /// matching "name;" in the row's cell text.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                if (dataBoundItem["NguoiChuTri"].Text == User.Identity.Name)
                {
                    (dataBoundItem["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataBoundItem["ct"].Controls[0].Visible = false;
                }

                if (dataBoundItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataBoundItem.Font.Bold = !(dataBoundItem["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";"));
                }
                else
                {
                    dataBoundItem.Font.Bold = true;
                }
                if (dataBoundItem["VanBanDanhDau"].Text.Length > 0
                    && dataBoundItem["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    (dataBoundItem["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (dataBoundItem["Farvorite"].Controls[0] as System.Web.UI.WebControls.ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }

        /// <summary>
        /// Toggles the current user's account in the row's VanBanDanhDau list, whose entries each
        /// end in ";", then saves and rebinds so the star icon updates.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridDataItem)item).GetDataKeyValue("Id"));

                VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                // Adding ";" in front lets the first entry match too. For example, "an;binh;" for
                // user "an" becomes ";an;binh;", the replace gives ";binh;", and Substring(1)
                // leaves "binh;".
                if (row.VanBanDanhDau != null && (";" + row.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    row.VanBanDanhDau = (";" + row.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (row.VanBanDanhDau != null)
                {
                    row.VanBanDanhDau = row.VanBanDanhDau + User.Identity.Name + ";";
                }
                else
                {
                    row.VanBanDanhDau = User.Identity.Name + ";";
                }

                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Styles each bound tree node. The icon is chosen from RoleID, then replaced for root and
        /// sender nodes. Opinion items get an orange class, a status becomes the tooltip, and nodes
        /// belonging to the user have all their ancestors expanded.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy itemCmp;
            itemCmp = (clsLuongXuLy)(e.Node.DataItem);

            e.Node.EnableContextMenu = false;

            // RoleID values are compared as exact strings, mostly wrapped in ";". Any value not
            // listed keeps the default icon.
            switch (itemCmp.RoleID)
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
                case ";cd;":
                case ";Ký duyệt;":
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                default:
                    break;
            }

            if (itemCmp.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (itemCmp.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }

            if (itemCmp.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            if (itemCmp.TrangThai != null)
            {
                e.Node.ToolTip = itemCmp.TrangThai;
            }
            if (itemCmp.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks upward and expands each node until it reaches level 0, so the user's node is
        /// visible when the tree opens.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode node = e.Node;
            // Handle the event depending on the clicked item.
            string value = e.MenuItem.Value;

            switch (value)
            {
                // Clones the clicked node, inserts the clone as a sibling after it, and gives it a
                // "/"-joined path value. Both changes happen only in the rendered tree.
                case "Chuyển xử lý":
                    RadTreeNode cloned = node.Clone();
                    cloned.Text = string.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(cloned);

                    cloned.Value = cloned.GetFullPath("/");
                    cloned.Selected = true;
                    break;
                case "Cho ý kiến":


                    break;
                default:

                    break;
            }

        }
        /// <summary>
        /// For each selected row whose record still has TrangThai 99, deletes the attachment files
        /// from disk, then their rows and the record, and commits. Any exception returns at once
        /// with no redirect; rows already committed stay deleted and later rows are left untouched.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem row in RadGrid1.MasterTableView.Items)
            {
                if (row.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(((GridDataItem)row).GetDataKeyValue("Id"));

                        VanBanDi_garlero vBDi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 99);
                        if (vBDi != null)
                        {
                            List<VanBanDinqtfile> file = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == vBDi.Id).ToList<VanBanDinqtfile>();
                            foreach (VanBanDinqtfile f in file)
                            {
                                // Files are removed from disk before the database delete, so a
                                // failure here leaves the rows in place.
                                File.Delete(Server.MapPath(f.Path));
                            }

                            db.VanBanDinqtfiles.DeleteAllOnSubmit(file);
                            db.VanBanDi_nqts.DeleteOnSubmit(vBDi);
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            db.SubmitChanges();
            Response.Redirect("/VBDi/TrinhLDPhong.aspx");
        }
        /// <summary>
        /// Forwards each selected record with TrangThai 99 for issuing. It appends one log entry
        /// and one opinion entry, each numbered count + 1 with a new GUID, sets TrangThai to 3, and
        /// commits. A missing record or any exception returns without redirecting.
        /// </summary>
        protected void lnkChuyenPhatHanh_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem row in RadGrid1.MasterTableView.Items)
            {
                if (row.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(((GridDataItem)row).GetDataKeyValue("Id"));
                       
                        VanBanDi_garlero vbdi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 99);
                        if (vbdi == null)
                        {
                            return;
                        }

                        List<clsNhatKy> dsNhatKy = XuLy.Convert_NhatKy_toList(vbdi.vbdLog);
                      
                        clsNhatKy clsNk = new clsNhatKy();
                        clsNk.STT = (dsNhatKy.Count() + 1).ToString();
                        clsNk.ID = Guid.NewGuid().ToString();
                        clsNk.UserName = User.Identity.Name;
                        clsNk.Time = DateTime.Now;
                        clsNk.Body = clsNk.Title = "Chuyển phát hành văn bản đi";


                        dsNhatKy.Add(clsNk);
                        vbdi.vbdLog = XuLy.Convert_NhatKy_ToXML(dsNhatKy);
                       
                        List<clsYKienXuLy> ykienxuly = XuLy.Convert_YKienXuLy_toList(vbdi.YKienXuLy);
                        clsYKienXuLy yKXL = new clsYKienXuLy();
                        yKXL.STT = (ykienxuly.Count() + 1).ToString();
                        yKXL.Id = Guid.NewGuid().ToString();
                        // The display name is looked up by account. The user must exist in Users
                        // for this line to succeed.
                        yKXL.User=db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        yKXL.UserName = User.Identity.Name;
                        yKXL.Time = DateTime.Now;
                        yKXL.Body = yKXL.Title = "Chuyển phát hành văn bản đi";
                        ykienxuly.Add(yKXL);

                        vbdi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienxuly);
                          
                        vbdi.TrangThai = 3;
                        db.SubmitChanges();

                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            db.SubmitChanges();
            Response.Redirect("/VBDi/TrinhLDPhong.aspx");
        }
    }
}
