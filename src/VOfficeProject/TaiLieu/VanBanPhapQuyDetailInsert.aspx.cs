/*
 * Shows a form for entering a reference document (a ThongTin row with Loai set to true) and saves
 * it with its uploaded files, its viewer list and its related-document links. Only users with the
 * "vanthu" permission may use it. On first load, Page_Load puts a random _PageID in ViewState and
 * uses it as a suffix on every Session key (VanBanLienQuan, Quyen, rtvLuongXuLy), so two open
 * copies of the page keep separate state. btn_Click and the related grid's Delete command edit the
 * related list held in session, and rgVanBanLienQuan_NeedDataSource reads that list back for
 * display. bindInit fills the lookups and the department/person tree and caches the tree nodes in
 * session, which hlSubmit_Click needs to resolve checked nodes. hlSubmit_Click then validates the
 * form, writes everything through the shared data context and redirects to the list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using VOfficeProject.Old_App_Code;
using System.Web.Configuration;

namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetailInsert : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load creates a new context on every request, and every handler below uses it, so
        /// they depend on Page_Load having run first.
        /// </summary>
        DataClassesDataContext db;
        public static string folderPath = "ThongTinFile";
        /// <summary>
        /// Physical target folder under the site root; Page_Load adds the year and month subfolders
        /// to it on each request.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// URL form of the upload folder, stored in file records; Page_Load extends it in the same
        /// way as des.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Year and month are appended without padding, so month 3 gives folder "3", not "03".
            // Each level is created only if it is missing.
            des += DateTime.Now.Year;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // The random id survives postbacks through ViewState and keys this page instance's
                // session entries.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["VanBanLienQuan" + ViewState["_PageID"]] = new List<clsThongTinLienQuan>();
                clsSession canbo = new clsSession();
                List<Group> gr = canbo.getGroupsByUserName(Page.User.Identity.Name);
                List<string> pq = new List<string>();
                // Each known group name maps to one permission code, and unknown names add
                // nothing. A user in several groups gets several codes, and "LDP" and "Phó trưởng
                // phòng" both give "truongphong", so duplicates are possible.
                foreach (Group g in gr)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            pq.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            pq.Add("donvi");
                            break;
                        case "Văn thư":
                            pq.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            pq.Add("tonghop");
                            break;
                        case "CVP":
                            pq.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            pq.Add("lanhdao");
                            break;
                        case "LDP":
                        case "Phó trưởng phòng":
                            pq.Add("truongphong");
                            break;
                    }
                }
                // The codes are stored before the permission check because rgDinhKem_PreRender
                // reads them later to decide whether deletion is allowed.
                Session["Quyen" + ViewState["_PageID"]] = pq;
                // Users without "vanthu" are redirected. Response.Redirect(string) ends the
                // response, so bindInit does not run for them.
                if (pq.Where(o => o == "vanthu").Count() < 1)
                {
                    ViewState["_PageID"] = new Random().Next().ToString();
                    Response.Redirect("/NotPermission.html");
                }
                bindInit();
            }
        }

        /// <summary>
        /// Adds one related document to the in-session list using the ids in the two hidden fields.
        /// The list object is the one held in session, so adding to it updates the session without
        /// storing it again.
        /// </summary>
        protected void btn_Click(object sender, EventArgs e)
        {
            List<clsThongTinLienQuan> list = new List<clsThongTinLienQuan>();
            if (Session["VanBanLienQuan" + ViewState["_PageID"]] != null)
            {
                list = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + ViewState["_PageID"]];
            }
            clsThongTinLienQuan newrow = new clsThongTinLienQuan();
            newrow.Id_VanBan = 0;
            // Convert.ToInt32 throws a FormatException if the hidden field is empty or not
            // numeric.
            newrow.Id_VanBanCha = Convert.ToInt32(Id_VanBanCha.Value);
            // Rows are unique by Id_VanBanCha, so adding the same parent document a second time
            // does nothing.
            if (list.Where(o => o.Id_VanBanCha == newrow.Id_VanBanCha).Count() < 1)
            {
                newrow.Id_ThongTinLienQuan = Convert.ToInt32(Id_ThongTinLienQuan.Value);
                ThongTin vblq = db.ThongTins.Where(o => o.Id == newrow.Id_VanBanCha).FirstOrDefault();
                // If the referenced ThongTin row does not exist, the row is still added, carrying
                // only its ids and no title or dates.
                if (vblq != null)
                {
                    newrow.TenThongTin = vblq.TenThongTin;
                    newrow.NgayBanHanh = vblq.NgayBanHanh;
                    newrow.NgayHetHieuLuc = vblq.NgayHetHieuLuc;
                    newrow.NgayHieuLuc = vblq.NgayHieuLuc;
                    newrow.SoHieuVanBan = vblq.SoHieuVanBan;
                }
                DM_ThongTinLienQuan ttlq = db.DM_ThongTinLienQuans.FirstOrDefault(o => o.id == newrow.Id_ThongTinLienQuan);
                if (ttlq != null)
                {
                    newrow.LienQuan = ttlq.TenLienQuan;
                }
                list.Add(newrow);
                // Rebind raises rgVanBanLienQuan_NeedDataSource, which reads the updated session
                // list.
                rgVanBanLienQuan.Rebind();
            }
        }
        protected void bindInit()
        {
            // Only active fields of work (TrangThai true) are listed, in ThuTu order.
            rcbLinhVuc.DataSource = db.DM_LinhVucs.Where(o => o.TrangThai.Value).OrderBy(o => o.ThuTu);
            rcbLinhVuc.DataValueField = "Id";
            rcbLinhVuc.DataTextField = "TenLinhVuc";
            rcbLinhVuc.DataBind();
            rcbLoaiVB.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại tài liệu tham khảo").OrderBy(o => o.ThuTu);
            rcbLoaiVB.DataValueField = "Id";
            rcbLoaiVB.DataTextField = "TenLoaiVanBan";
            rcbLoaiVB.DataBind();
            rblHieuLuc.DataSource = db.DM_ThongTinHieuLucs.OrderBy(o => o.ThuTu);
            rblHieuLuc.DataValueField = "Id";
            rblHieuLuc.DataTextField = "TenHieuLuc";
            rblHieuLuc.DataBind();
            // "Còn hiệu lực" is selected by default when that text exists among the options.
            ListItem item = rblHieuLuc.Items.FindByText("Còn hiệu lực");
            if (item != null)
            {
                item.Selected = true;
            }
            var dbDanhBa = db.DanhBas.OrderBy(o => o.ThuTu);
            var dbPhongBan = db.DM_PhongBans.Where(o => o.TrangThai.Value == true).OrderBy(o => o.ThuTu);


            // The tree has two levels. Departments are roots with NodeID set to the department Id
            // and LienHe set to their contact name. Persons come from DanhBa and are placed under
            // each department whose name appears as "#<name>;" in their PhongBan text.
            List<clsCanBoXuLyTreeNode> ListXuLy = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> dsCanBoTemp = new List<clsCanBoXuLyTreeNode>();
            foreach (var item1 in dbPhongBan)
            {
                var newrow = new clsCanBoXuLyTreeNode();
                newrow.NodeID = item1.Id.ToString();
                newrow.NodeTitle = item1.TenPhongBan;
                newrow.LienHe = item1.TenNguoiLienHe;
                ListXuLy.Add(newrow);
            }
            var dsCV = db.DM_ChucVus;
            foreach (var item1 in ListXuLy)
            {
                foreach (var itemDB in dbDanhBa)
                {
                    // A person listed under two departments produces two nodes with the same
                    // NodeID (MaDanhBa), one under each department.
                    if (itemDB.PhongBan != null && itemDB.PhongBan.Contains("#" + item1.NodeTitle + ";"))
                    {
                        var newrow = new clsCanBoXuLyTreeNode();
                        newrow.NodeID = itemDB.MaDanhBa;
                        newrow.NodeTitle = itemDB.HoVaTen;
                        if (itemDB.ChucVu != null)
                        {
                            // The part of the first ';' segment before '#' is used as a DM_ChucVu
                            // Id. For example, "5#x;..." gives Id 5, and the title becomes
                            // "<HoVaTen> - <MaChucVu of 5>". An empty first segment adds no
                            // suffix.
                            var cvValue = itemDB.ChucVu.Split(';');
                            if (cvValue[0].Count() > 0)
                            {
                                var arrCV = cvValue[0].Split('#');
                                newrow.NodeTitle += " - " + dsCV.Where(o => o.Id == Convert.ToInt32(arrCV[0])).FirstOrDefault().MaChucVu;
                            }
                        }
                        newrow.ParentNode = item1.NodeID.ToString();
                        dsCanBoTemp.Add(newrow);
                    }
                }
            }
            // Persons are appended after all departments, so the flat list has the department
            // nodes first.
            foreach (var item1 in dsCanBoTemp)
            {
                ListXuLy.Add(item1);
            }
            rtvLuongXuLy.DataSource = ListXuLy;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode"; // Cha
            rtvLuongXuLy.DataBind();
            // hlSubmit_Click looks up checked nodes in this cached list, and treats its absence as
            // an expired session.
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = ListXuLy;
        }
        /// <summary>
        /// Page method for the issuing-body autocomplete box. It returns at most 10 bodies whose
        /// name contains the typed text. Because it is static, it creates its own data context.
        /// </summary>
        [WebMethod]
        public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> list = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData autoCompleteBoxData = new AutoCompleteBoxData();
            DataClassesDataContext db = new DataClassesDataContext();
            list = new List<AutoCompleteBoxItemData>();
            foreach (DM_CoQuanGuiVB current in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
                item.Text = current.TenCoQuanDonVi;
                item.Value = current.Id.ToString();
                list.Add(item);
            }
            autoCompleteBoxData.Items = list.ToArray();
            return autoCompleteBoxData;
        }

        /// <summary>
        /// Reloads the page empty, which gives a new _PageID and new session lists.
        /// </summary>
        protected void hlThemMoi_Click(object sender, EventArgs e)
        {
            Response.Redirect("VanBanPhapQuyDetailInsert.aspx");
        }

        protected void rgVanBanLienQuan_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            List<clsThongTinLienQuan> list = new List<clsThongTinLienQuan>();
            if (Session["VanBanLienQuan" + ViewState["_PageID"]] != null)
            {
                list = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + ViewState["_PageID"]];
            }
            rgVanBanLienQuan.DataSource = list;
        }

        /// <summary>
        /// Validates the required fields, then either updates the document named by the Id query
        /// string or inserts a new one, and saves its files and links with a final SubmitChanges.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                if (Session["rtvLuongXuLy" + ViewState["_PageID"]] == null)
                {
                    this.Page.Response.Redirect("/PopupSorry.aspx");
                }

                // The three required fields are checked in order, and only the first one missing
                // is reported.
                if (txtTenTaiLieu.Text == null || txtTenTaiLieu.Text.Length <= 0)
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
                if (racNoiGui.Text.Length < 1)
                {
                    lblStatus.Text = "Chưa nhập nơi ban hành";
                    lblStatus.Visible = true;
                    return;
                }
                // A new document gets the current highest Id plus 1, or 1 when the table is empty.
                int Id_vanban = 0;
                if (db.ThongTins.Count() > 0)
                {
                    Id_vanban = db.ThongTins.Max(o => o.Id);
                }
                ThongTin vb = new ThongTin();
                // An Id in the query string means edit mode. An Id that matches no row stops the
                // save with a generic error.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                    vb = db.ThongTins.Where(o => o.Id.Equals(Id)).FirstOrDefault();
                    if (vb == null)
                    {
                        lblStatus.Visible = true;
                        lblStatus.Text = "Lỗi không xác định";
                        return;
                    }
                }
                else
                {
                    vb.Id = Id_vanban + 1;
                }
                vb.Id_HieuLuc = Convert.ToInt32(rblHieuLuc.SelectedValue);
                vb.Loai = true; // Tài liệu tham khảo
                vb.TenThongTin = txtTenTaiLieu.Text;
                vb.SoHieuVanBan = txtSoHieuVB.Text;
                vb.NguoiKy = txtNguoiKy.Text;
                vb.NgayLap = DateTime.Now; // Ngày nhập
                vb.LinhVucId = Convert.ToInt32(rcbLinhVuc.SelectedValue);
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVB.SelectedValue);
                // The issuing body is matched by exact name. If none matches, a new one is created
                // with both its code and its name set to the typed text. It is submitted at once
                // so its Id exists before vb refers to it.
                DM_CoQuanGuiVB noigui = db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi == racNoiGui.Text).FirstOrDefault();
                if (noigui == null)
                {
                    int Id_noigui = 1;
                    if (db.DM_CoQuanGuiVBs.Count() > 0)
                    {
                        Id_noigui = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                    }
                    DM_CoQuanGuiVB newrow = new DM_CoQuanGuiVB();
                    newrow.Id = Id_noigui;
                    newrow.MaDonVi = newrow.TenCoQuanDonVi = racNoiGui.Text;
                    newrow.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id; // Hiện tại gán cứng
                    db.DM_CoQuanGuiVBs.InsertOnSubmit(newrow);
                    db.SubmitChanges();
                    noigui = newrow;
                }
                vb.NoiBanHanhId = noigui.Id;
                vb.NoiDung = reNoiDung.Content;
                if (rdpNgayBanHanh.SelectedDate.HasValue)
                {
                    vb.NgayBanHanh = rdpNgayBanHanh.SelectedDate.Value;
                }
                if (rdpNgayHieuLuc.SelectedDate.HasValue)
                {
                    vb.NgayHieuLuc = rdpNgayHieuLuc.SelectedDate.Value;
                }
                if (rdpNgayHetHieuLuc.SelectedDate.HasValue)
                {
                    vb.NgayHetHieuLuc = rdpNgayHetHieuLuc.SelectedDate.Value;
                }

                vb.NguoiLap = this.User.Identity.Name;
                // Both viewer fields start as ";<user>;". Each selected id is then appended to
                // NhomXem followed by ";", for example ";u1;12;p3;".
                vb.NhomXem = vb.DanhSachNguoiXem = ";" + this.User.Identity.Name + ";";
                if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
                {
                    List<clsLuongXuLy> dsLXL = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> luongxuly = (List < clsCanBoXuLyTreeNode >)Session["rtvLuongXuLy"+ViewState["_PageID"]];
                    // A checked department node has LienHe set, so it is replaced by the node
                    // whose NodeID equals that contact; if no such node exists, it is skipped.
                    // Person nodes are used as they are. Ids are kept once each, even when the
                    // same person is checked under two departments.
                    foreach (var node in rtvLuongXuLy.CheckedNodes)
                    {
                        clsCanBoXuLyTreeNode canbo = luongxuly.Where(o => o.NodeID == node.Value).FirstOrDefault();
                        if (canbo != null)
                        {
                            if (canbo.LienHe != null && canbo.LienHe != "")
                            {
                                try
                                {
                                    canbo = luongxuly.Where(o => o.NodeID == canbo.LienHe).FirstOrDefault();
                                    if (canbo == null)
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                            clsLuongXuLy luong = new clsLuongXuLy();
                            luong.NodeID = canbo.NodeID;
                            luong.Title = canbo.NodeTitle;
                            luong.NodeID.Replace(";","");
                            if (dsLXL.Where(o => o.NodeID == luong.NodeID).Count() < 1)
                            {
                                dsLXL.Add(luong);
                            }
                        }
                    }

                    foreach (var item in dsLXL)
                    {
                        vb.NhomXem = vb.NhomXem + item.NodeID + ";";
                    }
                }
                // New file ids continue from the current highest Id and increase by one for each
                // uploaded file.
                long fileID = 0;
                if (db.ThongTinfiles.Count() > 0)
                {
                    fileID = db.ThongTinfiles.Max(o => o.Id);
                }
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string mapPath = Server.MapPath("~" + resultPath);
                    string pathDestination = Path.Combine(mapPath, file.GetNameWithoutExtension() + file.GetExtension()); 
                    string namefile = file.GetNameWithoutExtension() + file.GetExtension();
                    // Names that already exist get a numbered suffix: "a.pdf" becomes "a_1.pdf",
                    // then "a_2.pdf", until a free name is found.
                    while (File.Exists(pathDestination))
                    {
                        count++;
                        pathDestination = Path.Combine(mapPath, file.GetNameWithoutExtension() + "_" + count + file.GetExtension());
                        namefile = file.GetNameWithoutExtension() + "_" + count + file.GetExtension();
                    }
                    // The file is written to disk right away, while its record is only queued
                    // until the final SubmitChanges.
                    file.SaveAs(pathDestination);
                    ThongTinfile file1 = new ThongTinfile();
                    file1.Id = ++fileID;
                    file1.Name = namefile;
                    file1.ThongTinFileId = vb.Id;
                    file1.Path = resultPath + namefile;
                    db.ThongTinfiles.InsertOnSubmit(file1);
                }

                // In edit mode, the existing link rows are deleted and submitted first. The links
                // saved afterwards are exactly those in the session list, which Page_Load starts
                // empty.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    IQueryable<ThongTinLienQuan> dsold = db.ThongTinLienQuans.Where(o => o.Id_VanBan == vb.Id);
                    db.ThongTinLienQuans.DeleteAllOnSubmit(dsold);
                    db.SubmitChanges();
                }
                else
                {
                    // The new document is only queued here. It is written together with its files
                    // and links in the SubmitChanges below.
                    db.ThongTins.InsertOnSubmit(vb);
                }
                List<clsThongTinLienQuan> list = new List<clsThongTinLienQuan>();
                if (Session["VanBanLienQuan" + ViewState["_PageID"]] != null)
                {
                    list = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + ViewState["_PageID"]];
                }
                if (list.Count() > 0)
                {
                    foreach (var item in list)
                    {
                        ThongTinLienQuan newrow = new ThongTinLienQuan();
                        newrow.Id_VanBan = vb.Id;
                        newrow.Id_VanBanCha = item.Id_VanBanCha;
                        newrow.Id_ThongTinLienQuan = item.Id_ThongTinLienQuan;
                        db.ThongTinLienQuans.InsertOnSubmit(newrow);
                    }
                }
                // One submit writes the new document, the queued file records and the link rows.
                db.SubmitChanges();
                Response.Redirect("VanBanPhapQuy.aspx");
            }
            catch (Exception ex)
            {
                lblStatus.Text = "Lỗi:" +  ex.Message + "<br />";
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// Removes the first session row whose Id_VanBanCha matches the grid row's data key, then
        /// redisplays the grid.
        /// </summary>
        protected void rgVanBanLienQuan_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id_VanBanCha"));
                List<clsThongTinLienQuan> list = new List<clsThongTinLienQuan>();
                if (Session["VanBanLienQuan" + ViewState["_PageID"]] != null)
                {
                    list = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + ViewState["_PageID"]];
                    list.Remove(list.Where(o => o.Id_VanBanCha == Id).FirstOrDefault());
                    Session["VanBanLienQuan" + ViewState["_PageID"]] = list;
                    rgVanBanLienQuan.Rebind();
                }
            }
        }

        protected void rgVanBanLienQuan_PreRender(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Deletes the attachment file from disk and its record from the database immediately,
        /// without waiting for hlSubmit_Click.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                ThongTinfile tt = db.ThongTinfiles.Where(o => o.Id == Id).FirstOrDefault();
                File.Delete(Server.MapPath("~" + tt.Path));
                db.ThongTinfiles.DeleteOnSubmit(tt);
                db.SubmitChanges();
            }
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        /// <summary>
        /// The attachments grid only runs these checks when an document Id is present. The Delete
        /// column is hidden unless the user has "vanthu" or created the document, and it is always
        /// hidden when an idx query parameter is present.
        /// </summary>
        protected void rgDinhKem_PreRender(object sender, EventArgs e)
        {
            List<string> Quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                ThongTin vb = db.ThongTins.Where(o => o.Id == Id).FirstOrDefault();
                if ((Quyen == null || Quyen.Where(o => o == "vanthu").Count() <= 0) && !(vb != null && vb.NguoiLap == Page.User.Identity.Name))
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
        /// When checking, if a node is selected, only the nodes below it are checked; otherwise
        /// every node in the tree is checked. Unchecking always clears the whole tree.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked == true)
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
    }
}
