/*
 * Shows or edits one legal-document record (ThongTin) and its attached files. On first load,
 * Page_Load creates dated upload folders, maps the user's groups to role keys and stores them in
 * Session under a random page ID kept in ViewState. It then binds the lookup combos and a
 * department/staff tree (bindInit), and, when an Id is in the query string, fills the form via
 * loadDetail and setCheck. hlSubmit_Click validates the form, creates or updates the record, turns
 * checked tree nodes into the NhomXem viewer list, saves uploads under unique names and submits
 * everything at once. The attachment grid's events list and delete files, and its PreRender hides
 * deletion for users without rights.
 */
using Telerik.Web.UI;
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using System.IO;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace VOfficeProject.TaiLieu
{
    public class VanBanPhapQuy_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request and shared by all handlers, so pending
        /// inserts and deletes from one request are persisted together by SubmitChanges.
        /// </summary>
        DataClassesDataContext db;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected System.Web.UI.WebControls.LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected System.Web.UI.WebControls.RadioButton cbIsTaiLieuThongThuong;
        protected System.Web.UI.WebControls.RadioButton cbIsVanBanPhapQuy;
        protected System.Web.UI.WebControls.TextBox txtTenTaiLieu;
        protected System.Web.UI.WebControls.TextBox txtSoHieuVB;
        protected RadDatePicker rdpNgayBanHanh;
        protected RadDatePicker rdpNgayHieuLuc;
        protected RadDatePicker rdpNgayHetHieuLuc;
        protected RadComboBox rcbLinhVuc;
        protected RadComboBox rcbLoaiVB;
        protected RadComboBox rcbNoiBanHanh;
        protected System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected RadTreeView rtvLuongXuLy;
        protected System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected RadAsyncUpload rauFiles;
        protected RadGrid rgDinhKem;
        protected RadEditor reNoiDung;
        protected System.Web.UI.WebControls.Label lblStatus;
        /// <summary>
        /// The static folderPath is initialized before any instance exists, so this starts as the
        /// app root plus \Uploads\ThongTinFile\; Page_Load then appends the year and the unpadded
        /// month, e.g. ...\ThongTinFile\&lt;year&gt;\3.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// URL form of the upload folder. Page_Load appends "/year/month/", and the stored
        /// attachment paths start with it.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "ThongTinFile";
        /// <summary>
        /// Runs on postbacks too, so the folder checks and the path suffixes are redone each
        /// request; the fields are per instance, so the suffixes do not pile up across requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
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


            clsSession cls = new clsSession();

            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!IsPostBack)
            {
                // A random key per page instance, carried across postbacks in ViewState, so two
                // open copies of this page in one session keep separate Session lists.
                this.ViewState["_PageID"] = new System.Random().Next().ToString();
                List<Group> lstGroup = cls.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstloai = new List<string>();
                foreach (Group item in lstGroup)
                {
                    // Group names map to role keys, and unknown names are ignored. "Phó trưởng
                    // phòng" and "LDP" both give "truongphong", so the list can hold duplicates.
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstloai.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstloai.Add("donvi");
                            break;
                        case "Văn thư":
                            lstloai.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstloai.Add("tonghop");
                            break;
                        case "CVP":
                            lstloai.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstloai.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                            lstloai.Add("truongphong");
                            break;
                        case "LDP":
                            lstloai.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }

                //Add vào session
                Session["Quyen" + this.ViewState["_PageID"]] = lstloai;

                // Must run before loadDetail, which selects combo items by value and checks tree
                // nodes that only exist after binding.
                bindInit();
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    // An idx value turns the page into a read-only view: submit and upload are
                    // hidden and most inputs disabled, while the number field, the date pickers
                    // and the tree keep their state.
                    if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0)
                    {

                        hlSubmit.Visible = false;
                        cbCheckAllLXL.Enabled = false;
                        txtTenTaiLieu.Enabled = false;
                        rauFiles.Visible = false;
                        rcbLinhVuc.Enabled = false;
                        txtTrichYeu.Enabled = false;
                        reNoiDung.Enabled = false;
                        rcbLoaiVB.Enabled = false;
                        rcbNoiBanHanh.Enabled = false;

                    }
                    // The type radio buttons are locked for any existing record, both in edit and
                    // in view mode.
                    cbIsVanBanPhapQuy.Enabled = false;
                    cbIsTaiLieuThongThuong.Enabled = false;
                    loadDetail();
                }
            }
        }
        /// <summary>
        /// Loads the record named by the Id query value into the form. The record is used at once
        /// with no null check, so a matching row is assumed.
        /// </summary>
        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
            ThongTin item = db.ThongTins.FirstOrDefault(o => o.Id == Id);

            txtTenTaiLieu.Text = item.TenThongTin;

            RadComboBoxItem currentSelectLinhvuc = rcbLinhVuc.FindItemByValue(item.LinhVucId.ToString());
            if (currentSelectLinhvuc != null) { currentSelectLinhvuc.Selected = true; }
            txtTrichYeu.Text = item.GioiThieuNoiDung;
            // Loai true marks a legal document; false or null selects the ordinary-document radio.
            if (item.Loai == true)
            {
                cbIsVanBanPhapQuy.Checked = true;
                cbIsTaiLieuThongThuong.Checked = false;
            }
            else
            {
                cbIsVanBanPhapQuy.Checked = false;
                cbIsTaiLieuThongThuong.Checked = true;
            }
            bool isTrue = false;
            if (item.DanhSachNguoiXem != null)
            {
                // DanhSachNguoiXem is a list of user names, each ending in ';', e.g. "u1;u2;".
                // StartsWith("u2;") fails there, but Contains(";u2;") succeeds, so together they
                // find a name in any position without matching a name that merely ends with it.
                isTrue = item.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") | item.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
            }

            if (!isTrue)
            {
                // Opening the record, even read-only, appends the current user and saves at once,
                // so viewing writes to the database.
                item.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }
            // Re-checks the tree from the stored NhomXem, leaving out the creator.
            setCheck(rtvLuongXuLy, item.NhomXem, item.NguoiLap);

            rdpNgayBanHanh.SelectedDate = item.NgayBanHanh;
            rdpNgayHieuLuc.SelectedDate = item.NgayHieuLuc;
            rdpNgayHetHieuLuc.SelectedDate = item.NgayHetHieuLuc;
            reNoiDung.Content = item.NoiDung;

            RadComboBoxItem currentLoaiVB = rcbLoaiVB.FindItemByValue(item.LoaiVanBanId.ToString());
            if (currentLoaiVB != null) { currentLoaiVB.Selected = true; }
            RadComboBoxItem currentNoiBanHanh = rcbNoiBanHanh.FindItemByValue(item.NoiBanHanhId.ToString());
            if (currentNoiBanHanh != null) { currentNoiBanHanh.Selected = true; }

            txtSoHieuVB.Text = item.SoHieuVanBan;
        }

        private void bindInit()
        {
            // Only areas whose TrangThai is true are listed, in ThuTu order.
            rcbLinhVuc.DataSource = db.DM_LinhVucs.Where(o => o.TrangThai.Value).OrderBy(o => o.ThuTu);
            rcbLinhVuc.DataValueField = "Id";
            rcbLinhVuc.DataTextField = "TenLinhVuc";
            rcbLinhVuc.DataBind();

            // Only document types whose kind value equals this exact string are offered.
            rcbLoaiVB.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại tài liệu tham khảo").OrderBy(o => o.ThuTu);
            rcbLoaiVB.DataValueField = "Id";
            rcbLoaiVB.DataTextField = "TenLoaiVanBan";
            rcbLoaiVB.DataBind();

            rcbNoiBanHanh.DataSource = db.DM_CoQuanGuiVBs.OrderBy(o => o.TenCoQuanDonVi);
            rcbNoiBanHanh.DataValueField = "Id";
            rcbNoiBanHanh.DataTextField = "TenCoQuanDonVi";
            rcbNoiBanHanh.DataBind();

            // Department nodes carry their Id and their contact person's code (LienHe), which
            // hlSubmit_Click later uses in place of the department.
            var lstDanhBa = db.DanhBas.OrderBy(o => o.ThuTu);
            var lstPb = db.DM_PhongBans.Where(o => o.TrangThai.Value.Equals(true)).OrderBy(o => o.ThuTu);

            List<clsCanBoXuLyTreeNode> lstTreeNode = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> lstCanBoNode = new List<clsCanBoXuLyTreeNode>();
            //Gan Phong ban
            foreach (var ph in lstPb)
            {
                clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                node.NodeID = ph.Id.ToString();
                node.NodeTitle = ph.TenPhongBan;
                node.LienHe = ph.TenNguoiLienHe;
                lstTreeNode.Add(node);
            }
            var lstChucVu = db.DM_ChucVus;

            //gan can bo vao phong ban
            foreach (var pb in lstTreeNode)
            {
                foreach (var item in lstDanhBa)
                {
                    if(item.PhongBan != null)
                        if (item.PhongBan.Contains("#" + pb.NodeTitle+ ";"))
                        {
                            clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                            node.NodeID = item.MaDanhBa;
                            node.NodeTitle = item.HoVaTen;
                            if (item.ChucVu != null)
                            {
                                // ChucVu holds entries like "<id>#...;". The id from the first
                                // entry is looked up in DM_ChucVus and its MaChucVu is appended,
                                // e.g. "3#x;" gives " - " plus the code of position 3. An empty
                                // first entry adds nothing.
                                string[] arrChucVu = item.ChucVu.Split(';');
                                if (arrChucVu[0].Count() > 0)
                                {
                                    string[] arrCV = arrChucVu[0].Split('#');
                                    node.NodeTitle += " - " + lstChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                                }
                            }
                            node.ParentNode = pb.NodeID.ToString();
                            lstCanBoNode.Add(node);
                        }

                }
            }

            // Staff nodes follow the departments in one flat list. The tree nests them through
            // ParentNode, and departments with no parent become roots.
            foreach (var item in lstCanBoNode)
            {
                lstTreeNode.Add(item);
            }
            rtvLuongXuLy.DataSource = lstTreeNode;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();
            //Add vào session
            Session["rtvLuongXuLy" + this.ViewState["_PageID"]] = lstTreeNode;
        }
        /// <summary>
        /// Delete removes the file from disk first, then submits removal of its row.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem item = e.Item as GridDataItem;

                int tmp = Convert.ToInt32(item.GetDataKeyValue("Id"));
                ThongTinfile f = (from o in db.ThongTinfiles where o.Id == tmp select o).FirstOrDefault();
                File.Delete(Server.MapPath("~" + f.Path));
                db.ThongTinfiles.DeleteOnSubmit(f);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// Lists attachments whose ThongTinFileId equals the Id in the query string.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
        /// <summary>
        /// Saves the form. Any exception, including a non-numeric combo value from Convert.ToInt32,
        /// is caught below and shown in lblStatus.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                
                lblStatus.Visible = false;
                // A missing tree list means the session no longer holds this page's data, so the
                // user is sent to the sorry page.
                if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                if (txtTenTaiLieu.Text==null || txtTenTaiLieu.Text.Length<=0)
                {
                    lblStatus.Text = "Chưa nhập tên tài liệu";
                    lblStatus.Visible = true;
                    return;
                }
                if (txtSoHieuVB.Text == null || txtSoHieuVB.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số hiệu văn bản";
                    lblStatus.Visible = true;
                    return;
                }
                if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập trích yếu";
                    lblStatus.Visible = true;
                    return;
                }
                // Read before the insert-or-update decision; new records take maxid + 1 as their
                // Id, e.g. 41 when the highest is 40.
                int maxid = 0;
                if (db.ThongTins.Count() > 0)
                {
                    maxid = db.ThongTins.Max(o => o.Id);
                }

                ThongTin tt = new ThongTin();
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                    // On update the existing row is loaded and tracked, so the assignments below
                    // are saved by SubmitChanges without an insert.
                    tt = db.ThongTins.FirstOrDefault(o => o.Id.Equals(Id));
                    if (tt == null)
                    {
                        lblStatus.Visible = true;
                        lblStatus.Text = "Lỗi không xác định";
                        return;
                    }
                }
                else
                {
                    tt.Id = maxid + 1;
                }
                // Records saved from this page are always marked as legal documents.
                tt.Loai = true;
                tt.TenThongTin = txtTenTaiLieu.Text;
                tt.SoHieuVanBan = txtSoHieuVB.Text;
                tt.GioiThieuNoiDung = txtTrichYeu.Text;
                tt.NgayLap = DateTime.Now;
                tt.LinhVucId = Convert.ToInt32(rcbLinhVuc.SelectedValue);
                tt.LoaiVanBanId = Convert.ToInt32(rcbLoaiVB.SelectedValue);
                tt.NoiBanHanhId = Convert.ToInt32(rcbNoiBanHanh.SelectedValue);
                tt.NoiDung = reNoiDung.Content;
                // Empty pickers leave the stored dates untouched on update.
                if (rdpNgayBanHanh.SelectedDate.HasValue)
                {
                    tt.NgayBanHanh = rdpNgayBanHanh.SelectedDate.Value;
                }
                if (rdpNgayHieuLuc.SelectedDate.HasValue)
                {
                    tt.NgayHieuLuc = rdpNgayHieuLuc.SelectedDate.Value;
                }
                if (rdpNgayHetHieuLuc.SelectedDate.HasValue)
                {
                    tt.NgayHetHieuLuc = rdpNgayHetHieuLuc.SelectedDate.Value;
                }
                // The creator is kept on update. NhomXem is rebuilt on each save as ";creator;"
                // followed by the checked IDs, e.g. ";u1;m7;".
                tt.NguoiLap = tt.NguoiLap ?? this.User.Identity.Name;
                tt.NhomXem = ";" + tt.NguoiLap + ";";
                // Seeded only when empty, so the viewer history from loadDetail survives edits.
                tt.DanhSachNguoiXem = tt.DanhSachNguoiXem ?? tt.NhomXem;
                if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] != null)
                {
                    List<clsLuongXuLy> lstLXL = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> lst = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + this.ViewState["_PageID"]];

                    foreach (var node in rtvLuongXuLy.CheckedNodes)
                    {
                        var canbo = lst.FirstOrDefault(o => o.NodeID == node.Value);
                        if (canbo != null)
                        {
                            // A checked department with a contact person stands for that person's
                            // node; a department without one contributes its own ID, and staff
                            // contribute themselves. If the contact has no node, the entry is
                            // skipped.
                            if (canbo.LienHe != null && canbo.LienHe != "")
                            {
                                try
                                {
                                    canbo = lst.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                                    if (canbo is null)
                                        continue;
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                            clsLuongXuLy lxl = new clsLuongXuLy();
                            lxl.NodeID = canbo.NodeID;
                            lxl.Title = canbo.NodeTitle;
                            lxl.NodeID.Replace(";", "");
                            // Deduplicates, so a person checked directly and through their
                            // department is listed once.
                            if (lstLXL.Where(o => o.NodeID == lxl.NodeID).Count() < 1)
                            {
                                lstLXL.Add(lxl);
                            }
                        }
                    }                   
                    foreach (var item in lstLXL)
                    {
                        tt.NhomXem += item.NodeID + ";";
                    }

                }

                // Attachment IDs continue from the current maximum and are incremented for each
                // upload.
                long maxID = 0;
                if (db.ThongTinfiles.Count() > 0)
                {
                    maxID = db.ThongTinfiles.Max(o => o.Id);
                }
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string savePath = Server.MapPath("~" + resultPath);
                    string pathString = System.IO.Path.Combine(savePath, file.GetNameWithoutExtension() + file.GetExtension());
                    string name = file.GetNameWithoutExtension() + file.GetExtension();
                    // Adds _1, _2, … until the name is free: if a.pdf exists, it tries a_1.pdf,
                    // then a_2.pdf.
                    while (System.IO.File.Exists(pathString))
                    {
                        count++;
                        pathString = System.IO.Path.Combine(savePath, file.GetNameWithoutExtension() + "_" + count.ToString() + file.GetExtension());
                        name = file.GetNameWithoutExtension() + "_" + count.ToString() + file.GetExtension();
                    }

                    file.SaveAs(pathString);
                    ThongTinfile item = new ThongTinfile();
                    item.Id = ++maxID;
                    item.Name = name;
                    // For a new record this is the maxid + 1 set above, so the file rows point to
                    // the record inserted in the same submit.
                    item.ThongTinFileId = tt.Id;
                    item.Path = resultPath + name;
                    db.ThongTinfiles.InsertOnSubmit(item);
                }

                // Only new records are inserted; updated ones are already tracked.
                if (Request.QueryString["Id"] == null || Request.QueryString["Id"].Length <= 0)
                {

                    db.ThongTins.InsertOnSubmit(tt);
                }
                // One submit writes the record and all file rows, while the uploads are already on
                // disk by this point.
                db.SubmitChanges();
                // Registers a startup script that calls CloseAndRebind() after a successful save.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Lỗi:" + ex.Message;
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// Any change of this radio redirects to the ordinary-document detail page with no query
        /// string, so unsaved input is lost.
        /// </summary>
        protected void cbIsVanBanPhapQuy_CheckedChanged(object sender, EventArgs e)
        {
            Response.Redirect("/TaiLieu/TaiLieuThongThuong_Detail.aspx");
        }

        /// <summary>
        /// When checked with a node selected, only that node's descendants are checked (GetAllNodes
        /// does not include the node itself); with no selection, the whole tree is checked.
        /// Unchecking clears every node.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                if (rtvLuongXuLy.SelectedNode != null)
                {
                    foreach (var item in rtvLuongXuLy.SelectedNode.GetAllNodes())
                    {
                        item.Checked = true;
                    }
                }
                else
                {
                    foreach (var item in rtvLuongXuLy.GetAllNodes())
                    {
                        item.Checked = true;
                    }
                }


            }
            else
            {
                foreach (var item in rtvLuongXuLy.GetAllNodes())
                {
                    item.Checked = false;
                }
            }

        }
        /// <summary>
        /// Hides the Delete column for users who have no "vanthu" role and did not create the
        /// record, and always in view mode (idx).
        /// </summary>
        protected void rgDinhKem_PreRender(object sender, EventArgs e)
        {
            var quyen = (List<string>)Session["Quyen" + this.ViewState["_PageID"]];

            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                var thongTin = db.ThongTins.FirstOrDefault(o => o.Id == Id);
                if ((quyen.Where(o => o == "vanthu").Count() <= 0) && (thongTin.NguoiLap != this.User.Identity.Name))
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
                if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0)
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
            }
        }
        /// <summary>
        /// Checks each node whose value is a token of nhomxem and matches a directory entry other
        /// than the creator. E.g. ";u1;m7;" splits to "", "u1", "m7", ""; u1 is skipped as creator.
        /// If m7 is the contact of the department whose Id is the first '#' part of their PhongBan,
        /// the parent department is checked too, mirroring how submit turns a checked department
        /// into its contact.
        /// </summary>
        private void setCheck(RadTreeView rv, string nhomxem, string nguoilap)
        {
            if (nhomxem != null && nhomxem.Contains(";"))
            {
                string[] arrNhomXem = nhomxem.Split(';');
                var lstDB = db.DanhBas;
                foreach (var item in rv.GetAllNodes())
                {
                    if (findItemFromArr(arrNhomXem, item.Value))
                    {
                        var thisInfor = lstDB.FirstOrDefault(o => o.MaDanhBa.Equals(item.Value) && o.MaDanhBa != nguoilap);
                        if (thisInfor != null)
                        {
                            string[] phongban = thisInfor.PhongBan.Split(new char[] { '#' });
                            string Idphong = phongban[0];
                            var kt = db.DM_PhongBans.FirstOrDefault(p => p.Id.Equals((Idphong)) && p.TenNguoiLienHe.Equals(thisInfor.MaDanhBa));
                            if (kt != null)
                            {
                                item.ParentNode.Checked = true;
                            }
                            item.Checked = true;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive match of ma against the tokens; the empty tokens from leading or
        /// trailing ';' only match an empty value.
        /// </summary>
        private bool findItemFromArr(string[] arr, string ma)
        {
            bool rs = false;
            foreach (var item in arr)
            {
                if (ma.Equals(item))
                {
                    return true;
                }
            }
            return rs;
        }

    }
}
