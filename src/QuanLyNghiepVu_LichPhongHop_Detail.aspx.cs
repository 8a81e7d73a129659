/*
 * Creates, edits or shows one meeting-room booking (DatPhongHop), chosen by the "idx" query value
 * ("add", "edit" or "detail") and the "Id" query value. On the first GET, Page_Load fills the hour
 * and minute combos, builds the chair combo and the participant tree through loadDetail, and fills
 * the room combo. For edit and detail it then copies the stored booking into the controls through
 * bindData. hlSubmit_Click reads the controls back, builds the start and end times from a date
 * plus an hour and a minute, and refuses an overlapping booking of the same room. It saves
 * participants as a semicolon list of node IDs and sends notices when the status is 2. loadDetail
 * leaves the tree's node list in Session["rtvLuongXuLy"], and the submit handler needs it to turn
 * checked nodes into IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net.Mail;
using System.Net.Mime;
using Newtonsoft.Json.Linq;
using System.Web.UI;
using Telerik.Web.UI;

using System.Data;

using System.Security.Cryptography.X509Certificates;

using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.Sql;

using System.Xml.Xsl;

using System.Text.RegularExpressions;
using System.Net.Security;
using System.Security.Cryptography;
using VOfficeProject;
using Group = VOfficeProject.Group;
using VOfficeProject.Old_App_Code;



// QẢN LÝ NGHIỆP VỤ - LỊCH PHÒNG HỌP
public class QuanLyNghiepVu_LichPhongHop_Detail : System.Web.UI.Page
{
    /// <summary>
    /// A new context is created on every request in Page_Load, so entities loaded in one postback
    /// are tracked only until that request ends.
    /// </summary>
    DataClassesDataContext db;

    /// <summary>
    /// These control fields are matched to the page markup by ID, so a renamed markup control must
    /// be renamed here too.
    /// </summary>
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane1;
    protected System.Web.UI.WebControls.LinkButton hlSubmit;
    protected RadPane Radpane2;
    protected System.Web.UI.WebControls.TextBox txtNoiDungHop;
    protected RadDatePicker rdpBatDau;
    protected RadComboBox rcbTuNgayGio;
    protected RadComboBox rcbTuNgayPhut;
    protected RadDatePicker rdpKetThuc;
    protected RadComboBox rcbDenNgayGio;
    protected RadComboBox rcbDenNgayPhut;
    protected RadComboBox rcbChuTri;
    protected System.Web.UI.WebControls.CheckBox cbMayChieu;
    protected System.Web.UI.WebControls.CheckBox cbHNTT;
    protected System.Web.UI.WebControls.CheckBox cbITepKhach;
    protected RadComboBox rcbPhongHop;
    protected RadComboBox rcbTrangThai;
    protected System.Web.UI.WebControls.TextBox txtGhiChu;
    protected System.Web.UI.WebControls.CheckBox cbIsMessage;
    /// <summary>
    /// rcbSMS and rcbEmail are plain CheckBoxes and are read through Checked.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox rcbSMS;
    protected System.Web.UI.WebControls.CheckBox rcbEmail;
    protected System.Web.UI.WebControls.Label lblStatus;
    protected System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
    protected RadTreeView rtvLuongXuLy;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();

        // Controls are bound only on the first GET; on postback they keep their state from view
        // state.
        if (!IsPostBack)
        {
            
            ViewState["_PageID"] = new Random().Next().ToString();

            // The hour and minute combos must be filled before bindData runs, because bindData
            // selects their items by text.
            bindGioRCB(rcbTuNgayGio);
            bindPhutRCB(rcbTuNgayPhut);
            bindGioRCB(rcbDenNgayGio);
            bindPhutRCB(rcbDenNgayPhut);

            // This must run before bindData, because setCheck needs the tree's nodes and bindData
            // overwrites the chair text.
            loadDetail();

            bindDiaDiemRCB(rcbPhongHop);

            // Both "edit" and "detail" load the record; "detail" also hides the submit link, and
            // hlSubmit_Click returns early for it anyway.
            if (Request.QueryString["idx"] == "edit" || Request.QueryString["idx"] == "detail")
            {
                bindData();
                if (Request.QueryString["idx"] == "detail")
                {
                    hlSubmit.Visible = false;
                }
            }

            // Group names are mapped to short keys; names outside the switch are ignored, and
            // repeated keys do no harm because only their presence is tested.
            clsSession session = new clsSession();
            List<Group> groups = session.getGroupsByUserName(this.Page.User.Identity.Name);
            List<String> arrGroup = new List<string>();
            foreach (Group g in groups)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        arrGroup.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        arrGroup.Add("donvi");
                        break;

                    case "Chỉnh sửa luồng xử lý":
                        arrGroup.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        arrGroup.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        arrGroup.Add("tonghop");
                        break;
                    case "CVP":
                    case "PCVP":
                        arrGroup.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        arrGroup.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "TB":
                    case "LDP":
                        arrGroup.Add("truongphong");
                        break;
                }

            }

            // The notice options start hidden for everyone; this block runs after bindData, so for
            // "vanthu" or "chanhvanphong" users a stored status is replaced by "2" (a booking
            // saved with 1 shows 2).
            rcbEmail.Visible = false;
            rcbSMS.Visible = false;
            cbIsMessage.Visible = false;
            if (arrGroup.Where(o => o == "vanthu" || o == "chanhvanphong").Count() > 0)
            {
                rcbTrangThai.SelectedValue = "2";
                rcbTrangThai.Enabled = true;

                rcbEmail.Visible = true;
                rcbSMS.Visible = true;
                cbIsMessage.Visible = true;
            }
            else
            {
                // Other users cannot change the status: they see the stored value in edit, or the
                // combo's default in add.
                rcbTrangThai.Enabled = false;
            }
        }
    }


    #region bindIdLich - Đổ danh sách vào giờ

    /// <summary>
    /// Offers hours 7 to 19 after a "--" placeholder; on submit, "--" is read as hour 0, so the
    /// time falls at midnight of the chosen date.
    /// </summary>
    private void bindGioRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var item = new[]
        {
                new {Text="--", Value="--" },
                new {Text="7", Value="7" },
                new {Text="8", Value="8" },
                new {Text="9", Value="9" },
                new {Text="10", Value="10" },
                new {Text="11", Value="11" },
                new {Text="12", Value="12" },
                new {Text="13", Value="13" },
                new {Text="14", Value="14" },
                new {Text="15", Value="15" },
                new {Text="16", Value="16" },
                new {Text="17", Value="17" },
                new {Text="18", Value="18" },
                new {Text="19", Value="19" }
        };

        comboBox.DataSource = item;
        comboBox.DataBind();
    }

    /// <summary>
    /// Offers minutes in steps of five; a stored minute such as 7 matches no item, so the combo
    /// keeps "--".
    /// </summary>
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var item = new[]
        {
                new {Text="--", Value="--" },
                new {Text="0", Value="0" },
                new {Text="5", Value="5" },
                new {Text="10", Value="10" },
                new {Text="15", Value="15" },
                new {Text="20", Value="20" },
                new {Text="25", Value="25" },
                new {Text="30", Value="30" },
                new {Text="35", Value="35" },
                new {Text="40", Value="40" }
                ,new {Text="45", Value="45" }
                ,new {Text="50", Value="50" }
                ,new {Text="55", Value="55" }
        };

        comboBox.DataSource = item;
        comboBox.DataBind();
    }

    /// <summary>
    /// The Id must name an existing booking with both dates set, because o and the .Value reads are
    /// used without checks.
    /// </summary>
    private void bindData()
    {
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        DatPhongHop o = db.DatPhongHops.FirstOrDefault(s => s.Id == Id);

        txtNoiDungHop.Text = o.Ten;
        rdpBatDau.SelectedDate = o.TuNgay.Value.Date;
        rdpKetThuc.SelectedDate = o.DenNgay.Value.Date;

        // Items are found by text; for a start of 14:30 it selects "14" and "30", and an hour
        // outside 7–19 leaves "--".
        if (rcbTuNgayGio.FindItemByText(o.TuNgay.Value.Hour.ToString()) != null)
        {
            rcbTuNgayGio.FindItemByText(o.TuNgay.Value.Hour.ToString()).Selected = true;
        }
        if (rcbTuNgayPhut.FindItemByText(o.TuNgay.Value.Minute.ToString()) != null)
        {
            rcbTuNgayPhut.FindItemByText(o.TuNgay.Value.Minute.ToString()).Selected = true;
        }

        if (rcbDenNgayGio.FindItemByText(o.DenNgay.Value.Hour.ToString()) != null)
        {
            rcbDenNgayGio.FindItemByText(o.DenNgay.Value.Hour.ToString()).Selected = true;
        }
        if (rcbDenNgayPhut.FindItemByText(o.DenNgay.Value.Minute.ToString()) != null)
        {
            rcbDenNgayPhut.FindItemByText(o.DenNgay.Value.Minute.ToString()).Selected = true;
        }

        // NguoiChuTri holds either a directory code or free text; it is shown as stored and
        // replaced by HoVaTen when a DanhBa has that code.
        rcbChuTri.Text = o.NguoiChuTri;

        DanhBa cb = db.DanhBas.FirstOrDefault(s => s.MaDanhBa.Equals(o.NguoiChuTri));
        if (cb != null && cb.MaDanhBa.Length > 0)
            rcbChuTri.Text = cb.HoVaTen;

        // Convert.ToBoolean turns a null nullable bool into false, so unset flags show unchecked.
        cbMayChieu.Checked = Convert.ToBoolean(o.MayChieu);
        cbITepKhach.Checked = Convert.ToBoolean(o.NuocUong);
        cbHNTT.Checked = Convert.ToBoolean(o.HoiNghi);

        rcbPhongHop.SelectedValue = o.PhongHopId.ToString();

        rcbTrangThai.SelectedValue = o.TrangThai.ToString();

        txtGhiChu.Text = o.KetQua;

        // ThanhPhanThamGia has the form ";id;id;", as built in hlSubmit_Click.
        setCheck(rtvLuongXuLy, o.ThanhPhanThamGia);
    }

    #endregion bindIdLich - Đổ danh sách vào giờ

    /// <summary>
    /// Builds the participant tree: top nodes are active departments keyed by department Id, and
    /// their children are people keyed by MaDanhBa.
    /// </summary>
    private void loadDetail()
    {
        bindChuTri();

        List<clsUsers> cbxl = new List<clsUsers>();
        IOrderedQueryable<DanhBa> cblinhdao = db.DanhBas.Where(o =>
                 o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")

        ).OrderBy(o => o.ThuTu);

        var tblCV = db.DM_ChucVus;
        foreach (DanhBa cb in cblinhdao)
        {
            clsUsers u = new clsUsers();
            u.UserName = cb.MaDanhBa;
            u.TenTaiKhoan = cb.HoVaTen;

            // ChucVu has the form "id#...;id#...;". For "3#x;5#y;" the empty last part is skipped,
            // ids 3 and 5 give "-A,B," and the last comma is cut to "-A,B"; with no positions, "-"
            // becomes "".
            string chucVu1 = "-";
            string[] mChucVu = (cb.ChucVu ?? "").Split(';');
            foreach (string cv in mChucVu)
            {
                if (cv != null && cv != "")
                {
                    string[] mChuVu = cv.Split('#');
                    chucVu1 += tblCV.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            chucVu1 = chucVu1.Substring(0, chucVu1.Length - 1);
            u.TenTaiKhoan += chucVu1;

            cbxl.Add(u);
        }

        #region Node - Người xử lý
        // A person is placed under every active department whose name occurs in their PhongBan
        // text, so one person can appear under several departments.
        IOrderedQueryable<DanhBa> cblistData11 = db.DanhBas.OrderBy(o => o.ThuTu);
        IOrderedQueryable<DM_PhongBan> pbxl = db.DM_PhongBans.Where(o => o.TrangThai.Value == true).OrderBy(o => o.ThuTu);
        List<clsCanBoXuLyTreeNode> dataNguonx = new List<clsCanBoXuLyTreeNode>();

        List<clsCanBoXuLyTreeNode> dataNode = new List<clsCanBoXuLyTreeNode>();

        foreach (DM_PhongBan pb in pbxl)
        {
            clsCanBoXuLyTreeNode c = new clsCanBoXuLyTreeNode();
            c.NodeID = pb.Id + "";
            c.NodeTitle = pb.TenPhongBan;
            c.LienHe = pb.TenNguoiLienHe;

            dataNguonx.Add(c);
        }
        #region chucvu b
        var tblCVb = db.DM_ChucVus;
        #endregion

        foreach (clsCanBoXuLyTreeNode o in dataNguonx)
        {
            foreach (DanhBa cb in cblistData11)
            {
                if (cb.PhongBan != null && cb.PhongBan.Contains(o.NodeTitle))
                {
                    clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                    node.NodeID = cb.MaDanhBa;
                    node.NodeTitle = cb.HoVaTen;
                    if (cb.ChucVu != null)
                    {
                        string[] chucVu = cb.ChucVu.Split(';');
                        // Only the first position's code is added to a child's title; an empty
                        // first part adds nothing.
                        if (chucVu[0].Count() > 0)
                        {
                            string[] arrCV = chucVu[0].Split('#');

                            // Every position id used in ChucVu must exist in DM_ChucVus, because
                            // MaChucVu is read from the FirstOrDefault result without a check.
                            node.NodeTitle += " - " + tblCVb.FirstOrDefault(s => s.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                        }
                    }
                    node.ParentNode = o.NodeID.ToString();

                    dataNode.Add(node);
                }
            }
        }
        // Departments come first and people after them, so every parent appears before its
        // children in the data source.
        foreach (clsCanBoXuLyTreeNode n in dataNode)
        {
            dataNguonx.Add(n);
        }
        #endregion Node - Người xử lý

        // DataFieldID and DataFieldParentID build the hierarchy; department nodes have no
        // ParentNode and so become roots.
        rtvLuongXuLy.DataSource = dataNguonx;
        rtvLuongXuLy.DataTextField = "NodeTitle";
        rtvLuongXuLy.DataValueField = "NodeID";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();

        // The submit handler reads this list to turn checked node titles into IDs and to follow a
        // department's LienHe.
        Session["rtvLuongXuLy"] = dataNguonx;

    }

    /// <summary>
    /// The chair list holds people whose ChucVu text contains any of the listed titles, ordered by
    /// PhongBan descending and then ThuTu.
    /// </summary>
    private void bindChuTri()
    {
        List<clsUsers> cblsud = new List<clsUsers>();

        IOrderedQueryable<DanhBa> cblud = db.DanhBas.Where(o =>

                 o.ChucVu.Contains("Phó Trưởng phòng")
             || o.ChucVu.Contains("Trưởng phòng")
             || o.ChucVu.Contains("Giám đốc")
             || o.ChucVu.Contains("Phó Giám đốc")
             || o.ChucVu.Contains("Trưởng Đại diện")
             || o.ChucVu.Contains("Phó trưởng đại diện")
             || o.ChucVu.Contains("Bí thư Đoàn")

        ).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);

        var prlistData11cb = db.DM_ChucVus;
        foreach (DanhBa u in cblud)
        {
            clsUsers c = new clsUsers();
            c.UserName = u.MaDanhBa;
            c.TenTaiKhoan = u.HoVaTen;

            // The display text becomes "HoVaTen-codes", with codes built as in loadDetail;
            // hlSubmit_Click cuts a chosen chair's text at the first '-' to get the name back.
            string mcbcb = "-";
            string[] arrChucVu = u.ChucVu.Split(';');
            foreach (string cv in arrChucVu)
            {
                if (cv != null && cv != "")
                {
                    string[] mChuVu = cv.Split('#');
                    mcbcb += prlistData11cb.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            mcbcb = mcbcb.Substring(0, mcbcb.Length - 1);
            c.TenTaiKhoan += mcbcb;

            cblsud.Add(c);
        }

        rcbChuTri.DataSource = cblsud;
        rcbChuTri.DataTextField = "TenTaiKhoan";
        rcbChuTri.DataValueField = "UserName";
        rcbChuTri.DataBind();
    }
    /// <summary>
    /// The placeholder is inserted after DataBind with value "0"; hlSubmit_Click rejects "0" as no
    /// room chosen.
    /// </summary>
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";
        comboBox.DataSource = db.DM_PhongHops.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        comboBox.DataBind();
        comboBox.Items.Insert(0, new RadComboBoxItem("Chọn phòng", "0"));
    }

    #region RadTreeView rtvLuongXuLy

    /// <summary>
    /// With a node selected, this checks that node's descendants; otherwise it checks only nodes
    /// whose FullPath has no "/", that is, the department roots. Unchecking clears every node.
    /// </summary>
    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllLXL.Checked)
        {
            if (rtvLuongXuLy.SelectedNode != null)
            {
                foreach (RadTreeNode node in rtvLuongXuLy.SelectedNode.GetAllNodes())
                {
                    node.Checked = true;
                }
            }
            else
            {
                foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
                {

                    if (!node.FullPath.Contains("/"))
                    {
                        node.Checked = true;
                    }
                }
            }
        }
        else
        {
            foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
            {
                node.Checked = false;
            }
        }
    }
    #endregion RadTreeView rtvLuongXuLy

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["idx"] == "detail")
        {
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            return;
        }

        // Content longer than one character, both dates and a real room are required; the hour and
        // minute combos are optional.
        if (txtNoiDungHop.Text.Length > 1 && rdpBatDau.SelectedDate != null && rdpKetThuc.SelectedDate != null && rcbPhongHop.SelectedValue != "0")
        {

        }
        else
        {
            lblStatus.Visible = true;
            lblStatus.Text = "Vui lòng nhập dữ liệu có dấu (*)";
            return;
        }

        #region Update

        // In edit, the loaded booking is tracked by db, so changing its fields is enough to update
        // it at SubmitChanges.
        DatPhongHop o = new DatPhongHop();

        if (Request.QueryString["idx"] != "add")
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            o = db.DatPhongHops.FirstOrDefault(s => s.Id == Id);
            if (o.TrangThai == (byte)2)
            {
                if (o.IDLichCongTac != null && o.IDLichCongTac != null)
                {
                    // This deletion is only queued; if the overlap check returns before
                    // SubmitChanges, it is dropped along with the request's context.
                    db.LichCongTacs.DeleteAllOnSubmit(db.LichCongTacs.Where(s => s.ChiTiet.Contains(o.IDLichCongTac.ToString())));
                }
            }
        }
        #endregion Update

        #region Insert
        else
        {
            // A new Id is the current maximum plus one, or 1 for an empty table, and is set here,
            // not by the database.
            int MAX = 1;
            if (db.DatPhongHops.Count() > 0)
                MAX = db.DatPhongHops.Max(s => s.Id) + 1;
            o.Id = MAX;
            o.NguoiDatPhong = User.Identity.Name;
        }
        #endregion Insert


        o.Ten = txtNoiDungHop.Text;
        // Dates are cut to midnight, then the hours and minutes are added: date D with 14 and 30
        // gives D 14:30.
        o.TuNgay = rdpBatDau.SelectedDate.Value.Date;
        o.DenNgay = rdpKetThuc.SelectedDate.Value.Date;

        int iTuGio = 0;
        int iTuPhut = 0;
        int iDenGio = 0;
        int iDenPhut = 0;

        if (rcbTuNgayGio.SelectedValue != "--")
            iTuGio = Convert.ToInt32(rcbTuNgayGio.SelectedValue);
        if (rcbTuNgayPhut.SelectedValue != "--")
            iTuPhut = Convert.ToInt32(rcbTuNgayPhut.SelectedValue);

        if (rcbDenNgayGio.SelectedValue != "--")
            iDenGio = Convert.ToInt32(rcbDenNgayGio.SelectedValue);
        if (rcbDenNgayPhut.SelectedValue != "--")
            iDenPhut = Convert.ToInt32(rcbDenNgayPhut.SelectedValue);

        o.TuNgay = o.TuNgay.Value.AddHours(iTuGio);
        o.TuNgay = o.TuNgay.Value.AddMinutes(iTuPhut);

        o.DenNgay = o.DenNgay.Value.AddHours(iDenGio);
        o.DenNgay = o.DenNgay.Value.AddMinutes(iDenPhut);

        // Text picked from the list looks like "Name-codes", and the part before the first '-' is
        // looked up among people whose PhongBan has the leaders literal. A match stores MaDanhBa;
        // otherwise the whole text is stored.
        if (rcbChuTri.Text != null && rcbChuTri.Text.Length > 0)
        {
            o.NguoiChuTri = rcbChuTri.Text;

            if (rcbChuTri.Text.Contains("-"))
            {
                string fullname = rcbChuTri.Text.Substring(0, rcbChuTri.Text.IndexOf('-'));

                DanhBa cb = db.DanhBas.FirstOrDefault(s => s.HoVaTen.Equals(fullname) && s.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
                if (cb != null && cb.MaDanhBa.Length > 0)
                    o.NguoiChuTri = cb.MaDanhBa;
            }

            
        }

        o.MayChieu = cbMayChieu.Checked;
        o.HoiNghi = cbHNTT.Checked;
        o.NuocUong = cbITepKhach.Checked;

        o.PhongHopId = Convert.ToInt32(rcbPhongHop.SelectedValue);
        if (o.PhongHopId > 0)
        {
            // Another booking s of the same room, excluding this one, clashes with it. Against s
            // at 9:00–10:00, both 8:30–9:15 and 10:00–11:00 clash, the second because its start
            // may equal s's end, while 8:00–9:00 is allowed.
            if (db.DatPhongHops.Where(s => s.PhongHopId == o.PhongHopId && s.Id != o.Id && ((o.TuNgay < s.TuNgay && o.DenNgay > s.TuNgay) || (o.TuNgay >= s.TuNgay && o.TuNgay <= s.DenNgay) || (o.TuNgay < s.DenNgay && o.DenNgay > s.DenNgay))).Count() > 0)
            {
                lblStatus.Text = "Lịch phòng họp này bị trùng";
                lblStatus.Visible = true;
                return;
            }
        }

        // Status 2 triggers the notices below.
        o.TrangThai = Convert.ToByte(rcbTrangThai.SelectedItem.Value);
        o.KetQua = txtGhiChu.Text;
        o.STT = 0;
        o.Loai = false;

        // The list starts with ";" so every ID sits between semicolons, which is the form setCheck
        // searches for.
        o.ThanhPhanThamGia = ";";
        #region rtvLuongXuLy

        // Saving happens only inside this block; without the session list nothing is stored and
        // the window is not closed.
        if (Session["rtvLuongXuLy"] != null)
        {
            List<clsLuongXuLy> luongxuly = new List<clsLuongXuLy>();
            var rbl = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy"];
            foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
            {
                string NodeText = null;
                // A child's FullPath is "Department/Person", so the second part is the person's
                // title; a root uses its own title.
                if (node.FullPath.Contains("/"))
                {
                    string[] arrNode = node.FullPath.Split('/');
                    NodeText = arrNode[1];
                    string bp = arrNode[0];
                }
                else
                {
                    NodeText = node.FullPath;
                }


                if (NodeText != null)
                {
                    // The first entry with that title wins. A checked department with a LienHe
                    // adds the node whose NodeID equals LienHe, and if no node has that ID,
                    // nothing is added.
                    var canbo = rbl.FirstOrDefault(s => s.NodeTitle == NodeText);
                    if (canbo != null && canbo.LienHe != null && canbo.LienHe != "")
                    {
                        canbo = rbl.FirstOrDefault(s => s.NodeID == canbo.LienHe);
                    }
                    if (canbo != null)
                    {
                        o.ThanhPhanThamGia += canbo.NodeID + ";" ;
                    }
                }
            }
            #region Insert
            // Only new bookings need InsertOnSubmit; edited ones are already tracked.
            if (Request.QueryString["idx"] == "add")
            {
                db.DatPhongHops.InsertOnSubmit(o);
            }
            #endregion Insert

            if (Request.QueryString["idx"] != "detail")
                db.SubmitChanges();

            #region sendMessage
            // SMS or email is sent only if one of them is ticked; the internal notice with the
            // room name is always sent, and DanhSachNguoiXem is saved in a second SubmitChanges.
            // Every save that leaves status 2 sends the notices again.
            if (o.TrangThai == (byte)2)
            {
                string message = "Đặt phòng họp thành công: " + o.Ten;

                clsSMS_TNNB_Email SendSMS = new clsSMS_TNNB_Email();
                if (Convert.ToBoolean(rcbEmail.Checked) || Convert.ToBoolean(rcbSMS.Checked))
                {
                    SendSMS.sendSMS_TNNB_Email(rcbSMS.Checked, false, rcbEmail.Checked, message, o.ThanhPhanThamGia, User.Identity.Name);
                }

                DM_PhongHop phongHop = db.DM_PhongHops.FirstOrDefault(s => s.Id == o.PhongHopId);
                if (phongHop != null)
                    message += "<br />Tại phòng họp: " + phongHop.TenPhongHop;

                SendSMS.sendTNNB_DatPhongHop(message, o.ThanhPhanThamGia, User.Identity.Name);
                o.DanhSachNguoiXem = User.Identity.Name + ";";
                db.SubmitChanges();
            }

            #endregion sendMessage

            // Runs the page's CloseAndRebind script once the page reaches the client.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            #endregion rtvLuongXuLy
        }
    }
    /// <summary>
    /// Checks every tree node whose Value appears in the list between semicolons or at its start,
    /// and expands its parent; a null list, or one of two characters or fewer such as ";", checks
    /// nothing.
    /// </summary>
    private void setCheck(RadTreeView rv, string lst)
    {
        if (lst != null)
        {
            if (lst.Length > 2)
            {



                foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
                {
                    if (node != null)
                    {
                        if (lst.StartsWith(node.Value + ";") || lst.Contains(";" + node.Value + ";"))
                        {
                            if (node.ParentNode != null)
                                node.ParentNode.Expanded = true;

                            node.Checked = true;
                        }
                    }
                }
            }

        }
    }


}
