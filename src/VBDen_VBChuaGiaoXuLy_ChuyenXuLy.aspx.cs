/*
 * Runs a popup page where a user forwards an incoming document for processing. It draws the
 * document's processing flow as a tree and lets the user hang staff from a department/staff tree
 * under chosen roles. On submit it writes role holders, status lists, flow XML, log, opinions and
 * uploaded files back to the document record. The working flow tree is kept in Session under a key
 * built from a random page id held in ViewState, so loadTreeView, hlThemCB_Click, delNodeLuongXuLy
 * and hlSubmit_Click all read and replace the same list, and that list must exist before adding or
 * submitting. The staff tree is cached in Session the same way for getSelectedCB. The page also
 * previews PDF attachments, opening a signing-session row for each preview, and can sign a chosen
 * PDF through a remote signing web service, after which the file record is pointed at the signed
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using System.Xml;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBChuaGiaoXuLy_ChuyenXuLy : System.Web.UI.Page
{
    /// <summary>
    /// Physical upload folder under the site root; Page_Load appends the current year and month
    /// folders on every request. The static folderPath is already set when this initializer runs,
    /// because static fields are initialized before any instance is created.
    /// </summary>
    public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// Virtual counterpart of des; Page_Load turns it into
    /// "/Uploads/VanBanDennqtfile/&lt;year&gt;/&lt;month&gt;/", and hlSubmit_Click stores saved
    /// file paths as this prefix plus the file name.
    /// </summary>
    public string resultPath = "/Uploads/" + folderPath;
    /// <summary>
    /// Virtual path of the file being signed, set in btnKySo_Click from the chosen file record.
    /// </summary>
    public string url = "";
    /// <summary>
    /// This field and the four after it are filled by bindPreviewPDF: the upload handler address
    /// carrying the new signing session id, the signer account, the full preview URL, the document
    /// number and the issue date.
    /// </summary>
    public string FileUploadHandler = "";
    public string AuthWS = "";
    public string SignerInfo = "";
    public string FileName = "";
    public string DocNumber = "";
    public string IssuedDate = "";
    /// <summary>
    /// Virtual path of the file chosen in the signing combo; set on first load, when that combo
    /// changes, and after a successful signing. It is cleared when the "Không ký" item (value "0")
    /// is chosen.
    /// </summary>
    public string urlx = "";
    /// <summary>
    /// Signature image path from the user's tblSignFilePDFModel row; btnKySo_Click clears it after
    /// signing.
    /// </summary>
    public string sigImageurl = "";
    /// <summary>
    /// Context shared by Page_Load, bindCanBoTree, the file combos, bindPreviewPDF and
    /// btnKySo_Click. loadDetail and hlSubmit_Click open their own contexts, so each SubmitChanges
    /// saves only what its own context tracks.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// Divisor applied to the coordinates and page size typed by the client; at 1 the values are
    /// only rounded.
    /// </summary>
    double scale = 1;
    public static string folderPath = "VanBanDennqtfile";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // Builds des as des\<year>\<month>, creating each level that is missing, so uploads from
        // hlSubmit_Click always have a target folder.
        des += DateTime.Now.Year;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        des += @"\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        // The month is not zero-padded, so the third month gives ".../<year>/3/".
        resultPath = resultPath + @"/" + DateTime.Now.Year + @"/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            // Generated once per page instance and carried in ViewState across postbacks. Session
            // keys include it, so two copies of this page in one session keep separate flow and
            // staff lists.
            ViewState["_PageID"] = new Random().Next().ToString();
            // loadDetail must run first: it seeds the flow tree and fills the preview combo.
            // bindrcbFilesLst then fills the signing combo, and the line after that reads its
            // SelectedValue.
            loadDetail();
            bindrcbFilesLst();
            // When no file row matches the selected value, urlx stays empty.
            VanBanDennqtfile fileObjSigned = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            if (fileObjSigned != null)
            {
                urlx = fileObjSigned.Path;
            }

            // Maps the user's group names to role keys. "Phó trưởng phòng" and "LDP" share the
            // "truongphong" key, and unknown group names add nothing.
            clsSession ss = new clsSession();
            List<Group> lstGroup = ss.getGroupsByUserName(Page.User.Identity.Name);

            List<string> lstRole = new List<string>();
            foreach (Group group in lstGroup)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        lstRole.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lstRole.Add("donvi");
                        break;
                    case "Văn thư":
                        lstRole.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lstRole.Add("tonghop");
                        break;
                    case "CVP":
                        lstRole.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lstRole.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        lstRole.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            // Re-enables the Chỉ đạo and Chủ trì radios on first load; hlThemCB_Click disables
            // each one once its single holder has been placed.
            rbCD.Enabled = true;
            rdCT.Enabled = true;

            // The deadline picker is enabled only when the user's position string contains the
            // exact token "#Giám đốc;".
            DanhBa d2 =  db.DanhBas.FirstOrDefault(o => o.MaDanhBa == Page.User.Identity.Name);
            if (d2 != null && d2.ChucVu != null  && d2.ChucVu.Contains("#Giám đốc;"))
            {
                rdpHanXuLy.Enabled = true;
            }
        }

        // Runs on postbacks as well, so a user with no signing configuration sees the warning on
        // every request.
        tblSignFilePDFModel signInfo = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
        if (signInfo == null)
        {
            lblStatus.Text = "Chưa cấu hình thông tin ký số trực tiếp.";
            lblStatus.Visible = true;
        }
        else
        {
            sigImageurl = signInfo.ImagePathKyDuyet;
        }
    }

    /// <summary>
    /// Fills the page for the document given by the query-string Id: flow tree, number, summary,
    /// type, deadline, the approver's note, the preview combo and preview, and the signing and sync
    /// panels.
    /// </summary>
    private void loadDetail()
    {
        DataClassesDataContext _db = new DataClassesDataContext();
        DanhBa myInfo = _db.DanhBas.FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name);
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = _db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        // Parses the document's stored flow; below it is searched for the current user by full
        // name.
        List<clsLuongXuLy> lstLXL = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);

        // Called with null only to seed the session list with the root node before either branch
        // below binds the tree.
        loadTreeView(null);
        // If the user's full name appears in a stored flow title, the tree starts from that single
        // entry, retitled as sender, hung under root and given role ";Giao việc;". Otherwise the
        // whole stored flow is drawn from its XML, and that list replaces the session list.
        clsLuongXuLy l = lstLXL.FirstOrDefault(o => o.Title.Contains(myInfo.HoVaTen));
        if (l != null)
        {
            l.Title = myInfo.HoVaTen + "(Người gửi)";
            l.ParentNode = ";root;";
            l.Roles = l.RoleID = ";Giao việc;";
            loadTreeView(l);
        }
        else
        {
            loadTreeViewFromXML(detail.LuongXuLy);
        }
        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        DM_LoaiVanBan loaiVB = _db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (loaiVB != null)
        {
            lblPhanLoai.Text = loaiVB.TenLoaiVanBan;
        }

        rdpHanXuLy.SelectedDate = detail.HanXuLy;

        // Only the approver gets the previously saved note pre-filled.
        if (detail.NguoiPheDuyet != null && detail.NguoiPheDuyet.Equals(User.Identity.Name))
        {
            txtYKienXuLy.Text = detail.GhiChu;
        }
        // Binds the preview combo first, because bindPreviewPDF reads its items and selection.
        bindrcbFilesLst(Id);
        bindPreviewPDF(rcbFilesLst.SelectedValue);
        // The signing, sync and tab sections start hidden and are shown only in the branch below.
        divKySo.Visible = false;
        divLienThong.Visible = false;
        _signature.Visible = false;
        RadTabStrip1.Visible = false;


        // Status 7 with the current user as approver opens the signing UI. A null SignStatus shows
        // the not-yet-signed message and SignStatus 2 shows the signed message; other values leave
        // the label as it is.
        if (detail.TrangThai ==7 && detail.NguoiPheDuyet == User.Identity.Name)
        {
            _signature.Visible = true;
            divKySo.Visible = true;
            divLienThong.Visible = true;
            RadTabStrip1.Visible = true;

            if (detail.SignStatus == null)
            {
                lblStatus.Text = "Văn bản chưa ký số công văn bản đến";
                lblStatus.Visible = true;
            }
            else
            {
                if (Convert.ToInt32(detail.SignStatus) == 2)
                {
                    lblStatus.Text = "Văn bản đã ký số phê duyệt";
                    lblStatus.Visible = true;
                }
            }
        }
        else cbIsSyncLTB.Checked = false;
        // rbIsDang must be set before bindCanBoTree runs, because that method reads it to filter
        // departments.
        if (detail.IsDang != null)
        {
            if (detail.IsDang == true)
                rbIsDang.SelectedValue = "1";

        }
        bindCanBoTree();
    }

    /// <summary>
    /// Builds the department/staff tree for the checkbox picker. Departments come first and their
    /// users are appended after them. The list is bound to rtvUserByPhongBan and cached in Session
    /// for getSelectedCB.
    /// </summary>
    private void bindCanBoTree()
    {
        // A deferred query; it is enumerated again for each department in the loop below.
        var lstUser = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);

        bool isDang = rbIsDang.SelectedValue == "1";
        // && binds tighter than ||. With "1" selected, this returns active departments flagged
        // IsDang; otherwise it returns active departments whose flag is null or false.
        List<DM_PhongBan> lstPhongBan = db.DM_PhongBans
           .Where(o => o.TrangThai == true && o.IsDang == true && isDang == true || o.TrangThai == true && isDang == false && (o.IsDang == null || o.IsDang != true)).OrderBy(o => o.ThuTu).ToList();

        // A parent link is kept only when the parent department is also shown; otherwise the
        // department becomes a top-level node.
        HashSet<int> pbIds = new HashSet<int>(lstPhongBan.Select(o => o.Id).ToList());
        List<clsCanBoXuLyTreeNode> lstClsPhongBan = new List<clsCanBoXuLyTreeNode>();

        List<clsCanBoXuLyTreeNode> lstY = new List<clsCanBoXuLyTreeNode>();
        foreach (DM_PhongBan tt in lstPhongBan)
        {
            clsCanBoXuLyTreeNode s = new clsCanBoXuLyTreeNode();
            s.NodeID = tt.Id.ToString();
            s.NodeTitle = tt.TenPhongBan;
            s.LienHe = tt.TenNguoiLienHe;
            s.IsPhongBan = true;
            if (tt.ParentID != null && pbIds.Contains(tt.ParentID.Value))
            {
                s.ParentNode = tt.ParentID.Value.ToString() ;
            }
            lstClsPhongBan.Add(s);
        }
        var chucVus = db.DM_ChucVus;
        foreach (clsCanBoXuLyTreeNode canbo_PB in lstClsPhongBan)
        {
            foreach (DanhBa nu in lstUser)
            {
                // Membership is a "#name;" token in the user's PhongBan string; for example
                // "3#Phòng A;" puts the user under "Phòng A". A user listed in several departments
                // gets one node under each, all with the same NodeID.
                if (nu.PhongBan != null && nu.PhongBan.Contains("#" + canbo_PB.NodeTitle + ";"))
                {
                    clsCanBoXuLyTreeNode canBoNode = new clsCanBoXuLyTreeNode();
                    canBoNode.NodeID = nu.MaDanhBa;
                    canBoNode.NodeTitle = nu.HoVaTen;
                    if (nu.ChucVu != null)
                    {
                        // Takes the first ';' segment of the position string, splits it on '#' and
                        // parses its first part as a DM_ChucVu id. For example "5#Trưởng phòng;"
                        // looks up id 5 and appends " - " plus its MaChucVu. An empty first
                        // segment adds no suffix.
                        var arrtmp = nu.ChucVu.Split(';');
                        if (arrtmp[0].Count() > 0)
                        {
                            var arrCV = arrtmp[0].Split('#');
                            canBoNode.NodeTitle = canBoNode.NodeTitle + " - " + chucVus.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(arrCV[0]))).MaChucVu;
                        }
                    }

                    canBoNode.ParentNode = canbo_PB.NodeID.ToString();
                    lstY.Add(canBoNode);
                }
            }
        }
        // User nodes go after every department node, so the list reads departments first and then
        // users.
        foreach (clsCanBoXuLyTreeNode ss1 in lstY)
        {
            lstClsPhongBan.Add(ss1);
        }
      
            rtvUserByPhongBan.DataSource = lstClsPhongBan;
        rtvUserByPhongBan.DataTextField = "NodeTitle";
        rtvUserByPhongBan.DataFieldID = "NodeID";
        rtvUserByPhongBan.DataFieldParentID = "ParentNode";
        rtvUserByPhongBan.DataValueField = "NodeID";
        rtvUserByPhongBan.DataBind();

        // getSelectedCB reads this cached list to resolve checked node values and contact persons.
        Session["UserByPhongBan" + Convert.ToString(this.ViewState["_PageID"])] = lstClsPhongBan;
    }

    /// <summary>
    /// Fills the preview combo with this document's files whose name ends in ".pdf"; unlike the
    /// signing combo, it gets no "0" placeholder.
    /// </summary>
    private void bindrcbFilesLst(long Id)
    {
        var files = db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
        rcbFilesLst.DataSource = files;
        rcbFilesLst.DataValueField = "Id";
        rcbFilesLst.DataTextField = "Name";
        rcbFilesLst.DataBind();
    }

    /// <summary>
    /// The session key for the working flow list; it differs between page instances through the
    /// ViewState page id.
    /// </summary>
    private string LuongXuLySessionKey()
    {
        return "LuongXuLy" + Convert.ToString(this.ViewState["_PageID"]);
    }
    /// <summary>
    /// Null becomes "", and surrounding spaces are removed, so ids compare the same however they
    /// were padded.
    /// </summary>
    private string NormalizeNodeId(string nodeId)
    {
        return (nodeId ?? string.Empty).Trim();
    }
    /// <summary>
    /// Compares trimmed ids without regard to case, so " ;abc; " equals ";ABC;". An empty id never
    /// matches anything, not even another empty id.
    /// </summary>
    private bool SameNodeId(string nodeId1, string nodeId2)
    {
        string id1 = NormalizeNodeId(nodeId1);
        string id2 = NormalizeNodeId(nodeId2);
        if (id1.Length == 0 || id2.Length == 0)
        {
            return false;
        }
        return string.Equals(id1, id2, StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// True only for real people in the flow: false for root and for the detail children that
    /// loadTreeViewFromXML creates with the DaDoc, DaChoYKien, TrangThai or CongViec suffixes.
    /// </summary>
    private bool IsUserNode(clsLuongXuLy item)
    {
        if (item == null || String.IsNullOrWhiteSpace(item.NodeID)) return false;
        string nodeId = item.NodeID.Trim();
        return !String.Equals(nodeId, ";root;", StringComparison.OrdinalIgnoreCase)
            && !nodeId.EndsWith("DaDoc", StringComparison.OrdinalIgnoreCase)
            && !nodeId.EndsWith("DaChoYKien", StringComparison.OrdinalIgnoreCase)
            && !nodeId.EndsWith("TrangThai", StringComparison.OrdinalIgnoreCase)
            && !nodeId.EndsWith("CongViec", StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Keeps the first item for each normalized NodeID, ignoring case. Null items are dropped and
    /// items with an empty id are all kept. A null source gives an empty list.
    /// </summary>
    private List<clsLuongXuLy> RemoveDuplicateLuongXuLy(List<clsLuongXuLy> source)
    {
        List<clsLuongXuLy> result = new List<clsLuongXuLy>();
        if (source == null) return result;

        HashSet<string> addedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (clsLuongXuLy item in source)
        {
            if (item == null) continue;
            string nodeId = NormalizeNodeId(item.NodeID);
            if (nodeId.Length == 0)
            {
                result.Add(item);
                continue;
            }
            if (addedIds.Add(nodeId))
            {
                result.Add(item);
            }
        }
        return result;
    }
    /// <summary>
    /// Linear scan using SameNodeId; a null source or blank id gives false.
    /// </summary>
    private bool ContainsNodeId(IEnumerable<clsLuongXuLy> source, string nodeId)
    {
        if (source == null || String.IsNullOrWhiteSpace(nodeId)) return false;
        foreach (clsLuongXuLy item in source)
        {
            if (item == null) continue;
            if (SameNodeId(item.NodeID, nodeId)) return true;
        }
        return false;
    }
    /// <summary>
    /// True when any item has the trimmed RoleID, ignoring case, or has a title containing the role
    /// text. So a node titled "Lan (Chủ trì)" counts as ";ct;" even with no RoleID.
    /// </summary>
    private bool HasRole(List<clsLuongXuLy> source, string roleId, string roleText)
    {
        if (source == null) return false;
        return source.Any(o =>
            o != null &&
            ((o.RoleID != null && String.Equals(o.RoleID.Trim(), roleId, StringComparison.OrdinalIgnoreCase)) ||
             (!String.IsNullOrEmpty(o.Title) && o.Title.IndexOf(roleText, StringComparison.OrdinalIgnoreCase) >= 0)));
    }
    /// <summary>
    /// Merges a ';'-separated list with new ids, trimming and dropping blanks and case-insensitive
    /// repeats while keeping first order. For example ";a;b;" with ["B","c"] gives ";a;b;c;", and
    /// empty inputs give ";".
    /// </summary>
    private string AppendUniqueIds(string current, IEnumerable<string> ids)
    {
        List<string> values = new List<string>();
        if (!String.IsNullOrWhiteSpace(current))
        {
            values.AddRange(current
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0));
        }
        if (ids != null)
        {
            values.AddRange(ids
                .Where(x => !String.IsNullOrWhiteSpace(x))
                .Select(x => x.Trim()));
        }
        List<string> distinctValues = new List<string>();
        HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string value in values)
        {
            if (seen.Add(value)) distinctValues.Add(value);
        }
        return ";" + String.Join(";", distinctValues) + ";";
    }
    /// <summary>
    /// Drops every case-insensitive match of userName and any repeats. For example ";a;b;A;"
    /// without "b" gives ";a;". A blank input gives ";".
    /// </summary>
    private string RemoveId(string current, string userName)
    {
        if (String.IsNullOrWhiteSpace(current)) return ";";
        List<string> values = current
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => x.Trim())
            .Where(x => x.Length > 0 && !String.Equals(x, userName, StringComparison.OrdinalIgnoreCase))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
        return ";" + String.Join(";", values) + ";";
    }

    /// <summary>
    /// Merges row into the session flow list and rebinds the flow tree. The root is always present
    /// at index 0, a row whose id already exists is not added again (the existing node keeps its
    /// data), and null just rebinds.
    /// </summary>
    private void loadTreeView(clsLuongXuLy row)
    {
        string luongXuLySessionKey = LuongXuLySessionKey();

        List<clsLuongXuLy> lxlTreeLst = Session[luongXuLySessionKey] as List<clsLuongXuLy>;
        if (lxlTreeLst == null)
        {
            lxlTreeLst = new List<clsLuongXuLy>();
        }
        if (!lxlTreeLst.Any(o => o != null && SameNodeId(o.NodeID, ";root;")))
        {
            lxlTreeLst.Insert(0, new clsLuongXuLy() { NodeID = ";root;", Title = "Luồng xử lý" });
        }
        if (row != null && !String.IsNullOrWhiteSpace(row.NodeID))
        {
            row.NodeID = NormalizeNodeId(row.NodeID);
            if (!ContainsNodeId(lxlTreeLst, row.NodeID))
            {
                lxlTreeLst.Add(row);
            }
        }
        lxlTreeLst = RemoveDuplicateLuongXuLy(lxlTreeLst);
        Session[luongXuLySessionKey] = lxlTreeLst;

        rtvLuongXuLy.DataSource = null;
        rtvLuongXuLy.DataSource = lxlTreeLst;
        rtvLuongXuLy.DataTextField = "Title";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        // Preselects the director (";cd;") node, or failing that the sender node, so adding staff
        // has a default position.
        clsLuongXuLy selectedItem = lxlTreeLst.FirstOrDefault(o => o != null && o.RoleID != null && String.Equals(o.RoleID.Trim(), ";cd;", StringComparison.OrdinalIgnoreCase));
        if (selectedItem == null)
        {
            selectedItem = lxlTreeLst.FirstOrDefault(o => o != null && o.Title != null && o.Title.IndexOf("Người gửi", StringComparison.OrdinalIgnoreCase) >= 0);
        }
        if (selectedItem != null)
        {
            // Looks the node up by its text, so the first node carrying that title is selected.
            RadTreeNode node = rtvLuongXuLy.FindNodeByText(selectedItem.Title);
            if (node != null)
            {
                node.Selected = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the flow from stored XML rows under /DocumentElement/TableLuongXuLyVBDen and
    /// replaces the session list with the result. Rows missing NodeID or Title are skipped.
    /// </summary>
    private void loadTreeViewFromXML(string xmlString)
    {

        List<clsLuongXuLy> lstLXL = new List<clsLuongXuLy>();
        if (!String.IsNullOrWhiteSpace(xmlString))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);

            XmlNodeList users = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
            if (users != null)
            {
                foreach (XmlNode node in users)
                {
                    if (node == null) continue;
                    clsLuongXuLy item = new clsLuongXuLy();
                    XmlNode nodeId = node["NodeID"];
                    XmlNode nodeTitle = node["Title"];
                    if (nodeId != null && nodeTitle != null)
                    {


                        item.NodeID = nodeId.InnerText;
                        item.Title = nodeTitle.InnerText;
                        XmlNode nodeParent = node["ParentNode"];
                        if (nodeParent != null && !String.IsNullOrEmpty(nodeParent.InnerText))
                        {
                            item.ParentNode = nodeParent.InnerText;
                        }
                        XmlNode nodeRoleId = node["RoleID"];
                        if (nodeRoleId != null && !String.IsNullOrEmpty(nodeRoleId.InnerText))
                        {
                            item.RoleID = nodeRoleId.InnerText;
                        }
                        XmlNode nodeRoles = node["Roles"];
                        if (nodeRoles != null && !String.IsNullOrEmpty(nodeRoles.InnerText))
                        {
                            item.Roles = nodeRoles.InnerText;
                        }
                        // Each non-empty detail field becomes its own child node. For example a
                        // row ";u1;" with DaDoc "x" adds node ";u1;DaDoc" titled "x" under ";u1;".
                        // IsUserNode later filters these children out.
                        XmlNode nodeDaDoc = node["DaDoc"];
                        if (nodeDaDoc != null && !String.IsNullOrEmpty(nodeDaDoc.InnerText))
                        {
                            item.DaDoc = nodeDaDoc.InnerText;
                            lstLXL.Add(newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID));
                        }
                        XmlNode nodeDaChoYKien = node["DaChoYKien"];
                        if (nodeDaChoYKien != null && !String.IsNullOrEmpty(nodeDaChoYKien.InnerText))
                        {
                            item.DaChoYKien = nodeDaChoYKien.InnerText;
                            lstLXL.Add(newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID));
                        }
                        XmlNode nodeTrangThai = node["TrangThai"];
                        if (nodeTrangThai != null && !String.IsNullOrEmpty(nodeTrangThai.InnerText))
                        {
                            item.TrangThai = nodeTrangThai.InnerText;
                            lstLXL.Add(newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID));

                        }
                        XmlNode nodeCongViec = node["CongViec"];
                        if (nodeCongViec != null && !String.IsNullOrEmpty(nodeCongViec.InnerText))
                        {
                            item.CongViec = nodeCongViec.InnerText;
                            lstLXL.Add(newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID));

                        }

                        lstLXL.Add(item);
                    }
                }
            }
        }
        // Blank XML, or XML with no usable rows, leaves only the root. The root is not added when
        // other rows exist.
        if (lstLXL.Count == 0)
        {
            lstLXL.Add(new clsLuongXuLy() { NodeID = ";root;", Title = "Luồng xử lý" });

        }
        lstLXL = RemoveDuplicateLuongXuLy(lstLXL);
        rtvLuongXuLy.DataSource = null;
        rtvLuongXuLy.DataSource = lstLXL;
        rtvLuongXuLy.DataTextField = "Title";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session[LuongXuLySessionKey()] = lstLXL;

    }
    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        return new clsLuongXuLy() { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
    }
    /// <summary>
    /// Saves the forwarding. It updates role holders and status lists, merges the session flow into
    /// the stored flow, records uploads, log and opinion, and commits everything with one
    /// SubmitChanges on its own context. Any exception is shown in the status label.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            DataClassesDataContext _db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero vb = _db.VanBanDen_nqts
            .FirstOrDefault(o => o.Id == Id);

            if (vb == null)
            {
                lblStatus.Text = "Không tìm thấy văn bản.";
                lblStatus.Visible = true;
                return;
            }
            // Pushes the assigned status (code "04") to the remote service only when sync is
            // checked and the document has a DocId.
            if (cbIsSyncLTB.Checked && vb.DocId != null)
            {
                DanhBa dbNguoiPheDuyet = _db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

                if (dbNguoiPheDuyet != null)
                {
                    string trang_thai = "Lãnh đạo đã phân công nhiệm vụ";
                    string phong_ban_xl = dbNguoiPheDuyet.PhongBan;
                    string ten_lanh_dao_xl = dbNguoiPheDuyet.HoVaTen;
                    string phone_lanh_dao = dbNguoiPheDuyet.SoDiDong;
                    string email_lanh_dao = dbNguoiPheDuyet.Email;
                    string ma_trang_thai = "04";
                    string noi_dung_phe_duyet = "Phân công xử lý";
                    string nguoi_phe_duyet = dbNguoiPheDuyet.HoVaTen;
                    wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vb.DocId, trang_thai, phong_ban_xl, ten_lanh_dao_xl, phone_lanh_dao, email_lanh_dao, ma_trang_thai, noi_dung_phe_duyet, nguoi_phe_duyet);
                }
            }
            if (vb.TrangThai != null)
            {
                // When the current user is the document's Chủ trì, status 7 moves to 2.
                if ( Convert.ToInt32(vb.TrangThai) == 7 && vb.NguoiChuTri != null&&vb.NguoiChuTri == User.Identity.Name)
                {
                    vb.TrangThai = 2;
                }
            }
            
            // The approver's note comes from txtYKienXuLy, but approval content longer than two
            // characters replaces it.
            if (vb.NguoiPheDuyet != null && vb.NguoiPheDuyet.Equals(User.Identity.Name))
            {
                vb.GhiChu = txtYKienXuLy.Text;
                if (!String.IsNullOrWhiteSpace(txtNoiDungPheDuyet.Text) && txtNoiDungPheDuyet.Text.Length > 2)
                {
                    vb.GhiChu = txtNoiDungPheDuyet.Text;
                }
            }
            // Removes the current user from all four status lists; the status chosen below adds
            // them back to exactly one or two of them.
            vb.DanhSachNguoiChuaXuLy = RemoveId(vb.DanhSachNguoiChuaXuLy, User.Identity.Name);
            vb.DanhSachNguoiDangXuLy = RemoveId(vb.DanhSachNguoiDangXuLy, User.Identity.Name);
            vb.DanhSachNguoiDaXuLy = RemoveId(vb.DanhSachNguoiDaXuLy, User.Identity.Name);
            vb.DanhSachNguoiKhongXuLy = RemoveId(vb.DanhSachNguoiKhongXuLy, User.Identity.Name);
            List<clsLuongXuLy> lstLXL = XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy);
            if (lstLXL == null)
            {
                lstLXL = new List<clsLuongXuLy>();
            }
            lstLXL = RemoveDuplicateLuongXuLy(lstLXL);

            string luongXuLySessionKey = LuongXuLySessionKey();
            // Redirecting with false and then calling CompleteRequest ends the request without the
            // thread abort that Response.Redirect(url) raises.
            if (Session[luongXuLySessionKey] == null)
            {
                Response.Redirect("/PopupSorry.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            List<clsLuongXuLy> lxlTreeLst = Session[luongXuLySessionKey] as List<clsLuongXuLy>;
            if (lxlTreeLst == null)
            {
                Response.Redirect("/PopupSorry.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            lxlTreeLst = RemoveDuplicateLuongXuLy(lxlTreeLst);
            Session[luongXuLySessionKey] = lxlTreeLst;
            List<string> danhsachID_UserHienTai = new List<string>();
            // Walks the session tree. It assigns role holders, then collects every other real user
            // as a recipient and copies nodes that are new into the stored flow.
            foreach (clsLuongXuLy item in lxlTreeLst)
            {
                if (item == null || String.IsNullOrWhiteSpace(item.NodeID))
                {
                    continue;
                }
                if (item.RoleID != null)
                {
                    // Only the approver can set Chủ trì. The node id ";u1;" becomes "u1", and the
                    // processing department is taken from the first PhongBan segment after '#';
                    // for example "3#Phòng X;" gives "Phòng X".
                    if (item.RoleID == ";ct;" && vb.NguoiPheDuyet == User.Identity.Name)
                    {
                        vb.NguoiChuTri = item.NodeID.Replace(";", "");
                        DanhBa db = _db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiChuTri));
                        if (db != null && db.PhongBan != null && db.PhongBan.Contains("#"))
                        {
                            var pb_cv = db.PhongBan.Split(';');
                            var arrCV = pb_cv[0].Split('#');
                            if (arrCV.Length>1)
                            vb.PhongXuLy = arrCV[1];
                        }
                    }
                    // Xử lý chính is set only when its parent is the current Chủ trì. That value
                    // comes from the record or from a ";ct;" node met earlier in this loop, so
                    // item order matters.
                    if (item.RoleID == ";xlc;")
                    {
                        if ((item.ParentNode??"").Replace(";", "") == vb.NguoiChuTri)
                        {
                            vb.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                        }
                    }
                    if (item.RoleID.Contains(";cd;") && vb.NguoiPheDuyet == User.Identity.Name)
                    {
                        vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                    }
                }
                // Titles marked "Xử lý chính" are appended to the existing holders and trimmed of
                // ';'. For example "u1" plus "u2" gives "u1;u2".
                if (item.Title != null && item.Title.IndexOf("Xử lý chính", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string managerId = item.NodeID.Replace(";", "");
                    if (!String.IsNullOrWhiteSpace(managerId))
                    {
                        vb.NguoiXuLyChinh = AppendUniqueIds(vb.NguoiXuLyChinh, new[] { managerId }).Trim(';');
                    }
                }
                // The current user, the root title and detail nodes are not recipients; everything
                // else counts as one.
                if (SameNodeId(item.NodeID, ";" + User.Identity.Name + ";") || SameNodeId(item.NodeID, User.Identity.Name))
                {
                    continue;
                }
                if (item.Title != null && item.Title.IndexOf("Luồng xử lý", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    continue;
                }
                if (!IsUserNode(item))
                {
                    continue;
                }
                string userId = item.NodeID.Replace(";", "");
                if (!String.IsNullOrWhiteSpace(userId))
                {
                    danhsachID_UserHienTai.Add(userId);
                }
                if (!ContainsNodeId(lstLXL, item.NodeID))
                {
                    lstLXL.Add(item);
                }
            }
            danhsachID_UserHienTai = danhsachID_UserHienTai.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            // Recipient ids as ";u1;u2;", or ";" when there are none; this string feeds the
            // notification and the log.
            string danhSachID_UserHienTai = danhsachID_UserHienTai.Count > 0
                ? ";" + String.Join(";", danhsachID_UserHienTai) + ";"
                : ";";
            vb.NhomXuLyTiep = AppendUniqueIds(vb.NhomXuLyTiep, danhsachID_UserHienTai);
            // Searched in the stored flow, because the loop never copies the user's own session
            // node into it. When it is absent, only the lists change.
            clsLuongXuLy currentUserNode = lstLXL.FirstOrDefault(o => o != null && (SameNodeId(o.NodeID, ";" + User.Identity.Name + ";") || SameNodeId(o.NodeID, User.Identity.Name)));
            string trangThaiXuLy = rcbTrangThaiXuLy.SelectedItem != null ? rcbTrangThaiXuLy.SelectedItem.Text : "";
            // The branch is chosen by the status item's text. "Đang xử lý" marks in progress, "Đã
            // xử lý" marks done and commented, and any other choice marks not processing.
            if (trangThaiXuLy == "Đang xử lý")
            {
                if (currentUserNode != null)
                {
                    currentUserNode.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                vb.DanhSachNguoiDangXuLy = AppendUniqueIds(vb.DanhSachNguoiDangXuLy, new[] { User.Identity.Name });
            }
            else if (trangThaiXuLy == "Đã xử lý")
            {

                vb.DanhSachNguoiDaXuLy = AppendUniqueIds(vb.DanhSachNguoiDaXuLy, new[] { User.Identity.Name });
                vb.DanhSachNguoiChoYKien = AppendUniqueIds(vb.DanhSachNguoiChoYKien, new[] { User.Identity.Name });

                if (currentUserNode != null)
                {
                    currentUserNode.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    currentUserNode.ThoiGianChoYKien= DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                vb.DanhSachNguoiDangXuLy = RemoveId(vb.DanhSachNguoiDangXuLy, User.Identity.Name);

            }
            else
            {
                vb.DanhSachNguoiKhongXuLy = AppendUniqueIds(vb.DanhSachNguoiKhongXuLy, new[] { User.Identity.Name });
            }
            // A typed opinion is also stamped onto the user's own flow node.
            if (!String.IsNullOrWhiteSpace(txtYKienXuLy.Text) && currentUserNode != null)
            {
                currentUserNode.DaChoYKien = txtYKienXuLy.Text;
                currentUserNode.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            // New recipients go on the not-yet-processed list.
            vb.DanhSachNguoiChuaXuLy = AppendUniqueIds(vb.DanhSachNguoiChuaXuLy, danhsachID_UserHienTai);
            vb.DanhSachNguoiChuaXuLy = RemoveId(vb.DanhSachNguoiChuaXuLy, User.Identity.Name);
            bool isExist = false;
            if (vb.DanhSachNguoiXem != null)
            {
                // Membership is checked both at the start and as ";name;", and a missing name is
                // appended as "name;". A null list becomes "name;", because string concatenation
                // treats null as empty.
                isExist = vb.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || vb.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
            }
            if (!isExist)
            {
                vb.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
            }

            
            // Serialized after dedup, so each NodeID appears once in the saved XML.
            lstLXL = RemoveDuplicateLuongXuLy(lstLXL);
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLXL);
            // Notifies only when there are recipients and at least one channel (SMS, message or
            // email) is checked.
            if (danhsachID_UserHienTai.Count > 0)
            {
                if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
                {
                    var sms = "Văn bản " + vb.SoGhiSo + " vừa được chuyển/Cập nhật xử lý";
                
                    clsSMS_TNNB_Email SMSNE = new clsSMS_TNNB_Email();
                    SMSNE.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked,rcbEmail.Checked, sms, danhSachID_UserHienTai, User.Identity.Name);

                }
            }
            
            List<clsNhatKy> lstLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            if (lstLog == null)
            {
                lstLog = new List<clsNhatKy>();
            }

            //Luu file
            long nextFileId = 0;
            // File ids are assigned here as the current maximum plus one and then increased for
            // each upload. An empty table starts at 1.
            if (_db.VanBanDennqtfiles.Any())
            {
                nextFileId = _db.VanBanDennqtfiles.Max(o => o.Id);
            }
            clsNhatKy nhatKy = new clsNhatKy();
            foreach (Telerik.Web.UI.UploadedFile f in rauFiles.UploadedFiles)
            {
                int count = 0;
                string dir = Server.MapPath("~" + resultPath);
                string fname1 = Path.Combine(dir, f.GetNameWithoutExtension() + f.GetExtension());
                var from = f.GetNameWithoutExtension() + f.GetExtension();
                // Avoids overwriting: if "a.pdf" exists it tries "a_1.pdf", then "a_2.pdf", and so
                // on; the stored name uses the chosen suffix.
                while (File.Exists(fname1))
                {
                    count++;
                    fname1 = Path.Combine(dir, f.GetNameWithoutExtension() + "_" + count + f.GetExtension());
                    from = f.GetNameWithoutExtension() + "_" + count + f.GetExtension();
                }
                f.SaveAs(fname1);
                VanBanDennqtfile file = new VanBanDennqtfile();
                file.Id = ++nextFileId;
                file.Name = from;
                file.VanBanFileId = vb.Id;
                file.Path = resultPath + from;
                _db.VanBanDennqtfiles.InsertOnSubmit(file);

                // Builds a comma-terminated attachment list such as "a.pdf,b_1.pdf,". It stays
                // null when nothing was uploaded.
                nhatKy.ATT += from + ",";
            }


            // Log numbers are one-based (count + 1), while the opinion entry below uses the count
            // before adding.
            nhatKy.STT = (lstLog.Count + 1).ToString();
            User u = _db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            nhatKy.ID = Guid.NewGuid().ToString();
            nhatKy.User = u != null ? u.Name : User.Identity.Name;
            nhatKy.UserName = User.Identity.Name;
            nhatKy.Time = DateTime.Now;
            nhatKy.Title = "Chuyển xử lý";
            nhatKy.Body = txtYKienXuLy.Text;
            nhatKy.NhomXuLy = danhSachID_UserHienTai;
            lstLog.Add(nhatKy);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstLog);


            List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            if (lstYKien == null)
            {
                lstYKien = new List<clsYKienXuLy>();
            }
            clsYKienXuLy yKien = new clsYKienXuLy();
            yKien.STT = lstYKien.Count.ToString();
            yKien.Id = Guid.NewGuid().ToString();
            yKien.User = nhatKy.User;
            yKien.UserName = User.Identity.Name;
            yKien.Time = DateTime.Now;
            yKien.Title = "Chuyển xử lý";
            yKien.Body = txtYKienXuLy.Text;
            yKien.ATT = nhatKy.ATT;
            lstYKien.Add(yKien);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
            // The deadline is always overwritten with the picker's value, including null.
            vb.HanXuLy = rdpHanXuLy.SelectedDate;
            _db.SubmitChanges();
            // Runs the client CloseAndRebind function after a successful save.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();",
           true);
        }
        catch (Exception exx)
        {
            lblStatus.Text = exx.Message;
            lblStatus.Visible = true;
        }

    }
    /// <summary>
    /// Turns the checked staff-tree nodes into flow items with ids wrapped as ";id;". The current
    /// user and repeats are excluded, and an empty list comes back when the staff cache is missing.
    /// </summary>
    private List<clsLuongXuLy> getSelectedCB()
    {
        List<clsLuongXuLy> lstLXL = new List<clsLuongXuLy>();
        var lstCBPB = Session["UserByPhongBan" + Convert.ToString(this.ViewState["_PageID"])] as List<clsCanBoXuLyTreeNode>;
        if (lstCBPB == null)
        {
            return lstLXL;
        }

        foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
        {
            if (node == null) continue;

            // This group node expands to every cached node whose parent is "DVTT".
            if (String.Equals(node.Text, "Các đơn vị trực thuộc cục HHVN", StringComparison.OrdinalIgnoreCase))
            {
                foreach (clsCanBoXuLyTreeNode pb in lstCBPB.Where(o => o.ParentNode == "DVTT").ToList())
                {
                    if (pb != null && !String.Equals(pb.NodeID, User.Identity.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        string nodeId = ";" + pb.NodeID.Trim(new char[] { ';' }) + ";";
                        if (!ContainsNodeId(lstLXL, nodeId))
                        {
                            lstLXL.Add(new clsLuongXuLy() { NodeID = nodeId, Title = pb.NodeTitle });
                        }
                    }
                }
                continue;
            }

            clsCanBoXuLyTreeNode canbo = lstCBPB.FirstOrDefault(o => String.Equals(o.NodeID, node.Value, StringComparison.OrdinalIgnoreCase));
            if (canbo == null) continue;

            // A department node counts only if it has a contact person, and then the contact's own
            // node is used instead. If no node has the contact's id, the department node itself is
            // added.
            if (canbo.IsPhongBan && String.IsNullOrWhiteSpace(canbo.LienHe)) continue;
            if (!String.IsNullOrWhiteSpace(canbo.LienHe))
            {
                var canBoLienHe = lstCBPB.FirstOrDefault(o => String.Equals(o.NodeID, canbo.LienHe, StringComparison.OrdinalIgnoreCase));
                if (canBoLienHe != null) canbo = canBoLienHe;
            }
            if (String.Equals(canbo.NodeID, User.Identity.Name, StringComparison.OrdinalIgnoreCase)) continue;
            // Wraps the id once, so "abc" and ";abc;" both become ";abc;".
            string nodeIdSelected = ";" + canbo.NodeID.Trim(new char[] { ';' }) + ";";
            if (!ContainsNodeId(lstLXL, nodeIdSelected))
            {
                lstLXL.Add(new clsLuongXuLy() { NodeID = nodeIdSelected, Title = canbo.NodeTitle });
            }
        }

        return RemoveDuplicateLuongXuLy(lstLXL);
    }
    /// <summary>
    /// Unchecks one node at a time, taking index 0 again each pass until CheckedNodes is empty.
    /// </summary>
    public void clear(RadTreeView mTreeView)
    {
        while (mTreeView.CheckedNodes.Count > 0)
        {
            mTreeView.CheckedNodes[0].Checked = false;
        }
    }
    /// <summary>
    /// Adds the checked staff under the selected flow node with the chosen role. Director, Chủ trì
    /// and Xử lý chính can each be held by only one person; Phối hợp and Để biết take all selected
    /// staff. Each problem is reported in the status label without changing the tree.
    /// </summary>
    protected void hlThemCB_Click(object sender, EventArgs e)
    {
        try
        {
            lblStatus.Visible = false;
            lblStatus.Text = "";
            string luongXuLySessionKey = LuongXuLySessionKey();
            List<clsLuongXuLy> lxlTreeLst = Session[luongXuLySessionKey] as List<clsLuongXuLy>;
            if (lxlTreeLst == null)
            {
                lblStatus.Text = "Chưa khởi tạo luồng xử lý.";
                lblStatus.Visible = true;
                return;
            }
            lxlTreeLst = RemoveDuplicateLuongXuLy(lxlTreeLst);
            Session[luongXuLySessionKey] = lxlTreeLst;
            List<clsLuongXuLy> items = getSelectedCB();
            if (items == null || items.Count == 0)
            {
                lblStatus.Text = "Vui lòng chọn cán bộ cần thêm.";
                lblStatus.Visible = true;
                return;
            }

            // With no selected position it preselects a default node but still stops, so the user
            // must confirm the position and click again.
            RadTreeNode selectedTreeNode = rtvLuongXuLy.SelectedNode;
            if (selectedTreeNode == null || String.IsNullOrWhiteSpace(selectedTreeNode.Text))
            {
                clsLuongXuLy autoSelectItem = lxlTreeLst.FirstOrDefault(o => HasRole(lxlTreeLst, ";cd;", "Chỉ đạo"));
                if (autoSelectItem == null)
                {
                    autoSelectItem = lxlTreeLst.FirstOrDefault(o => o.Title != null && o.Title.IndexOf("Người gửi", StringComparison.OrdinalIgnoreCase) >= 0);
                }
                if (autoSelectItem != null)
                {
                    RadTreeNode autoNode = rtvLuongXuLy.FindNodeByText(autoSelectItem.Title);
                    if (autoNode != null)
                    {
                        autoNode.Selected = true;
                    }
                }
                lblStatus.Text = "Vui lòng chọn vị trí trong luồng xử lý để thêm cán bộ.";
                lblStatus.Visible = true;
                return;
            }
            // Positions are matched by exact title, so flow titles need to differ for the right
            // node to be found.
            clsLuongXuLy selectedItem = lxlTreeLst.FirstOrDefault(o => o != null && String.Equals(o.Title, selectedTreeNode.Text, StringComparison.Ordinal));
            if (selectedItem == null)
            {
                lblStatus.Text = "Không xác định được vị trí trong luồng xử lý.";
                lblStatus.Visible = true;
                return;
            }

            // The first checked radio decides the role; when none is checked the role is "Để
            // biết".
            string roleType;
            if (rbCD.Checked)
            {
                roleType = "Chỉ đạo";
            }
            else if (rdCT.Checked)
            {
                roleType = "Chủ trì";
            }
            else if (rdPH.Checked)
            {
                roleType = "Phối hợp";
            }
            else if (rdXLC.Checked)
            {
                roleType = "Xử lý chính";
            }
            else
            {
                roleType = "Để biết";
            }

            if (roleType == "Chỉ đạo" && HasRole(lxlTreeLst, ";cd;", "Chỉ đạo"))
            {
                lblStatus.Text = "Đã có người chỉ đạo.";
                lblStatus.Visible = true;
                return;
            }
            if (roleType == "Chủ trì" && HasRole(lxlTreeLst, ";ct;", "Chủ trì"))
            {
                lblStatus.Text = "Đã có người chủ trì.";
                lblStatus.Visible = true;
                return;
            }
            if (roleType == "Xử lý chính" && HasRole(lxlTreeLst, ";xlc;", "Xử lý chính"))
            {
                lblStatus.Text = "Đã có người xử lý chính.";
                lblStatus.Visible = true;
                return;
            }

            // Keeps one item per trimmed id, ignoring case, and drops people already in the flow.
            List<clsLuongXuLy> newItems = items
                .Where(o => o != null && !String.IsNullOrWhiteSpace(o.NodeID))
                .GroupBy(o => o.NodeID.Trim(), StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .Where(o => !ContainsNodeId(lxlTreeLst, o.NodeID))
                .ToList();
            if (newItems.Count == 0)
            {
                lblStatus.Text = "Các cán bộ được chọn đã có trong luồng xử lý.";
                lblStatus.Visible = true;
                clear(rtvUserByPhongBan);
                return;
            }

            // Single-holder roles take only the first new item; the other selected staff are not
            // added. That role's radio is then disabled.
            if (roleType == "Chỉ đạo" || roleType == "Chủ trì" || roleType == "Xử lý chính")
            {
                clsLuongXuLy currentItem = newItems.First();
                currentItem.ParentNode = selectedItem.NodeID;
                if (roleType == "Chỉ đạo")
                {
                    currentItem.Title += " (Chỉ đạo)";
                    currentItem.Roles = ";Chỉ đạo;";
                    currentItem.RoleID = ";cd;";
                    rbCD.Checked = false;
                    rbCD.Enabled = false;
                }
                else if (roleType == "Chủ trì")
                {
                    currentItem.Title += " (Chủ trì)";
                    currentItem.Roles = ";Chủ trì;";
                    currentItem.RoleID = ";ct;";
                    rdCT.Checked = false;
                    rdCT.Enabled = false;
                }
                else
                {
                    currentItem.Title += " (Xử lý chính)";
                    currentItem.Roles = ";Xử lý chính;";
                    currentItem.RoleID = ";xlc;";
                    rdXLC.Checked = false;
                    rdXLC.Enabled = false;
                }
                // Each loadTreeView call merges the item into the session list and rebinds the
                // tree.
                loadTreeView(currentItem);
            }
            else if (roleType == "Phối hợp")
            {
                foreach (clsLuongXuLy newItem in newItems)
                {
                    newItem.ParentNode = selectedItem.NodeID;
                    newItem.Title += " (Phối hợp)";
                    newItem.RoleID = ";ph;";
                    newItem.Roles = ";Phối hợp;";
                    loadTreeView(newItem);
                }
                rdPH.Checked = false;
            }
            else
            {
                foreach (clsLuongXuLy newItem in newItems)
                {
                    newItem.ParentNode = selectedItem.NodeID;
                    newItem.Title += " (Để biết)";
                    newItem.RoleID = ";db;";
                    newItem.Roles = ";Để biết;";
                    loadTreeView(newItem);
                }
                rdpDeBiet.Checked = false;
            }
            // Unchecks the staff tree so the next add starts from an empty selection.
            clear(rtvUserByPhongBan);



        }
        catch (Exception exx)
        {
            lblStatus.Text = exx.Message;
            lblStatus.Visible = true;
        }
    }

    protected void hlLamLai_Click(object sender, EventArgs e)
    {
        // Reloading gives a new page id and so new session keys, which discards unsaved tree
        // edits.
        Response.Redirect("VBChuaGiaoXuLy_ChuyenXuLy.aspx?Id=" + Request.QueryString["Id"]);
    }

    /// <summary>
    /// Removes the given flow node and all its descendants, matched by node Value, from the session
    /// list. It restores root when needed and rebinds the tree.
    /// </summary>
    private void delNodeLuongXuLy(RadTreeNode selectedNode)
    {
        if (selectedNode == null)
        {
            return;
        }
        string luongXuLySessionKey = LuongXuLySessionKey();
        List<clsLuongXuLy> lxlTreeLst = Session[luongXuLySessionKey] as List<clsLuongXuLy>;
        if (lxlTreeLst == null)
        {
            return;
        }

        HashSet<string> idsToDelete = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Declared as null first so the lambda can call itself recursively.
        Action<RadTreeNode> collect = null;
        collect = (RadTreeNode node) =>
        {
            if (node == null) return;
            if (!String.IsNullOrWhiteSpace(node.Value))
            {
                idsToDelete.Add(node.Value.Trim());
            }
            foreach (RadTreeNode child in node.Nodes)
            {
                collect(child);
            }
        };
        collect(selectedNode);

        // Null entries are kept, and ids are trimmed before the case-insensitive lookup.
        lxlTreeLst = lxlTreeLst.Where(o => o == null || !idsToDelete.Contains(NormalizeNodeId(o.NodeID))).ToList();
        if (!lxlTreeLst.Any(o => o != null && SameNodeId(o.NodeID, ";root;")))
        {
            lxlTreeLst.Insert(0, new clsLuongXuLy() { NodeID = ";root;", Title = "Luồng xử lý" });
        }
        lxlTreeLst = RemoveDuplicateLuongXuLy(lxlTreeLst);
        Session[luongXuLySessionKey] = lxlTreeLst;

        rtvLuongXuLy.DataSource = null;
        rtvLuongXuLy.DataSource = lxlTreeLst;
        rtvLuongXuLy.DataTextField = "Title";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
    }
    protected void hlXoaCB_Click(object sender, EventArgs e)
    {
        delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
    }


    protected void rdCT_Click(object sender, EventArgs e)
    {

    }
    protected void hlDoiXuLy_Click(object sender, EventArgs e)
    {
        
    }
    
    /// <summary>
    /// Hides the delete link for the root node and its direct children, such as the sender node, so
    /// those cannot be removed.
    /// </summary>
    protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        RadTreeNode selectedNode = rtvLuongXuLy.SelectedNode;
        if (selectedNode == null)
        {
            hlXoaCB.Visible = false;
            return;
        }
        bool isRootNode = String.Equals(selectedNode.Text, "Luồng xử lý", StringComparison.OrdinalIgnoreCase);
        bool isDirectRootChild = selectedNode.ParentNode != null && String.Equals(selectedNode.ParentNode.Text, "Luồng xử lý", StringComparison.OrdinalIgnoreCase);
        hlXoaCB.Visible = !(isRootNode || isDirectRootChild);
    }

    /// <summary>
    /// Sets each flow node's icon from its RoleID, with the root icon overriding any role. Titles
    /// containing "Ý kiến:" get the orange style, and TrangThai becomes the tooltip.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        var item = (clsLuongXuLy)e.Node.DataItem;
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
                e.Node.ImageUrl = "/images/Tree/xuly.png";
                break;
            case ";ct;":
                e.Node.ImageUrl = "/images/Tree/chutri.png";
                break;
            case ";cd;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
            case ";Giao việc;":
                e.Node.ImageUrl = "/images/Tree/chidao.png";
                break;
            default:
                break;
        }
        if (item.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }
        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        e.Node.ToolTip = item.TrangThai;
        // Expands the path down to the current user's own node.
        if (item.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }

    protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        var item = (clsCanBoXuLyTreeNode)e.Node.DataItem;
        if (item.NodeID == User.Identity.Name)
        {
            expandNodeByUser(e.Node);
        }

    }
    /// <summary>
    /// Expands this node and each ancestor up to level 0.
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
    /// Checking selects only top-level nodes, those whose FullPath has no "/", so a top-level title
    /// containing "/" is skipped too. Unchecking clears every node.
    /// </summary>
    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllLXL.Checked)
        {
            foreach (RadTreeNode rtn in rtvUserByPhongBan.GetAllNodes())
            {
                if (!rtn.FullPath.Contains("/"))
                {
                    rtn.Checked = true;
                }
            }
        }
        else
            foreach (RadTreeNode rtn in rtvUserByPhongBan.GetAllNodes())
            {
                rtn.Checked = false;
            }
    }
    protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        // The "0" item is ignored, so the preview keeps showing the last file.
        if (rcbFilesLst.SelectedValue.ToString().Equals("0") == false)
        {
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
    }
    /// <summary>
    /// Sets the signer, number, issue date and file URL for the preview, and opens a signing
    /// session for the file selected in the preview combo.
    /// </summary>
    private void bindPreviewPDF(string FileId)
    {
        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        var document = db.VanBanDen_nqts.FirstOrDefault(o => o.Id.Equals(Id));
        var danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
        if (danhba != null)
        {
            SignerInfo = danhba.TaiKhoanKySo;
        }
        if (document.SoVanBanDen != null)
        {
            DocNumber = document.SoVanBanDen.ToString();
        }
        if (document.NgayVanBan.HasValue)
            IssuedDate = document.NgayVanBan.Value.ToString("yyyy-MM-dd") + "T12:00:00+07:00";
        if (rcbFilesLst.Items.Count() > 0)
        {
            VanBanDennqtfile fileObj = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            FileName = System.Configuration.ConfigurationManager.AppSettings["BaseURL"] + fileObj.Path;
            string sessid = Guid.NewGuid().ToString();
            tblKySoSession kySoSession = new tblKySoSession();
            kySoSession.SessionID = sessid;
            kySoSession.LoaiVB = 1;
            kySoSession.FileId = fileObj.Id;
            kySoSession.SignStatus = 2;
            // The session expires after the number of minutes in the SignFileSession setting.
            kySoSession.EndTime = DateTime.Now.AddMinutes(Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SignFileSession"]));
            db.tblKySoSessions.InsertOnSubmit(kySoSession);
            // Each call inserts and commits a new session row, so every preview change creates
            // another session.
            db.SubmitChanges();

            // The handler URL carries the new session id.
            FileUploadHandler = System.Configuration.ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + sessid;
        }
        else
        {
            lblStatus.Text = "Không có file đính kèm";
            lblStatus.Visible = true;
        }
    }

    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the staff tree for the new party/non-party choice and replaces its Session
        // cache.
        bindCanBoTree();
    }
    protected void rcbFilesLstKySo_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
        {
            urlx = "";
        }
        else
        {
            VanBanDennqtfile FileObj = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            urlx = FileObj.Path;
        }
    }
   
    /// <summary>
    /// Signs the PDF chosen in the signing combo through the remote service. It places the
    /// signature image at the typed position, writes a "_signed2.pdf" copy and points the file
    /// record at it. Errors are shown in the status label.
    /// </summary>
    protected void btnKySo_Click(object sender, EventArgs e)
    {
        try
        {
            byte[] result = null;
            byte[] sigImage = null;
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            // Marks the document as signed (2) on the tracked entity. The mark is saved only by
            // the SubmitChanges after signing; the early returns save nothing.
            db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id).SignStatus = 2;

            lblStatus.Text = "";
            // "0" is the "Không ký" placeholder that bindrcbFilesLst adds.
            if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
            {
                lblStatus.Text = "Chưa  chọn tập tin pdf cần ký";
                return;

            }
            if (txtPIN.Text.Length < 1)
            {
                lblStatus.Text = "Tài khoản hoặc mã PIN chưa đúng";
                return;

            }

            VanBanDennqtfile filePath = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            url = filePath.Path;
            int pageNumber = Convert.ToInt32(txtPageNum.Text);
            //x, y toa do xy cua pdf

            int sigX = (Int32)Math.Round((Convert.ToInt32(txtSigX.Text) / scale), 0);
            int sigY = (Int32)Math.Round((Convert.ToInt32(txtSigY.Text) / scale), 0);
            sigX = Math.Abs(sigX);
            sigY = Math.Abs(sigY);
            int pageHeight = (Int32)Math.Round((Convert.ToInt32(txtPageHeight.Text) / scale), 0);
            int pageWidth = (Int32)Math.Round((Convert.ToInt32(txtPageWidth.Text) / scale), 0);
            tblSignFilePDFModel imageSign = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            string username = User.Identity.Name;
            var danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
            // The signature box is fixed at 300 by 110.
            int signWidth = 300, signHeight = 110;
            string fileFullPath1 = url;
            // Turns the stored virtual path into a physical path under the site root.
            fileFullPath1 = fileFullPath1.Replace("/", "\\");
            string fileFullPath = System.Web.HttpContext.Current.Server.MapPath("~") + fileFullPath1;
            // For example "a.pdf" is written out as "a_signed2.pdf" next to the original.
            string fileFullPathOut = fileFullPath.Replace(".pdf", "_signed2.pdf");
            // Drops the first character of the stored image path and converts slashes before
            // mapping it under the site root.
            string sigImagePath = imageSign.ImagePathKyDuyet.Remove(0, 1);
            sigImagePath = sigImagePath.Replace("/", @"\");
            sigImagePath = System.Web.HttpContext.Current.Server.MapPath("~") + sigImagePath;
            int signPosX = sigX;
            // Flips the typed top-based y into a bottom-based position for the box's lower edge.
            // For example page height 842 and y 100 give 842 − 100 − 110 = 632.
            int signPosY = pageHeight - sigY - signHeight;
            
            // Keeps the box on the page. With width 595, x 400 becomes 295 because 400 + 300
            // exceeds 595. y is then held between 0 and height − 110, and x is kept at 0 or more.
            if ((signPosX + signWidth) > pageWidth)
            {
                signPosX = pageWidth - signWidth;
            }
            if (signPosY < 0)
            {
                signPosY = 0;
            }
            if (signPosY> pageHeight - signHeight)
            {
                signPosY = pageHeight - signHeight;
            }
            if (signPosX < 0)
            {
                signPosX = 0;
            }
            int xRectangle = signWidth;
            int yRectangle = signHeight;
            result = System.IO.File.ReadAllBytes(fileFullPath);
            if (Path.GetExtension(fileFullPath).Equals(".pdf") == false)
            {
                lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                return;
            }
            sigImage = System.IO.File.ReadAllBytes(sigImagePath);

            // Enables TLS 1.0–1.2 for the outgoing service call.
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            // The client certificate comes from a .p12 file in App_Data, with its password read
            // from the SignCertificatePassword setting.
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
            VOfficeProject.Old_App_Code.WSSignPDF.SignPDF s3 = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF();
            s3.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];
            s3.ClientCertificates.Add(cert);
            // Sends the PDF, signature image, PIN, signing account, approval text, page number and
            // box position and size to the signing service, which returns the signed bytes.
            byte[] result1 = s3.Sign(result, sigImage, txtPIN.Text,danhba.TaiKhoanKySo , 1, txtNoiDungPheDuyet.Text, pageNumber, signPosX, signPosY, xRectangle, yRectangle, "http://tsa.ca.gov.vn");
            System.IO.File.WriteAllBytes(fileFullPathOut, result1);



            // The record now names the signed copy, and the original file stays on disk.
            filePath.Name = filePath.Name.Replace(".pdf", "_signed2.pdf");
            filePath.Path = filePath.Path.Replace(".pdf", "_signed2.pdf");
            db.SubmitChanges();
            lblStatus.Text = "Đã ký tập tin: " + filePath.Name;

            // Rebinds the signing combo and selects the signed file so the preview shows it.
            bindrcbFilesLst();
            RadComboBoxItem newItem = rcbFilesLstKySo.Items.FindItemByText(filePath.Name);
            if (newItem != null)
            {
                newItem.Selected = true;
                urlx = filePath.Path;
                sigImageurl = "";
            }
            lblStatus.Visible = true;

        }
        catch (Exception exx)
        {
            lblStatus.Text = exx.Message;
            lblStatus.Visible = true;
        }
    }
  
    /// <summary>
    /// Fills the signing combo with this document's ".pdf" files and appends the "Không ký" item
    /// with value "0". It also resets the signature coordinates to 0.
    /// </summary>
    private void bindrcbFilesLst()
    {
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var files=db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
        rcbFilesLstKySo.DataSource = files;
        rcbFilesLstKySo.DataValueField = "Id";
        rcbFilesLstKySo.DataTextField = "Name";
        rcbFilesLstKySo.DataBind();
        rcbFilesLstKySo.Items.Add(new RadComboBoxItem("Không ký", "0"));
        txtSigX.Text ="0";
        txtSigY.Text ="0";

    }
}
