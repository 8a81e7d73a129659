/*
 * Edits the processing-flow tree of one incoming document, chosen by the Id query string, and
 * saves it with attachments, a log entry and an opinion entry. On first load the page gets a
 * random key in ViewState, and loadDetail fills the flow tree (rtvLuongXuLy) and the
 * staff-by-department tree (rtvUserByPhongBan). The working flow list lives in Session under
 * "LuongXuLy" plus that key, and the staff nodes under "UserByPhongBan" plus that key. Each add,
 * delete and reset handler reads the flow list, changes it and rebinds rtvLuongXuLy through
 * loadTreeView or an inline copy of it. The role radio buttons decide which role a checked person
 * gets. hlSubmit_Click turns the session list into the document's responsible-person fields and
 * flow XML, then saves everything with one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using Telerik.Web.UI;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBDaPhe_CapNhatLuongXuLy : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in every Page_Load and used by bindCanBoTree, addToNode and hlLamLai_Click.
    /// loadDetail and hlSubmit_Click open their own contexts, so only changes tracked by the
    /// hlSubmit_Click context are written.
    /// </summary>
    private DataClassesDataContext db;

    /// <summary>
    /// The upload subfolder name. It is shared by des and resultPath, so the physical folder
    /// created in Page_Load and the virtual path used when saving point at the same place.
    /// </summary>
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// The physical Uploads path, built when the page object is constructed during the request.
    /// Each request gets a new page instance, so the year and month that Page_Load appends never
    /// pile up across postbacks.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// The virtual counterpart of des. It gets the same year and month appended and is stored in
    /// each file row's Path.
    /// </summary>
    public string resultPath = "/Uploads/" + folderPath;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // Extends des to ...\Uploads\VanBanDennqtfile\<year>\<month> and creates each level if it
        // is missing. Month is an int, so month 3 gives "3", not "03".
        des += DateTime.Now.Year.ToString();
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        des = des + "\\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        // The trailing slash lets hlSubmit_Click build a file row's Path by appending the file
        // name directly, for example ".../<year>/<month>/a.pdf".
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        if (!IsPostBack)
        {
            // Runs only on the first GET and is carried in ViewState across postbacks. Two copies
            // of this page open in one session therefore use separate session keys and do not
            // overwrite each other's flow or staff lists.
            ViewState["_PageID"] = new Random().Next().ToString();
            // Must run before any postback handler, because it seeds both session lists that every
            // handler casts and uses.
            loadDetail();

            clsSession session = new clsSession();
            // Each group name that matches a case adds one role code. Two group names map to
            // "vanthu" and two map to "truongphong". Unmatched groups add nothing, and duplicate
            // codes do no harm because only Any() is checked below.
            List<VOfficeProject.Group> groups = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> roles = new List<string>();
            foreach (VOfficeProject.Group group in groups)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        roles.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        roles.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                    case "Văn thư":
                        roles.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        roles.Add("tonghop");
                        break;
                    case "CVP":
                        roles.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        roles.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        roles.Add("truongphong");
                        break;
                }
            }

            // By default only the main-handler role button is visible. Users with the "lanhdao" or
            // "vanthu" code also see the direction and chairing buttons, and for them direction is
            // preselected.
            rbCD.Visible = false;
            rdCT.Visible = false;
            rdXLC.Visible = true;
            if (roles.Any(o => o == "lanhdao"))
            {
                rbCD.Visible = true;
                rdCT.Visible = true;
            }
            if (roles.Any(o => o == "vanthu"))
            {
                rbCD.Visible = true;
                rdCT.Visible = true;
            }
            if (rbCD.Visible)
            {
                rbCD.Checked = true;
            }
        }
    }

    /// <summary>
    /// Loads the document with its own context. loadTreeView(null) first seeds a root-only list in
    /// Session. If the document has stored flow XML other than the empty "&lt;DocumentElement
    /// /&gt;", that XML replaces the list.
    /// </summary>
    private void loadDetail()
    {
        DataClassesDataContext context = new DataClassesDataContext();
        // A missing Id converts to 0 through Convert.ToInt32 on a null string.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = context.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        loadTreeView(null);
        if (detail.LuongXuLy != null && detail.LuongXuLy != "<DocumentElement />")
        {
            loadTreeViewFromXML(detail.LuongXuLy);
        }

        // Fills the read-only labels. The document type name is looked up by LoaiVanBanId and
        // stays at the markup default when no type row matches.
        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }

        DM_LoaiVanBan loaiVanBan = context.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (loaiVanBan != null)
        {
            lblPhanLoai.Text = loaiVanBan.TenLoaiVanBan;
        }

        txtYKienXuLy.Text = detail.GhiChu;
        txtYKienXuLy.Enabled = true;
        // Only a stored true selects "1". Null or false leaves rbIsDang at its markup default.
        if (detail.IsDang.HasValue && detail.IsDang.Value)
        {
            rbIsDang.SelectedValue = "1";
        }
        // Called after rbIsDang is set, so the department filter in bindCanBoTree matches the
        // document's stored IsDang value.
        bindCanBoTree();
    }

    /// <summary>
    /// Builds one flat node list of departments followed by staff, linked by ParentNode ids, and
    /// lets the Telerik tree nest them. Departments are filtered by rbIsDang: "1" keeps those with
    /// IsDang true, anything else keeps those whose IsDang is null or false.
    /// </summary>
    private void bindCanBoTree()
    {
        IOrderedQueryable<DanhBa> danhBas = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        bool isDang = rbIsDang.SelectedValue == "1";
        List<DM_PhongBan> phongBans = db.DM_PhongBans
            .Where(o => o.TrangThai == true && (isDang == true && o.IsDang == true || isDang == false && (o.IsDang == null || o.IsDang != true)))
            .OrderBy(o => o.ThuTu)
            .ToList();
        // Holds the ids of the departments that passed the filter, so parent links can be checked
        // without going back to the database.
        HashSet<int> phongBanIds = new HashSet<int>(phongBans.Select(o => o.Id));

        List<clsCanBoXuLyTreeNode> nodes = new List<clsCanBoXuLyTreeNode>();
        List<clsCanBoXuLyTreeNode> canBoNodes = new List<clsCanBoXuLyTreeNode>();

        foreach (DM_PhongBan phongBan in phongBans)
        {
            clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
            node.NodeID = phongBan.Id.ToString();
            node.NodeTitle = phongBan.TenPhongBan;
            node.LienHe = phongBan.TenNguoiLienHe;
            node.IsPhongBan = true;
            // A department links to its parent only when the parent is also in the filtered set.
            // Otherwise it becomes a top-level node instead of pointing at a node the tree lacks.
            if (phongBan.ParentID.HasValue && phongBanIds.Contains(phongBan.ParentID.Value))
            {
                node.ParentNode = phongBan.ParentID.Value.ToString();
            }
            nodes.Add(node);
        }

        foreach (clsCanBoXuLyTreeNode phongBanNode in nodes)
        {
            foreach (DanhBa canBo in danhBas)
            {
                // DanhBa.PhongBan holds entries shaped like "id#name;". A person matches a
                // department when "#" plus the department name plus ";" appears in it, so someone
                // with "3#A;5#B;" is listed under both A and B.
                if (canBo.PhongBan != null && canBo.PhongBan.Contains("#" + phongBanNode.NodeTitle + ";"))
                {
                    clsCanBoXuLyTreeNode canBoNode = new clsCanBoXuLyTreeNode();
                    // Staff node ids are MaDanhBa values, which the page compares with
                    // User.Identity.Name elsewhere. Department node ids are numeric Id strings, so
                    // the two kinds can share one id column.
                    canBoNode.NodeID = canBo.MaDanhBa;
                    canBoNode.NodeTitle = canBo.HoVaTen;
                    if (canBo.ChucVu != null)
                    {
                        // ChucVu is read as "id#...;" entries. Only the id of the first entry is
                        // looked up, and its MaChucVu is appended to the display name as "<name> -
                        // <MaChucVu>".
                        string[] chucVus = canBo.ChucVu.Split(';');
                        if (chucVus[0].Length > 0)
                        {
                            string[] arrCV = chucVus[0].Split('#');
                            canBoNode.NodeTitle = canBoNode.NodeTitle + " - " + db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                        }
                    }
                    canBoNode.ParentNode = phongBanNode.NodeID;
                    canBoNodes.Add(canBoNode);
                }
            }
        }

        // Staff nodes are appended only after all departments, so every parent appears in the data
        // source before its children.
        foreach (clsCanBoXuLyTreeNode canBoNode in canBoNodes)
        {
            nodes.Add(canBoNode);
        }

        rtvUserByPhongBan.DataSource = nodes;
        rtvUserByPhongBan.DataTextField = "NodeTitle";
        rtvUserByPhongBan.DataFieldID = "NodeID";
        rtvUserByPhongBan.DataFieldParentID = "ParentNode";
        rtvUserByPhongBan.DataValueField = "NodeID";
        rtvUserByPhongBan.DataBind();
        // Kept in Session so getSelectedCB can map a checked node's value back to its node,
        // including the department contact held in LienHe.
        Session["UserByPhongBan" + ViewState["_PageID"]] = nodes;
    }

    /// <summary>
    /// With null, starts a new list holding only the root row. Otherwise appends the row to the
    /// session list and rebinds. Afterwards it selects the first node whose title contains "Chỉ
    /// đạo", else "Phê duyệt", else "Người gửi", so the next person added lands under that node.
    /// </summary>
    private void loadTreeView(clsLuongXuLy row)
    {
        List<clsLuongXuLy> luongXuLy;
        if (row == null)
        {
            luongXuLy = new List<clsLuongXuLy>();
            row = new clsLuongXuLy();
            // Flow node ids are wrapped in semicolons, for example ";u1;". Code elsewhere
            // recognises the root by NodeID.Contains("root") and strips the semicolons to get
            // account names.
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            luongXuLy.Add(row);
        }
        else
        {
            // Appends to the same list object held in Session, so the list is already changed
            // before it is stored again below.
            luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            luongXuLy.Add(row);
        }

        rtvLuongXuLy.DataSource = luongXuLy;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session["LuongXuLy" + ViewState["_PageID"]] = luongXuLy;

        clsLuongXuLy selected = luongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"))
            ?? luongXuLy.FirstOrDefault(o => o.Title.Contains("Phê duyệt"))
            ?? luongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
        if (selected != null)
        {
            // The tree is looked up by text, so row titles, with their role suffixes, act as the
            // keys for selection, parent lookup and deletion across the page.
            RadTreeNode node = rtvLuongXuLy.FindNodeByText(selected.Title);
            if (node != null)
            {
                node.Selected = true;
            }
        }
    }

    /// <summary>
    /// Each /DocumentElement/TableLuongXuLyVBDen row becomes one flow item. NodeID and Title are
    /// required. ParentNode may be missing or self-closing. RoleID and Roles are read without a
    /// null check, so each row must contain them, and a self-closing element leaves the field null.
    /// </summary>
    private void loadTreeViewFromXML(string xmlString)
    {
        List<clsLuongXuLy> luongXuLy = new List<clsLuongXuLy>();
        if (xmlString != null)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlString);
            foreach (XmlNode xmlNode in document.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = xmlNode["NodeID"].InnerText;
                item.Title = xmlNode["Title"].InnerText;
                if (xmlNode["ParentNode"] != null && !xmlNode["ParentNode"].IsEmpty)
                {
                    item.ParentNode = xmlNode["ParentNode"].InnerText;
                }
                if (!xmlNode["RoleID"].IsEmpty)
                {
                    item.RoleID = xmlNode["RoleID"].InnerText;
                }
                if (!xmlNode["Roles"].IsEmpty)
                {
                    item.Roles = xmlNode["Roles"].InnerText;
                }
                luongXuLy.Add(item);
            }
        }
        else
        {
            // A null string gives the same root-only list that loadTreeView(null) builds.
            // hlLamLai_Click can reach this path with a document whose LuongXuLy is null.
            clsLuongXuLy root = new clsLuongXuLy();
            root.NodeID = ";root;";
            root.Title = "Luồng xử lý";
            luongXuLy.Add(root);
        }

        rtvLuongXuLy.DataSource = luongXuLy;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session["LuongXuLy" + ViewState["_PageID"]] = luongXuLy;

        clsLuongXuLy selected = luongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"))
            ?? luongXuLy.FirstOrDefault(o => o.Title.Contains("Phê duyệt"))
            ?? luongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
        // Unlike loadTreeView, when a matching title has no tree node this falls back to selecting
        // the root "Luồng xử lý" node. When no title matches at all, nothing is selected.
        if (selected != null)
        {
            RadTreeNode node = rtvLuongXuLy.FindNodeByText(selected.Title);
            if (node != null)
            {
                node.Selected = true;
                return;
            }
            rtvLuongXuLy.FindNodeByText("Luồng xử lý").Selected = true;
        }
    }

    /// <summary>
    /// Loads the document with a new context and optionally notifies the external service. It then
    /// derives the responsible-person fields from the session flow list, saves uploaded files as
    /// new rows, appends a log entry and an opinion entry, sends the chosen notifications, and
    /// commits all of it in one SubmitChanges.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DataClassesDataContext context = new DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero vb = context.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        // Runs only when cbIsSyncLTB is checked and the document has a DocId. It sends the current
        // user's directory details, and it runs before the session check below.
        if (cbIsSyncLTB.Checked && vb.DocId != null)
        {
            DanhBa nguoiDung = context.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vb.DocId, "Văn thư đã chuyển xử lý", nguoiDung.PhongBan, nguoiDung.HoVaTen, nguoiDung.SoDiDong, nguoiDung.Email, "04", "Phân công xử lý", nguoiDung.HoVaTen);
        }

        // Response.Redirect with only a URL ends the response, so nothing below runs when the
        // session flow list has expired.
        if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
        {
            Response.Redirect("/PopupSorry.aspx");
        }
        List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

        // Collects every flow account except the root and "Người gửi" rows into ";a;b;" form. For
        // example, rows ";root;", ";u1;"(Chỉ đạo) and ";u2;"(Chủ trì) give ";u1;u2;".
        vb.NhomXuLyTiep = ";";
        foreach (clsLuongXuLy item in luongXuLy)
        {
            if (!item.Title.Contains("Người gửi") && !item.NodeID.Contains("root"))
            {
                vb.NhomXuLyTiep = vb.NhomXuLyTiep + item.NodeID.Replace(";", "") + ";";
            }
            // ";ct;" and ";xlc;" must match RoleID exactly, while ";cd;" and ";pd;" only need to
            // be contained in it. When several rows share a role, the last one in list order wins.
            if (item.RoleID != null && item.NodeID != null)
            {
                if (item.RoleID == ";ct;")
                {
                    vb.NguoiChuTri = item.NodeID.Replace(";", "");
                    // PhongXuLy takes the name part of the chairing person's first department
                    // entry, so "3#A;5#B;" gives "A". A PhongBan without "#" leaves PhongXuLy
                    // unchanged.
                    string phongBan = context.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiChuTri)).PhongBan;
                    if (phongBan != null && phongBan.Contains("#"))
                    {
                        string[] arrPhongBan = phongBan.Split(';')[0].Split('#');
                        vb.PhongXuLy = arrPhongBan[1];
                    }
                }
                // The main handler is taken only when its parent is the chairing person. This
                // compares against vb.NguoiChuTri as it stands at that point: either set earlier
                // in this loop, which works because list order is insertion order, or the stored
                // value when no ";ct;" row comes first.
                if (item.RoleID == ";xlc;" && item.ParentNode.Replace(";", "") == vb.NguoiChuTri)
                {
                    vb.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                }
                if (item.RoleID.Contains(";cd;"))
                {
                    vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                }
                // A "Người gửi" row rebuilt by hlLamLai_Click keeps RoleID ";pd;". It therefore
                // still sets NguoiPheDuyet here, even though it was left out of NhomXuLyTiep
                // above.
                if (item.RoleID.Contains(";pd;"))
                {
                    vb.NguoiPheDuyet = item.NodeID.Replace(";", "");
                    DanhBa nguoiPheDuyet = context.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                    if (nguoiPheDuyet != null)
                    {
                        vb.PheDuyet = nguoiPheDuyet.HoVaTen;
                    }
                }
            }
        }

        // At save time everyone in the next-processing group starts as not yet processed.
        vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
        vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongXuLy);
        vb.GhiChu = txtYKienXuLy.Text;
        List<clsNhatKy> nhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);
        vb.IsDang = rbIsDang.SelectedValue == "1";

        // Max over an empty table cannot produce a long, so the Count check keeps 0 in that case
        // and the first file gets Id 1. Later files in this request continue 2, 3 and so on from
        // the local counter.
        long maxFileId = 0L;
        if (context.VanBanDennqtfiles.Count() > 0)
        {
            maxFileId = context.VanBanDennqtfiles.Max(o => o.Id);
        }

        clsNhatKy log = new clsNhatKy();
        log.Title = "Cập nhật luồng xử lý";
        // A document with TrangThai 7 is moved to 2, and the log title records that the flow
        // update also forwarded it.
        if (vb.TrangThai == 7)
        {
            vb.TrangThai = 2;
            log.Title = "Cập nhật luồng xử lý & Chuyển xử lý (bỏ qua phê duyệt)";
        }

        // Saves each upload into the year/month folder made in Page_Load. A taken name gets "_1",
        // "_2" and so on added before the extension: if report.pdf and report_1.pdf exist, the
        // file is saved as report_2.pdf.
        foreach (UploadedFile file in rauFiles.UploadedFiles)
        {
            int index = 0;
            string folder = Server.MapPath("~" + resultPath);
            string fileName = file.GetNameWithoutExtension() + file.GetExtension();
            string filePath = Path.Combine(folder, fileName);
            while (File.Exists(filePath))
            {
                index++;
                fileName = file.GetNameWithoutExtension() + "_" + index.ToString() + file.GetExtension();
                filePath = Path.Combine(folder, fileName);
            }
            file.SaveAs(filePath);

            VanBanDennqtfile vbFile = new VanBanDennqtfile();
            maxFileId = maxFileId + 1L;
            vbFile.Id = maxFileId;
            vbFile.Name = fileName;
            vbFile.VanBanFileId = vb.Id;
            vbFile.Path = resultPath + fileName;
            context.VanBanDennqtfiles.InsertOnSubmit(vbFile);
            // ATT builds a comma-terminated list of saved names, for example "a.pdf,b.doc,".
            log.ATT = log.ATT + fileName + ",";
        }

        // The log sequence number is one more than the number of existing log entries read from
        // vbdLog. An empty log gives "1".
        log.STT = (nhatKy.Count + 1).ToString();
        log.ID = Guid.NewGuid().ToString();
        // The display name comes from the Users table by account and is reused for the opinion
        // entry below.
        log.User = context.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        log.UserName = User.Identity.Name;
        log.Time = DateTime.Now;
        log.Body = txtYKienXuLy.Text;
        nhatKy.Add(log);
        vb.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatKy);

        // The opinion history is extended the same way as the log: parsed from XML, given the next
        // sequence number and a new Guid, then written back.
        List<clsYKienXuLy> yKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
        clsYKienXuLy yKien = new clsYKienXuLy();
        yKien.STT = (yKienXuLy.Count + 1).ToString();
        yKien.Id = Guid.NewGuid().ToString();
        yKien.User = log.User;
        yKien.UserName = User.Identity.Name;
        yKien.Time = DateTime.Now;
        yKien.Title = "Cập nhật luồng xử lý";
        yKien.Body = txtYKienXuLy.Text;
        yKienXuLy.Add(yKien);
        vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yKienXuLy);

        string message = "";
        // Request[...] checks the query string, form, cookies and server variables. A non-empty
        // IsNewAdd picks the "added" message text, and anything else picks "updated".
        if (Request["IsNewAdd"] != null && Request["IsNewAdd"].Length > 0)
        {
            message = "Văn bản " + vb.SoGhiSo + " vừa được thêm mới";
        }
        else
        {
            message = "Văn bản " + vb.SoGhiSo + " vừa được cập nhật";
        }

        // Notifications go through each selected channel to every account in NhomXuLyTiep, and
        // this happens before SubmitChanges below.
        if (vb.NhomXuLyTiep != null)
        {
            if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
            {
                clsSMS_TNNB_Email sender2 = new clsSMS_TNNB_Email();
                sender2.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked, message, vb.NhomXuLyTiep, User.Identity.Name);
            }
        }

        // One commit writes the document fields and all new file rows together. Afterwards the
        // page registers the client-side CloseAndRebind() call.
        context.SubmitChanges();
        ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
    }

    /// <summary>
    /// Turns the checked staff-tree nodes into new flow rows. A department without a contact is
    /// dropped. A department with a contact is replaced by that contact's staff node. A staff node
    /// is kept. A row for the current user is skipped, and a contact missing from the filtered
    /// staff list is skipped too.
    /// </summary>
    private List<clsLuongXuLy> getSelectedCB()
    {
        List<clsLuongXuLy> selected = new List<clsLuongXuLy>();
        List<clsCanBoXuLyTreeNode> canBoNodes = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];
        foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
        {
            if (!string.IsNullOrEmpty(node.Value))
            {
                clsCanBoXuLyTreeNode canbo = canBoNodes.FirstOrDefault(o => o.NodeID == node.Value);
                if (canbo != null && canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                {
                    canbo = null;
                }
                // Only department nodes carry LienHe. For example, a checked department whose
                // contact is "u7" produces the row ";u7;" with u7's staff title.
                if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                {
                    string lienHe = canbo.LienHe;
                    canbo = canBoNodes.FirstOrDefault(o => o.NodeID == lienHe);
                }
                if (canbo != null && !canbo.NodeID.Equals(User.Identity.Name))
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = ";" + canbo.NodeID + ";";
                    item.Title = canbo.NodeTitle;
                    selected.Add(item);
                }
            }
        }
        return selected;
    }

    /// <summary>
    /// Unchecks nodes one at a time from index 0. The loop ends because each uncheck takes the node
    /// out of CheckedNodes.
    /// </summary>
    public void clear(RadTreeView mTreeView)
    {
        while (mTreeView.CheckedNodes.Count > 0)
        {
            mTreeView.CheckedNodes[0].Checked = false;
        }
    }

    /// <summary>
    /// Adds one person with a role. Used by rtvUserByPhongBan_NodeCheck. It first parents the row
    /// under the flow node titled parentText, then rejects duplicates and unknown accounts, and may
    /// move the row under another parent. After that it tags the title and role codes, moves the
    /// role buttons on to the next role, and appends the row through loadTreeView. Any exception
    /// makes it return false.
    /// </summary>
    private bool addToNode(clsLuongXuLy row, string vaitro, string parentText)
    {
        try
        {
            List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsLuongXuLy parent = luongXuLy.FirstOrDefault(o => o.Title == parentText);
            row.ParentNode = parent.NodeID;
            // This is a substring test on titles. An existing "X(Chỉ đạo)" contains "X", so the
            // same person cannot be added again under another role.
            if (luongXuLy.Any(o => o.Title.Contains(row.Title)))
            {
                return false;
            }

            DanhBa canBo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(row.NodeID.Replace(";", "")));
            if (canBo == null)
            {
                return false;
            }

            // Rows whose PhongBan contains this literal entry keep the parentText parent. Everyone
            // else is re-parented below.
            if (!canBo.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
            {
                if (rtvLuongXuLy.SelectedNode != null)
                {
                    // When a flow node is selected, the new row goes under the first row whose
                    // title contains the selected node's text.
                    row.ParentNode = luongXuLy.FirstOrDefault(o => o.Title.Contains(rtvLuongXuLy.SelectedNode.Text)).NodeID;
                }
                else
                {
                    // With no selection and a direction ("Chỉ đạo") node present, the row goes
                    // under that node if the PhongBan string equals the literal, or if the person
                    // is their department's contact. Otherwise it goes under the node of that
                    // department's contact. If the contact is not in the flow yet, a status
                    // message is shown and the add is refused. With no direction node, the
                    // parentText parent stays.
                    clsLuongXuLy chiDao = luongXuLy.FirstOrDefault(o => o.Title.Contains("(Chỉ đạo)"));
                    if (chiDao != null)
                    {
                        if (canBo.PhongBan.Equals("Các đơn vị trực thuộc cục IXVORIA"))
                        {
                            row.ParentNode = chiDao.NodeID;
                        }
                        else
                        {
                            // Takes the department name from the first "id#name;" entry, so "3#A;"
                            // gives "A".
                            string tenPhongBan = canBo.PhongBan.Split(';')[0].Split('#')[1];
                            DM_PhongBan myPhongBan = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(tenPhongBan));
                            if (canBo.MaDanhBa == myPhongBan.TenNguoiLienHe)
                            {
                                row.ParentNode = chiDao.NodeID;
                            }
                            else
                            {
                                string myTenTruongPhong = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == myPhongBan.TenNguoiLienHe).HoVaTen;
                                clsLuongXuLy truongPhong = luongXuLy.FirstOrDefault(o => o.Title.Contains(myTenTruongPhong));
                                if (truongPhong != null)
                                {
                                    row.ParentNode = truongPhong.NodeID;
                                }
                                else
                                {
                                    lblStatus.Text = "Chưa chọn lãnh đạo phòng cho tài khoản này";
                                    lblStatus.Visible = true;
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // Each role appends its label to the title and sets the matching RoleID and Roles
            // codes. It also disables its button and preselects the next one: after "Phê duyệt"
            // comes direction, after direction comes chairing, and after the main handler comes
            // "Phối hợp". An unrecognised role adds nothing, but the method still returns true.
            switch (vaitro)
            {
                case "Phê duyệt":
                    row.Title = row.Title + "(Phê duyệt)";
                    row.RoleID = ";pd;";
                    row.Roles = ";Phê duyệt;";
                    rcbPD.Checked = false;
                    rcbPD.Enabled = false;
                    if (rbCD.Enabled)
                    {
                        rbCD.Checked = true;
                    }
                    loadTreeView(row);
                    break;
                case "Chỉ đạo":
                    row.Title = row.Title + "(Chỉ đạo)";
                    row.RoleID = ";cd;";
                    row.Roles = ";Chỉ đạo;";
                    rbCD.Checked = false;
                    rbCD.Enabled = false;
                    if (rdCT.Enabled)
                    {
                        rdCT.Checked = true;
                    }
                    loadTreeView(row);
                    break;
                case "Chủ trì":
                    row.Title = row.Title + "(Chủ trì)";
                    row.RoleID = ";ct;";
                    row.Roles = ";Chủ trì;";
                    rdCT.Checked = false;
                    rdCT.Enabled = false;
                    loadTreeView(row);
                    break;
                case "Xử lý chính":
                    row.Title = row.Title + "(Xử lý chính)";
                    row.RoleID = ";xlc;";
                    row.Roles = ";Xử lý chính;";
                    rdXLC.Checked = false;
                    rdXLC.Enabled = false;
                    rdPH.Checked = true;
                    loadTreeView(row);
                    break;
                case "Phối hợp":
                    row.Title = row.Title + "(Phối hợp)";
                    row.RoleID = ";ph;";
                    row.Roles = ";Phối hợp;";
                    loadTreeView(row);
                    break;
                case "Để biết":
                    row.Title = row.Title + "(Để biết)";
                    row.RoleID = ";db;";
                    row.Roles = ";Để biết;";
                    loadTreeView(row);
                    break;
            }
        }
        catch (Exception)
        {
            return false;
        }
        // Clears the flow selection after a successful add. On the next add the new row is
        // parented by the fallback rules instead of a leftover selection.
        rtvLuongXuLy.SelectedNodes.Clear();
        return true;
    }

    /// <summary>
    /// Add-button path. The checks run in the order approval, direction, chairing, main handler,
    /// cooperation, so the last checked button decides the role, and "Để biết" is the default. A
    /// single-holder role is refused when any title already contains its label. This path also
    /// requires a selected flow node as the parent.
    /// </summary>
    protected void hlThemCB_Click(object sender, EventArgs e)
    {
        try
        {
            lblStatus.Visible = false;
            List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            List<clsLuongXuLy> canBoChon = getSelectedCB();
            if (canBoChon.Count < 1)
            {
                lblStatus.Text = "Chưa chọn cán bộ cần thêm";
                lblStatus.Visible = true;
                return;
            }

            string lxlParentText = "Luồng xử lý";
            string vaiTro = "Để biết";
            if (rcbPD.Checked)
            {
                if (luongXuLy.Any(o => o.Title.Contains("Phê duyệt")))
                {
                    lblStatus.Text = "Đã có người phê duyệt, nếu thay đổi vui lóng xóa người phê duyệt trước.";
                    lblStatus.Visible = true;
                    return;
                }
                vaiTro = "Phê duyệt";
            }
            if (rbCD.Checked)
            {
                if (luongXuLy.Any(o => o.Title.Contains("Chỉ đạo")))
                {
                    lblStatus.Text = "Đã có người chỉ đạo";
                    lblStatus.Visible = true;
                    return;
                }
                vaiTro = "Chỉ đạo";
            }
            if (rdCT.Checked)
            {
                if (luongXuLy.Any(o => o.Title.Contains("Chủ trì")))
                {
                    lblStatus.Text = "Đã có người chủ trì";
                    lblStatus.Visible = true;
                    return;
                }
                vaiTro = "Chủ trì";
            }
            if (rdXLC.Checked)
            {
                if (luongXuLy.Any(o => o.Title.Contains("Xử lý chính")))
                {
                    lblStatus.Text = "Đã có người xử lý chính";
                    lblStatus.Visible = true;
                    return;
                }
                vaiTro = "Xử lý chính";
            }
            if (rdPH.Checked)
            {
                vaiTro = "Phối hợp";
            }

            // Unlike the NodeCheck path, this one does no fallback parenting. The parent is the
            // row whose title equals the selected node's text exactly.
            if (rtvLuongXuLy.SelectedNode == null)
            {
                lblStatus.Text = "Chưa chọn nhánh nhân lực cần thêm";
                lblStatus.Visible = true;
                return;
            }
            lxlParentText = rtvLuongXuLy.SelectedNode.Text;
            clsLuongXuLy parent = luongXuLy.FirstOrDefault(o => o.Title == lxlParentText);

            switch (vaiTro)
            {
                case "Phê duyệt":
                {
                    // A single-holder role takes only the first chosen person. The duplicate check
                    // here compares NodeID, not titles as addToNode does.
                    clsLuongXuLy pd = canBoChon.FirstOrDefault();
                    pd.ParentNode = parent.NodeID;
                    if (luongXuLy.Any(o => o.NodeID.Equals(pd.NodeID)))
                    {
                        lblStatus.Text = "tồn tại:" + pd.Title;
                        lblStatus.Visible = true;
                        return;
                    }
                    pd.Title = pd.Title + "(Phê duyệt)";
                    pd.RoleID = ";pd;";
                    pd.Roles = ";Phê duyệt;";
                    loadTreeView(pd);
                    clear(rtvUserByPhongBan);
                    rcbPD.Checked = false;
                    rcbPD.Enabled = false;
                    if (rbCD.Enabled)
                    {
                        rbCD.Checked = true;
                    }
                    break;
                }
                case "Chỉ đạo":
                {
                    clsLuongXuLy cd = canBoChon.FirstOrDefault();
                    cd.ParentNode = parent.NodeID;
                    if (luongXuLy.Any(o => o.NodeID.Equals(cd.NodeID)))
                    {
                        return;
                    }
                    cd.Title = cd.Title + "(Chỉ đạo)";
                    cd.RoleID = ";cd;";
                    cd.Roles = ";Chỉ đạo;";
                    loadTreeView(cd);
                    clear(rtvUserByPhongBan);
                    rbCD.Checked = false;
                    rbCD.Enabled = false;
                    if (rdCT.Enabled)
                    {
                        rdCT.Checked = true;
                    }
                    break;
                }
                case "Chủ trì":
                {
                    clsLuongXuLy ct = canBoChon.FirstOrDefault();
                    ct.ParentNode = parent.NodeID;
                    if (luongXuLy.Any(o => o.NodeID.Equals(ct.NodeID)))
                    {
                        return;
                    }
                    ct.Title = ct.Title + "(Chủ trì)";
                    ct.RoleID = ";ct;";
                    ct.Roles = ";Chủ trì;";
                    clear(rtvUserByPhongBan);
                    loadTreeView(ct);
                    rdCT.Checked = false;
                    rdCT.Enabled = false;
                    if (rdXLC.Enabled)
                    {
                        rdXLC.Checked = true;
                    }
                    break;
                }
                case "Xử lý chính":
                {
                    clsLuongXuLy xlc = canBoChon.FirstOrDefault();
                    xlc.ParentNode = parent.NodeID;
                    if (luongXuLy.Any(o => o.NodeID.Equals(xlc.NodeID)))
                    {
                        return;
                    }
                    xlc.Title = xlc.Title + "(Xử lý chính)";
                    xlc.RoleID = ";xlc;";
                    xlc.Roles = ";Xử lý chính;";
                    clear(rtvUserByPhongBan);
                    loadTreeView(xlc);
                    rdXLC.Checked = false;
                    rdXLC.Enabled = false;
                    break;
                }
                case "Phối hợp":
                    // For multi-holder roles, each chosen person not already in the flow by NodeID
                    // is appended with its own loadTreeView call, so the tree is rebound once per
                    // person.
                    foreach (clsLuongXuLy item in canBoChon)
                    {
                        item.ParentNode = parent.NodeID;
                        if (!luongXuLy.Any(o => o.NodeID.Equals(item.NodeID)))
                        {
                            item.Title = item.Title + "(Phối hợp)";
                            item.RoleID = ";ph;";
                            item.Roles = ";Phối hợp;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(item);
                        }
                    }
                    break;
                case "Để biết":
                    foreach (clsLuongXuLy item in canBoChon)
                    {
                        item.ParentNode = parent.NodeID;
                        if (!luongXuLy.Any(o => o.NodeID.Equals(item.NodeID)))
                        {
                            item.Title = item.Title + "(Để biết)";
                            item.RoleID = ";db;";
                            item.Roles = ";Để biết;";
                            clear(rtvUserByPhongBan);
                            loadTreeView(item);
                        }
                    }
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Resets the flow to the root only, then reads the stored flow. If it has a "Phê duyệt" row,
    /// the result is the root plus that person relabelled directly under the root, so "X(Phê
    /// duyệt)" becomes "X(Người gửi)". If not, the stored XML is reloaded unchanged. Direction and
    /// chairing become available again either way.
    /// </summary>
    protected void hlLamLai_Click(object sender, EventArgs e)
    {
        loadTreeView(null);
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        clsLuongXuLy pheDuyet = XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy).FirstOrDefault(o => o.Title.Contains("Phê duyệt"));
        if (pheDuyet != null)
        {
            pheDuyet.Title = pheDuyet.Title.Replace("Phê duyệt", "Người gửi");
            pheDuyet.ParentNode = ";root;";
            loadTreeView(pheDuyet);
        }
        else
        {
            loadTreeViewFromXML(vb.LuongXuLy);
        }
        rbCD.Enabled = true;
        rdCT.Enabled = true;
    }

    /// <summary>
    /// Deletes a flow node together with its whole subtree. Children are removed first,
    /// depth-first, and each removal finds its row by exact title, then rebinds and stores the
    /// list.
    /// </summary>
    private void delNodeLuongXuLy(RadTreeNode selectedNode)
    {
        foreach (RadTreeNode child in selectedNode.Nodes)
        {
            delNodeLuongXuLy(child);
        }

        List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
        // When no title matches, FirstOrDefault gives null and List.Remove(null) simply returns
        // false.
        luongXuLy.Remove(luongXuLy.FirstOrDefault(o => o.Title == selectedNode.Text));
        rtvLuongXuLy.DataSource = luongXuLy;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session["LuongXuLy" + ViewState["_PageID"]] = luongXuLy;

        // With no direction row left, both direction and chairing are re-enabled and the "Người
        // gửi" row is selected. Otherwise only chairing is re-enabled and the direction row is
        // selected.
        clsLuongXuLy selected = luongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
        if (selected == null)
        {
            selected = luongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            rbCD.Enabled = rdCT.Enabled = true;
        }
        else
        {
            rdCT.Enabled = true;
        }
        if (selected != null)
        {
            RadTreeNode node = rtvLuongXuLy.FindNodeByText(selected.Title);
            if (node != null)
            {
                node.Selected = true;
            }
        }
    }

    /// <summary>
    /// Deletes the currently selected flow node and everything under it.
    /// </summary>
    protected void hlXoaCB_Click(object sender, EventArgs e)
    {
        try
        {
            delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
        }
        catch (Exception)
        {
        }
    }

    protected void hlDoiXuLy_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Sets each flow node's icon from its RoleID. The root icon overrides any role icon. Titles
    /// containing "Ý kiến:" get the "orange" CSS class. TrangThai becomes the tooltip. The current
    /// user's own node is expanded along with its ancestors.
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
        if (item.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }

    /// <summary>
    /// Walks up through the parents until level 0, expanding each node, so the user's node is
    /// visible in a collapsed tree.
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
    /// Adds people as soon as a staff node is checked. The role is chosen like the add button,
    /// minus approval and plus an explicit "Để biết" button, with the last checked button winning.
    /// Unlike the button, it needs no selected flow node, because addToNode has fallback parenting.
    /// </summary>
    protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
    {
        lblStatus.Visible = false;
        List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
        List<clsLuongXuLy> canBoChon = getSelectedCB();
        if (canBoChon.Count < 1)
        {
            return;
        }

        string parentText = "Luồng xử lý";
        string vaiTro = "Để biết";
        if (rbCD.Checked)
        {
            if (luongXuLy.Any(o => o.Title.Contains("Chỉ đạo")))
            {
                lblStatus.Text = "Đã có người chỉ đạo";
                lblStatus.Visible = true;
                return;
            }
            vaiTro = "Chỉ đạo";
        }
        if (rdCT.Checked)
        {
            if (luongXuLy.Any(o => o.Title.Contains("Chủ trì")))
            {
                lblStatus.Text = "Đã có người chủ trì";
                lblStatus.Visible = true;
                return;
            }
            vaiTro = "Chủ trì";
        }
        if (rdXLC.Checked)
        {
            if (luongXuLy.Any(o => o.Title.Contains("Xử lý chính")))
            {
                lblStatus.Text = "Đã có người xử lý chính";
                lblStatus.Visible = true;
                return;
            }
            vaiTro = "Xử lý chính";
        }
        if (rdPH.Checked)
        {
            vaiTro = "Phối hợp";
        }
        if (rdpDeBiet.Checked)
        {
            vaiTro = "Để biết";
        }

        // Unchecks the staff tree before adding, so the next check starts from an empty selection.
        clear(rtvUserByPhongBan);
        // When one chosen row's NodeID is exactly "DVTT", the other rows are added only for "Phối
        // hợp" or "Để biết". Otherwise only the first chosen row is added.
        if (canBoChon.Any(o => o.NodeID == "DVTT"))
        {
            foreach (clsLuongXuLy item in canBoChon)
            {
                if (item.NodeID != "DVTT")
                {
                    if (vaiTro == "Phối hợp" || vaiTro == "Để biết")
                    {
                        addToNode(item, vaiTro, parentText);
                    }
                }
            }
        }
        else
        {
            addToNode(canBoChon.FirstOrDefault(), vaiTro, parentText);
        }
    }

    /// <summary>
    /// Changing the role button unchecks every staff node, so people checked under the previous
    /// role are not added again under the new one.
    /// </summary>
    protected void rdPH_Click(object sender, EventArgs e)
    {
        clear(rtvUserByPhongBan);
    }

    protected void rdpDeBiet_Click(object sender, EventArgs e)
    {
        clear(rtvUserByPhongBan);
    }

    protected void rbCD_Click(object sender, EventArgs e)
    {
        clear(rtvUserByPhongBan);
    }

    protected void rdXLC_Click(object sender, EventArgs e)
    {
        clear(rtvUserByPhongBan);
    }

    protected void rdCT_Click(object sender, EventArgs e)
    {
        clear(rtvUserByPhongBan);
    }

    /// <summary>
    /// FullPath joins the node texts with "/", so a path without "/" marks a top-level department.
    /// Checking the box checks only those departments, while unchecking it clears every node.
    /// </summary>
    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllLXL.Checked)
        {
            foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
            {
                if (!node.FullPath.Contains("/"))
                {
                    node.Checked = true;
                }
            }
        }
        else
        {
            foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
            {
                node.Checked = false;
            }
        }
    }

    /// <summary>
    /// Rebuilds the staff tree with the new department filter and replaces the staff list held in
    /// Session.
    /// </summary>
    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindCanBoTree();
    }
}
