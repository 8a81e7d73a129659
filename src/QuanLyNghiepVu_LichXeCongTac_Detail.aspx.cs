/*
 * Runs a page that adds, edits, shows or approves one vehicle booking (a `DatXe` record), chosen
 * by the `idx` query value. `Page_Load` checks approval rights on every request. On the first
 * request it fills the hour, minute, vehicle and driver lists and builds a department/staff tree,
 * which it also stores in Session. For the edit, detail and approved modes it then copies the
 * stored record into the form. `hlSubmit_Click` reads the form back, joins each date with its hour
 * and minute, and turns the checked tree nodes into a ';'-joined ID list. It then inserts or
 * updates the record through the data context created in `Page_Load`.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VOfficeProject;
using System.Collections.Generic;

using Telerik.Web.UI;

public partial class QuanLyNghiepVu_LichXeCongTac_Detail : System.Web.UI.Page
{
    //========Kết nối CSDL====
    VOfficeProject.DataClassesDataContext db;
    /// <summary>
    /// A new data context is created on every request, postbacks included, so `hlSubmit_Click` can
    /// use `db`. The approval check sits outside the `IsPostBack` block, so it also guards
    /// postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //Khởi tạo kết nối CSDL
        db = new VOfficeProject.DataClassesDataContext();
        // Duyệt: văn thư, tổng hợp và lãnh đạo
        if (Request.QueryString["idx"] == "approved" && !new clsSession().getGroupsByUserName(User.Identity.Name).Any(o => o.Name == "Tổng hợp" || o.Name == "Văn thư" || o.Name == "Lãnh đạo"))
        {
            // The check passes if the user is in at least one of the three groups, matched by
            // exact name. Anyone else asking for approved mode is redirected before any control is
            // bound.
            Response.Redirect("/NotPermission.html");
        }

        // Lists and the tree are bound only on the first request. On postback they keep their
        // items and checks from view state, so the tree is not rebuilt here, and `hlSubmit_Click`
        // reads its Session copy instead.
        if (!IsPostBack)
        {
            //bind data cho các RCB
            bindGioRCB(rcbTuNgayGio);
            // The combos must be filled before `bindData` runs, because `bindData` selects items
            // by text or value and finds nothing in an empty list.
            bindPhutRCB(rcbTuNgayPhut);
            bindGioRCB(rcbDenNgayGio);
            bindPhutRCB(rcbDenNgayPhut);
            bindXeRCB();
            bindLaiXeRCB();
            // Must run before `bindData`, whose `setCheck` call can only tick nodes that already
            // exist in the tree.
            loadDetail();

            clsSession s = new clsSession();
            List<Group> g = s.getGroupsByUserName(this.Page.User.Identity.Name); //laytatcaquyen trong session
            List<string> Quyen = new List<string>(); //bien chua danh sach quyen cua user

            //thong tin chuc danh
            foreach (Group group in g)
            {
                // Maps each group name to a role code and ignores names not listed. PCVP and CVP
                // give the same code, and a user in several groups collects several codes,
                // possibly repeated.
                switch (group.Name)
                {
                    //quyen chuyen vien
                    case "Chuyên viên":
                        Quyen.Add("chuyenvien");
                        break;
                    //quyen don vi
                    case "Đơn vị trực thuộc":
                        Quyen.Add("donvi");
                        break;
                    //quyen ch sua luong xu li
                    case "Chỉnh sửa luồng xử lý":
                        Quyen.Add("chinhsuaLXL");
                        break;
                    //quyen van thu
                    case "Văn thư":
                        Quyen.Add("vanthu");
                        break;
                    //quyen tong hop
                    case "Tổng hợp":
                        Quyen.Add("tonghop");
                        break;
                    //quyen chanh van phong
                    case "PCVP":
                    case "CVP":
                        Quyen.Add("chanhvanphong");
                        break;
                    //quyen lanh dao
                    case "Lãnh đạo":
                        Quyen.Add("lanhdao");
                        break;
                    //quyen truong phong
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        Quyen.Add("truongphong");
                        break;
                }
            }

            // Kiểm tra xem quyền đã lớn hơn 1 chưa (Vì Quyền Văn thư xử lý)
            if (Quyen.Where(o => o != "vanthu").Count() > 0)
            {
                // Enabled if the user holds any role other than vanthu. For example, a user only
                // in "Văn thư" gets ["vanthu"], the count is 0 and the fields stay as they were; a
                // user also in "Chuyên viên" gets them enabled.
                rcbLaiXe.Enabled = true;
                txtKetQua.Enabled = true;
                rcbXe.Enabled = true;
                rcbTrangThai.Enabled = true;
            }

            //Nếu xem chi tiết-> ẩn nút Lưu
            if (Request.QueryString["idx"] == "detail")
            {
                // Detail mode is read-only, so the save button is hidden.
                hlSubmit.Visible = false;
            }
            //mode edit / xem / duyệt --> bind dữ liệu
            if (Request.QueryString["idx"] == "edit" || Request.QueryString["idx"] == "detail" || Request.QueryString["idx"] == "approved")
            {
                // Add mode skips this and starts from the freshly bound defaults.
                bindData();
            }
            //LD bind data duyet để có thể điều chỉnh dữ liệu và lưu lại
            if (Request.QueryString["idx"] == "approved")
            {
                // Approved mode enables the assignment and status fields whatever the role.
                // Earlier code already limited this mode to the three groups.
                rcbLaiXe.Enabled = true;
                txtKetQua.Enabled = true;
                rcbXe.Enabled = true;
                rcbTrangThai.Enabled = true;
                cbIsMessage.Checked = true;
            }

        }

    }
    //========

    //====BIND DATA
    //bind combobox Giờ từ 0-23
    private void bindGioRCB(RadComboBox comboBox)
    {
        // Text and Value are both the plain number ("8", not "08"), so `bindData` can find an item
        // from `DateTime.Hour.ToString()`. The "--" entry stands for no hour and is saved as 0.
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var arrData = new[] 
                    { 
                     new { Text = "--", Value = "--"},
                     new { Text = "0", Value = "0"},
                     new { Text = "1", Value = "1"},
                     new { Text = "2", Value = "2"},
                     new { Text = "3", Value = "3"},
                     new { Text = "4", Value = "4"},
                     new { Text = "5", Value = "5"},
                     new { Text = "6", Value = "6"},
                     new { Text = "7", Value = "7"},
                     new { Text = "8", Value = "8"},
                     new { Text = "9", Value = "9"},
                     new { Text = "10", Value = "10"},
                     new { Text = "11", Value = "11"},
                     new { Text = "12", Value = "12"},
                     new { Text = "13", Value = "13"},
                     new { Text = "14", Value = "14"},
                     new { Text = "15", Value = "15"},
                     new { Text = "16", Value = "16"},
                     new { Text = "17", Value = "17"},
                     new { Text = "18", Value = "18"},
                     new { Text = "19", Value = "19"},
                     new { Text = "20", Value = "20"},
                     new { Text = "21", Value = "21"},
                     new { Text = "22", Value = "22"},
                     new { Text = "23", Value = "23"}
                    };
        comboBox.DataSource = arrData;
        comboBox.DataBind();
    }

    //bind combobox phut của từng giờ
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        // Minutes come in 5-minute steps. A stored minute such as 7 has no item, so `bindData`
        // leaves this combo's selection unchanged, and the next save uses that selection instead
        // of 7.
        var arrData = new[] 
                    { 
                     new { Text = "--", Value = "--"},
                     new { Text = "0", Value = "0"},
                     new { Text = "5", Value = "5"},
                     new { Text = "10", Value = "10"},
                     new { Text = "15", Value = "15"},
                     new { Text = "20", Value = "20"},
                     new { Text = "25", Value = "25"},
                     new { Text = "30", Value = "30"},
                     new { Text = "35", Value = "35"},
                     new { Text = "40", Value = "40"},
                     new { Text = "45", Value = "45"},
                     new { Text = "50", Value = "50"},
                     new { Text = "55", Value = "55"}
                    };
        comboBox.DataSource = arrData;
        comboBox.DataBind();
    }
    //bind data Laiì xe
    private void bindLaiXeRCB()
    {
        rcbLaiXe.DataValueField = "Id";
        rcbLaiXe.DataTextField = "TenLaiXe";
        // Only active drivers (`TrangThai` true) are listed, in `ThuTu` order. The placeholder
        // with value "0" is inserted after `DataBind` so it stays first; `hlSubmit_Click` reads
        // "0" as no driver chosen.
        rcbLaiXe.DataSource = db.DM_LaiXes.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        rcbLaiXe.DataBind();
        rcbLaiXe.Items.Insert(0, new RadComboBoxItem("Chọn người điều khiển", "0")); // the driver list
    }
    //bind data Xe
    private void bindXeRCB()
    {
        rcbXe.DataValueField = "Id";
        rcbXe.DataTextField = "TenXe";
        // Same pattern as the driver list: only active vehicles, plus a placeholder with value "0"
        // that saving treats as no vehicle.
        rcbXe.DataSource = db.DM_XeDiCongTacs.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        rcbXe.DataBind();
        rcbXe.Items.Insert(0, new RadComboBoxItem("Chọn phương tiện", "0"));
    }
    //bind data khi ở mode mở rộng
    private void bindData()
    {
        // Expects the Id query value to name an existing record whose `TuNgay` and `DenNgay` are
        // both set, because `.Value` is read on each of them below.
        int id = Convert.ToInt32(Request.QueryString["Id"]);
        VOfficeProject.DatXe DatXe = db.DatXes.FirstOrDefault(o => o.Id == id);
        txtNoiDungHop.Text = DatXe.Ten;
        // The pickers get only the date part; the time of day goes into the hour and minute
        // combos.
        rdpBatDau.SelectedDate = DatXe.TuNgay.Value.Date;
        rdpKetThuc.SelectedDate = DatXe.DenNgay.Value.Date;
        // For example, a start of 08:30 selects hour item "8" and minute item "30". Each lookup is
        // null-checked, so a time with no matching item leaves that combo unchanged.
        if (rcbTuNgayGio.FindItemByText(DatXe.TuNgay.Value.Hour.ToString()) != null)
        {
            rcbTuNgayGio.FindItemByText(DatXe.TuNgay.Value.Hour.ToString()).Selected = true;
        }
        if (rcbTuNgayPhut.FindItemByText(DatXe.TuNgay.Value.Minute.ToString()) != null)
        {
            rcbTuNgayPhut.FindItemByText(DatXe.TuNgay.Value.Minute.ToString()).Selected = true;
        }
        if (rcbDenNgayGio.FindItemByText(DatXe.DenNgay.Value.Hour.ToString()) != null)
        {
            rcbDenNgayGio.FindItemByText(DatXe.DenNgay.Value.Hour.ToString()).Selected = true; ;
        }
        if (rcbDenNgayPhut.FindItemByText(DatXe.DenNgay.Value.Minute.ToString()) != null)
        {
            rcbDenNgayPhut.FindItemByText(DatXe.DenNgay.Value.Minute.ToString()).Selected = true;
        }
        txtDiemDen.Text = DatXe.DiemDen;
        txtDiemDon.Text = DatXe.DiemDon;
        rntSoNguoiDi.Text = DatXe.SoLuongNguoi.ToString();
        txtMucDich.Text = DatXe.NoiDung;
        // A vehicle or driver is selected only once one has been assigned; otherwise the "0"
        // placeholder stays selected.
        if (DatXe.XeId != null)
        {
            rcbXe.SelectedValue = DatXe.XeId.ToString();
        }
        if (DatXe.LaiXeId != null)
        {
            rcbLaiXe.SelectedValue = DatXe.LaiXeId.ToString();
        }
        txtKetQua.Text = DatXe.KetQua;
        // Selects the status item whose value equals the stored number as text.
        rcbTrangThai.SelectedValue = DatXe.TrangThai.ToString();
        //bind lai treeview
        setCheck(rtvLuongXuLy, DatXe.ThanhPhanThamGia);

    }
    //bind data luồng xử lý
private void loadDetail()
    {
        // Builds one flat list for the tree. First comes a node per department (ID = department
        // Id, `LienHe` = its contact), then a child node per directory entry under each matching
        // department. The tree links them through `NodeID` and `ParentNode`.
        var allDB = db.DanhBas.OrderBy(o => o.ThuTu);
        var quangDais = db.DM_PhongBans;
        List<clsCanBoXuLyTreeNode> parentList = new List<clsCanBoXuLyTreeNode>(); //bien chua danhsach cac phong ban
        List<clsCanBoXuLyTreeNode> childList = new List<clsCanBoXuLyTreeNode>();//bien chua danhsach can bo xu ly
        //set list chua danhsach phongban
        foreach (var b in quangDais)
        {
            clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
            node.NodeID = b.Id.ToString();
            node.NodeTitle = b.TenPhongBan;
            node.LienHe = b.TenNguoiLienHe;
            parentList.Add(node);
        }
        var chucVus = db.DM_ChucVus;

        foreach (var a in parentList)
        {
            
            foreach (var danhBa in allDB)
            {
                // The match is a substring test on the entry's `PhongBan` text. So a person listed
                // with two departments appears under both, and a department whose name lies inside
                // another's also picks up that department's people.
                if (danhBa.PhongBan != null && danhBa.PhongBan.Contains(a.NodeTitle))
                {
                    clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                    node.NodeID = danhBa.MaDanhBa;
                    node.NodeTitle = danhBa.HoVaTen;
                    if (danhBa.ChucVu != null)
                    {
                        // `ChucVu` holds ';'-separated entries whose part before '#' is a position
                        // Id. Only the first entry is used. For example, "3#x;5#y" looks up Id 3
                        // and turns the title into "Name - " plus that position's `MaChucVu`.
                        string[] tachCV = danhBa.ChucVu.Split(';');// tach cac chuc vu
                        // An empty first entry, as in ";5#y", adds no position code.
                        if (tachCV[0].Count() > 0)
                        {
                            var arrCV = tachCV[0].Split('#');
                            var cv = chucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0]));
                            if (cv != null)
                            {
                                node.NodeTitle = node.NodeTitle + " - " + cv.MaChucVu;
                            }
                        }
                    }
                    // Child nodes never set `LienHe`, so `hlSubmit_Click` treats them as people
                    // rather than departments.
                    node.ParentNode = a.NodeID.ToString();
                    childList.Add(node);
                }
            }
        }
        // Children are appended after all departments, so the flat list holds every parent before
        // its children.
        foreach (var c in childList)
        {
            parentList.Add(c);
        }       
        rtvLuongXuLy.DataSource = parentList;
        rtvLuongXuLy.DataTextField = "NodeTitle";
        rtvLuongXuLy.DataValueField = "NodeID";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();
        // The list is kept in Session so that on postback `hlSubmit_Click` can map checked node
        // titles back to IDs and department contacts.
        Session["rtvLuongXuLy"] = parentList;
    }
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";
        comboBox.DataSource = db.DM_PhongHops.OrderBy(o=>o.ThuTu).Where(o => o.TrangThai == true);
        comboBox.DataBind();
        comboBox.Items.Insert(0, new RadComboBoxItem("Chọn phòng", "0"));
    }

    /// <summary>
    /// When checked with a node selected, ticks every node below that node; with nothing selected,
    /// ticks only top-level nodes, meaning those whose `FullPath` has no '/'. Unchecking clears
    /// every node in the tree.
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
                    if (!item.FullPath.Contains("/"))
                    {
                        item.Checked = true;
                    }
                    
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

    //Phương thức Insert và Update cho mode add và edit
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Any exception raised while saving, such as a non-numeric people count, ends up as text
        // in `lblStatus`. `SubmitChanges` comes last, so nothing is written in that case.
        try
        {
            // In detail mode the button only asks the client page to close and rebind.
            if (Request.QueryString["idx"] == "detail")
            {
                //reload lại mode detail này cần load thêm html để bấm nút bên ngoài (Ex: reload.aspx)
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
                return;
            }
            //Kiểm tra xem đã điền đủ các thông tin bắt buộc chưa
            if (txtNoiDungHop.Text.Length > 1 && rdpBatDau.SelectedDate != null && rdpKetThuc.SelectedDate != null && txtDiemDon.Text.Length > 0 && txtDiemDen.Text.Length > 0 && rntSoNguoiDi.Text.Length > 0)
            {
                #region Mode add and edit
                //Khai báo các biến can thiết
                DatXe DatXe = new DatXe();
                //edit
                if (Request.QueryString["idx"] != "add")
                {
                    // Every mode except add loads the existing record and updates it in place.
                    int Id = Convert.ToInt32(Request.QueryString["Id"]);
                    DatXe = db.DatXes.FirstOrDefault(o => o.Id == Id);
                }
                else //add
                {
                    // A new Id is the current maximum plus one: a maximum of 41 gives 42, and an
                    // empty table gives 1.
                    int Id = 0;
                    if (db.DatXes.Count() > 0)
                    {
                        Id = db.DatXes.Max(o => o.Id);// Lay ID du lieu cao nhat
                    }
                    DatXe.Id = Id + 1;
                    // The booker is recorded only on add, so edits keep the original booker.
                    DatXe.NguoiDatXe = User.Identity.Name;
                }
                DatXe.Ten = txtNoiDungHop.Text;
                // Only the date is taken here; the hours and minutes are added below.
                DatXe.TuNgay = rdpBatDau.SelectedDate.Value.Date;
                DatXe.DenNgay = rdpKetThuc.SelectedDate.Value.Date;

                // A "--" choice counts as 0. For example, hour 14 with minute "--" gives 14:00 on
                // the chosen start date.
                int tu_gio = 0;
                int tu_phut = 0;
                int den_gio = 0;
                int den_phut = 0;
                if (rcbTuNgayGio.SelectedValue != "--")
                {
                    tu_gio = Convert.ToInt32(rcbTuNgayGio.SelectedValue);
                }
                if (rcbTuNgayPhut.SelectedValue != "--")
                {
                    tu_phut = Convert.ToInt32(rcbTuNgayPhut.SelectedValue);
                }
                if (rcbDenNgayGio.SelectedValue != "--")
                {
                    den_gio = Convert.ToInt32(rcbDenNgayGio.SelectedValue);
                }
                if (rcbDenNgayPhut.SelectedValue != "--")
                {
                    den_phut = Convert.ToInt32(rcbDenNgayPhut.SelectedValue);
                }
                
                DatXe.TuNgay = DatXe.TuNgay.Value.AddHours(tu_gio);
                DatXe.TuNgay = DatXe.TuNgay.Value.AddMinutes(tu_phut);
                DatXe.DenNgay = DatXe.DenNgay.Value.AddHours(den_gio);
                DatXe.DenNgay = DatXe.DenNgay.Value.AddMinutes(den_phut);
                DatXe.DiemDon = txtDiemDon.Text;
                DatXe.DiemDen = txtDiemDen.Text;
                // Non-numeric text throws here and is reported by the catch block.
                DatXe.SoLuongNguoi = Convert.ToInt32(rntSoNguoiDi.Text);
                DatXe.NoiDung = txtMucDich.Text;
                // The participant list is rebuilt from scratch on every save. If the Session list
                // has expired, the record is saved with an empty list.
                DatXe.ThanhPhanThamGia = "";
                if (Session["rtvLuongXuLy"] != null)
                {
                    List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> l = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy"];
                    // A child path "Dept/Name - code" yields "Name - code", and a top-level path
                    // yields the department title. That title is looked up in the Session list,
                    // first match winning. A department with a non-empty `LienHe` is replaced by
                    // the node whose ID equals that value, so ticking department A whose contact
                    // is NV01 adds "NV01;". A contact with no matching node adds nothing, and
                    // ticking both a person and their department's contact adds the same ID twice.
                    foreach (var item in rtvLuongXuLy.CheckedNodes)
                    {                       
                        string NodeText=null;
                        if (item.FullPath.Contains("/"))//gan gtri check box vao danh sach can bo xu ly
                        {
                            var nodeC = item.FullPath.Split('/');
                            // Only the second path segment is used, so anything deeper than one
                            // level is ignored.
                            NodeText = nodeC[1];
                            var nodeP = nodeC[0];

                        }
                        else if (item.FullPath.Contains("/") == false)
                        {
                            NodeText = item.FullPath;
                        }
                        if (NodeText != null)
                        {
                            var canbo = l.FirstOrDefault(o => o.NodeTitle == NodeText);
                            if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                            {
                                canbo = l.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                            }
                            //Neu canbo ton tai thi them vao quy trinh xu ly
                            if (canbo != null)
                            {
                                DatXe.ThanhPhanThamGia = DatXe.ThanhPhanThamGia +canbo.NodeID + ";";
                            }
                        }
                    }
                }
                //Check xem khi nào là add-edit to insert-update database
                if (Request.QueryString["idx"] == "add")
                {
                    // New bookings always start with status 0. Setting it after `InsertOnSubmit`
                    // still counts, because nothing is written until `SubmitChanges`.
                    db.DatXes.InsertOnSubmit(DatXe);
                    DatXe.TrangThai = 0;
                }
                else if (Request.QueryString["idx"] == "approved")
                {
                    // Leaving the placeholder keeps any vehicle or driver already assigned rather
                    // than clearing it. Edit mode never writes these fields or the status, even
                    // when they are enabled.
                    if (rcbXe.SelectedValue != "0")
                    {
                        DatXe.XeId = Convert.ToInt32(rcbXe.SelectedValue);
                    }
                    if (rcbLaiXe.SelectedValue != "0")
                    {
                        DatXe.LaiXeId = Convert.ToInt32(rcbLaiXe.SelectedValue);
                    }
                    DatXe.KetQua = txtKetQua.Text;
                    DatXe.TrangThai = Convert.ToByte(rcbTrangThai.SelectedValue);
                }
                // One call writes either the insert or the update, including the rebuilt
                // participant list.
                db.SubmitChanges();

                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
                #endregion
            }
            else
            {
                // Shown when any required field fails the check above. The title needs at least
                // two characters; the other text fields need one.
                lblStatus.Text = "Vui lòng kiểm tra các giá trị có dấu (*)";
            }
        }
        catch (Exception ex)
        {
            lblStatus.Text = "Lỗi :" + ex.Message;
        }

    }

    //Phương thức chọn giá trị cho treenode khi xem chi tiết
    private void setCheck(RadTreeView rv, string lst)
    {
        if (lst != null && lst.Length > 2)
        {
            foreach (var node in rtvLuongXuLy.GetAllNodes())
            {
                if (node != null)
                {
                    // Matches whole entries only. With "NV01;NV05;", node NV05 matches through
                    // ";NV05;", but a node "V05" does not, since neither test sees it as a full
                    // entry.
                    if (lst.StartsWith(node.Value + ";") || lst.Contains(";" + node.Value + ";"))
                    {
                        if (node.ParentNode != null)
                        {
                            // The parent is expanded so a checked person is visible without
                            // opening the department.
                            node.ParentNode.Expanded = true;
                        }
                        node.Checked = true;
                    }
                }
            }
        }
    }
}
