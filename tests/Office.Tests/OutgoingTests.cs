/*
 * Drives the outgoing-document pages and some nearby pages end to end. Each test seeds rows
 * directly in the database through the shared SiteFixture, signs in as a seeded account, and moves
 * through pages with GET and POST requests. It then checks both the rendered page and the stored
 * columns. Doc and Incoming insert outgoing and incoming documents with ids one past the current
 * maximum, and Register sets the year's last number in the numbering register. Row and Node find a
 * grid row's or check box's posted value by its visible text. Rows carry unique text because every
 * test in the "site" collection shares one fixture and its database.
 */
using Xunit;

namespace Office.Tests;

/// <summary>Outgoing documents in the web-site pages, the shared helpers, the incoming search, the staff
/// calendars, four category lists and the task list.</summary>
[Collection("site")]
public class OutgoingTests(SiteFixture site)
{
    /// <summary>
    /// Appends the first eight hex digits of a fresh GUID. The "N" format has no dashes, so "Xóa"
    /// becomes something like "Xóa 3f2a9c1b". Tests then find their own rows by that text even
    /// though rows from other tests stay in the same tables.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];
    object Column(long id, string column) => site.Scalar($"SELECT {column} FROM vanbandi_garlero WHERE id = @p0", id);
    /// <summary>
    /// An empty set of overridden fields, used where a button is pressed with nothing typed in, as
    /// with the signing button before any PIN is entered.
    /// </summary>
    static readonly Dictionary<string, string> None = new();

    // The leader sent the document to the specialist (to coordinate) and the clerk (for information),
    // who gave an opinion at a set time; the log names a lead person; one opinion exists.
    const string Flow = "<DocumentElement><LuongXuLy><NodeID>;root;</NodeID><Title>Luồng xử lý</Title></LuongXuLy>"
        + "<LuongXuLy><NodeID>;lanhdao;</NodeID><Title>Trần Lãnh Đạo(Người gửi)</Title><ParentNode>;root;</ParentNode></LuongXuLy>"
        + "<LuongXuLy><NodeID>;chuyenvien;</NodeID><Title>Phạm Chuyên Viên(Phối hợp)</Title><ParentNode>;lanhdao;</ParentNode><RoleID>;ph;</RoleID><Roles>;Phối hợp;</Roles></LuongXuLy>"
        + "<LuongXuLy><NodeID>;vanthu;</NodeID><Title>Nguyễn Văn Thư(Để biết)</Title><ParentNode>;lanhdao;</ParentNode><RoleID>;db;</RoleID><Roles>;Để biết;</Roles>"
        + "<DaChoYKien>Đã xem</DaChoYKien><ThoiGianChoYKien>01/02/2024 09:30:00</ThoiGianChoYKien></LuongXuLy></DocumentElement>";
    /// <summary>
    /// The log entry's NguoiChuTri holds truongphong. The opinion test checks that this field is
    /// still there after the log is rewritten.
    /// </summary>
    const string Log = "<DocumentElement><Logs><STT>1</STT><ID>a</ID><User>Trần Lãnh Đạo</User><UserName>lanhdao</UserName><Time>2024-02-01T09:30:00</Time>"
        + "<Title>Chuyển xử lý</Title><Body /><NhomXuLy>Văn phòng</NhomXuLy><NguoiChuTri>truongphong</NguoiChuTri><ATT /></Logs></DocumentElement>";
    /// <summary>
    /// The Body text "Ý kiến đầu tiên" is the marker several tests look for to show that earlier
    /// opinions are kept and displayed.
    /// </summary>
    const string Opinion = "<DocumentElement><DSYKienXuLy><STT>1</STT><ID>b</ID><User>Trần Lãnh Đạo</User><UserName>lanhdao</UserName><Time>2024-02-01T09:30:00</Time>"
        + "<Title>Ý kiến</Title><Body>Ý kiến đầu tiên</Body><ATT /></DSYKienXuLy></DocumentElement>";

