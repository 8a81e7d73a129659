/*
 * Code-behind for a weekly entry form that shows and rewrites one leader's schedule seven days at
 * a time. Each day has six fixed entry slots, and each slot is made of Gio and Phut combos, three
 * text boxes, a room combo with a free-text fallback, and a ChuTri combo. Page_Load binds every
 * slot's lists once, picks the week from the index query value and the leader from rcbLD, then
 * loadExistingData clears all 42 slots and fills them from the LichCongTacs rows in the range. The
 * week survives postbacks only as the dd/MM/yyyy text of lblTuNgay and lblDenNgay, which every
 * handler parses back. Saving deletes the leader's rows in that range and inserts one row per day
 * that has at least one slot with a Gio chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using Telerik.Web.UI;
using VOfficeProject;

public partial class LichCongTac_ThemLichTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// Data context shared by every method of the page. Page_Load creates a fresh one on each
    /// request, postbacks included, and ASP.NET runs Page_Load before button and combo events, so
    /// the handlers always find it set. Queries built on it are deferred, so each Count(), Max() or
    /// loop over them reaches the database anew.
    /// </summary>
    DataClassesDataContext db;
    /// <summary>
    /// Runs on every request but does real work only on the first load. It sets the week, binds the
    /// leader list, preselects the signed-in leader, binds the lists of all 42 slots and then loads
    /// that week's saved entries. The order matters: loadExistingData parses the labels written by
    /// bindLichDetailLst, filters by rcbLD.SelectedValue set by loadLanhDaoRCB, and selects combo
    /// items that exist only after the slot binders have run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Created before the IsPostBack test so that postback handlers such as hlSubmit_Click,
        // btnTruoc_Click and rcbLD_SelectedIndexChanged also have a context to query and submit
        // through.
        db = new DataClassesDataContext();
        // On postbacks nothing here is rebound. The handlers rely on the slot combos keeping the
        // items bound here across requests, and they read the current week back from the text of
        // lblTuNgay and lblDenNgay.
        if (!IsPostBack)
        {
            // Today with the time part cut to midnight. Stored Ngay values are compared with dates
            // derived from this one, including an exact equality test in loadExistingData, so the
            // start date must carry no time of day.
            DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                // A missing index gives a null string, which Convert.ToInt32 turns into 0, so the
                // page opens on the week that starts today. Non-numeric text throws
                // FormatException, and an offset past the DateTime range makes AddDays throw; the
                // empty catch swallows both and leaves date at today.
                int index = Convert.ToInt32(Request.QueryString["index"]);
                // Each index step moves the start by a whole week: index 2 moves it 14 days ahead,
                // and index -1 moves it seven days back. The grid starts on that date whatever
                // weekday it is, because the column headings are derived from DayOfWeek
                // afterwards.
                date = date.AddDays(index * 7);
            }
            catch (Exception ex) { }

            // Writes lblTuNgay, lblDenNgay and the seven column headings. This must come before
            // loadExistingData, which reads the range back from those labels.
            bindLichDetailLst(date);

            // Fills rcbLD, whose values are MaDanhBa codes. The preselection below and the query
            // in loadExistingData both need it bound first.
            loadLanhDaoRCB();

            clsSession session = new clsSession();
            // Groups of the signed-in account, fetched by its login name through clsSession. Each
            // group's Name is mapped below to a short key.
            var listGroup = session.getGroupsByUserName(User.Identity.Name);
            List<string> listGroupName = new List<string>();
            foreach (VOfficeProject.Group item in listGroup)
            {
                // Maps group display names to keys by exact text match, so a name with different
                // spelling or accents matches no case and is ignored. Several names share one key,
                // for example CVP and PCVP both add chanhvanphong, so listGroupName can hold the
                // same key more than once; only the lanhdao key is tested afterwards.
                switch (item.Name)
                {
                    case "Chuyên viên": listGroupName.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": listGroupName.Add("donvi"); break;
                    case "Chỉnh sửa luồng xử lý": listGroupName.Add("chinhsuaLXL"); break;
                    case "Văn thư": listGroupName.Add("vanthu"); break;
                    case "Tổng hợp": listGroupName.Add("tonghop"); break;
                    case "CVP":
                    case "PCVP": listGroupName.Add("chanhvanphong"); break;
                    case "Phó trưởng phòng":
                    case "LDP":
                    case "TB": listGroupName.Add("truongphong"); break;
                    case "Lãnh đạo": listGroupName.Add("lanhdao"); break;
                }

            }
            //// giám đốc
            if(listGroupName.Where(o => o == "lanhdao").Count() > 0)
            {
                // Reached only for members of the Lãnh đạo group. The login name is searched among
                // rcbLD values, which are MaDanhBa codes, so a match needs the login name and
                // MaDanhBa to be identical.
                RadComboBoxItem item = rcbLD.FindItemByValue(User.Identity.Name);
                // When the account is not in the leader list nothing changes. The combo stays
                // visible with its default selection, and the user can pick any leader.
                if (item != null)
                {
                    item.Selected = true;
                    // With the own entry selected, the picker is hidden. loadExistingData and
                    // later saves then use this account's MaDanhBa as TenLanhDao.
                    rcbLD.Visible = false;
                }
                   
            }
            // Slot controls follow a naming grid. Day column 0 uses the suffixes 1 to 6 (rcbGio1
            // to rcbGio6), and day column d from 1 to 6 uses d_1 to d_6, so the third slot of
            // column 4 is rcbGio4_3. Every slot needs all four binders, because bindDataByDay
            // later selects the '--' and 'Chọn phòng' items by text and finds nothing in an
            // unbound combo.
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

            // Column 1, the day after the start date, uses slots 1_1 to 1_6; the same four calls
            // repeat for columns 2 to 6 below.
            bindGioRCB(rcbGio1_1);
            bindPhutRCB(rcbPhut1_1);
            bindDiaDiemRCB(rcbDiaDiem1_1);
            bindChuTri(rcbChuTri1_1);

            bindGioRCB(rcbGio1_2);
            bindPhutRCB(rcbPhut1_2);
            bindDiaDiemRCB(rcbDiaDiem1_2);
            bindChuTri(rcbChuTri1_2);

            bindGioRCB(rcbGio1_3);
            bindPhutRCB(rcbPhut1_3);
            bindDiaDiemRCB(rcbDiaDiem1_3);
            bindChuTri(rcbChuTri1_3);

            bindGioRCB(rcbGio1_4);
            bindPhutRCB(rcbPhut1_4);
            bindDiaDiemRCB(rcbDiaDiem1_4);
            bindChuTri(rcbChuTri1_4);

            bindGioRCB(rcbGio1_5);
            bindPhutRCB(rcbPhut1_5);
            bindDiaDiemRCB(rcbDiaDiem1_5);
            bindChuTri(rcbChuTri1_5);

            bindGioRCB(rcbGio1_6);
            bindPhutRCB(rcbPhut1_6);
            bindDiaDiemRCB(rcbDiaDiem1_6);
            bindChuTri(rcbChuTri1_6);

            // Column 2, two days after the start date, uses slots 2_1 to 2_6.
            bindGioRCB(rcbGio2_1);
            bindPhutRCB(rcbPhut2_1);
            bindDiaDiemRCB(rcbDiaDiem2_1);
            bindChuTri(rcbChuTri2_1);

            bindGioRCB(rcbGio2_2);
            bindPhutRCB(rcbPhut2_2);
            bindDiaDiemRCB(rcbDiaDiem2_2);
            bindChuTri(rcbChuTri2_2);

            bindGioRCB(rcbGio2_3);
            bindPhutRCB(rcbPhut2_3);
            bindDiaDiemRCB(rcbDiaDiem2_3);
            bindChuTri(rcbChuTri2_3);

            bindGioRCB(rcbGio2_4);
            bindPhutRCB(rcbPhut2_4);
            bindDiaDiemRCB(rcbDiaDiem2_4);
            bindChuTri(rcbChuTri2_4);

            bindGioRCB(rcbGio2_5);
            bindPhutRCB(rcbPhut2_5);
            bindDiaDiemRCB(rcbDiaDiem2_5);
            bindChuTri(rcbChuTri2_5);

            bindGioRCB(rcbGio2_6);
            bindPhutRCB(rcbPhut2_6);
            bindDiaDiemRCB(rcbDiaDiem2_6);
            bindChuTri(rcbChuTri2_6);

            // Column 3 uses slots 3_1 to 3_6; the save code reads these same controls when index
            // is 3.
            bindGioRCB(rcbGio3_1);
            bindPhutRCB(rcbPhut3_1);
            bindDiaDiemRCB(rcbDiaDiem3_1);
            bindChuTri(rcbChuTri3_1);

            bindGioRCB(rcbGio3_2);
            bindPhutRCB(rcbPhut3_2);
            bindDiaDiemRCB(rcbDiaDiem3_2);
            bindChuTri(rcbChuTri3_2);

            bindGioRCB(rcbGio3_3);
            bindPhutRCB(rcbPhut3_3);
            bindDiaDiemRCB(rcbDiaDiem3_3);
            bindChuTri(rcbChuTri3_3);

            bindGioRCB(rcbGio3_4);
            bindPhutRCB(rcbPhut3_4);
            bindDiaDiemRCB(rcbDiaDiem3_4);
            bindChuTri(rcbChuTri3_4);

            bindGioRCB(rcbGio3_5);
            bindPhutRCB(rcbPhut3_5);
            bindDiaDiemRCB(rcbDiaDiem3_5);
            bindChuTri(rcbChuTri3_5);

            bindGioRCB(rcbGio3_6);
            bindPhutRCB(rcbPhut3_6);
            bindDiaDiemRCB(rcbDiaDiem3_6);
            bindChuTri(rcbChuTri3_6);

            // Column 4 uses slots 4_1 to 4_6.
            bindGioRCB(rcbGio4_1);
            bindPhutRCB(rcbPhut4_1);
            bindDiaDiemRCB(rcbDiaDiem4_1);
            bindChuTri(rcbChuTri4_1);

            bindGioRCB(rcbGio4_2);
            bindPhutRCB(rcbPhut4_2);
            bindDiaDiemRCB(rcbDiaDiem4_2);
            bindChuTri(rcbChuTri4_2);

            bindGioRCB(rcbGio4_3);
            bindPhutRCB(rcbPhut4_3);
            bindDiaDiemRCB(rcbDiaDiem4_3);
            bindChuTri(rcbChuTri4_3);

            bindGioRCB(rcbGio4_4);
            bindPhutRCB(rcbPhut4_4);
            bindDiaDiemRCB(rcbDiaDiem4_4);
            bindChuTri(rcbChuTri4_4);

            bindGioRCB(rcbGio4_5);
            bindPhutRCB(rcbPhut4_5);
            bindDiaDiemRCB(rcbDiaDiem4_5);
            bindChuTri(rcbChuTri4_5);

            bindGioRCB(rcbGio4_6);
            bindPhutRCB(rcbPhut4_6);
            bindDiaDiemRCB(rcbDiaDiem4_6);
            bindChuTri(rcbChuTri4_6);

            // Column 5 uses slots 5_1 to 5_6.
            bindGioRCB(rcbGio5_1);
            bindPhutRCB(rcbPhut5_1);
            bindDiaDiemRCB(rcbDiaDiem5_1);
            bindChuTri(rcbChuTri5_1);

            bindGioRCB(rcbGio5_2);
            bindPhutRCB(rcbPhut5_2);
            bindDiaDiemRCB(rcbDiaDiem5_2);
            bindChuTri(rcbChuTri5_2);

            bindGioRCB(rcbGio5_3);
            bindPhutRCB(rcbPhut5_3);
            bindDiaDiemRCB(rcbDiaDiem5_3);
            bindChuTri(rcbChuTri5_3);

            bindGioRCB(rcbGio5_4);
            bindPhutRCB(rcbPhut5_4);
            bindDiaDiemRCB(rcbDiaDiem5_4);
            bindChuTri(rcbChuTri5_4);

            bindGioRCB(rcbGio5_5);
            bindPhutRCB(rcbPhut5_5);
            bindDiaDiemRCB(rcbDiaDiem5_5);
            bindChuTri(rcbChuTri5_5);

            bindGioRCB(rcbGio5_6);
            bindPhutRCB(rcbPhut5_6);
            bindDiaDiemRCB(rcbDiaDiem5_6);
            bindChuTri(rcbChuTri5_6);

            // Column 6 is the last day of the range, the start date plus six days, and uses slots
            // 6_1 to 6_6.
            bindGioRCB(rcbGio6_1);
            bindPhutRCB(rcbPhut6_1);
            bindDiaDiemRCB(rcbDiaDiem6_1);
            bindChuTri(rcbChuTri6_1);

            bindGioRCB(rcbGio6_2);
            bindPhutRCB(rcbPhut6_2);
            bindDiaDiemRCB(rcbDiaDiem6_2);
            bindChuTri(rcbChuTri6_2);

            bindGioRCB(rcbGio6_3);
            bindPhutRCB(rcbPhut6_3);
            bindDiaDiemRCB(rcbDiaDiem6_3);
            bindChuTri(rcbChuTri6_3);

            bindGioRCB(rcbGio6_4);
            bindPhutRCB(rcbPhut6_4);
            bindDiaDiemRCB(rcbDiaDiem6_4);
            bindChuTri(rcbChuTri6_4);

            bindGioRCB(rcbGio6_5);
            bindPhutRCB(rcbPhut6_5);
            bindDiaDiemRCB(rcbDiaDiem6_5);
            bindChuTri(rcbChuTri6_5);

            bindGioRCB(rcbGio6_6);
            bindPhutRCB(rcbPhut6_6);
            bindDiaDiemRCB(rcbDiaDiem6_6);
            bindChuTri(rcbChuTri6_6);

            //bind exit data
            loadExistingData();
        }
    }

    /// <summary>
    /// Fills one ChuTri combo with DanhBas rows whose ChucVu text contains any of the listed
    /// titles, showing HoVaTen with MaDanhBa as value. It is called once per slot, so the same
    /// query runs 42 times on first load. Saving reads only the combo's Text, so ChuTri ends up
    /// holding the displayed name or typed text, never the MaDanhBa value.
    /// </summary>
    private void bindChuTri(RadComboBox rcbChuTri)
    {
        List<clsUsers> result = new List<clsUsers>();

        var danhBaLogin = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

        // Contains is a substring test on the whole ChucVu text. A person matches if any listed
        // title appears anywhere in it, and appears once however many titles match. Results are
        // ordered by PhongBan descending, then by ThuTu ascending within the same PhongBan.
        var dataSource = db.DanhBas.Where(o => (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") ||
        o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") ||
        o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn")))
            .OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu); ;

        // The query is still deferred here; DataBind below enumerates it against the database.
        rcbChuTri.DataSource = dataSource;

        // HoVaTen becomes the visible text and MaDanhBa the item value. bindDataByDay and
        // hlSubmit_Click work only with the Text, so the value is never read back.
        rcbChuTri.DataTextField = "HoVaTen";
        rcbChuTri.DataValueField = "MaDanhBa";
        rcbChuTri.DataBind();
    }

    /// <summary>
    /// Resets all 42 slots to their blank state by passing a null row to bindDataByDay, column by
    /// column in the same order as the fill code. It must run before every fill: a day with fewer
    /// than six saved entries fills only its first slots, and a day with none is skipped. Without
    /// this reset those slots would keep the previous week's or leader's values, and hlSubmit_Click
    /// would save them again.
    /// </summary>
    private void clearOldDisplay()
    {
        // xoá dữ liệu cũ
        //t2
        bindDataByDay(rcbGio1, rcbPhut1,
            txtNoiDung1, txtPhong1, txtTPThamDu1, rcbDiaDiem1, txtDiaDiem1, null, rcbChuTri1);
        
        // Each call blanks one slot; the last argument is that slot's ChuTri combo, whose Text is
        // emptied rather than its selection changed.
        bindDataByDay(rcbGio2, rcbPhut2,
            txtNoiDung2, txtPhong2, txtTPThamDu2, rcbDiaDiem2, txtDiaDiem2, null, rcbChuTri2);
        
        bindDataByDay(rcbGio3, rcbPhut3,
            txtNoiDung3, txtPhong3, txtTPThamDu3, rcbDiaDiem3, txtDiaDiem3, null, rcbChuTri3);

        bindDataByDay(rcbGio4, rcbPhut4,
            txtNoiDung4, txtPhong4, txtTPThamDu4, rcbDiaDiem4, txtDiaDiem4, null, rcbChuTri4);

        bindDataByDay(rcbGio5, rcbPhut5,
            txtNoiDung5, txtPhong5, txtTPThamDu5, rcbDiaDiem5, txtDiaDiem5, null, rcbChuTri5);

        bindDataByDay(rcbGio6, rcbPhut6,
            txtNoiDung6, txtPhong6, txtTPThamDu6, rcbDiaDiem6, txtDiaDiem6, null, rcbChuTri6);

        //t3
        bindDataByDay(rcbGio1_1, rcbPhut1_1,
            txtNoiDung1_1, txtPhong1_1, txtTPThamDu1_1, rcbDiaDiem1_1, txtDiaDiem1_1, null, rcbChuTri1_1);

        bindDataByDay(rcbGio1_2, rcbPhut1_2,
            txtNoiDung1_2, txtPhong1_2, txtTPThamDu1_2, rcbDiaDiem1_2, txtDiaDiem1_2, null, rcbChuTri1_2);

        bindDataByDay(rcbGio1_3, rcbPhut1_3,
            txtNoiDung1_3, txtPhong1_3, txtTPThamDu1_3, rcbDiaDiem1_3, txtDiaDiem1_3, null, rcbChuTri1_3);

        bindDataByDay(rcbGio1_4, rcbPhut1_4,
            txtNoiDung1_4, txtPhong1_4, txtTPThamDu1_4, rcbDiaDiem1_4, txtDiaDiem1_4, null, rcbChuTri1_4);

        bindDataByDay(rcbGio1_5, rcbPhut1_5,
            txtNoiDung1_5, txtPhong1_5, txtTPThamDu1_5, rcbDiaDiem1_5, txtDiaDiem1_5, null, rcbChuTri1_5);

        bindDataByDay(rcbGio1_6, rcbPhut1_6,
            txtNoiDung1_6, txtPhong1_6, txtTPThamDu1_6, rcbDiaDiem1_6, txtDiaDiem1_6, null, rcbChuTri1_6);

        //t4
        bindDataByDay(rcbGio2_1, rcbPhut2_1,
            txtNoiDung2_1, txtPhong2_1, txtTPThamDu2_1, rcbDiaDiem2_1, txtDiaDiem2_1, null, rcbChuTri2_1);

        bindDataByDay(rcbGio2_2, rcbPhut2_2,
            txtNoiDung2_2, txtPhong2_2, txtTPThamDu2_2, rcbDiaDiem2_2, txtDiaDiem2_2, null, rcbChuTri2_2);

        bindDataByDay(rcbGio2_3, rcbPhut2_3,
            txtNoiDung2_3, txtPhong2_3, txtTPThamDu2_3, rcbDiaDiem2_3, txtDiaDiem2_3, null, rcbChuTri2_3);

        bindDataByDay(rcbGio2_4, rcbPhut2_4,
            txtNoiDung2_4, txtPhong2_4, txtTPThamDu2_4, rcbDiaDiem2_4, txtDiaDiem2_4, null, rcbChuTri2_4);

        bindDataByDay(rcbGio2_5, rcbPhut2_5,
            txtNoiDung2_5, txtPhong2_5, txtTPThamDu2_5, rcbDiaDiem2_5, txtDiaDiem2_5, null, rcbChuTri2_5);

        bindDataByDay(rcbGio2_6, rcbPhut2_6,
            txtNoiDung2_6, txtPhong2_6, txtTPThamDu2_6, rcbDiaDiem2_6, txtDiaDiem2_6, null, rcbChuTri2_6);

        //t5
        bindDataByDay(rcbGio3_1, rcbPhut3_1,
            txtNoiDung3_1, txtPhong3_1, txtTPThamDu3_1, rcbDiaDiem3_1, txtDiaDiem3_1, null, rcbChuTri3_1);

        bindDataByDay(rcbGio3_2, rcbPhut3_2,
            txtNoiDung3_2, txtPhong3_2, txtTPThamDu3_2, rcbDiaDiem3_2, txtDiaDiem3_2, null, rcbChuTri3_2);

        bindDataByDay(rcbGio3_3, rcbPhut3_3,
            txtNoiDung3_3, txtPhong3_3, txtTPThamDu3_3, rcbDiaDiem3_3, txtDiaDiem3_3, null, rcbChuTri3_3);

        bindDataByDay(rcbGio3_4, rcbPhut3_4,
            txtNoiDung3_4, txtPhong3_4, txtTPThamDu3_4, rcbDiaDiem3_4, txtDiaDiem3_4, null, rcbChuTri3_4);

        bindDataByDay(rcbGio3_5, rcbPhut3_5,
            txtNoiDung3_5, txtPhong3_5, txtTPThamDu3_5, rcbDiaDiem3_5, txtDiaDiem3_5, null, rcbChuTri3_5);

        bindDataByDay(rcbGio3_6, rcbPhut3_6,
            txtNoiDung3_6, txtPhong3_6, txtTPThamDu3_6, rcbDiaDiem3_6, txtDiaDiem3_6, null, rcbChuTri3_6);

        //t6
        bindDataByDay(rcbGio4_1, rcbPhut4_1,
            txtNoiDung4_1, txtPhong4_1, txtTPThamDu4_1, rcbDiaDiem4_1, txtDiaDiem4_1, null, rcbChuTri4_1);

        bindDataByDay(rcbGio4_2, rcbPhut4_2,
            txtNoiDung4_2, txtPhong4_2, txtTPThamDu4_2, rcbDiaDiem4_2, txtDiaDiem4_2, null, rcbChuTri4_2);

        bindDataByDay(rcbGio4_3, rcbPhut4_3,
            txtNoiDung4_3, txtPhong4_3, txtTPThamDu4_3, rcbDiaDiem4_3, txtDiaDiem4_3, null, rcbChuTri4_3);

        bindDataByDay(rcbGio4_4, rcbPhut4_4,
            txtNoiDung4_4, txtPhong4_4, txtTPThamDu4_4, rcbDiaDiem4_4, txtDiaDiem4_4, null, rcbChuTri4_4);

        bindDataByDay(rcbGio4_5, rcbPhut4_5,
            txtNoiDung4_5, txtPhong4_5, txtTPThamDu4_5, rcbDiaDiem4_5, txtDiaDiem4_5, null, rcbChuTri4_5);

        bindDataByDay(rcbGio4_6, rcbPhut4_6,
            txtNoiDung4_6, txtPhong4_6, txtTPThamDu4_6, rcbDiaDiem4_6, txtDiaDiem4_6, null, rcbChuTri4_6);

        //thu 7
        bindDataByDay(rcbGio5_1, rcbPhut5_1,
            txtNoiDung5_1, txtPhong5_1, txtTPThamDu5_1, rcbDiaDiem5_1, txtDiaDiem5_1, null, rcbChuTri5_1);

        bindDataByDay(rcbGio5_2, rcbPhut5_2,
            txtNoiDung5_2, txtPhong5_2, txtTPThamDu5_2, rcbDiaDiem5_2, txtDiaDiem5_2, null, rcbChuTri5_2);

        bindDataByDay(rcbGio5_3, rcbPhut5_3,
            txtNoiDung5_3, txtPhong5_3, txtTPThamDu5_3, rcbDiaDiem5_3, txtDiaDiem5_3, null, rcbChuTri5_3);

        bindDataByDay(rcbGio5_4, rcbPhut5_4,
            txtNoiDung5_4, txtPhong5_4, txtTPThamDu5_4, rcbDiaDiem5_4, txtDiaDiem5_4, null, rcbChuTri5_4);

        bindDataByDay(rcbGio5_5, rcbPhut5_5,
            txtNoiDung5_5, txtPhong5_5, txtTPThamDu5_5, rcbDiaDiem5_5, txtDiaDiem5_5, null, rcbChuTri5_5);

        bindDataByDay(rcbGio5_6, rcbPhut5_6,
            txtNoiDung5_6, txtPhong5_6, txtTPThamDu5_6, rcbDiaDiem5_6, txtDiaDiem5_6, null, rcbChuTri5_6);

        //chu nhat
        bindDataByDay(rcbGio6_1, rcbPhut6_1,
            txtNoiDung6_1, txtPhong6_1, txtTPThamDu6_1, rcbDiaDiem6_1, txtDiaDiem6_1, null, rcbChuTri6_1);

        bindDataByDay(rcbGio6_2, rcbPhut6_2,
            txtNoiDung6_2, txtPhong6_2, txtTPThamDu6_2, rcbDiaDiem6_2, txtDiaDiem6_2, null, rcbChuTri6_2);

        bindDataByDay(rcbGio6_3, rcbPhut6_3,
            txtNoiDung6_3, txtPhong6_3, txtTPThamDu6_3, rcbDiaDiem6_3, txtDiaDiem6_3, null, rcbChuTri6_3);

        bindDataByDay(rcbGio6_4, rcbPhut6_4,
            txtNoiDung6_4, txtPhong6_4, txtTPThamDu6_4, rcbDiaDiem6_4, txtDiaDiem6_4, null, rcbChuTri6_4);

        bindDataByDay(rcbGio6_5, rcbPhut6_5,
            txtNoiDung6_5, txtPhong6_5, txtTPThamDu6_5, rcbDiaDiem6_5, txtDiaDiem6_5, null, rcbChuTri6_5);

        bindDataByDay(rcbGio6_6, rcbPhut6_6,
            txtNoiDung6_6, txtPhong6_6, txtTPThamDu6_6, rcbDiaDiem6_6, txtDiaDiem6_6, null, rcbChuTri6_6);
        
    }

    /// <summary>
    /// Shows the saved schedule of the leader chosen in rcbLD for the range held in the labels. It
    /// clears every slot and reads that leader's LichCongTacs rows in the range. For each day it
    /// pools the detail entries of all rows dated that day, sorts them by Gio then Phut, and writes
    /// the first six into that day's column. It is called on first load, after each week change and
    /// after a leader change, and always redraws the whole grid.
    /// </summary>
    private void loadExistingData()
    {

        // Must come before the fill, since days without rows are skipped below and would otherwise
        // keep their earlier content.
        clearOldDisplay();

        // The labels are the only record of the current week. They are parsed with the exact
        // dd/MM/yyyy pattern they were written in, and any other text throws FormatException.
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        DateTime denngay = DateTime.ParseExact(lblDenNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);

        // bindLichDetailLst writes an end date six days after the start, so for ranges it has
        // written this test holds; otherwise the grid stays blank.
        if (tungay <= denngay)
        {
            // Matches TenLanhDao to the selected MaDanhBa and Ngay to the inclusive range. The
            // query is deferred: Count() below and each per-day Where run it against the database
            // again.
            var data = db.LichCongTacs.Where(o => o.TenLanhDao.Equals(rcbLD.SelectedValue)
                && (o.Ngay >= tungay && o.Ngay <= denngay));

            // With no rows at all, the cleared grid is the final display.
            if (data.Count() > 0)
            {
                // Walks the seven dates from start to end. Each date maps to one column, so the
                // start date is column 0 and the end date is column 6.
                for (DateTime i = tungay; i <= denngay; i = i.AddDays(1))
                {
                    // Whole days between this date and the start. For example, the start plus
                    // three days gives 3, which the switch below sends to the slots rcbGio3_1 to
                    // rcbGio3_6.
                    int index = (i - tungay).Days;
                    // Equality on Ngay finds only rows stored at midnight of this date;
                    // hlSubmit_Click stores label dates, which have no time part. The lambda
                    // captures the loop variable i, but sub is fully enumerated before i advances,
                    // so each day sees its own date.
                    var sub = data.Where(o => o.Ngay == i);

                    // A day without rows is skipped and keeps the blank state set by
                    // clearOldDisplay.
                    if (sub.Count() > 0)
                    {
                        // Several rows may share one date; their entries are pooled so the day
                        // shows one combined, sorted list.
                        List<clsLichLamViecDetail> listItem = new List<clsLichLamViecDetail>();
                        foreach (var itemParent in sub)
                        {
                            // Each row's ChiTiet text is turned into detail entries by
                            // XuLy.Convert_LichLamViecDetail_toList, the reverse of the converter
                            // hlSubmit_Click uses when saving.
                            listItem.AddRange(XuLy.Convert_LichLamViecDetail_toList(itemParent.ChiTiet));
                        }

                        // Sorting decides which slot each entry lands in. Entries stored with
                        // (Gio, Phut) of (8, 30), (7, 45) and (8, 5) fill slots 1 to 3 as (7, 45),
                        // (8, 5), (8, 30), whatever their stored order.
                        listItem = listItem.OrderBy(o => o.Gio).ThenBy(o => o.Phut).ToList();

                        // Number of pooled entries. Slots from position size up to 5 stay blank.
                        // Entries past the sixth have no slot, so they are not shown, and the next
                        // save, which rebuilds the day from the slots alone, does not write them
                        // back.
                        int size = listItem.Count();

                        // Picks the set of controls for this date's column; the seven cases differ
                        // only in control names.
                        switch (index)
                        {
                            // Column 0 uses the unsuffixed controls rcbGio1 to rcbGio6, one per
                            // sorted entry.
                            case 0:
                                // The loop always counts to six, but the size test stops it from
                                // indexing past the list. With three entries, only positions 0 to
                                // 2 call bindDataByDay.
                                for (int countIndex = 0; countIndex < 6; countIndex++)
                                {
                                    if (countIndex < size)
                                    {
                                        // Maps list position to slot, so listItem[0], the earliest
                                        // entry, always goes to the first row of the column.
                                        switch (countIndex)
                                        {
                                            case 0:
                                                    bindDataByDay(rcbGio1, rcbPhut1,
                                                    txtNoiDung1, txtPhong1, txtTPThamDu1, rcbDiaDiem1, txtDiaDiem1, listItem[countIndex], rcbChuTri1);
                                                break;
                                            case 1:
                                                    bindDataByDay(rcbGio2, rcbPhut2,
                                                    txtNoiDung2, txtPhong2, txtTPThamDu2, rcbDiaDiem2, txtDiaDiem2, listItem[countIndex], rcbChuTri2);
                                                break;
                                            case 2:
                                                    bindDataByDay(rcbGio3, rcbPhut3,
                                                    txtNoiDung3, txtPhong3, txtTPThamDu3, rcbDiaDiem3, txtDiaDiem3, listItem[countIndex], rcbChuTri3);
                                                break;
                                            case 3:
                                                    bindDataByDay(rcbGio4, rcbPhut4,
                                                    txtNoiDung4, txtPhong4, txtTPThamDu4, rcbDiaDiem4, txtDiaDiem4, listItem[countIndex], rcbChuTri4);
                                                break;
                                            case 4:
                                                    bindDataByDay(rcbGio5, rcbPhut5,
                                                    txtNoiDung5, txtPhong5, txtTPThamDu5, rcbDiaDiem5, txtDiaDiem5, listItem[countIndex], rcbChuTri5);
                                                break;
                                            case 5:
                                                    bindDataByDay(rcbGio6, rcbPhut6,
                                                    txtNoiDung6, txtPhong6, txtTPThamDu6, rcbDiaDiem6, txtDiaDiem6, listItem[countIndex], rcbChuTri6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 1, the day after the start, uses controls suffixed 1_1 to 1_6
                            // with the same loop and size test.
                            case 1:
                                for (int countIndex1 = 0; countIndex1 < 6; countIndex1++)
                                {
                                    if (countIndex1 < size)
                                    {
                                        switch (countIndex1)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio1_1, rcbPhut1_1,
                                                txtNoiDung1_1, txtPhong1_1, txtTPThamDu1_1, rcbDiaDiem1_1, txtDiaDiem1_1, listItem[countIndex1], rcbChuTri1_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio1_2, rcbPhut1_2,
                                                txtNoiDung1_2, txtPhong1_2, txtTPThamDu1_2, rcbDiaDiem1_2, txtDiaDiem1_2, listItem[countIndex1], rcbChuTri1_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio1_3, rcbPhut1_3,
                                                txtNoiDung1_3, txtPhong1_3, txtTPThamDu1_3, rcbDiaDiem1_3, txtDiaDiem1_3, listItem[countIndex1], rcbChuTri1_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio1_4, rcbPhut1_4,
                                                txtNoiDung1_4, txtPhong1_4, txtTPThamDu1_4, rcbDiaDiem1_4, txtDiaDiem1_4, listItem[countIndex1], rcbChuTri1_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio1_5, rcbPhut1_5,
                                                txtNoiDung1_5, txtPhong1_5, txtTPThamDu1_5, rcbDiaDiem1_5, txtDiaDiem1_5, listItem[countIndex1], rcbChuTri1_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio1_6, rcbPhut1_6,
                                                txtNoiDung1_6, txtPhong1_6, txtTPThamDu1_6, rcbDiaDiem1_6, txtDiaDiem1_6, listItem[countIndex1], rcbChuTri1_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 2 uses controls suffixed 2_1 to 2_6.
                            case 2:
                                for (int countIndex2 = 0; countIndex2 < 6; countIndex2++)
                                {
                                    if (countIndex2 < size)
                                    {
                                        switch (countIndex2)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio2_1, rcbPhut2_1,
                                                txtNoiDung2_1, txtPhong2_1, txtTPThamDu2_1, rcbDiaDiem2_1, txtDiaDiem2_1, listItem[countIndex2], rcbChuTri2_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio2_2, rcbPhut2_2,
                                                txtNoiDung2_2, txtPhong2_2, txtTPThamDu2_2, rcbDiaDiem2_2, txtDiaDiem2_2, listItem[countIndex2], rcbChuTri2_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio2_3, rcbPhut2_3,
                                                txtNoiDung2_3, txtPhong2_3, txtTPThamDu2_3, rcbDiaDiem2_3, txtDiaDiem2_3, listItem[countIndex2], rcbChuTri2_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio2_4, rcbPhut2_4,
                                                txtNoiDung2_4, txtPhong2_4, txtTPThamDu2_4, rcbDiaDiem2_4, txtDiaDiem2_4, listItem[countIndex2], rcbChuTri2_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio2_5, rcbPhut2_5,
                                                txtNoiDung2_5, txtPhong2_5, txtTPThamDu2_5, rcbDiaDiem2_5, txtDiaDiem2_5, listItem[countIndex2], rcbChuTri2_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio2_6, rcbPhut2_6,
                                                txtNoiDung2_6, txtPhong2_6, txtTPThamDu2_6, rcbDiaDiem2_6, txtDiaDiem2_6, listItem[countIndex2], rcbChuTri2_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 3 uses controls suffixed 3_1 to 3_6. From here on the
                            // counters are named i1 to i4 instead of countIndex, with the same
                            // meaning.
                            case 3:
                                for (int i1 = 0; i1 < 6; i1++)
                                {
                                    if (i1 < size)
                                    {
                                        switch (i1)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio3_1, rcbPhut3_1,
                                                txtNoiDung3_1, txtPhong3_1, txtTPThamDu3_1, rcbDiaDiem3_1, txtDiaDiem3_1, listItem[i1], rcbChuTri3_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio3_2, rcbPhut3_2,
                                                txtNoiDung3_2, txtPhong3_2, txtTPThamDu3_2, rcbDiaDiem3_2, txtDiaDiem3_2, listItem[i1], rcbChuTri3_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio3_3, rcbPhut3_3,
                                                txtNoiDung3_3, txtPhong3_3, txtTPThamDu3_3, rcbDiaDiem3_3, txtDiaDiem3_3, listItem[i1], rcbChuTri3_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio3_4, rcbPhut3_4,
                                                txtNoiDung3_4, txtPhong3_4, txtTPThamDu3_4, rcbDiaDiem3_4, txtDiaDiem3_4, listItem[i1], rcbChuTri3_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio3_5, rcbPhut3_5,
                                                txtNoiDung3_5, txtPhong3_5, txtTPThamDu3_5, rcbDiaDiem3_5, txtDiaDiem3_5, listItem[i1], rcbChuTri3_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio3_6, rcbPhut3_6,
                                                txtNoiDung3_6, txtPhong3_6, txtTPThamDu3_6, rcbDiaDiem3_6, txtDiaDiem3_6, listItem[i1], rcbChuTri3_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 4 uses controls suffixed 4_1 to 4_6.
                            case 4:
                                for (int i2 = 0; i2 < 6; i2++)
                                {
                                    if (i2 < size)
                                    {
                                        switch (i2)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio4_1, rcbPhut4_1,
                                                txtNoiDung4_1, txtPhong4_1, txtTPThamDu4_1, rcbDiaDiem4_1, txtDiaDiem4_1, listItem[i2], rcbChuTri4_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio4_2, rcbPhut4_2,
                                                txtNoiDung4_2, txtPhong4_2, txtTPThamDu4_2, rcbDiaDiem4_2, txtDiaDiem4_2, listItem[i2], rcbChuTri4_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio4_3, rcbPhut4_3,
                                                txtNoiDung4_3, txtPhong4_3, txtTPThamDu4_3, rcbDiaDiem4_3, txtDiaDiem4_3, listItem[i2], rcbChuTri4_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio4_4, rcbPhut4_4,
                                                txtNoiDung4_4, txtPhong4_4, txtTPThamDu4_4, rcbDiaDiem4_4, txtDiaDiem4_4, listItem[i2], rcbChuTri4_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio4_5, rcbPhut4_5,
                                                txtNoiDung4_5, txtPhong4_5, txtTPThamDu4_5, rcbDiaDiem4_5, txtDiaDiem4_5, listItem[i2], rcbChuTri4_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio4_6, rcbPhut4_6,
                                                txtNoiDung4_6, txtPhong4_6, txtTPThamDu4_6, rcbDiaDiem4_6, txtDiaDiem4_6, listItem[i2], rcbChuTri4_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 5 uses controls suffixed 5_1 to 5_6.
                            case 5:
                                for (int i3 = 0; i3 < 6; i3++)
                                {
                                    if (i3 < size)
                                    {
                                        switch (i3)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio5_1, rcbPhut5_1,
                                                txtNoiDung5_1, txtPhong5_1, txtTPThamDu5_1, rcbDiaDiem5_1, txtDiaDiem5_1, listItem[i3], rcbChuTri5_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio5_2, rcbPhut5_2,
                                                txtNoiDung5_2, txtPhong5_2, txtTPThamDu5_2, rcbDiaDiem5_2, txtDiaDiem5_2, listItem[i3], rcbChuTri5_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio5_3, rcbPhut5_3,
                                                txtNoiDung5_3, txtPhong5_3, txtTPThamDu5_3, rcbDiaDiem5_3, txtDiaDiem5_3, listItem[i3], rcbChuTri5_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio5_4, rcbPhut5_4,
                                                txtNoiDung5_4, txtPhong5_4, txtTPThamDu5_4, rcbDiaDiem5_4, txtDiaDiem5_4, listItem[i3], rcbChuTri5_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio5_5, rcbPhut5_5,
                                                txtNoiDung5_5, txtPhong5_5, txtTPThamDu5_5, rcbDiaDiem5_5, txtDiaDiem5_5, listItem[i3], rcbChuTri5_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio5_6, rcbPhut5_6,
                                                txtNoiDung5_6, txtPhong5_6, txtTPThamDu5_6, rcbDiaDiem5_6, txtDiaDiem5_6, listItem[i3], rcbChuTri5_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Column 6, the end date of the range, uses controls suffixed 6_1 to
                            // 6_6.
                            case 6:
                                for (int i4 = 0; i4 < 6; i4++)
                                {
                                    if (i4 < size)
                                    {
                                        switch (i4)
                                        {
                                            case 0:
                                                bindDataByDay(rcbGio6_1, rcbPhut6_1,
                                                txtNoiDung6_1, txtPhong6_1, txtTPThamDu6_1, rcbDiaDiem6_1, txtDiaDiem6_1, listItem[i4], rcbChuTri6_1);
                                                break;
                                            case 1:
                                                bindDataByDay(rcbGio6_2, rcbPhut6_2,
                                                txtNoiDung6_2, txtPhong6_2, txtTPThamDu6_2, rcbDiaDiem6_2, txtDiaDiem6_2, listItem[i4], rcbChuTri6_2);
                                                break;
                                            case 2:
                                                bindDataByDay(rcbGio6_3, rcbPhut6_3,
                                                txtNoiDung6_3, txtPhong6_3, txtTPThamDu6_3, rcbDiaDiem6_3, txtDiaDiem6_3, listItem[i4], rcbChuTri6_3);
                                                break;
                                            case 3:
                                                bindDataByDay(rcbGio6_4, rcbPhut6_4,
                                                txtNoiDung6_4, txtPhong6_4, txtTPThamDu6_4, rcbDiaDiem6_4, txtDiaDiem6_4, listItem[i4], rcbChuTri6_4);
                                                break;
                                            case 4:
                                                bindDataByDay(rcbGio6_5, rcbPhut6_5,
                                                txtNoiDung6_5, txtPhong6_5, txtTPThamDu6_5, rcbDiaDiem6_5, txtDiaDiem6_5, listItem[i4], rcbChuTri6_5);
                                                break;
                                            case 5:
                                                bindDataByDay(rcbGio6_6, rcbPhut6_6,
                                                txtNoiDung6_6, txtPhong6_6, txtTPThamDu6_6, rcbDiaDiem6_6, txtDiaDiem6_6, listItem[i4], rcbChuTri6_6);
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes one detail entry into one slot's controls, or blanks the slot when row is null. Gio
    /// and Phut are chosen by matching item text. The room is either selected in the combo or
    /// placed in the free-text box, and ChuTri is set as plain combo text. The blanking branch
    /// assumes bindGioRCB, bindPhutRCB and bindDiaDiemRCB have filled the slot, because it selects
    /// the '--' and 'Chọn phòng' items by text.
    /// </summary>
    private void bindDataByDay(RadComboBox gio, RadComboBox phut, TextBox noidung, TextBox phong, TextBox thamdu,
        RadComboBox diadiem, TextBox diadiemx, clsLichLamViecDetail row, RadComboBox rcbChuTri)
    {
        if (row != null)
        {
            // Selects the first item whose text equals Gio as a plain number, so Gio 9 matches the
            // item '9'. A Gio outside the bound 7 to 19 finds no item, and the slot keeps the '--'
            // set by clearOldDisplay.
            foreach (RadComboBoxItem item in gio.Items)
            {
                if (item.Text.Equals(row.Gio.ToString()))
                {
                    item.Selected = true;
                    break;
                }
            }

            foreach (RadComboBoxItem item in phut.Items)
            {
                // Phut is formatted with two digits to match the list items, so 5 becomes '05'. A
                // value off the five-step list, such as 7 giving '07', matches nothing and leaves
                // the earlier selection in place.
                if (item.Text.Equals(row.Phut.ToString("00")))
                {
                    item.Selected = true;
                    break;
                }
            }

            // TieuDe, ChuanBi and ThamDu fill the content text boxes. hlSubmit_Click reads the
            // same boxes back into the same fields, so txtPhong carries ChuanBi and txtTPThamDu
            // carries ThamDu.
            noidung.Text = row.TieuDe;
            phong.Text = row.ChuanBi;
            thamdu.Text = row.ThamDu;
            // The saved DiaDiem is a name, not an Id. If it equals the text of a room in the
            // combo, that room is selected; otherwise the name goes into the free-text box. A room
            // no longer active is absent from the combo, so its name appears as free text instead.
            if (diadiem.FindItemByText(row.DiaDiem) != null)
            {
                diadiem.FindItemByText(row.DiaDiem).Selected = true;
            }
            else
            {
                // The room combo keeps its current selection, normally the 'Chọn phòng'
                // placeholder from the reset. On save, that placeholder makes hlSubmit_Click take
                // this free text.
                diadiemx.Text = row.DiaDiem;
            }
            // Set as text rather than as a selection, so typed-in names and names not in the
            // candidate list still appear.
            rcbChuTri.Text = row.ChuTri;
        }
        else
        {
            // default
            gio.FindItemByText("--").Selected = true;
            // Together with the Gio reset just above, this makes the slot count as empty:
            // hlSubmit_Click skips any slot whose Gio value is '--', whatever its other fields
            // hold.
            phut.FindItemByText("--").Selected = true;
            noidung.Text = "";
            phong.Text = "";
            thamdu.Text = "";
            diadiemx.Text = "";
            // Selects the placeholder that bindDiaDiemRCB inserts at index 0; its value '0' tells
            // the save code that no room was picked.
            diadiem.FindItemByText("Chọn phòng").Selected = true;
            rcbChuTri.Text = "";
        }
    }

    /// <summary>
    /// Sets the week to show, starting at the given date. lblTuNgay gets that date and lblDenNgay
    /// the date six days later, both as dd/MM/yyyy. lblT1 to lblT7 each get a day label and its
    /// date. All other methods read the range back from the first two labels, so their format must
    /// stay the one the ParseExact calls expect. A Thursday start gives headings from Thursday to
    /// the following Wednesday.
    /// </summary>
    private void bindLichDetailLst(DateTime ngay)
    {
        ArrayList arr = new ArrayList();
        // The first column is the given date itself, with no shift to any particular weekday.
        DateTime mondayofweek = ngay;

        lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        // Six days after the start, so the range holds seven dates, both ends inclusive.
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy");
        // One pass per heading; heading i shows the start date plus i days.
        for (int i = 0; i < 7; i++)
        {
            DateTime tempDay = mondayofweek.AddDays(i);
            switch (i)
            {
                case 0:
                    // Heading text is the label from convertThu, a space, then the date; a Sunday
                    // gives 'Chủ nhật' followed by its dd/MM/yyyy date.
                    lblT1.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 1:
                    lblT2.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 2:
                    lblT3.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 3:
                    lblT4.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 4:
                    lblT5.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 5:
                    lblT6.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
                case 6:
                    lblT7.Text = convertThu(tempDay.DayOfWeek.ToString()) + " " + tempDay.ToString("dd/MM/yyyy");
                    break;
            }
        }
    }

    /// <summary>
    /// Turns an English DayOfWeek name into the heading label. Enum ToString returns these English
    /// names whatever the culture, so every real weekday hits a case; any other string falls
    /// through and is returned unchanged.
    /// </summary>
    private string convertThu(string dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case "Monday":
                dayOfWeek = "Thứ 2";
                break;
            case "Tuesday":
                dayOfWeek = "Thứ 3";
                break;
            case "Wednesday":
                dayOfWeek = "Thứ 4";
                break;
            case "Thursday":
                dayOfWeek = "Thứ 5";
                break;
            case "Friday":
                dayOfWeek = "Thứ 6";
                break;
            case "Saturday":
                dayOfWeek = "Thứ 7";
                break;
            case "Sunday":
                dayOfWeek = "Chủ nhật";
                break;
        }
        return dayOfWeek;
    }

    /// <summary>
    /// Moves the grid one week back from the start date shown and reloads it. Because
    /// loadExistingData clears every slot first, unsaved edits in the week being left are
    /// discarded. The slot combos are not rebound here; this relies on them keeping the items bound
    /// on first load.
    /// </summary>
    protected void btnTruoc_Click(object sender, EventArgs e)
    {
        // The current start date comes from the label written by the last bindLichDetailLst, in
        // the same fixed format.
        DateTime mtThisDay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        // Seven days back keeps the weekday: from a Thursday start, the new range runs from the
        // previous Thursday to the Wednesday after it.
        mtThisDay = mtThisDay.AddDays(-7);
        bindLichDetailLst(mtThisDay);
        // Must follow the relabelling, since the query takes its range from the labels just
        // rewritten.
        loadExistingData();
    }
    /// <summary>
    /// Mirrors btnTruoc_Click one week forward; the grid is redrawn for the current rcbLD
    /// selection, and unsaved edits are cleared.
    /// </summary>
    protected void btnSau_Click(object sender, EventArgs e)
    {
        DateTime mtThisDay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        // Seven days forward, so a range starting on a Monday moves to the next Monday.
        mtThisDay = mtThisDay.AddDays(7);
        bindLichDetailLst(mtThisDay);
        loadExistingData();
    }

    /// <summary>
    /// Builds the leader picker from DanhBas rows whose PhongBan contains that fixed entry, ordered
    /// by ThuTu. Each item's value is MaDanhBa, which becomes TenLanhDao on saved rows. Its text is
    /// HoVaTen followed by a dash and the MaChucVu codes of every position listed in ChucVu. Each
    /// position needs its own lookup in DM_ChucVus, so the picker costs one query per position per
    /// person.
    /// </summary>
    private void loadLanhDaoRCB()
    {
        List<clsUsers> list = new List<clsUsers>();

        // PhongBan is matched as a substring, so the entry may sit anywhere among a person's other
        // PhongBan entries.
        var ldVanPhong = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
            .OrderBy(o => o.ThuTu);

        // A table reference, not a loaded list; each FirstOrDefault below sends its own query.
        var chucvu = db.DM_ChucVus;
        foreach (var item in ldVanPhong)
        {
            // UserName carries MaDanhBa, the key later stored as TenLanhDao and compared with the
            // login name in Page_Load; TenTaiKhoan starts as HoVaTen and gets the position suffix
            // below.
            clsUsers user = new clsUsers();
            user.UserName = item.MaDanhBa;
            user.TenTaiKhoan = item.HoVaTen;

            // gắn chức vụ vào lãnh đạo
            string chuLanh = "-";
            // ChucVu holds entries separated by ';', each starting with a numeric id before '#'. A
            // trailing ';' gives an empty last element.
            var ListChucVu = item.ChucVu.Split(';');
            foreach (var itemChucVu in ListChucVu)
            {
                // Empty elements, such as the one after a trailing ';', are skipped so they never
                // reach the integer conversion.
                if ((itemChucVu != null) & (itemChucVu != ""))
                {
                    string[] mChuVu;
                    // Only the part before the first '#' is used; it must parse as an integer, or
                    // Convert.ToInt32 throws.
                    mChuVu = itemChucVu.Split('#');

                    // Appends the MaChucVu of the position with that id, followed by a comma.
                    chuLanh += chucvu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }

            // Drops the last character. Worked through: ChucVu '3#a;5#b;' splits into '3#a', '5#b'
            // and an empty string. That builds '-' + 'X,' + 'Y,' = '-X,Y,', trimmed to '-X,Y',
            // where X and Y are the codes of ids 3 and 5. With no entries, chuLanh is just '-',
            // the trim leaves an empty string, and only the name is shown.
            chuLanh = chuLanh.Substring(0, chuLanh.Length - 1);

            // The suffix is joined straight onto HoVaTen with no space, so the item reads as the
            // name immediately followed by '-X,Y'.
            user.TenTaiKhoan += chuLanh;

            list.Add(user);
        }

        // The source is an in-memory list, so binding does not query again; DataValueField and
        // DataTextField pick the UserName and TenTaiKhoan properties.
        rcbLD.DataSource = list;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();
    }

    /// <summary>
    /// Fills a room combo with active DM_PhongHops rows (TrangThai true) ordered by ThuTu, Id as
    /// value and TenPhongHop as text. It then adds the 'Chọn phòng' placeholder with value '0' at
    /// the top. Saving tests for value '0' to choose between the selected room's name and the
    /// free-text box. Loading selects rooms by their TenPhongHop text.
    /// </summary>
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";
        // Only active rooms are offered. Filtering after OrderBy still yields ThuTu order, and the
        // query runs once per slot during DataBind.
        comboBox.DataSource = db.DM_PhongHops.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        comboBox.DataBind();

        // Inserted after DataBind so binding does not replace it; index 0 makes it the first item.
        comboBox.Items.Insert(0, new RadComboBoxItem("Chọn phòng", "0"));
    }

    /// <summary>
    /// Fills a Gio combo with '--' followed by 7 to 19, each item's text equal to its value. '--'
    /// marks an unused slot: hlSubmit_Click creates an entry only for slots whose Gio is not '--',
    /// and bindDataByDay selects it to blank a slot.
    /// </summary>
    private void bindGioRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        // An array of anonymous objects is enough for binding, because DataTextField and
        // DataValueField name its Text and Value properties.
        var data = new []
        {
                new { Text = "--", Value = "--" },
                new { Text = "7", Value = "7" },
                new { Text = "8", Value = "8" },
                new { Text = "9", Value = "9" },
                new { Text = "10", Value = "10" },
                new { Text = "11", Value = "11" },
                new { Text = "12", Value = "12" },
                new { Text = "13", Value = "13" },
                new { Text = "14", Value = "14" },
                new { Text = "15", Value = "15" },
                new { Text = "16", Value = "16" },
                new { Text = "17", Value = "17" },
                new { Text = "18", Value = "18" },
                new { Text = "19", Value = "19" },
            };

        comboBox.DataSource = data;
        comboBox.DataBind();
    }

    /// <summary>
    /// Fills a Phut combo with '--' and the values 00 to 55 in steps of five as two-digit text.
    /// bindDataByDay matches saved values with ToString("00"), which is why the items keep a
    /// leading zero; on save, Convert.ToInt32 turns '05' back into 5.
    /// </summary>
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var data = new[]
        {
                new { Text = "--", Value = "--" },
                new { Text = "00", Value = "00" },
                new { Text = "05", Value = "05" },
                new { Text = "10", Value = "10" },
                new { Text = "15", Value = "15" },
                new { Text = "20", Value = "20" },
                new { Text = "25", Value = "25" },
                new { Text = "30", Value = "30" },
                new { Text = "35", Value = "35" },
                new { Text = "40", Value = "40" },
                new { Text = "45", Value = "45" },
                new { Text = "50", Value = "50" },
                new { Text = "55", Value = "55" },
            };

        comboBox.DataSource = data;
        comboBox.DataBind();
    }

    /// <summary>
    /// Saves the shown week for the selected leader by replacing it, not merging. Every
    /// LichCongTacs row of that leader in the range is deleted. Each day column is then rebuilt
    /// from its six slots and stored as one new row if at least one slot has a Gio chosen. Slots
    /// whose Gio is '--' are dropped whatever else they contain. After the loop, a startup script
    /// is registered for the browser.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Range read back from the labels, as in loadExistingData, so the save covers exactly the
        // week that is displayed.
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        DateTime denngay = DateTime.ParseExact(lblDenNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);

        // Holds for any range written by bindLichDetailLst; the else branch only shows a status
        // message.
        if (tungay <= denngay)
        {
            // Same filter as the load query: every row of this leader dated within the range,
            // including days that end up empty after the save.
            var data = db.LichCongTacs.Where(o => o.TenLanhDao.Equals(rcbLD.SelectedValue)
                && (o.Ngay >= tungay && o.Ngay <= denngay));

            // The deletion is committed by its own SubmitChanges before any insert. If an
            // exception happens later in the loop, the days not yet inserted stay deleted.
            db.LichCongTacs.DeleteAllOnSubmit(data);
            db.SubmitChanges();

            // One pass per date. A day with no chosen Gio produces no row, so after the save that
            // day has no row for this leader.
            for (DateTime i = tungay; i <= denngay; i = i.AddDays(1))
            {
                // Fresh list for each day, filled in slot order; loadExistingData sorts by Gio and
                // Phut on the next load regardless.
                List<clsLichLamViecDetail> list = new List<clsLichLamViecDetail>();
                // Column number of the date, 0 for the start date up to 6 for the end date, which
                // picks the set of slot controls to read.
                int index = (i - tungay).Days;

                // Each case reads the six slots of one column, named as in Page_Load: column 0
                // uses suffixes 1 to 6, and column d uses d_1 to d_6.
                switch (index)
                {
                    case 0:

                        // Text typed into a slot whose Gio is still '--' is discarded without
                        // warning.
                        if (!rcbGio1.SelectedValue.Equals("--")) // neu co chon gio
                        {
                            clsLichLamViecDetail item1 = new clsLichLamViecDetail();
                            // Every saved entry gets a new Guid, so entry IDs change on each save
                            // even when nothing was edited.
                            item1.ID = Guid.NewGuid();
                            item1.TieuDe = txtNoiDung1.Text;
                            item1.ThamDu = txtTPThamDu1.Text;
                            item1.ChuanBi = txtPhong1.Text;
                            // The enclosing test already rules out '--', so Convert.ToInt32
                            // receives one of 7 to 19, for example '14' giving 14.
                            if (!rcbGio1.SelectedValue.Equals("--"))
                            {
                                item1.Gio = Convert.ToInt32(rcbGio1.SelectedValue);
                            }
                            // Phut may still be '--'; Phut is then left unassigned and keeps the
                            // value a new clsLichLamViecDetail starts with.
                            if (!rcbPhut1.SelectedValue.Equals("--"))
                            {
                                item1.Phut = Convert.ToInt32(rcbPhut1.SelectedValue);
                            }
                            // Value '0' is the 'Chọn phòng' placeholder. Any other value means a
                            // room is selected, and its display name, not its Id, goes into
                            // DiaDiem.
                            if (!rcbDiaDiem1.SelectedValue.Equals("0"))
                            {
                                // SelectedItem.Text is the room's TenPhongHop, the same text
                                // bindDataByDay later matches with FindItemByText to reselect it.
                                item1.DiaDiem = rcbDiaDiem1.SelectedItem.Text;
                            }
                            else
                            {
                                // With no room selected, the free-text box is used, even when it
                                // is empty.
                                item1.DiaDiem = txtDiaDiem1.Text;
                            }

                            // ChuTri takes the combo's Text, which is the chosen HoVaTen or
                            // whatever was typed in.
                            item1.ChuTri = rcbChuTri1.Text;
                            list.Add(item1);
                        }

                        // Slots 2 to 6 of column 0 repeat the same steps with their own controls.
                        if (!rcbGio2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2 = new clsLichLamViecDetail();
                            item2.ID = Guid.NewGuid();
                            item2.TieuDe = txtNoiDung2.Text;
                            item2.ThamDu = txtTPThamDu2.Text;
                            item2.ChuanBi = txtPhong2.Text;
                            if (!rcbGio2.SelectedValue.Equals("--"))
                            {
                                item2.Gio = Convert.ToInt32(rcbGio2.SelectedValue);
                            }
                            if (!rcbPhut2.SelectedValue.Equals("--"))
                            {
                                item2.Phut = Convert.ToInt32(rcbPhut2.SelectedValue);
                            }
                            if (!rcbDiaDiem2.SelectedValue.Equals("0"))
                            {
                                item2.DiaDiem = rcbDiaDiem2.SelectedItem.Text;
                            }
                            else
                            {
                                item2.DiaDiem = txtDiaDiem2.Text;
                            }
                            item2.ChuTri = rcbChuTri2.Text;
                            list.Add(item2);
                        }

                        if (!rcbGio3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3 = new clsLichLamViecDetail();
                            item3.ID = Guid.NewGuid();
                            item3.TieuDe = txtNoiDung3.Text;
                            item3.ThamDu = txtTPThamDu3.Text;
                            item3.ChuanBi = txtPhong3.Text;
                            if (!rcbGio3.SelectedValue.Equals("--"))
                            {
                                item3.Gio = Convert.ToInt32(rcbGio3.SelectedValue);
                            }
                            if (!rcbPhut3.SelectedValue.Equals("--"))
                            {
                                item3.Phut = Convert.ToInt32(rcbPhut3.SelectedValue);
                            }
                            if (!rcbDiaDiem3.SelectedValue.Equals("0"))
                            {
                                item3.DiaDiem = rcbDiaDiem3.SelectedItem.Text;
                            }
                            else
                            {
                                item3.DiaDiem = txtDiaDiem3.Text;
                            }

                            item3.ChuTri = rcbChuTri3.Text;
                            list.Add(item3);
                        }

                        if (!rcbGio4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4 = new clsLichLamViecDetail();
                            item4.ID = Guid.NewGuid();
                            item4.TieuDe = txtNoiDung4.Text;
                            item4.ThamDu = txtTPThamDu4.Text;
                            item4.ChuanBi = txtPhong4.Text;
                            if (!rcbGio4.SelectedValue.Equals("--"))
                            {
                                item4.Gio = Convert.ToInt32(rcbGio4.SelectedValue);
                            }
                            if (!rcbPhut4.SelectedValue.Equals("--"))
                            {
                                item4.Phut = Convert.ToInt32(rcbPhut4.SelectedValue);
                            }
                            if (!rcbDiaDiem4.SelectedValue.Equals("0"))
                            {
                                item4.DiaDiem = rcbDiaDiem4.SelectedItem.Text;
                            }
                            else
                            {
                                item4.DiaDiem = txtDiaDiem4.Text;
                            }
 
                            item4.ChuTri = rcbChuTri4.Text;
                            list.Add(item4);
                        }

                        if (!rcbGio5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5 = new clsLichLamViecDetail();
                            item5.ID = Guid.NewGuid();
                            item5.TieuDe = txtNoiDung5.Text;
                            item5.ThamDu = txtTPThamDu5.Text;
                            item5.ChuanBi = txtPhong5.Text;
                            if (!rcbGio5.SelectedValue.Equals("--"))
                            {
                                item5.Gio = Convert.ToInt32(rcbGio5.SelectedValue);
                            }
                            if (!rcbPhut5.SelectedValue.Equals("--"))
                            {
                                item5.Phut = Convert.ToInt32(rcbPhut5.SelectedValue);
                            }
                            if (!rcbDiaDiem5.SelectedValue.Equals("0"))
                            {
                                item5.DiaDiem = rcbDiaDiem5.SelectedItem.Text;
                            }
                            else
                            {
                                item5.DiaDiem = txtDiaDiem5.Text;
                            }

                            item5.ChuTri = rcbChuTri5.Text;
                            list.Add(item5);
                        }

                        if (!rcbGio6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6 = new clsLichLamViecDetail();
                            item6.ID = Guid.NewGuid();
                            item6.TieuDe = txtNoiDung6.Text;
                            item6.ThamDu = txtTPThamDu6.Text;
                            item6.ChuanBi = txtPhong6.Text;
                            if (!rcbGio6.SelectedValue.Equals("--"))
                            {
                                item6.Gio = Convert.ToInt32(rcbGio6.SelectedValue);
                            }
                            if (!rcbPhut6.SelectedValue.Equals("--"))
                            {
                                item6.Phut = Convert.ToInt32(rcbPhut6.SelectedValue);
                            }
                            if (!rcbDiaDiem6.SelectedValue.Equals("0"))
                            {
                                item6.DiaDiem = rcbDiaDiem6.SelectedItem.Text;
                            }
                            else
                            {
                                item6.DiaDiem = txtDiaDiem6.Text;
                            }
                            
                            item6.ChuTri = rcbChuTri6.Text;
                            list.Add(item6);
                        }
                        break;
                    // Column 1, the day after the start date, read from the controls suffixed 1_1
                    // to 1_6 with the same per-slot rules.
                    case 1:
                        if (!rcbGio1_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_1 = new clsLichLamViecDetail();
                            item1_1.ID = Guid.NewGuid();
                            item1_1.TieuDe = txtNoiDung1_1.Text;
                            item1_1.ThamDu = txtTPThamDu1_1.Text;
                            item1_1.ChuanBi = txtPhong1_1.Text;
                            if (!rcbGio1_1.SelectedValue.Equals("--"))
                            {
                                item1_1.Gio = Convert.ToInt32(rcbGio1_1.SelectedValue);
                            }
                            if (!rcbPhut1_1.SelectedValue.Equals("--"))
                            {
                                item1_1.Phut = Convert.ToInt32(rcbPhut1_1.SelectedValue);
                            }
                            if (!rcbDiaDiem1_1.SelectedValue.Equals("0"))
                            {
                                item1_1.DiaDiem = rcbDiaDiem1_1.SelectedItem.Text;
                            }
                            else
                            {
                                item1_1.DiaDiem = txtDiaDiem1_1.Text;
                            }

                            item1_1.ChuTri = rcbChuTri1_1.Text;
                            list.Add(item1_1);
                        }

                        if (!rcbGio1_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_2 = new clsLichLamViecDetail();
                            item1_2.ID = Guid.NewGuid();
                            item1_2.TieuDe = txtNoiDung1_2.Text;
                            item1_2.ThamDu = txtTPThamDu1_2.Text;
                            item1_2.ChuanBi = txtPhong1_2.Text;
                            if (!rcbGio1_2.SelectedValue.Equals("--"))
                            {
                                item1_2.Gio = Convert.ToInt32(rcbGio1_2.SelectedValue);
                            }
                            if (!rcbPhut1_2.SelectedValue.Equals("--"))
                            {
                                item1_2.Phut = Convert.ToInt32(rcbPhut1_2.SelectedValue);
                            }
                            if (!rcbDiaDiem1_2.SelectedValue.Equals("0"))
                            {
                                item1_2.DiaDiem = rcbDiaDiem1_2.SelectedItem.Text;
                            }
                            else
                            {
                                item1_2.DiaDiem = txtDiaDiem1_2.Text;
                            }

                            item1_2.ChuTri = rcbChuTri1_2.Text;
                            list.Add(item1_2);
                        }

                        if (!rcbGio1_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_3 = new clsLichLamViecDetail();
                            item1_3.ID = Guid.NewGuid();
                            item1_3.TieuDe = txtNoiDung1_3.Text;
                            item1_3.ThamDu = txtTPThamDu1_3.Text;
                            item1_3.ChuanBi = txtPhong1_3.Text;
                            if (!rcbGio1_3.SelectedValue.Equals("--"))
                            {
                                item1_3.Gio = Convert.ToInt32(rcbGio1_3.SelectedValue);
                            }
                            if (!rcbPhut1_3.SelectedValue.Equals("--"))
                            {
                                item1_3.Phut = Convert.ToInt32(rcbPhut1_3.SelectedValue);
                            }
                            if (!rcbDiaDiem1_3.SelectedValue.Equals("0"))
                            {
                                item1_3.DiaDiem = rcbDiaDiem1_3.SelectedItem.Text;
                            }
                            else
                            {
                                item1_3.DiaDiem = txtDiaDiem1_3.Text;
                            }

                            item1_3.ChuTri = rcbChuTri1_3.Text;
                            list.Add(item1_3);
                        }

                        if (!rcbGio1_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_4 = new clsLichLamViecDetail();
                            item1_4.ID = Guid.NewGuid();
                            item1_4.TieuDe = txtNoiDung1_4.Text;
                            item1_4.ThamDu = txtTPThamDu1_4.Text;
                            item1_4.ChuanBi = txtPhong1_4.Text;
                            if (!rcbGio1_4.SelectedValue.Equals("--"))
                            {
                                item1_4.Gio = Convert.ToInt32(rcbGio1_4.SelectedValue);
                            }
                            if (!rcbPhut1_4.SelectedValue.Equals("--"))
                            {
                                item1_4.Phut = Convert.ToInt32(rcbPhut1_4.SelectedValue);
                            }
                            if (!rcbDiaDiem1_4.SelectedValue.Equals("0"))
                            {
                                item1_4.DiaDiem = rcbDiaDiem1_4.SelectedItem.Text;
                            }
                            else
                            {
                                item1_4.DiaDiem = txtDiaDiem1_4.Text;
                            }

                            item1_4.ChuTri = rcbChuTri1_4.Text;
                            list.Add(item1_4);
                        }

                        if (!rcbGio1_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_5 = new clsLichLamViecDetail();
                            item1_5.ID = Guid.NewGuid();
                            item1_5.TieuDe = txtNoiDung1_5.Text;
                            item1_5.ThamDu = txtTPThamDu1_5.Text;
                            item1_5.ChuanBi = txtPhong1_5.Text;
                            if (!rcbGio1_5.SelectedValue.Equals("--"))
                            {
                                item1_5.Gio = Convert.ToInt32(rcbGio1_5.SelectedValue);
                            }
                            if (!rcbPhut1_5.SelectedValue.Equals("--"))
                            {
                                item1_5.Phut = Convert.ToInt32(rcbPhut1_5.SelectedValue);
                            }
                            if (!rcbDiaDiem1_5.SelectedValue.Equals("0"))
                            {
                                item1_5.DiaDiem = rcbDiaDiem1_5.SelectedItem.Text;
                            }
                            else
                            {
                                item1_5.DiaDiem = txtDiaDiem1_5.Text;
                            }
                            
                            item1_5.ChuTri = rcbChuTri1_5.Text;
                            list.Add(item1_5);
                        }

                        if (!rcbGio1_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item1_6 = new clsLichLamViecDetail();
                            item1_6.ID = Guid.NewGuid();
                            item1_6.TieuDe = txtNoiDung1_6.Text;
                            item1_6.ThamDu = txtTPThamDu1_6.Text;
                            item1_6.ChuanBi = txtPhong1_6.Text;
                            if (!rcbGio1_6.SelectedValue.Equals("--"))
                            {
                                item1_6.Gio = Convert.ToInt32(rcbGio1_6.SelectedValue);
                            }
                            if (!rcbPhut1_6.SelectedValue.Equals("--"))
                            {
                                item1_6.Phut = Convert.ToInt32(rcbPhut1_6.SelectedValue);
                            }
                            if (!rcbDiaDiem1_6.SelectedValue.Equals("0"))
                            {
                                item1_6.DiaDiem = rcbDiaDiem1_6.SelectedItem.Text;
                            }
                            else
                            {
                                item1_6.DiaDiem = txtDiaDiem1_6.Text;
                            }

                            item1_6.ChuTri = rcbChuTri1_6.Text;
                            list.Add(item1_6);
                        }

                        break;
                    // Column 2, read from the controls suffixed 2_1 to 2_6.
                    case 2:
                        if (!rcbGio2_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_1 = new clsLichLamViecDetail();
                            item2_1.ID = Guid.NewGuid();
                            item2_1.TieuDe = txtNoiDung2_1.Text;
                            item2_1.ThamDu = txtTPThamDu2_1.Text;
                            item2_1.ChuanBi = txtPhong2_1.Text;
                            if (!rcbGio2_1.SelectedValue.Equals("--"))
                            {
                                item2_1.Gio = Convert.ToInt32(rcbGio2_1.SelectedValue);
                            }
                            if (!rcbPhut2_1.SelectedValue.Equals("--"))
                            {
                                item2_1.Phut = Convert.ToInt32(rcbPhut2_1.SelectedValue);
                            }
                            if (!rcbDiaDiem2_1.SelectedValue.Equals("0"))
                            {
                                item2_1.DiaDiem = rcbDiaDiem2_1.SelectedItem.Text;
                            }
                            else
                            {
                                item2_1.DiaDiem = txtDiaDiem2_1.Text;
                            }

                            item2_1.ChuTri = rcbChuTri2_1.Text;
                            list.Add(item2_1);
                        }
                        if (!rcbGio2_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_2 = new clsLichLamViecDetail();
                            item2_2.ID = Guid.NewGuid();
                            item2_2.TieuDe = txtNoiDung2_2.Text;
                            item2_2.ThamDu = txtTPThamDu2_2.Text;
                            item2_2.ChuanBi = txtPhong2_2.Text;
                            if (!rcbGio2_2.SelectedValue.Equals("--"))
                            {
                                item2_2.Gio = Convert.ToInt32(rcbGio2_2.SelectedValue);
                            }
                            if (!rcbPhut2_2.SelectedValue.Equals("--"))
                            {
                                item2_2.Phut = Convert.ToInt32(rcbPhut2_2.SelectedValue);
                            }
                            if (!rcbDiaDiem2_2.SelectedValue.Equals("0"))
                            {
                                item2_2.DiaDiem = rcbDiaDiem2_2.SelectedItem.Text;
                            }
                            else
                            {
                                item2_2.DiaDiem = txtDiaDiem2_2.Text;
                            }

                            item2_2.ChuTri = rcbChuTri2_2.Text;
                            list.Add(item2_2);
                        }

                        if (!rcbGio2_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_3 = new clsLichLamViecDetail();
                            item2_3.ID = Guid.NewGuid();
                            item2_3.TieuDe = txtNoiDung2_3.Text;
                            item2_3.ThamDu = txtTPThamDu2_3.Text;
                            item2_3.ChuanBi = txtPhong2_3.Text;
                            if (!rcbGio2_3.SelectedValue.Equals("--"))
                            {
                                item2_3.Gio = Convert.ToInt32(rcbGio2_3.SelectedValue);
                            }
                            if (!rcbPhut2_3.SelectedValue.Equals("--"))
                            {
                                item2_3.Phut = Convert.ToInt32(rcbPhut2_3.SelectedValue);
                            }
                            if (!rcbDiaDiem2_3.SelectedValue.Equals("0"))
                            {
                                item2_3.DiaDiem = rcbDiaDiem2_3.SelectedItem.Text;
                            }
                            else
                            {
                                item2_3.DiaDiem = txtDiaDiem2_3.Text;
                            }

                            item2_3.ChuTri = rcbChuTri2_3.Text;
                            list.Add(item2_3);
                        }

                        if (!rcbGio2_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_4 = new clsLichLamViecDetail();
                            item2_4.ID = Guid.NewGuid();
                            item2_4.TieuDe = txtNoiDung2_4.Text;
                            item2_4.ThamDu = txtTPThamDu2_4.Text;
                            item2_4.ChuanBi = txtPhong2_4.Text;
                            if (!rcbGio2_4.SelectedValue.Equals("--"))
                            {
                                item2_4.Gio = Convert.ToInt32(rcbGio2_4.SelectedValue);
                            }
                            if (!rcbPhut2_4.SelectedValue.Equals("--"))
                            {
                                item2_4.Phut = Convert.ToInt32(rcbPhut2_4.SelectedValue);
                            }
                            if (!rcbDiaDiem2_4.SelectedValue.Equals("0"))
                            {
                                item2_4.DiaDiem = rcbDiaDiem2_4.SelectedItem.Text;
                            }
                            else
                            {
                                item2_4.DiaDiem = txtDiaDiem2_4.Text;
                            }

                            item2_4.ChuTri = rcbChuTri2_4.Text;
                            list.Add(item2_4);
                        }

                        if (!rcbGio2_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_5 = new clsLichLamViecDetail();
                            item2_5.ID = Guid.NewGuid();
                            item2_5.TieuDe = txtNoiDung2_5.Text;
                            item2_5.ThamDu = txtTPThamDu2_5.Text;
                            item2_5.ChuanBi = txtPhong2_5.Text;
                            if (!rcbGio2_5.SelectedValue.Equals("--"))
                            {
                                item2_5.Gio = Convert.ToInt32(rcbGio2_5.SelectedValue);
                            }
                            if (!rcbPhut2_5.SelectedValue.Equals("--"))
                            {
                                item2_5.Phut = Convert.ToInt32(rcbPhut2_5.SelectedValue);
                            }
                            if (!rcbDiaDiem2_5.SelectedValue.Equals("0"))
                            {
                                item2_5.DiaDiem = rcbDiaDiem2_5.SelectedItem.Text;
                            }
                            else
                            {
                                item2_5.DiaDiem = txtDiaDiem2_5.Text;
                            }
                            item2_5.ChuTri = rcbChuTri2_5.Text;
                            list.Add(item2_5);
                        }

                        if (!rcbGio2_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item2_6 = new clsLichLamViecDetail();
                            item2_6.ID = Guid.NewGuid();
                            item2_6.TieuDe = txtNoiDung2_6.Text;
                            item2_6.ThamDu = txtTPThamDu2_6.Text;
                            item2_6.ChuanBi = txtPhong2_6.Text;
                            if (!rcbGio2_6.SelectedValue.Equals("--"))
                            {
                                item2_6.Gio = Convert.ToInt32(rcbGio2_6.SelectedValue);
                            }
                            if (!rcbPhut2_6.SelectedValue.Equals("--"))
                            {
                                item2_6.Phut = Convert.ToInt32(rcbPhut2_6.SelectedValue);
                            }
                            if (!rcbDiaDiem2_6.SelectedValue.Equals("0"))
                            {
                                item2_6.DiaDiem = rcbDiaDiem2_6.SelectedItem.Text;
                            }
                            else
                            {
                                item2_6.DiaDiem = txtDiaDiem2_6.Text;
                            }

                            item2_6.ChuTri = rcbChuTri2_6.Text;
                            list.Add(item2_6);
                        }

                        break;
                    // Column 3, read from the controls suffixed 3_1 to 3_6.
                    case 3:
                        if (!rcbGio3_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_1 = new clsLichLamViecDetail();
                            item3_1.ID = Guid.NewGuid();
                            item3_1.TieuDe = txtNoiDung3_1.Text;
                            item3_1.ThamDu = txtTPThamDu3_1.Text;
                            item3_1.ChuanBi = txtPhong3_1.Text;
                            if (!rcbGio3_1.SelectedValue.Equals("--"))
                            {
                                item3_1.Gio = Convert.ToInt32(rcbGio3_1.SelectedValue);
                            }
                            if (!rcbPhut3_1.SelectedValue.Equals("--"))
                            {
                                item3_1.Phut = Convert.ToInt32(rcbPhut3_1.SelectedValue);
                            }
                            if (!rcbDiaDiem3_1.SelectedValue.Equals("0"))
                            {
                                item3_1.DiaDiem = rcbDiaDiem3_1.SelectedItem.Text;
                            }
                            else
                            {
                                item3_1.DiaDiem = txtDiaDiem3_1.Text;
                            }

                            item3_1.ChuTri = rcbChuTri3_1.Text;
                            list.Add(item3_1);
                        }

                        if (!rcbGio3_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_2 = new clsLichLamViecDetail();
                            item3_2.ID = Guid.NewGuid();
                            item3_2.TieuDe = txtNoiDung3_2.Text;
                            item3_2.ThamDu = txtTPThamDu3_2.Text;
                            item3_2.ChuanBi = txtPhong3_2.Text;
                            if (!rcbGio3_2.SelectedValue.Equals("--"))
                            {
                                item3_2.Gio = Convert.ToInt32(rcbGio3_2.SelectedValue);
                            }
                            if (!rcbPhut3_2.SelectedValue.Equals("--"))
                            {
                                item3_2.Phut = Convert.ToInt32(rcbPhut3_2.SelectedValue);
                            }
                            if (!rcbDiaDiem3_2.SelectedValue.Equals("0"))
                            {
                                item3_2.DiaDiem = rcbDiaDiem3_2.SelectedItem.Text;
                            }
                            else
                            {
                                item3_2.DiaDiem = txtDiaDiem3_2.Text;
                            }

                            item3_2.ChuTri = rcbChuTri3_2.Text;
                            list.Add(item3_2);
                        }

                        if (!rcbGio3_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_3 = new clsLichLamViecDetail();
                            item3_3.ID = Guid.NewGuid();
                            item3_3.TieuDe = txtNoiDung3_3.Text;
                            item3_3.ThamDu = txtTPThamDu3_3.Text;
                            item3_3.ChuanBi = txtPhong3_3.Text;
                            if (!rcbGio3_3.SelectedValue.Equals("--"))
                            {
                                item3_3.Gio = Convert.ToInt32(rcbGio3_3.SelectedValue);
                            }
                            if (!rcbPhut3_3.SelectedValue.Equals("--"))
                            {
                                item3_3.Phut = Convert.ToInt32(rcbPhut3_3.SelectedValue);
                            }
                            if (!rcbDiaDiem3_3.SelectedValue.Equals("0"))
                            {
                                item3_3.DiaDiem = rcbDiaDiem3_3.SelectedItem.Text;
                            }
                            else
                            {
                                item3_3.DiaDiem = txtDiaDiem3_3.Text;
                            }

                            item3_3.ChuTri = rcbChuTri3_3.Text;
                            list.Add(item3_3);
                        }

                        if (!rcbGio3_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_4 = new clsLichLamViecDetail();
                            item3_4.ID = Guid.NewGuid();
                            item3_4.TieuDe = txtNoiDung3_4.Text;
                            item3_4.ThamDu = txtTPThamDu3_4.Text;
                            item3_4.ChuanBi = txtPhong3_4.Text;
                            if (!rcbGio3_4.SelectedValue.Equals("--"))
                            {
                                item3_4.Gio = Convert.ToInt32(rcbGio3_4.SelectedValue);
                            }
                            if (!rcbPhut3_4.SelectedValue.Equals("--"))
                            {
                                item3_4.Phut = Convert.ToInt32(rcbPhut3_4.SelectedValue);
                            }
                            if (!rcbDiaDiem3_4.SelectedValue.Equals("0"))
                            {
                                item3_4.DiaDiem = rcbDiaDiem3_4.SelectedItem.Text;
                            }
                            else
                            {
                                item3_4.DiaDiem = txtDiaDiem3_4.Text;
                            }
                            
                            item3_4.ChuTri = rcbChuTri3_4.Text;
                            list.Add(item3_4);
                        }

                        if (!rcbGio3_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_5 = new clsLichLamViecDetail();
                            item3_5.ID = Guid.NewGuid();
                            item3_5.TieuDe = txtNoiDung3_5.Text;
                            item3_5.ThamDu = txtTPThamDu3_5.Text;
                            item3_5.ChuanBi = txtPhong3_5.Text;
                            // Converted without an inner test; the enclosing check already
                            // excludes '--', so the text is one of 7 to 19.
                            item3_5.Gio = Convert.ToInt32(rcbGio3_5.SelectedValue);
                            // The Gio part of this condition holds here in every case, so Phut
                            // stays unassigned only when the Phut combo shows '--'.
                            if (!rcbGio3_5.SelectedValue.Equals("--") && !rcbPhut3_5.SelectedValue.Equals("--"))
                            {
                                item3_5.Phut = Convert.ToInt32(rcbPhut3_5.SelectedValue);
                            }
                            if (!rcbDiaDiem3_5.SelectedValue.Equals("0"))
                            {
                                item3_5.DiaDiem = rcbDiaDiem3_5.SelectedItem.Text;
                            }
                            else
                            {
                                item3_5.DiaDiem = txtDiaDiem3_5.Text;
                            }

                            item3_5.ChuTri = rcbChuTri3_5.Text;
                            list.Add(item3_5);
                        }

                        if (!rcbGio3_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item3_6 = new clsLichLamViecDetail();
                            item3_6.ID = Guid.NewGuid();
                            item3_6.TieuDe = txtNoiDung3_6.Text;
                            item3_6.ThamDu = txtTPThamDu3_6.Text;
                            item3_6.ChuanBi = txtPhong3_6.Text;
                            if (!rcbGio3_6.SelectedValue.Equals("--"))
                            {
                                item3_6.Gio = Convert.ToInt32(rcbGio3_6.SelectedValue);
                            }
                            if (!rcbPhut3_6.SelectedValue.Equals("--"))
                            {
                                item3_6.Phut = Convert.ToInt32(rcbPhut3_6.SelectedValue);
                            }
                            if (!rcbDiaDiem3_6.SelectedValue.Equals("0"))
                            {
                                item3_6.DiaDiem = rcbDiaDiem3_6.SelectedItem.Text;
                            }
                            else
                            {
                                item3_6.DiaDiem = txtDiaDiem3_6.Text;
                            }

                            item3_6.ChuTri = rcbChuTri3_6.Text;
                            list.Add(item3_6);
                        }
                        break;
                    // Column 4, read from the controls suffixed 4_1 to 4_6.
                    case 4:
                        if (!rcbGio4_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_1 = new clsLichLamViecDetail();
                            item4_1.ID = Guid.NewGuid();
                            item4_1.TieuDe = txtNoiDung4_1.Text;
                            item4_1.ThamDu = txtTPThamDu4_1.Text;
                            item4_1.ChuanBi = txtPhong4_1.Text;
                            if (!rcbGio4_1.SelectedValue.Equals("--"))
                            {
                                item4_1.Gio = Convert.ToInt32(rcbGio4_1.SelectedValue);
                            }
                            if (!rcbPhut4_1.SelectedValue.Equals("--"))
                            {
                                item4_1.Phut = Convert.ToInt32(rcbPhut4_1.SelectedValue);
                            }
                            if (!rcbDiaDiem4_1.SelectedValue.Equals("0"))
                            {
                                item4_1.DiaDiem = rcbDiaDiem4_1.SelectedItem.Text;
                            }
                            else
                            {
                                item4_1.DiaDiem = txtDiaDiem4_1.Text;
                            }

                            item4_1.ChuTri = rcbChuTri4_1.Text;
                            list.Add(item4_1);
                        }

                        if (!rcbGio4_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_2 = new clsLichLamViecDetail();
                            item4_2.ID = Guid.NewGuid();
                            item4_2.TieuDe = txtNoiDung4_2.Text;
                            item4_2.ThamDu = txtTPThamDu4_2.Text;
                            item4_2.ChuanBi = txtPhong4_2.Text;
                            if (!rcbGio4_2.SelectedValue.Equals("--"))
                            {
                                item4_2.Gio = Convert.ToInt32(rcbGio4_2.SelectedValue);
                            }
                            if (!rcbPhut4_2.SelectedValue.Equals("--"))
                            {
                                item4_2.Phut = Convert.ToInt32(rcbPhut4_2.SelectedValue);
                            }
                            if (!rcbDiaDiem4_2.SelectedValue.Equals("0"))
                            {
                                item4_2.DiaDiem = rcbDiaDiem4_2.SelectedItem.Text;
                            }
                            else
                            {
                                item4_2.DiaDiem = txtDiaDiem4_2.Text;
                            }
 
                            item4_2.ChuTri = rcbChuTri4_2.Text;
                            list.Add(item4_2);
                        }

                        if (!rcbGio4_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_3 = new clsLichLamViecDetail();
                            item4_3.ID = Guid.NewGuid();
                            item4_3.TieuDe = txtNoiDung4_3.Text;
                            item4_3.ThamDu = txtTPThamDu4_3.Text;
                            item4_3.ChuanBi = txtPhong4_3.Text;
                            if (!rcbGio4_3.SelectedValue.Equals("--"))
                            {
                                item4_3.Gio = Convert.ToInt32(rcbGio4_3.SelectedValue);
                            }
                            if (!rcbPhut4_3.SelectedValue.Equals("--"))
                            {
                                item4_3.Phut = Convert.ToInt32(rcbPhut4_3.SelectedValue);
                            }
                            if (!rcbDiaDiem4_3.SelectedValue.Equals("0"))
                            {
                                item4_3.DiaDiem = rcbDiaDiem4_3.SelectedItem.Text;
                            }
                            else
                            {
                                item4_3.DiaDiem = txtDiaDiem4_3.Text;
                            }

                            item4_3.ChuTri = rcbChuTri4_3.Text;
                            list.Add(item4_3);
                        }

                        if (!rcbGio4_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_4 = new clsLichLamViecDetail();
                            item4_4.ID = Guid.NewGuid();
                            item4_4.TieuDe = txtNoiDung4_4.Text;
                            item4_4.ThamDu = txtTPThamDu4_4.Text;
                            item4_4.ChuanBi = txtPhong4_4.Text;
                            if (!rcbGio4_4.SelectedValue.Equals("--"))
                            {
                                item4_4.Gio = Convert.ToInt32(rcbGio4_4.SelectedValue);
                            }
                            if (!rcbPhut4_4.SelectedValue.Equals("--"))
                            {
                                item4_4.Phut = Convert.ToInt32(rcbPhut4_4.SelectedValue);
                            }
                            if (!rcbDiaDiem4_4.SelectedValue.Equals("0"))
                            {
                                item4_4.DiaDiem = rcbDiaDiem4_4.SelectedItem.Text;
                            }
                            else
                            {
                                item4_4.DiaDiem = txtDiaDiem4_4.Text;
                            }
 
                            item4_4.ChuTri = rcbChuTri4_4.Text;
                            list.Add(item4_4);
                        }

                        if (!rcbGio4_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_5 = new clsLichLamViecDetail();
                            item4_5.ID = Guid.NewGuid();
                            item4_5.TieuDe = txtNoiDung4_5.Text;
                            item4_5.ThamDu = txtTPThamDu4_5.Text;
                            item4_5.ChuanBi = txtPhong4_5.Text;
                            if (!rcbGio4_5.SelectedValue.Equals("--"))
                            {
                                item4_5.Gio = Convert.ToInt32(rcbGio4_5.SelectedValue);
                            }
                            if (!rcbPhut4_5.SelectedValue.Equals("--"))
                            {
                                item4_5.Phut = Convert.ToInt32(rcbPhut4_5.SelectedValue);
                            }
                            if (!rcbDiaDiem4_5.SelectedValue.Equals("0"))
                            {
                                item4_5.DiaDiem = rcbDiaDiem4_5.SelectedItem.Text;
                            }
                            else
                            {
                                item4_5.DiaDiem = txtDiaDiem4_5.Text;
                            }

                            item4_5.ChuTri = rcbChuTri4_5.Text;
                            list.Add(item4_5);
                        }

                        if (!rcbGio4_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item4_6 = new clsLichLamViecDetail();
                            item4_6.ID = Guid.NewGuid();
                            item4_6.TieuDe = txtNoiDung4_6.Text;
                            item4_6.ThamDu = txtTPThamDu4_6.Text;
                            item4_6.ChuanBi = txtPhong4_6.Text;
                            if (!rcbGio4_6.SelectedValue.Equals("--"))
                            {
                                item4_6.Gio = Convert.ToInt32(rcbGio4_6.SelectedValue);
                            }
                            if (!rcbPhut4_6.SelectedValue.Equals("--"))
                            {
                                item4_6.Phut = Convert.ToInt32(rcbPhut4_6.SelectedValue);
                            }
                            if (!rcbDiaDiem4_6.SelectedValue.Equals("0"))
                            {
                                item4_6.DiaDiem = rcbDiaDiem4_6.SelectedItem.Text;
                            }
                            else
                            {
                                item4_6.DiaDiem = txtDiaDiem4_6.Text;
                            }
                            
                            item4_6.ChuTri = rcbChuTri4_6.Text;
                            list.Add(item4_6);
                        }
                        break;
                    // Column 5, read from the controls suffixed 5_1 to 5_6.
                    case 5:
                        if (!rcbGio5_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_1 = new clsLichLamViecDetail();
                            item5_1.ID = Guid.NewGuid();
                            item5_1.TieuDe = txtNoiDung5_1.Text;
                            item5_1.ThamDu = txtTPThamDu5_1.Text;
                            item5_1.ChuanBi = txtPhong5_1.Text;
                            if (!rcbGio5_1.SelectedValue.Equals("--"))
                            {
                                item5_1.Gio = Convert.ToInt32(rcbGio5_1.SelectedValue);
                            }
                            if (!rcbPhut5_1.SelectedValue.Equals("--"))
                            {
                                item5_1.Phut = Convert.ToInt32(rcbPhut5_1.SelectedValue);
                            }
                            if (!rcbDiaDiem5_1.SelectedValue.Equals("0"))
                            {
                                item5_1.DiaDiem = rcbDiaDiem5_1.SelectedItem.Text;
                            }
                            else
                            {
                                item5_1.DiaDiem = txtDiaDiem5_1.Text;
                            }

                            item5_1.ChuTri = rcbChuTri5_1.Text;
                            list.Add(item5_1);
                        }

                        if (!rcbGio5_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_2 = new clsLichLamViecDetail();
                            item5_2.ID = Guid.NewGuid();
                            item5_2.TieuDe = txtNoiDung5_2.Text;
                            item5_2.ThamDu = txtTPThamDu5_2.Text;
                            item5_2.ChuanBi = txtPhong5_2.Text;
                            if (!rcbGio5_2.SelectedValue.Equals("--"))
                            {
                                item5_2.Gio = Convert.ToInt32(rcbGio5_2.SelectedValue);
                            }
                            if (!rcbPhut5_2.SelectedValue.Equals("--"))
                            {
                                item5_2.Phut = Convert.ToInt32(rcbPhut5_2.SelectedValue);
                            }
                            if (!rcbDiaDiem5_2.SelectedValue.Equals("0"))
                            {
                                item5_2.DiaDiem = rcbDiaDiem5_2.SelectedItem.Text;
                            }
                            else
                            {
                                item5_2.DiaDiem = txtDiaDiem5_2.Text;
                            }

                            item5_2.ChuTri = rcbChuTri5_2.Text;
                            list.Add(item5_2);
                        }

                        if (!rcbGio5_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_3 = new clsLichLamViecDetail();
                            item5_3.ID = Guid.NewGuid();
                            item5_3.TieuDe = txtNoiDung5_3.Text;
                            item5_3.ThamDu = txtTPThamDu5_3.Text;
                            item5_3.ChuanBi = txtPhong5_3.Text;
                            if (!rcbGio5_3.SelectedValue.Equals("--"))
                            {
                                item5_3.Gio = Convert.ToInt32(rcbGio5_3.SelectedValue);
                            }
                            if (!rcbPhut5_3.SelectedValue.Equals("--"))
                            {
                                item5_3.Phut = Convert.ToInt32(rcbPhut5_3.SelectedValue);
                            }
                            if (!rcbDiaDiem5_3.SelectedValue.Equals("0"))
                            {
                                item5_3.DiaDiem = rcbDiaDiem5_3.SelectedItem.Text;
                            }
                            else
                            {
                                item5_3.DiaDiem = txtDiaDiem5_3.Text;
                            }

                            item5_3.ChuTri = rcbChuTri5_3.Text;
                            list.Add(item5_3);
                        }

                        if (!rcbGio5_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_4 = new clsLichLamViecDetail();
                            item5_4.ID = Guid.NewGuid();
                            item5_4.TieuDe = txtNoiDung5_4.Text;
                            item5_4.ThamDu = txtTPThamDu5_4.Text;
                            item5_4.ChuanBi = txtPhong5_4.Text;
                            if (!rcbGio5_4.SelectedValue.Equals("--"))
                            {
                                item5_4.Gio = Convert.ToInt32(rcbGio5_4.SelectedValue);
                            }
                            if (!rcbPhut5_4.SelectedValue.Equals("--"))
                            {
                                item5_4.Phut = Convert.ToInt32(rcbPhut5_4.SelectedValue);
                            }
                            if (!rcbDiaDiem5_4.SelectedValue.Equals("0"))
                            {
                                item5_4.DiaDiem = rcbDiaDiem5_4.SelectedItem.Text;
                            }
                            else
                            {
                                item5_4.DiaDiem = txtDiaDiem5_4.Text;
                            }

                            item5_4.ChuTri = rcbChuTri5_4.Text;
                            list.Add(item5_4);
                        }

                        if (!rcbGio5_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_5 = new clsLichLamViecDetail();
                            item5_5.ID = Guid.NewGuid();
                            item5_5.TieuDe = txtNoiDung5_5.Text;
                            item5_5.ThamDu = txtTPThamDu5_5.Text;
                            item5_5.ChuanBi = txtPhong5_5.Text;
                            // As in slot 3_5, Gio is converted directly, since the enclosing check
                            // has already excluded '--'.
                            item5_5.Gio = Convert.ToInt32(rcbGio5_5.SelectedValue);
                            if (!rcbGio5_5.SelectedValue.Equals("--") && !rcbPhut5_5.SelectedValue.Equals("--"))
                            {
                                item5_5.Phut = Convert.ToInt32(rcbPhut5_5.SelectedValue);
                            }
                            if (!rcbDiaDiem5_5.SelectedValue.Equals("0"))
                            {
                                item5_5.DiaDiem = rcbDiaDiem5_5.SelectedItem.Text;
                            }
                            else
                            {
                                item5_5.DiaDiem = txtDiaDiem5_5.Text;
                            }

                            item5_5.ChuTri = rcbChuTri5_5.Text;
                            list.Add(item5_5);
                        }

                        if (!rcbGio5_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item5_6 = new clsLichLamViecDetail();
                            item5_6.ID = Guid.NewGuid();
                            item5_6.TieuDe = txtNoiDung5_6.Text;
                            item5_6.ThamDu = txtTPThamDu5_6.Text;
                            item5_6.ChuanBi = txtPhong5_6.Text;
                            if (!rcbGio5_6.SelectedValue.Equals("--"))
                            {
                                item5_6.Gio = Convert.ToInt32(rcbGio5_6.SelectedValue);
                            }
                            if (!rcbPhut5_6.SelectedValue.Equals("--"))
                            {
                                item5_6.Phut = Convert.ToInt32(rcbPhut5_6.SelectedValue);
                            }
                            if (!rcbDiaDiem5_6.SelectedValue.Equals("0"))
                            {
                                item5_6.DiaDiem = rcbDiaDiem5_6.SelectedItem.Text;
                            }
                            else
                            {
                                item5_6.DiaDiem = txtDiaDiem5_6.Text;
                            }

                            item5_6.ChuTri = rcbChuTri5_6.Text;
                            list.Add(item5_6);
                        }
                        break;
                    // Column 6, the end date of the range, read from the controls suffixed 6_1 to
                    // 6_6.
                    case 6:
                        if (!rcbGio6_1.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_1 = new clsLichLamViecDetail();
                            item6_1.ID = Guid.NewGuid();
                            item6_1.TieuDe = txtNoiDung6_1.Text;
                            item6_1.ThamDu = txtTPThamDu6_1.Text;
                            item6_1.ChuanBi = txtPhong6_1.Text;
                            if (!rcbGio6_1.SelectedValue.Equals("--"))
                            {
                                item6_1.Gio = Convert.ToInt32(rcbGio6_1.SelectedValue);
                            }
                            if (!rcbPhut6_1.SelectedValue.Equals("--"))
                            {
                                item6_1.Phut = Convert.ToInt32(rcbPhut6_1.SelectedValue);
                            }
                            if (!rcbDiaDiem6_1.SelectedValue.Equals("0"))
                            {
                                item6_1.DiaDiem = rcbDiaDiem6_1.SelectedItem.Text;
                            }
                            else
                            {
                                item6_1.DiaDiem = txtDiaDiem6_1.Text;
                            }

                            item6_1.ChuTri = rcbChuTri6_1.Text;
                            list.Add(item6_1);
                        }

                        if (!rcbGio6_2.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_2 = new clsLichLamViecDetail();
                            item6_2.ID = Guid.NewGuid();
                            item6_2.TieuDe = txtNoiDung6_2.Text;
                            item6_2.ThamDu = txtTPThamDu6_2.Text;
                            item6_2.ChuanBi = txtPhong6_2.Text;
                            if (!rcbGio6_2.SelectedValue.Equals("--"))
                            {
                                item6_2.Gio = Convert.ToInt32(rcbGio6_2.SelectedValue);
                            }
                            if (!rcbPhut6_2.SelectedValue.Equals("--"))
                            {
                                item6_2.Phut = Convert.ToInt32(rcbPhut6_2.SelectedValue);
                            }
                            if (!rcbDiaDiem6_2.SelectedValue.Equals("0"))
                            {
                                item6_2.DiaDiem = rcbDiaDiem6_2.SelectedItem.Text;
                            }
                            else
                            {
                                item6_2.DiaDiem = txtDiaDiem6_2.Text;
                            }

                            item6_2.ChuTri = rcbChuTri6_2.Text;
                            list.Add(item6_2);
                        }

                        if (!rcbGio6_3.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_3 = new clsLichLamViecDetail();
                            item6_3.ID = Guid.NewGuid();
                            item6_3.TieuDe = txtNoiDung6_3.Text;
                            item6_3.ThamDu = txtTPThamDu6_3.Text;
                            item6_3.ChuanBi = txtPhong6_3.Text;
                            if (!rcbGio6_3.SelectedValue.Equals("--"))
                            {
                                item6_3.Gio = Convert.ToInt32(rcbGio6_3.SelectedValue);
                            }
                            if (!rcbPhut6_3.SelectedValue.Equals("--"))
                            {
                                item6_3.Phut = Convert.ToInt32(rcbPhut6_3.SelectedValue);
                            }
                            if (!rcbDiaDiem6_3.SelectedValue.Equals("0"))
                            {
                                item6_3.DiaDiem = rcbDiaDiem6_3.SelectedItem.Text;
                            }
                            else
                            {
                                item6_3.DiaDiem = txtDiaDiem6_3.Text;
                            }

                            item6_3.ChuTri = rcbChuTri6_3.Text;
                            list.Add(item6_3);
                        }

                        if (!rcbGio6_4.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_4 = new clsLichLamViecDetail();
                            item6_4.ID = Guid.NewGuid();
                            item6_4.TieuDe = txtNoiDung6_4.Text;
                            item6_4.ThamDu = txtTPThamDu6_4.Text;
                            item6_4.ChuanBi = txtPhong6_4.Text;
                            if (!rcbGio6_4.SelectedValue.Equals("--"))
                            {
                                item6_4.Gio = Convert.ToInt32(rcbGio6_4.SelectedValue);
                            }
                            if (!rcbPhut6_4.SelectedValue.Equals("--"))
                            {
                                item6_4.Phut = Convert.ToInt32(rcbPhut6_4.SelectedValue);
                            }
                            if (!rcbDiaDiem6_4.SelectedValue.Equals("0"))
                            {
                                item6_4.DiaDiem = rcbDiaDiem6_4.SelectedItem.Text;
                            }
                            else
                            {
                                item6_4.DiaDiem = txtDiaDiem6_4.Text;
                            }

                            item6_4.ChuTri = rcbChuTri6_4.Text;
                            list.Add(item6_4);
                        }

                        if (!rcbGio6_5.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_5 = new clsLichLamViecDetail();
                            item6_5.ID = Guid.NewGuid();
                            item6_5.TieuDe = txtNoiDung6_5.Text;
                            item6_5.ThamDu = txtTPThamDu6_5.Text;
                            item6_5.ChuanBi = txtPhong6_5.Text;
                            if (!rcbGio6_5.SelectedValue.Equals("--"))
                            {
                                item6_5.Gio = Convert.ToInt32(rcbGio6_5.SelectedValue);
                            }
                            if (!rcbPhut6_5.SelectedValue.Equals("--"))
                            {
                                item6_5.Phut = Convert.ToInt32(rcbPhut6_5.SelectedValue);
                            }
                            if (!rcbDiaDiem6_5.SelectedValue.Equals("0"))
                            {
                                item6_5.DiaDiem = rcbDiaDiem6_5.SelectedItem.Text;
                            }
                            else
                            {
                                item6_5.DiaDiem = txtDiaDiem6_5.Text;
                            }

                            item6_5.ChuTri = rcbChuTri6_5.Text;
                            list.Add(item6_5);
                        }

                        if (!rcbGio6_6.SelectedValue.Equals("--"))
                        {
                            clsLichLamViecDetail item6_6 = new clsLichLamViecDetail();
                            item6_6.ID = Guid.NewGuid();
                            item6_6.TieuDe = txtNoiDung6_6.Text;
                            item6_6.ThamDu = txtTPThamDu6_6.Text;
                            item6_6.ChuanBi = txtPhong6_6.Text;
                            if (!rcbGio6_6.SelectedValue.Equals("--"))
                            {
                                item6_6.Gio = Convert.ToInt32(rcbGio6_6.SelectedValue);
                            }
                            if (!rcbPhut6_6.SelectedValue.Equals("--"))
                            {
                                item6_6.Phut = Convert.ToInt32(rcbPhut6_6.SelectedValue);
                            }
                            if (!rcbDiaDiem6_6.SelectedValue.Equals("0"))
                            {
                                item6_6.DiaDiem = rcbDiaDiem6_6.SelectedItem.Text;
                            }
                            else
                            {
                                item6_6.DiaDiem = txtDiaDiem6_6.Text;
                            }

                            item6_6.ChuTri = rcbChuTri6_6.Text;
                            list.Add(item6_6);
                        }
                        break;
                }

                // A row is written only for days with at least one entry; the whole list becomes
                // one ChiTiet value.
                if (list.Count > 0)
                {
                    VOfficeProject.LichCongTac item = new VOfficeProject.LichCongTac();

                    // Ids are assigned here, not by the database: one more than the largest Id in
                    // the whole table, or 1 when the table is empty.
                    int tt = 1;
                    if (db.LichCongTacs.Count() > 0)
                    {
                        // SubmitChanges runs for each day, so the next day's Max already includes
                        // this row. With a largest Id of 40, the first saved day gets 41 and the
                        // next saved day 42.
                        tt = db.LichCongTacs.Max(o => o.Id) + 1;
                    }

                    item.Id = tt;
                    // i is a date taken from the labels and has no time part, which the equality
                    // lookup in loadExistingData relies on.
                    item.Ngay = i;
                    // The MaDanhBa value of rcbLD, the same key the delete query above and the
                    // load query match on.
                    item.TenLanhDao = rcbLD.SelectedValue;
                    // Every row created by this form gets the fixed text LanhDao here.
                    item.ChucVu = "LanhDao";
                    // Serialised by XuLy.Convert_LichLamViecDetail_ToXML; loadExistingData reads
                    // it back with XuLy.Convert_LichLamViecDetail_toList.
                    item.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(list);
                    // Both flags are written as false for every row this form creates.
                    item.NghiPhep = false;
                    item.NghiKhongLuong = false;
                    db.LichCongTacs.InsertOnSubmit(item);
                    // Committed per day, so if a later day fails, the days already inserted
                    // remain.
                    db.SubmitChanges();
                }
            }

            // Registered only after the whole loop completes; it emits a call to the client
            // function CloseAndRebind() that runs when the response loads in the browser.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            // Reached when the parsed start date lies after the end date; nothing is deleted or
            // saved in that case.
            lblStatus.Text = "Từ ngày nhỏ hơn đến ngày";
        }
    }

    /// <summary>
    /// Redraws the grid for the newly selected leader over the same week. Unsaved edits made for
    /// the previous leader are cleared, not saved.
    /// </summary>
    protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        loadExistingData();
    }
}
