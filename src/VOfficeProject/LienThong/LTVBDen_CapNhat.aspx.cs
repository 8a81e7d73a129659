/*
 * Lets a clerk re-register an incoming document that arrives through the inter-agency link,
 * updating the local record that was registered for it earlier. On the first load the page checks
 * that the user holds the clerk role. It then fills the lookup combos and the form from the remote
 * web service's detail for the query-string Id and from the matching local record. It also builds
 * the processing-flow list and keeps it in session under a random page key held in ViewState. On
 * submit the handler reads that list back, rewrites the local record, replaces its attachment rows
 * with downloaded and uploaded files, appends a log entry and an opinion entry, and saves.
 * Page_Load rebuilds the upload folder paths on every request, and the submit handler depends on
 * them.
 */
namespace VOfficeProject.LienThong
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Xml;
    using Telerik.Web.UI;
    using VOfficeProject.Old_App_Code;
    using VOfficeProject.wsCuc;

    public class LTVBDen_CapNhat : System.Web.UI.Page
    {
        #region Properties

        /// <summary>
        /// Folder name shared by the physical path des and the URL prefix resultPath, so changing
        /// it moves both the disk location and the stored links.
        /// </summary>
        public static string folderPath = "VanBanDennqtfile";

        private DataClassesDataContext db;
        /// <summary>
        /// Starts from the application root; Page_Load then appends a year subfolder and a month
        /// subfolder and creates each one that is missing.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";

        /// <summary>
        /// Page_Load appends "/year/month/", so the stored file paths are this prefix followed
        /// directly by the file name; the month is not zero-padded.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;

        #endregion

        #region Controls

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected TextBox txtId;
        protected TextBox txtSoVanBanDen;
        protected TextBox txtSoVanBanGoc;
        protected RadDatePicker rdpNgayBanHanh;
        protected TextBox txtNoiGui;
        protected RadDatePicker rdpHanXuLy;
        protected RadComboBox rcbLoaiVanBan;
        protected TextBox txtTrichYeu;
        protected RadComboBox rcbMucMat;
        protected RadComboBox rcbMucKhan;
        protected RadGrid rgDinhKem;
        protected RadAsyncUpload rauFiles;
        protected CheckBox cbIsSyncLTB;
        protected Label lblStatus;
        protected RadTreeView rtvLuongXuLy;

        #endregion

        #region Handler Event

        /// <summary>
        /// The role check runs only on the first GET, but the folder setup runs on every request,
        /// because des and resultPath start fresh in each page instance.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                var session = new clsSession();
                var tmp = session.getGroupsByUserName(Page.User.Identity.Name);
                var tmpnew = new List<string>();
                // Maps display group names to internal keys; several names can map to one key, and
                // unknown groups are ignored.
                foreach (var item in tmp)
                {
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            tmpnew.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            tmpnew.Add("donvi");
                            break;
                        case "Văn thư":
                            tmpnew.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            tmpnew.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            tmpnew.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            tmpnew.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                        case "TB":
                            tmpnew.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }

                // Of all the mapped keys, only "vanthu" decides access here; users without it are
                // sent to the sorry page.
                if (tmpnew.Where(o => o == "vanthu").Count() < 1)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
            }

            this.db = new DataClassesDataContext();
            this.des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(this.des))
            {
                Directory.CreateDirectory(this.des);
            }

            this.des = this.des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(this.des))
            {
                Directory.CreateDirectory(this.des);
            }

            this.resultPath = this.resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!IsPostBack)
            {
                // The random key lets two copies of this page open in one session keep separate
                // flow lists; the slot is cleared before loadDetail may fill it through
                // loadTreeView.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;
                this.loadDetail();
            }
        }

        /// <summary>
        /// Combos are bound before any item is selected, because the later FindItemByText and
        /// FindItemByValue calls need the items to exist. Each blocking check below only hides the
        /// submit link and never shows it again, so any one of them is enough to block submit.
        /// </summary>
        private void loadDetail()
        {
            this.rcbLoaiVanBan.DataSource = this.db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            this.rcbLoaiVanBan.DataValueField = "Id";
            this.rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            this.rcbLoaiVanBan.DataBind();
            this.rcbMucKhan.DataSource = this.db.DM_DoKhans.OrderBy(o => o.ThuTu);
            this.rcbMucKhan.DataValueField = "MaLT";
            this.rcbMucKhan.DataTextField = "TenDoKhan";
            this.rcbMucKhan.DataBind();
            this.rcbMucMat.DataSource = this.db.DM_DoMats.OrderBy(o => o.ThuTu);
            this.rcbMucMat.DataValueField = "Id";
            this.rcbMucMat.DataTextField = "TenDoMat";
            this.rcbMucMat.DataBind();
            this.rdpNgayBanHanh.SelectedDate = DateTime.Now;
            var Id = this.Request.QueryString["Id"];
            // A local record whose DocId equals this query Id means the document was already
            // entered from this page.
            if (this.db.VanBanDen_nqts.Where(o => o.DocId.Equals(Id)).Count() > 0)
            {
                this.lblStatus.Text = "Văn bản này đã được vào sổ";
                this.lblStatus.Visible = true;
                this.hlSubmit.Visible = false;
            }

            var data = wsCache.GetWebService().LT_getVBDenDetail(Id);
            // Remote status "13" and status "02" each block submit with their own message.
            if (data != null && data.MaTrangThai.Equals("13"))
            {
                this.lblStatus.Text = "Văn bản này được yêu cầu lấy lại, vui lòng phản hồi trạng thái trước khi thực hiện thao tác này.";
                this.lblStatus.Visible = true;
                this.hlSubmit.Visible = false;
            }

            if (data != null && data.MaTrangThai.Equals("02"))
            {
                this.lblStatus.Text = "Văn bản này đã từ chối tiếp nhận, vui lòng cập nhật trạng thái \"Đã tiếp nhận\" trước thao tác này.";
                this.lblStatus.Visible = true;
                this.hlSubmit.Visible = false;
            }

            if (data != null)
            {
                // The earlier local record is matched by original number and by the year of the
                // promulgation date. If none matches, the method returns early, so the session
                // flow slot stays null and a later submit would redirect.
                var dt = this.db.VanBanDen_nqts.FirstOrDefault(o => o.SoGhiSo.Equals(data.Code) && o.NgayVanBan.Value.Year.Equals(data.PromulgationDate.Year));
                if (dt == null)
                {
                    this.lblStatus.Text = "Không tìm thấy văn bản vào sổ trước đó.";
                    this.lblStatus.Visible = true;
                    this.hlSubmit.Visible = false;
                    return;
                }

                this.loadTreeView(dt.LuongXuLy);
                this.txtId.Text = dt.Id.ToString();
                this.txtSoVanBanGoc.Text = data.Code;
                this.rdpNgayBanHanh.SelectedDate = data.PromulgationDate;
                tblAgency[] dep = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(data.FromOrganId);
                if (dep != null && dep.Count() > 0)
                {
                    this.txtNoiGui.Text = dep.FirstOrDefault().Title;
                }

                // Matched by display text, so the remote type name must equal a TenLoaiVanBan
                // exactly; otherwise the combo keeps its default item.
                var cbbLVB = this.rcbLoaiVanBan.FindItemByText(data.DocumentTypeName);
                if (cbbLVB != null)
                {
                    cbbLVB.Selected = true;
                }

                this.txtTrichYeu.Text = data.Subject;
                // The urgency combo's value field is MaLT, so the remote priority is compared with
                // MaLT, not with the table Id.
                var cbbMucKhan = this.rcbMucKhan.FindItemByValue(data.OtherPriority.ToString());
                if (cbbMucKhan != null)
                {
                    cbbMucKhan.Selected = true;
                }

                if (data.DueDate.HasValue)
                {
                    this.rdpHanXuLy.SelectedDate = data.DueDate;
                }

                // The incoming number comes from the local record and is locked, so submit writes
                // back the same number.
                this.txtSoVanBanDen.Text = dt.SoVanBanDen.ToString();
                this.txtSoVanBanDen.Enabled = false;
            }
        }

        /// <summary>
        /// Each row under /DocumentElement/TableLuongXuLyVBDen becomes a node, and each non-empty
        /// DaDoc, DaChoYKien, TrangThai or CongViec element also becomes a child node with id
        /// NodeID plus the column name. For example, node ";u1;" with DaDoc "x" yields child
        /// ";u1;DaDoc" titled "x". Children are added to the list before their parent, and the
        /// indexers expect every listed element to exist in each row.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            var result = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                var xml = new XmlDocument();
                xml.LoadXml(xmlString);
                var nodelist = xml.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode node in nodelist)
                {
                    var item = new clsLuongXuLy();
                    item.NodeID = node["NodeID"].InnerText;
                    item.Title = node["Title"].InnerText;
                    // IsEmpty is true only for the short form such as <ParentNode/>; an element
                    // written as an open and close pair is not IsEmpty and gives an empty string.
                    if (!node["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = node["ParentNode"].InnerText;
                    }

                    if (!node["RoleID"].IsEmpty)
                    {
                        item.RoleID = node["RoleID"].InnerText;
                    }

                    if (!node["Roles"].IsEmpty)
                    {
                        item.Roles = node["Roles"].InnerText;
                    }

                    if (!node["DaDoc"].IsEmpty)
                    {
                        item.DaDoc = node["DaDoc"].InnerText;
                        var tmpDaDoc = this.newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        result.Add(tmpDaDoc);
                    }

                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        item.DaChoYKien = node["DaChoYKien"].InnerText;
                        var tmpDaChoYKien = this.newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        result.Add(tmpDaChoYKien);
                    }

                    if (!node["TrangThai"].IsEmpty)
                    {
                        item.TrangThai = node["TrangThai"].InnerText;
                        var tmpTrangThai = this.newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        result.Add(tmpTrangThai);
                    }

                    if (!node["CongViec"].IsEmpty)
                    {
                        item.CongViec = node["CongViec"].InnerText;
                        var tmpCongViec = this.newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        result.Add(tmpCongViec);
                    }

                    result.Add(item);
                }
            }
            else
            {
                // With no stored XML the tree has only the root and the current user marked as
                // sender; node ids are wrapped in semicolons, as in ";name;".
                var item = new clsLuongXuLy();
                item.NodeID = ";root;";
                item.Title = "Luồng xử lý";
                result.Add(item);
                var user = new clsLuongXuLy();
                user.NodeID = ";" + this.User.Identity.Name + ";";
                user.ParentNode = ";root;";
                var tmpUser = this.db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                user.Title = tmpUser.Name + "(Người gửi)";
                result.Add(user);
            }

            this.rtvLuongXuLy.DataSource = result;
            this.rtvLuongXuLy.DataBind();
            this.rtvLuongXuLy.ExpandAllNodes();
            // The bound list is also kept in session, because hlSubmit_Click reads it back to set
            // the handlers and rebuild the stored XML.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = result;
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: incoming number, flow list in
        /// session, original number, then document date.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // bắt buộc phải nhập số văn bản đến
                if (this.txtSoVanBanDen.Text == null || this.txtSoVanBanDen.Text.Length <= 0)
                {
                    this.lblStatus.Text = "Chưa nhập số văn bản đến";
                    this.lblStatus.Visible = true;
                    return;
                }

                if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                
                if (this.txtSoVanBanGoc.Text == null || this.txtSoVanBanGoc.Text.Length <= 0)
                {
                    this.lblStatus.Text = "Chưa nhập số văn bản gốc";
                    this.lblStatus.Visible = true;
                    return;
                }

                // bắt buộc nhập ngày văn bản
                if (!rdpNgayBanHanh.SelectedDate.HasValue)
                {
                    this.lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    this.lblStatus.Visible = true;
                    return;
                }

                var db = new DataClassesDataContext();
                var id = this.Request.QueryString["Id"];
                // The record is found through the hidden txtId that loadDetail filled, not through
                // the query-string Id.
                var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(this.txtId.Text)));
                vb.TrichYeu = this.txtTrichYeu.Text;
                vb.NgayVanBan = this.rdpNgayBanHanh.SelectedDate.Value;
                vb.NgayDen = vb.NgayChuyen = DateTime.Now;
                // Category code "A" is used when a deadline is set and "B" otherwise; if no
                // category has that code, the fixed id 5 is stored.
                var matheloai = "B";
                if (this.rdpHanXuLy.SelectedDate.HasValue)
                {
                    vb.HanXuLy = this.rdpHanXuLy.SelectedDate;
                    matheloai = "A";
                }

                var tl = db.DM_TheLoais.FirstOrDefault(o => o.MaTheLoai == matheloai);
                if (tl != null)
                {
                    vb.TheLoaiId = tl.Id;
                }
                else
                {
                    vb.TheLoaiId = 5;
                }

                vb.SoGhiSo = this.txtSoVanBanGoc.Text;
                vb.SoVanBanDen = this.txtSoVanBanDen.Text;
                vb.NguoiTao = this.User.Identity.Name;
                var lstLuongXuLy = Session["LuongXuLy" + this.ViewState["_PageID"]] as List<clsLuongXuLy>;

                // Get New Log List
                var nk = new clsNhatKy();
                // Removes every attachment row of this record and commits at once, together with
                // the field changes so far; the files on disk are left in place. An exception
                // after this point leaves that commit saved.
                var fileQuerry = db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(vb.Id));
                if (fileQuerry.Count() > 0)
                {
                    db.VanBanDennqtfiles.DeleteAllOnSubmit(fileQuerry);
                }

                db.SubmitChanges();

                // nnk points to the same object as nk, so NhomXuLy and ATT build up on the log
                // entry that is added later.
                clsNhatKy nnk = nk;
                vb.NhomXuLyTiep = null;
                // RoleID ";ct;" must match exactly, while ";cd;" and ";pd;" only need to be
                // contained. Person fields get the NodeID with its semicolons removed. Every
                // non-root node, including the generated status children, is appended to
                // NhomXuLyTiep.
                foreach (var item in lstLuongXuLy)
                {
                    if (item.RoleID != null)
                    {
                        if (item.RoleID == ";ct;")
                        {
                            vb.NguoiChuTri = item.NodeID.Replace(";", "");
                        }

                        if (item.RoleID.Contains(";cd;"))
                        {
                            vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                        }

                        if (item.RoleID.Contains(";pd;"))
                        {
                            vb.NguoiPheDuyet = item.NodeID.Replace(";", "");
                            var check = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                            if (check != null)
                            {
                                vb.PheDuyet = check.HoVaTen;
                            }
                        }
                    }

                    if (!item.NodeID.Contains("root"))
                    {
                        vb.NhomXuLyTiep = vb.NhomXuLyTiep + item.NodeID;
                        nnk.NhomXuLy = nnk.NhomXuLy + item.Title + ";";
                    }
                }

                // Joins adjacent ids; for example ";a;" followed by ";b;" gives ";a;;b;", which
                // becomes ";a;b;".
                vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
                vb.NhomXem = this.User.Identity.Name + ";";
                vb.NoiGui = this.txtNoiGui.Text;
                vb.LoaiVanBanId = Convert.ToInt32(this.rcbLoaiVanBan.SelectedValue);
                // The list of people who have not yet handled the document starts as the whole
                // next-handler group.
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLy);
                vb.DoMatId = Convert.ToInt32(this.rcbMucMat.SelectedValue);
                // The combo holds MaLT, so it is mapped back to the DM_DoKhans row; if none
                // matches, the fixed id 4 is stored.
                var dokhan = db.DM_DoKhans.FirstOrDefault(o => o.MaLT.Equals(Convert.ToInt32(this.rcbMucKhan.SelectedValue)));
                if (dokhan != null)
                {
                    vb.DoKhanId = dokhan.Id;
                }
                else
                {
                    vb.DoKhanId = 4;
                }

                // ConvertVN forms of the summary, sender and type name go into the KhongDau
                // fields.
                vb.TrichYeuKhongDau = XuLy.ConvertVN(this.txtTrichYeu.Text);
                vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(this.rcbLoaiVanBan.SelectedItem.Text);
                var lstLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                // New attachment ids are assigned by hand, counting on from the table-wide
                // maximum; for example, a maximum of 40 gives 41, then 42.
                var orgID = (long)0;
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    orgID = db.VanBanDennqtfiles.Max(o => o.Id);
                }
                
                // add file đính kèm bên CucVOffice sang Vip Files
                var list = wsCache.GetWebService().LT_getVBDenFilesByDocId(id);
                foreach (tblLienThongVBDenfile att in list)
                {
                    try
                    {
                        var fileIndex = 0;
                        var baseDesPath = Server.MapPath("~" + this.resultPath);
                        // GetFileName keeps only the last part of the remote name, so the file
                        // lands in baseDesPath.
                        var tmpname = Path.GetFileName(att.Name);
                        var path = Path.Combine(baseDesPath, tmpname);
                        var extension = Path.GetExtension(tmpname);
                        var tmpname2 = Path.GetFileNameWithoutExtension(tmpname);

                        // Name clashes get a numeric suffix; if "a.pdf" and "a_1.pdf" exist, the
                        // file is saved as "a_2.pdf".
                        while (File.Exists(path))
                        {
                            fileIndex++;
                            path = Path.Combine(baseDesPath, tmpname2 + "_" + fileIndex.ToString() + extension);
                            tmpname = tmpname2 + "_" + fileIndex.ToString() + extension;
                        }

                        var wc = new WebClient();
                        wc.DownloadFile(ConfigurationManager.AppSettings.Get("CucVOffice_URL").ToString() + att.Path, path);
                        var file = new VOfficeProject.VanBanDennqtfile();
                        file.Id = ++orgID;
                        file.Name = tmpname;
                        file.VanBanFileId = vb.Id;
                        file.Path = this.resultPath + tmpname;
                        db.VanBanDennqtfiles.InsertOnSubmit(file);
                        nnk.ATT = nnk.ATT + tmpname + ",";
                    }
                    catch (Exception)
                    {
                        // khong lam gi ca.
                    }
                }

                // Add file đính kèm Giải quyết
                foreach (UploadedFile f in this.rauFiles.UploadedFiles)
                {
                    var fileIndex = 0;
                    var baseDesPath = Server.MapPath("~" + this.resultPath);
                    var path = Path.Combine(baseDesPath, f.GetNameWithoutExtension() + f.GetExtension());
                    var tmpname = f.GetNameWithoutExtension() + f.GetExtension();
                    while (File.Exists(path))
                    {
                        fileIndex++;
                        path = Path.Combine(baseDesPath, f.GetNameWithoutExtension() + "_" + fileIndex.ToString() + f.GetExtension());
                        tmpname = f.GetNameWithoutExtension() + "_" + fileIndex.ToString() + f.GetExtension();
                    }

                    f.SaveAs(path);
                    var file = new VOfficeProject.VanBanDennqtfile();
                    file.Id = ++orgID;
                    file.Name = tmpname;
                    file.VanBanFileId = vb.Id;
                    file.Path = this.resultPath + tmpname;
                    db.VanBanDennqtfiles.InsertOnSubmit(file);
                    nnk.ATT = nnk.ATT + tmpname + ",";
                }

                // The log number is one more than the number of existing entries parsed from
                // vbdLog.
                var id1 = lstLog.Count() + 1;
                nk.STT = id1.ToString();
                nk.ID = Guid.NewGuid().ToString();
                nk.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                nk.UserName = this.User.Identity.Name;
                nk.Time = DateTime.Now;
                nk.Title = "Cập nhật văn bản đến từ trục liên thông";
                nk.Body = "Nguồn văn bản từ liên thông";
                lstLog.Add(nk);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstLog);
                // A matching opinion entry is numbered the same way from the existing YKienXuLy
                // entries.
                var lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                var ykxulyliet = new clsYKienXuLy();
                ykxulyliet.STT = (lstYKienXuLy.Count() + 1).ToString();
                ykxulyliet.Id = Guid.NewGuid().ToString();
                ykxulyliet.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                ykxulyliet.UserName = this.User.Identity.Name;
                ykxulyliet.Time = DateTime.Now;
                ykxulyliet.Body = ykxulyliet.Title = "Cập nhật văn bản đến từ trục liên thông";
                lstYKienXuLy.Add(ykxulyliet);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
                vb.Nam = DateTime.Now.Year;
                vb.Thang = DateTime.Now.Month;
                // Storing the query Id as DocId is what makes loadDetail's "already entered" check
                // match on later visits.
                vb.DocId = id;
                db.SubmitChanges();
                // Runs only after the final save succeeds; the client script closes the popup and
                // rebinds the caller.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception exception)
            {
                // Any exception, including a failed lookup or conversion, is shown as its message
                // in the status label.
                this.lblStatus.Visible = true;
                this.lblStatus.Text = exception.Message;
            }
        }

        /// <summary>
        /// The grid lists the remote attachments for the same query Id, the same call that submit
        /// uses for its downloads.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            this.rgDinhKem.DataSource = wsCache.GetWebService().LT_getVBDenFilesByDocId(this.Request.QueryString["Id"]);
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
        }

        #endregion
    }
}
