/*
 * Registers a document received through a web service into the local incoming-document book,
 * either the regular book or the party book. Page_Load admits only users in a group mapped to
 * "vanthu" and makes sure a year/month upload folder exists. On first load it fills the lookups,
 * prefills the form from the web-service record named by the Id query string, and builds a
 * processing-flow tree. That tree is stored in Session under "LuongXuLy" plus a random page id
 * kept in ViewState, and hlSubmit_Click reads it back from there. On submit the page validates the
 * input and may report a status to the web service. It then builds the record, stores the remote
 * and uploaded attachments, writes the log and opinion XML and updates the book counter in one
 * SubmitChanges call, and finally redirects.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Linq;
using System.Linq;
using System.Net;
using System.Xml;
using System.IO;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;


namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongVaoSo : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in every Page_Load; Page_Load runs before any postback event handler, so
        /// every method here can use it.
        /// </summary>
        DataClassesDataContext db;
      

        /// <summary>
        /// Physical base folder. The static folderPath is initialised before any instance exists,
        /// so it can be used here. A new page instance is created for each request, so the year and
        /// month that Page_Load appends never pile up across requests.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + LienThongVaoSo.folderPath + @"\";
        /// <summary>
        /// Virtual counterpart of des. Page_Load appends "/year/month/", and each stored file's
        /// Path is this value plus the saved file name.
        /// </summary>
        public string resultPath = "/Uploads/" + LienThongVaoSo.folderPath + @"";
        public static string folderPath = "VanBanDennqtfile";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Group checks run only on first load; postbacks skip them.
            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                List<Group> lstGruop = session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstGruops = new List<string>();
                foreach (Group item in lstGruop)
                {
                    // Maps each group name to a short code. A user in several groups collects
                    // several codes, but only "vanthu" is tested below.
                    if (item.Name == "Chuyên viên")
                    {
                        lstGruops.Add("chuyenvien");
                    }
                    if (item.Name == "Đơn vị trực thuộc")
                    {
                        lstGruops.Add("donvi");
                    }
                    if (item.Name == "Văn thư")
                    {
                        lstGruops.Add("vanthu");
                    }
                    if (item.Name == "Tổng hợp")
                    {
                        lstGruops.Add("tonghop");
                    }
                    if (item.Name == "PCVP" || item.Name == "CVP")
                    {
                        lstGruops.Add("chanhvanphong");
                    }
                    if (item.Name == "Lãnh đạo")
                    {
                        lstGruops.Add("lanhdao");
                    }
                    if (item.Name == "TB" || item.Name == "Phó trưởng phòng" || item.Name == "LDP")
                    {
                        lstGruops.Add("truongphong");
                    }

                }
                // Without the "vanthu" code the user is sent to the sorry page.
                if (lstGruops.Where(o => o == "vanthu").Count() < 1)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
            }
            // Runs on every request, postbacks included, so the folder for the current month
            // exists before any file is saved. The month is not zero-padded: March gives "\3".
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += @"\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Must describe the same folder as des, because the submit handler maps "~" +
            // resultPath back to a physical path for saving.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // The random id keys this page's flow list in Session, so two open copies of the
                // page keep separate lists. The slot is cleared here and then filled by
                // loadTreeView through loadDetail.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;
                loadDetail();
            }
        }
        /// <summary>
        /// Binds the lookups first, because the prefill below selects items in them by text or
        /// value.
        /// </summary>
        private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            // Uses MaLT as the value so the web-service OtherPriority can be matched by value; on
            // submit MaLT is mapped back to the DM_DoKhan Id.
            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rcbMucKhan.DataValueField = "MaLT";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();

            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();

            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            // A null argument builds the default tree of root plus the current user.
            loadTreeView(null);
            String Id = Request.QueryString["Id"];
            // A local row with this DocId means the document is already registered; submit is
            // hidden but the form is still filled in.
            if (db.VanBanDen_nqts.Where(o => o.DocId.Equals(Id)).Count() > 0)
            {
                lblStatus.Text = "Văn bản này đã được vào sổ";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }
            // The status checks that follow can each hide submit; when more than one matches, the
            // last message written is the one shown.
            wsCuc.tblLienThongVBDen dt = (wsCuc.tblLienThongVBDen)wsCache.GetWebService().LT_getVBDenDetail(Id);
    
            if (dt != null && dt.MaTrangThai.Equals("13"))
            {
                lblStatus.Text = "Văn bản này được yêu cầu lấy lại, vui lòng phản hồi trạng thái trước khi thực hiện thao tác này.";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }
            if (dt != null && dt.MaTrangThai.Equals("02"))
            {
                lblStatus.Text = "Văn bản này đã từ chối tiếp nhận, vui lòng cập nhật trạng thái \"Đã tiếp nhận\" trước thao tác này.";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }
            if (dt != null)
            {
                txtSoVanBanGoc.Text = dt.Code;
                rdpNgayBanHanh.SelectedDate = dt.PromulgationDate;
                // The sender's name comes from the first agency returned for FromOrganId; if none
                // comes back, the field stays empty.
                wsCuc.tblAgency[] arr = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(dt.FromOrganId);
                if (arr != null && arr.Count() > 0)
                {
                    txtNoiGui.Text = arr.FirstOrDefault().Title;
                }
                // Matched by display text; when no item has that text, the combo keeps its default
                // selection.
                RadComboBoxItem rcbItem = rcbLoaiVanBan.FindItemByText(dt.DocumentTypeName);
                if (rcbItem != null)
                {
                    rcbItem.Selected = true;
                }


                txtTrichYeu.Text = dt.Subject;

                RadComboBoxItem rcbItem2 = rcbMucKhan.FindItemByValue(dt.OtherPriority.ToString());
                if (rcbItem2 != null)
                {
                    rcbItem2.Selected = true;
                }

                if (dt.DueDate.HasValue)
                {
                    rdpHanXuLy.SelectedDate = dt.DueDate;
                }
                // The second radio item selects the party book; the module name picks which
                // counter row is read.
                bool isDang = rbIsDang.Items[1].Selected;
                string SoChinhQuyen = "Văn bản đến";
                if (isDang)
                {
                    SoChinhQuyen = "Văn bản Đảng";
                }
                // With no counter row for this module and year, one is inserted with SoVanBan 0
                // and "1" is suggested. Otherwise the counter plus one is suggested: a counter of
                // 41 gives "42".
                QuanLy_SoVanBan sovb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
                if (sovb == null)
                {
                    txtSoVanBanDen.Text = "1";
                    sovb = new QuanLy_SoVanBan();
                    sovb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                    sovb.Module = SoChinhQuyen;
                    sovb.SoVanBan = 0;
                    sovb.Year = DateTime.Now.Year;
                    db.QuanLy_SoVanBans.InsertOnSubmit(sovb);
                    db.SubmitChanges();
                }
                else
                {
                    txtSoVanBanDen.Text = (sovb.SoVanBan + 1).ToString();
                }
            }

        }

        /// <summary>
        /// Builds the flow list in one of two modes and always binds it, expands it and stores it
        /// in Session for the submit handler. With XML, each TableLuongXuLyVBDen row becomes a
        /// node. Its non-empty DaDoc, DaChoYKien, TrangThai and CongViec values become child nodes
        /// whose NodeID is the parent NodeID plus the field name: ";abc;" yields ";abc;DaDoc"
        /// titled with the DaDoc text.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);

                XmlNodeList xmlNodes = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");

                

                foreach (XmlNode xn in xmlNodes)
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = xn["NodeID"].InnerText;
                    item.Title = xn["Title"].InnerText;
                    // Optional fields are copied only when their element is not empty.
                    if (!xn["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = xn["ParentNode"].InnerText;
                    }
                    if (!xn["RoleID"].IsEmpty)
                    {
                        item.RoleID = xn["RoleID"].InnerText;
                    }
                    if (!xn["Roles"].IsEmpty)
                    {
                        item.Roles = xn["Roles"].InnerText;
                    }
                    if (!xn["DaDoc"].IsEmpty)
                    {
                        item.DaDoc = xn["DaDoc"].InnerText;
                        clsLuongXuLy doc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        lstLuongXuLy.Add(doc);
                    }
                    if (!xn["DaChoYKien"].IsEmpty)
                    {
                        item.DaChoYKien = xn["DaChoYKien"].InnerText;
                        clsLuongXuLy cmt = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        lstLuongXuLy.Add(cmt);
                    }
                    if (!xn["TrangThai"].IsEmpty)
                    {
                        item.TrangThai = xn["TrangThai"].InnerText;
                        clsLuongXuLy ttr = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        lstLuongXuLy.Add(ttr);
                    }
                    if (!xn["CongViec"].IsEmpty)
                    {
                        item.CongViec = xn["CongViec"].InnerText;
                        clsLuongXuLy cmt = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        lstLuongXuLy.Add(cmt);
                    }
                    // The row's own node is added after its child nodes, so children come before
                    // their parent in the list.
                    lstLuongXuLy.Add(item);
                }
            }
            else
            {
                clsLuongXuLy root = new clsLuongXuLy();
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                lstLuongXuLy.Add(root);
                clsLuongXuLy parent = new clsLuongXuLy();
                // Accounts are wrapped in semicolons as NodeIDs; the submit handler strips the
                // semicolons to get the account back.
                parent.NodeID = ";" + this.User.Identity.Name + ";";
                parent.ParentNode = ";root;";
                User uParent = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                // hiển thị cho tường minh "(Người gửi)"
                parent.Title = uParent.Name + "(Người gửi)";
                lstLuongXuLy.Add(parent);
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // This Session entry is the only way the tree reaches hlSubmit_Click.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
        }
        
        

        /// <summary>
        /// Creates a child node under ParentNode; used for the per-field children in loadTreeView.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy cmt = new clsLuongXuLy();
            cmt.NodeID = NodeID;
            cmt.Title = Title;
            cmt.ParentNode = ParentNode;
            return cmt;
        }

        /// <summary>
        /// The checks run in order, and each one that fails shows its message and returns before
        /// anything is written. Any exception further down ends in the catch block, which shows the
        /// exception message.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản đến";

                    return;
                }
                if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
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
                // Rejects a record when an existing row has the same original number, subject and
                // document date.
                if (db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) && o.TrichYeu.ToString().Equals(txtTrichYeu.Text) && o.NgayVanBan.Equals(rdpNgayBanHanh.SelectedDate.Value)).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
                String Id = Request.QueryString["Id"];
                bool isDang = rbIsDang.Items[1].Selected;
                // The arrival number must be unique among rows that arrived this year in the same
                // book (IsDang).
                if (db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals(txtSoVanBanDen.Text) && o.NgayDen.Value.Year == DateTime.Now.Year && o.IsDang == isDang).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
                // When the sync box is ticked, the status is sent to the web service before the
                // record is built. A false result stops the submit with nothing saved locally.
                if (cbIsSyncLTB.Checked)
                {
                    DanhBa dbphongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
                    string doi_tuong = "Văn thư đã nhận trên phần mềm";
                    string phong_ban = dbphongban.PhongBan;
                    string chuc_vu =dbphongban.HoVaTen;
                    string dien_thoai = dbphongban.SoDiDong;
                    string email = dbphongban.Email; 
                    string trang_thai = "03";
                    string ghi_chu = "Đã tiếp nhận";
                    string nguoi_cap_nhat = dbphongban.HoVaTen;
                    bool rs = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(Id, doi_tuong, phong_ban, chuc_vu, dien_thoai, email, trang_thai, ghi_chu, nguoi_cap_nhat);
                    if (rs == false)
                    {
                        lblStatus.Text = "Gửi trạng thái đến trục liên thông không thành công (có thể trục bị lỗi), vui lòng thử lại";
                        lblStatus.Visible = true;
                        return;
                    }
                }
               
                // The new Id is the current maximum plus one, or 1 when the table is empty.
                long i = 0;
                if (db.VanBanDen_nqts.Count() > 0)
                {
                    i = db.VanBanDen_nqts.Max(o => o.Id);
                }
                VanBanDen_garlero vb = new VanBanDen_garlero();
                vb.Id = ++i;
              
                vb.TrichYeu = txtTrichYeu.Text;
                vb.NgayVanBan =( DateTime?)rdpNgayBanHanh.SelectedDate.Value;
                vb.NgayDen = vb.NgayChuyen = DateTime.Now;
                String matheloai;
                // The category code defaults to "B" and becomes "A" when a due date is given. The
                // 4/5 choice below is then replaced by the Id of the DM_TheLoai row with that
                // code, falling back to 5 when no such row exists.
                matheloai = "B";
                // This value is overwritten later by the Items[1].Selected check, which decides
                // the stored flag.
                vb.IsDang = rbIsDang.SelectedValue == "1";
                if (rdpHanXuLy.SelectedDate != null)
                {
                    vb.HanXuLy = rdpHanXuLy.SelectedDate;
                    matheloai = "A";
                }
                if (vb.HanXuLy != null)
                {
                    vb.TheLoaiId = 4;
                }
                else {
                    vb.TheLoaiId = 5;
                }
                DM_TheLoai dmtl = db.DM_TheLoais.FirstOrDefault(o => o.MaTheLoai == matheloai);
                if (dmtl != null)
                {
                    vb.TheLoaiId = dmtl.Id;
                }
                else {
                    vb.TheLoaiId = 5;
                }
                vb.SoGhiSo = txtSoVanBanGoc.Text;
                vb.SoVanBanDen = txtSoVanBanDen.Text;
                vb.NguoiTao = this.User.Identity.Name;
                vb.TrangThai = (byte?)6;
                vb.TrangThaiHienThi = (byte?)1;
                List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
                clsNhatKy nk = new clsNhatKy();
                clsNhatKy log = new clsNhatKy();
                // Roles are read from each node. ";ct;" must match exactly, while ";cd;" and
                // ";pd;" only need to be contained. The account is the NodeID with its semicolons
                // removed, and the approver's full name is also looked up.
                foreach (clsLuongXuLy item in luongXuLy)
                {
                    if (item.RoleID != null && item.NodeID != null)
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
                            DanhBa pb = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                            if (pb != null)
                            {
                                vb.PheDuyet = pb.HoVaTen;
                            }
                        }
                    }
                    // Every non-root NodeID, child field nodes included, is appended to
                    // NhomXuLyTiep. Their titles go into the log text.
                    if (!(item.NodeID.Contains("root")))
                    {
                        vb.NhomXuLyTiep += item.NodeID;
                        log.NhomXuLy += item.Title + ";";
                    }
                }
                // Collapses the doubled separators from joining: ";a;" + ";b;" gives ";a;;b;",
                // which becomes ";a;b;".
                vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
                vb.NhomXem = this.User.Identity.Name + ";";
                vb.IsDang = rbIsDang.Items[1].Selected;
                vb.NoiGui = txtNoiGui.Text;
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongXuLy);
                vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
                // Converts the selected MaLT back to a DM_DoKhan Id, falling back to 4 when no row
                // matches.
                DM_DoKhan dokhan = db.DM_DoKhans.FirstOrDefault(o => o.MaLT.Equals(Convert.ToInt32(rcbMucKhan.SelectedValue)));
                if (dokhan != null)
                {
                    vb.DoKhanId = dokhan.Id;
                }
                else
                {
                    vb.DoKhanId = 4;
                }
              
                // Stores the XuLy.ConvertVN form of the subject, sender and type name next to the
                // originals.
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                // The existing log is parsed first so the new entry can be numbered count + 1.
                List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                // Starts from the current maximum file Id; both attachment loops increment it, so
                // all new file rows get consecutive Ids.
                long docId = 0;
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    docId = db.VanBanDennqtfiles.Max(o => o.Id);
                }
                   
                // Each remote attachment is downloaded from the "CucVOffice_URL" setting plus its
                // Path into this month's folder. Any error skips only that file, and because the
                // Id is incremented after the download, a failed file uses no Id.
                foreach (wsCuc.tblLienThongVBDenfile item in wsCache.GetWebService().LT_getVBDenFilesByDocId(Id))
                {
                    //tải file và lưu vào folder + trả VanBanFile về cho văn bản mới được tạo
                    try {
                        int count = 0;
                        string foderpath = Server.MapPath("~" + resultPath);

                        // GetFileName drops any directory part of the remote name.
                        string trueFileName = System.IO.Path.GetFileName(item.Name);

                        string tempfilename = System.IO.Path.Combine(foderpath, trueFileName);
                        string extension = System.IO.Path.GetExtension(trueFileName);
                        string fileNameNotExtension = System.IO.Path.GetFileNameWithoutExtension(trueFileName);
                        // Name clashes get a counter suffix: if "a.pdf" exists, "a_1.pdf" is
                        // tried, then "a_2.pdf", and so on.
                        while (File.Exists(tempfilename))
                        {
                            count++;
                            tempfilename = System.IO.Path.Combine(foderpath, fileNameNotExtension + "_" + count.ToString() + extension);
                            trueFileName = fileNameNotExtension + "_" + count.ToString() + extension;
                        }
                        WebClient webClient2 = new WebClient();

                        webClient2.DownloadFile(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + item.Path, tempfilename);

                      


                        VanBanDennqtfile newFile = new VanBanDennqtfile();
                        newFile.Id = ++docId;
                        newFile.Name = trueFileName;
                        newFile.VanBanFileId = vb.Id;
                        newFile.Path = resultPath + trueFileName;

                        db.VanBanDennqtfiles.InsertOnSubmit(newFile);
                        log.ATT += trueFileName + ",";

                    }
                    catch (Exception) {
                    }
                }
                // Uploaded files use the same suffix scheme, but they have no per-file catch, so
                // an error here aborts the whole submit.
                foreach (UploadedFile item in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string foderpath = Server.MapPath("~" + resultPath);
                    string tempfilename = Path.Combine(foderpath, item.GetNameWithoutExtension() + item.GetExtension());

                    string trueFileName = item.GetNameWithoutExtension() + item.GetExtension();
                    while (File.Exists(tempfilename))
                    {
                        count++;
                        tempfilename = Path.Combine(foderpath, item.GetNameWithoutExtension() + "_" + count.ToString() + item.GetExtension());
                        trueFileName = item.GetNameWithoutExtension() + "_" + count.ToString() + item.GetExtension();
                    }
                    item.SaveAs(tempfilename);

                    VanBanDennqtfile newFile = new VanBanDennqtfile();
                    newFile.Id = ++docId;
                    newFile.Name = trueFileName;
                    newFile.VanBanFileId = vb.Id;
                    newFile.Path = resultPath + trueFileName;

                    db.VanBanDennqtfiles.InsertOnSubmit(newFile);
                    log.ATT += trueFileName + ",";
                }



                // Adds the registration entry to the log and writes the list back as XML.
                nk.STT = (lstNhatKy.Count() + 1).ToString();
                nk.ID = Guid.NewGuid().ToString();
                nk.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                nk.UserName = this.User.Identity.Name;
                nk.Time = (DateTime?)DateTime.Now;
                nk.Title = "Vào sổ văn bản";
                nk.Body = "Nguồn văn bản từ liên thông";
                lstNhatKy.Add(nk);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);
                string TenLoaiSoVB = "Văn bản đến";
                // The opinion list starts fresh with a single entry.
                List<clsYKienXuLy> lstYKienXuLy = new List<clsYKienXuLy>();
                clsYKienXuLy yKien = new clsYKienXuLy();
                yKien.STT = "1";
                yKien.Id = Guid.NewGuid().ToString();
                yKien.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                yKien.UserName = this.User.Identity.Name;
                yKien.Time = (DateTime?)DateTime.Now;
                yKien.Body = yKien.Title = "Vào sổ văn bản đến từ trục liên thông";
                lstYKienXuLy.Add(yKien);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
                if (isDang)
                {
                    TenLoaiSoVB = "Văn bản Đảng";
                }
                // Looks up the counter row for the arrival year and sets it to the entered arrival
                // number when that number parses. Entering "42" stores 42, so the next suggestion
                // is "43"; a non-numeric entry leaves the counter unchanged.
                QuanLy_SoVanBan sovb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year == Convert.ToDateTime(vb.NgayDen).Year);
                int number;
                if (sovb != null && Int32.TryParse(vb.SoVanBanDen, out number))
                {
                    sovb.SoVanBan = Convert.ToInt32(vb.SoVanBanDen);
                }
                vb.Nam = (int?)DateTime.Now.Year;
                vb.Thang = (int?)DateTime.Now.Month;
                vb.DocId = Id;
                // A single SubmitChanges commits the file rows, the counter update and the
                // document together.
                db.VanBanDen_nqts.InsertOnSubmit(vb);
                db.SubmitChanges();
                Response.Redirect("/Mobile/VBDen/LienThongTrinhPheDuyet.aspx?id=" + vb.Id);
            }
            catch (Exception ex) { 
                lblStatus.Visible = true;
                lblStatus.Text = ex.Message;
            }
        }
        /// <summary>
        /// The attachment grid is filled straight from the web service for the Id in the query
        /// string.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = wsCache.GetWebService().LT_getVBDenFilesByDocId(Request.QueryString["Id"]);
        }
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
        }
        /// <summary>
        /// Returns to the path stored in Session["PreviousPage"] only when it starts with a single
        /// "/", which rules out protocol-relative "//" values. Redirecting with false and then
        /// calling CompleteRequest ends the request without aborting the thread.
        /// </summary>
        private void RedirectPrePage()
        {
            var previousPage = Session["PreviousPage"] as string;

            if (!string.IsNullOrWhiteSpace(previousPage) && previousPage.StartsWith("/") && !previousPage.StartsWith("//"))
            {
                Response.Redirect(previousPage, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            // fallback (tránh lỗi nếu truy cập trang trực tiếp)
            Response.Redirect("/Mobile/VBDen/LienThong.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
        /// <summary>
        /// Recomputes the suggested arrival number when the user switches books. Like loadDetail,
        /// it creates the year's counter row when none exists.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isDang = rbIsDang.Items[1].Selected;
            string SoChinhQuyen = "Văn bản đến";
            if (isDang)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            QuanLy_SoVanBan sovb = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
            if (sovb == null)
            {
                txtSoVanBanDen.Text = "1";
                sovb = new QuanLy_SoVanBan();
                sovb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                sovb.Module = SoChinhQuyen;
                sovb.SoVanBan = 0;
                sovb.Year = DateTime.Now.Year;
                db.QuanLy_SoVanBans.InsertOnSubmit(sovb);
                db.SubmitChanges();
            }
            else {
                txtSoVanBanDen.Text = (sovb.SoVanBan + 1).ToString();
            }
        }

    }
}
