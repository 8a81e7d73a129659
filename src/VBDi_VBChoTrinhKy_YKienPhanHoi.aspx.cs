/*
 * Records a feedback opinion on the outgoing document whose Id arrives in the query string, and
 * lets the user edit that document's processing-flow tree before saving. On first load the page
 * builds a department-and-staff picker tree and a flow tree, and keeps both lists in Session under
 * keys ending in a random per-page id held in ViewState. The add, delete and reset postbacks all
 * edit that same Session list. Submit checks permission, serializes the flow, appends a log entry
 * and an opinion entry, saves uploads to a year/month folder and commits once. Page_Load must run
 * before submit because it computes the upload paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Telerik.Web.UI;
using System.Xml;
using System.Data.Linq;
using System.IO;
using VOfficeProject;

public partial class VBDi_VBChoTrinhKy_YKienPhanHoi : System.Web.UI.Page
{

    /// <summary>
    /// Created in Page_Load on every request and used by the loading and tree handlers; the submit
    /// handler opens its own context instead.
    /// </summary>
    DataClassesDataContext db;
    public static string folderPath = "VanBanDinqtfile";
    /// <summary>
    /// Physical upload root. Page_Load extends it with year and month subfolders. A field
    /// initializer runs once per page instance, so the appends do not build up across postbacks.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
    /// <summary>
    /// Virtual counterpart of des. Page_Load turns it into a form like
    /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/", and that value is stored as each
    /// file's link path.
    /// </summary>
    public string resultPath = "/Uploads/";
    protected void Page_Load(object sender, EventArgs e)
    {
        resultPath = resultPath + folderPath;
        des = des + DateTime.Now.Year;
        //create Year folder if it doesn't exist
        if (!Directory.Exists(des))
        {
            // Creating the year folder first lets the month folder below be created inside it.
            // Month is not zero-padded, so March gives a folder named "3".
            Directory.CreateDirectory(des);
        }

        //then create Month Folder in Year folder if it doesn't exist
        des = des + @"\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }

        // Must name the same folder as des. It ends with "/", so the file names appended at submit
        // form a complete link without adding a separator.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        db = new DataClassesDataContext();
        if (IsPostBack == false)
        {
            // The random id keys the Session lists, so two copies of this popup open in one
            // session keep separate flows. Keeping it in ViewState lets every postback find the
            // same lists again.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();               // Load chi tiet van ban trinh ky
        }
    }
    /// <summary>
    /// Fills the picker trees and the document header. It ends by building the initial flow with
    /// loadTreeView(null), so the flow starts from the stored document rather than from any earlier
    /// edits.
    /// </summary>
    private void loadDetail()
    {
        #region "Danh sách Users"

        List<clsUsers> lstUsers = new List<clsUsers>();
        // Matches people by substring of the PhongBan text, so anyone whose department list
        // contains that entry is included.
        var Users = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
        var dmChucVu = db.DM_ChucVus;
        foreach (var user in Users)
        {
            clsUsers u = new clsUsers();
            u.UserName = user.MaDanhBa;
            u.TenTaiKhoan = user.HoVaTen;

            string cv_temp = "-";
            // ChucVu is read as ';'-separated entries whose first '#' part is a position id looked
            // up in DM_ChucVus. For "3#x;5#y;" with codes GD and PGD, cv_temp becomes "-GD,PGD,",
            // and the trim at the next step gives "-GD,PGD". With no entries, "-" trims to "".
            foreach (string cv in user.ChucVu.Split(';'))
            {
                if ((cv != null) && (cv != ""))
                {
                    string[] mChuVu = cv.Split('#');
                    cv_temp = cv_temp + dmChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            cv_temp = cv_temp.Substring(0, cv_temp.Length - 1);
            u.TenTaiKhoan = u.TenTaiKhoan + cv_temp;

            lstUsers.Add(u);
        }



        #endregion

        #region "Users"
        // `TrangThai != true` keeps records whose TrangThai is false or null.
        var dmDanhBa = from o in db.DanhBas.Where(o => o.TrangThai != true).OrderBy(o => o.HoVaTen) select o;
        rcbSelectUser.DataSource = dmDanhBa;
        rcbSelectUser.DataValueField = "MaDanhBa";
        rcbSelectUser.DataTextField = "HoVaTen";
        rcbSelectUser.DataBind();

        var cv2 = from o in db.DanhBas select o;
        var phongban = from o in db.DM_PhongBans select o;
        var currentUser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);


        List<clsCanBoXuLyTreeNode> lstWorkflow = new List<clsCanBoXuLyTreeNode>();
        List<clsCanBoXuLyTreeNode> lstWorkflow2 = new List<clsCanBoXuLyTreeNode>();
        // One top-level node per department. NodeID is the department id as text, and LienHe holds
        // the contact name that getSelectedCB later resolves.
        foreach (DM_PhongBan pb in phongban)
        {
            clsCanBoXuLyTreeNode it = new clsCanBoXuLyTreeNode();
            it.NodeID = pb.Id + "";
            it.NodeTitle = pb.TenPhongBan;
            it.LienHe = pb.TenNguoiLienHe;
            lstWorkflow.Add(it);
        }

        // A synthetic group node with the fixed id "DVTT". In getSelectedCB, checking it expands
        // to every person listed under it.
        clsCanBoXuLyTreeNode it2 = new clsCanBoXuLyTreeNode();
        it2.NodeID = "DVTT";
        it2.NodeTitle = "Các đơn vị trực thuộc cục IXVORIA";
        it2.LienHe = "10";
        lstWorkflow.Add(it2);


        dmChucVu = db.DM_ChucVus;
        foreach (clsCanBoXuLyTreeNode p1 in lstWorkflow)
        {
            // A person is attached under each department whose title appears in their PhongBan
            // text. Someone listed in two departments therefore appears twice with the same
            // NodeID.
            foreach (DanhBa d in cv2)
            {
                if (d.PhongBan != null && d.PhongBan.Contains(p1.NodeTitle))
                {
                    clsCanBoXuLyTreeNode it1 = new clsCanBoXuLyTreeNode();
                    it1.NodeID = d.MaDanhBa;
                    it1.NodeTitle = d.HoVaTen;
                    if (d.ChucVu != null)
                    {
                        string[] arrCV = d.ChucVu.Split(';');
                        // Only the first position entry is shown. An empty first segment (length
                        // 0) leaves the name without a suffix.
                        if (arrCV[0].Count() > 0)
                        {
                            string[] arrCVID = arrCV[0].Split('#');
                            it1.NodeTitle = it1.NodeTitle + " - " + dmChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCVID[0])).MaChucVu;
                        }
                    }
                    it1.ParentNode = p1.NodeID + "";
                    lstWorkflow2.Add(it1);
                }
            }
        }

        // Staff rows are appended after all departments. The tree links them through ParentNode,
        // not through list order.
        foreach (var item in lstWorkflow2)
        {
            lstWorkflow.Add(item);
        }

        rtvUserByPhongBan.DataSource = lstWorkflow;
        rtvUserByPhongBan.DataTextField = "NodeTitle";
        rtvUserByPhongBan.DataFieldID = "NodeID";
        rtvUserByPhongBan.DataFieldParentID = "ParentNode";
        rtvUserByPhongBan.DataBind();




        // Kept for getSelectedCB, which maps checked picker nodes back to these rows by title and
        // id.
        Session["UserByPhongBan" + this.ViewState["_PageID"]] = lstWorkflow;
        #endregion
        #region "Load Lưu thông tin luồng xử lý"
        // Convert.ToInt32 of a missing query value returns 0.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        if (detail.TrichYeu != null && detail.TrichYeu != "")
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        else
        {
            lblTrichYeu.Text = "n/a";
        }

        var loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);

        var vbf = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
        string attach = null;
        foreach (var f in vbf)
        {
            // Each attachment becomes an HTML-encoded link followed by a comma, so the label text
            // ends with a trailing comma.
            attach = attach + @"<a href='" + HttpUtility.HtmlEncode(f.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(f.Name) + "</a>" + ",";
        }
        if (vbf != null)
        { lblDinhKem.Text = attach; }
        else { lblDinhKem.Text = "n/a"; }

        loadTreeView(null);
        #endregion
    }
    /// <summary>
    /// Appends one row to the Session flow list and rebinds the tree. A null row instead starts a
    /// new list holding only the root. Afterwards it selects the first "Chủ trì" node, or else the
    /// "Người gửi" node, so that later additions attach under it by default.
    /// </summary>
    private void loadTreeViewAdd(clsLuongXuLy row)
    {

        List<clsLuongXuLy> cls = null;
        if (row == null)
        {
            cls = new List<clsLuongXuLy>();
            row = new clsLuongXuLy();
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            cls.Add(row);
        }
        else
        {
            // The Session list is changed in place, so callers that already hold it (such as
            // hlThemCB_Click) see the new row at once.
            cls = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            cls.Add(row);
        }

        rtvLuongXuLy.DataSource = cls;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + this.ViewState["_PageID"]] = cls;

        clsLuongXuLy a = cls.FirstOrDefault(o => o.Title.Contains("Chủ trì"));
        if (a == null)
        {
            a = cls.FirstOrDefault(o => o.Title.Contains("Người gửi"));

        }
        if (a != null)
        {
            // FindNodeByText needs the exact node text, so the title stored in the list must equal
            // the bound node text.
            RadTreeNode nodeChild = rtvLuongXuLy.FindNodeByText(a.Title);
            if (nodeChild != null)
            {
                nodeChild.Selected = true;
            }
        }


    }
    /// <summary>
    /// Builds the flow list. Given XML, each LuongXuLy element becomes a row, and each non-empty
    /// DaDoc, DaChoYKien, TrangThai or CongViec value also becomes a child row beneath it. Given
    /// null, it builds a fresh flow: root, the current user as sender, the document's original
    /// sender as lead, and the document creator as a cooperating participant.
    /// </summary>
    private void loadTreeView(string xmlString)
    {

        List<clsLuongXuLy> cls = new List<clsLuongXuLy>();


        if (xmlString != null)// Try to Load explicit xml luong xu ly , =null if it's the first one
        {

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xmlString);

            foreach (XmlNode xmlnode in xmldoc.SelectNodes("/DocumentElement/LuongXuLy"))
            {
                clsLuongXuLy row = new clsLuongXuLy();
                row.NodeID = xmlnode["NodeID"].InnerText;
                row.Title = xmlnode["Title"].InnerText;
                // Both checks are needed: the indexer returns null for a missing element, and
                // IsEmpty is true for a self-closing element such as <ParentNode />.
                if (xmlnode["ParentNode"] != null && !xmlnode["ParentNode"].IsEmpty)
                {
                    row.ParentNode = xmlnode["ParentNode"].InnerText;
                }
                if (xmlnode["RoleID"] != null && !xmlnode["RoleID"].IsEmpty)
                {
                    row.RoleID = xmlnode["RoleID"].InnerText;
                }
                if (xmlnode["Roles"] != null && !xmlnode["Roles"].IsEmpty)
                {
                    row.Roles = xmlnode["Roles"].InnerText;
                }
                if (xmlnode["DaDoc"] != null && !xmlnode["DaDoc"].IsEmpty)
                {
                    row.DaDoc = xmlnode["DaDoc"].InnerText;
                    // Example: NodeID ";u1;" with DaDoc "read" adds a child row with id
                    // ";u1;DaDoc" and title "read".
                    var kd = newItem(row.NodeID + "DaDoc", row.DaDoc, row.NodeID);
                    cls.Add(kd);
                }
                if (xmlnode["DaChoYKien"] != null && !xmlnode["DaChoYKien"].IsEmpty)
                {
                    row.DaChoYKien = xmlnode["DaChoYKien"].InnerText;
                    var kd = newItem(row.NodeID + "DaChoYKien", row.DaChoYKien, row.NodeID);
                    cls.Add(kd);
                }

                if (xmlnode["TrangThai"] != null && !xmlnode["TrangThai"].IsEmpty)
                {
                    row.TrangThai = xmlnode["TrangThai"].InnerText;
                    var kd = newItem(row.NodeID + "TrangThai", row.TrangThai, row.NodeID);
                    cls.Add(kd);
                }
                if (xmlnode["CongViec"] != null && !xmlnode["CongViec"].IsEmpty)
                {
                    row.CongViec = xmlnode["CongViec"].InnerText;
                    var kd = newItem(row.NodeID + "CongViec", row.CongViec, row.NodeID);
                    cls.Add(kd);
                }

                cls.Add(row);
            }
        }
        else
        {// First luong xu ly, create root node

            clsLuongXuLy row = new clsLuongXuLy();
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            cls.Add(row);

            clsLuongXuLy node2 = new clsLuongXuLy();
            node2.NodeID = ";" + User.Identity.Name + ";";
            node2.ParentNode = row.NodeID;
            // The current user must have a DanhBa record; otherwise FirstOrDefault yields null and
            // reading HoVaTen throws.
            node2.Title = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name).HoVaTen + "(Người gửi)";
            cls.Add(node2);


            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            #region Change clsVBDi to clsLuongXuLy format
            // Takes the first row of the stored flow marked as sender and re-labels it as lead
            // under the current user. For example, "Nguyen A(Người gửi)" becomes "Nguyen A(Chủ
            // trì)".
            var a = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy).FirstOrDefault(o => o.Title.Contains("(Người gửi)"));
            if (a != null)
            {
                a.Title = a.Title.Replace("(Người gửi)", "(Chủ trì)");
                a.ParentNode = node2.NodeID;
                a.RoleID = ";ct;";
                a.Roles = ";Chủ trì;";
                cls.Add(a);

                clsLuongXuLy node = new clsLuongXuLy();
                // The document creator is placed under the lead row, and again needs a DanhBa
                // record for the name lookup.
                node.NodeID = ";" + detail.NguoiTao + ";";
                node.ParentNode = a.NodeID;
                node.Title = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == detail.NguoiTao).HoVaTen + "(Phối hợp)";
                node.RoleID = ";ph;";
                node.Roles = ";Phối hợp;";
                cls.Add(node);
            }
            #endregion
        }

        rtvLuongXuLy.DataSource = cls;
        rtvLuongXuLy.DataBind();
        // Same selection rule as loadTreeViewAdd: prefer the lead, else the sender.
        var b = cls.FirstOrDefault(o => o.Title.Contains("Chủ trì"));
        if (b == null)
        {
            b = cls.FirstOrDefault(o => o.Title.Contains("Người gửi"));

        }
        if (b != null)
        {
            RadTreeNode nodeChild = rtvLuongXuLy.FindNodeByText(b.Title);
            if (nodeChild != null)
            {
                nodeChild.Selected = true;
            }
        }

        rtvLuongXuLy.ExpandAllNodes();

        // Replaces whatever flow was stored for this page id, which is how hlLamLai_Click resets
        // the edits.
        Session["LuongXuLy" + this.ViewState["_PageID"]] = cls;


    }
    clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy row = new clsLuongXuLy();
        row.NodeID = NodeID;
        row.Title = Title;
        row.ParentNode = ParentNode;
        return row;
    }

    // Hàm post Luồng xử lý

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Response.Redirect(string) ends the response, so nothing below runs without a stored
        // flow.
        if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
        {
            Response.Redirect("/PopupSorry.aspx");
        }
        DataClassesDataContext db1 = new DataClassesDataContext();
        #region "Lưu luồng xử lý"
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDi_garlero detail = db1.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        // Only the document's signer, or a member of one of the three named groups, may submit.
        // Anyone else is redirected before any change is made.
        if (detail.NguoiKy != User.Identity.Name && !new clsSession().getGroupsByUserName(User.Identity.Name).Any(g => g.Name == "Văn thư" || g.Name == "CVP" || g.Name == "PCVP"))
        {
            Response.Redirect("/NotPermission.html");
        }
        detail.TrangThai = 2; // Da dong y
        detail.DanhSachNguoiXem = "";
        detail.DanhSachNguoiDangXuLy = "";
        detail.DanhSachNguoiKhongXuLy = "";

        List<clsLuongXuLy> cls = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];

        // NhomXuLyTiep is rebuilt from scratch from the flow rows in the loop below.
        detail.NhomXuLyTiep = "";
        clsNhatKy node = new clsNhatKy();

        // The row whose NodeID contains the user name receives the opinion text and a timestamp.
        // Every row adds "Title-id;" to the log's NhomXuLy. Every row except the root adds its id
        // to NhomXuLyTiep; for example ";u1;" contributes "u1;", and a child row ";u1;DaDoc"
        // contributes "u1DaDoc;".
        foreach (clsLuongXuLy row in cls)
        {
            if (row.NodeID.Contains(User.Identity.Name) && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                row.DaChoYKien = txtYKienXuLy.Text;
                row.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            node.NhomXuLy = node.NhomXuLy + row.Title + "-" + row.NodeID.Replace(";", "") + ";";
            if (!row.NodeID.Contains("root")) detail.NhomXuLyTiep += row.NodeID.Replace(";", "") + ";";
        }

        // A row whose id is only semicolons contributes a bare ";", which creates ";;". A single
        // Replace pass collapses each such pair, so ";;;" becomes ";;".
        detail.NhomXuLyTiep = detail.NhomXuLyTiep.Replace(";;", ";");
        detail.NhomXem = User.Identity.Name + ";";
        detail.DanhSachNguoiChuaXuLy = detail.NhomXuLyTiep;

        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(cls);
        #endregion
        #region "Lưu nhật ký"
        List<clsNhatKy> ListNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        #endregion

        #region "File đính kèm"


        // New file rows get ids counting up from the current maximum. With a maximum of 41 and two
        // uploads, the ids are 42 and 43; with an empty table they start at 1.
        long m = 0;
        if (db1.VanBanDinqtfiles.Count() > 0)
        {
            m = db1.VanBanDinqtfiles.Max(o => o.Id);
        }
        foreach (UploadedFile file in rauFiles.UploadedFiles)
        {
            int exp = 0;
            string path = Server.MapPath("~" + resultPath);
            string result = Path.Combine(path, file.GetNameWithoutExtension() + file.GetExtension());
            string name = file.GetNameWithoutExtension() + file.GetExtension();
            // Avoids overwriting existing files. If "a.pdf" exists the file becomes "a_1.pdf",
            // then "a_2.pdf", and so on; the stored name follows the chosen file name.
            while (File.Exists(result))
            {
                exp++;
                result = Path.Combine(path, file.GetNameWithoutExtension() + "_" + exp + file.GetExtension());
                name = file.GetNameWithoutExtension() + "_" + exp + file.GetExtension();
            }
            // The file is written to disk at once, while its database row is only committed at
            // SubmitChanges below.
            file.SaveAs(result); //full path

            VanBanDinqtfile row = new VanBanDinqtfile();
            row.Id = m + 1;
            ++m;
            row.Name = name;
            row.VanBanFileId = detail.Id;
            row.Path = resultPath + name; //db1 saved path     
            db1.VanBanDinqtfiles.InsertOnSubmit(row);

            // Collects the saved names as a comma-separated list with a trailing comma. The
            // opinion entry reuses it.
            node.ATT = node.ATT + name + ",";
        }


        #endregion

        #region ""Lưu nhật ký xử lý"
        // STT is the 1-based position of the new log entry.
        node.STT = Convert.ToString(ListNhatKy.Count() + 1);
        node.ID = Guid.NewGuid().ToString();
        // The current account must exist in Users; otherwise the name lookup dereferences null.
        node.User = db1.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        node.UserName = User.Identity.Name;
        node.Time = DateTime.Now;
        node.Title = "Ý kiến phản hồi";
        node.Body = "Ý kiến phản hồi " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

        ListNhatKy.Add(node);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(ListNhatKy);
        #endregion

        #region "Lưu ý Kiến giải quyết"
        List<clsYKienXuLy> YKienXuLy_List = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
        clsYKienXuLy row_YKienXuLy = new clsYKienXuLy();
        row_YKienXuLy.STT = (YKienXuLy_List.Count() + 1).ToString();
        row_YKienXuLy.Id = Guid.NewGuid().ToString();
        row_YKienXuLy.User = db1.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        row_YKienXuLy.UserName = User.Identity.Name;
        row_YKienXuLy.Time = DateTime.Now;
        row_YKienXuLy.Title = "Ý kiến phản hồi " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        row_YKienXuLy.Body = txtYKienXuLy.Text;
        row_YKienXuLy.ATT = node.ATT;
        YKienXuLy_List.Add(row_YKienXuLy);
        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKienXuLy_List);

        #endregion

        // One commit writes the document changes and every new file row together.
        db1.SubmitChanges();
        // Registers a client call to CloseAndRebind, which runs when the response loads.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
    /// <summary>
    /// Hides the delete button for the root and for its direct children, so only deeper nodes can
    /// be removed. For the root, the first test succeeds before ParentNode is read.
    /// </summary>
    protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        if (rtvLuongXuLy.SelectedNode.Text.Contains("Luồng xử lý") || rtvLuongXuLy.SelectedNode.ParentNode.Text.Contains("Luồng xử lý"))
        {
            hlXoaCB.Visible = false;
        }
        else
        {
            hlXoaCB.Visible = true;
        }
    }
    /// <summary>
    /// Each uncheck removes that node from CheckedNodes, so repeatedly taking index 0 works through
    /// the whole collection.
    /// </summary>
    public void clear(RadTreeView mTreeView)
    {

        while (mTreeView.CheckedNodes.Count > 0)
        {

            mTreeView.CheckedNodes[0].Checked = false;

        }

    }
    /// <summary>
    /// Turns checked picker nodes into flow rows. A two-level path such as "Dept/Nguyen B - GD"
    /// uses the person segment; a top-level node uses its own text. A title matches the first
    /// picker row with that text. If that row has a non-empty LienHe, it is replaced by the row
    /// whose NodeID equals LienHe. Checking both a department and its members can yield repeats,
    /// which the caller filters by title.
    /// </summary>
    private List<clsLuongXuLy> getSelectedCB()
    {
        List<clsLuongXuLy> kq = new List<clsLuongXuLy>();
        List<clsCanBoXuLyTreeNode> cbList = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + this.ViewState["_PageID"]];


        foreach (RadTreeNode ReportTypeNode2 in rtvUserByPhongBan.CheckedNodes)
        {
            String NodeText = null;
            if (ReportTypeNode2.FullPath.Contains("/"))
            {
                string[] arr = ReportTypeNode2.FullPath.Split('/');
                NodeText = arr[1];
            }
            else { NodeText = ReportTypeNode2.FullPath; }
            if (NodeText == "Các đơn vị trực thuộc cục IXVORIA")
            {
                // The group node expands to every row parented under "DVTT", each wrapped as
                // ";id;".
                foreach (clsCanBoXuLyTreeNode item in cbList.Where(o => o.ParentNode == "DVTT"))
                {
                    clsLuongXuLy a = new clsLuongXuLy();
                    a.NodeID = ";" + item.NodeID + ";";
                    a.Title = item.NodeTitle;
                    kq.Add(a);
                }
            }
            else
            {
                var canbo = cbList.FirstOrDefault(o => o.NodeTitle == NodeText);
                if (canbo.LienHe != null && canbo.LienHe != "")
                {
                    canbo = cbList.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                }
                clsLuongXuLy a = new clsLuongXuLy();
                a.NodeID = ";" + canbo.NodeID + ";";
                a.Title = canbo.NodeTitle;
                kq.Add(a);
            }
        }
        return kq;
    }
    /// <summary>
    /// Adds the selected people under the selected flow node. The role defaults to "Để biết". The
    /// lead radio is refused when any lead already exists and otherwise labels people "(Xử lý
    /// chính)"; the cooperation radio overrides both.
    /// </summary>
    protected void hlThemCB_Click(object sender, EventArgs e)
    {
        List<clsLuongXuLy> cls = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];

        List<clsLuongXuLy> selectedCB = getSelectedCB();

        if (selectedCB.Count < 1)
        {
            return;
        }

        // Requires a selected flow node; its title is looked up in the list to find the parent id.
        string lxlParentText = rtvLuongXuLy.SelectedNode.Text;
        var lxlParent = cls.FirstOrDefault(o => o.Title == lxlParentText);

        String type = "Để biết";

        if (rdCT.Checked)
        {
            if (cls.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
            {
                return;
            }
            type = "Chủ trì";
        }


        if (rdPH.Checked)
        {
            type = "Phối hợp";
        }

        switch (type)
        {

            case "Phối hợp":
                foreach (var item in selectedCB)
                {
                    item.ParentNode = lxlParent.NodeID;
                    // A person is skipped when any existing title already contains their plain
                    // title. Because loadTreeViewAdd adds to this same list object, a repeat
                    // within one selection is skipped too.
                    if (cls.Where(o => o.Title.Contains(item.Title)).Count() <= 0)
                    {
                        item.Title = item.Title + "(Phối hợp)";
                        item.RoleID = ";ph;";
                        item.Roles = ";Phối hợp;";
                        clear(rtvUserByPhongBan);
                        loadTreeViewAdd(item);
                    }

                }
                break;
            case "Chủ trì":
            case "Xử lý chính":
                foreach (var item in selectedCB)
                {
                    item.ParentNode = lxlParent.NodeID;
                    if (cls.Where(o => o.Title.Contains(item.Title)).Count() <= 0)
                    {
                        item.Title = item.Title + "(Xử lý chính)";
                        item.RoleID = ";xlc;";
                        item.Roles = ";Xử lý chính;";
                        clear(rtvUserByPhongBan);
                        loadTreeViewAdd(item);
                    }
                }
                break;

            case "Để biết":
                foreach (var item in selectedCB)
                {
                    item.ParentNode = lxlParent.NodeID;
                    if (cls.Where(o => o.Title.Contains(item.Title)).Count() <= 0)
                    {
                        item.Title = item.Title + "(Để biết)";
                        item.RoleID = ";db;";
                        item.Roles = ";Để biết;";
                        clear(rtvUserByPhongBan);
                        loadTreeViewAdd(item);
                    }

                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Rebuilds the initial flow from the stored document, dropping unsaved edits for this page id.
    /// </summary>
    protected void hlLamLai_Click(object sender, EventArgs e)
    {
        loadTreeView(null);
    }

    /// <summary>
    /// Removes the node's descendants and then the node itself, matching each by title. When a
    /// title is not found, Remove receives null and the list is unchanged.
    /// </summary>
    private void delNodeLuongXuLy(RadTreeNode selectedNode)
    {
        List<clsLuongXuLy> cls = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];

        // if chilnode count >0 remove child node
        foreach (RadTreeNode childNode in selectedNode.GetAllNodes())
        {

            cls.Remove(cls.FirstOrDefault(o => o.Title == childNode.Text));
        }

        // end if chilnode count>0
        cls.Remove(cls.FirstOrDefault(o => o.Title == (selectedNode.Text)));
        rtvLuongXuLy.DataSource = cls;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + this.ViewState["_PageID"]] = cls;
    }
    //Xoa điểm trong luoong xu ly
    protected void hlXoaCB_Click(object sender, EventArgs e)
    {
        delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
    }

    /// <summary>
    /// Works like loadTreeView's XML branch, but reads lowercase "luongxuly" elements and requires
    /// every child element to be present. With null, only the root row enters the list. It does not
    /// select a node.
    /// </summary>
    private void loadTreeViewFromXML(string xmlString)
    {

        List<clsLuongXuLy> cls = new List<clsLuongXuLy>();


        if (xmlString != null)// Try to Load explicit xml luong xu ly , =null if it's the first one
        {

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xmlString);

            foreach (XmlNode xmlnode in xmldoc.SelectNodes("/DocumentElement/luongxuly"))
            {
                clsLuongXuLy row = new clsLuongXuLy();
                row.NodeID = xmlnode["NodeID"].InnerText;
                row.Title = xmlnode["Title"].InnerText;
                if (!xmlnode["ParentNode"].IsEmpty)
                {
                    row.ParentNode = xmlnode["ParentNode"].InnerText;
                }
                if (!xmlnode["RoleID"].IsEmpty)
                {
                    row.RoleID = xmlnode["RoleID"].InnerText;
                }
                if (!xmlnode["Roles"].IsEmpty)
                {
                    row.Roles = xmlnode["Roles"].InnerText;
                }
                if (!xmlnode["DaDoc"].IsEmpty)
                {
                    row.DaDoc = xmlnode["DaDoc"].InnerText;
                    var kd = newItem(row.NodeID + "DaDoc", row.DaDoc, row.NodeID);
                    cls.Add(kd);
                }
                if (!xmlnode["DaChoYKien"].IsEmpty)
                {
                    row.DaChoYKien = xmlnode["DaChoYKien"].InnerText;
                    var kd = newItem(row.NodeID + "DaChoYKien", row.DaChoYKien, row.NodeID);
                    cls.Add(kd);
                }
                if (!xmlnode["TrangThai"].IsEmpty)
                {
                    row.TrangThai = xmlnode["TrangThai"].InnerText;
                    var kd = newItem(row.NodeID + "TrangThai", row.TrangThai, row.NodeID);
                    cls.Add(kd);
                }
                if (!xmlnode["CongViec"].IsEmpty)
                {
                    row.CongViec = xmlnode["CongViec"].InnerText;
                    var kd = newItem(row.NodeID + "CongViec", row.CongViec, row.NodeID);
                    cls.Add(kd);
                }
                cls.Add(row);
            }
        }
        else
        {// First luong xu ly, create root node

            clsLuongXuLy row = new clsLuongXuLy();
            row.NodeID = ";root;";
            row.Title = "Luồng xử lý";
            cls.Add(row);

            clsLuongXuLy node2 = new clsLuongXuLy();
            node2.NodeID = ";" + User.Identity.Name + ";";
            node2.ParentNode = ";root;";

        }

        rtvLuongXuLy.DataSource = cls;
        rtvLuongXuLy.DataBind();

        rtvLuongXuLy.ExpandAllNodes();

        Session["LuongXuLy" + this.ViewState["_PageID"]] = cls;
    }
    /// <summary>
    /// Sets each bound node's icon from its RoleID, with the root's icon overriding the rest.
    /// Titles containing "Ý kiến:" get the orange class, a status becomes the tooltip, and the
    /// current user's nodes are expanded up to the root.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {

        clsLuongXuLy node = (clsLuongXuLy)e.Node.DataItem;

        e.Node.EnableContextMenu = false;


        switch (node.RoleID)
        {
            case ";db;":
                e.Node.ImageUrl = @"/images/Tree/chutri1.png";
                break;
            case ";ph;":
                e.Node.ImageUrl = @"/images/Tree/phoihop1.png";
                break;
            case ";Kiểm tra;":
            case ";xlc;":
                e.Node.ImageUrl = @"/images/Tree/xuly.png";
                break;
            case ";ct;":
            case "ct":
                e.Node.ImageUrl = @"/images/Tree/chutri.png";
                break;
            case ";cd;":
            case ";Phê duyệt;":
            case ";Ký duyệt;":
            case ";Giao việc;":
                e.Node.ImageUrl = @"/images/Tree/chidao.png";
                break;
            default:
                break;
        }
        if (node.NodeID == ";root;")
        {
            e.Node.ImageUrl = @"/images/Tree/allCategories.gif";
        }
        // Set color for yiket
        if (node.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        if (node.TrangThai != null)
        {
            e.Node.ToolTip = node.TrangThai;
        }
        // expandNodeByUser
        if (node.NodeID.Contains(User.Identity.Name))
        {
            expandNodeByUser(e.Node);
        }
    }
    /// <summary>
    /// Walks parents upward until level 0, the top of the tree, so the user's node is visible.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
            expandNodeByUser(rtn.ParentNode);
    }
}
