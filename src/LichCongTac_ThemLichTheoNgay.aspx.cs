/*
 * Code-behind for a page that copies up to six schedule rows onto every day of a chosen date
 * range. On first load it fills the leader list, the per-row hour, minute, room and chair lists,
 * and limits both date pickers to today onward. On submit it walks the range one day at a time and
 * builds a detail list from the rows that have an hour picked. For each row with a listed room it
 * inserts a room booking, then stores one schedule record per day holding the whole list. The
 * shared data context is created in Page_Load, so every bind method and the submit handler rely on
 * Page_Load having run first in the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VOfficeProject;
using System.Data;
using Telerik.Web.UI;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Data.SqlClient;

public partial class LichCongTac_ThemLichTheoNgay : System.Web.UI.Page
{
    /// <summary>
    /// One data context per request, assigned in Page_Load; the bind helpers and hlSubmit_Click all
    /// read and write through it.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// On postback the context is still recreated, so the click handler that runs later in the page
    /// lifecycle has a live context; the control setup below runs only on the first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {

            // Both pickers reject dates before today, and both start on today, so a range of a
            // single day is the default.
            rdpTuNgay.MinDate = DateTime.Now.Date;
            rdpDenNgay.MinDate = DateTime.Now.Date;
            rdpDenNgay.SelectedDate = rdpTuNgay.SelectedDate = DateTime.Now.Date;
            // The leader list must be bound before the group check below, because that check looks
            // up the current user's item in rcbLD.
            loadLanhDaoRCB();


            //Nhom quyen
            clsSession _clsSession = new clsSession();
            // Group names are mapped to short keys; of these keys, only "lanhdao" is tested later
            // on this page.
            List<Group> groups = _clsSession.getGroupsByUserName(Page.User.Identity.Name);

            List<String> nhom = new List<String>();
            foreach (Group g in groups)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        nhom.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        nhom.Add("donvi");
                        break;
                    case "Chỉnh sửa luồng xử lý":
                        nhom.Add("chinhsuaLXL");
                        break;
                    case "Văn thư":
                        nhom.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        nhom.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        nhom.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        nhom.Add("lanhdao");
                        break;
                    case "LDP":
                    case "TB":
                    case "Phó trưởng phòng":
                        nhom.Add("truongphong");
                        break;
                }
            }
            // A user in the leader group who also appears in rcbLD gets their own item selected
            // and the list hidden, so the schedule is saved under their own account; if they are
            // not in the list, it stays visible.
            if (nhom.Where(o => o == "lanhdao").Count() > 0)
            {
                RadComboBoxItem userLD = rcbLD.FindItemByValue(User.Identity.Name);
                if (userLD != null)
                {
                    userLD.Selected = true;
                    rcbLD.Visible = false;
                }
            }


            // Each of the six input rows has its own hour, minute, room and chair lists, and each
            // is bound the same way.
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
    /// Builds the leader list from directory entries whose PhongBan contains the given literal
    /// token, in ThuTu order, with each name followed by its position codes.
    /// </summary>
    private void loadLanhDaoRCB()
    {
        List<clsUsers> list = new List<clsUsers>();
        var lanhdaos = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        foreach (DanhBa item in lanhdaos)
        {
            clsUsers ld = new clsUsers();
            ld.UserName = item.MaDanhBa;
            ld.TenTaiKhoan = item.HoVaTen;

            string tenChucVus = "-";
            // ChucVu holds semicolon-separated entries, and the part of each entry before '#' is
            // parsed as a DM_ChucVus id; a null ChucVu becomes an empty string, so no lookups are
            // made.
            string[] mChuVus = (item.ChucVu ?? "").Split(';');
            foreach (String chucvu in mChuVus)
                if (chucvu != null && chucvu != "")
                {
                    String[] mChuVu = chucvu.Split('#');
                    var cv = db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                    // Ids with no matching DM_ChucVus row add nothing to the suffix.
                    if (cv != null)
                        tenChucVus += cv.MaChucVu + ",";
                }
            // Drops the last character: "-" plus codes A and B is "-A,B," and becomes "-A,B",
            // giving "Name-A,B"; with no codes found, "-" becomes "", so only the name shows.
            tenChucVus = tenChucVus.Substring(0, tenChucVus.Length - 1);
            ld.TenTaiKhoan += tenChucVus;
            list.Add(ld);

        }
        rcbLD.DataSource = list;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();



    }
    /// <summary>
    /// Fills a chair list with every directory entry whose ChucVu text contains any of the listed
    /// titles as a substring, sorted by PhongBan descending and then by ThuTu.
    /// </summary>
    private void bindChuTri(RadComboBox rcbChuTri)
    {
        List<clsUsers> listUsers = new List<clsUsers>();

        DanhBa y = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

        // The substring match also means an entry matching several titles, for example both the
        // deputy and the full title, still appears only once, since it is a single row.
        var ChuTris = db.DanhBas.Where(o => (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);

        rcbChuTri.DataSource = ChuTris;
        rcbChuTri.DataTextField = "HoVaTen";
        rcbChuTri.DataValueField = "MaDanhBa";

        rcbChuTri.DataBind();


    }
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";
        // Only rooms with TrangThai true are offered, in ThuTu order.
        comboBox.DataSource = db.DM_PhongHops.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        comboBox.DataBind();
        // The "0" placeholder is added after DataBind so it stays first; the submit handler treats
        // the value "0" as "no listed room" and takes the free-text place instead.
        comboBox.Items.Insert(0, new RadComboBoxItem("Chọn phòng", "0"));
    }
    private void bindGioRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        // "--" is the sentinel for "no hour"; a row whose hour is "--" is left out entirely on
        // submit, and real hours run from 7 to 19.
        var ListGio = new[]{
                                  new {Text ="--",Value = "--"}
                                 ,new {Text="7",Value="7"}
                                 ,new {Text="8",Value="8"}
                                 ,new {Text="9",Value="9"}
                                 ,new {Text="10",Value="10"}
                                 ,new {Text="11",Value="11"}
                                 ,new {Text="12",Value="12"}
                                 ,new {Text="13",Value="13"}
                                 ,new {Text="14",Value="14"}
                                 ,new {Text="15",Value="15"}
                                 ,new {Text="16",Value="16"}
                                 ,new {Text="17",Value="17"}
                                 ,new {Text="18",Value="18"}
                                 ,new {Text="19",Value="19"}
                               };
        comboBox.DataSource = ListGio;
        comboBox.DataBind();
    }
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        // Minutes go in five-minute steps; values such as "05" convert to 5 on submit, and "--"
        // leaves Phut unset.
        var ListPhut = new[]{
                                    new {Text="--",Value="--"}
                                  ,new {Text="00",Value="00"}
                                  ,new {Text ="05",Value = "05"}
                                  ,new {Text="10",Value="10"}
                                  ,new {Text="15",Value="15"}
                                  ,new {Text="20",Value="20"}
                                  ,new {Text="25",Value="25"}
                                  ,new {Text="30",Value="30"}
                                  ,new {Text="35",Value="35"}
                                  ,new {Text="40",Value="40"}
                                  ,new {Text="45",Value="45"}
                                  ,new {Text="50",Value="50"}
                                  ,new {Text="55",Value="55"}
                                 };
        comboBox.DataSource = ListPhut;
        comboBox.DataBind();
    }

    /// <summary>
    /// Saves the six rows for each day from tuNgay to denNgay inclusive; when the start date is
    /// after the end date, only the status label is set and nothing is written.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DateTime tuNgay = rdpTuNgay.SelectedDate.Value.Date;
        DateTime denNgay = rdpDenNgay.SelectedDate.Value.Date;

        if (tuNgay <= denNgay)
        {
            // The loop is inclusive on both ends, so a range from the 10th to the 12th gives three
            // days, each handled separately.
            for (DateTime itemDate = tuNgay; itemDate <= denNgay; itemDate = itemDate.AddDays(1))
            {

                // The list is rebuilt inside the loop, so each day gets fresh Guids and its own
                // room bookings rather than sharing one set across days.
                List<clsLichLamViecDetail> LichCongTacDetails = new List<clsLichLamViecDetail>();

                //Phan 1

                if (rcbGio1.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail1 = new clsLichLamViecDetail();
                    LichLamViecDetail1.ID = Guid.NewGuid();
                    LichLamViecDetail1.TieuDe = txtNoiDung1.Text;
                    LichLamViecDetail1.ThamDu = txtTPThamDu1.Text;
                    LichLamViecDetail1.ChuanBi = txtPhong1.Text;
                    if (rcbGio1.SelectedValue != "--")
                    {
                        LichLamViecDetail1.Gio = Convert.ToInt32(rcbGio1.SelectedValue);
                    }
                    if (rcbPhut1.SelectedValue != "--")
                    {
                        LichLamViecDetail1.Phut = Convert.ToInt32(rcbPhut1.SelectedValue);
                    }
                    if (rcbDiaDiem1.SelectedValue != "0")
                    {
                        // A listed room supplies both the place text and PhongId; PhongId is set
                        // only on this branch, and the booking step below depends on it.
                        LichLamViecDetail1.DiaDiem = rcbDiaDiem1.SelectedItem.Text;
                        LichLamViecDetail1.PhongId = Convert.ToInt32(rcbDiaDiem1.SelectedValue);
                    }
                    else
                    {
                        // With the placeholder chosen, the typed place is used and PhongId keeps
                        // its default.
                        LichLamViecDetail1.DiaDiem = txtDiaDiem1.Text;
                    }
                    // The chair is stored as the combo's display text, which is the chosen HoVaTen
                    // or whatever was typed, not the MaDanhBa value.
                    LichLamViecDetail1.ChuTri = rcbChuTri1.Text;
                    LichCongTacDetails.Add(LichLamViecDetail1);
                }

                //Phan 2

                if (rcbGio2.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail2 = new clsLichLamViecDetail();
                    LichLamViecDetail2.ID = Guid.NewGuid();
                    LichLamViecDetail2.TieuDe = txtNoiDung2.Text;
                    LichLamViecDetail2.ThamDu = txtTPThamDu2.Text;
                    LichLamViecDetail2.ChuanBi = txtPhong2.Text;
                    if (rcbGio2.SelectedValue != "--")
                    {
                        LichLamViecDetail2.Gio = Convert.ToInt32(rcbGio2.SelectedValue);
                    }
                    if (rcbPhut2.SelectedValue != "--")
                    {
                        LichLamViecDetail2.Phut = Convert.ToInt32(rcbPhut2.SelectedValue);
                    }
                    if (rcbDiaDiem2.SelectedValue != "0")
                    {
                        LichLamViecDetail2.DiaDiem = rcbDiaDiem2.SelectedItem.Text;
                        LichLamViecDetail2.PhongId = Convert.ToInt32(rcbDiaDiem2.SelectedValue);
                    }
                    else
                    {
                        LichLamViecDetail2.DiaDiem = txtDiaDiem2.Text;
                    }
                    LichLamViecDetail2.ChuTri = rcbChuTri2.Text;
                    LichCongTacDetails.Add(LichLamViecDetail2);
                }


                //Phan 3

                if (rcbGio3.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail3 = new clsLichLamViecDetail();
                    LichLamViecDetail3.ID = Guid.NewGuid();
                    LichLamViecDetail3.TieuDe = txtNoiDung3.Text;
                    LichLamViecDetail3.ThamDu = txtTPThamDu3.Text;
                    LichLamViecDetail3.ChuanBi = txtPhong3.Text;
                    if (rcbGio3.SelectedValue != "--")
                    {
                        LichLamViecDetail3.Gio = Convert.ToInt32(rcbGio3.SelectedValue);
                    }
                    if (rcbPhut3.SelectedValue != "--")
                    {
                        LichLamViecDetail3.Phut = Convert.ToInt32(rcbPhut3.SelectedValue);
                    }
                    if (rcbDiaDiem3.SelectedValue != "0")
                    {
                        LichLamViecDetail3.DiaDiem = rcbDiaDiem3.SelectedItem.Text;
                        LichLamViecDetail3.PhongId = Convert.ToInt32(rcbDiaDiem3.SelectedValue);
                    }
                    else
                    {
                        LichLamViecDetail3.DiaDiem = txtDiaDiem3.Text;
                    }
                    LichLamViecDetail3.ChuTri = rcbChuTri3.Text;
                    LichCongTacDetails.Add(LichLamViecDetail3);
                }

                //Phan 4

                if (rcbGio4.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail4 = new clsLichLamViecDetail();
                    LichLamViecDetail4.ID = Guid.NewGuid();
                    LichLamViecDetail4.TieuDe = txtNoiDung4.Text;
                    LichLamViecDetail4.ThamDu = txtTPThamDu4.Text;
                    LichLamViecDetail4.ChuanBi = txtPhong4.Text;
                    if (rcbGio4.SelectedValue != "--")
                    {
                        LichLamViecDetail4.Gio = Convert.ToInt32(rcbGio4.SelectedValue);
                    }
                    if (rcbPhut4.SelectedValue != "--")
                    {
                        LichLamViecDetail4.Phut = Convert.ToInt32(rcbPhut4.SelectedValue);
                    }
                    if (rcbDiaDiem4.SelectedValue != "0")
                    {
                        LichLamViecDetail4.DiaDiem = rcbDiaDiem4.SelectedItem.Text;
                        LichLamViecDetail4.PhongId = Convert.ToInt32(rcbDiaDiem4.SelectedValue);
                    }
                    else
                    {
                        LichLamViecDetail4.DiaDiem = txtDiaDiem4.Text;
                    }
                    LichLamViecDetail4.ChuTri = rcbChuTri4.Text;
                    LichCongTacDetails.Add(LichLamViecDetail4);
                }

                //Phan 5

                if (rcbGio5.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail5 = new clsLichLamViecDetail();
                    LichLamViecDetail5.ID = Guid.NewGuid();
                    LichLamViecDetail5.TieuDe = txtNoiDung5.Text;
                    LichLamViecDetail5.ThamDu = txtTPThamDu5.Text;
                    LichLamViecDetail5.ChuanBi = txtPhong5.Text;
                    if (rcbGio5.SelectedValue != "--")
                    {
                        LichLamViecDetail5.Gio = Convert.ToInt32(rcbGio5.SelectedValue);
                    }
                    if (rcbPhut5.SelectedValue != "--")
                    {
                        LichLamViecDetail5.Phut = Convert.ToInt32(rcbPhut5.SelectedValue);
                    }
                    if (rcbDiaDiem5.SelectedValue != "0")
                    {
                        LichLamViecDetail5.DiaDiem = rcbDiaDiem5.SelectedItem.Text;
                        LichLamViecDetail5.PhongId = Convert.ToInt32(rcbDiaDiem5.SelectedValue);
                    }
                    else
                    {
                        LichLamViecDetail5.DiaDiem = txtDiaDiem5.Text;
                    }
                    LichLamViecDetail5.ChuTri = rcbChuTri5.Text;
                    LichCongTacDetails.Add(LichLamViecDetail5);
                }

                //Phan 6

                if (rcbGio6.SelectedValue != "--")
                {
                    clsLichLamViecDetail LichLamViecDetail6 = new clsLichLamViecDetail();
                    LichLamViecDetail6.ID = Guid.NewGuid();
                    LichLamViecDetail6.TieuDe = txtNoiDung6.Text;
                    LichLamViecDetail6.ThamDu = txtTPThamDu6.Text;
                    LichLamViecDetail6.ChuanBi = txtPhong6.Text;
                    if (rcbGio6.SelectedValue != "--")
                    {
                        LichLamViecDetail6.Gio = Convert.ToInt32(rcbGio6.SelectedValue);
                    }
                    if (rcbPhut6.SelectedValue != "--")
                    {
                        LichLamViecDetail6.Phut = Convert.ToInt32(rcbPhut6.SelectedValue);
                    }
                    if (rcbDiaDiem6.SelectedValue != "0")
                    {
                        LichLamViecDetail6.DiaDiem = rcbDiaDiem6.SelectedItem.Text;
                        LichLamViecDetail6.PhongId = Convert.ToInt32(rcbDiaDiem6.SelectedValue);
                    }
                    else
                    {
                        LichLamViecDetail6.DiaDiem = txtDiaDiem6.Text;
                    }
                    LichLamViecDetail6.ChuTri = rcbChuTri6.Text;
                    LichCongTacDetails.Add(LichLamViecDetail6);
                }


                // A day with no row that has an hour gets neither room bookings nor a schedule
                // record.
                if (LichCongTacDetails.Count > 0)
                {
                    foreach (var item in LichCongTacDetails)
                    {
                        // Rows whose PhongId is 0 get no room booking but still stay in the detail
                        // list saved below.
                        if (item.PhongId == 0)
                            continue;
                        DatPhongHop phg = new DatPhongHop();
                        int maxphgId = 1;
                        // The next Id is one past the current maximum, or 1 when the table is
                        // empty.
                        if (db.DatPhongHops.Count() > 0)
                        {
                            // This Max query runs against the database, which is why each booking
                            // is submitted inside the loop; otherwise the next booking would read
                            // the same maximum and reuse the Id.
                            maxphgId = db.DatPhongHops.Max(o => o.Id) + 1;
                        }
                        phg.Id = maxphgId;
                        phg.Ten = item.TieuDe;
                        phg.TuNgay = new DateTime(itemDate.Year, itemDate.Month, itemDate.Day, Convert.ToInt16(item.Gio), Convert.ToInt16(item.Gio), 0);
                        phg.DenNgay = new DateTime(itemDate.Year, itemDate.Month, itemDate.Day, 0, 0, 0);
                        phg.NguoiChuTri = item.ChuTri;
                        // A booking uses the room chosen in the row and the title, preparing unit
                        // and attendee text from that row.
                        phg.PhongHopId = item.PhongId;
                        phg.TrangThai = 2;
                        phg.PhongDonViChuanBi = item.ChuanBi;
                        phg.ThanhPhanThamGiaText = item.ThamDu;
                        phg.NguoiDatPhong = User.Identity.Name;
                        phg.STT = 0;
                        phg.Loai = false;
                        phg.ThanhPhanThamGia = "";
                        // The booking carries the row's Guid, which is the key linking it to its
                        // detail inside the schedule record written next.
                        phg.IDLichCongTac = item.ID;
                        db.DatPhongHops.InsertOnSubmit(phg);
                        db.SubmitChanges();
                    }
                    // Bookings are submitted before this record, and the record takes its Id the
                    // same way: one past the table's maximum, or 1 when empty.
                    LichCongTac lich = new LichCongTac();
                    int maxId = 1;
                    if (db.LichCongTacs.Count() > 0)
                    {
                        maxId = db.LichCongTacs.Max(o => o.Id) + 1;
                    }
                    lich.Id = maxId;
                    lich.Ngay = itemDate;
                    // SelectedValue is the UserName bound in loadLanhDaoRCB, so the leader's
                    // account name is stored, not the display text.
                    lich.TenLanhDao = rcbLD.SelectedValue;
                    lich.ChucVu = "LanhDao";
                    // The whole detail list for the day, Guids included, is passed to XuLy for
                    // conversion and stored in ChiTiet as a single value.
                    lich.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(LichCongTacDetails);
                    lich.NghiPhep = lich.NghiKhongLuong = false;
                    db.LichCongTacs.InsertOnSubmit(lich);
                    db.SubmitChanges();
                }
            }
            // Runs after every day in the range has been saved, and only on the valid-range
            // branch, calling the client-side CloseAndRebind function on page load.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            // Reached only when tuNgay is later than denNgay; no day is processed and the client
            // script is not registered.
            lblStatus.Text = "Từ ngày nhỏ hơn đến ngày";
        }
    }

    
}
