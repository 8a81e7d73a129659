/*
 * Builds a one-week form for editing one person's work schedule and saves it back to the
 * LichCongTacs table. On the first request, Page_Load picks a start day: today, moved by whole
 * weeks through the index query value. It then labels the seven days, fills the person selector
 * and 42 slot rows (seven days of six slots, each with hour, minute, room and chair pickers), and
 * calls loadExistingData to reset every slot and fill it from that person's "CanBo" rows. The week
 * buttons and the person selector repeat that reload. hlSubmit_Click deletes the person's "CanBo"
 * rows in the shown week and inserts one row per day with at least one hour chosen, storing the
 * day's slots in ChiTiet through XuLy. Load and save find the week only through lblTuNgay and
 * lblDenNgay, and they must agree on which controls belong to which day.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Sql;
using ExcelDataReader;
using System.Data.OleDb;
using System.Globalization;
using Telerik.Web.UI;
using VOfficeProject;

public partial class LichCongTac_LDPThemLichTheoTuan : System.Web.UI.Page
{
    /// <summary>
    /// One data context per page instance. ASP.NET builds a new page object for each request, so a
    /// context never outlives the request that created it, and its change tracking starts empty
    /// each time.
    /// </summary>
    DataClassesDataContext db;

    /// <summary>
    /// On the first request this builds and fills the whole form. On postbacks it only recreates
    /// db, because the combo items, labels and text boxes come back through view state, and the
    /// click and selection handlers do any reloading.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // This sits outside the IsPostBack test because btnTruoc_Click, btnSau_Click,
        // hlSubmit_Click and rcbLD_SelectedIndexChanged all query or write through db on
        // postbacks. Those handlers run after Page_Load, so the context is ready when they need
        // it.
        db = new DataClassesDataContext();
       

        if (!IsPostBack)
        {
            // Today at midnight. The time part must be zero because loadExistingData finds rows by
            // exact date equality, and hlSubmit_Click stores dates derived from this one.
            DateTime ngay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);


            try
            {
                // A missing index converts to 0, so the week starts today. Index 1 starts it seven
                // days ahead, and index -2 starts it fourteen days back. Text that is not an
                // integer, or an offset large enough to push AddDays outside the DateTime range,
                // throws inside the try, and the empty catch leaves ngay at today.
                int index = Convert.ToInt32(Request.QueryString["index"]);
                // The start is not aligned to any weekday. The seven columns begin on whatever
                // date results, so with today a Thursday and index 0 they run Thursday to
                // Wednesday.
                ngay = ngay.AddDays(index * 7);
            }
            catch (Exception ex)
            {

            }

            
            // This must come before loadExistingData, which parses the two range labels it writes.
            // Those labels also carry the shown week across postbacks for the week buttons and the
            // save handler.
            bindLichDetailLst(ngay);
            // Fills and preselects the person whose schedule is edited. The selected value is the
            // key that both loading and saving use as TenLanhDao.
            loadLanhDaoRCB();
            // Each slot gets the same four pickers: an hour list and a minute list that both start
            // with "--", the active rooms behind a "Chọn phòng" placeholder, and the chair list.
            // These first six groups, numbered 1 to 6 with no suffix, belong to day index 0, the
            // start date.
            bindGioRCB(rcbGio1);
            bindPhutRCB(rcbPhut1);
            // Each room picker runs its own DM_PhongHops query, and each chair picker its own
            // DanhBas query. The first request therefore binds 42 room lists and 42 chair lists
            // separately.
            bindDiaDiemRCB(rcbDiaDiem1);
            bindChuTri(rcbChuTri1);

            // Slot numbers only fix where a loaded entry lands. loadExistingData fills slots in
            // hour and minute order, not in the order entries were saved.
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

            // The sixth slot is the last one for any day. loadExistingData places at most six
            // entries per day, and hlSubmit_Click reads no more than six groups per day.
            bindGioRCB(rcbGio6);
            bindPhutRCB(rcbPhut6);
            bindDiaDiemRCB(rcbDiaDiem6);
            bindChuTri(rcbChuTri6);


            // Day one uses the unsuffixed controls, such as rcbGio1 to rcbGio6. Later days use a
            // prefix one lower than the day index: day index 1 uses the 1_1 to 1_6 controls, day
            // index 6 uses 6_1 to 6_6. loadExistingData and hlSubmit_Click use the same mapping.
            bindGioRCB(rcbGio1_1);
            // Prefix 1 belongs to day index 1, the second column, whose date is shown in lblT2.
            bindPhutRCB(rcbPhut1_1);
            bindDiaDiemRCB(rcbDiaDiem1_1);
            bindChuTri(rcbChuTri1_1);

            // Each prefix group holds six slots numbered _1 to _6. They match cases 0 to 5 of the
            // inner switches in loadExistingData and the six blocks of each case in
            // hlSubmit_Click.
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




            // Prefix 2 belongs to day index 2, the third column, labelled by lblT3.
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


            // Prefix 3 belongs to day index 3, the fourth column, labelled by lblT4.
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






            // Prefix 4 belongs to day index 4, the fifth column, labelled by lblT5.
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


            // Prefix 5 belongs to day index 5, the sixth column, labelled by lblT6.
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



            // Prefix 6 belongs to day index 6, the last column. Its date is the one written to
            // lblDenNgay.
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

            // This must run last. It reads lblTuNgay and lblDenNgay set by bindLichDetailLst and
            // the person selected in loadLanhDaoRCB. Through clearOldDisplay it also needs the "--"
            // and placeholder items that the bind calls above create; without them FindItemByText
            // returns null.
            loadExistingData();

        }

    }

    /// <summary>
    /// Fills one chair picker with the DanhBas people whose ChucVu contains any of the listed
    /// titles. The list is ordered by PhongBan from last to first, then by ThuTu within each
    /// PhongBan. Item text is HoVaTen and value is MaDanhBa, but loading and saving use only the
    /// picker's Text, so the chair is stored in ChiTiet as plain text.
    /// </summary>
    private void bindChuTri(RadComboBox rcbChuTri)
    {

            // Contains becomes a text match inside the query, so a title that includes a listed
            // phrase anywhere also passes. For example, a ChucVu naming a "Phó Giám đốc" matches
            // the "Giám đốc" test as well. The query runs when DataBind enumerates it.
            rcbChuTri.DataSource = from o in db.DanhBas
                               where o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng")
                              || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện")
                              || o.ChucVu.Contains("Phó trưởng đại diện")  || o.ChucVu.Contains("Bí thư Đoàn")
                               orderby o.PhongBan descending, o.ThuTu
                               select o;
        // The chair's display name is what ends up saved, because hlSubmit_Click reads
        // rcbChuTri.Text rather than the selected value.
        rcbChuTri.DataTextField = "HoVaTen";
        rcbChuTri.DataValueField = "MaDanhBa";
        rcbChuTri.DataBind();
    
    }

    /// <summary>
    /// Passing a null row makes bindDataByDay take its reset branch for each of the 42 slot groups.
    /// Each slot returns to "--" hour and minute, the room placeholder and empty text boxes. These
    /// are the same groups loadExistingData fills and hlSubmit_Click reads.
    /// </summary>
    private void clearOldDisplay()
    {
        #region
        bindDataByDay(rcbGio1, rcbPhut1, txtNoiDung1, txtPhong1, txtTPThamDu1, rcbDiaDiem1, txtDiaDiem1, null, rcbChuTri1);

        bindDataByDay(rcbGio2, rcbPhut2, txtNoiDung2, txtPhong2, txtTPThamDu2, rcbDiaDiem2, txtDiaDiem2, null, rcbChuTri2);

        bindDataByDay(rcbGio3, rcbPhut3, txtNoiDung3, txtPhong3, txtTPThamDu3, rcbDiaDiem3, txtDiaDiem3, null, rcbChuTri3);

        bindDataByDay(rcbGio4, rcbPhut4, txtNoiDung4, txtPhong4, txtTPThamDu4, rcbDiaDiem4, txtDiaDiem4, null, rcbChuTri4);

        bindDataByDay(rcbGio5, rcbPhut5, txtNoiDung5, txtPhong5, txtTPThamDu5, rcbDiaDiem5, txtDiaDiem5, null, rcbChuTri5);

        bindDataByDay(rcbGio6, rcbPhut6, txtNoiDung6, txtPhong6, txtTPThamDu6, rcbDiaDiem6, txtDiaDiem6, null, rcbChuTri6);

        // The prefixed groups follow in day order 1 to 6. The list must stay complete: a group
        // missing here would keep entries from a previous week or person after a reload.
        bindDataByDay(rcbGio1_1, rcbPhut1_1, txtNoiDung1_1, txtPhong1_1, txtTPThamDu1_1, rcbDiaDiem1_1, txtDiaDiem1_1, null, rcbChuTri1_1);

        bindDataByDay(rcbGio1_2, rcbPhut1_2, txtNoiDung1_2, txtPhong1_2, txtTPThamDu1_2, rcbDiaDiem1_2, txtDiaDiem1_2,null, rcbChuTri1_2);

        bindDataByDay(rcbGio1_3, rcbPhut1_3, txtNoiDung1_3, txtPhong1_3, txtTPThamDu1_3, rcbDiaDiem1_3, txtDiaDiem1_3,null, rcbChuTri1_3);

        bindDataByDay(rcbGio1_4, rcbPhut1_4, txtNoiDung1_4, txtPhong1_4, txtTPThamDu1_4, rcbDiaDiem1_4, txtDiaDiem1_4,null, rcbChuTri1_4);

        bindDataByDay(rcbGio1_5, rcbPhut1_5, txtNoiDung1_5, txtPhong1_5, txtTPThamDu1_5, rcbDiaDiem1_5, txtDiaDiem1_5, null, rcbChuTri1_5);

        bindDataByDay(rcbGio1_6, rcbPhut1_6, txtNoiDung1_6, txtPhong1_6, txtTPThamDu1_6, rcbDiaDiem1_6, txtDiaDiem1_6, null, rcbChuTri1_6);

       
        bindDataByDay(rcbGio2_1, rcbPhut2_1, txtNoiDung2_1, txtPhong2_1, txtTPThamDu2_1, rcbDiaDiem2_1, txtDiaDiem2_1,null, rcbChuTri2_1);


        bindDataByDay(rcbGio2_2, rcbPhut2_2, txtNoiDung2_2, txtPhong2_2, txtTPThamDu2_2, rcbDiaDiem2_2, txtDiaDiem2_2, null, rcbChuTri2_2);


        bindDataByDay(rcbGio2_3, rcbPhut2_3, txtNoiDung2_3, txtPhong2_3, txtTPThamDu2_3, rcbDiaDiem2_3, txtDiaDiem2_3, null, rcbChuTri2_3);


        bindDataByDay(rcbGio2_4, rcbPhut2_4, txtNoiDung2_4, txtPhong2_4, txtTPThamDu2_4, rcbDiaDiem2_4, txtDiaDiem2_4,null, rcbChuTri2_4);


        bindDataByDay(rcbGio2_5, rcbPhut2_5, txtNoiDung2_5, txtPhong2_5, txtTPThamDu2_5, rcbDiaDiem2_5, txtDiaDiem2_5,null, rcbChuTri2_5);


        bindDataByDay(rcbGio2_6, rcbPhut2_6, txtNoiDung2_6, txtPhong2_6, txtTPThamDu2_6, rcbDiaDiem2_6, txtDiaDiem2_6,null, rcbChuTri2_6);




        bindDataByDay(rcbGio3_1, rcbPhut3_1, txtNoiDung3_1, txtPhong3_1, txtTPThamDu3_1, rcbDiaDiem3_1, txtDiaDiem3_1, null, rcbChuTri3_1);


        bindDataByDay(rcbGio3_2, rcbPhut3_2, txtNoiDung3_2, txtPhong3_2, txtTPThamDu3_2, rcbDiaDiem3_2, txtDiaDiem3_2,null, rcbChuTri3_2);


        bindDataByDay(rcbGio3_3, rcbPhut3_3, txtNoiDung3_3, txtPhong3_3, txtTPThamDu3_3, rcbDiaDiem3_3, txtDiaDiem3_3,null, rcbChuTri3_3);


        bindDataByDay(rcbGio3_4, rcbPhut3_4, txtNoiDung3_4, txtPhong3_4, txtTPThamDu3_4, rcbDiaDiem3_4, txtDiaDiem3_4,null, rcbChuTri3_4);


        bindDataByDay(rcbGio3_5, rcbPhut3_5, txtNoiDung3_5, txtPhong3_5, txtTPThamDu3_5, rcbDiaDiem3_5, txtDiaDiem3_5,null, rcbChuTri3_5);


        bindDataByDay(rcbGio3_6, rcbPhut3_6, txtNoiDung3_6, txtPhong3_6, txtTPThamDu3_6, rcbDiaDiem3_6, txtDiaDiem3_6,null, rcbChuTri3_6);







        bindDataByDay(rcbGio4_1, rcbPhut4_1, txtNoiDung4_1, txtPhong4_1, txtTPThamDu4_1, rcbDiaDiem4_1, txtDiaDiem4_1,null, rcbChuTri4_1);


        bindDataByDay(rcbGio4_2, rcbPhut4_2, txtNoiDung4_2, txtPhong4_2, txtTPThamDu4_2, rcbDiaDiem4_2, txtDiaDiem4_2, null, rcbChuTri4_2);


        bindDataByDay(rcbGio4_3, rcbPhut4_3, txtNoiDung4_3, txtPhong4_3, txtTPThamDu4_3, rcbDiaDiem4_3, txtDiaDiem4_3,null, rcbChuTri4_3);


        bindDataByDay(rcbGio4_4, rcbPhut4_4, txtNoiDung4_4, txtPhong4_4, txtTPThamDu4_4, rcbDiaDiem4_4, txtDiaDiem4_4, null, rcbChuTri4_4);


        bindDataByDay(rcbGio4_5, rcbPhut4_5, txtNoiDung4_5, txtPhong4_5, txtTPThamDu4_5, rcbDiaDiem4_5, txtDiaDiem4_5, null, rcbChuTri4_5);


        bindDataByDay(rcbGio4_6, rcbPhut4_6, txtNoiDung4_6, txtPhong4_6, txtTPThamDu4_6, rcbDiaDiem4_6, txtDiaDiem4_6, null, rcbChuTri4_6);



        bindDataByDay(rcbGio5_1, rcbPhut5_1, txtNoiDung5_1, txtPhong5_1, txtTPThamDu5_1, rcbDiaDiem5_1, txtDiaDiem5_1, null, rcbChuTri5_1);


        bindDataByDay(rcbGio5_2, rcbPhut5_2, txtNoiDung5_2, txtPhong5_2, txtTPThamDu5_2, rcbDiaDiem5_2, txtDiaDiem5_2, null, rcbChuTri5_2);


        bindDataByDay(rcbGio5_3, rcbPhut5_3, txtNoiDung5_3, txtPhong5_3, txtTPThamDu5_3, rcbDiaDiem5_3, txtDiaDiem5_3, null, rcbChuTri5_3);


        bindDataByDay(rcbGio5_4, rcbPhut5_4, txtNoiDung5_4, txtPhong5_4, txtTPThamDu5_4, rcbDiaDiem5_4, txtDiaDiem5_4, null, rcbChuTri5_4);


        bindDataByDay(rcbGio5_5, rcbPhut5_5, txtNoiDung5_5, txtPhong5_5, txtTPThamDu5_5, rcbDiaDiem5_5, txtDiaDiem5_5,null, rcbChuTri5_5);


        bindDataByDay(rcbGio5_6, rcbPhut5_6, txtNoiDung5_6, txtPhong5_6, txtTPThamDu5_6, rcbDiaDiem5_6, txtDiaDiem5_6,null, rcbChuTri5_6);




        bindDataByDay(rcbGio6_1, rcbPhut6_1, txtNoiDung6_1, txtPhong6_1, txtTPThamDu6_1, rcbDiaDiem6_1, txtDiaDiem6_1,null, rcbChuTri6_1);


        bindDataByDay(rcbGio6_2, rcbPhut6_2, txtNoiDung6_2, txtPhong6_2, txtTPThamDu6_2, rcbDiaDiem6_2, txtDiaDiem6_2,null, rcbChuTri6_2);


        bindDataByDay(rcbGio6_3, rcbPhut6_3, txtNoiDung6_3, txtPhong6_3, txtTPThamDu6_3, rcbDiaDiem6_3, txtDiaDiem6_3, null, rcbChuTri6_3);


        bindDataByDay(rcbGio6_4, rcbPhut6_4, txtNoiDung6_4, txtPhong6_4, txtTPThamDu6_4, rcbDiaDiem6_4, txtDiaDiem6_4,null, rcbChuTri6_4);


        bindDataByDay(rcbGio6_5, rcbPhut6_5, txtNoiDung6_5, txtPhong6_5, txtTPThamDu6_5, rcbDiaDiem6_5, txtDiaDiem6_5,null, rcbChuTri6_5);


        bindDataByDay(rcbGio6_6, rcbPhut6_6, txtNoiDung6_6, txtPhong6_6, txtTPThamDu6_6, rcbDiaDiem6_6, txtDiaDiem6_6,null, rcbChuTri6_6);

        #endregion        
    }
    /// <summary>
    /// Resets the form, then reads the selected person's "CanBo" rows between the two label dates
    /// and writes each day's entries into that day's six slots. A date can have several rows; their
    /// ChiTiet lists are merged before sorting. With no person selected or no matching row, the
    /// form stays blank after the reset.
    /// </summary>
    private void loadExistingData()
    {
        #region
        // The reset comes first because the fill below only writes slots that receive an entry.
        // Without it, a slot from the previous week or person would keep its old values whenever
        // the new day has fewer entries.
        clearOldDisplay();
        // The labels are the only record of the shown week. They are written with this same
        // dd/MM/yyyy pattern, and InvariantCulture makes parsing independent of the server's
        // culture.
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        DateTime denngay = DateTime.ParseExact(lblDenNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        // This is the MaDanhBa of the selected item, which is also the value hlSubmit_Click stores
        // in TenLanhDao.
        string tenLanhDao = getSelectedLanhDao();
        // bindLichDetailLst puts lblDenNgay six days after lblTuNgay, so the date test passes for
        // any week this page shows. The null test skips the whole load when no person item is
        // selected.
        if (tungay <= denngay && tenLanhDao != null)
        {
            // This query is not run here. The Count below and each day's Where further down send
            // their own queries to the database. Person, ChucVu "CanBo" and the date range pick
            // exactly the rows that hlSubmit_Click deletes before it writes.
            var dayLst = db.LichCongTacs.Where(o => o.TenLanhDao.Equals(tenLanhDao) && o.Ngay >= tungay && o.Ngay <= denngay && o.ChucVu.Equals("CanBo"));
            // With no rows, the day loop is skipped and the reset form is what the user sees.
            if (dayLst.Count() > 0)
            {
                // Seven passes, one per date. i is midnight because tungay was parsed from a
                // date-only string, which the exact comparison below relies on.
                for (DateTime i = tungay; i <= denngay; i = i.AddDays(1))
                {
                    // Offset of this date from the start, 0 to 6. For example, the fourth date
                    // gives 3 and fills slots 3_1 to 3_6.
                    int index = (i - tungay).Days;
                    // Exact equality with a midnight value. A stored Ngay that carries a time of
                    // day matches no date and is never shown.
                    var day = dayLst.Where(o => o.Ngay == i);
                    if (day.Count() > 0)
                    {
                        // Collects the entries of every row on this date, so two rows for the same
                        // day appear together in one day column.
                        List<clsLichLamViecDetail> lst = new List<clsLichLamViecDetail>();
                        foreach (var l in day)
                        {
                            // Each row's ChiTiet is turned back into slot entries by XuLy. It is
                            // the counterpart of Convert_LichLamViecDetail_ToXML, which
                            // hlSubmit_Click uses to store them.
                            lst.AddRange(XuLy.Convert_LichLamViecDetail_toList(l.ChiTiet));
                        }
                        // Sorting decides slot positions, not saved order. For example, entries at
                        // 14:00, 8:30 and 8:05 land in slots 1, 2 and 3 as 8:05, 8:30 and 14:00.
                        // Entries with the same hour and minute keep their merged order.
                        lst = lst.OrderBy(o => o.Gio).ThenBy(o => o.Phut).ToList();
                        // num bounds the fill when a day has fewer than six entries. With two
                        // entries, slots 3 to 6 keep the values from the reset.
                        int num = lst.Count();
                        // Picks the control group for this date: index 0 uses the unsuffixed
                        // slots, and index n from 1 to 6 uses slots n_1 to n_6.
                        switch (index)
                        {
                        // Start date: entries go to the unsuffixed slots 1 to 6.
                        case 0:
                                // k stops at six. With nine entries, the three latest by time are
                                // not shown, and a later save writes back only what the form
                                // holds.
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    // k is both the position in the sorted list and the slot, so
                                    // the earliest entry always goes to the first slot of the day.
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio1, rcbPhut1, txtNoiDung1, txtPhong1, txtTPThamDu1, rcbDiaDiem1, txtDiaDiem1, cv, rcbChuTri1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio2, rcbPhut2, txtNoiDung2, txtPhong2, txtTPThamDu2, rcbDiaDiem2, txtDiaDiem2,cv, rcbChuTri2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio3, rcbPhut3, txtNoiDung3, txtPhong3, txtTPThamDu3, rcbDiaDiem3, txtDiaDiem3, cv, rcbChuTri3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio4, rcbPhut4, txtNoiDung4, txtPhong4, txtTPThamDu4, rcbDiaDiem4, txtDiaDiem4,cv, rcbChuTri4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio5, rcbPhut5, txtNoiDung5, txtPhong5, txtTPThamDu5, rcbDiaDiem5, txtDiaDiem5, cv, rcbChuTri5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio6, rcbPhut6, txtNoiDung6, txtPhong6, txtTPThamDu6, rcbDiaDiem6, txtDiaDiem6, cv, rcbChuTri6);
                                            break;
                                    }
                                }
                               
                                break;
                            // Second date, the lblT2 column: entries go to slots 1_1 to 1_6 in
                            // time order.
                            case 1:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio1_1, rcbPhut1_1, txtNoiDung1_1, txtPhong1_1, txtTPThamDu1_1, rcbDiaDiem1_1, txtDiaDiem1_1,cv, rcbChuTri1_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio1_2, rcbPhut1_2, txtNoiDung1_2, txtPhong1_2, txtTPThamDu1_2, rcbDiaDiem1_2, txtDiaDiem1_2, cv, rcbChuTri1_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio1_3, rcbPhut1_3, txtNoiDung1_3, txtPhong1_3, txtTPThamDu1_3, rcbDiaDiem1_3, txtDiaDiem1_3,cv, rcbChuTri1_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio1_4, rcbPhut1_4, txtNoiDung1_4, txtPhong1_4, txtTPThamDu1_4, rcbDiaDiem1_4, txtDiaDiem1_4, cv, rcbChuTri1_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio1_5, rcbPhut1_5, txtNoiDung1_5, txtPhong1_5, txtTPThamDu1_5, rcbDiaDiem1_5, txtDiaDiem1_5, cv, rcbChuTri1_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio1_6, rcbPhut1_6, txtNoiDung1_6, txtPhong1_6, txtTPThamDu1_6, rcbDiaDiem1_6, txtDiaDiem1_6,cv, rcbChuTri1_6);
                                            break;
                                    }
                                }
                                break;
                            // Third date, the lblT3 column: slots 2_1 to 2_6.
                            case 2:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio2_1, rcbPhut2_1, txtNoiDung2_1, txtPhong2_1, txtTPThamDu2_1, rcbDiaDiem2_1, txtDiaDiem2_1,cv, rcbChuTri2_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio2_2, rcbPhut2_2, txtNoiDung2_2, txtPhong2_2, txtTPThamDu2_2, rcbDiaDiem2_2, txtDiaDiem2_2, cv, rcbChuTri2_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio2_3, rcbPhut2_3, txtNoiDung2_3, txtPhong2_3, txtTPThamDu2_3, rcbDiaDiem2_3, txtDiaDiem2_3, cv, rcbChuTri2_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio2_4, rcbPhut2_4, txtNoiDung2_4, txtPhong2_4, txtTPThamDu2_4, rcbDiaDiem2_4, txtDiaDiem2_4, cv, rcbChuTri2_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio2_5, rcbPhut2_5, txtNoiDung2_5, txtPhong2_5, txtTPThamDu2_5, rcbDiaDiem2_5, txtDiaDiem2_5, cv, rcbChuTri2_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio2_6, rcbPhut2_6, txtNoiDung2_6, txtPhong2_6, txtTPThamDu2_6, rcbDiaDiem2_6, txtDiaDiem2_6,cv, rcbChuTri2_6);
                                            break;
                                    }
                                }
                                break;
                            // Fourth date, the lblT4 column: slots 3_1 to 3_6.
                            case 3:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio3_1, rcbPhut3_1, txtNoiDung3_1, txtPhong3_1, txtTPThamDu3_1, rcbDiaDiem3_1, txtDiaDiem3_1,cv, rcbChuTri3_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio3_2, rcbPhut3_2, txtNoiDung3_2, txtPhong3_2, txtTPThamDu3_2, rcbDiaDiem3_2, txtDiaDiem3_2,cv, rcbChuTri3_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio3_3, rcbPhut3_3, txtNoiDung3_3, txtPhong3_3, txtTPThamDu3_3, rcbDiaDiem3_3, txtDiaDiem3_3, cv,rcbChuTri3_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio3_4, rcbPhut3_4, txtNoiDung3_4, txtPhong3_4, txtTPThamDu3_4, rcbDiaDiem3_4, txtDiaDiem3_4,cv, rcbChuTri3_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio3_5, rcbPhut3_5, txtNoiDung3_5, txtPhong3_5, txtTPThamDu3_5, rcbDiaDiem3_5, txtDiaDiem3_5,cv, rcbChuTri3_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio3_6, rcbPhut3_6, txtNoiDung3_6, txtPhong3_6, txtTPThamDu3_6, rcbDiaDiem3_6, txtDiaDiem3_6,cv, rcbChuTri3_6);
                                            break;
                                    }
                                }
                                break;
                            // Fifth date, the lblT5 column: slots 4_1 to 4_6.
                            case 4:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio4_1, rcbPhut4_1, txtNoiDung4_1, txtPhong4_1, txtTPThamDu4_1, rcbDiaDiem4_1, txtDiaDiem4_1,cv, rcbChuTri4_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio4_2, rcbPhut4_2, txtNoiDung4_2, txtPhong4_2, txtTPThamDu4_2, rcbDiaDiem4_2, txtDiaDiem4_2,cv, rcbChuTri4_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio4_3, rcbPhut4_3, txtNoiDung4_3, txtPhong4_3, txtTPThamDu4_3, rcbDiaDiem4_3, txtDiaDiem4_3, cv, rcbChuTri4_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio4_4, rcbPhut4_4, txtNoiDung4_4, txtPhong4_4, txtTPThamDu4_4, rcbDiaDiem4_4, txtDiaDiem4_4, cv, rcbChuTri4_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio4_5, rcbPhut4_5, txtNoiDung4_5, txtPhong4_5, txtTPThamDu4_5, rcbDiaDiem4_5, txtDiaDiem4_5,cv, rcbChuTri4_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio4_6, rcbPhut4_6, txtNoiDung4_6, txtPhong4_6, txtTPThamDu4_6, rcbDiaDiem4_6, txtDiaDiem4_6,cv, rcbChuTri4_6);
                                            break;
                                    }
                                }
                                break;
                            // Sixth date, the lblT6 column: slots 5_1 to 5_6.
                            case 5:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio5_1, rcbPhut5_1, txtNoiDung5_1, txtPhong5_1, txtTPThamDu5_1, rcbDiaDiem5_1, txtDiaDiem5_1,cv, rcbChuTri5_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio5_2, rcbPhut5_2, txtNoiDung5_2, txtPhong5_2, txtTPThamDu5_2, rcbDiaDiem5_2, txtDiaDiem5_2, cv, rcbChuTri5_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio5_3, rcbPhut5_3, txtNoiDung5_3, txtPhong5_3, txtTPThamDu5_3, rcbDiaDiem5_3, txtDiaDiem5_3,cv, rcbChuTri5_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio5_4, rcbPhut5_4, txtNoiDung5_4, txtPhong5_4, txtTPThamDu5_4, rcbDiaDiem5_4, txtDiaDiem5_4,cv, rcbChuTri5_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio5_5, rcbPhut5_5, txtNoiDung5_5, txtPhong5_5, txtTPThamDu5_5, rcbDiaDiem5_5, txtDiaDiem5_5, cv, rcbChuTri5_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio5_6, rcbPhut5_6, txtNoiDung5_6, txtPhong5_6, txtTPThamDu5_6, rcbDiaDiem5_6, txtDiaDiem5_6, cv,rcbChuTri5_6);
                                            break;
                                    }
                                }
                                break;
                            // Seventh date, the one in lblDenNgay: slots 6_1 to 6_6. Cases 0 to 6
                            // cover every offset the seven-pass loop produces.
                            case 6:
                                for (int k = 0; k < 6 && k < num; k++)
                                {
                                    var cv = lst[k];
                                    switch (k)
                                    {
                                        case 0:
                                            bindDataByDay(rcbGio6_1, rcbPhut6_1, txtNoiDung6_1, txtPhong6_1, txtTPThamDu6_1, rcbDiaDiem6_1, txtDiaDiem6_1,cv, rcbChuTri6_1);
                                            break;
                                        case 1:
                                            bindDataByDay(rcbGio6_2, rcbPhut6_2, txtNoiDung6_2, txtPhong6_2, txtTPThamDu6_2, rcbDiaDiem6_2, txtDiaDiem6_2,cv, rcbChuTri6_2);
                                            break;

                                        case 2:
                                            bindDataByDay(rcbGio6_3, rcbPhut6_3, txtNoiDung6_3, txtPhong6_3, txtTPThamDu6_3, rcbDiaDiem6_3, txtDiaDiem6_3,cv, rcbChuTri6_3);
                                            break;
                                        case 3:
                                            bindDataByDay(rcbGio6_4, rcbPhut6_4, txtNoiDung6_4, txtPhong6_4, txtTPThamDu6_4, rcbDiaDiem6_4, txtDiaDiem6_4,cv, rcbChuTri6_4);
                                            break;
                                        case 4:
                                            bindDataByDay(rcbGio6_5, rcbPhut6_5, txtNoiDung6_5, txtPhong6_5, txtTPThamDu6_5, rcbDiaDiem6_5, txtDiaDiem6_5,cv, rcbChuTri6_5);
                                            break;
                                        case 5:
                                            bindDataByDay(rcbGio6_6, rcbPhut6_6, txtNoiDung6_6, txtPhong6_6, txtTPThamDu6_6, rcbDiaDiem6_6, txtDiaDiem6_6,cv, rcbChuTri6_6);
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
       # endregion
    }

    /// <summary>
    /// This returns the selected person's value, which is the MaDanhBa bound in loadLanhDaoRCB. It
    /// returns null when the selected value matches no item, and both load and save treat null as
    /// "do nothing".
    /// </summary>
    private string getSelectedLanhDao()
    {
        RadComboBoxItem item = rcbLD.FindItemByValue(rcbLD.SelectedValue);
        return item != null ? item.Value : null;
    }

    /// <summary>
    /// Shows one entry in one slot, or clears the slot when row is null. Hour and minute are chosen
    /// by comparing item texts with the stored numbers. The room is chosen by its name, and a name
    /// not among the listed rooms goes into the free-text box instead.
    /// </summary>
    private void bindDataByDay(RadComboBox gio, RadComboBox phut, TextBox noidung, TextBox phong, TextBox thamdu,
        RadComboBox diadiem, TextBox diadiemx,clsLichLamViecDetail row, RadComboBox rcbChuTri)
    {
        if (row != null)
        {
            
            // Compares Gio.ToString() with the item texts "7" to "19". An hour outside that list,
            // such as 6, matches no item, and the "--" selected by the preceding reset stays in
            // place.
            foreach (RadComboBoxItem item in gio.Items)
            {
                var txt = item.Text;
                if (txt.Equals(row.Gio.ToString()))
                {
                    item.Selected = true;
                }
            }
            // Minutes are compared in two-digit form, so a stored 5 matches "05". A minute off the
            // five-minute list, such as 7, formats as "07", matches no item and leaves the earlier
            // selection.
            foreach (RadComboBoxItem item in phut.Items)
            {
                var txt = item.Text;
                if (txt.Equals(row.Phut.ToString("00")))
                {
                    item.Selected = true;
                }
            }
            // TieuDe, ChuanBi and ThamDu go to txtNoiDung, txtPhong and txtTPThamDu.
            // hlSubmit_Click reads the same three boxes back into the same three fields.
            noidung.Text = row.TieuDe;
            phong.Text = row.ChuanBi;
            thamdu.Text = row.ThamDu;
            // A room saved from the list is found again by its text. A name typed into the
            // free-text box, or a room no longer active, reaches the else branch and is shown as
            // text. The lookup also depends on TenPhongHop not having changed since the save.
            if (diadiem.FindItemByText(row.DiaDiem) != null)
            {
                diadiem.FindItemByText(row.DiaDiem).Selected = true;
            }
            else
            {
                diadiemx.Text = row.DiaDiem;
            }
            // The stored chair text is written straight into the picker's Text, so it is shown
            // whether or not it matches a listed person.
            rcbChuTri.Text = row.ChuTri;


        }
        else
        {
            // Both lookups need the "--" items that bindGioRCB and bindPhutRCB add. Selecting them
            // marks the slot as unused, which hlSubmit_Click tests through SelectedValue.
            gio.FindItemByText("--").Selected = true;
            phut.FindItemByText("--").Selected = true;
            noidung.Text = "";
            phong.Text = "";
            thamdu.Text = "";
            diadiemx.Text = "";
            // Selecting the placeholder gives the room picker the value "0". hlSubmit_Click treats
            // "0" as "take the location from the free-text box".
            diadiem.FindItemByText("Chọn phòng").Selected = true;
            rcbChuTri.Text = "";
        }
    }

    /// <summary>
    /// Writes the start date into lblTuNgay, the date six days later into lblDenNgay, and a
    /// weekday-plus-date caption into each of the seven day labels. These labels hold the page's
    /// week between requests: loadExistingData, both week buttons and hlSubmit_Click parse them
    /// back.
    /// </summary>
    private void bindLichDetailLst(DateTime ngay)
    {
        var tungay = ngay;
        lblTuNgay.Text = ngay.ToString("dd/MM/yyyy");
        // AddDays(6) gives a range of seven dates, both ends included. With a Monday start,
        // lblDenNgay holds the Sunday.
        lblDenNgay.Text = ngay.AddDays(6).ToString("dd/MM/yyyy");
        for (int i = 0; i < 7; i++)
        {
            // Worked case: with a Friday start, i = 2 gives the Sunday, and lblT3 reads "Chủ nhật"
            // followed by that date in dd/MM/yyyy form.
            var dt = tungay.AddDays(i);
            switch (i)
            {
                case 0: lblT1.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 1: lblT2.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 2: lblT3.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 3: lblT4.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 4: lblT5.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 5: lblT6.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
                case 6: lblT7.Text = convertThu(dt.DayOfWeek.ToString()) + " " + dt.ToString("dd/MM/yyyy"); break;
            }
        }
    }

    /// <summary>
    /// Maps English DayOfWeek names to Vietnamese captions: Monday becomes "Thứ 2", each later day
    /// one number higher up to Saturday as "Thứ 7", and Sunday becomes "Chủ nhật".
    /// DayOfWeek.ToString() returns the enum name whatever the server culture, so calls from
    /// bindLichDetailLst always hit a case.
    /// </summary>
    private string convertThu(String dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case "Monday": dayOfWeek = "Thứ 2"; break;
            case "Tuesday": dayOfWeek = "Thứ 3"; break;
            case "Wednesday": dayOfWeek = "Thứ 4"; break;
            case "Thursday": dayOfWeek = "Thứ 5"; break;
            case "Friday": dayOfWeek = "Thứ 6"; break;
            case "Saturday": dayOfWeek = "Thứ 7"; break;
            case "Sunday": dayOfWeek = "Chủ nhật"; break;
        }
        // Any text that is not one of the seven names comes back unchanged.
        return dayOfWeek;
    }
    /// <summary>
    /// Moves the form one week back from the shown start date, then relabels and reloads. Unsaved
    /// entries on the form are dropped by the reset inside loadExistingData.
    /// </summary>
    protected void btnTruoc_Click(object sender, EventArgs e)
    {
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        // The start weekday is kept: a week starting on a Thursday moves to the Thursday before.
        tungay = tungay.AddDays(-7);
        bindLichDetailLst(tungay);
        loadExistingData();
    }
    /// <summary>
    /// Same steps as btnTruoc_Click, seven days forward. The query-string index is not consulted
    /// again, so the labels alone decide the week from here on.
    /// </summary>
    protected void btnSau_Click(object sender, EventArgs e)
    {
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        tungay = tungay.AddDays(7);
        bindLichDetailLst(tungay);
        loadExistingData();
    }

    /// <summary>
    /// Fills the person selector with DanhBas entries whose MaDanhBa equals the signed-in user
    /// name, then preselects that user. It enables the selector unless the user's groups map to
    /// tonghop, chanhvanphong or vanthu. Item values are MaDanhBa, the key later stored as
    /// TenLanhDao.
    /// </summary>
    private void loadLanhDaoRCB()
    {
        List<clsUsers> allUsers = new List<clsUsers>();
        // Only the signed-in user's own entries pass this filter. The selector therefore lists
        // that person alone, or several items if more than one DanhBas row has that MaDanhBa.
        var ct = from o in db.DanhBas
                 where o.MaDanhBa.Equals(User.Identity.Name)
                 orderby o.ThuTu
                 select o;


            // A reference to the DM_ChucVus table. Each FirstOrDefault below runs its own lookup
            // against it.
            var dmll = db.DM_ChucVus;
            foreach (var item in ct)
            {

                clsUsers u = new clsUsers();
            u.UserName = item.MaDanhBa;
            u.TenTaiKhoan = item.HoVaTen;
            // Collects the MaChucVu codes, each followed by a comma, before the last comma is
            // trimmed.
            string ll = ""; 
     
                // ChucVu is read as pieces separated by ';', each starting with a number and '#'.
                // For example, "3#a;5#b;" splits into "3#a", "5#b" and an empty last piece, which
                // is skipped. The MaChucVu values of Ids 3 and 5 are joined with a comma and
                // appended directly after HoVaTen, with no space. A ChucVu without ';' leaves the
                // name unchanged.
                if (item.ChucVu != null && item.ChucVu.Contains(";"))
                {
                    string[] donvi = item.ChucVu.Split(';');

                    foreach (var m in donvi)
                    {
                        if(m!=null & m!="")
                        {
                            var mChuVu = m.Split('#');
                            // Each piece's leading number must be an Id in DM_ChucVus. A
                            // non-numeric lead makes Convert.ToInt32 throw, and an Id with no row
                            // leaves FirstOrDefault null, so reading MaChucVu throws.
                            ll = ll + dmll.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                        }
                    }
                    // Needs at least one non-empty piece. A ChucVu of only ";" leaves ll empty,
                    // and Substring(0, -1) throws.
                    ll = ll.Substring(0, ll.Length - 1);
                    u.TenTaiKhoan = u.TenTaiKhoan + ll;
                }
                // Every matching DanhBas row becomes one item, whether or not its ChucVu had codes
                // appended.
                allUsers.Add(u);
            }
            
        
        // Bound after the loop so each item's text already carries its appended codes.
        rcbLD.DataSource = allUsers;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();
        // The signed-in user's group names are mapped to short keys below. Only tonghop,
        // chanhvanphong and vanthu are tested, so the other keys have no effect on this page.
        var ldp = new clsSession().getGroupsByUserName(this.Page.User.Identity.Name);

        List<string> groups = new List<string>();
        // Names not listed in the switch add no key.
        foreach (var item in ldp)
        {
            switch (item.Name)
            {
                case "Chuyên viên":
                    groups.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    groups.Add("donvi");
                    break;
                case "Văn thư":
                    groups.Add("vanthu");
                    break;
                case "Tổng hợp":
                    groups.Add("tonghop");
                    break;
                case "CVP":
                    groups.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    groups.Add("LanhDao");
                    break;
                case "Phó trưởng phòng":
                // "Phó trưởng phòng" and "LDP" both map to truongphong.
                case "LDP":
                    groups.Add("truongphong");
                    break;
            }
        }
        // This preselects the user's own item so the first loadExistingData has a person. If no item
        // matches, nothing is selected here.
        if (allUsers.Where(o => o.UserName.Contains(User.Identity.Name)).Count() > 0)
        {
            // Selects the item whose value is exactly the user name. That makes the first
            // loadExistingData load the user's own schedule.
            rcbLD.Items[rcbLD.FindItemByValue(User.Identity.Name).Index].Selected = true;
        }
        // With none of the three keys present, the selector is enabled. Otherwise this method
        // leaves Enabled as it was before the call.
        if (groups.Where(o => o == "tonghop" || o == "chanhvanphong" || o == "vanthu").Count() <= 0)      
            rcbLD.Enabled = true;
    }
    /// <summary>
    /// Lists the active rooms (TrangThai true) ordered by ThuTu. Item value is Id and item text is
    /// TenPhongHop.
    /// </summary>
    private void bindDiaDiemRCB(RadComboBox comboBox)
    {
        comboBox.DataValueField = "Id";
        comboBox.DataTextField = "TenPhongHop";
        comboBox.DataSource = db.DM_PhongHops.OrderBy(o => o.ThuTu).Where(o => o.TrangThai == true);
        comboBox.DataBind();
        // Inserted after DataBind because binding replaces the items. The placeholder's "0" is
        // what hlSubmit_Click tests to fall back to the free-text location, and what bindDataByDay
        // selects on reset.
        comboBox.Items.Insert(0, new RadComboBoxItem("Chọn phòng", "0"));
    }
    /// <summary>
    /// Hour choices are "--" and 7 to 19, with text and value equal and no leading zeros.
    /// bindDataByDay can then match Gio.ToString(), and hlSubmit_Click can convert SelectedValue
    /// straight to an int. "--" marks an unused slot.
    /// </summary>
    private void bindGioRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var data = new[]{
            new {Text="--",Value="--"},
            new {Text="7",Value="7"},            
            new {Text="8",Value="8"},
            new {Text="9",Value="9"},
            new {Text="10",Value="10"},
            new {Text="11",Value="11"},
            new {Text="12",Value="12"},
            new {Text="13",Value="13"},
            new {Text="14",Value="14"},
            new {Text="15",Value="15"},
            new {Text="16",Value="16"},
            new {Text="17",Value="17"},
            new {Text="18",Value="18"},
            new {Text="19",Value="19"}
        };
        comboBox.DataSource = data;
        comboBox.DataBind();
    }

    /// <summary>
    /// Minute choices are "--" and 00 to 55 in steps of 5, always two digits. Convert.ToInt32("05")
    /// gives 5 on save, and ToString("00") turns 5 back into "05" on load.
    /// </summary>
    private void bindPhutRCB(RadComboBox comboBox)
    {
        comboBox.DataTextField = "Text";
        comboBox.DataValueField = "Value";
        var data = new[]{
            new {Text="--",Value="--"},
            new {Text="00",Value="00"},
            new {Text="05",Value="05"},
            new {Text="10",Value="10"},
            new {Text="15",Value="15"},         
            new {Text="20",Value="20"},
            new {Text="25",Value="25"},
            new {Text="30",Value="30"},
            new {Text="35",Value="35"},
            new {Text="40",Value="40"},
            new {Text="45",Value="45"},
            new {Text="50",Value="50"},
            new {Text="55",Value="55"}
        };
        comboBox.DataSource = data;
        comboBox.DataBind();
    }

    /// <summary>
    /// This replaces the selected person's week with the form contents. All "CanBo" rows in the range
    /// are deleted, then one row is inserted per day that has at least one slot with an hour.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // The week saved is the one in the labels, so it follows any moves made with the week
        // buttons rather than the first request's query string.
        DateTime tungay = DateTime.ParseExact(lblTuNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        DateTime denngay = DateTime.ParseExact(lblDenNgay.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        string tenLanhDao = getSelectedLanhDao();
        // With no person selected, nothing is deleted or written, and no message or script is
        // sent.
        if (tenLanhDao == null)
        {
            return;
        }
        // bindLichDetailLst sets the labels six days apart, so this test passes for any week the
        // page has shown.
        if (tungay <= denngay)
        {
            // Uses the same person, ChucVu and date filters as loadExistingData, so what gets
            // removed is exactly what the form was filled from.
            var dllop = db.LichCongTacs.Where(o => o.TenLanhDao.Equals(tenLanhDao) && o.Ngay >= tungay && o.Ngay <= denngay && o.ChucVu.Equals("CanBo"));
            // This removes the "CanBo" rows of this person in the week, the rows the load above
            // shows and the inserts below write back.
            db.LichCongTacs.DeleteAllOnSubmit(dllop);
            // This commit happens before any insert. Each later SubmitChanges is separate, so an
            // exception partway through the days leaves the deletion and the days already inserted
            // in place.
            db.SubmitChanges();
            // Walks the seven dates in order. Rows are therefore written in day order, and they
            // receive rising Ids in that order.
            for (DateTime i = tungay; i <= denngay; i = i.AddDays(1))
            {
                // A new list for each date. A date with no hour chosen in any of its six slots
                // ends with an empty list and gets no row.
                List<clsLichLamViecDetail> lst = new List<clsLichLamViecDetail>();

                // Offset 0 to 6 from the start date; it selects the control group the switch below
                // reads, the same grouping loadExistingData fills.
                int index = (i - tungay).Days;
                // Day index 0 reads the unsuffixed controls, and index n reads the (n-1)_k
                // controls. This mirrors loadExistingData.
                switch (index)
                {
                    // Start date: the unsuffixed slots 1 to 6.
                    case 0:
                        #region
                     
                            // Only the hour makes a slot count. A slot with text but hour "--" is
                            // dropped, while a slot with an hour and nothing else is saved with
                            // empty texts.
                            if (rcbGio1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                // Every save gives each entry a new Guid, because all the week's
                                // rows were deleted above. Entry IDs do not carry over from one
                                // save to the next.
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1.Text;
                                cv.ThamDu = txtTPThamDu1.Text;
                                cv.ChuanBi = txtPhong1.Text;
                                // Repeats the outer test, so Gio is always set for a collected
                                // slot.
                                if (rcbGio1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1.SelectedValue);
                                }
                                // With minute "--", Phut is not assigned and keeps whatever value
                                // a new clsLichLamViecDetail starts with.
                                if (rcbPhut1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1.SelectedValue);
                                }
                                // Any real room stores its display name, which bindDataByDay looks
                                // up on load. While a room is selected, the free-text box is
                                // ignored even if it holds text.
                                if (rcbDiaDiem1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1.Text;
                                }
                                // The chair is taken from the picker's text, so the saved value is
                                // the shown name rather than a MaDanhBa.
                                cv.ChuTri = rcbChuTri1.Text;
                                lst.Add(cv);
                            }
                            // Slots are collected in form order. Loading sorts by time, so this
                            // order does not affect where entries reappear.
                            if (rcbGio2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2.Text;
                                cv.ThamDu = txtTPThamDu2.Text;
                                cv.ChuanBi = txtPhong2.Text;
                                if (rcbGio2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2.SelectedValue);
                                }
                                if (rcbPhut2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2.SelectedValue);
                                }
                                if (rcbDiaDiem2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2.Text;
                                }
                                cv.ChuTri = rcbChuTri2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3.Text;
                                cv.ThamDu = txtTPThamDu3.Text;
                                cv.ChuanBi = txtPhong3.Text;
                                if (rcbGio3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3.SelectedValue);
                                }
                                if (rcbPhut3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3.SelectedValue);
                                }
                                if (rcbDiaDiem3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3.Text;
                                }
                                cv.ChuTri = rcbChuTri3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4.Text;
                                cv.ThamDu = txtTPThamDu4.Text;
                                cv.ChuanBi = txtPhong4.Text;
                                if (rcbGio4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4.SelectedValue);
                                }
                                if (rcbPhut4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4.SelectedValue);
                                }
                                if (rcbDiaDiem4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4.Text;
                                }
                                cv.ChuTri = rcbChuTri4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5.Text;
                                cv.ThamDu = txtTPThamDu5.Text;
                                cv.ChuanBi = txtPhong5.Text;
                                if (rcbGio5.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5.SelectedValue);
                                }
                                if (rcbPhut5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5.SelectedValue);
                                }
                                if (rcbDiaDiem5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5.Text;
                                }
                                cv.ChuTri = rcbChuTri5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6.Text;
                                cv.ThamDu = txtTPThamDu6.Text;
                                cv.ChuanBi = txtPhong6.Text;
                                if (rcbGio6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6.SelectedValue);
                                }
                                if (rcbPhut6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6.SelectedValue);
                                }
                                if (rcbDiaDiem6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6.Text;
                                }
                                cv.ChuTri = rcbChuTri6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Second date, the lblT2 column: slots 1_1 to 1_6, read with the same rules as
                    // the start date.
                    case 1:
                        #region
                        
                            // A slot whose hour is "--" contributes nothing, even if its minute,
                            // room or text boxes are filled.
                            if (rcbGio1_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_1.Text;
                                cv.ThamDu = txtTPThamDu1_1.Text;
                                cv.ChuanBi = txtPhong1_1.Text;
                                if (rcbGio1_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_1.SelectedValue);
                                }
                                if (rcbPhut1_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_1.SelectedValue);
                                }
                                if (rcbDiaDiem1_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_1.Text;
                                }
                                cv.ChuTri = rcbChuTri1_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio1_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_2.Text;
                                cv.ThamDu = txtTPThamDu1_2.Text;
                                cv.ChuanBi = txtPhong1_2.Text;
                                if (rcbGio1_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_2.SelectedValue);
                                }
                                if (rcbPhut1_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_2.SelectedValue);
                                }
                                if (rcbDiaDiem1_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_2.Text;
                                }
                                cv.ChuTri = rcbChuTri1_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio1_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_3.Text;
                                cv.ThamDu = txtTPThamDu1_3.Text;
                                cv.ChuanBi = txtPhong1_3.Text;
                                if (rcbGio1_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_3.SelectedValue);
                                }
                                if (rcbPhut1_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_3.SelectedValue);
                                }
                                if (rcbDiaDiem1_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_3.Text;
                                }
                                cv.ChuTri = rcbChuTri1_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio1_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_4.Text;
                                cv.ThamDu = txtTPThamDu1_4.Text;
                                cv.ChuanBi = txtPhong1_4.Text;
                                if (rcbGio1_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_4.SelectedValue);
                                }
                                if (rcbPhut1_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_4.SelectedValue);
                                }
                                if (rcbDiaDiem1_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_4.Text;
                                }
                                cv.ChuTri = rcbChuTri1_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio1_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_5.Text;
                                cv.ThamDu = txtTPThamDu1_5.Text;
                                cv.ChuanBi = txtPhong1_5.Text;
                                if (rcbGio1_5.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_5.SelectedValue);
                                }
                                if (rcbPhut1_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_5.SelectedValue);
                                }
                                if (rcbDiaDiem1_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_5.Text;
                                }
                                cv.ChuTri = rcbChuTri1_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio1_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung1_6.Text;
                                cv.ThamDu = txtTPThamDu1_6.Text;
                                cv.ChuanBi = txtPhong1_6.Text;
                                if (rcbGio1_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio1_6.SelectedValue);
                                }
                                if (rcbPhut1_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut1_6.SelectedValue);
                                }
                                if (rcbDiaDiem1_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem1_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem1_6.Text;
                                }
                                cv.ChuTri = rcbChuTri1_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Third date, the lblT3 column: slots 2_1 to 2_6.
                    case 2:
                        #region
                        
                            if (rcbGio2_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_1.Text;
                                cv.ThamDu = txtTPThamDu2_1.Text;
                                cv.ChuanBi = txtPhong2_1.Text;
                                if (rcbGio2_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_1.SelectedValue);
                                }
                                if (rcbPhut2_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_1.SelectedValue);
                                }
                                if (rcbDiaDiem2_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_1.Text;
                                }
                                cv.ChuTri = rcbChuTri2_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio2_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_2.Text;
                                cv.ThamDu = txtTPThamDu2_2.Text;
                                cv.ChuanBi = txtPhong2_2.Text;
                                if (rcbGio2_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_2.SelectedValue);
                                }
                                if (rcbPhut2_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_2.SelectedValue);
                                }
                                if (rcbDiaDiem2_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_2.Text;
                                }
                                cv.ChuTri = rcbChuTri2_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio2_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_3.Text;
                                cv.ThamDu = txtTPThamDu2_3.Text;
                                cv.ChuanBi = txtPhong2_3.Text;
                                if (rcbGio2_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_3.SelectedValue);
                                }
                                if (rcbPhut2_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_3.SelectedValue);
                                }
                                if (rcbDiaDiem2_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_3.Text;
                                }
                                cv.ChuTri = rcbChuTri2_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio2_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_4.Text;
                                cv.ThamDu = txtTPThamDu2_4.Text;
                                cv.ChuanBi = txtPhong2_4.Text;
                                if (rcbGio2_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_4.SelectedValue);
                                }
                                if (rcbPhut2_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_4.SelectedValue);
                                }
                                if (rcbDiaDiem2_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_4.Text;
                                }
                                cv.ChuTri = rcbChuTri2_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio2_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_5.Text;
                                cv.ThamDu = txtTPThamDu2_5.Text;
                                cv.ChuanBi = txtPhong2_5.Text;
                                if (rcbGio2_5.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_5.SelectedValue);
                                }
                                if (rcbPhut2_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_5.SelectedValue);
                                }
                                if (rcbDiaDiem2_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_5.Text;
                                }
                                cv.ChuTri = rcbChuTri2_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio2_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung2_6.Text;
                                cv.ThamDu = txtTPThamDu2_6.Text;
                                cv.ChuanBi = txtPhong2_6.Text;
                                if (rcbGio2_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio2_6.SelectedValue);
                                }
                                if (rcbPhut2_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut2_6.SelectedValue);
                                }
                                if (rcbDiaDiem2_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem2_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem2_6.Text;
                                }
                                cv.ChuTri = rcbChuTri2_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Fourth date, the lblT4 column: slots 3_1 to 3_6.
                    case 3:
                        #region
                     
                            if (rcbGio3_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_1.Text;
                                cv.ThamDu = txtTPThamDu3_1.Text;
                                cv.ChuanBi = txtPhong3_1.Text;
                                if (rcbGio3_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3_1.SelectedValue);
                                }
                                if (rcbPhut3_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_1.SelectedValue);
                                }
                                if (rcbDiaDiem3_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_1.Text;
                                }
                                cv.ChuTri = rcbChuTri3_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_2.Text;
                                cv.ThamDu = txtTPThamDu3_2.Text;
                                cv.ChuanBi = txtPhong3_2.Text;
                                if (rcbGio3_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3_2.SelectedValue);
                                }
                                if (rcbPhut3_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_2.SelectedValue);
                                }
                                if (rcbDiaDiem3_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_2.Text;
                                }
                                cv.ChuTri = rcbChuTri3_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_3.Text;
                                cv.ThamDu = txtTPThamDu3_3.Text;
                                cv.ChuanBi = txtPhong3_3.Text;
                                if (rcbGio3_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3_3.SelectedValue);
                                }
                                if (rcbPhut3_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_3.SelectedValue);
                                }
                                if (rcbDiaDiem3_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_3.Text;
                                }
                                cv.ChuTri = rcbChuTri3_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_4.Text;
                                cv.ThamDu = txtTPThamDu3_4.Text;
                                cv.ChuanBi = txtPhong3_4.Text;
                                if (rcbGio3_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3_4.SelectedValue);
                                }
                                if (rcbPhut3_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_4.SelectedValue);
                                }
                                if (rcbDiaDiem3_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_4.Text;
                                }
                                cv.ChuTri = rcbChuTri3_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_5.Text;
                                cv.ThamDu = txtTPThamDu3_5.Text;
                                cv.ChuanBi = txtPhong3_5.Text;
                                // The outer test has already excluded "--", so this converts one
                                // of the hour values 7 to 19.
                                cv.Gio = Convert.ToInt32(rcbGio3_5.SelectedValue);
                                // The hour half of this test repeats the outer one. Only the
                                // minute half decides whether Phut is set.
                                if (rcbGio3_5.SelectedValue != "--" && rcbPhut3_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_5.SelectedValue);
                                }
                                if (rcbDiaDiem3_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_5.Text;
                                }
                                cv.ChuTri = rcbChuTri3_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio3_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung3_6.Text;
                                cv.ThamDu = txtTPThamDu3_6.Text;
                                cv.ChuanBi = txtPhong3_6.Text;
                                if (rcbGio3_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio3_6.SelectedValue);
                                }
                                if (rcbPhut3_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut3_6.SelectedValue);
                                }
                                if (rcbDiaDiem3_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem3_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem3_6.Text;
                                }
                                cv.ChuTri = rcbChuTri3_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Fifth date, the lblT5 column: slots 4_1 to 4_6.
                    case 4:
                        #region
                       
                            if (rcbGio4_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_1.Text;
                                cv.ThamDu = txtTPThamDu4_1.Text;
                                cv.ChuanBi = txtPhong4_1.Text;
                                if (rcbGio4_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_1.SelectedValue);
                                }
                                if (rcbPhut4_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_1.SelectedValue);
                                }
                                if (rcbDiaDiem4_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_1.Text;
                                }
                                cv.ChuTri = rcbChuTri4_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_2.Text;
                                cv.ThamDu = txtTPThamDu4_2.Text;
                                cv.ChuanBi = txtPhong4_2.Text;
                                if (rcbGio4_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_2.SelectedValue);
                                }
                                if (rcbPhut4_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_2.SelectedValue);
                                }
                                if (rcbDiaDiem4_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_2.Text;
                                }
                                cv.ChuTri = rcbChuTri4_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_3.Text;
                                cv.ThamDu = txtTPThamDu4_3.Text;
                                cv.ChuanBi = txtPhong4_3.Text;
                                if (rcbGio4_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_3.SelectedValue);
                                }
                                if (rcbPhut4_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_3.SelectedValue);
                                }
                                if (rcbDiaDiem4_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_3.Text;
                                }
                                cv.ChuTri = rcbChuTri4_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_4.Text;
                                cv.ThamDu = txtTPThamDu4_4.Text;
                                cv.ChuanBi = txtPhong4_4.Text;
                                if (rcbGio4_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_4.SelectedValue);
                                }
                                if (rcbPhut4_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_4.SelectedValue);
                                }
                                if (rcbDiaDiem4_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_4.Text;
                                }
                                cv.ChuTri = rcbChuTri4_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_5.Text;
                                cv.ThamDu = txtTPThamDu4_5.Text;
                                cv.ChuanBi = txtPhong4_5.Text;
                                if (rcbGio4_5.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_5.SelectedValue);
                                }
                                if (rcbPhut4_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_5.SelectedValue);
                                }
                                if (rcbDiaDiem4_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_5.Text;
                                }
                                cv.ChuTri = rcbChuTri4_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio4_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung4_6.Text;
                                cv.ThamDu = txtTPThamDu4_6.Text;
                                cv.ChuanBi = txtPhong4_6.Text;
                                if (rcbGio4_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio4_6.SelectedValue);
                                }
                                if (rcbPhut4_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut4_6.SelectedValue);
                                }
                                if (rcbDiaDiem4_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem4_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem4_6.Text;
                                }
                                cv.ChuTri = rcbChuTri4_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Sixth date, the lblT6 column: slots 5_1 to 5_6.
                    case 5:
                        #region
                       
                            if (rcbGio5_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_1.Text;
                                cv.ThamDu = txtTPThamDu5_1.Text;
                                cv.ChuanBi = txtPhong5_1.Text;
                                if (rcbGio5_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5_1.SelectedValue);
                                }
                                if (rcbPhut5_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_1.SelectedValue);
                                }
                                if (rcbDiaDiem5_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_1.Text;
                                }
                                cv.ChuTri = rcbChuTri5_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_2.Text;
                                cv.ThamDu = txtTPThamDu5_2.Text;
                                cv.ChuanBi = txtPhong5_2.Text;
                                if (rcbGio5_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5_2.SelectedValue);
                                }
                                if (rcbPhut5_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_2.SelectedValue);
                                }
                                if (rcbDiaDiem5_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_2.Text;
                                }
                                cv.ChuTri = rcbChuTri5_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_3.Text;
                                cv.ThamDu = txtTPThamDu5_3.Text;
                                cv.ChuanBi = txtPhong5_3.Text;
                                if (rcbGio5_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5_3.SelectedValue);
                                }
                                if (rcbPhut5_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_3.SelectedValue);
                                }
                                if (rcbDiaDiem5_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_3.Text;
                                }
                                cv.ChuTri = rcbChuTri5_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_4.Text;
                                cv.ThamDu = txtTPThamDu5_4.Text;
                                cv.ChuanBi = txtPhong5_4.Text;
                                if (rcbGio5_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5_4.SelectedValue);
                                }
                                if (rcbPhut5_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_4.SelectedValue);
                                }
                                if (rcbDiaDiem5_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_4.Text;
                                }
                                cv.ChuTri = rcbChuTri5_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_5.Text;
                                cv.ThamDu = txtTPThamDu5_5.Text;
                                cv.ChuanBi = txtPhong5_5.Text;
                                // Inside the outer hour test, so SelectedValue here is always one
                                // of the numeric hours.
                                cv.Gio = Convert.ToInt32(rcbGio5_5.SelectedValue);
                                if (rcbGio5_5.SelectedValue != "--" && rcbPhut5_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_5.SelectedValue);
                                }
                                if (rcbDiaDiem5_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_5.Text;
                                }
                                cv.ChuTri = rcbChuTri5_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio5_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung5_6.Text;
                                cv.ThamDu = txtTPThamDu5_6.Text;
                                cv.ChuanBi = txtPhong5_6.Text;
                                if (rcbGio5_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio5_6.SelectedValue);
                                }
                                if (rcbPhut5_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut5_6.SelectedValue);
                                }
                                if (rcbDiaDiem5_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem5_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem5_6.Text;
                                }
                                cv.ChuTri = rcbChuTri5_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                    // Seventh date, the one in lblDenNgay: slots 6_1 to 6_6.
                    case 6:
                        #region
                        
                            if (rcbGio6_1.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_1.Text;
                                cv.ThamDu = txtTPThamDu6_1.Text;
                                cv.ChuanBi = txtPhong6_1.Text;
                                if (rcbGio6_1.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_1.SelectedValue);
                                }
                                if (rcbPhut6_1.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_1.SelectedValue);
                                }
                                if (rcbDiaDiem6_1.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_1.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_1.Text;
                                }
                                cv.ChuTri = rcbChuTri6_1.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6_2.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_2.Text;
                                cv.ThamDu = txtTPThamDu6_2.Text;
                                cv.ChuanBi = txtPhong6_2.Text;
                                if (rcbGio6_2.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_2.SelectedValue);
                                }
                                if (rcbPhut6_2.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_2.SelectedValue);
                                }
                                if (rcbDiaDiem6_2.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_2.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_2.Text;
                                }
                                cv.ChuTri = rcbChuTri6_2.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6_3.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_3.Text;
                                cv.ThamDu = txtTPThamDu6_3.Text;
                                cv.ChuanBi = txtPhong6_3.Text;
                                if (rcbGio6_3.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_3.SelectedValue);
                                }
                                if (rcbPhut6_3.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_3.SelectedValue);
                                }
                                if (rcbDiaDiem6_3.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_3.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_3.Text;
                                }
                                cv.ChuTri = rcbChuTri6_3.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6_4.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_4.Text;
                                cv.ThamDu = txtTPThamDu6_4.Text;
                                cv.ChuanBi = txtPhong6_4.Text;
                                if (rcbGio6_4.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_4.SelectedValue);
                                }
                                if (rcbPhut6_4.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_4.SelectedValue);
                                }
                                if (rcbDiaDiem6_4.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_4.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_4.Text;
                                }
                                cv.ChuTri = rcbChuTri6_4.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6_5.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_5.Text;
                                cv.ThamDu = txtTPThamDu6_5.Text;
                                cv.ChuanBi = txtPhong6_5.Text;
                                if (rcbGio6_5.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_5.SelectedValue);
                                }
                                if (rcbPhut6_5.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_5.SelectedValue);
                                }
                                if (rcbDiaDiem6_5.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_5.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_5.Text;
                                }
                                cv.ChuTri = rcbChuTri6_5.Text;
                                lst.Add(cv);
                            }
                            if (rcbGio6_6.SelectedValue != "--")
                            {
                                clsLichLamViecDetail cv = new clsLichLamViecDetail();
                                cv.ID = Guid.NewGuid();
                                cv.TieuDe = txtNoiDung6_6.Text;
                                cv.ThamDu = txtTPThamDu6_6.Text;
                                cv.ChuanBi = txtPhong6_6.Text;
                                if (rcbGio6_6.SelectedValue != "--")
                                {
                                    cv.Gio = Convert.ToInt32(rcbGio6_6.SelectedValue);
                                }
                                if (rcbPhut6_6.SelectedValue != "--")
                                {
                                    cv.Phut = Convert.ToInt32(rcbPhut6_6.SelectedValue);
                                }
                                if (rcbDiaDiem6_6.SelectedValue != "0")
                                {
                                    cv.DiaDiem = rcbDiaDiem6_6.SelectedItem.Text;
                                }
                                else
                                {
                                    cv.DiaDiem = txtDiaDiem6_6.Text;
                                }
                                cv.ChuTri = rcbChuTri6_6.Text;
                                lst.Add(cv);
                            }
                            break;
                        #endregion
                }
                // Only dates with entries get a row, so a day whose slots were all cleared has no
                // row after the deletion above.
                if (lst.Count > 0)
                {
                    // One row per date holds all of that date's entries together.
                    LichCongTac lcc = new LichCongTac();
                    int id = 1;
                    // Ids are one more than the largest in the whole table, or 1 for an empty
                    // table. Example: with a largest Id of 41, the first saved day gets 42. That
                    // insert is committed at once, so the next day's Max returns 42 and it gets
                    // 43.
                    if (db.LichCongTacs.Count() > 0)
                    {
                        id = db.LichCongTacs.Max(o => o.Id) + 1;
                    }
                    lcc.Id = id;
                    // i comes from the parsed label and is midnight. This is what lets the exact
                    // date match in loadExistingData find the row.
                    lcc.Ngay = i;
                    // TenLanhDao holds the MaDanhBa value from the selector, not a display name.
                    // loadExistingData filters on that same value.
                    lcc.TenLanhDao = tenLanhDao;
                    // "CanBo" is the only ChucVu that loadExistingData reads back.
                    lcc.ChucVu = "CanBo";
                    // The whole day's slot list is stored as one ChiTiet value. loadExistingData reads
                    // it back with XuLy.Convert_LichLamViecDetail_toList.
                    lcc.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(lst);
                    // Both flags are written as false for every row this page creates.
                    lcc.NghiPhep = false;
                    lcc.NghiKhongLuong = false;
                    db.LichCongTacs.InsertOnSubmit(lcc);
                    db.SubmitChanges();
                }
            }
             // Sent once, after all seven dates are processed. It tells the browser to call
             // CloseAndRebind when this response loads.
             ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        else
        {
            // This message appears only when the labels hold a start date later than the end date.
            lblStatus.Text = "Từ ngày nhỏ hơn đến ngày";
        }
    }

    #region UserRelative

    /// <summary>
    /// Runs on the postback for a new selection. db is already recreated by Page_Load, and the
    /// labels still hold the shown week.
    /// </summary>
    protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        // Changing the person reloads the current week for the new selection. The reset inside
        // loadExistingData replaces any unsaved entries.
        loadExistingData();
    }

    #endregion
}
