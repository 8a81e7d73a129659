/*
 * Loads an existing outgoing document, chosen by the Id query-string value, into an edit form. The
 * user can change its summary, type, signing level, drafting department, signer and approver, and
 * attach files; the result is saved back. Page_Load prepares a year/month upload folder and the
 * data context, and on first load loadDetail fills the combos, the signer lists (through
 * bindRcbLD) and the processing-flow tree (through loadTreeView). The flow list is kept in Session
 * under a key suffixed with a random per-page token held in ViewState, so hlSubmit_Click can read
 * it back on postback. Combo selection events rebuild the signer lists or the tree. Saving
 * rewrites the history and comment XML, inserts file rows and resyncs the reply links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Linq;
using Telerik.Web.UI;
using VOfficeProject;
using System.Xml;

public partial class VBDi_TrinhLDPhong_CapNhat : System.Web.UI.Page
{
    /// <summary>
    /// Created in Page_Load on every request. hlSubmit_Click, bindRcbLD, bindRcBLDP and
    /// bindRCBLDPhong create their own local contexts instead, so they don't share this one's
    /// change tracking.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// Static, so it is shared by all requests. It feeds both the physical path des and the URL
    /// path resultPath, so changing it moves the uploads and the stored Path values together.
    /// </summary>
    public static string folderPath = "VanBanDinqtfile";
    /// <summary>
    /// Physical upload root, computed when the page object is constructed. Page_Load appends the
    /// year and then the month without zero padding, so month 5 ends in \5, not \05.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// URL form of the same folder. It starts with '/' so it can be stored in file rows and
    /// prefixed with '~' for Server.MapPath.
    /// </summary>
    public string resultPath = "/Uploads/";
    protected void Page_Load(object sender, EventArgs e)
    {
        // A new page object is created per request, so these fields start again from their
        // initializers. Appending here therefore doesn't accumulate across postbacks.
        resultPath += folderPath;

        des += DateTime.Now.Year.ToString();

        // Makes sure the year folder, and below it the month folder, exist before hlSubmit_Click
        // saves uploads into them.
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        des += "\\" + DateTime.Now.Month;

        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        // Must mirror des: same year and month, with '/' separators and a trailing slash so a file
        // name can be appended directly, giving for example
        // /Uploads/VanBanDinqtfile/<year>/5/report.pdf.
        resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        db = new DataClassesDataContext();

        if (!IsPostBack)
        {
            // The random token namespaces the Session key, so two tabs editing documents keep
            // separate flow lists; ViewState carries it across postbacks.
            ViewState["_PageID"] = new Random().Next().ToString();
            // Cleared here and refilled by loadTreeView at the end of loadDetail. hlSubmit_Click
            // redirects when this entry is missing.
            Session["LuongXuLy" + ViewState["_PageID"]] = null;

            loadDetail();

            this.Page.Title = "Cập nhật văn bản";
        }
    }
    /// <summary>
    /// Lookup combos are bound first, because selecting saved values needs their items present.
    /// rcbCapKy must be bound and selected before bindRcbLD, which reads its selected text.
    /// bindPhongSoanThao must run before bindRcbLD because the department-based branch reads
    /// rcbPhongSoanThao's selection.
    /// </summary>
    private void loadDetail()
    {
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();

        rcbCapKy.DataSource = db.DM_CapKies.OrderByDescending(o => o.ThuTu);
        rcbCapKy.DataValueField = "Id";
        rcbCapKy.DataTextField = "TenCapKy";
        rcbCapKy.DataBind();

        User u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
        // Id comes from the query string. A missing or non-numeric value throws here, and an
        // unknown Id leaves vbd null, so the following property read throws.
        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        txtTrichYeu.Text = vbd.TrichYeu;
        string vbln = vbd.VanBanLienQuan;
        // Records without a type fall back to the fixed item value "14".
        if (vbd.LoaiVanBanId != null)
        {
            rcbLoaiVanBan.SelectedValue = vbd.LoaiVanBanId.ToString();
        }
        else
        {
            rcbLoaiVanBan.SelectedValue = "14";
        }
        rcbCapKy.SelectedValue = vbd.CapKyId.ToString();
        bindPhongSoanThao();
        // The department is stored as display text rather than Id, so it is matched by text. If no
        // item matches, the user's own department preselected by bindPhongSoanThao stays selected.
        if (vbd.DonViSoanThao != null)
        {
            RadComboBoxItem rti = rcbPhongSoanThao.FindItemByText(vbd.DonViSoanThao);
            if (rti != null)
            {
                rti.Selected = true;
            }
        }

        bindRcbLD();
        // KyNhan holds the signer's full name (hlSubmit_Click writes HoVaTen into it), so items
        // are matched by text containment, and every matching item gets Selected. A null KyNhan
        // makes Contains throw.
        foreach (RadComboBoxItem rti in rcbLD.Items)
        {
            if (rti.Text.Contains(vbd.KyNhan))
            {
                rti.Selected = true;
            }

        }
        txtYKien.Text = vbd.GhiChu;
        // NguoiKy holds the account value saved from rcbLD; here it is matched by containment
        // against rcbLDP item values.
        foreach (RadComboBoxItem rti in rcbLDP.Items)
        {
            if (rti.Value.Contains(vbd.NguoiKy))
            {
                rti.Selected = true;
            }
        }
        // The stored XML rebuilds the saved flow. When it is null, loadTreeView builds a default
        // flow from the current user and rcbLDP's selection.
        loadTreeView(vbd.LuongXuLy);

        // Link rows take priority as the source of replied-to incoming documents. When they exist,
        // the visible text comes from the stored TraLoiCongVan and the hidden fields get the ids
        // joined by ';', so DenId 5 and 9 give "5;9".
        var lt = db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id);
        if (lt.Count() > 0)
        {
            txtTraLoiCongVan.Text = vbd.TraLoiCongVan;
            string temp1 = "";
            foreach (var id in lt)
            {
                temp1 += id.DenId + ";";
            } 
            // The Old copy lets hlSubmit_Click tell whether the user changed the reply list, and
            // rewrite the links only in that case.
            hdTraLoiCongVanList.Value = hdTraLoiCongVanListOld.Value = temp1.TrimEnd(';');
        }
        else
        {
            // Fallback for records without link rows: TraLoiCongVan is read as ';'-separated
            // incoming ids. Only a value containing ';' is parsed, and tokens that aren't numbers
            // are dropped by the empty catch.
            List<long> idList = new List<long>();
            if (vbd.TraLoiCongVan != null && vbd.TraLoiCongVan.Contains(";"))
            {
                foreach (var s in vbd.TraLoiCongVan.Split(';'))
                {
                    if (s.Length > 0)
                    {
                        try
                        {
                            idList.Add(Convert.ToInt32(s));
                        }
                        catch (Exception)
                        { }
                    }
                }

            }
            // The matching rows supply SoGhiSo for the visible text and Id for the hidden field.
            // Ids with no row contribute nothing.
            var lg = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));


            string temp = "";
            string temp1 = "";
            hdTraLoiCongVanList.Value = hdTraLoiCongVanListOld.Value = null;
            foreach (var vbdm in lg)
            {
                temp = temp + vbdm.SoGhiSo + ";";
                temp1 += vbdm.Id + ";";
            }

            temp1 = temp1.TrimEnd(';');
            temp = temp.TrimEnd(';');
            hdTraLoiCongVanList.Value = temp1;
            txtTraLoiCongVan.Text = temp;
            // When no replied-to document resolved, the checkbox is cleared, so hlSubmit_Click
            // won't require a reply list.
            if (temp.Length == 0)
            {
                chkIsTraLoiCongVan.Checked = false;
            }

        }
    }


    /// <summary>
    /// Removes the physical file first and then the row. The stored Path starts with '/', so "~" +
    /// Path maps to the site-relative file. An exception from File.Delete stops the method before
    /// the row is deleted.
    /// </summary>
    protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            GridDataItem item = e.Item as GridDataItem;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDinqtfile vbdf = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Id);
            System.IO.File.Delete(Server.MapPath("~" + vbdf.Path));
            db.VanBanDinqtfiles.DeleteOnSubmit(vbdf);
            db.SubmitChanges();
        }
    }

    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Attachments hang off the document through VanBanFileId, which hlSubmit_Click sets to the
        // document Id.
        rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
    }

    /// <summary>
    /// Builds the flat node list the tree binds to, with children linked through ParentNode. Ids
    /// are wrapped in semicolons, such as ";root;" or ";account;". The finished list is also put in
    /// Session for hlSubmit_Click.
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        List<clsLuongXuLy> lluongxuly = new List<clsLuongXuLy>();
        if (xmlString != null)
        {
            #region [Chuyen luong xu ly tu xml ra luong xu ly]
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

            xmlDoc.LoadXml(xmlString);
            // Each LuongXuLy element under DocumentElement becomes one node. NodeID and Title must
            // be present, or the indexer returns null and InnerText throws. ParentNode, RoleID and
            // Roles are optional and stay unset when absent or empty.
            System.Xml.XmlNodeList xNodes = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
            foreach (XmlNode xn in xNodes)
            {
                clsLuongXuLy luongxuly = new clsLuongXuLy();
                luongxuly.NodeID = xn["NodeID"].InnerText;
                luongxuly.Title = xn["Title"].InnerText;
                if (xn["ParentNode"] != null && !xn["ParentNode"].IsEmpty)
                {
                    luongxuly.ParentNode = xn["ParentNode"].InnerText;
                }

                if (xn["RoleID"] != null && !xn["RoleID"].IsEmpty)
                {
                    luongxuly.RoleID = xn["RoleID"].InnerText;
                }

                if (xn["Roles"] != null && !xn["Roles"].IsEmpty)
                {
                    luongxuly.Roles = xn["Roles"].InnerText;
                }

                lluongxuly.Add(luongxuly);
            }
            #endregion
        }
        else
        {
            #region [Dung trong truong hop cap nhat]

            //Nut goc
            clsLuongXuLy root = new clsLuongXuLy();
            // The default flow is root, then the current user as sender, then rcbLDP's selection
            // as approver with RoleID ";ct;", which hlSubmit_Click later copies into NguoiChuTri.
            // For account "abc" and approver "xyz" the ids are ";root;", ";abc;" and ";xyz;".
            root.NodeID = ";root;";
            root.Title = "Luồng xử lý";
            lluongxuly.Add(root);

            //Node nguoi gui

            clsLuongXuLy ngd = new clsLuongXuLy();
            ngd.NodeID = ";" + User.Identity.Name + ";";
            ngd.ParentNode = ";root;";
            User u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            ngd.Title = u.Name + "(Người gửi)";
            lluongxuly.Add(ngd);

            clsLuongXuLy cd = new clsLuongXuLy();
            cd.NodeID = ";" + rcbLDP.SelectedValue + ";";

            cd.ParentNode = ";" + User.Identity.Name + ";";
            cd.RoleID = ";ct;";
            cd.Roles = ";Phê duyệt;";
            cd.Title = rcbLDP.SelectedItem.Text + "(Phê duyệt)";
            lluongxuly.Add(cd);

            #endregion

        }
        // ExpandAllNodes runs after binding so every node is visible. rtvLuongXuLy_NodeDataBound
        // also expands the current user's branch during binding.
        rtvLuongXuLy.DataSource = lluongxuly;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        Session["LuongXuLy" + ViewState["_PageID"]] = lluongxuly;
    }
    /// <summary>
    /// Validates the input, then updates the document from the form and the session flow list. It
    /// saves uploads under unique names, appends one history entry and one comment entry, and
    /// commits. Last, it rewrites the reply links with direct SQL, which runs after SubmitChanges
    /// and outside it.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
        {
            lblStatus.Text = "Chưa nhập trích yếu";
            return;
        }

        if (rcbPhongSoanThao.SelectedValue == null || rcbPhongSoanThao.SelectedValue.Length == 0)
        {
            lblStatus.Text = "Chưa chọn phòng soạn thảo";
            lblStatus.Visible = true;
            return;
        }
        if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
        {
            Response.Redirect("/PopupSorry.aspx");
        }

        // Rereads the reply text from the raw posted form using the control's UniqueID, taking
        // whatever the browser posted for it.
        txtTraLoiCongVan.Text = Request.Form[txtTraLoiCongVan.UniqueID];

        if (chkIsTraLoiCongVan.Checked)
        {
            if (txtTraLoiCongVan.Text == null || txtTraLoiCongVan.Text.Length == 0)
            {
                lblStatus.Text = "Bạn chưa nhập trả lời công văn nào!";
                return;
            }
        }

        // This local context shadows the field. Every entity changed below must come from it,
        // because its SubmitChanges is the one that is called.
        DataClassesDataContext db = new DataClassesDataContext();

        #region [lay du lieu phia client]
        List<clsLuongXuLy> lluongxuly = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

        #endregion
        // Uses the first directory entry whose MaDanhBa contains the account name.
        DanhBa dbo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Contains(User.Identity.Name));
        if (dbo.PhongBan == null)
        {
            lblStatus.Text = "Tài khoản này không thuộc phòng ban";
            lblStatus.Visible = true;
            return;
        }
        #region [Cap nhat van ban]

        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        vbd.TrichYeu = txtTrichYeu.Text;

        // Reset so the processing group is rebuilt entirely from the flow nodes.
        vbd.NhomXuLyTiep = "";

        vbd.TraLoiCongVan = txtTraLoiCongVan.Text;

        #region [Cap nhat lich su]
        clsNhatKy nk = new clsNhatKy();

        foreach (clsLuongXuLy lxl in lluongxuly)
        {
            // Skips root and any node whose id contains "DaDoc".
            if (!lxl.NodeID.Contains("root") && !lxl.NodeID.Contains("DaDoc"))
            {
                if (lxl.RoleID == ";ct;")
                {
                    // The last ";ct;" node wins, with its semicolons stripped, so ";xyz;" gives
                    // "xyz".
                    vbd.NguoiChuTri = lxl.NodeID.Replace(";", "");
                }

                if (!lxl.NodeID.Contains("root"))
                {
                    // Ids already carry their delimiters. Appending ";abc;" and ";xyz;" yields
                    // ";abc;;xyz;", which the Replace below collapses to ";abc;xyz;".
                    vbd.NhomXuLyTiep += lxl.NodeID;
                    nk.NhomXuLy += lxl.Title+";";
                }
            }
        }

        #endregion
        vbd.NhomXuLyTiep = vbd.NhomXuLyTiep.Replace(";;", ";");
        vbd.NhomXem = User.Identity.Name + ";";
        vbd.DanhSachNguoiXem = User.Identity.Name + ";";
        vbd.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        // The not-yet-processed list is reset to the full processing group.
        vbd.DanhSachNguoiChuaXuLy = vbd.NhomXuLyTiep;

        vbd.CapKyId = Convert.ToInt32(rcbCapKy.SelectedValue);

        vbd.NguoiKy = rcbLD.SelectedValue;
        vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lluongxuly);
        // KyNhan stores the signer's full name, looked up by exact account match. loadDetail
        // matches it back against rcbLD item texts.
        vbd.KyNhan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(rcbLD.SelectedValue)).HoVaTen;
        vbd.GhiChu = txtYKien.Text;
        vbd.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
        vbd.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
        vbd.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;

        // The existing history XML is parsed to a list so the new entry's STT can be its count
        // plus one; three prior entries give STT "4".
        List<clsNhatKy> ds_nk = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
        // File ids are assigned here rather than by the database. Counting starts from the current
        // maximum Id, or 0 for an empty table, and increments per upload.
        long idfile = 0;
        if (db.VanBanDinqtfiles.Count() > 0)
        {
            idfile = db.VanBanDinqtfiles.Max(o => o.Id);
        }

        foreach (UploadedFile file in rauFiles.UploadedFiles)
        {
            int fileNameExtention = 0;

            string serverPath = Server.MapPath("~" + resultPath);
            string savePath = Path.Combine(serverPath, file.GetNameWithoutExtension() + file.GetExtension());
            string track = file.GetNameWithoutExtension() + file.GetExtension();

            // Name clashes are resolved by numbering: report.pdf becomes report_1.pdf, then
            // report_2.pdf, until a free name exists in this month's folder. track holds the same
            // name for the URL and the history entry.
            while (System.IO.File.Exists(savePath))
            {
                fileNameExtention++;
                savePath = Path.Combine(serverPath, file.GetNameWithoutExtension() + "_" + fileNameExtention + file.GetExtension());
                track = file.GetNameWithoutExtension() + "_" + fileNameExtention + file.GetExtension();
            }

            // Writes the file to disk now, before the single SubmitChanges below commits its row.
            file.SaveAs(savePath);

            VanBanDinqtfile vbdf = new VanBanDinqtfile();
            vbdf.Id = ++idfile;
            vbdf.Name = track;
            vbdf.VanBanFileId = vbd.Id;
            vbdf.Path = resultPath + track;

            db.VanBanDinqtfiles.InsertOnSubmit(vbdf);
            // Attachment names are comma-terminated, for example "a.pdf,b_1.pdf,".
            nk.ATT += track + ",";
        }

        nk.STT = (ds_nk.Count() + 1).ToString();
        nk.ID = Guid.NewGuid().ToString();
        nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        nk.UserName = User.Identity.Name;
        nk.Time = DateTime.Now;
        nk.Body = nk.Title = "Cập nhật văn bản";
        ds_nk.Add(nk);
        vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(ds_nk);

        // The comment history follows the same pattern as the log: parse, append with STT = count
        // + 1, serialize back.
        List<clsYKienXuLy> yk = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
        clsYKienXuLy ykxl = new clsYKienXuLy();
        ykxl.STT = (yk.Count() + 1).ToString();
        ykxl.Id = Guid.NewGuid().ToString();
        ykxl.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        ykxl.UserName = User.Identity.Name;
        ykxl.Time = DateTime.Now;
        ykxl.Body = ykxl.Title = "Cập nhật văn bản";
        yk.Add(ykxl);
        vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yk);
        db.SubmitChanges();
        // Links change only when the hidden list differs from its load-time copy. Old rows are
        // deleted only if there were any, then each distinct parsed id is inserted. Parsing drops
        // blanks and non-numbers, so "5; 9;x;5" yields 5 and 9.
        if (hdTraLoiCongVanListOld.Value != hdTraLoiCongVanList.Value)
        {
            if (hdTraLoiCongVanListOld.Value != null && hdTraLoiCongVanListOld.Value.Length>0)
            {
                db.ExecuteCommand("DELETE FROM VanBanDi_TraLoi_Link WHERE DiId = {0}",vbd.Id);
            }
            if (hdTraLoiCongVanList.Value != null && hdTraLoiCongVanList.Value.Length > 0)
            {

                var idList = hdTraLoiCongVanList.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                     .Select(s => { long id; return long.TryParse(s.Trim(), out id) ? (long?)id : null; })
                                     .Where(v => v.HasValue) 
                                     .Select(v => v.Value)
                                     .Distinct()
                                     .ToList();

                foreach (var ids in idList)
                {
                    db.ExecuteCommand("INSERT INTO VanBanDi_TraLoi_Link ([DenId],[DiId]) VALUES ({0},{1})", ids,vbd.Id);
                }
            }
        }

        // Registers a startup call to the client function CloseAndRebind; the close and refresh
        // are left to that script.
        this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);

        #endregion

    }

    /// <summary>
    /// Lists active departments that are not IsDang, in ThuTu order, then preselects the user's
    /// department. PhongBan is a ';'-separated list of "id#name" tokens matched by name; the first
    /// hit returns, so "3#Phòng X" selects the item whose text is "Phòng X".
    /// </summary>
    private void bindPhongSoanThao()
    {
        List<DM_PhongBan> lpb = db.DM_PhongBans.Where(o => o.TrangThai == true && (o.IsDang == null || o.IsDang == false)).OrderBy(o => o.ThuTu).ToList();
        rcbPhongSoanThao.DataSource = lpb;
        rcbPhongSoanThao.DataValueField = "Id";
        rcbPhongSoanThao.DataTextField = "TenPhongBan";
        rcbPhongSoanThao.DataBind();

        DanhBa dbn = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
        if (dbn != null && dbn.PhongBan != null)
        {
            string[] Str_PB = dbn.PhongBan.Split(new char[] { ';' });
            foreach (string pb in Str_PB)
            {
                if (pb.Length != 0 && pb.Contains("#"))
                {
                    string tpb = pb.Split(new char[] { '#' })[1];
                    RadComboBoxItem ri = rcbPhongSoanThao.FindItemByText(tpb);
                    if (ri != null)
                    {
                        ri.Selected = true;
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Used at the "Lãnh đạo phòng" signing level. Both signer combos get people whose PhongBan
    /// contains the selected department token or the fixed "8#Lãnh đạo Cảng vụ;" token, and whose
    /// ChucVu contains one of the listed titles. The list is ordered by PhongBan descending, then
    /// ThuTu.
    /// </summary>
    private void bindNguoiKyVaLanhDaoDuyetTheoPhong()
    {
        if (rcbPhongSoanThao.SelectedItem == null)
        {
            return;
        }
        // Built in the stored token format: value 3 and text "Phòng X" give "3#Phòng X;".
        string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
        string PhongBanx = "8#Lãnh đạo Cảng vụ;";
        List<DanhBa> lud = db.DanhBas.Where(o => o.PhongBan != null && (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)) && o.ChucVu != null && (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc")
                 || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn") || o.ChucVu.Contains("Trưởng Trạm")
                  || o.ChucVu.Contains("Phụ trách phòng") || o.ChucVu.Contains("Phụ trách kế toán") || o.ChucVu.Contains("Bí thư") || o.ChucVu.Contains("Phó Bí thư"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu).ToList();
        rcbLD.DataSource = lud;
        rcbLD.DataValueField = "MaDanhBa";
        rcbLD.DataTextField = "HoVaTen";
        rcbLD.DataBind();

        rcbLDP.DataSource = lud;
        rcbLDP.DataValueField = "MaDanhBa";
        rcbLDP.DataTextField = "HoVaTen";
        rcbLDP.DataBind();

        // When the department's GhiChu is longer than two characters, it is taken as a MaDanhBa to
        // preselect in both combos.
        DM_PhongBan pb = db.DM_PhongBans.FirstOrDefault(p => p.Id == Convert.ToInt32(rcbPhongSoanThao.SelectedValue));
        if (pb != null)
        {
            if (pb.GhiChu != null && pb.GhiChu.Length > 2)
            {
                RadComboBoxItem ri_ld = rcbLD.FindItemByValue(pb.GhiChu);
                if (ri_ld != null)
                {
                    ri_ld.Selected = true;
                }
                RadComboBoxItem ri_ldp = rcbLDP.FindItemByValue(pb.GhiChu);
                if (ri_ldp != null)
                {
                    ri_ldp.Selected = true;
                }
            }
        }
    }

    /// <summary>
    /// Fills both signer combos from the current user's first department that isn't IsDang, keeping
    /// only people whose mapped title codes contain one of the listed codes. Nothing is bound
    /// unless PhongBan contains ';'.
    /// </summary>
    private void bindRCBLDPhong()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        List<clsUsers> lu_all = new List<clsUsers>();

        string phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name)).PhongBan;
        if (phongban == null)
        {
            lblStatus.Text = "Tài khoản này không thuộc phòng ban";
            lblStatus.Visible = true;
            return;
        }
        if (phongban.Contains(";"))
        {
            //lay phong ban khong dang
            foreach (string pban in phongban.Split(new char[] { ';' }))
            {
                string tempTenPB = pban.Split(new char[] { '#' })[1];
                if (db.DM_PhongBans.Where(p => p.TenPhongBan == tempTenPB && (p.IsDang == null || p.IsDang == false)).Count() > 0)
                {
                    phongban = pban + ";";
                    break;
                }
            }

            var lud = db.DanhBas.Where(o => o.PhongBan.Contains(phongban)).OrderBy(o => o.ThuTu);
            var lcv = db.DM_ChucVus;
            foreach (DanhBa d in lud)
            {
                clsUsers u = new clsUsers();
                u.UserName = d.MaDanhBa;
                u.TenTaiKhoan = d.HoVaTen;
                // cv starts as "-", so a suffix reads like "-TP,PTP" once the trailing comma is
                // cut. Each ChucVu token is "id#..." and its id is looked up in DM_ChucVus for
                // MaChucVu.
                string cv = "-";
                if (d.ChucVu != null && d.ChucVu.Contains(";"))
                {
                    foreach (String chucvu in d.ChucVu.Split(new char[] { ';' }))
                    {
                        if (chucvu != null & chucvu != "")
                        {
                            var mChuVu = chucvu.Split(new char[] { '#' });
                            cv += lcv.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                        }
                    }

                    cv = cv.Substring(0, cv.Length - 1);
                    u.TenTaiKhoan += cv;
                }


                // The test is a substring match on the combined code string, so a short code such
                // as "TP" also matches inside a longer one like "PTP".
                if (cv.Contains("PCVP") || cv.Contains("CTT") || cv.Contains("PCTT") || cv.Contains("TB") || cv.Contains("TP") || cv.Contains("PTP") || cv.Contains("CVP") || cv.Contains("GD") || cv.Contains("PGD")
                      || cv.Contains("TDD") || cv.Contains("PTDD") || cv.Contains("TT") || cv.Contains("PTrP") || cv.Contains("PTKT") || cv.Contains("BT") || cv.Contains("PBT"))
                {
                    lu_all.Add(u);
                }

            }
            rcbLD.DataSource = lu_all;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();

            rcbLDP.DataSource = lu_all;
            rcbLDP.DataValueField = "UserName";
            rcbLDP.DataTextField = "TenTaiKhoan";
            rcbLDP.DataBind();
        }
    }
    /// <summary>
    /// Chooses the signer source from rcbCapKy's selected text. "Lãnh đạo phòng" gives the
    /// department-based list. Any other level gives everyone whose PhongBan contains "8#Lãnh đạo
    /// Cảng vụ;", with title codes appended, followed by bindRcBLDP for the approver combo.
    /// </summary>
    private void bindRcbLD()
    {
        if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
        {
            bindNguoiKyVaLanhDaoDuyetTheoPhong();
            return;
        }

        DataClassesDataContext db = new DataClassesDataContext();
        List<clsUsers> lu_all = new List<clsUsers>();


        var lud = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);

        var lcv = db.DM_ChucVus;

        foreach (DanhBa d in lud)
        {
            clsUsers u = new clsUsers();
            u.UserName = d.MaDanhBa;
            u.TenTaiKhoan = d.HoVaTen;
            string cv = "-";
            // A null ChucVu counts as empty and leaves cv as "-". Substring then trims it to "",
            // so the name gets no suffix; with titles, "-A,B," becomes "-A,B".
            foreach (String chucvu in (d.ChucVu ?? "").Split(new char[] { ';' }))
            {
                if (chucvu != null & chucvu != "")
                {
                    var mChuVu = chucvu.Split(new char[] { '#' });
                    cv += lcv.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }

            cv = cv.Substring(0, cv.Length - 1);
            u.TenTaiKhoan += cv;
            lu_all.Add(u);
        }

        rcbLD.DataSource = lu_all;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();

        bindRcBLDP();
    }
    /// <summary>
    /// Fills only rcbLDP, taking people from the current user's first department token, filtered by
    /// title codes and ordered by display text descending.
    /// </summary>
    private void bindRcBLDP()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        List<clsUsers> lu_all = new List<clsUsers>();

        string phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name)).PhongBan;
        if (phongban == null)
        {
            lblStatus.Text = "Tài khoản này không thuộc phòng ban";
            lblStatus.Visible = true;
            return;
        }
        if (phongban.Contains(";"))
        {
            // Keeps only the first token and re-terminates it with ';' so Contains matches a whole
            // token: "3#A;5#B;" gives "3#A;".
            phongban = phongban.Split(new char[] { ';' })[0];
            phongban = phongban + ";";
            var lud = db.DanhBas.Where(o => o.PhongBan.Contains(phongban)).OrderBy(o => o.ThuTu);
            var lcv = db.DM_ChucVus;
            foreach (DanhBa d in lud)
            {
                clsUsers u = new clsUsers();
                u.UserName = d.MaDanhBa;
                u.TenTaiKhoan = d.HoVaTen;
                string cv = "-";
                if (d.ChucVu != null && d.ChucVu.Contains(";"))
                {
                    foreach (String chucvu in d.ChucVu.Split(new char[] { ';' }))
                    {
                        if (chucvu != null & chucvu != "")
                        {
                            var mChuVu = chucvu.Split(new char[] { '#' });
                            cv += lcv.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                        }
                    }

                    cv = cv.Substring(0, cv.Length - 1);
                    u.TenTaiKhoan += cv;
                }

                if (cv.Contains("PCVP") || cv.Contains("CTT") || cv.Contains("PCTT") || cv.Contains("TB") || cv.Contains("TP") || cv.Contains("PTP") || cv.Contains("CVP") || cv.Contains("GD") || cv.Contains("PGD")
                || cv.Contains("PCVP IMO"))
                {
                    lu_all.Add(u);
                }

            }
            rcbLDP.DataSource = lu_all.OrderByDescending(o => o.TenTaiKhoan);
            rcbLDP.DataValueField = "UserName";
            rcbLDP.DataTextField = "TenTaiKhoan";
            rcbLDP.DataBind();
        }
    }
    protected void rcbCapKy_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        this.bindRcbLD();
    }

    /// <summary>
    /// Rebinds the signers; only the "Lãnh đạo phòng" branch actually reads the selected
    /// department.
    /// </summary>
    protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        bindRcbLD();
    }
    /// <summary>
    /// Rebuilding with null discards any saved flow loaded from the record and replaces it with the
    /// default flow for the new approver.
    /// </summary>
    protected void rcbLDP_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        loadTreeView(null);
    }
    /// <summary>
    /// At the department level both combos hold the same list, so the approver mirrors the signer
    /// and the default flow is rebuilt.
    /// </summary>
    protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
        {
            rcbLDP.SelectedValue = rcbLD.SelectedValue;
            loadTreeView(null);
        }
    }
    /// <summary>
    /// Sets each node's icon from its RoleID, colours comment nodes orange, shows TrangThai as a
    /// tooltip, and expands the path to any node whose id contains the current account name as a
    /// substring.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        clsLuongXuLy lx = (clsLuongXuLy)e.Node.DataItem;

        e.Node.EnableContextMenu = false;

        switch (lx.RoleID)
        {
            case ";db;": { e.Node.ImageUrl = "/images/Tree/chutri1.png"; break; }
            case ";ph;": { e.Node.ImageUrl = "/images/Tree/phoihop1.png"; break; }
            case ";Kiểm tra;":
            case ";xlc;": { e.Node.ImageUrl = "/images/Tree/xuly.png"; break; }
            case "ct":
            case ";ct;": { e.Node.ImageUrl = "/images/Tree/chutri.png"; break; }
            case ";Ký duyệt;":
            case ";cd;": { e.Node.ImageUrl = "/images/Tree/chidao.png"; break; }
            case ";Phê duyệt;": { e.Node.ImageUrl = "/images/Tree/chidao.png"; break; }
            case ";Giao việc;": { e.Node.ImageUrl = "/images/Tree/chidao.png"; break; }
            default: { break; }
        }

        if (lx.NodeID == ";root;")
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }

        if (lx.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }

        if (lx.TrangThai != null)
        {
            e.Node.ToolTip = lx.TrangThai;
        }

        if (lx.NodeID.Contains(User.Identity.Name))
        {
            expandNodeByUser(e.Node);
        }

    }

    /// <summary>
    /// Recurses up through the parents until level 0, the root, expanding each one on the way.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
        {
            expandNodeByUser(rtn.ParentNode);
        }
    }
}
