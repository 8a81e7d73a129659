/*
 * Edits an existing ThongTin record, or inserts one when no Id is in the query string, together
 * with its related-document links, its viewer tree and its uploaded attachments. Page_Load
 * prepares a year/month upload folder. On the first request it maps the user's groups to role
 * strings, turns away anyone without "vanthu", fills the lookup controls in bindInit and then
 * fills the fields from the record in loadDetail. State that must survive postbacks is kept in
 * Session under keys suffixed with a random page id held in ViewState, so separate open copies of
 * the page keep separate lists. hlSubmit_Click combines the form fields, the checked tree nodes
 * and the session link list into one save, then redirects to the list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.Linq.SqlClient;
using System.IO;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetailUpdate : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request, so every handler and grid event below relies
        /// on Page_Load having run first in the page lifecycle.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Physical upload root. Static initializers run before instance ones, so folderPath is
        /// already "ThongTinFile" here, giving the site root followed by \Uploads\ThongTinFile\.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + "\\";
        /// <summary>
        /// Web-relative twin of des. Page_Load extends both with the same year and month, so a
        /// saved file's stored Path maps back to the folder it was written into.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "ThongTinFile";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            // Runs on postbacks too, so the year and month folders exist before hlSubmit_Click
            // calls SaveAs into them.
            des = des + DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des = des + @"\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The month is not zero-padded, so month five yields
            // "/Uploads/ThongTinFile/<year>/5/", matching the folder created just above.
            resultPath = resultPath + @"/" + DateTime.Now.Year + "/" + DateTime.Now.Month + @"/";

            if (!IsPostBack)
            {
                // The random number makes every session key for this page instance distinct. It
                // lives in ViewState, so postbacks of the same instance find the same keys again.
                this.ViewState["_PageID"] = (new Random().Next()).ToString();
                clsSession Session1 = new clsSession();
                var groups = Session1.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> Quyen = new List<string>();
                foreach (Group group in groups)
                {
                    // Several group names can feed one role: both "Phó trưởng phòng" and "LDP" add
                    // "truongphong". Unknown names add nothing, and a user in several groups gets
                    // several entries.
                    switch (group.Name)
                    {
                        case "Chuyên viên": Quyen.Add("chuyenvien"); break;
                        case "Đơn vị trực thuộc": Quyen.Add("donvi"); break;
                        case "Văn thư": Quyen.Add("vanthu"); break;
                        case "Tổng hợp": Quyen.Add("tonghop"); break;
                        case "CVP": Quyen.Add("chanhvanphong"); break;
                        case "Lãnh đạo": Quyen.Add("lanhdao"); break;
                        case "Phó trưởng phòng":
                        case "LDP": Quyen.Add("truongphong"); break;
                        default: break;
                    }
                }

                // Stored before the permission check because both PreRender handlers read this
                // list on every later request.
                Session["Quyen" + this.ViewState["_PageID"]] = Quyen;
                // Only users holding the "vanthu" role may open the page. All others leave before
                // any data is loaded.
                if (Quyen.Where(o => o == "vanthu").Count() < 1)
                {
                    Response.Redirect("/NotPermission.html");
                }
                // Starts empty. loadDetail then replaces it with the record's stored links, and
                // btn_Click and the grid work on that list.
                Session["VanBanLienQuan" + this.ViewState["_PageID"]] = new List<clsThongTinLienQuan>();
                // Order matters: loadDetail selects items in the combo boxes, radio list and tree,
                // so bindInit must fill them first.
                bindInit();
                loadDetail();
            }
           
        }

        /// <summary>
        /// Page method behind the sender autocomplete box. Being static, it opens its own data
        /// context and returns at most 10 names that contain the typed text, each with its Id as
        /// the value.
        /// </summary>
        [WebMethod]
        public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> TenCoQuan = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData data = new AutoCompleteBoxData();
            DataClassesDataContext db = new DataClassesDataContext();
            TenCoQuan = new List<AutoCompleteBoxItemData>();
            foreach (var p in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                AutoCompleteBoxItemData itemData = new AutoCompleteBoxItemData();
                itemData.Text = p.TenCoQuanDonVi;
                itemData.Value = p.Id.ToString();
                TenCoQuan.Add(itemData);
            }
            data.Items = TenCoQuan.ToArray();
            return data;
        }

        private void bindInit()
        {
            // Only entries whose TrangThai is true are offered, ordered by ThuTu.
            rcbLinhVuc.DataSource = db.DM_LinhVucs.Where(o => o.TrangThai.Value).OrderBy(o => o.ThuTu);
            rcbLinhVuc.DataValueField = "Id";
            rcbLinhVuc.DataTextField = "TenLinhVuc";
            rcbLinhVuc.DataBind();

            // Only document types whose KieuLoaiVBValue equals this exact text are listed.
            rcbLoaiVB.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại tài liệu tham khảo").OrderBy(o => o.ThuTu);
            rcbLoaiVB.DataValueField = "Id";
            rcbLoaiVB.DataTextField = "TenLoaiVanBan";
            rcbLoaiVB.DataBind();

            rblHieuLuc.DataSource = db.DM_ThongTinHieuLucs.OrderBy(o => o.ThuTu);
            rblHieuLuc.DataValueField = "Id";
            rblHieuLuc.DataTextField = "TenHieuLuc";
            rblHieuLuc.DataBind();

            // Default choice for a fresh form. loadDetail later overrides it with the record's own
            // Id_HieuLuc.
            ListItem item2 = rblHieuLuc.Items.FindByText("Còn hiệu lực");
            if (item2 != null)
                item2.Selected = true;

            // Builds a two-level tree as one flat list. Active departments become top nodes, and
            // people from DanhBas are attached under each department they belong to.
            var objListDB = db.DanhBas.OrderBy(o => o.ThuTu);
            var objListDB1 = db.DM_PhongBans.Where(o => o.TrangThai.Value == true).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> objNode = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> objNode1 = new List<clsCanBoXuLyTreeNode>();
            // Each department node keeps TenNguoiLienHe in LienHe. On submit, a checked department
            // is replaced by the node with that contact's id.
            foreach (var row in objListDB1)
            {
                clsCanBoXuLyTreeNode Node = new clsCanBoXuLyTreeNode();
                Node.NodeID = row.Id.ToString();
                Node.NodeTitle = row.TenPhongBan;
                Node.LienHe = row.TenNguoiLienHe;
                objNode.Add(Node);
            }

            var objDBCV = db.DM_ChucVus;

            foreach (var Node in objNode)
            {
                foreach (var row in objListDB)
                {
                    // Membership is a substring test on PhongBan for "#" + department name + ";".
                    // A person listed under two departments therefore appears twice, with the same
                    // NodeID under each parent.
                    if (row.PhongBan != null && row.PhongBan.Contains("#" + Node.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode sNode = new clsCanBoXuLyTreeNode();
                        sNode.NodeID = row.MaDanhBa;
                        sNode.NodeTitle = row.HoVaTen;
                        if (row.ChucVu != null)
                        {
                            // Only the first ';'-separated ChucVu entry is used. Its text before
                            // '#' is read as a DM_ChucVus Id, so an entry "3#..." appends " - "
                            // plus the MaChucVu of position 3 to the person's name. An empty first
                            // entry leaves the name alone.
                            var arrs = row.ChucVu.Split(';');
                            if (arrs[0].Count() > 0)
                            {
                                var arrCV = arrs[0].Split('#');
                                sNode.NodeTitle = sNode.NodeTitle + " - " + objDBCV.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;

                            }
                        }
                        // Only person nodes get a parent. Department nodes set none, which lets
                        // the tree bind them as roots.
                        sNode.ParentNode = Node.NodeID.ToString();
                        objNode1.Add(sNode);
                    }
                }
            }
            // People are appended after all departments. The tree builds the hierarchy from
            // DataFieldID and DataFieldParentID, not from list order.
            foreach (var row in objNode1)
            {
                objNode.Add(row);
            }
            rtvLuongXuLy.DataSource = objNode;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();
            // The flat list is kept so hlSubmit_Click can look up checked nodes and their LienHe.
            // If this entry is gone on submit, the user is redirected to the sorry page.
            Session["rtvLuongXuLy" + this.ViewState["_PageID"]] = objNode;
        }
        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
            ThongTin vb = db.ThongTins.FirstOrDefault(o => o.Id == Id);
            txtTenTaiLieu.Text = vb.TenThongTin;
            RadComboBoxItem itemlv = rcbLinhVuc.FindItemByValue(vb.LinhVucId.ToString());
            if (itemlv != null)
                itemlv.Selected = true;
            txtNguoiKy.Text = vb.NguoiKy;

            // DanhSachNguoiXem is a list of user names, each followed by ';'. Matching the start
            // of the list or ";name;" avoids partial hits: with "a;bob;", user "bob" matches
            // through ";bob;" but user "ob" does not.
            bool isXem = false;
            if (vb.DanhSachNguoiXem != null)
            {
                isXem = vb.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") ||
                    vb.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
            }
            // Opening the page records the current user as a viewer and saves that at once,
            // independent of any later submit.
            if (!isXem)
            {
                vb.DanhSachNguoiXem = vb.DanhSachNguoiXem + this.Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }
            // Ticks the viewer tree from the stored NhomXem, leaving the creator's own node
            // unticked.
            setCheck(rtvLuongXuLy, vb.NhomXem, vb.NguoiLap);
            rdpNgayBanHanh.SelectedDate = vb.NgayBanHanh;
            rdpNgayHieuLuc.SelectedDate = vb.NgayHieuLuc;
            rdpNgayHetHieuLuc.SelectedDate = vb.NgayHetHieuLuc;
            reNoiDung.Content = vb.NoiDung;
            RadComboBoxItem itemlvb = rcbLoaiVB.FindItemByValue(vb.LoaiVanBanId.ToString());
            if (itemlvb != null)
                itemlvb.Selected = true;

            var nguoigui = db.DM_CoQuanGuiVBs.FirstOrDefault(o => o.Id == vb.NoiBanHanhId);
            if (nguoigui != null)
            {
                // The stored sender is only shown as the empty-text hint, so racNoiGui.Text stays
                // blank. On submit the sender branch is skipped and the saved NoiBanHanhId is kept
                // unless the user types a name.
                racNoiGui.EmptyMessage = nguoigui.TenCoQuanDonVi;
            }
            txtSoHieuVB.Text = vb.SoHieuVanBan;


            // Builds display rows for existing links. Each row copies the title, dates and number
            // from the linked ThongTin and the relation name from DM_ThongTinLienQuans; a missing
            // lookup leaves those fields unset.
            List<clsThongTinLienQuan> objList = new List<clsThongTinLienQuan>();
            foreach (var row in db.ThongTinLienQuans.Where(o => o.Id_VanBan == vb.Id))
            {
                clsThongTinLienQuan newrow = new clsThongTinLienQuan();
                newrow.Id_VanBan = vb.Id;
                newrow.Id_VanBanCha = Convert.ToInt32(row.Id_VanBanCha);
                newrow.Id_ThongTinLienQuan = row.Id_ThongTinLienQuan;

                ThongTin ColumnInfor = db.ThongTins.FirstOrDefault(o => o.Id == newrow.Id_VanBanCha);
                if (ColumnInfor != null)
                {
                    newrow.TenThongTin = ColumnInfor.TenThongTin;
                    newrow.NgayBanHanh = ColumnInfor.NgayBanHanh;
                    newrow.NgayHetHieuLuc = ColumnInfor.NgayHetHieuLuc;
                    newrow.NgayHieuLuc = ColumnInfor.NgayHieuLuc;
                    newrow.SoHieuVanBan = ColumnInfor.SoHieuVanBan;
                }


                DM_ThongTinLienQuan thonglienquan = db.DM_ThongTinLienQuans.FirstOrDefault(o => o.id == newrow.Id_ThongTinLienQuan);
                if (thonglienquan != null)
                {
                    newrow.LienQuan = thonglienquan.TenLienQuan;

                }

                objList.Add(newrow);
            }
            // Replaces the default "Còn hiệu lực" choice made in bindInit with the record's own
            // validity state.
            rblHieuLuc.Items.FindByValue(vb.Id_HieuLuc.ToString()).Selected = true;
            // The grid's NeedDataSource, btn_Click, row delete and submit all read and change this
            // list. It is written to the database only in hlSubmit_Click.
            Session["VanBanLienQuan" + this.ViewState["_PageID"]] = objList;
        }

        protected void hlThemMoi_Click(object sender, EventArgs e)
        {
            Response.Redirect("VanBanPhapQuyDetailInsert.aspx");
        }

        /// <summary>
        /// Only a NhomXem that contains ';' is processed. For ";u1;u2;" with creator u1, the parts
        /// are "", "u1", "u2" and "", so only u2's node is ticked. Node values that match no
        /// DanhBa, such as department ids, are never ticked here directly.
        /// </summary>
        private void setCheck(RadTreeView rv, string nhomxem, string nguoilap)
        {
            // set check 1 cac node được check
            if (nhomxem != null)
            {
                if (nhomxem.Contains(";"))
                {
                    var arr = nhomxem.Split(';');

                    var objList = db.DanhBas;
                    var objList1 = db.DM_PhongBans;
                    foreach (RadTreeNode item in rv.GetAllNodes())
                    {
                        if (findItemFromArr(arr, item.Value))
                        {
                            DanhBa thisInfor = objList.FirstOrDefault(o => o.MaDanhBa.Equals(item.Value) && o.MaDanhBa != nguoilap);
                            if (thisInfor != null)
                            {
                                string parent = thisInfor.PhongBan.Split('#')[0];
                                // A person's department node is also ticked when that department
                                // names this person as its contact and the node sits under it.
                                // This mirrors how submit stores a ticked department as its
                                // contact's id.
                                var Par = objList1.Where(o => o.TenNguoiLienHe.Equals(thisInfor.MaDanhBa));
                                if (Par.Count() > 0)
                                {
                                    foreach (var p in Par)
                                    {
                                        if (item.ParentNode != null && item.ParentNode.Text.Equals(p.TenPhongBan))
                                        {
                                            item.ParentNode.Checked = true;
                                        }
                                    }
                                }
                                item.Checked = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive linear search that returns on the first equal element, so
        /// duplicates in arr make no difference.
        /// </summary>
        private bool findItemFromArr(string[] arr, string ma)
        {
            bool res = false;
            foreach (var item in arr)
            {
                if (ma.Equals(item))
                {
                    return true;
                }
            }
            return res;
        }

        /// <summary>
        /// Adds the related document chosen in the Id_VanBanCha and Id_ThongTinLienQuan controls to
        /// the session list, which is changed in place and not stored back. Nothing reaches the
        /// database until hlSubmit_Click.
        /// </summary>
        protected void btn_Click(object sender, EventArgs e)
        {
            List<clsThongTinLienQuan> objList = new List<clsThongTinLienQuan>();

            if (Session["VanBanLienQuan" + this.ViewState["_PageID"]] != null)
            {
                objList = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + this.ViewState["_PageID"]];
            }

            clsThongTinLienQuan newrow = new clsThongTinLienQuan();
            newrow.Id_VanBan = 0;
            newrow.Id_VanBanCha = Convert.ToInt32(Id_VanBanCha.Value);
            // Duplicates are detected by the linked document alone. A second link to the same
            // document with another relation type is silently ignored.
            if (objList.Where(o => o.Id_VanBanCha == newrow.Id_VanBanCha).Count() < 1)
            {
                newrow.Id_ThongTinLienQuan = Convert.ToInt32(Id_ThongTinLienQuan.Value);

                ThongTin ColumnInfor = db.ThongTins.FirstOrDefault(o => o.Id == newrow.Id_VanBanCha);
                if (ColumnInfor != null)
                {
                    newrow.TenThongTin = ColumnInfor.TenThongTin;
                    newrow.NgayBanHanh = ColumnInfor.NgayBanHanh;
                    newrow.NgayHetHieuLuc = ColumnInfor.NgayHetHieuLuc;
                    newrow.NgayHieuLuc = ColumnInfor.NgayHieuLuc;
                    newrow.SoHieuVanBan = ColumnInfor.SoHieuVanBan;
                }

                DM_ThongTinLienQuan thonglienquan = db.DM_ThongTinLienQuans.FirstOrDefault(o => o.id == newrow.Id_ThongTinLienQuan);
                if (thonglienquan != null)
                {
                    newrow.LienQuan = thonglienquan.TenLienQuan;

                }
                objList.Add(newrow);
                // Rebind raises rgVanBanLienQuan_NeedDataSource, which reads the updated session
                // list.
                rgVanBanLienQuan.Rebind();
            }
        }
        /// <summary>
        /// Binds the session list, or an empty list when the session entry is missing, so the grid
        /// always has a source.
        /// </summary>
        protected void rgVanBanLienQuan_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            List<clsThongTinLienQuan> objList = new List<clsThongTinLienQuan>();
            if (Session["VanBanLienQuan" + this.ViewState["_PageID"]] != null)
            {
                objList = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + this.ViewState["_PageID"]];
            }
            rgVanBanLienQuan.DataSource = objList;
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                // Without the tree source, checked nodes cannot be turned into ids, so the save is
                // abandoned.
                if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                // The title and document number are the only required fields. Each failure shows
                // its message and stops before any database change.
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
                // Next id for a new record is the current maximum plus one: with a highest Id of
                // 41, the new record gets 42, and an empty table gives 1.
                int ID_VanBanLienQuan = 0;
                if (db.ThongTins.Count() > 0)
                {
                    ID_VanBanLienQuan = (int)db.ThongTins.Max(o => o.Id);
                }
                ThongTin vb = new ThongTin();
                // With an Id in the query string, the stored record is loaded and changed;
                // otherwise the new object gets the id computed above.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0) // Sua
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
                else // Them moi
                {
                    vb.Id = ID_VanBanLienQuan + 1;
                }
                // These fields are overwritten on every save, including edits. Loai is always set
                // to true, and NgayLap is reset to the current time.
                vb.Id_HieuLuc = Convert.ToInt32(rblHieuLuc.SelectedValue);
                vb.Loai = true;
                vb.TenThongTin = txtTenTaiLieu.Text;
                vb.SoHieuVanBan = txtSoHieuVB.Text;
                vb.NguoiKy = txtNguoiKy.Text;
                vb.NgayLap = DateTime.Now;
                vb.LinhVucId = Convert.ToInt32(rcbLinhVuc.SelectedValue);
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVB.SelectedValue);
                // Runs only when the user typed a sender. The name must match TenCoQuanDonVi
                // exactly, or a new sender row is created.
                if (racNoiGui.Text != null && racNoiGui.Text.Length > 0)
                {
                    var NoiBanHanh = db.DM_CoQuanGuiVBs.FirstOrDefault(o => o.TenCoQuanDonVi == racNoiGui.Text);
                    if (NoiBanHanh == null) // thêm mới cơ quan gửi nếu trên cây không có
                    {
                        // A new sender gets the highest existing Id plus one, or 1 when the table
                        // is empty. It uses the typed text as both code and name and takes the
                        // first DM_TinhThanhs row's Id. It is submitted at once, so its Id is in
                        // the table before it is referenced.
                        int NoiBHId = 1;
                        if (db.DM_CoQuanGuiVBs.Count() > 0)
                        {
                            NoiBHId = (int)db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                        }

                        DM_CoQuanGuiVB insert = new DM_CoQuanGuiVB();
                        insert.Id = NoiBHId;

                        insert.MaDonVi = insert.TenCoQuanDonVi = racNoiGui.Text;
                        insert.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                        db.DM_CoQuanGuiVBs.InsertOnSubmit(insert);
                        db.SubmitChanges();
                        NoiBanHanh = insert;
                    }
                    vb.NoiBanHanhId = NoiBanHanh.Id;
                }
                vb.NoiDung = reNoiDung.Content;
                // A date is written only when a picker holds a value. Clearing a picker on edit
                // leaves the stored date unchanged.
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
                // The creator is kept on edit. NhomXem is rebuilt from scratch: creator u1 plus
                // ticked u2 gives ";u1;u2;", the form setCheck reads back. DanhSachNguoiXem is set
                // only when it was null.
                vb.NguoiLap = vb.NguoiLap ?? this.User.Identity.Name;
                vb.NhomXem = ";" + vb.NguoiLap + ";";
                vb.DanhSachNguoiXem = vb.DanhSachNguoiXem ?? vb.NhomXem;
                if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] != null)
                {
                    List<clsLuongXuLy> result = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> Source = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + this.ViewState["_PageID"]];
                    // A ticked department node, whose LienHe is set, is replaced by its contact
                    // person's node and skipped if that node is absent. Person nodes carry no
                    // LienHe and count as themselves.
                    foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
                    {
                        var canbo = Source.FirstOrDefault(o => o.NodeID == node.Value);
                        if (canbo != null)
                        {
                            if (canbo.LienHe != null && canbo.LienHe != "")
                            {
                                try
                                {
                                    canbo = Source.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                                    if (canbo == null)
                                        continue;
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                            clsLuongXuLy luong = new clsLuongXuLy();
                            luong.NodeID = canbo.NodeID;
                            luong.Title = canbo.NodeTitle;
                            luong.NodeID.Replace(";", "");
                            // Deduplicates by NodeID, so a person ticked directly and also reached
                            // through a department or a second parent is added once.
                            if (result.Where(o => o.NodeID == luong.NodeID).Count() < 1)
                            {
                                result.Add(luong);
                            }
                        }
                    }
                    foreach (var row in result)
                    {
                        vb.NhomXem += row.NodeID + ";";
                    }
                }

                // Upload file
                long idlienquanfile = 0;
                // Attachment ids continue from the current maximum and are incremented once per
                // uploaded file.
                if (db.ThongTinfiles.Count() > 0)
                {
                    idlienquanfile = (long)db.ThongTinfiles.Max(o => o.Id);
                }
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int successfulRenaming = 0;
                    string outputDirectory = Server.MapPath("~" + resultPath);
                    string outputFilePath = Path.Combine(outputDirectory, file.GetNameWithoutExtension() + file.GetExtension());
                    string outputFilePath_Noweb = file.GetNameWithoutExtension() + file.GetExtension();
                    // Avoids overwriting files already in this month's folder by adding a counter.
                    // If "a.pdf" exists, the file becomes "a_1.pdf"; if that exists too,
                    // "a_2.pdf".
                    while (File.Exists(outputFilePath))
                    {
                        successfulRenaming += 1;
                        outputFilePath = Path.Combine(outputDirectory, file.GetNameWithoutExtension() + "_" + successfulRenaming.ToString() + file.GetExtension());
                        outputFilePath_Noweb = file.GetNameWithoutExtension() + "_" + successfulRenaming.ToString() + file.GetExtension();
                    }
                    // The file is written to disk before its row is queued. Its ThongTinFileId
                    // uses vb.Id, which was already set for both edits and inserts.
                    file.SaveAs(outputFilePath);
                    ThongTinfile newlienquanfile = new ThongTinfile();
                    newlienquanfile.Id = ++idlienquanfile;
                    newlienquanfile.Name = outputFilePath_Noweb;
                    newlienquanfile.ThongTinFileId = vb.Id;
                    newlienquanfile.Path = resultPath + outputFilePath_Noweb;

                    db.ThongTinfiles.InsertOnSubmit(newlienquanfile);
                }

                // On edit, all stored links are deleted and submitted first, so the session list
                // below becomes the complete new set. This submit also writes the pending record
                // changes and file rows.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0) // Sua
                {
                    var dathem = db.ThongTinLienQuans.Where(o => o.Id_VanBan == vb.Id);
                    db.ThongTinLienQuans.DeleteAllOnSubmit(dathem);
                    db.SubmitChanges();
                }
                else
                {
                    db.ThongTins.InsertOnSubmit(vb);
                }

                List<clsThongTinLienQuan> objList = new List<clsThongTinLienQuan>();
                if (Session["VanBanLienQuan" + this.ViewState["_PageID"]] != null)
                {
                    objList = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + this.ViewState["_PageID"]];
                }
                // Each session row becomes one ThongTinLienQuan for this record. Rows loaded from
                // the database and rows added by btn_Click are treated the same.
                if (objList.Count() > 0)
                {
                    foreach (var row in objList)
                    {
                        ThongTinLienQuan lienquan = new ThongTinLienQuan();
                        lienquan.Id_VanBan = vb.Id;
                        lienquan.Id_VanBanCha = row.Id_VanBanCha;
                        lienquan.Id_ThongTinLienQuan = row.Id_ThongTinLienQuan;
                        db.ThongTinLienQuans.InsertOnSubmit(lienquan);
                    }
                }
                // One final submit writes the new record or remaining changes, the file rows and
                // the links, then returns to the list page.
                db.SubmitChanges();
                Response.Redirect("VanBanPhapQuy.aspx");
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported in the status label with its
                // message instead of leaving the page.
                lblStatus.Text = "Lỗi:" + ex.Message + "<br />";
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Removes the first session row whose linked document matches the grid row's key.
        /// btn_Click keeps these keys unique, and the database changes only on submit.
        /// </summary>
        protected void rgVanBanLienQuan_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem item = e.Item as GridDataItem;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id_VanBanCha"));
                List<clsThongTinLienQuan> objList = new List<clsThongTinLienQuan>();
                if (Session["VanBanLienQuan" + this.ViewState["_PageID"]] != null)
                {
                    objList = (List<clsThongTinLienQuan>)Session["VanBanLienQuan" + this.ViewState["_PageID"]];
                    objList.Remove(objList.FirstOrDefault(o => o.Id_VanBanCha == Id));
                    Session["VanBanLienQuan" + this.ViewState["_PageID"]] = objList;
                    rgVanBanLienQuan.Rebind();
                }
            }
        }
        /// <summary>
        /// Hides the Delete column of the attachment grid when editing, either when the user lacks
        /// "vanthu" and is not the record's creator, or when an idx query value is present.
        /// </summary>
        protected void rgVanBanLienQuan_PreRender(object sender, EventArgs e)
        {
            var Quyen = (List<string>)Session["Quyen" + this.ViewState["_PageID"]];
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0) // Sua
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                var FindItem = db.ThongTins.FirstOrDefault(o => o.Id == Id);
                if (Quyen.Where(o => o == "vanthu").Count() <= 0 && FindItem.NguoiLap != this.User.Identity.Name)
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
                
                if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0) // Xem
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
            }
        }
        /// <summary>
        /// Deleting an attachment takes effect at once: the physical file, mapped from its stored
        /// web path, is removed, then its row is deleted and submitted without waiting for the main
        /// save.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem items = e.Item as GridDataItem;
                int Id = Convert.ToInt32(items.GetDataKeyValue("Id"));

                ThongTinfile item = db.ThongTinfiles.FirstOrDefault(o => o.Id == Id);
                if (!string.IsNullOrEmpty(item.Path))
                {
                    File.Delete(Server.MapPath("~" + item.Path));
                }
                db.ThongTinfiles.DeleteOnSubmit(item);
                db.SubmitChanges();
            }
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Shows only attachments stored for the record named in the query string. Files
            // uploaded in this visit appear only after hlSubmit_Click has saved them.
            rgDinhKem.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
        /// <summary>
        /// Same rule as rgVanBanLienQuan_PreRender: the attachment Delete column is hidden for
        /// users who are neither "vanthu" nor the creator, and in view mode marked by idx.
        /// </summary>
        protected void rgDinhKem_PreRender(object sender, EventArgs e)
        {
            var Quyen = (List<string>)Session["Quyen" + this.ViewState["_PageID"]];
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0) // Sua
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
                var FindItem = db.ThongTins.FirstOrDefault(o => o.Id == Id);
                if (Quyen.Where(o => o == "vanthu").Count() <= 0 && FindItem.NguoiLap != this.User.Identity.Name)
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
                
                if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0) // Xem
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
            }
        }
        /// <summary>
        /// When ticking with a node selected, only the nodes returned by that node's GetAllNodes
        /// are ticked; with no selection, the whole tree is ticked. Unticking always clears the
        /// entire tree.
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
    }
}
