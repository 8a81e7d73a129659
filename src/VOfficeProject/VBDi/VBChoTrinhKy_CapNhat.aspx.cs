/*
 * Edits an existing outgoing document, chosen by the query string Id, before it is sent on for
 * signing or approval. Page_Load prepares a year/month upload folder on every request. On first
 * load it fills the form through loadDetail, then applies any values btnTimVB_Click stashed in
 * Session before redirecting to the related-document chooser. The processing tree is built by
 * loadTreeView and kept in Session under a key that includes a random per-page id stored in
 * ViewState. hlSubmit_Click reads that tree back to set the handler fields, saves the uploads,
 * appends log and opinion entries and commits once. The signer and approver lists are rebound by
 * different methods depending on the selected signing level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.OleDb;

namespace VOfficeProject.VBDi
{
    public partial class VBChoTrinhKy_CapNhat : System.Web.UI.Page
    {
        /// <summary>
        /// Data context created anew in Page_Load on every request. Several methods create their
        /// own local context instead, so entities loaded through one context are not tracked by the
        /// other.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Static folder name shared by every request; it is used both in the physical path and in
        /// the stored virtual path.
        /// </summary>
        public static String folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Physical base folder, computed when each page instance is created, so every request
        /// starts from the same base before Page_Load appends the year and month.
        /// </summary>
        public String des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Virtual path prefix; Page_Load extends it to
        /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/", which is stored on each
        /// attachment row.
        /// </summary>
        public String resultPath = "/Uploads/";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so files saved in hlSubmit_Click go into the folder for the
            // month in which they are submitted.
            resultPath += folderPath;
            des += DateTime.Now.Year;

            // The year folder must exist before the month folder is checked and created inside it.
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des += @"\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The month is written without a leading zero, matching the physical folder name built
            // above, so stored paths resolve back to the saved files.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // A random id keys the Session entries, so two copies of this page open in one
                // session keep separate processing trees.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;
                // The related documents come from the chooser on return from it, else from this document
                if (Session["KhoiThaoVB"] == null) Session["VBDenSelected"] = null;
                // loadDetail fills everything from the stored record first; the block below then
                // overrides fields with the values saved before the chooser redirect.
                loadDetail();
                //neu o/r trinh ky cong van den len lanh dao truong phong
                if (Session["KhoiThaoVB"] != null)
                {
                    // KhoiThaoVB is set only by btnTimVB_Click, together with YKien, CapKy and
                    // ChonLDP; each is read with ToString, so all four must be present here.
                    VanBanDi_garlero vanBanDi_garlero = (VanBanDi_garlero)Session["KhoiThaoVB"];
                    txtYKien.Text = Session["YKien"].ToString();
                    txtTrichYeu.Text = vanBanDi_garlero.TrichYeu;
                    if (vanBanDi_garlero.LoaiVanBanId != null)
                    {
                        rcbLoaiVanBan.SelectedValue = vanBanDi_garlero.LoaiVanBanId.ToString();
                    }
                    else
                    {
                        rcbLoaiVanBan.SelectedValue = "14";
                    }
                    // Setting the level here does not rebind rcbLD or rcbLDP; those lists still
                    // come from the level read from the record in loadDetail.
                    rcbCapKy.SelectedValue = Session["CapKy"].ToString();
                    foreach (RadComboBoxItem ri in rcbLD.Items)
                    {
                        // ChonLDP holds rcbLDP's value and is compared by substring with rcbLD
                        // display text; every matching item is selected.
                        if (ri.Text.Contains(Session["ChonLDP"].ToString()))
                        {
                            ri.Selected = true;
                        }
                    }
                    // NguoiKy on the stashed object is rcbLD's value (see btnTimVB_Click); every
                    // rcbLDP item whose value contains it is selected.
                    foreach (RadComboBoxItem ri in rcbLDP.Items)
                    {
                        if (ri.Value.Contains(vanBanDi_garlero.NguoiKy))
                        {
                            ri.Selected = true;
                        }
                    }
                    if (Session["VBDenSelected"] != null)
                    {
                        List<long> idList = new List<long>();
                        // The selection is parsed only when it contains ";". For example, "12;15;"
                        // gives [12, 15]; empty pieces are skipped and non-numeric ones are
                        // dropped by the empty catch.
                        if (Session["VBDenSelected"].ToString().Contains(";"))
                        {
                            String[] vbdSelected = Session["VBDenSelected"].ToString().Split(';');
                            foreach (String str in vbdSelected)
                            {
                                if (str.Length > 0)
                                {
                                    try
                                    {
                                        idList.Add(Convert.ToInt32(str));
                                    }
                                    catch(Exception )
                                    {
                                    }
                                }
                            }
                        }
                        // Each matching incoming document appends its register number and ";", so
                        // the text box shows for instance "A1;B2;".
                        var vbdens = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                        txtTraLoiCongVan.Text = "";
                        foreach (VanBanDen_garlero vbden in vbdens)
                        {
                            txtTraLoiCongVan.Text += vbden.SoGhiSo + ";";
                        }
                    }
                    // Cleared so that a later fresh open of the page does not apply this stashed
                    // state again.
                    Session["CapKy"] = null;
                    Session["KhoiThaoVB"] = null;
                    Session["ChonLDP"] = null;
                    Session["YKien"] = null;
                }
            }
        }
        /// <summary>
        /// Binds the type and level lists, loads the record for the query Id and fills the form.
        /// Order matters: rcbCapKy must be bound and selected before bindRcbLD, which branches on
        /// its text, and the department must be selected before the per-department leader binding
        /// reads it. A missing Id or record raises an exception.
        /// </summary>
        private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi");
            rcbLoaiVanBan.DataValueField = "Id"; rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
            rcbCapKy.DataSource = db.DM_CapKies.OrderByDescending(o => o.ThuTu);
            rcbCapKy.DataValueField = "Id"; rcbCapKy.DataTextField = "TenCapKy";
            rcbCapKy.DataBind();
            User user = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vanBanDi_garlero = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            txtTrichYeu.Text = vanBanDi_garlero.TrichYeu;
            if (vanBanDi_garlero.VanBanLienQuan != null)
            {
               string vanBanLienQuan= vanBanDi_garlero.VanBanLienQuan;
                // The stored string keeps incoming-document ids before a "vbden;" marker. "12;
                // 15;vbden;" becomes "12;15;" after cutting at the marker and removing spaces.
                if (vanBanLienQuan.Contains("vbden;"))
                {
                    vanBanLienQuan = vanBanLienQuan.Substring(0, vanBanLienQuan.IndexOf("vbden;"));
                    vanBanLienQuan = vanBanLienQuan.Replace(" ", "");
                    // Set only when empty; on return from the chooser Page_Load leaves the
                    // chooser's selection in place, so it takes precedence over the stored one.
                    if (Session["VBDenSelected"] == null)
                    {
                        Session["VBDenSelected"] = vanBanLienQuan;
                    }
                }
                // When there is no marker, the whole stored string is parsed as ids with the same
                // rules as in Page_Load.
                List<long> idList = new List<long>();
                if (vanBanLienQuan.Contains(";"))
                {
                    String[] vbdSelected = vanBanLienQuan.Split(';');
                    foreach (String str in vbdSelected)
                    {
                        if (str.Length > 0)
                        {
                            try
                            {
                                idList.Add(Convert.ToInt32(str));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                var vbdens = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                txtTraLoiCongVan.Text = "";
                foreach (VanBanDen_garlero vbden in vbdens)
                {
                    txtTraLoiCongVan.Text += vbden.SoGhiSo + ";";
                }
            }
            
            if (vanBanDi_garlero.LoaiVanBanId != null)
            {
                rcbLoaiVanBan.SelectedValue = vanBanDi_garlero.LoaiVanBanId.ToString();
            }
            else
            {
                rcbLoaiVanBan.SelectedValue = "14";
            }
            // A null CapKyId gives an empty string, which leaves the level list without a
            // record-based selection.
            rcbCapKy.SelectedValue = vanBanDi_garlero.CapKyId.ToString();
            bindPhongSoanThao();
            if (vanBanDi_garlero.DonViSoanThao != null)
            {
                // The department is stored by name, so it is matched by item text and not by id.
                RadComboBoxItem item = rcbPhongSoanThao.FindItemByText(vanBanDi_garlero.DonViSoanThao);
                if (item != null) { item.Selected = true; }
            }
            bindRcbLD();
            // KyNhan holds the signer's full name written on submit, matched by substring because
            // some bindings add a "-code" suffix to the display text; it must not be null.
            foreach (RadComboBoxItem ri in rcbLD.Items)
            {
                if(ri.Text.Contains(vanBanDi_garlero.KyNhan)){
                    ri.Selected = true;
                }
            }
            txtYKien.Text = vanBanDi_garlero.GhiChu;
            // NguoiKy holds the account code written from rcbLD on submit; here it preselects the
            // approver list.
            foreach (RadComboBoxItem ri in rcbLDP.Items)
            {
                if (ri.Value.Contains(vanBanDi_garlero.NguoiKy))
                {
                    ri.Selected = true;
                }
            }
            // With no stored flow, loadTreeView builds the default tree from rcbLDP's selection,
            // so that list must already be bound and have an item selected.
            loadTreeView(vanBanDi_garlero.LuongXuLy);
        }
        /// <summary>
        /// Deletes the attachment's file from disk first, then removes its row and commits; the
        /// grid then refills through NeedDataSource.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.DeleteCommandName)
            {
                GridDataItem item = e.Item as GridDataItem;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDinqtfile vdf = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Id);
                File.Delete(Server.MapPath(vdf.Path));
                db.VanBanDinqtfiles.DeleteOnSubmit(vdf);
                db.SubmitChanges();
            }
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // The query Id passes through a 32-bit unsigned conversion before being widened to
            // long, so ids above that range cannot be listed here.
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == (long)Convert.ToUInt32(Request.QueryString["Id"]));
        }
        /// <summary>
        /// Builds the processing tree either from the stored XML or, when it is null, as a default
        /// chain: root, then the current user as sender, then rcbLDP's selection with role ";ct;".
        /// The result is bound, fully expanded and saved in Session for hlSubmit_Click.
        /// </summary>
        private void loadTreeView(String xmlString)
        {
            List<clsLuongXuLy> luongxuly = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);
                // Each LuongXuLy element must have NodeID and Title children. ParentNode, RoleID
                // and Roles are optional, and an absent or empty element leaves the property null.
                XmlNodeList nodelist = doc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode node in nodelist)
                {
                    clsLuongXuLy aLuongXuLy = new clsLuongXuLy();
                    aLuongXuLy.NodeID = node["NodeID"].InnerText;
                    aLuongXuLy.Title = node["Title"].InnerText;
                    if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty) { aLuongXuLy.ParentNode = node["ParentNode"].InnerText; }
                    if (node["RoleID"] != null && !node["RoleID"].IsEmpty) { aLuongXuLy.RoleID = node["RoleID"].InnerText; }
                    if (node["Roles"] != null && !node["Roles"].IsEmpty) { aLuongXuLy.Roles = node["Roles"].InnerText; }
                    luongxuly.Add(aLuongXuLy);
                }
            }
            else
            {
                clsLuongXuLy aLuongXuLy = new clsLuongXuLy();

                // Node ids wrap accounts in semicolons (";root;", ";<account>;"), so concatenated
                // ids in hlSubmit_Click form a ";"-delimited list.
                aLuongXuLy.NodeID = ";root;";
                aLuongXuLy.Title = "Luồng xử lý";
                luongxuly.Add(aLuongXuLy);
                aLuongXuLy = new clsLuongXuLy();
                aLuongXuLy.NodeID = ";" + this.User.Identity.Name + ";";
                aLuongXuLy.ParentNode = ";root;";
                User u = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                aLuongXuLy.Title = u.Name + "(Người gửi)";
                luongxuly.Add(aLuongXuLy);
                aLuongXuLy = new clsLuongXuLy();
                // Requires an item selected in rcbLDP; its account becomes the node id and its
                // text the title.
                aLuongXuLy.NodeID = ";" + rcbLDP.SelectedValue + ";";
                aLuongXuLy.ParentNode = ";" + this.User.Identity.Name + ";";
                aLuongXuLy.RoleID = ";ct;";
                aLuongXuLy.Roles = ";Phê duyệt;";
                aLuongXuLy.Title = rcbLDP.SelectedItem.Text + "(Phê duyệt)";
                luongxuly.Add(aLuongXuLy);
            }
            rtvLuongXuLy.DataSource = luongxuly;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // The list itself is stored; hlSubmit_Click reads the same object back on a later
            // postback.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = luongxuly;
        }
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }
        /// <summary>
        /// Validates input, reloads the record in a fresh context and rebuilds the handler fields
        /// from the Session tree. It then saves the uploads, appends a log entry and an opinion
        /// entry, and commits row changes and new attachment rows in one SubmitChanges. The files
        /// are written to disk before that commit.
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
            // Redirect(string) ends the response, so nothing below runs when the tree has expired
            // from Session.
            if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null) { Response.Redirect("/PopupSorry.aspx"); }
            DataClassesDataContext db = new DataClassesDataContext();
            DanhBa dbDanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            // The current account must exist in DanhBas, otherwise dbDanhBa is null here.
            if (dbDanhBa.PhongBan == null)
            {
                lblStatus.Text = "Tài khoản này không thuộc phòng ban";
                lblStatus.Visible = true;
                return;
            }
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vbd = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Only status 8 is changed, to 2; every other status is kept as it is.
            if (vbd.TrangThai == 8)
            {
                vbd.TrangThai = 2;
            }
            vbd.TrichYeu = txtTrichYeu.Text;
            vbd.NhomXuLyTiep = "";
            List<clsLuongXuLy> luongXuLies = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            clsNhatKy nk = new clsNhatKy();
            // Root and "DaDoc" nodes are skipped. Every other node adds its id to NhomXuLyTiep and
            // its title to the log's group. A ";ct;" node sets NguoiChuTri without semicolons, and
            // the last such node wins. For the default tree, ";u1;" + ";u2;" gives ";u1;;u2;".
            foreach (clsLuongXuLy lx in luongXuLies)
            {
                if (lx.NodeID.Contains("root") || lx.NodeID.Contains("DaDoc")) { }
                else
                {
                    if (lx.RoleID == ";ct;") { vbd.NguoiChuTri = lx.NodeID.Replace(";", ""); }
                    if (!lx.NodeID.Contains("root"))
                    {
                        vbd.NhomXuLyTiep += lx.NodeID;
                        nk.NhomXuLy += lx.Title + ";";
                    }
                }
            }
            // Joining ids doubles the separators; ";u1;;u2;" becomes ";u1;u2;".
            vbd.NhomXuLyTiep = vbd.NhomXuLyTiep.Replace(";;", ";");
            vbd.NhomXem = this.User.Identity.Name + ";";
            vbd.DanhSachNguoiXem = this.User.Identity.Name + ";";
            // An empty selection would make this conversion throw, so the type list needs a
            // selected value.
            vbd.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vbd.DanhSachNguoiChuaXuLy = vbd.NhomXuLyTiep;
            vbd.CapKyId = Convert.ToInt32(rcbCapKy.SelectedValue);
            // NguoiKy stores the signer's account; KyNhan looks up the full name and needs a
            // DanhBas entry for that account.
            vbd.NguoiKy = rcbLD.SelectedValue;
            vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongXuLies);
            vbd.KyNhan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(rcbLD.SelectedValue)).HoVaTen;
            vbd.GhiChu = txtYKien.Text;
            vbd.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vbd.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            vbd.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
            // Related documents are overwritten only when a selection exists in Session; both
            // fields receive the same ";"-separated id string.
            if (Session["VBDenSelected"] != null)
            {
                vbd.VanBanLienQuan =vbd.TraLoiCongVan= Session["VBDenSelected"].ToString();
            }
            List<clsNhatKy> log = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
            // Attachment ids are assigned in code, starting after the current maximum and
            // incremented once per uploaded file.
            long newId = 0;
            if (db.VanBanDinqtfiles.Count() > 0)
            {
                newId = db.VanBanDinqtfiles.Max(o => o.Id);
            }
            foreach (UploadedFile ful in rauFiles.UploadedFiles)
            {
                // Name clashes get a numeric suffix: if "report.pdf" exists, it tries
                // "report_1.pdf", then "report_2.pdf", until a name is free.
                int count = 0;
                string pathToSave_100 = Server.MapPath("~" + resultPath);
                string pathToSave_1000 = Path.Combine(pathToSave_100, ful.GetNameWithoutExtension() + ful.GetExtension());
                string ok = ful.GetNameWithoutExtension() + ful.GetExtension();
                while (System.IO.File.Exists(pathToSave_1000))
                {
                    count++;
                    pathToSave_1000 = Path.Combine(pathToSave_100, ful.GetNameWithoutExtension() + "_" + count + ful.GetExtension());
                    ok = ful.GetNameWithoutExtension() + "_" + count + ful.GetExtension();
                }
                ful.SaveAs(pathToSave_1000);
                VanBanDinqtfile nVanBanDinqtfile = new VanBanDinqtfile();
                nVanBanDinqtfile.Id = ++newId;
                nVanBanDinqtfile.Name = ok;
                nVanBanDinqtfile.VanBanFileId = vbd.Id;
                nVanBanDinqtfile.Path = resultPath + ok;
                db.VanBanDinqtfiles.InsertOnSubmit(nVanBanDinqtfile);
                // Saved names are collected comma-separated on the log entry.
                nk.ATT += ok + ",";
            }
            // STT numbers entries from 1; with three existing log entries the new one is "4".
            nk.STT = (log.Count() + 1).ToString();
            nk.ID = Guid.NewGuid().ToString();
            // The log entry's User field records the drafting department name, not a person.
            nk.User = vbd.DonViSoanThao;
            nk.UserName = this.User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Body = nk.Title = "Cập nhật văn bản";
            log.Add(nk);
            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(log);

            // The opinion history gets a matching entry, numbered the same way and titled with the
            // same update text.
            List<clsYKienXuLy> yKien = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
            clsYKienXuLy nyKien = new clsYKienXuLy();
            nyKien.STT = (yKien.Count() + 1).ToString();
            nyKien.Id = Guid.NewGuid().ToString();
            nyKien.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            nyKien.UserName = this.User.Identity.Name;
            nyKien.Time = DateTime.Now;
            nyKien.Body = nyKien.Title = "Cập nhật văn bản";
            yKien.Add(nyKien);
            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yKien);
            db.SubmitChanges();
            // After the commit, the client function CloseAndRebind runs when the page reloads.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        /// <summary>
        /// Lists active departments not flagged IsDang, ordered by ThuTu, and preselects the first
        /// department in the user's PhongBan whose name matches an item. PhongBan entries look like
        /// "3#A;5#B;", so "A" is tried first. loadDetail may then override this with the record's
        /// own department.
        /// </summary>
        private void bindPhongSoanThao()
        {
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai == true && (o.IsDang == null || o.IsDang == false)).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();
            var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            if (user != null)
            {
                if (user.PhongBan != null)
                {
                    String[] strPhongban = user.PhongBan.Split(';');
                    foreach (String str in strPhongban)
                    {
                        if (str.Length > 0 && str.Contains("#"))
                        {
                            // Only entries containing "#" reach this line; the part after the
                            // first "#" is the department name.
                            var ten=str.Split('#')[1];
                            RadComboBoxItem rij = rcbPhongSoanThao.FindItemByText(ten);
                            if (rij != null) { rij.Selected = true; return; }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Used for the "Lãnh đạo phòng" level. It lists people whose PhongBan contains the
        /// selected department entry or the fixed leadership entry and whose ChucVu text contains
        /// one of the listed titles. The same list goes to both signer and approver, ordered by
        /// PhongBan descending then ThuTu.
        /// </summary>
        private void bindNguoiKyVaLanhDaoDuyetTheoPhong()
        {
            if (rcbPhongSoanThao.SelectedItem == null) { return; }
            // Rebuilds the directory entry format, for example "5#B;", so the Contains test below
            // matches whole entries.
            var PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            var PhongBanx = "8#Lãnh đạo Cảng vụ" + ";";
            var lanhDaoCVs = db.DanhBas.Where(o => o.PhongBan != null && (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)) && o.ChucVu != null && (
                o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc")
                || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện")||o.ChucVu.Contains("Bí thư Đoàn") 
                || o.ChucVu.Contains("Trưởng Trạm")|| o.ChucVu.Contains("Phụ trách phòng") || o.ChucVu.Contains("Phụ trách kế toán")
                || o.ChucVu.Contains("Bí thư") || o.ChucVu.Contains("Phó Bí thư")
                )).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu).ToList();
            rcbLD.DataSource = lanhDaoCVs;
            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";
            rcbLD.DataBind();
            rcbLDP.DataSource = lanhDaoCVs;
            rcbLDP.DataValueField = "MaDanhBa";
            rcbLDP.DataTextField = "HoVaTen";
            rcbLDP.DataBind();
            // A department GhiChu longer than two characters is looked up as an account code and
            // preselected in both lists when present.
            DM_PhongBan phongban = db.DM_PhongBans.FirstOrDefault(p => p.Id == Convert.ToInt32(rcbPhongSoanThao.SelectedValue));
            if (phongban != null && phongban.GhiChu != null && phongban.GhiChu.Length > 2)
            {
                RadComboBoxItem ri = rcbLD.FindItemByValue(phongban.GhiChu);
                if (ri != null) { ri.Selected = true; }
                RadComboBoxItem riPho = rcbLDP.FindItemByValue(phongban.GhiChu);
                if (riPho != null) { riPho.Selected = true; }
            }
        }
        /// <summary>
        /// Builds the leader list from the department of the record's creator. It takes the first
        /// entry whose name matches a DM_PhongBans row not flagged IsDang, keeps members whose
        /// position codes include one of the listed codes, and binds both lists. Nothing is bound
        /// when PhongBan has no ";".
        /// </summary>
        private void bindRCBLDPhong()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> list = new List<clsUsers>();
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            String phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(detail.NguoiTao)).PhongBan;
            if (phongban == null) { lblStatus.Text = "Tài khoản này không thuộc phòng ban"; lblStatus.Visible = true; return; }
            if (phongban.Contains(";"))
            {
                String[] phongbans = phongban.Split(';');
                foreach (String ma in phongbans)
                {
                    var tempTenPB = ma.Split('#')[1];
                        // The loop stops at the first qualifying entry; if none qualifies,
                        // phongban keeps the full original string.
                        if (db.DM_PhongBans.Count(p => p.TenPhongBan == tempTenPB && (p.IsDang == null || !(bool)p.IsDang)) > 0)
                        {
                            phongban = ma + ";";
                            break;
                        }
                }
                var dbDanhBas = db.DanhBas.Where(o => o.PhongBan.Contains(phongban)).OrderBy(o => o.ThuTu);
                var mChucVu = db.DM_ChucVus;
                foreach (DanhBa db1 in dbDanhBas)
                {
                    clsUsers item = new clsUsers();
                    item.UserName = db1.MaDanhBa;
                    item.TenTaiKhoan = db1.HoVaTen;
                    // The code string starts with "-" and each code adds a trailing ","; removing
                    // the last character gives "-TP,PGD" from "-TP,PGD,", or "" when there are no
                    // codes.
                    string tenChucVu = "-";
                    String[] mma = db1.ChucVu.Split(';');
                    foreach (String ma in mma)
                    {
                        if (ma != null && ma != "")
                        {
                            String[] mChuVu = ma.Split('#');
                            // Each ChucVu entry's part before "#" must be a numeric id present in
                            // DM_ChucVus.
                            tenChucVu += mChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";

                        }
                    }
                    tenChucVu = tenChucVu.Substring(0, tenChucVu.Length - 1);
                    item.TenTaiKhoan += tenChucVu;
                    // Codes are tested by substring, so a short code such as "TP" also matches
                    // "PTP".
                    if (tenChucVu.Contains("PCVP") || tenChucVu.Contains("CTT") || tenChucVu.Contains("PCTT") || tenChucVu.Contains("TB") || tenChucVu.Contains("TP") 
                        || tenChucVu.Contains("PTP") || tenChucVu.Contains("CVP") || tenChucVu.Contains("GD") || tenChucVu.Contains("PGD") || tenChucVu.Contains("TDD")
                        || tenChucVu.Contains("PTDD") || tenChucVu.Contains("TT") || tenChucVu.Contains("PTrP") || tenChucVu.Contains("PTKT") || tenChucVu.Contains("BT")
                        || tenChucVu.Contains("PBT"))
                    {
                        list.Add(item);
                    }
                }
                rcbLD.DataSource = list;
                rcbLD.DataValueField = "UserName";
                rcbLD.DataTextField = "TenTaiKhoan";
                rcbLD.DataBind();
                rcbLDP.DataSource = list;
                rcbLDP.DataValueField = "UserName";
                rcbLDP.DataTextField = "TenTaiKhoan";
                rcbLDP.DataBind();
            }
        }
        /// <summary>
        /// For the "Lãnh đạo phòng" level it delegates to the per-department binding. Otherwise it
        /// lists every member of the fixed leadership entry in rcbLD, with no position filter, and
        /// then fills rcbLDP through bindRcBLDP.
        /// </summary>
        private void bindRcbLD()
        {
            if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
            {
                bindNguoiKyVaLanhDaoDuyetTheoPhong();
                return;
            }
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> list = new List<clsUsers>();

            var dbDanhBas = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ" + ";")).OrderBy(o => o.ThuTu);
            var mChucVu = db.DM_ChucVus;
            foreach (DanhBa db1 in dbDanhBas)
            {
                clsUsers item = new clsUsers();
                item.UserName = db1.MaDanhBa;
                item.TenTaiKhoan = db1.HoVaTen;
                string tenChucVu = "-";
                String[] ma = db1.ChucVu.Split(';');
                foreach (String mChucVu1 in ma)
                {
                    if (mChucVu1 != null && mChucVu1 != "")
                    {
                        String[] mChuVu = mChucVu1.Split('#');
                        tenChucVu += mChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";

                    }
                }
                // Same code-string trimming as in the other binders; the display text becomes the
                // name followed by "-codes".
                tenChucVu = tenChucVu.Substring(0, tenChucVu.Length - 1);
                item.TenTaiKhoan += tenChucVu;
                list.Add(item);
            }
            rcbLD.DataSource = list;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
            bindRcBLDP();
        }
        /// <summary>
        /// Fills rcbLDP from the current user's first department entry, keeping only members whose
        /// codes match the listed set, sorted by display text descending. If PhongBan has no ";",
        /// rcbLDP is left as it was.
        /// </summary>
        private void bindRcBLDP()
        {
            String phongban;
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> list = new List<clsUsers>();
            phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name)).PhongBan;
            if (phongban == null) { lblStatus.Text = "Tài khoản này không thuộc phòng ban"; lblStatus.Visible = true; return; }
            if (phongban.Contains(";"))
            {
                // The text before the first ";" is taken as the entry: "3#A;5#B;" becomes "3#A;".
                phongban = phongban.Split(';')[0];
                phongban = phongban + ";";
                
                var dbDanhBas = db.DanhBas.Where(o => o.PhongBan.Contains(phongban)).OrderBy(o => o.ThuTu);
                var mChucVu = db.DM_ChucVus;
                foreach (DanhBa db1 in dbDanhBas)
                {
                    clsUsers item = new clsUsers();
                    item.UserName = db1.MaDanhBa;
                    item.TenTaiKhoan = db1.HoVaTen;
                    string tenChucVu="-";
                    String[] ma = db1.ChucVu.Split(';');
                    foreach (String mChucVu1 in ma)
                    {
                        if (mChucVu1 != null && mChucVu1 != "")
                        {
                            String[] mChuVu = mChucVu1.Split('#');
                            tenChucVu += mChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                            
                        }
                    }
                    tenChucVu = tenChucVu.Substring(0, tenChucVu.Length - 1);
                    item.TenTaiKhoan += tenChucVu;
                    if (tenChucVu.Contains("PCVP") || tenChucVu.Contains("CTT") || tenChucVu.Contains("PCTT") || tenChucVu.Contains("TB") || tenChucVu.Contains("TP") || tenChucVu.Contains("PTP") || tenChucVu.Contains("CVP") || tenChucVu.Contains("GD") || tenChucVu.Contains("PGD")|| tenChucVu.Contains("PCVP IMO"))
                    {
                        list.Add(item);
                    }
                }
                rcbLDP.DataSource = list.OrderByDescending(o=>o.TenTaiKhoan);

                rcbLDP.DataValueField = "UserName";
                rcbLDP.DataTextField = "TenTaiKhoan";
                rcbLDP.DataBind();
            }
        }
        /// <summary>
        /// Rebinding replaces the leader lists; the processing tree is not rebuilt until the
        /// approver changes.
        /// </summary>
        protected void rcbCapKy_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRcbLD();
        }
        /// <summary>
        /// A department change matters for the per-department branch of bindRcbLD, so the leader
        /// lists are rebound.
        /// </summary>
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRcbLD();
        }

        /// <summary>
        /// Saves the current form values in Session and redirects to the chooser with this
        /// document's id; Page_Load restores the values on return. Requires a selected signer in
        /// rcbLD.
        /// </summary>
        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            VanBanDi_garlero temp = new VanBanDi_garlero();
            temp.TrichYeu = txtTrichYeu.Text;
            temp.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            temp.KyNhan = rcbLD.SelectedItem.Text;
            temp.NguoiKy = rcbLD.SelectedValue;
            Session["CapKy"] = rcbCapKy.SelectedValue;
            Session["KhoiThaoVB"] = temp;
            Session["YKien"] = txtYKien.Text;
            Session["ChonLDP"] = rcbLDP.SelectedValue;
            Response.Redirect("TrinhLDPhong_ChonVB.aspx?do=capnhatCTK&id=" + Request.QueryString["Id"]);
        }

        /// <summary>
        /// Any approver change discards the current tree, including one loaded from the stored XML,
        /// and builds the default three-node chain.
        /// </summary>
        protected void rcbLDP_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            loadTreeView(null);
        }

        /// <summary>
        /// Only in the "Lãnh đạo phòng" mode does the approver follow the signer and the tree get
        /// rebuilt; otherwise this handler changes nothing.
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
        /// Picks each node's icon from its RoleID, overrides it for the root, marks titles
        /// containing "Ý kiến:" with the "orange" class, and shows TrangThai as a tooltip. Nodes
        /// whose id contains the current account are expanded along with their ancestors.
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
                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                // A bare "ct" role gets the same icon as ";ct;".
                case @"ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                case ";Phê duyệt;":
                case @";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            if (item.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (item.TrangThai != null)
            {
                e.Node.ToolTip = item.TrangThai;
            }
            // This is a substring test, so any node id that contains the account name triggers the
            // expansion.
            if (item.NodeID.Contains(this.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node, then recurses to its parent until level 0, so the whole path from the
        /// root is open.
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
}
