/*
 * Registers an incoming document fetched from a remote web service as a local incoming-document
 * record. On first load it fills the lookup combos, proposes the next incoming number from a
 * per-year counter, seeds a processing-flow tree with a root and the current user, and copies
 * header fields from the remote record named by the query-string Id. The flow list lives in
 * Session under a key built from a random id kept in ViewState, so a submit only works after a
 * first load of the same page instance. On submit it validates the form, builds the record from
 * the form and the flow list, and stores remote and uploaded attachments in a year/month folder.
 * It then writes log and opinion XML, updates the counter and commits everything in one
 * SubmitChanges, optionally reports back to the remote service, and redirects.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;

namespace VOfficeProject.VBKetNoiCuc
{
    public class VBCucGui_DenCV : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload root for this page; Page_Load appends the year and then the month
        /// subfolder, creating each if absent.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";

        /// <summary>
        /// Web-relative twin of des; Page_Load turns it into
        /// "/Uploads/VanBanDennqtfile/{year}/{month}/", with no zero padding on the month, and
        /// stored attachment paths are this plus the file name.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;

        /// <summary>
        /// Static, so it is already set when the instance field initializers above use it.
        /// </summary>
        public static string folderPath = "VanBanDennqtfile";

        /// <summary>
        /// Created fresh in Page_Load on every request, including postbacks, so event handlers can
        /// rely on it; all pending inserts are committed by its SubmitChanges calls.
        /// </summary>
        DataClassesDataContext db;

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected RadioButtonList rbIsDang;
        protected TextBox txtSoVanBanDen;
        protected TextBox txtSoVanBanGoc;
        protected RadDatePicker rdpNgayBanHanh;
        protected TextBox txtNoiBanHanh;
        protected RadDatePicker rdpHanXuLy;
        protected RadComboBox rcbLoaiVanBan;
        protected TextBox txtTrichYeu;
        protected TextBox txtNguoiKy;
        protected TextBox txtChucDanh;
        protected RadComboBox rcbMucMat;
        protected RadComboBox rcbMucKhan;
        protected CheckBox cbIsMessage;
        protected CheckBox rcbSMS;
        protected CheckBox rcbEmail;
        protected RadGrid rgDinhKem;
        protected RadAsyncUpload rauFiles;
        protected Label lblStatus;
        protected RadTreeView rtvLuongXuLy;
        protected CheckBox cbCucDaXuLy;

        /// <summary>
        /// Fields are reinitialized per request, so the year/month suffixes are appended exactly
        /// once per request even on postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            des = des + DateTime.Now.Year;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;

            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // For tracking Ajax request
                ViewState["_PageID"] = new Random().Next().ToString();
                // Cleared here and then filled again by loadTreeView inside loadDetail.
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
            }
        }

        void loadDetail()
        {
            // Only types whose kind value equals the incoming-document kind text are offered.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
            
            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();

            // Preselects the urgency item whose text is "Thường" when it exists; otherwise the
            // combo keeps its default selection.
            RadComboBoxItem rci = rcbMucKhan.FindItemByText("Thường");
            if (rci != null)
            {
                rci.Selected = true;
            }

            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();

            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

            // A null argument builds the default two-node tree: root plus the current user as
            // sender.
            loadTreeView(null);
            // The second radio item marks the party book, which chooses the counter module read
            // below.
            bool isDang = rbIsDang.Items[1].Selected;
            string SoChinhQuyen = "Văn bản đến";
            if (isDang)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            // One counter row per module and year holds the last number used; the proposal is that
            // plus one, e.g. SoVanBan 41 shows "42".
            var qlsvb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
            // With no row for this year the proposal is "1", and a row with 0 is inserted and
            // committed at once, before anything is submitted.
            if (qlsvb == null)
            {
                txtSoVanBanDen.Text = "1";
                qlsvb = new QuanLy_SoVanBan();
                qlsvb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                qlsvb.Module = SoChinhQuyen;
                qlsvb.SoVanBan = 0;
                qlsvb.Year = DateTime.Now.Year;

                db.QuanLy_SoVanBans.InsertOnSubmit(qlsvb);
                db.SubmitChanges();
            }
            else
            {
                txtSoVanBanDen.Text = (qlsvb.SoVanBan + 1).ToString();
            }

            // The query-string Id selects the remote record; its number, date, deadline, type,
            // summary and signer fill the form.
            var pm = VOfficeProject.Old_App_Code.wsCache.GetWebService().getVBDenTuCucDetail((Convert.ToInt32(Request.QueryString["Id"])));
            txtSoVanBanGoc.Text = pm.SoGhiSo;
            // Replaces the today default set a few lines above.
            rdpNgayBanHanh.SelectedDate = pm.NgayVanBan;
            txtNoiBanHanh.Text = "Cục Hàng hải và Đường thủy Việt Nam";

            if (pm.HanXuLy.HasValue)
                rdpHanXuLy.SelectedDate = pm.HanXuLy;

            // The type is selected only when the remote id matches one of the bound local items.
            if (pm.LoaiVanBanId.HasValue)
            {
                RadComboBoxItem item1 = rcbLoaiVanBan.FindItemByValue(pm.LoaiVanBanId.ToString());
                if (item1 != null)
                    item1.Selected = true;
            }
            txtTrichYeu.Text = pm.TrichYeu;
            try
            {
                txtNguoiKy.Text = pm.KyNhan;
            }
            catch (Exception ex)
            {
            }
            txtChucDanh.Text = "";
        }

        /// <summary>
        /// Builds a flat node list linked by ParentNode for the tree and stores it in Session for
        /// the submit handler. From XML, each TableLuongXuLyVBDen element becomes a node, and every
        /// non-empty DaDoc, DaChoYKien, TrangThai or CongViec child adds an extra child node titled
        /// with that text.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstlxl = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                XmlNodeList nodelst = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode node in nodelst)
                {
                    clsLuongXuLy lxl = new clsLuongXuLy();
                    // Every child element read here must exist: the indexer returns null for a
                    // missing element and the member access then throws. IsEmpty only reports the
                    // self-closing form, so an element written with open and close tags still
                    // counts as present.
                    lxl.NodeID = node["NodeID"].InnerText;
                    lxl.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                        lxl.ParentNode = node["ParentNode"].InnerText;
                    if (!node["RoleID"].IsEmpty)
                        lxl.RoleID = node["RoleID"].InnerText;
                    if (!node["Roles"].IsEmpty)
                        lxl.Roles = node["Roles"].InnerText;
                    if (!node["DaDoc"].IsEmpty)
                    {
                        lxl.DaDoc = node["DaDoc"].InnerText;
                        // The extra node id is the parent id plus the field name, e.g. ";abc;"
                        // gives ";abc;DaDoc" with parent ";abc;".
                        clsLuongXuLy lxl1 = newItem(lxl.NodeID + "DaDoc", lxl.DaDoc, lxl.NodeID);
                        lstlxl.Add(lxl1);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        lxl.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy lxl1 = newItem(lxl.NodeID + "DaChoYKien", lxl.DaChoYKien, lxl.NodeID);
                        lstlxl.Add(lxl1);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        lxl.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy lxl1 = newItem(lxl.NodeID + "TrangThai", lxl.TrangThai, lxl.NodeID);
                        lstlxl.Add(lxl1);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        lxl.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy lxl1 = newItem(lxl.NodeID + "CongViec", lxl.CongViec, lxl.NodeID);
                        lstlxl.Add(lxl1);
                    }
                    lstlxl.Add(lxl);
                }
            }
            else
            {
                clsLuongXuLy lxl = new clsLuongXuLy();
                // Node ids are user accounts wrapped in semicolons; the submit handler strips them
                // or concatenates them as they are.
                lxl.NodeID = ";root;";
                lxl.Title = "Luồng xử lý";
                lstlxl.Add(lxl);
                clsLuongXuLy lxl0 = new clsLuongXuLy();
                lxl0.NodeID = ";" + User.Identity.Name + ";";
                lxl0.ParentNode = ";root;";
                var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                // Throws when the current account has no Users row.
                lxl0.Title = user.Name + "(Người gửi)";
                lstlxl.Add(lxl0);
            }

            // Binding raises NodeDataBound for each item, which sets icons and expands the current
            // user's path.
            rtvLuongXuLy.DataSource = lstlxl;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();

            // hlSubmit_Click reads this exact list back through the same key.
            Session["LuongXuLy" + ViewState["_PageID"]] = lstlxl;
        }

        clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy lxl1 = new clsLuongXuLy();
            lxl1.NodeID = NodeID;
            lxl1.Title = Title;
            lxl1.ParentNode = ParentNode;
            return lxl1;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
            lblStatus.Visible = false;


            // A missing list means the session expired or no first load happened; Redirect ends
            // normal processing of the request.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }
          
            if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập số văn bản đến";
                lblStatus.Visible = true;
                return;
            }

            if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập số văn bản gốc";
                lblStatus.Visible = true;
                return;
            }

            if (rdpNgayBanHanh.SelectedDate == null)
            {
                lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                lblStatus.Visible = true;
                return;
            }

            if (txtNoiBanHanh.Text.Length < 1)
            {
                lblStatus.Text = "Chưa nhập nơi ban hành";
                lblStatus.Visible = true;
                return;
            }

            // Rejects a record when an existing one has the same original number, the same summary
            // text and the same issue date.
            int count = db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) && o.TrichYeu.ToString().Equals(txtTrichYeu.Text) && o.NgayVanBan.Equals(rdpNgayBanHanh.SelectedDate.Value)).Count();

            if (count > 0)
            {
                lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                lblStatus.Visible = true;
                return;
            }

            bool isDang = rbIsDang.Items[1].Selected;
            // Incoming numbers must be unique per arrival year and per book, party or not.
            int countSVBDen_garlero = db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals(txtSoVanBanDen.Text)
                                                         && (o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year) && o.IsDang.Value == isDang).Count();
            if (countSVBDen_garlero > 0)
            {
                lblStatus.Text = "Số văn bản này đã tồn tại";
                lblStatus.Visible = true;
                return;
            }

            // New id is the current maximum plus one; an empty table starts at 1.
            long maxId = 0;
            if (db.VanBanDen_nqts.Count() > 0)
                maxId = db.VanBanDen_nqts.Max(o => o.Id);

            VanBanDen_garlero vb = new VanBanDen_garlero();
            vb.Id = maxId + 1;
            vb.TrichYeu = txtTrichYeu.Text;
            vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
            vb.NgayDen = vb.NgayChuyen = DateTime.Now;
            vb.HanXuLy = rdpHanXuLy.SelectedDate;
            // The deadline decides the category: 4 when set, 5 when not.
            if (vb.HanXuLy != null)
                vb.TheLoaiId = 4;
            else
                vb.TheLoaiId = 5;
            vb.SoGhiSo = txtSoVanBanGoc.Text;
            vb.SoVanBanDen = txtSoVanBanDen.Text;
            vb.NguoiTao = User.Identity.Name;
            vb.TrangThai = 6;
            vb.TrangThaiHienThi = 1;
            vb.IsDang = rbIsDang.Items[1].Selected;

            List<clsLuongXuLy> lstlxl = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

            clsNhatKy cNK = new clsNhatKy();

            // Role tags fill the person fields, and every non-root node is appended to the
            // next-processing group and to the log's group text.
            foreach (clsLuongXuLy lxl2 in lstlxl)
            {

                if (lxl2.RoleID != null)
                {

                    // Chair needs an exact role match, while the other roles use Contains, so one
                    // node carrying several tags can set several fields.
                    if (lxl2.RoleID == ";ct;")
                    {
                        // Stripping the semicolons turns ";name;" into the plain account.
                        vb.NguoiChuTri = lxl2.NodeID.Replace(";", "");
                    }

                    if (lxl2.RoleID.Contains(";cd;"))
                    {
                        vb.NguoiPhuTrach = lxl2.NodeID.Replace(";", "");
                    }

                    if (lxl2.RoleID.Contains(";pd;"))
                    {
                        vb.NguoiPheDuyet = lxl2.NodeID.Replace(";", "");
                        var pd = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                        if (pd != null)
                        {
                            vb.PheDuyet = pd.HoVaTen;
                        }
                    }
                }

                // The extra status nodes from loadTreeView are included too, since their ids do
                // not contain "root".
                if (!lxl2.NodeID.Contains("root"))
                {
                    vb.NhomXuLyTiep = vb.NhomXuLyTiep + lxl2.NodeID;
                    cNK.NhomXuLy = cNK.NhomXuLy + lxl2.Title + ";";
                }
            }

            // Concatenated ids double the separators, e.g. ";a;" + ";b;" gives ";a;;b;", which
            // becomes ";a;b;". With no non-root node the group stays null and Replace throws.
            vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
            vb.NhomXem = User.Identity.Name + ";";

            vb.NoiGui = txtNoiBanHanh.Text;
            // An unknown sender name gets a new lookup row whose name and code are both that text,
            // with id max plus one (1 when empty) and the first province row's id; it is committed
            // together with the record.
            if (db.DM_CoQuanGuiVBs.Count(o => o.TenCoQuanDonVi == vb.NoiGui) < 1)
            {


                int idCQ = 1;
                if (db.DM_CoQuanGuiVBs.Count() > 0)
                    idCQ = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                DM_CoQuanGuiVB temp = new DM_CoQuanGuiVB();
                temp.Id = idCQ;
                temp.TenCoQuanDonVi = temp.MaDonVi = vb.NoiGui;

                temp.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                db.DM_CoQuanGuiVBs.InsertOnSubmit(temp);
            }
            // An empty selection makes Convert.ToInt32 throw, and the outer catch shows the
            // message before anything is committed.
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstlxl);
            vb.NguoiKy = txtNguoiKy.Text;
            vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
            vb.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            vb.Nam = DateTime.Now.Year;
            vb.Thang = DateTime.Now.Month;
            vb.ChucDanhHienThi = txtChucDanh.Text;


            List<clsNhatKy> lstNK = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            long maxIdNK = 0;
            // Attachment ids continue from the table maximum and advance once per saved file
            // across both loops below.
            if (db.VanBanDennqtfiles.Count() > 0)
                maxIdNK = db.VanBanDennqtfiles.Max(o => o.Id);

            // Remote attachments are downloaded from the configured base URL plus each file's
            // path; a failure on one file skips it and moves on to the next.
            foreach (wsCuc.VanBanDinqtfile file in VOfficeProject.Old_App_Code.wsCache.GetWebService().getVBDenTuCucFileList(Convert.ToInt32(Request.QueryString["Id"])))
            {
                try
                {
                    int fileNameCount = 0;

                    string uploadFolder = Server.MapPath("~" + resultPath);
                    string targetPath = Path.Combine(uploadFolder, file.Name);
                    string fileName = file.Name;
                    string Extention = Path.GetExtension(fileName);
                    string FileNameNotext = Path.GetFileNameWithoutExtension(fileName);
                    // Finds a free name by suffixing a counter: if "a.pdf" exists it tries
                    // "a_1.pdf", then "a_2.pdf", and so on.
                    while (File.Exists(targetPath))
                    {
                        fileNameCount++;
                        targetPath = Path.Combine(uploadFolder, FileNameNotext + "_" + fileNameCount + Extention);
                        fileName = FileNameNotext + "_" + fileNameCount + Extention;
                    }
                    WebClient webClient = new WebClient();
                    webClient.DownloadFile(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + file.Path, targetPath);

                    VanBanDennqtfile fileattith = new VanBanDennqtfile();
                    // The id is taken only after the download succeeds, so a failed file consumes
                    // no id.
                    fileattith.Id = maxIdNK + 1;
                    maxIdNK = fileattith.Id;
                    fileattith.Name = fileName;
                    fileattith.VanBanFileId = vb.Id;
                    fileattith.Path = resultPath + fileName;
                    
                    db.VanBanDennqtfiles.InsertOnSubmit(fileattith);
                    // Attachment names build a comma-separated list with a trailing comma, reused
                    // for the log and opinion entries.
                    cNK.ATT = cNK.ATT + fileName + ",";
                }
                catch (Exception ex) { }

            }

            // Uploaded files use the same naming scheme but have no local catch; a failure jumps
            // to the outer catch before the commit, while files already written stay on disk.
            foreach (UploadedFile file in rauFiles.UploadedFiles)
            {
                int fileNameCount = 0;

                string uploadFolder = Server.MapPath("~" + resultPath);
                string targetPath = Path.Combine(uploadFolder, file.GetNameWithoutExtension() + file.GetExtension());
                string fileName = file.GetNameWithoutExtension() + file.GetExtension();
                while (File.Exists(targetPath))
                {
                    fileNameCount++;
                    targetPath = Path.Combine(uploadFolder, file.GetNameWithoutExtension() + "_" + fileNameCount + file.GetExtension());
                    fileName = file.GetNameWithoutExtension() + "_" + fileNameCount + file.GetExtension();
                }
                file.SaveAs(targetPath);

                VanBanDennqtfile fileattith = new VanBanDennqtfile();
                fileattith.Id = maxIdNK + 1;
                maxIdNK = fileattith.Id;
                fileattith.Name = fileName;
                fileattith.VanBanFileId = vb.Id;
                fileattith.Path = resultPath + fileName;

                db.VanBanDennqtfiles.InsertOnSubmit(fileattith);
                cNK.ATT = cNK.ATT + fileName + ",";
            }

            // Entry number is the existing log count plus one.
            cNK.STT = (lstNK.Count() + 1).ToString();
            cNK.ID = Guid.NewGuid().ToString();
            // Throws when the current account has no Users row.
            cNK.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            cNK.UserName = User.Identity.Name;
            cNK.Time = DateTime.Now;
            cNK.Title = cNK.Body = "Chuyển xử lý";

            lstNK.Add(cNK);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);

            // Opinions start as a fresh list with a single entry numbered 1 that shares the
            // attachment list.
            List<clsYKienXuLy> lstYK = new List<clsYKienXuLy>();

            clsYKienXuLy cYK = new clsYKienXuLy();
            cYK.STT = "1";
            cYK.Id = Guid.NewGuid().ToString();
            cYK.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            cYK.UserName = User.Identity.Name;
            cYK.Time = DateTime.Now;
            cYK.Title = cYK.Body = "Chuyển xử lý";
            cYK.ATT = cNK.ATT;
            lstYK.Add(cYK);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYK);
            string TenLoaiSoVB = vb.IsDang == true ? "Văn bản Đảng" : "Văn bản đến";
            // The counter for the arrival year and chosen book is set to the entered number when
            // it parses as an integer, not incremented: entering 50 makes the next proposal 51. A
            // non-numeric number leaves the counter unchanged.
            if (vb.NgayDen != null)
            {
                var sovb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year == Convert.ToDateTime(vb.NgayDen).Year);
                int sov;
                if (sovb != null && int.TryParse(vb.SoVanBanDen, out sov))
                {
                    sovb.SoVanBan = Convert.ToInt32(vb.SoVanBanDen);
                }
            }
            db.VanBanDen_nqts.InsertOnSubmit(vb);
            // One SubmitChanges commits the record, any new sender row, all attachment rows and
            // the counter update together.
            db.SubmitChanges();

            // Optionally tells the remote service the item is handled, with fixed text and no
            // attachments; an error here is ignored because the record is already saved.
            if (cbCucDaXuLy.Checked)
            {
                try
                {
                    byte[] PathNameAttach1 = null;
                    string NameAttach1 = null;
                    byte[] PathNameAttach2 = null;
                    string NameAttach2 = null;
                    byte[] PathNameAttach3 = null;
                    string NameAttach3 = null;
                    int Id = Convert.ToInt32(Request.QueryString["Id"]);
                    VOfficeProject.Old_App_Code.wsCache.GetWebService().VBDenTuCuc_ChoYKien(Id, "Đã xử lý", "", PathNameAttach1, NameAttach1, PathNameAttach2, NameAttach2, PathNameAttach3, NameAttach3);
                }
                catch (Exception ex)
                {

                }
            }

            // Continues to the approval page for the new record.
            Response.Redirect("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=" + vb.Id);
            }
            catch (Exception ex)
            {
                // Any exception message is shown on the form; failures before SubmitChanges leave
                // nothing committed.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }


        }

        /// <summary>
        /// Chooses the icon by exact role tag; a root id overrides it, titles containing "Ý kiến:"
        /// turn orange, the tooltip shows the status, and the current user's node has its ancestors
        /// expanded.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy lxl = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (lxl.RoleID)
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

            // Runs after the switch so the root icon always wins.
            if (lxl.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }

            if (lxl.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = lxl.TrangThai;
            if (lxl.NodeID == ";" + User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up through parent nodes until level 0, expanding each one.
        /// </summary>
        void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
                expandNodeByUser(rtn.ParentNode);
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Queries the remote service each time the grid asks for data; nothing is cached.
            rgDinhKem.DataSource = VOfficeProject.Old_App_Code.wsCache.GetWebService().getVBDenTuCucFileList((Convert.ToInt32(Request.QueryString["Id"])));
        }

        /// <summary>
        /// Page_Load has already created db before this handler runs. The proposal is recomputed
        /// for the newly chosen book exactly as in loadDetail, including the immediate counter
        /// insert when this year's row is missing.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isDang = rbIsDang.Items[1].Selected;
            string SoChinhQuyen = "Văn bản đến";
            if (isDang)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            var qlsvb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
            if (qlsvb == null)
            {
                txtSoVanBanDen.Text = "1";
                qlsvb = new QuanLy_SoVanBan();
                qlsvb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                qlsvb.Module = SoChinhQuyen;
                qlsvb.SoVanBan = 0;
                qlsvb.Year = DateTime.Now.Year;

                db.QuanLy_SoVanBans.InsertOnSubmit(qlsvb);
                db.SubmitChanges();
            }
            else
            {
                txtSoVanBanDen.Text = (qlsvb.SoVanBan + 1).ToString();
            }
        }
    }
}
