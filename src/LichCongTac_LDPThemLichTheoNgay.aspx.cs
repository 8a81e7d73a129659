/*
 * Code-behind for a form that adds the same schedule entries for every day in a date range. On
 * first load it fills six identical rows of hour, minute, room and chair pickers, and a leader
 * picker built from the signed-in user's contact record. On submit, each row that has an hour
 * chosen becomes a schedule detail for every day from the start date to the end date. Each detail
 * that names a room also becomes a room booking. Each day is saved as one `LichCongTac` row whose
 * details are stored as XML, committed together with that day's bookings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Data;
using VOfficeProject;

public partial class LichCongTac_LDPThemLichTheoNgay : Page
{
    /// <summary>
    /// Data context shared by the page's methods; it is recreated on every request in `Page_Load`,
    /// so it must exist before any event handler runs.
    /// </summary>
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Created outside the `IsPostBack` check because `hlSubmit_Click` runs on a postback and
        // also reads and writes through `db`.
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // Both dates default to today, so a submit with no date change writes a single day.
            rdpTuNgay.SelectedDate = rdpDenNgay.SelectedDate = DateTime.Now.Date;

            // The same four binders are applied to each of the six rows; a row's controls share
            // its suffix number, which `hlSubmit_Click` relies on when reading them back.
            loadLanhDaoRCB();

            bindGioRCB(rcbGio1);
            bindPhutRCB(rcbPhut1);
            bindDiaDiemRCB(rcbDiaDiem1);
            bindChuTri(rcbChuTri1);

            bindGioRCB(rcbGio2);
            bindPhutRCB(rcbPhut2);
            bindDiaDiemRCB(rcbDiaDiem2);
            bindChuTri(rcbChuTri2);

            bindGioRCB(rcbGio3);
            bindPhutRCB(rcbPhut3);
            bindDiaDiemRCB(rcbDiaDiem3);
            bindChuTri(rcbChuTri3);

            bindGioRCB(rcbGio4);
            bindPhutRCB(rcbPhut4);
            bindDiaDiemRCB(rcbDiaDiem4);
            bindChuTri(rcbChuTri4);

            bindGioRCB(rcbGio5);
            bindPhutRCB(rcbPhut5);
            bindDiaDiemRCB(rcbDiaDiem5);
            bindChuTri(rcbChuTri5);

            bindGioRCB(rcbGio6);
            bindPhutRCB(rcbPhut6);
            bindDiaDiemRCB(rcbDiaDiem6);
            bindChuTri(rcbChuTri6);
        }
    }

    /// <summary>
    /// Fills a chair picker with contacts whose `ChucVu` text contains any listed title, as a
    /// substring match, so "Trưởng phòng" also matches "Phó Trưởng phòng". Results are sorted by
    /// `PhongBan` descending, then `ThuTu` ascending. The value is `MaDanhBa`, but `hlSubmit_Click`
    /// stores the picker's display `Text`, not its value.
    /// </summary>
    private void bindChuTri(RadComboBox rcbChuTri)
    {
        // chi lay lanh dao phong
        var dt = (from o in db.DanhBas
                  where (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng")
                  || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc")
                  || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện")
                  || o.ChucVu.Contains("Bí thư Đoàn"))
                  orderby o.PhongBan descending, o.ThuTu ascending
                  select o);

        rcbChuTri.DataSource = dt;
        rcbChuTri.DataTextField = "HoVaTen";
        rcbChuTri.DataValueField = "MaDanhBa";
        rcbChuTri.DataBind();
    }
    /// <summary>
    /// Binds `rcbLD` to entries built from contacts whose `MaDanhBa` equals the signed-in name,
    /// preselects the user's own entry, and enables the picker only for certain groups.
    /// </summary>
    private void loadLanhDaoRCB()
    {
        List<clsUsers> lsUsers = new List<clsUsers>();
        //lay thong tin ca nhan dang nhap 
        var nguoiDangNhap = (from o in db.DanhBas
                             where o.MaDanhBa.Equals(User.Identity.Name)
                             orderby o.ThuTu ascending
                             select o);
        // The position table is queried through `db` for each position id that is looked up in the
        // loop below.
        var lstDMChucVu = db.DM_ChucVus;
        foreach (var y in nguoiDangNhap)
        {
            clsUsers objClsUsers = new clsUsers();
            objClsUsers.UserName = y.MaDanhBa;
            objClsUsers.TenTaiKhoan = y.HoVaTen;
            // Position codes are appended to the name only when `ChucVu` contains ';'. Each
            // non-empty ';' part is split on '#', and its first piece is read as an integer id
            // into `DM_ChucVus`. For example, "3#x;5#y;" with codes A and B gives "-A,B,", and the
            // trim removes the last comma to give "-A,B".
            string strChucVu = "-";
            //nếu người dùng có nhiều hơn 1 chức vụ 
            if (y.ChucVu != null && y.ChucVu.Contains(";"))
            {
                string[] splitTemp = y.ChucVu.Split(new char[] { ';' });
                foreach (string stemp in splitTemp)
                {
                    if (stemp != null && stemp != "")
                    {
                        string[] mChuVu = stemp.Split(new char[] { '#' });
                        var cv = lstDMChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                        if (cv != null)
                            strChucVu += cv.MaChucVu + ",";
                    }
                }
                // Drops the trailing comma. If no id matched, only "-" remains, the trim leaves an
                // empty string, and the name is shown alone.
                strChucVu = strChucVu.Substring(0, strChucVu.Length - 1);
                objClsUsers.TenTaiKhoan += strChucVu;
            }
            lsUsers.Add(objClsUsers);
        }
        rcbLD.DataSource = lsUsers;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();


        //chỉ được gọi nếu đang đăng nhập là tổng hợp hoặc chánh vpvp hoặc là văn thư
        List<Group> lstGroup = new clsSession().getGroupsByUserName(this.Page.User.Identity.Name);
        // Group names are mapped to short role keys. Names not listed are ignored, and a user in
        // several groups gets several keys.
        List<string> roleCheck = new List<string>();
        foreach (Group gr in lstGroup)
        {
            switch (gr.Name)
            {
                case "Chuyên viên":
                    roleCheck.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    roleCheck.Add("donvi");
                    break;
                case "Chỉnh sửa luồng xử lý":
                    roleCheck.Add("chinhsuaLXL");
                    break;
                case "Văn thư":
                    roleCheck.Add("vanthu");
                    break;
                case "Tổng hợp":
                    roleCheck.Add("tonghop");
                    break;
                case "CVP":
                case "PCVP":
                    roleCheck.Add("chanhvanphong");
                    break;
                case "Phó trưởng phòng":
                case "LDP":
                case "TB":
                    roleCheck.Add("truongphong");
                    break;
                case "Lãnh đạo":
                    roleCheck.Add("lanhdao");
                    break;
            }
        }
        // Preselects the signed-in user's own item when one of the built entries matches the user
        // name.
        if (lsUsers.Count(o => o.UserName.Contains(User.Identity.Name)) > 0)
        {
            rcbLD.Items[rcbLD.FindItemByValue(User.Identity.Name).Index].Selected = true;
        }
        // Only the `tonghop`, `chanhvanphong` and `vanthu` keys turn `Enabled` on here; otherwise
        // the picker keeps whatever enabled state the markup gives it.
        if (roleCheck.Where(o => o == "tonghop" || o == "chanhvanphong" || o == "vanthu").Count() > 0)
            rcbLD.Enabled = true;
    }

    /// <summary>
    /// Lists rooms with `TrangThai` true in `ThuTu` order.
    /// </summary>
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";

        comboBox.DataSource = (from item in db.DM_PhongHops
                               where item.TrangThai == true
                               orderby item.ThuTu
                               select item);
        comboBox.DataBind();

        // The "0" placeholder is inserted after `DataBind` so the bind does not replace it.
        // `hlSubmit_Click` treats value "0" as "no room chosen" and uses the free-text place
        // instead.
        comboBox.Items.Insert(0, new Telerik.Web.UI.RadComboBoxItem("Chọn phòng", "0"));
    }

    /// <summary>
    /// Offers hours 7 to 19. The leading "--" marks a row as unused: `hlSubmit_Click` skips any row
    /// whose hour is "--".
    /// </summary>
    private void bindGioRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var obj = new[] { 
            new {Text = "--", Value = "--"},
            new {Text = "7", Value = "7"},
            new {Text = "8", Value = "8"},
            new {Text = "9", Value = "9"},
            new {Text = "10", Value = "10"},
            new {Text = "11", Value = "11"},
            new {Text = "12", Value = "12"},
            new {Text = "13", Value = "13"},
            new {Text = "14", Value = "14"},
            new {Text = "15", Value = "15"},
            new {Text = "16", Value = "16"},
            new {Text = "17", Value = "17"},
            new {Text = "18", Value = "18"},
            new {Text = "19", Value = "19"}
        };
        comboBox.DataSource = obj;
        comboBox.DataBind();
    }

    /// <summary>
    /// Offers minutes in 5-minute steps. A "--" minute leaves `Phut` unset, while the row is still
    /// saved if its hour is set.
    /// </summary>
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var obj = new[] { 
            new {Text = "--", Value = "--"},
            new {Text = "00", Value = "00"},
            new {Text = "05", Value = "05"},
            new {Text = "10", Value = "10"},
            new {Text = "15", Value = "15"},
            new {Text = "20", Value = "20"},
            new {Text = "25", Value = "25"},
            new {Text = "30", Value = "30"},
            new {Text = "35", Value = "35"},
            new {Text = "40", Value = "40"},
            new {Text = "45", Value = "45"},
            new {Text = "50", Value = "50"},
            new {Text = "55", Value = "55"},
        };
        comboBox.DataSource = obj;
        comboBox.DataBind();
    }

    /// <summary>
    /// Writes one `LichCongTac` row per day in the range for each day that has at least one used
    /// row, plus a `DatPhongHop` booking for each used row with a chosen room. It closes the window
    /// only when the start date is not after the end date.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DateTime tuNgay = rdpTuNgay.SelectedDate.Value.Date;
        DateTime denNgay = rdpDenNgay.SelectedDate.Value.Date;
        RadComboBoxItem ldItem = rcbLD.FindItemByValue(rcbLD.SelectedValue);
        // Stores the selected item's value, which is the user name from `loadLanhDaoRCB`, not the
        // display text. It is empty if nothing matches.
        string tenLanhDao = ldItem != null ? ldItem.Value : string.Empty;

        if (tuNgay <= denNgay)
        {
            // Inclusive range. For example, a start on the 3rd and an end on the 5th runs for the
            // 3rd, 4th and 5th, writing each day separately.
            for (DateTime d = tuNgay; d <= denNgay; d = d.AddDays(1))
            {
                // The list is rebuilt per day, so each row gets a fresh `Guid` on every day. The
                // same form row therefore has a different ID on each date.
                List<clsLichLamViecDetail> tempLst = new List<clsLichLamViecDetail>();
                // A row counts as used only when its hour is not "--". Text fields of a row
                // without an hour are ignored entirely.
                if (rcbGio1.SelectedValue != "--")
                {
                    clsLichLamViecDetail objLLVD = new clsLichLamViecDetail();
                    // This `ID` is written both into the XML detail and into the booking's
                    // `IDLichCongTac`, linking the two records.
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung1.Text;
                    objLLVD.ThamDu = txtTPThamDu1.Text;
                    objLLVD.ChuanBi = txtPhong1.Text;
                    if (rcbGio1.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio1.SelectedValue);
                    if (rcbPhut1.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut1.SelectedValue);
                    // Value "0" is the "Chọn phòng" placeholder. With a real room, the room name
                    // and id are stored and a booking follows. Otherwise the typed place goes into
                    // `DiaDiem`, and `PhongId` is left as its default.
                    if (rcbDiaDiem1.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem1.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem1.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem1.Text;
                    }
                    // Uses the chair picker's `Text`, which is the contact's name or whatever was
                    // typed.
                    objLLVD.ChuTri = rcbChuTri1.Text;
                    tempLst.Add(objLLVD);
                }

                if (rcbGio2.SelectedValue != "--")
                {
                    var objLLVD = new clsLichLamViecDetail();
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung2.Text;
                    objLLVD.ThamDu = txtTPThamDu2.Text;
                    objLLVD.ChuanBi = txtPhong2.Text;
                    if (rcbGio2.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio2.SelectedValue);
                    if (rcbPhut2.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut2.SelectedValue);
                    if (rcbDiaDiem2.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem2.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem2.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem2.Text;
                    }
                    objLLVD.ChuTri = rcbChuTri2.Text;
                    tempLst.Add(objLLVD);
                }

                if (rcbGio3.SelectedValue != "--")
                {
                    clsLichLamViecDetail objLLVD = new clsLichLamViecDetail();
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung3.Text;
                    objLLVD.ThamDu = txtTPThamDu3.Text;
                    objLLVD.ChuanBi = txtPhong3.Text;
                    if (rcbGio3.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio3.SelectedValue);
                    if (rcbPhut3.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut3.SelectedValue);
                    if (rcbDiaDiem3.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem3.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem3.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem3.Text;
                    }
                    objLLVD.ChuTri = rcbChuTri3.Text;
                    tempLst.Add(objLLVD);
                }

                if (rcbGio4.SelectedValue != "--")
                {
                    var objLLVD = new clsLichLamViecDetail();
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung4.Text;
                    objLLVD.ThamDu = txtTPThamDu4.Text;
                    objLLVD.ChuanBi = txtPhong4.Text;
                    if (rcbGio4.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio4.SelectedValue);
                    if (rcbPhut4.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut4.SelectedValue);
                    if (rcbDiaDiem4.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem4.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem4.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem4.Text;
                    }
                    objLLVD.ChuTri = rcbChuTri4.Text;
                    tempLst.Add(objLLVD);
                }

                if (rcbGio5.SelectedValue != "--")
                {
                    var objLLVD = new clsLichLamViecDetail();
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung5.Text;
                    objLLVD.ThamDu = txtTPThamDu5.Text;
                    objLLVD.ChuanBi = txtPhong5.Text;
                    if (rcbGio5.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio5.SelectedValue);
                    if (rcbPhut5.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut5.SelectedValue);
                    if (rcbDiaDiem5.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem5.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem5.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem5.Text;
                    }
                    objLLVD.ChuTri = rcbChuTri5.Text;
                    tempLst.Add(objLLVD);
                }

                if (rcbGio6.SelectedValue != "--")
                {
                    var objLLVD = new clsLichLamViecDetail();
                    objLLVD.ID = Guid.NewGuid();
                    objLLVD.TieuDe = txtNoiDung6.Text;
                    objLLVD.ThamDu = txtTPThamDu6.Text;
                    objLLVD.ChuanBi = txtPhong6.Text;
                    if (rcbGio6.SelectedValue != "--")
                        objLLVD.Gio = Convert.ToInt32(rcbGio6.SelectedValue);
                    if (rcbPhut6.SelectedValue != "--")
                        objLLVD.Phut = Convert.ToInt32(rcbPhut6.SelectedValue);
                    if (rcbDiaDiem6.SelectedValue != "0")
                    {
                        objLLVD.DiaDiem = rcbDiaDiem6.SelectedItem.Text;
                        objLLVD.PhongId = Convert.ToInt32(rcbDiaDiem6.SelectedValue);
                    }
                    else
                    {
                        objLLVD.DiaDiem = txtDiaDiem6.Text;
                    }
                    objLLVD.ChuTri = rcbChuTri6.Text;
                    tempLst.Add(objLLVD);
                }
                // Days with no used rows write nothing.
                if (tempLst.Count > 0)
                {
                    // Booking ids are max + 1 and then incremented in memory for each booking
                    // added this day. For example, with a max of 40, two bookings get 41 and 42.
                    // Because `SubmitChanges` runs at the end of each day, the next day's max
                    // query sees them.
                    int id = 1;
                    if (db.DatPhongHops.Count() > 0)
                        id = db.DatPhongHops.Max(o => o.Id) + 1;
                    foreach(var item in tempLst)
                    {
                        // Rows without a chosen room get no booking but remain in the day's XML
                        // detail below.
                        if (item.PhongId == 0)
                            continue;
                        var objPhongHop = new DatPhongHop();
                        objPhongHop.Id = id++;
                        objPhongHop.Ten = item.TieuDe;
                        // The start time combines the loop day with the row's hour and minute. For
                        // example, a day of 5 March with `Gio` 8 and `Phut` 30 gives 08:30 on that
                        // day.
                        objPhongHop.TuNgay = new DateTime(d.Year, d.Month, d.Day, Convert.ToInt16(item.Gio), Convert.ToInt16(item.Phut), 0);
                        // The end is set to midnight of the same day.
                        objPhongHop.DenNgay = new DateTime(d.Year, d.Month, d.Day, 0, 0, 0);
                        objPhongHop.NguoiChuTri = item.ChuTri;
                        objPhongHop.PhongHopId = item.PhongId;
                        objPhongHop.TrangThai = 2;

                        objPhongHop.PhongDonViChuanBi = item.ChuanBi;
                        objPhongHop.ThanhPhanThamGiaText = item.ThamDu;
                        objPhongHop.NguoiDatPhong = User.Identity.Name;
                        objPhongHop.STT = 0;
                        objPhongHop.Loai = false;
                        objPhongHop.ThanhPhanThamGia = "";
                        objPhongHop.IDLichCongTac = item.ID;
                        db.DatPhongHops.InsertOnSubmit(objPhongHop);
                    }
                    //them bên bảng lịch công tác
                    LichCongTac o0 = new LichCongTac();
                    // The schedule id follows the same max + 1 rule, queried after the bookings
                    // are queued but before they are submitted.
                    int intID = 1;
                    if (db.LichCongTacs.Count() > 0)
                        intID = db.LichCongTacs.Max(o => o.Id) + 1;
                    o0.Id = intID;
                    o0.Ngay = d;
                    o0.TenLanhDao = tenLanhDao;
                    o0.ChucVu = "CanBo";
                    
                    // Serialises every used row of the day, including those without a room
                    // booking, into the `ChiTiet` column.
                    o0.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(tempLst);
                    o0.NghiPhep = o0.NghiKhongLuong = false;
                    db.LichCongTacs.InsertOnSubmit(o0);
                    // One submit per day commits that day's bookings and schedule row together.
                    // Days already submitted stay saved if a later day fails.
                    db.SubmitChanges();

                }
            }
            // Runs after all days are processed, even when no row was used, and calls the page's
            // client function `CloseAndRebind`.
            ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            // Reached only when the start date is after the end date; nothing is saved and the
            // form stays open.
            lblStatus.Text = "Từ ngày nhỏ hơn đến ngày";
        }
    }
}
