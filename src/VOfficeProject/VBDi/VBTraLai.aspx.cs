/*
 * Lists the current user's outgoing documents that are in state 8, shows the details of the
 * selected one, and lets the user bookmark, delete or forward them. Page_Load creates the data
 * context, prepares the dated upload folders and stores the user's permission keys in Session
 * under a per-page random id that later handlers read back. Selecting a grid row calls
 * bindSelected, which fills the labels, marks the document as read, rebinds the opinion and log
 * lists and builds the processing-flow tree from the row's XML. The delete and forward handlers
 * act on the selected grid rows, commit to the database and then reload the page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;
namespace VOfficeProject.VBDi
{
    public partial class VBTraLai : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in every Page_Load, so each handler and NeedDataSource event on this page
        /// relies on Page_Load having run earlier in the same request.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Static folder segment shared by every page instance; it is appended to both the physical
        /// path and the URL path.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        public string mnuString = "";
        /// <summary>
        /// Physical upload root, built when the page object is constructed, so HttpContext.Current
        /// must exist at that point; Page_Load then appends a year folder and a month folder.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// URL counterpart of des; Page_Load completes it to
        /// "/Uploads/&lt;folder&gt;/&lt;year&gt;/&lt;month&gt;/" with a trailing slash.
        /// </summary>
        public string resultPath = "/Uploads/";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The id is generated only on the first GET and is carried in ViewState, so every
                // postback of this page instance finds the same Session key for its permission
                // list.
                ViewState["_PageID"] = new Random().Next().ToString();
            }
            // Fields are reinitialised for each request, so these appends do not pile up across
            // postbacks.
            resultPath += folderPath;
            // Each folder is checked and created in turn, year first and then month, so that des
            // always points to an existing directory before anything is saved there.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The month is appended as a plain integer with no padding, so March becomes "\3"
            // rather than "\03".
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Uses the same unpadded year and month numbers as des, so the URL and the physical
            // folder stay in step.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            clsSession st = new clsSession();
            // The user's group names are turned into permission keys; group names not listed in
            // the switch add nothing.
            List<Group> lst = st.getGroupsByUserName(Page.User.Identity.Name);
            List<string> quyenLst = new List<string>();
            foreach (Group g in lst)
            {
                // Several group names map to the same key, and a user in two such groups gets
                // duplicate entries, which does no harm because every later check only tests
                // whether any entry matches.
                switch (g.Name)
                {
                    case "Chuyên viên":
                        quyenLst.Add("chuyenvien");
                        break;

                    case "Đơn vị trực thuộc":
                        quyenLst.Add("donvi");
                        break;

                    case "Văn thư":
                        quyenLst.Add("vanthu");
                        break;

                    case "Tổng hợp":
                        quyenLst.Add("tonghop");
                        break;

                    case "PCVP":
                    case "CVP":
                        quyenLst.Add("chanhvanphong");
                        break;

                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        quyenLst.Add("truongphong");
                        break;

                    case "Lãnh đạo":
                        quyenLst.Add("lanhdao");
                        break;
                }
            }
            // bindSelected reads this list on later postbacks to decide which action links to
            // show.
            Session["Quyen" + ViewState["_PageID"]] = quyenLst;
            // These checks only ever turn controls on; nothing in this method hides them.
            if (quyenLst.Where(o => o == "truongphong").Count() > 0)
            {
                hlCapNhat.Visible = true;
                LinkButton1.Visible = true;
            }
            if (quyenLst.Where(o => o == "chanhvanphong").Count() > 0)
            {
                hlCapNhat.Visible = true;
            }
            //chuyên viên: thêm mới; văn thư: ban hành; tinh hợp chuyển lại
            if (quyenLst.Where(o => o == "chuyenvien" || o == "vanthu" || o == "tonghop").Count() > 0)
            {
                hlCapNhat.Visible = true;
            }
        }

        /// <summary>
        /// Turns the flow XML into a flat list of nodes for the tree. Each LuongXuLy element
        /// becomes one node, and up to four extra leaf nodes (read stamp, opinion, status, work)
        /// are added under it. The tree takes its hierarchy from the NodeID and ParentNode pairs.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);
            XmlNodeList ds = xml.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> luongLst = new List<clsLuongXuLy>();
            foreach (XmlNode row in ds)
            {
                clsLuongXuLy ll = new clsLuongXuLy();
                // NodeID and Title are required: if either element is missing, the indexer returns
                // null and this line throws.
                ll.NodeID = row["NodeID"].InnerText;
                ll.Title = row["Title"].InnerText;
                //Thông tin thêm
                if (row["ParentNode"] != null && !row["ParentNode"].IsEmpty)
                {
                    ll.ParentNode = row["ParentNode"].InnerText;
                }
                if (row["RoleID"] != null && !row["RoleID"].IsEmpty)
                {
                    ll.RoleID = row["RoleID"].InnerText;
                }
                if (row["Roles"] != null && !row["Roles"].IsEmpty)
                {
                    ll.Roles = row["Roles"].InnerText;
                }
                if (row["DaDoc"] != null && !row["DaDoc"].IsEmpty)
                {
                    ll.DaDoc = row["DaDoc"].InnerText;
                }
                if (row["DaChoYKien"] != null && !row["DaChoYKien"].IsEmpty)
                {
                    // The "Ý kiến: " prefix is what rtvLuongXuLy_NodeDataBound looks for when it
                    // gives the node the orange style.
                    ll.DaChoYKien = "Ý kiến: " + row["DaChoYKien"].InnerText;
                }
                if (row["TrangThai"] != null && !row["TrangThai"].IsEmpty)
                {
                    ll.TrangThai = row["TrangThai"].InnerText;
                }
                if (row["CongViec"] != null && !row["CongViec"].IsEmpty)
                {
                    ll.CongViec = row["CongViec"].InnerText;
                }
                //thêm vào danh sách
                luongLst.Add(ll);
                //thêm node con đã đọc
                if (ll.DaDoc != null )
                {
                    clsLuongXuLy logDocNode = newItem(ll.NodeID + "DaDoc", ll.DaDoc, ll.NodeID);
                    luongLst.Add(logDocNode);
                }
                if (ll.DaChoYKien != null)
                {
                    clsLuongXuLy logCommentNode = newItem(ll.NodeID + "DaChoYKien", ll.DaChoYKien, ll.NodeID);
                    luongLst.Add(logCommentNode);
                }
                //Node Thông tin công việc
                if (ll.TrangThai != null )
                {
                    clsLuongXuLy TrangThaiNode = newItem(ll.NodeID + "TrangThai", ll.TrangThai, ll.NodeID);
                    luongLst.Add(TrangThaiNode);
                }
                if(ll.CongViec != null )
                {
                    clsLuongXuLy CongViecNode = newItem(ll.NodeID + "CongViec", ll.CongViec, ll.NodeID);
                    luongLst.Add(CongViecNode);
                }
            }
            rtvLuongXuLy.DataSource = luongLst;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf with only an id, a title and a parent. RoleID stays null, so the icon
        /// switch in rtvLuongXuLy_NodeDataBound falls through to its default case for these nodes.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy PhanCongNode = new clsLuongXuLy();
            PhanCongNode.NodeID = NodeID;
            PhanCongNode.Title = Title;
            PhanCongNode.ParentNode = ParentNode;

            return PhanCongNode;
        }
        /// <summary>
        /// Only on the first load, and only if the grid has rows, the first row is selected and its
        /// details are bound. Because the list is sorted newest first, the page opens on the most
        /// recently sent document.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                    bindSelected();
                }
            }
        }
        private void bindSelected()
        {
            // Needs at least one selected grid item, and needs "Id" among the grid's data keys.
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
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
            lblTraLoiVB.Text = "";
            // TraLoiCongVan holds ';'-separated ids, and it is only processed when it contains a
            // ';'. A single id with no separator is therefore not looked up.
            if (detail.TraLoiCongVan != null && detail.TraLoiCongVan.Contains(";"))
            {
                foreach (String s in detail.TraLoiCongVan.Split(';'))
                {
                    // A part that is not numeric throws in Convert.ToInt32 and is skipped by the
                    // empty catch; ids with no matching incoming document are skipped silently.
                    try
                    {
                        if (s.Length > 0)
                        {
                            int idTL = Convert.ToInt32(s);
                            VanBanDen_garlero tlVBD = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == idTL);
                            if (tlVBD != null)
                            {
                                lblTraLoiVB.Text += tlVBD.SoGhiSo + ", ";
                            }
                        }
                    }
                    catch (Exception) { }
                }
                // Every number found is followed by ", ", so the last two characters are cut off.
                // For example "12;15;" gives "A, B, " and then "A, B". When nothing was found the
                // text is "" and stays as it is.
                if (lblTraLoiVB.Text.Length > 1)
                {
                    lblTraLoiVB.Text = lblTraLoiVB.Text.Substring(0, lblTraLoiVB.Text.Length - 2);
                }

            }
            DM_LoaiVanBan loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivb != null)
            {
                lblLoaiVanBan.Text = loaivb.TenLoaiVanBan;
            }
            //Attachment ;
            var listAttach = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string firstLinks = null;
            foreach (var a in listAttach)
            {
                firstLinks += "<a href='" + HttpUtility.HtmlAttributeEncode(a.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(a.Name) + "</a>" + ",";
            }
            if (listAttach != null)
            {
                lblDinhKem.Text = firstLinks;
            }
            else
            {
                lblDinhKem.Text = "";
            }
            //Cập nhật Danh Sách Đã Xem
            bool isNguoiXem = false;
            // DanhSachNguoiXem is a list of account names, each ending with ';'. The document
            // counts as viewed when the name followed by ';' appears in it.
            if (detail.DanhSachNguoiXem != null)
            {
                isNguoiXem = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            if (!isNguoiXem)
            {
                // Runs only on the user's first view. The account is added to the viewer list, and
                // every flow node whose NodeID contains the account and that has no read stamp
                // (null or shorter than 3 characters) gets one. The flow XML is then written back
                // and saved together with the viewer list.
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                //luong
                List<clsLuongXuLy> luongLst = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy ll in luongLst)
                {
                    if (ll.NodeID.Contains(User.Identity.Name))
                    {
                        if (ll.DaDoc == null || ll.DaDoc.Length < 3)
                        {
                            ll.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongLst);
                db.SubmitChanges();
            }
            // The lists are rebound only after the save, so their NeedDataSource handlers reload
            // the row that is now selected.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            // The tree is built from the XML that was just updated, so a new read stamp shows up
            // at once.
            loadTreeView(detail.LuongXuLy);
            int vt = RadGrid1.SelectedItems[0].ItemIndex;
            // The row is un-bolded so it matches what RadGrid1_ItemDataBound will show now that
            // the user is in the viewer list.
            RadGrid1.MasterTableView.Items[vt].Font.Bold = false;
            // Only for the truongphong or chanhvanphong keys: the document's signer sees
            // lnkDeNghiPhatHanh, anyone else sees lnkTrinhKy, and LinkButton1 is shown in both
            // cases. For other users these links are left as they were.
            if (((List<string>)Session["Quyen" + ViewState["_PageID"]]).Where(o => o == "truongphong" || o == "chanhvanphong").Count() > 0)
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
        /// Goes back to the first page, because a new filter may return fewer pages than the
        /// current page index.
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
        /// Supplies the grid with state-8 documents that were drafted by one of the user's
        /// departments or created by the user, filtered by the optional search text and sorted
        /// newest first.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            DanhBa uLogin = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            List<String> phongLst = new List<string>();
            // PhongBan is split on ';', and from each part the text after the first '#' is kept,
            // so "x#P1;y#P2" gives P1 and P2. A value with no ';' at all leaves the list empty,
            // and then only documents the user created match.
            if (uLogin != null && uLogin.PhongBan != null && uLogin.PhongBan.Contains(';'))
            {
                foreach (String p in uLogin.PhongBan.Split(';'))
                {
                    String phong = "";
                    if (p.Contains('#'))
                    {
                        phong = p.Substring(p.IndexOf('#') + 1);
                        phongLst.Add(phong);
                    }
                }
            }
            // LINQ to SQL turns phongLst.Contains into an SQL IN list. The query is deferred and
            // runs when the grid enumerates it. Searching matches SoVanBanDi exactly and the other
            // listed text fields by substring; with no search text no search filter is applied.
            var list = db.VanBanDi_nqts.Join(
                db.DM_LoaiVanBans,
                vbd => vbd.LoaiVanBanId,
                lvb => lvb.Id,
                (vbd, lvb) => new { vbd, lvb })
                .Where(x => (int?)x.vbd.TrangThai == 8 && (phongLst.Contains(x.vbd.DonViSoanThao.ToString()) || x.vbd.NguoiTao.Equals(User.Identity.Name)) && (searchS == null || (searchS != null && (x.vbd.SoVanBanDi.ToString().Equals(searchS) || x.vbd.SoGhiSo.Contains(searchS) || x.vbd.DonViSoanThao.Contains(searchS)) || x.vbd.TrichYeu.Contains(searchS) || x.vbd.TrichYeuKhongDau.Contains(searchS) || x.vbd.KyNhan.Contains(searchS))))
                .OrderByDescending(x => x.vbd.NgayChuyen).Select(x => new
                {
                    Id = x.vbd.Id,
                    TheLoaiId = x.vbd.TheLoaiId,
                    DanhSachNguoiXem = x.vbd.DanhSachNguoiXem,
                    VanBanDanhDau = x.vbd.VanBanDanhDau,
                    SoVanBanDi = x.vbd.SoVanBanDi,
                    SoGhiSo = x.vbd.SoGhiSo,
                    DonViSoanThao = x.vbd.DonViSoanThao,
                    NgayChuyen = x.vbd.NgayChuyen,
                    TrichYeu = x.vbd.TrichYeu,
                    NguoiChuTri = x.vbd.NguoiChuTri,
                    KyNhan = x.vbd.KyNhan,
                    LoaiVanBanId = x.vbd.LoaiVanBanId
                });
            RadGrid1.DataSource = list;
        }

        /// <summary>
        /// Handles client-side AJAX calls. "Rebind" clears sorting and grouping and reloads the
        /// grid; "RebindAndNavigate" does the same and also jumps to the last page, using the page
        /// count from before the rebind.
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

        //Hiển thị tree và log
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> luongLst = new List<clsLuongXuLy>();
            clsLuongXuLy root = new clsLuongXuLy();
            root.NodeID = ";root;";
            root.Title = "Luồng xử lý";
            luongLst.Add(root);
            clsLuongXuLy user = new clsLuongXuLy();
            user.NodeID = User.Identity.Name;
            user.ParentNode = ";root;";
            var u = db.Users.FirstOrDefault(o => o.Account == name);
            user.Title = u.Name + "(Người gửi)";
            luongLst.Add(user);
            //danh sách phòng
            string ListPhong = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
            // Empty pieces, such as the one after a trailing '#', are skipped below; a piece with
            // no ';' makes a[1] throw.
            string[] phongs = ListPhong.Split('#');
            string p1 = null;
            foreach (string p in phongs)
            {
                if (p != null && p != "")
                {
                    string[] a = p.Split(';');
                    clsLuongXuLy user1 = new clsLuongXuLy();
                    user1.NodeID = ";" + a[1] + ";";
                    if (p1 == null)
                    {
                        user1.RoleID = ";ct;";
                        user1.Roles = ";Chủ trì;";
                        user1.Title = a[0] + " -TH(Xử lý chính)";
                        p1 = ";" + a[1] + ";";
                        user1.ParentNode = User.Identity.Name;
                    }
                    else
                    {
                        user1.RoleID = ";ph;";
                        user1.Roles = ";Phối hợp;";
                        user1.Title = a[0] + " -TH(Phối hợp)";
                        user1.ParentNode = p1;
                    }
                    luongLst.Add(user1);
                }
            }
            return luongLst;
        }
        /// <summary>
        /// Reads the YKienXuLy XML of the selected row. Every DSYKienXuLy element must contain the
        /// STT, ID, User, UserName, Time, Title, Body and ATT elements, because they are read with
        /// the indexer and no null check. The list's DataSource is only set when at least one entry
        /// was found.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(detail.YKienXuLy);
                XmlNodeList ds = xml.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> ykienLst = new List<clsYKienXuLy>();
                foreach (XmlNode row in ds)
                {
                    clsYKienXuLy y = new clsYKienXuLy();
                    y.STT = row["STT"].InnerText;
                    y.Id = row["ID"].InnerText;
                    y.User = row["User"].InnerText;
                    y.UserName = row["UserName"].InnerText;
                    y.Time = Convert.ToDateTime(row["Time"].InnerText);
                    y.Title = row["Title"].InnerText;
                    if (!row["Body"].IsEmpty)
                    {
                        y.Body = row["Body"].InnerText;
                    }
                    if (!row["ATT"].IsEmpty)
                    {
                        // These replacements change only the in-memory XmlDocument and not the
                        // stored row. Once the marker sequences are removed, the attachment text
                        // is HTML-encoded and wrapped in a table row.
                        row["ATT"].InnerText = row["ATT"].InnerText.Replace("@;#", "");
                        row["ATT"].InnerText = row["ATT"].InnerText.Replace(";#", "");
                        if (row["ATT"].InnerText.Length > 0)
                        {
                            y.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(row["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    ykienLst.Add(y);
                }
                if (ykienLst.Count() > 0)
                {
                    rlvYKienXuLy.DataSource = ykienLst;
                }
            }
        }
        /// <summary>
        /// Same parsing as the opinion list, but for the row's vbdLog entries. Body must be present
        /// here as well, and a non-empty NhomXuLy adds an HTML block with the HTML-encoded group
        /// and NguoiChuTri values.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {
            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(detail.vbdLog);
                XmlNodeList ds = xml.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> logLst = new List<clsNhatKy>();
                foreach (XmlNode row in ds)
                {
                    clsNhatKy l = new clsNhatKy();
                    l.STT = row["STT"].InnerText;
                    l.ID = row["ID"].InnerText;
                    l.User = row["User"].InnerText;
                    l.UserName = row["UserName"].InnerText;
                    l.Time = Convert.ToDateTime(row["Time"].InnerText);
                    l.Title = row["Title"].InnerText;
                    l.Body = row["Body"].InnerText;
                    if (!row["ATT"].IsEmpty)
                    {
                        row["ATT"].InnerText = row["ATT"].InnerText.Replace("@;#", "");
                        row["ATT"].InnerText = row["ATT"].InnerText.Replace(";#", "");
                        if (row["ATT"].InnerText.Length > 0)
                        {
                            l.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(row["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    if (!row["NhomXuLy"].IsEmpty && row["NhomXuLy"].InnerText.Length > 0)
                    {
                        l.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>" +
                        "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(row["NhomXuLy"].InnerText) + "</td> </tr>" +
                        "<tr><td><b>Người chủ trì:</b>" + (!row["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(row["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";
                    }
                    logLst.Add(l);
                }
                if (logLst.Count() > 0)
                {
                    rlvNhatKy.DataSource = logLst;
                }
            }
        }
        /// <summary>
        /// Styles each data row for the current user: a flag when the user is NguoiChuTri and
        /// hidden otherwise, bold while the user's name followed by ';' is not in DanhSachNguoiXem,
        /// and a lit or unlit star depending on VanBanDanhDau.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (e.Item as GridDataItem);
                if (item["NguoiChuTri"].Text == User.Identity.Name)
                {
                    System.Web.UI.WebControls.Image img = item["ct"].Controls[0] as System.Web.UI.WebControls.Image;
                    img.ImageUrl = "/images/flag.png";
                }
                else
                {
                    item["ct"].Controls[0].Visible = false;
                }
                if (item["DanhSachNguoiXem"].Text.Length > 0)
                {
                    item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                {
                    item.Font.Bold = true;
                }
                if (item["VanBanDanhDau"].Text.Length > 0 && item["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    ImageButton Farvorite_Btn = item["Farvorite"].Controls[0] as ImageButton;
                    Farvorite_Btn.ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ImageButton Farvorite_Btn = item["Farvorite"].Controls[0] as ImageButton;
                    Farvorite_Btn.ImageUrl = "/images/star4.png";
                }
            }
        }
        /// <summary>
        /// Toggles the current user's bookmark in the ';'-terminated VanBanDanhDau list. A ';' is
        /// put in front first, so the first name is also matched on a full-name boundary, and
        /// Substring(1) removes it again. For example, removing "b" from "a;b;c;" goes ";a;b;c;" to
        /// ";a;c;" to "a;c;".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                var Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDi_garlero vbdHT = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                if (vbdHT.VanBanDanhDau != null && (";" + vbdHT.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    vbdHT.VanBanDanhDau = (";" + vbdHT.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (vbdHT.VanBanDanhDau != null)
                {
                    vbdHT.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    vbdHT.VanBanDanhDau = User.Identity.Name + ";";
                }
                // The change is saved before the rebind, so RadGrid1_ItemDataBound shows the new
                // star state.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        //Hiển thị tree
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy PhanCongNode = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (PhanCongNode.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;

                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;

                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;

                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;

                case ";Ký duyệt;":
                case ";cd;":
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                default:
                    break;
            }
            // These checks come after the switch so that the root icon and the sender icon always
            // replace any icon set by role.
            if (PhanCongNode.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else if (PhanCongNode.Title.Contains("Người gửi"))
            {
                e.Node.ImageUrl = "/images/Tree/nguoigui1.png";
            }
            if (PhanCongNode.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (PhanCongNode.TrangThai != null)
            {
                e.Node.ToolTip = PhanCongNode.TrangThai;
            }
            // NodeID containing the account also matches the leaves added by loadTreeView, such as
            // name+"DaDoc", so the user's branch is opened down to those leaves.
            if (PhanCongNode.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node, then recurses through ParentNode until it reaches level 0, so every
        /// ancestor on the path is opened.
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
        /// "Chuyển xử lý" clones the clicked node, prefixes its text, inserts the clone as the next
        /// sibling, stores its full "/"-joined path as the value and selects it. "Cho ý kiến" and
        /// any other item do nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode sourceNode = e.Node;
            string itemText = e.MenuItem.Value;
            switch (itemText)
            {
                case "Chuyển xử lý":
                    RadTreeNode cloneNode = sourceNode.Clone();
                    cloneNode.Text = string.Format("Phê duyệt {0}", sourceNode.Text);
                    sourceNode.InsertAfter(cloneNode);

                    cloneNode.Value = cloneNode.GetFullPath("/");
                    cloneNode.Selected = true;
                    break;

                case "Cho ý kiến":
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Deletes every selected row that is still in state 8: first its physical files, then its
        /// file records, then the document, with a commit for each row. Any exception returns at
        /// once, so rows committed earlier stay deleted and the page is not redirected.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem itemRow in RadGrid1.MasterTableView.Items)
            {
                if (itemRow.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(itemRow.GetDataKeyValue("Id"));
                        VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 8);
                        //xóa file
                        if (row != null)
                        {
                            var rowFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == row.Id).ToList();
                            foreach (var file in rowFiles)
                            {
                                // The files are removed from disk before the database delete, so
                                // an exception here leaves this row's database records in place.
                                File.Delete(Server.MapPath(file.Path));
                            }
                            db.VanBanDinqtfiles.DeleteAllOnSubmit(rowFiles);
                            db.VanBanDi_nqts.DeleteOnSubmit(row);
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception) { return; }
                }
            }
            db.SubmitChanges();
            // The redirect reloads the page with a fresh grid and a new page id.
            Response.Redirect("/VBDi/VBTraLai.aspx");
        }
        /// <summary>
        /// Forwards every selected row that is in state 8 with CapKyId 3. It appends one log entry
        /// and one opinion entry, both numbered count+1 and given a new GUID, and sets the state to
        /// 3, which takes the row out of this page's list. The first row that does not qualify, or
        /// any exception, returns without a redirect; rows already committed stay forwarded.
        /// </summary>
        protected void lnkChuyenPhatHanh_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem itemRow in RadGrid1.MasterTableView.Items)
            {
                if (itemRow.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(itemRow.GetDataKeyValue("Id"));
                        VanBanDi_garlero row = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey && o.TrangThai == 8);
                        if (row == null || row.CapKyId != 3)
                        {
                            return;
                        }
                        //Tạo log
                        List<clsNhatKy> ls = XuLy.Convert_NhatKy_toList(row.vbdLog);
                        clsNhatKy nk = new clsNhatKy();
                        nk.STT = (ls.Count() + 1).ToString();
                        nk.ID = Guid.NewGuid().ToString();
                        nk.UserName = User.Identity.Name;
                        nk.Time = DateTime.Now;
                        nk.Body = nk.Title = "Chuyển phát hành văn bản đi";
                        ls.Add(nk);
                        row.vbdLog = XuLy.Convert_NhatKy_ToXML(ls);
                        //Tạo ý kiến xử lý
                        List<clsYKienXuLy> ltYkx = XuLy.Convert_YKienXuLy_toList(row.YKienXuLy);
                        clsYKienXuLy ykx = new clsYKienXuLy();
                        ykx.STT = (ltYkx.Count() + 1).ToString();
                        ykx.Id = Guid.NewGuid().ToString();
                        // Throws if the account has no Users record, and the catch then ends the
                        // loop.
                        ykx.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        ykx.UserName = User.Identity.Name;
                        ykx.Time = DateTime.Now;
                        ykx.Body = ykx.Title = "Chuyển phát hành văn bản đi";
                        ltYkx.Add(ykx);
                        row.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ltYkx);
                        row.TrangThai = 3;
                        db.SubmitChanges();
                    }
                    catch (Exception) { return; }
                }
            }
            db.SubmitChanges();
            Response.Redirect("/VBDi/VBTralai.aspx");
        }
    }
}
