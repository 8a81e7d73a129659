/*
 * Drives the web application end to end through signed-in browser sessions from the shared site
 * fixture. Each test seeds rows straight into the database with SQL, opens an .aspx page, posts
 * form fields or postback events, and then checks both the rendered text and the stored rows. The
 * helpers create directory people, accounts, schedule rows and meeting rooms under names made
 * unique by a GUID, so tests that share one database never match each other's data. Opt, Box and
 * Row turn visible text into the index or value a page expects back in a post. Every schedule date
 * is an offset from today, so the assertions move with the run date.
 */
using Xunit;

namespace Office.Tests;

/// <summary>Work calendars, meeting rooms, cars, the staff directory, internal notices and the incoming-document popup.</summary>
[Collection("site")]
public class CalendarTests(SiteFixture site)
{
    /// <summary>
    /// Default department of Person, in the id#name; form stored in danhba.phongban. A person in
    /// several departments holds the pairs concatenated, as the staff edit test reads back.
    /// </summary>
    const string Leaders = "8#Lãnh đạo Cảng vụ;";
    /// <summary>
    /// Read once, when the class is first used; every day offset and seeded timestamp below is
    /// relative to it.
    /// </summary>
    static readonly DateTime Today = DateTime.Today;
    /// <summary>
    /// Formats today plus an offset as yyyy-MM-dd, the text posted into the date pickers; Day(0) is
    /// today and Day(-1) yesterday.
    /// </summary>
    static string Day(int days) => Today.AddDays(days).ToString("yyyy-MM-dd");
    /// <summary>
    /// Format N gives 32 hex digits with no dashes, and the first 8 are appended, so Uniq("p")
    /// gives something like p followed by 8 hex digits; Uniq("") gives only the 8 digits, used as a
    /// tag inside titles.
    /// </summary>
    static string Uniq(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    /// <summary>A directory entry named "Người &lt;account&gt;"; by default a leader.</summary>
    string Person(string phongBan = Leaders, string chucVu = "2#Giám đốc;")
    {
        // The unique code becomes madanhba; the display name is "Người " plus the code, and the
        // email is the code at localhost.
        string acc = Uniq("p");
        // The id is taken inside the INSERT as the current maximum plus one, and COALESCE makes it
        // 1 on an empty table; @p0 to @p4 take the trailing values in order.
        site.Execute("INSERT INTO danhba (id, madanhba, hovaten, email, sodienthoaicoquan, sodidong, chucvu, phongban, thutu, trangthai) " +
            "SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2, '', '0987654321', @p3, @p4, 100, 1 FROM danhba", acc, "Người " + acc, acc + "@localhost", chucVu, phongBan);
        return acc;
    }

    /// <summary>A person with a sign-in account (password unknown) in the group Chuyên viên.</summary>
    string Account()
    {
        // Uses department 1 and title 1, not the leader defaults, so the account appears as an
        // ordinary staff member.
        string acc = Person("1#Văn phòng;", "1#Chuyên viên;");
        // The users row carries the same account code as the directory entry; the pages join the
        // two by that code, and the directory delete test expects both to go together.
        site.Execute("INSERT INTO users (id, account, name, mobilenumber, deleted, contenttype) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, '', 0, 'Person' FROM users", acc, "Người " + acc);
        // The user's id is looked up by account rather than reused, because it was generated
        // inside the previous INSERT.
        site.Execute("INSERT INTO usersgroups (userid, groupid) SELECT id, 9 FROM users WHERE account = @p0", acc);
        // Hash and salt are placeholders, so no password works for this account until the edit
        // page sets one, as EditStaffMemberWithHisAccount does before signing in.
        site.Execute("INSERT INTO membership_users (username, email, password_hash, password_salt, created) VALUES (@p0, '', 'x', 'x', LOCALTIMESTAMP)", acc);
        return acc;
    }

    /// <summary>One schedule row of a person and day, its entries at 9:05, 10:05 ...</summary>
    void Lich(string acc, int day, string chucVu, params string[] titles)
    {
        // Builds the chitiet XML with one Details element per title, a fresh GUID as ID, hour 9
        // plus the title's index and minute 5. Three titles give 9:05, 10:05 and 11:05. Titles are
        // inserted unescaped, so they must not contain XML special characters.
        string xml = "<DocumentElement>" + string.Concat(titles.Select((t, i) =>
            $"<Details><ID>{Guid.NewGuid()}</ID><TieuDe>{t}</TieuDe><Gio>{9 + i}</Gio><Phut>5</Phut></Details>")) + "</DocumentElement>";
        // One row per call. tenlanhdao holds the account code, not the display name, and chucvu
        // separates leader rows (LanhDao) from officer rows (CanBo), so a person can have one of
        // each on the same day.
        site.Execute("INSERT INTO lichcongtac (id, ngay, tenlanhdao, chucvu, chitiet) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2, @p3 FROM lichcongtac",
            Today.AddDays(day), acc, chucVu, xml);
    }

    /// <summary>The schedule entries of a person on a day, as stored.</summary>
    string ChiTiet(string acc, int day, string chucVu = "LanhDao") => Convert.ToString(
        site.Scalar("SELECT string_agg(chitiet, '') FROM lichcongtac WHERE tenlanhdao = @p0 AND ngay = @p1 AND chucvu = @p2", acc, Today.AddDays(day), chucVu));

    /// <summary>
    /// Widens whatever the scalar query returns to long, so COUNT(*) and the integer trangthai
    /// column can both be compared with an int literal.
    /// </summary>
    long Count(string sql, params object[] values) => Convert.ToInt64(site.Scalar(sql, values));

    (int id, string name) Room()
    {
        string name = Uniq("Phòng họp ");
        // RETURNING id hands back the generated id, so the caller can match bookings by phonghopid
        // while choosing the room by its name.
        int id = Convert.ToInt32(site.Scalar("INSERT INTO dm_phonghop (id, tenphonghop, thutu, trangthai) SELECT COALESCE(MAX(id), 0) + 1, @p0, 50, 1 FROM dm_phonghop RETURNING id", name));
        return (id, name);
    }

    /// <summary>The posted value (index) of the option of a combo box whose text starts with the given text.</summary>
    static string Opt(Page page, string id, string text) =>
        page.ById(id).QuerySelectorAll("option").First(o => o.TextContent.Trim().StartsWith(text)).GetAttribute("value");

    /// <summary>The value of the check box labelled with the text (list boxes) or followed by it (tree nodes).</summary>
    static string Box(Page page, string id, string text) => page.ById(id).QuerySelectorAll("input[type=checkbox]")
        .First(i => (i.ParentElement.TagName == "LABEL" ? i.ParentElement.TextContent : i.NextElementSibling?.TextContent ?? "").Trim().StartsWith(text)).GetAttribute("value");

    /// <summary>The posted value (index) of the grid row that shows the text.</summary>
    static string Row(Page page, string text) =>
        page.FindAll("input[data-sel]").First(i => i.Closest("tr").TextContent.Contains(text)).GetAttribute("value");

    /// <summary>
    /// The wall board shows only today's leader entries. With gender Nam the name is prefixed with
    /// Ông, and the entry seeded for tomorrow must not appear.
    /// </summary>
    [Fact]
    public async Task LeadersScheduleForTodayOnTheWallBoard()
    {
        string ld = Person();
        // Gender Nam is what the "Ông " prefix asserted below depends on.
        site.Execute("UPDATE danhba SET ngaysinh = @p0, gioitinh = 'Nam' WHERE madanhba = @p1", Today.AddYears(-40), ld);
        Lich(ld, 0, "LanhDao", "Đón đoàn " + ld);
        Lich(ld, 1, "LanhDao", "Ngày mai " + ld);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTacLanhDaoWindows.aspx");
        Assert.Contains("Ông Người " + ld, page.Text);
        // The wall board pads the hour, so the first entry reads 09:05.
        Assert.Contains("09:05 - Đón đoàn " + ld, page.Text);
        Assert.DoesNotContain("Ngày mai " + ld, page.Text);
    }

    /// <summary>
    /// The department staff page lists only CanBo rows of people in the chosen department, one tab
    /// per day.
    /// </summary>
    [Fact]
    public async Task DepartmentStaffSchedulesByDayTabs()
    {
        string dept = Uniq("Phòng ");
        // Has no COALESCE, so it relies on dm_phongban already holding rows; on an empty table
        // MAX(id) + 1 would be null.
        int id = Convert.ToInt32(site.Scalar("INSERT INTO dm_phongban (id, maphongban, tenphongban, tennguoilienhe, thutu, trangthai) SELECT MAX(id) + 1, @p0, @p0, '', 50, 1 FROM dm_phongban RETURNING id", dept));
        // The person belongs only to the new department, so filtering by it isolates this one
        // person.
        string cb = Person($"{id}#{dept};", "1#Chuyên viên;");
        Lich(cb, 1, "CanBo", "Kiểm tra " + cb);
        Lich(cb, 1, "LanhDao", "Lịch lãnh đạo " + cb);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/LDPLichCongTac.aspx");
        // The combo box posts the option's index, which Opt finds from the department name.
        page = await b.Post(page, new() { ["rcbPhongBan"] = Opt(page, "rcbPhongBan", dept) });
        Assert.Contains("Người " + cb, page.Text);
        // The name is listed, but tomorrow's entry is not shown on the first tab.
        Assert.DoesNotContain("Kiểm tra " + cb, page.Text);
        // Tab argument 1 brings up the day holding the entry seeded for tomorrow, offset 1.
        page = await b.Post(page, eventTarget: "rtsLichTheoNgay", eventArgument: "1");
        Assert.Contains("09:05 - Kiểm tra " + cb, page.Text);
        // The leader row of the same person and day stays hidden on this staff page.
        Assert.DoesNotContain("Lịch lãnh đạo " + cb, page.Text);
    }

    /// <summary>
    /// The week grid starts today, so an entry eight days out is on the next page. btnSau moves
    /// forward one week and btnTruoc back.
    /// </summary>
    [Fact]
    public async Task LeadersWeekGridPagesWeekByWeek()
    {
        string ld = Person();
        Lich(ld, 8, "LanhDao", "Hội nghị " + ld);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/LichLamViecTheoTuan.aspx");
        Assert.Contains("Người " + ld, page.Text);
        Assert.DoesNotContain("Hội nghị " + ld, page.Text);
        // The first week ends six days after today, in dd/MM/yyyy; day 8 therefore falls in the
        // following week.
        Assert.Equal(Today.AddDays(6).ToString("dd/MM/yyyy"), page.ById("lblDenNgay").TextContent);
        page = await b.Post(page, eventTarget: "btnSau");
        // This grid prints the hour unpadded, 9:05, unlike the wall board's 09:05.
        Assert.Contains("9:05 - Hội nghị " + ld, page.Text);
        page = await b.Post(page, eventTarget: "btnTruoc");
        Assert.DoesNotContain("Hội nghị " + ld, page.Text);
    }

    /// <summary>
    /// Deleting entries one at a time rewrites the day's XML, and removing the last entry removes
    /// the row itself.
    /// </summary>
    [Fact]
    public async Task ManageLeaderEntriesDeletesOneEntryThenTheDay()
    {
        string ld = Person();
        Lich(ld, 0, "LanhDao", "Một " + ld, "Hai " + ld);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/QuanLyLichLamViec.aspx");
        page = await b.Post(page, new() { ["rcbLD"] = Opt(page, "rcbLD", "Người " + ld) });
        Assert.Contains("Hai " + ld, page.Text);
        // Row finds the grid index of the row showing the text; that index is posted as the grid
        // value together with the hlXoa event.
        page = await b.Post(page, new() { ["rgLichLamViec"] = Row(page, "Một " + ld) }, eventTarget: "hlXoa");
        Assert.DoesNotContain("Một " + ld, page.Text);
        // The stored XML loses only the deleted entry; the other entry of the same day survives.
        Assert.DoesNotContain("Một " + ld, ChiTiet(ld, 0));
        Assert.Contains("Hai " + ld, ChiTiet(ld, 0));
        page = await b.Post(page, new() { ["rgLichLamViec"] = Row(page, "Hai " + ld) }, eventTarget: "hlXoa");
        // After the second delete no lichcongtac row remains for the person, not even one with
        // empty details.
        Assert.Equal(0, Count("SELECT COUNT(*) FROM lichcongtac WHERE tenlanhdao = @p0", ld));
    }

    /// <summary>
    /// One submission over a range of days writes one row per day and books a meeting room only for
    /// entries whose place is a room.
    /// </summary>
    [Fact]
    public async Task AddLeaderScheduleForARangeOfDays()
    {
        string ld = Person();
        var room = Room();
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/ThemLichTheoNgay.aspx");
        page = await b.Post(page, new()
        {
            ["rcbLD"] = Opt(page, "rcbLD", "Người " + ld), ["rdpTuNgay"] = Day(1), ["rdpDenNgay"] = Day(2),
            ["rcbGio1"] = Opt(page, "rcbGio1", "8"), ["rcbPhut1"] = Opt(page, "rcbPhut1", "30"), ["txtNoiDung1"] = "Họp " + ld, ["txtDiaDiem1"] = "Hội trường",
            ["rcbGio2"] = Opt(page, "rcbGio2", "14"), ["txtNoiDung2"] = "Tiếp khách " + ld, ["rcbDiaDiem2"] = Opt(page, "rcbDiaDiem2", room.name),
        }, eventTarget: "hlSubmit");
        // CloseAndRebind(); in the returned HTML is the sign that the save succeeded and the popup
        // closed.
        Assert.Contains("CloseAndRebind();", page.Html);
        // From Day(1) to Day(2) gives two leader rows, one per day.
        Assert.Equal(2, Count("SELECT COUNT(*) FROM lichcongtac WHERE tenlanhdao = @p0 AND chucvu = 'LanhDao'", ld));
        Assert.Contains("<TieuDe>Tiếp khách " + ld, ChiTiet(ld, 2));
        // A free-text place is kept in the entry's DiaDiem element.
        Assert.Contains("<DiaDiem>Hội trường</DiaDiem>", ChiTiet(ld, 1));
        // An entry in a meeting room books the room on each day; an entry elsewhere books none.
        Assert.Equal(2, Count("SELECT COUNT(*) FROM datphonghop WHERE phonghopid = @p0 AND ten = @p1", room.id, "Tiếp khách " + ld));
        Assert.Equal(0, Count("SELECT COUNT(*) FROM datphonghop WHERE ten = @p0", "Họp " + ld));
    }

    /// <summary>
    /// Start day 12 after end day 11 is refused. The message appears in lblStatus and nothing is
    /// written for either day.
    /// </summary>
    [Fact]
    public async Task DateRangeEndingBeforeItsStartIsRefused()
    {
        // Officer pages store the signed-in account as tenlanhdao, so the check below looks for
        // truongphong rows.
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/LichCongTac/LDPThemLichTheoNgay.aspx");
        page = await b.Post(page, new()
        {
            ["rdpTuNgay"] = Day(12), ["rdpDenNgay"] = Day(11), ["rcbGio1"] = Opt(page, "rcbGio1", "8"), ["txtNoiDung1"] = "Ngược",
        }, eventTarget: "hlSubmit");
        Assert.Equal("Từ ngày nhỏ hơn đến ngày", page.ById("lblStatus").TextContent);
        Assert.Equal(0, Count("SELECT COUNT(*) FROM lichcongtac WHERE tenlanhdao = 'truongphong' AND ngay IN (@p0, @p1)", Today.AddDays(11), Today.AddDays(12)));
    }

    /// <summary>
    /// Saving the week editor for one person keeps the entries it loaded, adds the new one, and
    /// leaves next week's row and another person's row untouched.
    /// </summary>
    [Fact]
    public async Task EditLeaderWeekKeepsTheEntriesShownAndReplacesOnlyThatPersonsWeek()
    {
        string ld = Person(), other = Person();
        Lich(ld, 0, "LanhDao", "Sáng " + ld, "Trưa " + ld);
        Lich(ld, 7, "LanhDao", "Tuần sau " + ld);
        Lich(other, 3, "LanhDao", "Khác " + other);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/ThemLichTheoTuan.aspx");
        // Selecting the person loads today's two entries into the text boxes, and the second one
        // appears in txtNoiDung2.
        page = await b.Post(page, new() { ["rcbLD"] = Opt(page, "rcbLD", "Người " + ld) });
        Assert.Equal("Trưa " + ld, page.ById("txtNoiDung2").GetAttribute("value"));
        // The new entry posted through the _1 fields is expected two days from today, in the
        // checks below.
        page = await b.Post(page, new() { ["rcbGio2_1"] = Opt(page, "rcbGio2_1", "15"), ["txtNoiDung2_1"] = "Mới " + ld }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        Assert.Contains("Sáng " + ld, ChiTiet(ld, 0));
        Assert.Contains("Trưa " + ld, ChiTiet(ld, 0));
        Assert.Contains("Mới " + ld, ChiTiet(ld, 2));
        Assert.Contains("Tuần sau " + ld, ChiTiet(ld, 7));
        Assert.Contains("Khác " + other, ChiTiet(other, 3));
    }

    /// <summary>
    /// An officer's week page shows and saves only his CanBo entries; his LanhDao row on the same
    /// day must survive a save.
    /// </summary>
    [Fact]
    public async Task OfficerWeekSaveLeavesHisLeaderEntries()
    {
        string tag = Uniq("");
        // A leader row and an officer row are seeded for the same account and day, each tagged
        // uniquely.
        Lich("truongphong", 4, "LanhDao", "Lãnh đạo giao " + tag);
        Lich("truongphong", 4, "CanBo", "Cán bộ " + tag);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/LichCongTac/LDPThemLichTheoTuan.aspx");
        // Only the CanBo entry is loaded into the page's text inputs.
        Assert.Contains(page.FindAll("input[type=text]"), i => i.GetAttribute("value") == "Cán bộ " + tag);
        Assert.DoesNotContain(page.FindAll("input[type=text]"), i => i.GetAttribute("value") == "Lãnh đạo giao " + tag);
        // A save with no changes still rewrites the week, and must not overwrite the LanhDao row.
        page = await b.Post(page, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        Assert.Contains("Lãnh đạo giao " + tag, ChiTiet("truongphong", 4));
        Assert.Contains("Cán bộ " + tag, ChiTiet("truongphong", 4, "CanBo"));
    }

    [Fact]
    public async Task OfficerAddsOwnEntriesAndDeletesOne()
    {
        string tag = Uniq("");
        var room = Room();
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/LichCongTac/LDPThemLichTheoNgay.aspx");
        page = await b.Post(page, new()
        {
            ["rdpTuNgay"] = Day(5), ["rdpDenNgay"] = Day(5), ["rcbGio1"] = Opt(page, "rcbGio1", "8"), ["txtNoiDung1"] = "Đi tàu " + tag,
            ["rcbGio2"] = Opt(page, "rcbGio2", "9"), ["txtNoiDung2"] = "Về " + tag, ["rcbDiaDiem2"] = Opt(page, "rcbDiaDiem2", room.name),
        }, eventTarget: "hlSubmit");
        // Entries added through the LDP pages are stored with chucvu CanBo.
        Assert.Contains("Đi tàu " + tag, ChiTiet("truongphong", 5, "CanBo"));
        // As for leaders, the entry placed in a room books that room once for the single day.
        Assert.Equal(1, Count("SELECT COUNT(*) FROM datphonghop WHERE phonghopid = @p0 AND ten = @p1", room.id, "Về " + tag));
        page = await b.Get("/LichCongTac/LDPQuanLyLichLamViec.aspx");
        // The management list has to be searched for the day before the row can be found and
        // deleted.
        page = await b.Post(page, new() { ["rdpTuNgay"] = Day(5), ["rdpDenNgay"] = Day(5) }, button: "btnTimKiem");
        page = await b.Post(page, new() { ["rgLichLamViec"] = Row(page, "Đi tàu " + tag) }, eventTarget: "hlXoa");
        Assert.DoesNotContain("Đi tàu " + tag, page.Text);
        Assert.DoesNotContain("Đi tàu " + tag, ChiTiet("truongphong", 5, "CanBo"));
        Assert.Contains("Về " + tag, ChiTiet("truongphong", 5, "CanBo"));
    }

    /// <summary>
    /// A booking made by an officer starts unapproved. Approval by vanthu records the approver,
    /// sends an internal notice and an SMS to the participant, and a delete then removes the
    /// booking.
    /// </summary>
    [Fact]
    public async Task RoomBookingIsApprovedWithNoticesToItsParticipantsThenDeleted()
    {
        var room = Room();
        string who = Person("1#Văn phòng;", "1#Chuyên viên;"), title = "Họp " + who;
        var t = await site.SignIn("truongphong", "truongphong123");
        var page = await t.Get("/QuanLyNghiepVu/LichPhongHop_Detail.aspx?idx=add");
        // lists posts multi-valued fields. The tree's values are an empty string followed by the
        // chosen participant's check box value.
        page = await t.Post(page, new()
        {
            ["txtNoiDungHop"] = title, ["rdpBatDau"] = Day(3), ["rdpKetThuc"] = Day(3), ["rcbTuNgayGio"] = Opt(page, "rcbTuNgayGio", "8"),
            ["rcbDenNgayGio"] = Opt(page, "rcbDenNgayGio", "9"), ["rcbPhongHop"] = Opt(page, "rcbPhongHop", room.name),
        }, eventTarget: "hlSubmit", lists: new() { ["rtvLuongXuLy"] = ["", Box(page, "rtvLuongXuLy", "Người " + who)] });
        Assert.Contains("CloseAndRebind();", page.Html);
        // Count reads trangthai here: a new booking has status 0, and approval moves it to 2.
        Assert.Equal(0, Count("SELECT trangthai FROM datphonghop WHERE ten = @p0", title));

        var v = await site.SignIn("vanthu", "vanthu123");
        page = await v.Get("/QuanLyNghiepVu/LichPhongHop.aspx");
        // Selecting the row through Select$index adds the viewer to danhsachnguoixem as "vanthu;".
        page = await v.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, title));
        Assert.Contains("vanthu;", (string)site.Scalar("SELECT danhsachnguoixem FROM datphonghop WHERE ten = @p0", title));
        page = await v.Post(page, new() { ["RadGrid1"] = Row(page, title) }, eventTarget: "hlDuyet");
        Assert.Equal("vanthu", site.Scalar("SELECT nguoipheduyet FROM datphonghop WHERE ten = @p0 AND trangthai = 2", title));
        // The participant gets exactly one internal message whose subject contains the title; the
        // match is compared under the C collation.
        Assert.Equal(1, Count("SELECT COUNT(*) FROM tinnhannoibo WHERE nguoinhan = @p0 AND strpos(chude COLLATE \"C\", @p1) > 0", who, title));
        // The SMS text carries the title without diacritics, so Họp becomes Hop. The account code
        // is plain ASCII and stays as it is.
        Assert.Equal(1L, site.ServicesScalar("SELECT COUNT(*) FROM sms.tin_nhan WHERE noi_dung = @p0", "Dat phong hop thanh cong: Hop " + who));

        // Deleting from the list removes the booking row outright.
        page = await v.Post(page, new() { ["RadGrid1"] = Row(page, title) }, eventTarget: "hlXoa");
        Assert.Equal(0, Count("SELECT COUNT(*) FROM datphonghop WHERE ten = @p0", title));
    }

    /// <summary>
    /// Bookings are refused without a room, or when they overlap a booking of the same room; the
    /// same hours in another room are accepted.
    /// </summary>
    [Fact]
    public async Task BookingThatOverlapsAnotherOfTheSameRoomIsRefused()
    {
        var room = Room();
        var other = Room();
        var b = await site.SignIn("vanthu", "vanthu123");
        // Books day 2 with the given start and end hours, each from a fresh add page.
        async Task<Page> Book(string name, string roomName, string from, string to)
        {
            var page = await b.Get("/QuanLyNghiepVu/LichPhongHop_Detail.aspx?idx=add");
            return await b.Post(page, new()
            {
                ["txtNoiDungHop"] = name, ["rdpBatDau"] = Day(2), ["rdpKetThuc"] = Day(2), ["rcbTuNgayGio"] = Opt(page, "rcbTuNgayGio", from),
                ["rcbDenNgayGio"] = Opt(page, "rcbDenNgayGio", to), ["rcbPhongHop"] = Opt(page, "rcbPhongHop", roomName),
            }, eventTarget: "hlSubmit");
        }
        // The "Chọn phòng" option stands for no room chosen, so the required-field message
        // appears.
        Assert.Contains("Vui lòng nhập dữ liệu có dấu (*)", (await Book("Không phòng", "Chọn phòng", "8", "10")).Text);
        Assert.Contains("CloseAndRebind();", (await Book("Họp trước", room.name, "8", "10")).Html);
        // 9 to 11 overlaps the accepted 8 to 10 in the same room, so it is refused.
        Assert.Contains("Lịch phòng họp này bị trùng", (await Book("Họp sau", room.name, "9", "11")).Text);
        Assert.Contains("CloseAndRebind();", (await Book("Họp bên", other.name, "9", "11")).Html);
        // Only the first booking reaches the first room.
        Assert.Equal(1, Count("SELECT COUNT(*) FROM datphonghop WHERE phonghopid = @p0", room.id));
    }

    /// <summary>
    /// The weekly room board shows an approved booking tomorrow as "HH:mm-HH:mm: name" and drops it
    /// on the next week.
    /// </summary>
    [Fact]
    public async Task MeetingRoomsByWeek()
    {
        var room = Room();
        string name = Uniq("Tuần ");
        // Status 2 marks the booking approved; AddHours(9.5) makes it end at 09:30.
        site.Execute("INSERT INTO datphonghop (id, ten, tungay, denngay, phonghopid, trangthai) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2, @p3, 2 FROM datphonghop",
            name, Today.AddDays(1).AddHours(8), Today.AddDays(1).AddHours(9.5), room.id);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/QuanLyNghiepVu/LichPhongHopTheoTuan.aspx");
        Assert.Contains(room.name, page.Text);
        Assert.Contains("08:00-09:30: " + name, page.Text);
        page = await b.Post(page, eventTarget: "btnSau");
        Assert.DoesNotContain(name, page.Text);
    }

    /// <summary>
    /// The weekly car board shows an approved trip in its week. The car itself is still listed in
    /// the next week, which has no trips.
    /// </summary>
    [Fact]
    public async Task CarsByWeek()
    {
        string car = Uniq("Xe "), trip = Uniq("Đi ");
        site.Execute("INSERT INTO dm_xedicongtac (id, ma, tenxe, thutu, trangthai) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p0, 50, 1 FROM dm_xedicongtac", car);
        // The car id is found by its unique code in a subquery, so one statement seeds the trip.
        site.Execute("INSERT INTO datxe (id, ten, tungay, denngay, xeid, trangthai) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2, (SELECT id FROM dm_xedicongtac WHERE ma = @p3), 2 FROM datxe",
            trip, Today.AddDays(2).AddHours(10), Today.AddDays(2).AddHours(11), car);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/QuanLyNghiepVu/LichXeCongTacTheoTuan.aspx");
        Assert.Contains("10:00-11:00: " + trip, page.Text);
        page = await b.Post(page, eventTarget: "btnSau");
        Assert.Contains(car, page.Text);
        Assert.DoesNotContain(trip, page.Text);
    }

    /// <summary>
    /// Vehicle categories can be added, edited, searched and deleted by admin, while a non-admin is
    /// sent to the sign-in page.
    /// </summary>
    [Fact]
    public async Task VehicleCategoryAddEditSearchDelete()
    {
        string code = Uniq("X");
        var b = await site.SignIn("admin", "admin123");
        var page = await b.Get("/Admin/DM_XeDiCongTac_Detail.aspx?idx=add");
        page = await b.Post(page, new() { ["txtMa"] = code }, eventTarget: "hlSubmit");
        // Posting only the code leaves required fields empty, so the form reports them and saves
        // nothing.
        Assert.Contains("Bạn chưa nhập đủ các mục *", page.Text);
        page = await b.Post(page, new() { ["txtMa"] = code, ["txtName"] = "Xe " + code, ["txtThuTu"] = "1" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        // The new id is read back by code, so the edit page can be opened for this row.
        object id = site.Scalar("SELECT id FROM dm_xedicongtac WHERE ma = @p0", code);
        page = await b.Get("/Admin/DM_XeDiCongTac_Detail.aspx?idx=edit&Id=" + id);
        page = await b.Post(page, new() { ["txtName"] = "Xe sửa " + code }, eventTarget: "hlSubmit");
        page = await b.Get("/Admin/DM_XeDiCongTac.aspx");
        page = await b.Post(page, new() { ["txtSearchKey"] = code }, button: "btnSearch");
        Assert.Contains("Xe sửa " + code, page.Text);
        page = await b.Post(page, new() { ["RadGrid1"] = Row(page, code) }, eventTarget: "hlXoa");
        Assert.Equal(0, Count("SELECT COUNT(*) FROM dm_xedicongtac WHERE ma = @p0", code));
        var clerk = await site.SignIn("vanthu", "vanthu123");
        // follow: false keeps the redirect response, so its Location header can be checked.
        Assert.Contains("/SignIn.aspx", (await clerk.Get("/Admin/DM_XeDiCongTac.aspx", follow: false)).Location);
    }

    /// <summary>
    /// A directory search narrows the list to the one new account, and deleting it removes the
    /// directory entry, the user and the membership row.
    /// </summary>
    [Fact]
    public async Task StaffDirectoryListSearchDelete()
    {
        string acc = Account();
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/QuanLyNghiepVu/DanhBaNhanVien.aspx");
        Assert.Contains("Người " + acc, page.Text);
        page = await b.Post(page, new() { ["txtSearchKey"] = acc }, button: "btnSearch");
        Assert.Single(page.FindAll("tr[data-keys]"));
        // After the search, index 0 is the only row.
        page = await b.Post(page, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        // All three counts are added, so a single zero proves each table lost its row.
        Assert.Equal(0, Count("SELECT (SELECT COUNT(*) FROM danhba WHERE madanhba = @p0) + (SELECT COUNT(*) FROM users WHERE account = @p0) " +
            "+ (SELECT COUNT(*) FROM membership_users WHERE username = @p0)", acc));
    }

    /// <summary>
    /// The staff edit page validates the name, saves departments, title, display name and password,
    /// and the new password works for sign-in.
    /// </summary>
    [Fact]
    public async Task EditStaffMemberWithHisAccount()
    {
        string acc = Account();
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/QuanLyNghiepVu/DanhBaNhanVien_Detail.aspx?Id=" + acc);
        Assert.Equal(acc, page.ById("txtTenTaiKhoan").GetAttribute("value"));
        // A two-letter name is rejected; the popup does not close and nothing is saved.
        page = await b.Post(page, new() { ["txtTenNguoiDung"] = "AB" }, eventTarget: "hlSubmit");
        Assert.DoesNotContain("CloseAndRebind();", page.Html);
        // txtPasword is the field id as the page uses it.
        page = await b.Post(page, new()
        {
            ["txtTenNguoiDung"] = "Tên mới " + acc, ["txtPasword"] = "moi123", ["txtPassword2"] = "moi123",
        }, eventTarget: "hlSubmit", lists: new()
        {
            ["rlPhongBan"] = ["", Box(page, "rlPhongBan", "Lãnh đạo Cảng vụ"), Box(page, "rlPhongBan", "Văn phòng")],
            ["rlChucVu"] = ["", Box(page, "rlChucVu", "Trưởng phòng")],
        });
        Assert.Contains("CloseAndRebind();", page.Html);
        // Chosen departments are stored as concatenated id#name; pairs, in the order they appear
        // in the list.
        Assert.Equal("8#Lãnh đạo Cảng vụ;1#Văn phòng;", site.Scalar("SELECT phongban FROM danhba WHERE madanhba = @p0", acc));
        Assert.Equal("3#Trưởng phòng;", site.Scalar("SELECT chucvu FROM danhba WHERE madanhba = @p0", acc));
        Assert.Equal("Tên mới " + acc, site.Scalar("SELECT name FROM users WHERE account = @p0", acc));
        // Signing in with the new password proves the membership row was updated.
        await site.SignIn(acc, "moi123");
    }

    /// <summary>
    /// Published notices are visible to staff and drafts are not. An unread row is bold, and
    /// opening a notice records the reader; the creator can then delete the draft.
    /// </summary>
    [Fact]
    public async Task InternalNoticesReadStateAndDelete()
    {
        string tag = Uniq("");
        var v = await site.SignIn("vanthu", "vanthu123");
        var page = await v.Get("/QuanLyNghiepVu/ThongBaoNoiBo_Detail.aspx?idx=add");
        // Only this notice is posted with the published status; the next one keeps the form's
        // default.
        page = await v.Post(page, new() { ["txtTieuDe"] = "Phát hành " + tag, ["rcbTrangThai"] = Opt(page, "rcbTrangThai", "Đã phát hành") }, eventTarget: "hlSubmit");
        page = await v.Get("/QuanLyNghiepVu/ThongBaoNoiBo_Detail.aspx?idx=add");
        page = await v.Post(page, new() { ["txtTieuDe"] = "Nháp " + tag }, eventTarget: "hlSubmit");

        var c = await site.SignIn("chuyenvien", "chuyenvien123");
        page = await c.Get("/QuanLyNghiepVu/ThongBaoNoiBo.aspx");
        Assert.DoesNotContain("Nháp " + tag, page.Text);
        // The unread published notice is rendered in bold for this reader.
        Assert.Contains("bold", page.FindAll("tr[data-keys]").First(r => r.TextContent.Contains("Phát hành " + tag)).GetAttribute("style"));
        page = await c.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, "Phát hành " + tag));
        // Opening the notice records the reader as "chuyenvien;" in danhsachnguoidaxem.
        Assert.Equal("chuyenvien;", site.Scalar("SELECT danhsachnguoidaxem FROM thongbao WHERE tieude = @p0", "Phát hành " + tag));

        page = await v.Get("/QuanLyNghiepVu/ThongBaoNoiBo.aspx");
        // The creator deletes the draft from the list.
        page = await v.Post(page, new() { ["RadGrid1"] = Row(page, "Nháp " + tag) }, eventTarget: "hlXoa");
        Assert.Equal(0, Count("SELECT COUNT(*) FROM thongbao WHERE tieude = @p0", "Nháp " + tag));
    }

    /// <summary>
    /// Opening the incoming-document popup shows the processing status and flow, marks the document
    /// read for the viewer, and button b1 deletes its attachment from disk and from the database.
    /// </summary>
    [Fact]
    public async Task IncomingDocumentPopupShowsTheFlowAndDeletesAnAttachment()
    {
        string tag = Uniq("");
        // The flow XML has a root node and one child for vanthu with RoleID ;xlc;; the page
        // renders it as a tree.
        string flow = "<DocumentElement><TableLuongXuLyVBDen><NodeID>;root;</NodeID><Title>Luồng xử lý</Title></TableLuongXuLyVBDen>" +
            "<TableLuongXuLyVBDen><NodeID>;vanthu;</NodeID><Title>Nguyễn Văn Thư</Title><ParentNode>;root;</ParentNode><RoleID>;xlc;</RoleID></TableLuongXuLyVBDen></DocumentElement>";
        // vanthu is listed in danhsachnguoichuaxuly, which is why the popup reports the document
        // as not yet processed.
        long id = Convert.ToInt64(site.Scalar("INSERT INTO vanbanden_garlero (id, trichyeu, noigui, danhsachnguoichuaxuly, danhsachnguoixem, luongxuly, ngayvanban) " +
            "SELECT COALESCE(MAX(id), 0) + 1, @p0, 'Cục Hàng hải', ';vanthu;', '', @p1, LOCALTIMESTAMP FROM vanbanden_garlero RETURNING id", "V/v " + tag, flow));
        // The stored path is relative to the web root under the fixture's Root, so the page can
        // find and delete the real file.
        string path = "/Uploads/VanBanDennqtfile/" + tag + ".txt", file = Path.Combine(site.Root, "src/VOfficeProject" + path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, tag);
        site.Execute("INSERT INTO vanbandennqtfile (id, vanbanfileid, name, path) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2 FROM vanbandennqtfile", id, tag + ".txt", path);

        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/Popup/ChiTietVBDen.aspx?Id=" + id);
        Assert.Equal("Chưa xử lý", page.ById("lblTrangThaiXuLy").TextContent);
        Assert.Contains("Nguyễn Văn Thư", page.ById("rtvLuongXuLy").TextContent);
        // Opening the popup writes Đã đọc into the flow XML.
        Assert.Equal(1, Count("SELECT COUNT(*) FROM vanbanden_garlero WHERE id = @p0 AND strpos(luongxuly COLLATE \"C\", 'Đã đọc') > 0", id));
        // Opening the popup also adds the viewer to danhsachnguoixem.
        Assert.Equal("vanthu;", site.Scalar("SELECT danhsachnguoixem FROM vanbanden_garlero WHERE id = @p0", id));
        // b1 removes the attachment: the file name leaves the page, the file leaves the disk and
        // the row leaves vanbandennqtfile.
        page = await b.Post(page, eventTarget: "b1");
        Assert.DoesNotContain(tag + ".txt", page.Text);
        Assert.False(File.Exists(file));
        Assert.Equal(0, Count("SELECT COUNT(*) FROM vanbandennqtfile WHERE vanbanfileid = @p0", id));
    }
}