    /// <summary>An outgoing document in the given state, with the flow, log and opinion above.</summary>
    long Doc(string trichYeu, int state, string pending = "vanthu;chuyenvien;", string number = null)
    {
        // The new id is MAX(id) + 1, computed in the same statement; COALESCE gives 1 on an empty
        // table. soghiso takes the whole number and sovanbandi the part before the first slash, so
        // "7/CVHP" stores "7". A null number leaves both columns null because of the ?. operator.
        // Each row is dated now, nam is this year, isdang is 0 and the pending list defaults to
        // "vanthu;chuyenvien;".
        site.Execute(@"INSERT INTO vanbandi_garlero (id, trichyeu, trangthai, trangthaihienthi, loaivanbanid, donvisoanthao, ngaychuyen, ngayvanban, nam,
            nguoitao, kynhan, nguoiky, isdang, soghiso, sovanbandi, danhsachnguoichuaxuly, luongxuly, vbdlog, ykienxuly)
            SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, 1, 14, 'Văn phòng', LOCALTIMESTAMP, LOCALTIMESTAMP, extract(year from LOCALTIMESTAMP),
            'chuyenvien', 'Trần Lãnh Đạo', 'lanhdao', 0, @p2, @p3, @p4, @p5, @p6, @p7 FROM vanbandi_garlero",
            trichYeu, state, number, number?.Split('/')[0], pending, Flow, Log, Opinion);
        // The id is read back by trichyeu, so every caller passes a unique abstract, either from
        // Unique or with a GUID tag. A repeated abstract could match another test's row.
        return Convert.ToInt64(site.Scalar("SELECT id FROM vanbandi_garlero WHERE trichyeu = @p0", trichYeu));
    }

    /// <summary>
    /// Seeds an incoming document in trangthai 2 with empty flow, log and opinion XML. The pending
    /// users go into danhsachnguoidangxuly, and the id is read back by soghiso, so the number must
    /// be unique.
    /// </summary>
    long Incoming(string number, string trichYeu, string pending = "")
    {
        // The NOT EXISTS guard inserts the 'TT-VBDi' category only on the first call. The scalar
        // subquery that follows needs exactly one matching row.
        site.Execute("INSERT INTO dm_theloai (matheloai, tentheloai, trangthai) SELECT 'TT-VBDi', 'Thường', 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'TT-VBDi')");
        // Every incoming row gets sovanbanden '1', so tests tell them apart by soghiso, which
        // holds the unique number passed in.
        site.Execute(@"INSERT INTO vanbanden_garlero (id, sovanbanden, soghiso, trichyeu, trangthai, trangthaihienthi, nam, ngayden, ngayvanban, noigui, theloaiid,
            phongxuly, danhsachnguoidangxuly, luongxuly, vbdlog, ykienxuly)
            SELECT COALESCE(MAX(id), 0) + 1, '1', @p0, @p1, 2, 1, extract(year from LOCALTIMESTAMP), LOCALTIMESTAMP, LOCALTIMESTAMP, 'UBND',
            (SELECT id FROM dm_theloai WHERE matheloai = 'TT-VBDi'), 'Văn phòng', @p2,
            '<DocumentElement />', '<DocumentElement />', '<DocumentElement />' FROM vanbanden_garlero", number, trichYeu, pending);
        return Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE soghiso = @p0", number));
    }

    /// <summary>The posted value (index) of the grid row that shows the text.</summary>
    static string Row(Page page, string text) =>
        page.FindAll("input[data-sel]").First(i => i.Closest("tr").TextContent.Contains(text)).GetAttribute("value");

    /// <summary>The posted value of the check box (of a tree node or a list item) whose text starts with the given text.</summary>
    internal static string Node(Page page, string control, string text) => page.FindAll($"input[type=checkbox][name$='${control}']")
        .First(i => (i.ParentElement.TagName == "LABEL" ? i.ParentElement.TextContent : i.NextElementSibling?.TextContent ?? "").Trim().StartsWith(text)).GetAttribute("value");

    /// <summary>
    /// Both helpers come from OutgoingAppTests, so the two test classes pick combo options and
    /// build PDF uploads the same way.
    /// </summary>
    static string Option(Page page, string id, string text) => OutgoingAppTests.Option(page, id, text);
    static byte[] Pdf() => OutgoingAppTests.Pdf();

    /// <summary>
    /// Opening the module's default page redirects each role to its first menu page. admin has no
    /// outgoing menu and is expected on the no-permission page.
    /// </summary>
    [Theory]
    [InlineData("vanthu", "/VBDi/VBDaKy.aspx")]
    [InlineData("chuyenvien", "/VBDi/TrinhLDPhong.aspx")]
    [InlineData("admin", "/NotPermission.html")]
    public async Task OutgoingModuleEntrySendsEachRoleToItsFirstMenuRow(string user, string first)
    {
        // follow: false leaves the redirect unfollowed, so Location still holds its target.
        var page = await (await site.SignIn(user, user + "123")).Get("/VBDi/Default.aspx", follow: false);
        Assert.Equal(first, page.Location);
    }

    [Fact]
    public async Task IssuedDocumentsListShowsTheDetailFlowOpinionsAndLogAndMarksItRead()
    {
        string t = Unique("Đã phát hành");
        long id = Doc(t, 4, number: "7/CVHP");
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/VBDi/VBDaPhatHanh.aspx");
        // A grid row is selected with a "Select$" postback that carries the row's posted value as
        // the event argument.
        page = await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, t));
        // The detail must show the number, a flow node title, the seeded opinion body and the
        // seeded log title.
        foreach (var shown in new[] { "7/CVHP", "Phạm Chuyên Viên(Phối hợp)", "Ý kiến đầu tiên", "Chuyển xử lý" }) Assert.Contains(shown, page.Text);
        // Viewing the document records the user in danhsachnguoixem and marks their flow node
        // read.
        Assert.Equal("chuyenvien;", Column(id, "danhsachnguoixem"));
        Assert.Contains("<DaDoc>Đã đọc", (string)Column(id, "luongxuly"));
    }

    [Fact]
    public async Task StarringADocumentTakesOffOnlyTheUsersOwnEntry()
    {
        string t = Unique("Đánh dấu");
        long id = Doc(t, 4);
        // 'xchuyenvien;' is another user's entry that contains "chuyenvien;" as its tail. It shows
        // that the star touches only the exact entry of the signed-in user.
        site.Execute("UPDATE vanbandi_garlero SET vanbandanhdau = 'xchuyenvien;' WHERE id = @p0", id);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/VBDi/VBDaPhatHanh.aspx");
        page = await b.Post(page, button: $"RadGrid1$i{Row(page, t)}$b1");
        // The first click appends the user's entry: "xchuyenvien;" becomes
        // "xchuyenvien;chuyenvien;".
        Assert.Equal("xchuyenvien;chuyenvien;", Column(id, "vanbandanhdau"));
        // The second click must remove only "chuyenvien;" and leave "xchuyenvien;" whole. Removing
        // by plain substring would strip the tail of the other entry too.
        await b.Post(page, button: $"RadGrid1$i{Row(page, t)}$b1");
        Assert.Equal("xchuyenvien;", Column(id, "vanbandanhdau"));
    }

    /// <summary>
    /// Each list is paired with the trangthai it shows. VBDiDang also needs isdang set to 1, which
    /// the update in the test body chooses by list name.
    /// </summary>
    [Theory]
    [InlineData("VBDaKy", 3)]
    [InlineData("ChoPhatHanh", 3)]
    [InlineData("ChuyenVPTrinhKy", 5)]
    [InlineData("VBChoKy", 5)]
    [InlineData("VBTraLai", 8)]
    [InlineData("VBChoTrinhKy", 9)]
    [InlineData("TrinhLDPhong", 99)]
    [InlineData("VBDiDang", 4)]
    public async Task TheStarOfEachListTakesOffOnlyTheUsersOwnEntry(string list, int state)
    {
        string t = Unique("Đánh dấu");
        long id = Doc(t, state);
        site.Execute("UPDATE vanbandi_garlero SET vanbandanhdau = 'xvanthu;', isdang = @p1 WHERE id = @p0", id, list == "VBDiDang" ? 1 : 0);
        var b = await site.SignIn("vanthu", "vanthu123");
        // The star button's name is found by IncomingAppTests.Star in the last page the browser
        // loaded, b.Last, by the row's abstract.
        await b.Post(await b.Get($"/VBDi/{list}.aspx"), button: IncomingAppTests.Star(b.Last, t));
        // A single click adds the user once next to the lookalike entry, for example "xvanthu;"
        // becomes "xvanthu;vanthu;".
        Assert.Equal("xvanthu;vanthu;", Column(id, "vanbandanhdau"));
    }

    [Fact]
    public async Task FinishAllCompletesOnlyTheDocumentsTheClerksSearchShows()
    {
        // The same tag goes into one abstract only. The other document gets a different unique
        // text, so the search shows exactly one of the pair.
        string tag = Guid.NewGuid().ToString("N")[..8];
        long found = Doc("Hoàn thành " + tag, 4), other = Doc(Unique("Hoàn thành khác"), 4);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Post(await b.Get("/VBDi/VBDaPhatHanh.aspx"), new() { ["txtSearchKey"] = tag }, button: "btnSearch");
        // Finishing all acts on the rows the current search shows, not on every row in the list.
        await b.Post(page, eventTarget: "lnkHoanThanhTatCa");
        // vanthu moves from pending to done. "vanthu;chuyenvien;" becomes ";chuyenvien;" and the
        // done list becomes ";vanthu;". The leading ";" is part of the stored value.
        Assert.Equal(";chuyenvien;", Column(found, "danhsachnguoichuaxuly"));
        Assert.Equal(";vanthu;", Column(found, "danhsachnguoidaxuly"));
        Assert.Contains("Hoàn thành tất cả", (string)Column(found, "vbdlog"));
        // The document the search did not show keeps its seeded pending list unchanged.
        Assert.Equal("vanthu;chuyenvien;", Column(other, "danhsachnguoichuaxuly"));
    }

    [Fact]
    public async Task TheClerkDeletesAnIssuedDocument()
    {
        string t = Unique("Xóa");
        long id = Doc(t, 4);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDaPhatHanh.aspx");
        // The delete link reads the selected row from the posted RadGrid1 field, which holds the
        // row's value.
        page = await b.Post(page, new() { ["RadGrid1"] = Row(page, t) }, eventTarget: "hlXoa");
        Assert.DoesNotContain(t, page.Text);
        Assert.Null(site.Scalar("SELECT id FROM vanbandi_garlero WHERE id = @p0", id));
    }

    /// <summary>
    /// Two statements run in one call. The first inserts the year's 'Văn bản đi'/'Công văn'
    /// register row only if it is missing, and the second sets its sovanban. Either way the last
    /// number ends up as the given value.
    /// </summary>
    void Register(int last) =>
        site.Execute(@"INSERT INTO quanly_sovanban (id, module, loaivanban, year, sovanban) SELECT (SELECT COALESCE(MAX(id), 0) + 1 FROM quanly_sovanban),
            'Văn bản đi', 'Công văn', extract(year from LOCALTIMESTAMP), @p0 WHERE NOT EXISTS (SELECT 1 FROM quanly_sovanban WHERE module = 'Văn bản đi' AND loaivanban = 'Công văn' AND year = extract(year from LOCALTIMESTAMP));
            UPDATE quanly_sovanban SET sovanban = @p0 WHERE module = 'Văn bản đi' AND loaivanban = 'Công văn' AND year = extract(year from LOCALTIMESTAMP)", last);

    /// <summary>The clerk issues a signed document with a PDF; returns the signing page it goes on to.</summary>
    async Task<(Browser, Page)> Issue(long id)
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDaDaKy_PhatHanh.aspx?Id=" + id);
        // A unique PDF is uploaded, and the page is expected to go on to its own signing step,
        // act=Sign, for the same id.
        page = await b.Post(page, new() { ["chkIsTraLoiCongVan"] = null }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = (Unique("phat hanh") + ".pdf", Pdf()) });
        Assert.Equal("/VBDi/VBDaDaKy_PhatHanh.aspx?act=Sign&Id=" + id, page.Url);
        return (b, page);
    }

    [Fact]
    public async Task IssuingTakesTheRegistersNextNumberAndStoresItWithTheYear()
    {
        // A random last number keeps the expectation apart from earlier runs. With 4520 the form
        // offers 4521, soghiso becomes "4521/CVHP" and the register holds 4521.
        int last = Random.Shared.Next(1000, 900000);
        Register(last);
        long id = Doc(Unique("Phát hành"), 3);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDaDaKy_PhatHanh.aspx?Id=" + id);
        Assert.Equal((last + 1).ToString(), page.ById("txtSoVanBan").GetAttribute("value"));
        // An empty abstract must be refused with its message before anything is issued.
        Assert.Contains("Chưa nhập trích yếu", (await b.Post(page, new() { ["txtTrichYeu"] = "" }, eventTarget: "hlSubmit")).Text);
        await Issue(id);
        // Issuing moves the document from trangthai 3 to 4 and stores this year in nam.
        Assert.Equal(4, Convert.ToInt32(Column(id, "trangthai")));
        Assert.Equal($"{last + 1}/CVHP", Column(id, "soghiso"));
        Assert.Equal(DateTime.Now.Year, Convert.ToInt32(Column(id, "nam")));
        Assert.Equal(last + 1, Convert.ToInt32(site.Scalar("SELECT sovanban FROM quanly_sovanban WHERE module = 'Văn bản đi' AND loaivanban = 'Công văn' AND year = @p0", DateTime.Now.Year)));
    }

    [Fact]
    public async Task ANumberTakenWithADepartmentSuffixIsRefused()
    {
        int number = Random.Shared.Next(1000, 900000);
        // An existing number that carries a department suffix, such as "N/CVHP-VP", must still
        // count as taken when N is entered again.
        Doc(Unique("Đã có số"), 4, number: $"{number}/CVHP-VP");
        long id = Doc(Unique("Trùng số"), 3);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDaDaKy_PhatHanh.aspx?Id=" + id);
        // Choosing the department first is a postback of its own, so the page the test submits
        // already reflects Văn phòng.
        page = await b.Post(page, new() { ["rcbPhongSoanThao"] = Option(page, "rcbPhongSoanThao", "Văn phòng") }, eventTarget: "rcbPhongSoanThao");
        page = await b.Post(page, new() { ["txtSoVanBan"] = number.ToString(), ["chkIsTraLoiCongVan"] = null }, eventTarget: "hlSubmit",
            files: new() { ["rauFiles"] = ("trung.pdf", Pdf()) });
        Assert.Contains("Số văn bản này đã tồn tại", page.Text);
        // After the refusal the document stays signed but not issued, in trangthai 3.
        Assert.Equal(3, Convert.ToInt32(Column(id, "trangthai")));
    }

    [Fact]
    public async Task SigningRemotelyAndReleasingClosesTheIncomingDocumentItAnswers()
    {
        long id = Doc(Unique("Ký và phát hành"), 3);
        string number = Unique("CV đến");
        long incoming = Incoming(number, "Hỏi ý kiến");
        var (b, page) = await Issue(id);
        // Counts signature rows in the separate services database, so the test can check that
        // exactly one signature is added.
        long Signings() => (long)site.ServicesScalar("SELECT count(*) FROM signpdf.chu_ky WHERE noi_dung = 'Nguyễn Văn Thư'");
        long signings = Signings();
        // Pressing sign with no PIN must fail with the account-or-PIN message.
        Assert.Contains("Tài khoản hoặc mã PIN chưa đúng", (await b.Post(page, None, button: "btnKySo")).Text);
        // PIN 1234 and the uploaded file, chosen by its "phat hanh" text, produce a stored file
        // whose name ends in "_signed3.pdf". The page must report it.
        page = await b.Post(page, new() { ["txtPIN"] = "1234", ["rcbFilePdfList"] = Option(page, "rcbFilePdfList", "phat hanh") }, button: "btnKySo");
        string signed = (string)site.Scalar("SELECT name FROM vanbandinqtfile WHERE vanbanfileid = @p0", id);
        Assert.EndsWith("_signed3.pdf", signed);
        Assert.Contains("Đã ký tập tin: " + signed, page.Text);
        Assert.Equal(signings + 1, Signings());
        // hdTraLoiCongVanList carries the incoming id being answered. The redirect goes to the
        // inter-agency preview, isrelease becomes 1, and the incoming document moves from
        // trangthai 2 to 3 with a closing log entry.
        page = await b.Post(page, new() { ["txtTraLoiCongVan"] = number, ["hdTraLoiCongVanList"] = incoming.ToString() }, eventTarget: "hlSubmit", follow: false);
        Assert.Equal("/LienThong/LTBPhatHanhPreview.aspx?Id=" + id, page.Location);
        Assert.Equal(1, Convert.ToInt32(Column(id, "isrelease")));
        Assert.Equal(3, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbanden_garlero WHERE id = @p0", incoming)));
        Assert.Contains("Kết thúc văn bản do phát hành văn bản đi trả lời", (string)site.Scalar("SELECT vbdlog FROM vanbanden_garlero WHERE id = @p0", incoming));
    }

    [Fact]
    public async Task EditADraftSentToTheDepartmentHead()
    {
        long id = Doc(Unique("Dự thảo"), 1);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/VBDi/TrinhLDPhong_CapNhat.aspx?Id=" + id);
        // An empty abstract is refused before the real edit is posted on the same page.
        Assert.Contains("Chưa nhập trích yếu", (await b.Post(page, new() { ["txtTrichYeu"] = "" }, eventTarget: "hlSubmit")).Text);
        string t = Unique("Dự thảo đã sửa");
        page = await b.Post(page, new() { ["txtTrichYeu"] = t, ["chkIsTraLoiCongVan"] = null }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        Assert.Equal(t, Column(id, "trichyeu"));
        // After the edit the pending list is rebuilt from the flow, leader first, with a leading
        // ";": ";lanhdao;chuyenvien;vanthu;".
        Assert.Equal(";lanhdao;chuyenvien;vanthu;", Column(id, "danhsachnguoichuaxuly"));
        Assert.Contains("<User>Phạm Chuyên Viên</User>", (string)Column(id, "vbdlog"));
    }

    [Fact]
    public async Task PickTheIncomingDocumentsAReplyAnswers()
    {
        string number = Unique("CV cần trả lời");
        long incoming = Incoming(number, "Đề nghị trả lời");
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Post(await b.Get("/VBDi/TrinhLDPhong_ChonVB.aspx"), new() { ["txtSoGoc"] = number }, button: "btnTim");
        // Searching by the unique original number must give exactly one selectable row.
        Assert.Single(page.FindAll("input[data-sel]"));
        page = await b.Post(page, new() { ["RadGrid1"] = Row(page, number) }, eventTarget: "hlSubmit");
        // The doubled braces in the interpolated string are literal braces. Each id list and
        // number list ends in ";", as in "IdList: '42;'".
        Assert.Contains($"CloseAndRebind({{ IdList: '{incoming};', SoGhiSoList: '{number};' }});", page.Html);
    }

    [Fact]
    public async Task LeaderFeedbackOnADraftKeepsEarlierOpinionsAndListsThePendingAccounts()
    {
        long id = Doc(Unique("Chờ trình ký"), 1);
        var other = await site.SignIn("chuyenvien", "chuyenvien123");
        // chuyenvien is not the signer, so the feedback post must end on the no-permission page
        // and leave trangthai at 1.
        var refused = await other.Post(await other.Get("/VBDi/VBChoTrinhKy_YKienPhanHoi.aspx?Id=" + id), new() { ["txtYKienXuLy"] = "Không phải người ký" }, eventTarget: "hlSubmit");
        Assert.Equal("/NotPermission.html", refused.Url);
        Assert.Equal(1, Convert.ToInt32(Column(id, "trangthai")));
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get("/VBDi/VBChoTrinhKy_YKienPhanHoi.aspx?Id=" + id);
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Sửa đoạn hai" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        // The leader's feedback moves the draft to trangthai 2 and appends the new opinion after
        // the seeded one instead of replacing it.
        Assert.Equal(2, Convert.ToInt32(Column(id, "trangthai")));
        string opinions = (string)Column(id, "ykienxuly");
        Assert.Contains("Ý kiến đầu tiên", opinions);
        Assert.Contains("Sửa đoạn hai", opinions);
        // The test expects this exact list, with lanhdao repeated: "lanhdao;lanhdao;chuyenvien;".
        Assert.Equal("lanhdao;lanhdao;chuyenvien;", Column(id, "danhsachnguoichuaxuly"));
    }

    [Fact]
    public async Task GiveAnOpinionKeepsEveryFieldOfTheFlowAndLog()
    {
        long id = Doc(Unique("Cho ý kiến"), 2);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/VBDi/VBChuaGiaoXuLy_ChoYKien.aspx?Id=" + id);
        string file = Unique("y kien") + ".txt";
        // The u8 suffix turns the text into its UTF-8 bytes for the uploaded .txt file.
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Nhất trí" }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = (file, "ý kiến"u8.ToArray()) });
        Assert.Contains("CloseAndRebind();", page.Html);
        string flow = (string)Column(id, "luongxuly"), log = (string)Column(id, "vbdlog");
        // DaChoYKien takes the new opinion, while ThoiGianChoYKien keeps its seeded value and the
        // log keeps its NguoiChuTri. A rewrite of the flow or log that dropped unknown fields
        // would fail these checks.
        Assert.Contains("<DaChoYKien>Nhất trí</DaChoYKien>", flow);
        Assert.Contains("<ThoiGianChoYKien>01/02/2024 09:30:00</ThoiGianChoYKien>", flow);
        Assert.Contains("<NguoiChuTri>truongphong</NguoiChuTri>", log);
        Assert.Contains("<UserName>chuyenvien</UserName>", (string)Column(id, "ykienxuly"));
        Assert.Equal(";chuyenvien;", Column(id, "danhsachnguoidaxuly"));
        // The attached file is stored as a row keyed by the document id and the uploaded name.
        Assert.NotNull(site.Scalar("SELECT id FROM vanbandinqtfile WHERE vanbanfileid = @p0 AND name = @p1", id, file));
    }

    [Fact]
    public async Task UpdateOwnStateToForInformation()
    {
        long id = Doc(Unique("Cập nhật trạng thái"), 2);
        var other = await site.SignIn("truongphong", "truongphong123");
        var form = await other.Get("/VBDi/VBDuocGiaoXuLy_CapNhatTrangThai.aspx?Id=" + id);
        // truongphong is not among the flow's nodes, and the status post is expected to land on
        // the no-permission page with danhsachnguoidaxuly still null.
        Assert.Equal("/NotPermission.html", (await other.Post(form, new() { ["rcbTrangThaiXuLy"] = Option(form, "rcbTrangThaiXuLy", "Đã xử lý") }, eventTarget: "hlSubmit")).Url);
        Assert.Null(Column(id, "danhsachnguoidaxuly"));
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDuocGiaoXuLy_CapNhatTrangThai.aspx?Id=" + id);
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Để biết") }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        // Choosing "Để biết" puts the user in danhsachnguoikhongxuly. It adds a log entry titled
        // "Để biết (…" and sets the user's flow role.
        Assert.Equal(";vanthu;", Column(id, "danhsachnguoikhongxuly"));
        Assert.Contains("<Title>Để biết (", (string)Column(id, "vbdlog"));
        Assert.Contains("<Roles>Để biết</Roles>", (string)Column(id, "luongxuly"));
    }

    [Fact]
    public async Task ForwardSeveralDocumentsAtOnceRemovesOnlyTheUsersOwnEntry()
    {
        long one = Doc(Unique("Chuyển một"), 2), two = Doc(Unique("Chuyển hai"), 2);
        // Both documents get a lookalike entry, "xtruongphong;", in front of the user's own, so
        // the forward must remove only the exact entry.
        site.Execute("UPDATE vanbandi_garlero SET danhsachnguoidangxuly = 'xtruongphong;truongphong;' WHERE id IN (@p0, @p1)", one, two);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get($"/VBDi/VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId={one},{two}");
        // The role radio whose value ends in "$rdCT" is the one posted to mark the added person as
        // lead.
        string chuTri = page.FindAll("input[name=LoaiXuLy]").First(i => i.GetAttribute("value").EndsWith("$rdCT")).GetAttribute("value");
        // hlThemCB adds the person ticked in the department tree to the list being built. The
        // ticked values are posted with an empty first element.
        page = await b.Post(page, new() { ["LoaiXuLy"] = chuTri }, eventTarget: "hlThemCB",
            lists: new() { ["rtvUserByPhongBan"] = ["", Node(page, "rtvUserByPhongBan", "Nguyễn Văn Thư")] });
        Assert.Contains("Nguyễn Văn Thư - CV(Chủ trì)", page.Text);
        // Submitting with a status and an opinion forwards every id given in AllId at once.
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Đã xử lý"), ["txtYKienXuLy"] = "Giao văn thư" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        foreach (long id in new[] { one, two })
        {
            // For each document, "xtruongphong;truongphong;" becomes "xtruongphong;", the user
            // lands in the done list and nguoichutri becomes vanthu, the person added as lead.
            Assert.Equal("xtruongphong;", Column(id, "danhsachnguoidangxuly"));
            Assert.Equal("truongphong;", Column(id, "danhsachnguoidaxuly"));
            Assert.Equal("vanthu", Column(id, "nguoichutri"));
        }
    }

    [Fact]
    public async Task TheClerkForwardsTwoDocumentsHeIssued()
    {
        long one = Doc(Unique("Phát hành một"), 3), two = Doc(Unique("Phát hành hai"), 3);
        var b = await site.SignIn("vanthu", "vanthu123");
        foreach (long id in new[] { one, two })
        {
            // The flow's people, the clerk among them, stay ticked as the issue page shows them.
            var issue = await b.Get("/VBDi/VBDaDaKy_PhatHanh.aspx?Id=" + id);
            // The ticked flow nodes are gathered from the issue page and posted back with an empty
            // first element, so the issue keeps the same people.
            await b.Post(issue, new() { ["chkIsTraLoiCongVan"] = null }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = (Unique("phat hanh") + ".pdf", Pdf()) },
                lists: new() { ["rtvLuongXuLy"] = issue.FindAll("input[name$='$rtvLuongXuLy'][checked]").Select(i => i.GetAttribute("value")).Prepend("").ToArray() });
        }
        var page = await b.Get($"/VBDi/VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId={one},{two}");
        string chuTri = page.FindAll("input[name=LoaiXuLy]").First(i => i.GetAttribute("value").EndsWith("$rdCT")).GetAttribute("value");
        page = await b.Post(page, new() { ["LoaiXuLy"] = chuTri }, eventTarget: "hlThemCB",
            lists: new() { ["rtvUserByPhongBan"] = ["", Node(page, "rtvUserByPhongBan", "Phạm Chuyên Viên")] });
        // Forwarding both issued documents to Phạm Chuyên Viên as lead sets nguoichutri to
        // chuyenvien on each.
        Assert.Contains("CloseAndRebind();", (await b.Post(page, eventTarget: "hlSubmit")).Html);
        Assert.Equal("chuyenvien", Column(one, "nguoichutri"));
        Assert.Equal("chuyenvien", Column(two, "nguoichutri"));
    }

    [Fact]
    public async Task ForwardingToSomeoneAlreadyPendingListsHimOnceSoFinishingAllTakesTheDocumentsOff()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        // Both documents start with the default pending list "vanthu;chuyenvien;" and share a tag,
        // so one search finds both.
        long one = Doc("Đang chờ một " + tag, 4), two = Doc("Đang chờ hai " + tag, 4);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get($"/VBDi/VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId={one},{two}");
        string chuTri = page.FindAll("input[name=LoaiXuLy]").First(i => i.GetAttribute("value").EndsWith("$rdCT")).GetAttribute("value");
        page = await b.Post(page, new() { ["LoaiXuLy"] = chuTri }, eventTarget: "hlThemCB",
            lists: new() { ["rtvUserByPhongBan"] = ["", Node(page, "rtvUserByPhongBan", "Phạm Chuyên Viên")] });
        Assert.Contains("CloseAndRebind();", (await b.Post(page, eventTarget: "hlSubmit")).Html);
        var cv = await site.SignIn("chuyenvien", "chuyenvien123");
        page = await cv.Post(await cv.Get("/VBDi/VBDaPhatHanh.aspx"), new() { ["txtSearchKey"] = tag }, button: "btnSearch");
        await cv.Post(page, eventTarget: "lnkHoanThanhTatCa");
        // After chuyenvien finishes all, the list must be just ";". A second copy of his entry
        // would have left "chuyenvien;" behind.
        Assert.Equal(";", Column(one, "danhsachnguoichuaxuly"));
        Assert.Equal(";", Column(two, "danhsachnguoichuaxuly"));
    }

    [Fact]
    public async Task ReturningASignedDocumentClearsItsNumberAndTellsWhyInTheFlow()
    {
        long id = Doc(Unique("Trả lại"), 3, number: "9/CVHP");
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Post(await b.Get("/VBDi/VBDaKy_TraLai.aspx?Id=" + id), new() { ["txtYKienXuLy"] = "Sai thể thức" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        // Returning moves the document to trangthai 99, empties soghiso from "9/CVHP" to "", and
        // writes "Trả lại: " plus the reason into the flow's DaChoYKien.
        Assert.Equal(99, Convert.ToInt32(Column(id, "trangthai")));
        Assert.Equal("", Column(id, "soghiso"));
        Assert.Contains("<DaChoYKien>Trả lại: Sai thể thức</DaChoYKien>", (string)Column(id, "luongxuly"));
    }

    [Fact]
    public async Task SearchOutgoingDocumentsAndExportToExcel()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        Doc("Tìm thấy " + tag, 4);
        string other = Unique("Không tìm");
        Doc(other, 4);
        var b = await site.SignIn("vanthu", "vanthu123");
        // The search filters by abstract, so the tag shows one document and hides the other.
        var page = await b.Post(await b.Get("/VBDi/VBTongHop.aspx"), new() { ["txtTrichYeu"] = tag }, eventTarget: "btnSearch");
        Assert.Contains("Tìm thấy " + tag, page.Text);
        Assert.DoesNotContain(other, page.Text);
        page = await b.Post(page, eventTarget: "btnXuatExcel");
        // The Excel export must return the rows found without the page's form markup.
        Assert.Contains("Tìm thấy " + tag, page.Html);
        Assert.DoesNotContain("<form", page.Html);
    }

    [Fact]
    public async Task SummaryReportOfOutgoingDocuments()
    {
        string t = Unique("Báo cáo tổng hợp");
        Doc(t, 4, number: "11/CVHP");
        var b = await site.SignIn("vanthu", "vanthu123");
        // The summary report must list the seeded number "11/CVHP" alongside the abstract.
        var page = await b.Post(await b.Get("/VBDi/KetXuatTongHop.aspx"), new() { ["txtTrichYeu"] = t }, eventTarget: "btnSearch");
        Assert.Contains("11/CVHP", page.Text);
        Assert.Contains(t, page.Text);
    }

    [Fact]
    public async Task ViewAFoundOutgoingDocument()
    {
        string t = Unique("Xem văn bản");
        long id = Doc(t, 4);
        // A file attached in an earlier month is deleted from its own folder.
        string dir = Path.Combine(site.Root, "src", "VOfficeProject", "Uploads", "VanBanDinqtfile", "2020", "1"), name = $"xem{id}.pdf";
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, name), "tệp");
        // The stored path is site-relative and mirrors the folder created on disk.
        site.Execute("INSERT INTO vanbandinqtfile (id, vanbanfileid, name, path) SELECT COALESCE(MAX(id), 0) + 1, @p0, @p1, @p2 FROM vanbandinqtfile", id, name, "/Uploads/VanBanDinqtfile/2020/1/" + name);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBTongHop_Xem.aspx?Id=" + id);
        Assert.Equal(t, page.ById("txtTrichYeu").TextContent.Trim());
        Assert.Contains("Phạm Chuyên Viên(Phối hợp)", page.Text);
        // PostbackName turns the first attachment row's delete button into the event target the
        // page expects.
        await b.Post(page, eventTarget: Browser.PostbackName(page, "rgDinhKem$i0$b1"));
        Assert.Null(site.Scalar("SELECT id FROM vanbandinqtfile WHERE vanbanfileid = @p0", id));
        // Deleting removes both the attachment row and the file on disk.
        Assert.False(File.Exists(Path.Combine(dir, name)));
    }

    [Theory]
    [InlineData("VBDiDaTrinhKy", 5)]
    [InlineData("VBDiDaKy", 3)]
    [InlineData("VBDiDaPhatHanh", 4)]
    [InlineData("VBDiDaTatCa", 4)]
    [InlineData("VBDiTraLai", 8)]
    public async Task TrackedOutgoingDocumentIsFinishedByItsLead(string list, int state)
    {
        string t = Unique("Kết thúc");
        long id = Doc(t, state);
        // The document is starred for vanthu and vanthu is its lead, which places it in each
        // tracking list.
        site.Execute("UPDATE vanbandi_garlero SET vanbandanhdau = 'vanthu;', nguoichutri = 'vanthu' WHERE id = @p0", id);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get($"/VBTdoi/{list}.aspx");
        // The finish link takes the ticked grid rows as a list. The document is expected to end in
        // trangthai 3 with a "Kết thúc" log entry.
        await b.Post(page, eventTarget: "hlKetThuc", lists: new() { ["RadGrid1"] = new[] { Row(page, t) } });
        Assert.Equal(3, Convert.ToInt32(Column(id, "trangthai")));
        Assert.Contains("<Title>Kết thúc</Title>", (string)Column(id, "vbdlog"));
    }

    [Fact]
    public async Task StarredOutgoingDocumentsShowTheDetailControl()
    {
        string t = Unique("Theo dõi");
        long id = Doc(t, 4, number: "13/CVHP");
        // Besides the star, ngaychuyen is set one day after now.
        site.Execute("UPDATE vanbandi_garlero SET vanbandanhdau = 'vanthu;', ngaychuyen = LOCALTIMESTAMP + interval '1 day' WHERE id = @p0", id);
        var page = await (await site.SignIn("vanthu", "vanthu123")).Get("/VBTdoi/VBDiDaTatCa.aspx");
        // The tracking list shows the document's detail inline: abstract, number, seeded opinion,
        // seeded log title and a flow node title.
        foreach (var shown in new[] { t, "13/CVHP", "Ý kiến đầu tiên", "Chuyển xử lý", "Nguyễn Văn Thư(Để biết)" }) Assert.Contains(shown, page.Text);
    }

    [Fact]
    public async Task SearchIncomingDocumentsByTheUsersOfADepartment()
    {
        string tag = Guid.NewGuid().ToString("N")[..8];
        // The two incoming documents share a tag but are pending for different users, so only the
        // user filter separates them.
        Incoming("Đến " + tag + " A", "Của chuyên viên", "chuyenvien;");
        Incoming("Đến " + tag + " B", "Của trưởng phòng", "truongphong;");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDen/VBTongHop.aspx");
        // Choosing the department is its own postback, which fills the user list that the search
        // then reads.
        page = await b.Post(page, new() { ["rcbPhongBan"] = Option(page, "rcbPhongBan", "Văn phòng") }, eventTarget: "rcbPhongBan");
        page = await b.Post(page, new() { ["txtSoVanBanGoc"] = tag }, eventTarget: "btnSearch",
            lists: new() { ["rlbUserByPhong"] = ["", Node(page, "rlbUserByPhong", "Phạm Chuyên Viên")] });
        Assert.Contains("Đến " + tag + " A", page.Text);
        Assert.DoesNotContain("Đến " + tag + " B", page.Text);
    }

    [Fact]
    public async Task OverdueIncomingDocumentsAssignedToMeAndFinishingThemAll()
    {
        string late = Unique("CV quá hạn"), inTime = Unique("CV còn hạn");
        long one = Incoming(late, "Quá hạn", "xtruongphong;truongphong;"), two = Incoming(inTime, "Còn hạn", "truongphong;");
        // The CASE sets one deadline two days past and the other two days ahead, so only the first
        // is overdue.
        site.Execute("UPDATE vanbanden_garlero SET hanxuly = LOCALTIMESTAMP + (CASE WHEN id = @p0 THEN interval '-2 day' ELSE interval '2 day' END) WHERE id IN (@p0, @p1)", one, two);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDen/VBDaGiaoXuLy_QuaHan.aspx");
        Assert.Contains(late, page.Text);
        Assert.DoesNotContain(inTime, page.Text);
        // The search key limits finishing all to the overdue row. "xtruongphong;truongphong;" must
        // become "xtruongphong;", with "truongphong;" moved to the done list.
        await b.Post(page, new() { ["txtSearchKey"] = late }, eventTarget: "lnkHoanThanhTatCa");
        Assert.Equal("xtruongphong;", site.Scalar("SELECT danhsachnguoidangxuly FROM vanbanden_garlero WHERE id = @p0", one));
        Assert.Equal("truongphong;", site.Scalar("SELECT danhsachnguoidaxuly FROM vanbanden_garlero WHERE id = @p0", one));
    }

    [Fact]
    public async Task StaffCalendarByWeekAndItsExportForADateRange()
    {
        string title = Unique("Họp giao ban");
        // The details XML holds one entry at 9:30 today for chuyenvien, which the week view shows
        // as "9:30 - " plus the title.
        site.Execute(@"INSERT INTO lichcongtac (id, ngay, tenlanhdao, chucvu, chitiet) SELECT COALESCE(MAX(id), 0) + 1, CURRENT_DATE, 'chuyenvien', 'CanBo', @p0 FROM lichcongtac",
            $"<DocumentElement><Details><ID>{Guid.NewGuid()}</ID><TieuDe>{title}</TieuDe><Gio>9</Gio><Phut>30</Phut><DiaDiem>Phòng 1</DiaDiem></Details></DocumentElement>");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LichCongTac/LDPLichLamViecTheoTuan.aspx");
        Assert.Contains("9:30 - " + title, page.Text);
        // The week shown runs from today to six days on, so the entry falls inside it.
        Assert.Equal(DateTime.Today.AddDays(6).ToString("dd/MM/yyyy"), page.ById("lblDenNgay").TextContent);
        // btnSau moves to the next week, which must not show today's entry.
        Assert.DoesNotContain(title, (await b.Post(page, eventTarget: "btnSau")).Text);
        string today = DateTime.Today.ToString("dd/MM/yyyy");
        // The export covers a one-day range for one user and shows the user's full name next to
        // the entry.
        page = await b.Get($"/LichCongTac/LDPKetXuatLichTheoKhoangNgay.aspx?startDate={today}&endDate={today}&uName=chuyenvien");
        Assert.Contains(title, page.Text);
        Assert.Contains("Phạm Chuyên Viên", page.Text);
    }

    [Theory]
    [InlineData("DM_Function", "dm_function", "ma", "ten")]
    [InlineData("DM_TheLoaiSach", "dm_theloaisach", "matheloaisach", "tentheloai")]
    [InlineData("DM_TinhTrangSachThuVien", "dm_tinhtrangsachthuvien", "matinhtrang", "tentinhtrang")]
    [InlineData("DM_TrangThai", "dm_trangthai", "ma", "tentrangthai")]
    public async Task CategoryListSearchesAndDeletes(string pageName, string table, string code, string name)
    {
        string keep = Unique("Giữ"), drop = Unique("Xóa");
        // Table and column names are spliced into the SQL, while the values are bound. Code and
        // name both get the same unique text, so the search can match on either.
        site.Execute($"INSERT INTO {table} ({code}, {name}) VALUES (@p0, @p0), (@p1, @p1)", keep, drop);
        var b = await site.SignIn("admin", "admin123");
        var page = await b.Post(await b.Get($"/Admin/{pageName}.aspx"), new() { ["txtSearchKey"] = drop }, button: "btnSearch");
        Assert.Contains(drop, page.Text);
        Assert.DoesNotContain(keep, page.Text);
        // Deleting the row found by search must remove only that row and leave the other inserted
        // row in place.
        await b.Post(page, new() { ["RadGrid1"] = Row(page, drop) }, eventTarget: "hlXoa");
        Assert.Null(site.Scalar($"SELECT {code} FROM {table} WHERE {code} = @p0", drop));
        Assert.NotNull(site.Scalar($"SELECT {code} FROM {table} WHERE {code} = @p0", keep));
    }

    [Fact]
    public async Task OverdueTasksIAssigned()
    {
        string late = Unique("Quá hạn"), inTime = Unique("Còn hạn");
        // Two statements in one call. The second reads MAX(id) after the first has inserted, so
        // the ids differ. The late task ended yesterday and the other ends in three days.
        site.Execute(@"INSERT INTO quanlycongviec (id, ma, noidung, thoigianbatdau, thoigianketthuc, nguoigiao, nguoinhan)
            SELECT COALESCE(MAX(id), 0) + 1, @p0, @p0, LOCALTIMESTAMP - interval '5 day', LOCALTIMESTAMP - interval '1 day', 'truongphong', 'chuyenvien' FROM quanlycongviec;
            INSERT INTO quanlycongviec (id, ma, noidung, thoigianbatdau, thoigianketthuc, nguoigiao, nguoinhan)
            SELECT COALESCE(MAX(id), 0) + 1, @p1, @p1, LOCALTIMESTAMP, LOCALTIMESTAMP + interval '3 day', 'truongphong', 'chuyenvien' FROM quanlycongviec", late, inTime);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/CongViec/CVDaGiao_QuaHan.aspx");
        Assert.Contains(late, page.Text);
        Assert.DoesNotContain(inTime, page.Text);
        // Opening the late task from the list must record thoigiandoc on it.
        await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, late));
        Assert.NotNull(site.Scalar("SELECT thoigiandoc FROM quanlycongviec WHERE ma = @p0", late));
    }
}
