/*
 * Takes a document from a remote service, picked by the query-string Id, and saves it as a new
 * VanBanDen_garlero row in VanBanDen_nqts. On first load the page binds its dropdowns from local
 * catalogs and fills the form from the remote record. It also proposes the next running number
 * from a per-year counter and builds a default processing-flow list, which it keeps in session
 * under a per-page key. On submit it checks inputs and duplicates, turns the flow list into
 * handler fields, stores remote and uploaded attachments under a year/month folder, and builds log
 * and opinion XML. All rows are then written in one SubmitChanges before a redirect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucChuyen_DenCV : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load for each request; every handler queues its inserts on this one
        /// context, so they are written only by its SubmitChanges calls.
        /// </summary>
        private DataClassesDataContext db;

        /// <summary>
        /// Physical root for stored attachments. The static folderPath is set before instance
        /// fields run, so it is available here; Page_Load then appends the year and month folders.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" +
                              folderPath +
                               "\\";
        /// <summary>
        /// Virtual twin of des. After Page_Load it reads
        /// "/Uploads/VanBanDennqtfile/{year}/{month}/" with the month not zero-padded (3, not 03),
        /// so MapPath on it gives the same folder as des.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanDennqtfile";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Each request gets a fresh page instance, so these appends run once per request.
            // Creating the folders here means the later MapPath of resultPath points to an
            // existing directory when files are downloaded or saved.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The trailing slash lets a file name be appended directly when building vbFile.Path.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // A random ID, kept in ViewState across postbacks, keys the session flow list, so
                // two open copies of this page keep separate lists. The entry is cleared here and
                // refilled by loadDetail through loadTreeView.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
            }
        }

        #region loading form
        /// <summary>
        /// Page method for the autocomplete box. Being static, it opens its own data context. It
        /// returns at most 10 catalog entries whose name contains the typed text, with the name as
        /// Text and the Id as Value.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> dataItems = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData boxItems = new AutoCompleteBoxData();
            DataClassesDataContext db4 = new DataClassesDataContext();
            dataItems = new List<AutoCompleteBoxItemData>();
            foreach (var item in db4.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                AutoCompleteBoxItemData itemData = new AutoCompleteBoxItemData();
                itemData.Text = item.TenCoQuanDonVi;
                itemData.Value = item.Id.ToString();
                dataItems.Add(itemData);
            }
            boxItems.Items = dataItems.ToArray();
            return boxItems;
        }

        private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = from o in db.DM_LoaiVanBans
                                       where o.KieuLoaiVBValue == "Loại văn bản đến"
                                       select o;
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbMucKhan.DataSource = from o in db.DM_DoKhans
                                    orderby o.ThuTu
                                    select o;
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();
            // Preselects the default urgency only when an item with exactly that text was bound.
            var dohan = rcbMucKhan.FindItemByText("Thường");
            if (dohan != null)
                dohan.Selected = true;

            rcbMucMat.DataSource = from o in db.DM_DoMats
                                   orderby o.ThuTu
                                   select o;
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();

            // Placeholder only; the remote record's date overwrites it below.
            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            var use = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

            loadTreeView(null);

            // Selecting the second radio item switches to the other counter module.
            // rbIsDang_SelectedIndexChanged repeats the same lookup.
            bool isVBDang = rbIsDang.Items[1].Selected;
            string SoChinhQuyen = "Văn bản đến";
            if (isVBDang)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            var quanlyso = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);

            // No counter yet for this module and year: the page proposes 1 and inserts a counter
            // at 0 right away (Id = current max + 1), so a later save has a row to update.
            if (quanlyso == null)
            {
                txtSoVanBanDen.Text = "1";
                quanlyso = new QuanLy_SoVanBan();
                quanlyso.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                quanlyso.Module = SoChinhQuyen;
                quanlyso.SoVanBan = 0;
                quanlyso.Year = DateTime.Now.Year;
                db.QuanLy_SoVanBans.InsertOnSubmit(quanlyso);
                db.SubmitChanges();
            }
            else
            {
                // A stored counter of 41 shows 42. The counter itself moves only when
                // hlSubmit_Click saves.
                txtSoVanBanDen.Text = (quanlyso.SoVanBan + 1).ToString();
            }


            // The remote record for the query-string Id supplies the form values, which the user
            // can still edit before saving.
            wsCuc.VanBanDen_garlero vb = wsCache.GetWebService().getVBDenTuNgaoiDetail(Convert.ToInt32(Request.QueryString["Id"]));
            txtSoVanBanGoc.Text = vb.SoGhiSo; //số gốc  
            rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;   // ngày ban hành  
            txtNoiBanHanh.Text = vb.NoiGui;  // Nơi gửi
            if (vb.HanXuLy.HasValue)
                rdpHanXuLy.SelectedDate = vb.HanXuLy;
            if (vb.LoaiVanBanId.HasValue)
            {
                // The type is selected only if the remote type id matches the value of a bound
                // local item.
                var vbsel = rcbLoaiVanBan.FindItemByValue(vb.LoaiVanBanId.ToString());
                if (vbsel != null)
                    vbsel.Selected = true;
            }
            txtTrichYeu.Text = vb.TrichYeu;

            txtNguoiKy.Text = vb.NguoiKy;
            txtChucDanh.Text = vb.ChucDanhHienThi;
        }
        #endregion

        /// <summary>
        /// Load luồng xử lý
        /// </summary>       
        private void loadTreeView(string xmlString)
        {

            // Builds a flat list linked by ParentNode, binds it to the tree, and stores it in
            // session, where hlSubmit_Click reads it back.
            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);
                XmlNodeList Nodes = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode item in Nodes)
                {
                    clsLuongXuLy table = new clsLuongXuLy();
                    table.NodeID = item["NodeID"].InnerText;
                    table.Title = item["Title"].InnerText;

                    // ParentNode, RoleID and Roles stay null when the matching element is in short
                    // empty form.
                    if (!item["ParentNode"].IsEmpty)
                    {
                        table.ParentNode = item["ParentNode"].InnerText;
                    }
                    if (!item["RoleID"].IsEmpty)
                    {
                        table.RoleID = item["RoleID"].InnerText;
                    }
                    if (!item["Roles"].IsEmpty)
                    {
                        table.Roles = item["Roles"].InnerText;
                    }
                    // DaDoc, DaChoYKien, TrangThai and CongViec each also become a child node. Its
                    // NodeID is the row's NodeID plus a suffix, its title is the value, and it is
                    // added to the list before the row node itself.
                    if (!item["DaDoc"].IsEmpty)
                    {
                        table.DaDoc = item["DaDoc"].InnerText;
                        clsLuongXuLy tb = newItem(table.NodeID + "DaDoc", table.DaDoc, table.NodeID);
                        lst.Add(tb);
                    }
                    if (!item["DaChoYKien"].IsEmpty)
                    {
                        table.DaChoYKien = item["DaChoYKien"].InnerText;
                        clsLuongXuLy tb = newItem(table.NodeID + "DaChoYKien", table.DaChoYKien, table.NodeID);
                        lst.Add(tb);
                    }
                    if (!item["TrangThai"].IsEmpty)
                    {
                        table.TrangThai = item["TrangThai"].InnerText;
                        clsLuongXuLy tb = newItem(table.NodeID + "TrangThai", table.TrangThai, table.NodeID);
                        lst.Add(tb);
                    }
                    if (!item["CongViec"].IsEmpty)
                    {
                        table.CongViec = item["CongViec"].InnerText;
                        clsLuongXuLy tb = newItem(table.NodeID + "CongViec", table.CongViec, table.NodeID);
                        lst.Add(tb);
                    }
                    lst.Add(table);
                }
            }
            else
            {
                // Default flow: a ";root;" node plus the current account as its child. NodeIDs are
                // wrapped in semicolons, the format hlSubmit_Click strips and concatenates.
                clsLuongXuLy tb = new clsLuongXuLy();
                tb.NodeID = ";root;";
                tb.Title = "Luồng xử lý";
                lst.Add(tb);
                clsLuongXuLy tb2 = new clsLuongXuLy();
                tb2.NodeID = ";" + User.Identity.Name + ";";
                tb2.ParentNode = ";root;";
                User use = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                tb2.Title = use.Name + "(Người gửi)";
                lst.Add(tb2);
            }
            rtvLuongXuLy.DataSource = lst;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // hlSubmit_Click redirects away if this entry is missing, for example after session
            // expiry.
            Session["LuongXuLy" + ViewState["_PageID"]] = lst;
        }
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy tb = new clsLuongXuLy();
            tb.NodeID = NodeID;
            tb.Title = Title;
            tb.ParentNode = ParentNode;
            return tb;
        }

        /// <summary>
        /// Checks the form, builds the record from the inputs and the session flow list, stores
        /// attachments, then saves and redirects.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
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
                if (!rdpNgayBanHanh.SelectedDate.HasValue)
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
                // Rejects a match on original number, summary and document date among all stored
                // rows.
                int chk = db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) && o.TrichYeu.ToString().Equals(txtTrichYeu.Text) && o.NgayVanBan.Equals(rdpNgayBanHanh.SelectedDate.Value)).Count();
                if (chk > 0)
                {
                    lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
                bool isDang = rbIsDang.Items[1].Selected;
                // The arrival number must be unique within the current year's NgayDen and the same
                // IsDang value, so "12" may exist once in each register per year.
                var Kiem = db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals(txtSoVanBanDen.Text) && o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year && o.IsDang.Value == isDang).Count();
                if (Kiem > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }

                // The Id is max + 1, or 1 on an empty table. It is only computed in memory and is
                // not reserved until SubmitChanges.
                long LasstID = 0;
                if (db.VanBanDen_nqts.Count() > 0)
                {
                    LasstID = db.VanBanDen_nqts.Max(o => o.Id);
                }
                VanBanDen_garlero vb = new VanBanDen_garlero();
                vb.Id = LasstID + 1;
                vb.TrichYeu = txtTrichYeu.Text;
                vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vb.NgayChuyen = vb.NgayDen = DateTime.Now;
                vb.HanXuLy = rdpHanXuLy.SelectedDate;
                vb.TheLoaiId = 4; //vb đến
                // Having a deadline chooses TheLoaiId 4; having none chooses 5.
                if (vb.HanXuLy.HasValue)
                {
                    vb.TheLoaiId = 4;//vb đến
                }
                else
                {
                    vb.TheLoaiId = 5;//vb ý kiến
                }
                vb.SoGhiSo = txtSoVanBanGoc.Text;
                vb.SoVanBanDen = txtSoVanBanDen.Text;
                vb.NguoiTao = User.Identity.Name;
                vb.TrangThai = 6;//mới
                vb.TrangThaiHienThi = 1;//Mới
                vb.IsDang = rbIsDang.Items[1].Selected;

                List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                clsNhatKy Nhatky = new clsNhatKy();
                foreach (clsLuongXuLy luongxuly in lst)
                {
                    if (luongxuly.RoleID != null)
                    {
                        // ";ct;" must match exactly, while ";cd;" and ";pd;" match as substrings,
                        // so a node with several roles can set several fields. A later node
                        // overwrites an earlier one.
                        if (luongxuly.RoleID == ";ct;")
                        {
                            vb.NguoiChuTri = luongxuly.NodeID.Replace(";", "");
                        }
                        if (luongxuly.RoleID.Contains(";cd;"))
                        {
                            vb.NguoiPhuTrach = luongxuly.NodeID.Replace(";", "");
                        }

                        if (luongxuly.RoleID.Contains(";pd;"))
                        {
                            vb.NguoiPheDuyet = luongxuly.NodeID.Replace(";", "");
                            var dbPheDuyet = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                            if (dbPheDuyet != null)
                            {
                                vb.PheDuyet = dbPheDuyet.HoVaTen;
                            }
                        }
                    }
                    // Every non-root node ID is concatenated into the next-handler list, and its
                    // title goes into the log's group text.
                    if (!luongxuly.NodeID.Contains("root"))
                    {
                        vb.NhomXuLyTiep += luongxuly.NodeID;
                        Nhatky.NhomXuLy += luongxuly.Title + ";";
                    }
                }
                // Joined IDs double their separators, e.g. ";a;" + ";b;" gives ";a;;b;", which
                // becomes ";a;b;" here.
                vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
                vb.NhomXem = User.Identity.Name + ";";
                vb.NoiGui = txtNoiBanHanh.Text;

                // A sender name not yet in the catalog is added with Id max + 1 (or 1). The insert
                // is only queued and is committed with the main save.
                if (db.DM_CoQuanGuiVBs.Count(o => o.TenCoQuanDonVi == vb.NoiGui) < 1)
                {
                    int id = 1;
                    if (db.DM_CoQuanGuiVBs.Count() > 0)
                    {
                        id = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                    }
                    DM_CoQuanGuiVB cqgui = new DM_CoQuanGuiVB();
                    cqgui.Id = id;
                    cqgui.TenCoQuanDonVi = cqgui.MaDonVi = vb.NoiGui;
                    // New catalog entries are tied to the Id of the first DM_TinhThanhs row.
                    cqgui.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                    db.DM_CoQuanGuiVBs.InsertOnSubmit(cqgui);
                }
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

                // Every next handler starts out as still pending.
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lst);
                vb.NguoiKy = txtNguoiKy.Text;
                vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
                vb.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                vb.ChucDanhHienThi = txtChucDanh.Text;
                vb.Nam = DateTime.Now.Year;
                vb.Thang = DateTime.Now.Month;
                // The log list starts from whatever the new record's vbdLog converts to; the new
                // entry is appended with STT equal to its count + 1.
                List<clsNhatKy> lstnhatky = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                // File Ids continue from the table's max and are incremented in memory for each
                // stored file.
                long LastFileID = 0;
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    LastFileID = db.VanBanDennqtfiles.Max(o => o.Id);
                }
                // The remote attachments for the same query Id are downloaded into the current
                // year/month folder.
                wsCuc.VanBanDennqtfile[] arrFile_Paths = wsCache.GetWebService().getVBDinhKem(Convert.ToUInt32(Request.QueryString["Id"]));
                foreach (var file in arrFile_Paths)
                {
                    try
                    {
                        int number = 0;
                        string folder = Server.MapPath("~" + resultPath);
                        string path = Path.Combine(folder, file.Name);
                        string filename = file.Name;
                        string extension = Path.GetExtension(filename);
                        string filenamewhithoutextension = Path.GetFileNameWithoutExtension(filename);
                        // Adds a numeric suffix until the name is free: if "a.pdf" and "a_1.pdf"
                        // exist, the file is stored as "a_2.pdf".
                        while (File.Exists(path))
                        {
                            number++;
                            path = Path.Combine(folder, filenamewhithoutextension + "_" + number.ToString() + extension);
                            filename = filenamewhithoutextension + "_" + number.ToString() + extension;
                        }
                        WebClient myWebClient = new WebClient();

                        // The source URL is the CucVOffice_URL app setting followed by the remote
                        // file's Path.
                        myWebClient.DownloadFile(System.Configuration.ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + file.Path, path);


                        VanBanDennqtfile vbFile = new VanBanDennqtfile();
                        // The Id is taken only after a successful download, so a failed file uses
                        // no Id. The catch below swallows the error, so a bad attachment skips
                        // only itself.
                        vbFile.Id = ++LastFileID;
                        vbFile.Name = filename;
                        vbFile.VanBanFileId = vb.Id;
                        vbFile.Path = resultPath + filename;
                        db.VanBanDennqtfiles.InsertOnSubmit(vbFile);

                        // Comma-separated stored names, reused for the opinion entry's
                        // attachments.
                        Nhatky.ATT += filename + ",";
                    }
                    catch (Exception ex)
                    {

                    }
                }
                #region save file
                // Uploaded files use the same suffix naming. They are not wrapped in their own
                // try, so a failure here goes to the outer catch before anything is saved.
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int number = 0;
                    string folder = Server.MapPath("~" + resultPath);
                    string path = Path.Combine(folder, file.GetNameWithoutExtension() + file.GetExtension());
                    string filename = file.GetNameWithoutExtension() + file.GetExtension();
                    while (File.Exists(path))
                    {
                        number++;
                        path = Path.Combine(folder, file.GetNameWithoutExtension() + "_" + number.ToString() + file.GetExtension());
                        filename = file.GetNameWithoutExtension() + "_" + number.ToString() + file.GetExtension();
                    }
                    file.SaveAs(path);
                    VanBanDennqtfile vbFile = new VanBanDennqtfile();
                    vbFile.Id = ++LastFileID;
                    vbFile.Name = filename;
                    vbFile.VanBanFileId = vb.Id;
                    vbFile.Path = resultPath + filename;
                    db.VanBanDennqtfiles.InsertOnSubmit(vbFile);
                    Nhatky.ATT += filename + ",";
                }
                #endregion
                // md and Nhatky refer to the same object, so setting STT on md fills in the log
                // entry.
                clsNhatKy md = Nhatky;
                int sttnhatky = lstnhatky.Count() + 1;
                md.STT = sttnhatky.ToString();
                Nhatky.ID = Guid.NewGuid().ToString();
                Nhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                Nhatky.UserName = User.Identity.Name;
                Nhatky.Time = DateTime.Now;
                Nhatky.Title = Nhatky.Body = "Chuyển xử lý";
                lstnhatky.Add(Nhatky);

                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstnhatky);

                List<clsYKienXuLy> lstyk = new List<clsYKienXuLy>();

                // The opinion list holds one entry, STT 1, carrying the same attachment names as
                // the log entry.
                clsYKienXuLy yk = new clsYKienXuLy();
                yk.STT = "1";
                yk.Id = Guid.NewGuid().ToString();
                yk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                yk.UserName = User.Identity.Name;
                yk.Time = DateTime.Now;
                yk.Title = yk.Body = "Chuyển xử lý";
                yk.ATT = Nhatky.ATT;
                lstyk.Add(yk);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstyk);

                #region tạo reference number
                // Syncs the counter for the record's module and NgayDen year, which is now. A
                // number that parses as an integer, such as "57", sets the counter to 57 so the
                // next proposal is 58. "57a" leaves the counter unchanged.
                string TenLoaiSoVB = vb.IsDang == true ? "Văn bản Đảng" : "Văn bản đến";
                var quanlyso = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year.Equals(Convert.ToDateTime(vb.NgayDen).Year));
                if (quanlyso != null)
                {
                    int SoHieu = 0;
                    bool isnumber = Int32.TryParse(vb.SoVanBanDen, out SoHieu);
                    if (isnumber == true)
                    {
                        quanlyso.SoVanBan = Convert.ToInt32(vb.SoVanBanDen);
                    }
                }
                #endregion

                db.VanBanDen_nqts.InsertOnSubmit(vb);
                // This single call commits the record, file rows, any new sender entry and the
                // counter update together.
                db.SubmitChanges();
                // Optionally reports the document as handled to the remote service. Errors are
                // ignored because the local record is already saved.
                if(cbCucDaXuLy.Checked)
                {
                    try
                    {
                        byte[] bFileFileChoYKien_Content;
                        string sFileFileChoYKien_Path = null;

                        byte[] bFileCoQuan_Content; ;
                        string sFileCoQuan_Path;

                        byte[] bAttFile7_Content;
                        string sAttFile7_Path;
                        int Id = Convert.ToInt32(Request.QueryString["Id"]);
                        wsCache.GetWebService().VBDenTuNgoai_ChoYKien(Id, "Đã xử lý", "", null, null, null, null, null, null);
                    }
                    catch (Exception)
                    {

                    }
                }
                // Opens the approval page for the newly saved Id.
                Response.Redirect("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=" + vb.Id);
            }
            #region catch
            catch (Exception ex)
            {
                // Any failure is shown in the status label; if it happens before SubmitChanges,
                // nothing queued reaches the database.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
            #endregion
        }

        /// <summary>
        /// Sets the icon, style, tooltip and expansion for each bound flow node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy dataitem = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (dataitem.RoleID)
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
            // The root icon overrides any role icon.
            if (dataitem.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            // Nodes whose title contains "Ý kiến:" get the "orange" CSS class.
            if (dataitem.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            e.Node.ToolTip = dataitem.TrangThai;

            // The node for the current account has its whole chain of ancestors expanded.
            if (dataitem.NodeID == ";" + User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands this node, then recurses to its parent until it reaches level 0.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Rebinds the grid from the remote attachment list for the query Id each time the grid
            // asks for data.
            rgDinhKem.DataSource = wsCache.GetWebService().getVBDinhKem(Convert.ToUInt32(Request.QueryString["Id"]));
            return;
        }

        #region checkbox change
        /// <summary>
        /// Recomputes the proposed number when the register choice changes. The counter rules match
        /// loadDetail, including creating a missing counter row.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isVBDang = rbIsDang.Items[1].Selected;
            string SoChinhQuyen = "Văn bản đến";
            if (isVBDang)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            var quanlyso = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
            if (quanlyso == null)
            {
                txtSoVanBanDen.Text = "1";
                quanlyso = new QuanLy_SoVanBan();
                quanlyso.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                quanlyso.Module = SoChinhQuyen;
                quanlyso.SoVanBan = 0;
                quanlyso.Year = DateTime.Now.Year;
                db.QuanLy_SoVanBans.InsertOnSubmit(quanlyso);
                db.SubmitChanges();
            }
            else
            {
                txtSoVanBanDen.Text = (quanlyso.SoVanBan + 1).ToString();
            }
        }
        #endregion
    }
}
