/*
 * Drives the web application end to end through signed-in Browser sessions and checks each page's
 * effect twice: in the returned HTML, and directly in the database through site.Scalar and
 * site.Execute. Every test in the "site" collection shares one SiteFixture and one database, so
 * the tests keep their data apart with Unique suffixes and NextId keys rather than expecting empty
 * tables. A typical flow signs in, GETs a page, and posts it back with field values and an event
 * target or button. It then checks the redirect URL, the CloseAndRebind script a finished popup
 * returns, or rows read back by SQL. Several tests seed rows with raw SQL first, or sign in as a
 * second user to check that the page sends them to /NotPermission.html.
 */
using Xunit;

namespace Office.Tests;

/// <summary>The shell pages, internal messages, the document library, personal filing, the processing
/// pages at the root and the schedule reports.</summary>
[Collection("site")]
public class ShellPagesTests(SiteFixture site)
{
    /// <summary>
    /// Appends a space and the first 8 hex digits of a new GUID ("N" format has no hyphens), so
    /// "Nội quy" becomes something like "Nội quy 3f2a9c1b". Titles made this way match exactly one
    /// row even though the database outlives single runs. Callers that need file names replace the
    /// space with an underscore.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];

    /// <summary>The posted value (row index) of the grid row that shows the text.</summary>
    static string Row(Page page, string text) =>
        page.FindAll("input[data-sel]").First(i => i.Closest("tr").TextContent.Contains(text)).GetAttribute("value");

    /// <summary>The path (posted value) of the tree node whose text starts with the given text.</summary>
    static string Box(Page page, string tree, string text) =>
        page.ById(tree).QuerySelectorAll("input[type=checkbox]").First(i => i.NextElementSibling?.TextContent.StartsWith(text) == true).GetAttribute("value");

    /// <summary>
    /// The tests treat the CloseAndRebind(); call in a popup's response as the sign that its save
    /// finished and the window closes. A response that shows a validation message instead is
    /// checked through lblStatus or the page text.
    /// </summary>
    static void Closed(Page page) => Assert.Contains("CloseAndRebind();", page.Html);

    /// <summary>
    /// Returns an id 1000 above the table's current maximum, and 1000 for an empty table thanks to
    /// COALESCE; a maximum of 57 gives 1057. The table name is interpolated into the SQL, so
    /// callers pass only literal table names.
    /// </summary>
    long NextId(string table) => Convert.ToInt64(site.Scalar($"SELECT COALESCE(MAX(id), 0) + 1000 FROM {table}"));

    // ---- The shell

    [Fact]
    public async Task MyProfileSavesDetailsAndSignatureImages()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/MyInfo.aspx");
        string address = Unique("Số 1 Lạch Tray");
        // A two-character name is expected to make the page refuse the whole submit, so the fresh
        // unique address must not reach danhba, even though it was posted alongside the name.
        page = await b.Post(page, new() { ["txtTenNguoiDung"] = "ab", ["txtDiaChi"] = address }, eventTarget: "hlSubmit");
        Assert.NotEqual(address, site.Scalar("SELECT diachi FROM danhba WHERE madanhba = 'chuyenvien'"));

        // The phone number is typed with a space and a dot. The assertions below expect only its
        // digits, "0912345678", to be stored in both danhba.sodidong and users.mobilenumber. The
        // signature upload goes in the same postback as the other fields.
        page = await b.Post(page, new() { ["txtTenNguoiDung"] = "Phạm Chuyên Viên", ["txtDiaChi"] = address, ["txtDT"] = "0912 345.678", ["rdpSinhNhat"] = "1990-04-05" },
            eventTarget: "hlSubmit", files: new() { ["ruFileInput"] = ("chuky.png", new byte[] { 137, 80, 78, 71 }) });
        Closed(page);
        Assert.Equal("0912345678", site.Scalar("SELECT sodidong FROM danhba WHERE madanhba = 'chuyenvien'"));
        Assert.Equal("0912345678", site.Scalar("SELECT mobilenumber FROM users WHERE account = 'chuyenvien'"));
        Assert.Equal(address, site.Scalar("SELECT diachi FROM danhba WHERE madanhba = 'chuyenvien'"));
        // The stored image path is relative to the web root and begins with a slash. Concatenating
        // it straight after "src/VOfficeProject" therefore yields the file's location under
        // site.Root.
        string image = (string)site.Scalar("SELECT imagepath FROM tblsignfilepdfmodel WHERE madanhba = 'chuyenvien'");
        Assert.StartsWith("/Uploads/SignImage/", image);
        Assert.True(File.Exists(Path.Combine(site.Root, "src/VOfficeProject" + image)));
        // A fresh GET of the profile must reference the saved image path, which shows that the
        // page reads the saved path back.
        Assert.Contains(image, (await b.Get("/MyInfo.aspx")).Html);
    }

    [Fact]
    public async Task ExchangeAccountIsCheckedAndSavedEncrypted()
    {
        // Url is the address after redirects are followed, so a refused user lands on
        // /NotPermission.html instead of the settings page.
        Assert.Equal("/NotPermission.html", (await (await site.SignIn("chuyenvien", "chuyenvien123")).Get("/ChangePasswordVPDTCuc.aspx")).Url);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/ChangePasswordVPDTCuc.aspx");
        // The connection status text is shown as soon as the page opens, before anything is
        // posted.
        Assert.Contains("Kết nối thành công", page.Text);
        // A confirmation that differs from the new password keeps the user on the page with the
        // mismatch message.
        page = await b.Post(page, new() { ["txtUserName"] = "cangvu", ["txtNewPassword"] = "cangvu123", ["txtNewPasswordComfirm"] = "khac123" }, button: "btnSubmit");
        Assert.Contains("không giống nhau", page.Text);
        // follow: false keeps the redirect response itself, so Location can be checked to be
        // /Default.aspx after a successful save.
        page = await b.Post(page, new() { ["txtUserName"] = "cangvu", ["txtNewPassword"] = "cangvu123", ["txtNewPasswordComfirm"] = "cangvu123" }, button: "btnSubmit", follow: false);
        Assert.Equal("/Default.aspx", page.Location);
        // The manualsetting row keyed cvAccount holds the saved password. The test only requires
        // that it is not the plain text, and does not check its format.
        string stored = (string)site.Scalar("SELECT giatri FROM manualsetting WHERE ma = 'cvAccount'");
        Assert.NotEqual("cangvu123", stored);
        // Reopening the page must still report a working connection, so the saved value is read
        // back and used rather than only stored.
        Assert.Contains("Kết nối thành công", (await b.Get("/ChangePasswordVPDTCuc.aspx")).Text);
    }

    [Fact]
    public async Task WhoIsOnlineListsSignedInUsersAndFaqShowsAdminLinks()
    {
        // The admin's FAQ page carries the admin settings link, and lblFullName shows the admin's
        // display name.
        var admin = await site.SignIn("admin", "admin123");
        var faq = await admin.Get("/FAQ.aspx");
        Assert.Contains("/Admin/ManualSettings.aspx", faq.Html);
        Assert.Contains("Quản trị hệ thống", faq.ById("lblFullName").TextContent);
        // The same link must be absent for a leader, on the guide page.
        var leader = await site.SignIn("lanhdao", "lanhdao123");
        var guide = await leader.Get("/HuongDan.aspx");
        Assert.DoesNotContain("/Admin/ManualSettings.aspx", guide.Html);
        // The leader signed in a few lines above, so the online list the admin sees must include
        // the leader's display name.
        Assert.Contains("Trần Lãnh Đạo", (await admin.Get("/WindowsOnlineList.aspx")).Text);
        Assert.Contains("không có quyền", (await admin.Get("/PopupSorry.aspx")).Text);
    }

    // ---- Internal messages

    async Task<Page> Compose(Browser b, string to, string title, string button = "hlSubmit", string file = null)
    {
        // Opens a blank message form (idx=add) and posts the recipient text and title with the
        // given button as event target. The default, hlSubmit, sends the message; the tests pass
        // LinkButton1 to save a draft instead. When a file name is given, its UTF-8 bytes go up
        // under rauFiles in the same postback.
        var page = await b.Get("/TNNB/TinNhanNoiBo_Detail.aspx?idx=add");
        return await b.Post(page, new() { ["txtGuiToi"] = to, ["txtTieuDe"] = title }, eventTarget: button,
            files: file == null ? null : new() { ["rauFiles"] = (file, "tệp"u8.ToArray()) });
    }

    /// <summary>
    /// Finds a message row by title and by loai, which tells a sender's sent copy, each recipient's
    /// received copy and a draft apart. A null recipient matches any nguoinhan. The ::text cast
    /// gives PostgreSQL a type for the parameter, because a bare null parameter in IS NULL has
    /// none.
    /// </summary>
    long MessageId(string title, string loai, string recipient = null) => Convert.ToInt64(site.Scalar(
        "SELECT id FROM tinnhannoibo WHERE chude = @p0 AND loai = @p1 AND (@p2::text IS NULL OR nguoinhan = @p2)", title, loai, recipient));

    [Fact]
    public async Task MessageSentReachesEachChosenRecipientAndTheSendersSentList()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        string title = Unique("Họp giao ban");
        var page = await b.Get("/TNNB/TinNhanNoiBo_Detail.aspx?idx=add");
        // btnTimVB posts the title first and moves to the account picker. The check on txtTieuDe
        // further down shows the title survives the round trip.
        page = await b.Post(page, new() { ["txtTieuDe"] = title }, button: "btnTimVB");
        Assert.Contains("/TNNB/TinNhanNoiBo_ChonTaiKhoan.aspx", page.Url);
        // Row maps each account to the posted row index of its grid checkbox, and both indexes are
        // posted under RadGrid1 as the chosen rows.
        page = await b.Post(page, eventTarget: "hlSubmit", lists: new() { ["RadGrid1"] = [Row(page, "vanthu"), Row(page, "lanhdao")] });
        Assert.Contains("idx=chon", page.Url);
        // The picker returns to the compose page with idx=chon, and the recipients are joined as
        // "Name<account>" pairs separated by ", ". Compose relies on the same format elsewhere.
        Assert.Contains("Nguyễn Văn Thư<vanthu>, Trần Lãnh Đạo<lanhdao>", page.ById("txtGuiToi").TextContent);
        Assert.Equal(title, page.ById("txtTieuDe").GetAttribute("value"));
        string file = Unique("bienban").Replace(' ', '_') + ".txt";
        // The unique file name has underscores instead of spaces, so it appears unchanged in the
        // attachment table and in the view.
        page = await b.Post(page, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = (file, "biên bản"u8.ToArray()) });
        Closed(page);

        // The sender's copy is the row the attachment is stored against, as the next query shows.
        long sent = MessageId(title, "Văn bản gửi");
        Assert.Contains(title, (await b.Get("/TNNB/TinNhanDaGui.aspx")).Text);
        Assert.Equal(file, site.Scalar("SELECT name FROM tinnhannoibofile WHERE tinnhannoiboid = @p0", sent));
        // Each chosen recipient gets a received row of their own, and must see both the message
        // and the attachment through that row's id.
        foreach (var (user, password) in new[] { ("vanthu", "vanthu123"), ("lanhdao", "lanhdao123") })
        {
            var r = await site.SignIn(user, password);
            Assert.Contains(title, (await r.Get("/TNNB/TinNhanDaNhan.aspx")).Text);
            var view = await r.Get($"/TNNB/TinNhanNoiBo_Detail_View.aspx?idx=detail&Id={MessageId(title, "Văn bản nhận", user)}");
            Assert.Contains(file, view.Text);
        }
        // A signed-in user who was not chosen must not see the title among received messages.
        var other = await site.SignIn("truongphong", "truongphong123");
        Assert.DoesNotContain(title, (await other.Get("/TNNB/TinNhanDaNhan.aspx")).Text);
        // Neither the view nor the reply form opens another person's message.
        Assert.Equal("/NotPermission.html", (await other.Get($"/TNNB/TinNhanNoiBo_Detail_View.aspx?idx=detail&Id={MessageId(title, "Văn bản nhận", "vanthu")}")).Url);
        // The sent id belongs to the sender's copy, so the reply form must refuse a third user
        // opening it with idx=reply.
        Assert.Equal("/NotPermission.html", (await other.Get($"/TNNB/TinNhanNoiBo_Detail.aspx?idx=reply&Id={sent}")).Url);
    }

    [Fact]
    public async Task ReplyKeepsTheOriginalsRecipients()
    {
        string title = Unique("Báo cáo tuần");
        // The recipient text uses the picker's "Name<account>" form with two accounts.
        Closed(await Compose(await site.SignIn("chuyenvien", "chuyenvien123"), "Nguyễn Văn Thư<vanthu>, Trần Lãnh Đạo<lanhdao>", title));
        long received = MessageId(title, "Văn bản nhận", "vanthu");

        var b = await site.SignIn("vanthu", "vanthu123");
        var view = await b.Get($"/TNNB/TinNhanNoiBo_Detail_View.aspx?idx=detail&Id={received}");
        // Opening the view records the reader in danhsachnguoixem as a semicolon-wrapped account.
        // Exact equality means only this recipient has viewed this row.
        Assert.Equal(";vanthu;", site.Scalar("SELECT danhsachnguoixem FROM tinnhannoibo WHERE id = @p0", received));
        // hlSubmit on the view page leads to the reply form for this message.
        var reply = await b.Post(view, eventTarget: "hlSubmit");
        Assert.Contains("idx=reply", reply.Url);
        // The reply addresses the original sender and the other recipient, and leaves out the
        // account that is replying.
        string to = reply.ById("txtGuiToi").TextContent;
        Assert.Contains("<chuyenvien>", to);
        Assert.Contains("<lanhdao>", to);
        Assert.DoesNotContain("<vanthu>", to);
        Closed(await b.Post(reply, eventTarget: "hlSubmit"));

        // Sending the reply must leave the original row's recipient group untouched, so it still
        // names the replier.
        Assert.Contains("<vanthu>", (string)site.Scalar("SELECT nhomnhan FROM tinnhannoibo WHERE id = @p0", received));
        // Replies are titled with "Trả lời: " in front of the original title. One received row
        // each for the two addressees gives the expected count of 2.
        Assert.Equal(2L, site.Scalar("SELECT COUNT(*) FROM tinnhannoibo WHERE chude = @p0 AND loai = 'Văn bản nhận' AND nguoinhan IN ('chuyenvien', 'lanhdao')", "Trả lời: " + title));
    }

    [Fact]
    public async Task DraftStaysADraftUntilSent()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        // An empty title with the send button must stop at the lblStatus message.
        var page = await Compose(b, "vanthu", "", "hlSubmit");
        Assert.Contains("Bạn cần nhập", page.ById("lblStatus").TextContent);

        string title = Unique("Nháp kế hoạch");
        // LinkButton1 saves the message as a draft, listed on the drafts page under loai "Văn bản
        // nháp".
        Closed(await Compose(b, "vanthu", title, "LinkButton1"));
        long draft = MessageId(title, "Văn bản nháp");
        Assert.Contains(title, (await b.Get("/TNNB/TinNhanNhap.aspx")).Text);

        string title2 = title + " sửa";
        page = await b.Get($"/TNNB/TinNhanNoiBo_Detail.aspx?idx=edit&Id={draft}");
        // Saving the draft again under a new title must keep the same row a draft.
        Closed(await b.Post(page, new() { ["txtTieuDe"] = title2 }, eventTarget: "LinkButton1"));
        Assert.Equal("Văn bản nháp", site.Scalar("SELECT loai FROM tinnhannoibo WHERE id = @p0", draft));
        // No sent or received row may exist under either the old or the new title, so saving a
        // draft never delivers it.
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM tinnhannoibo WHERE chude IN (@p0, @p1) AND loai <> 'Văn bản nháp'", title, title2));

        page = await b.Get($"/TNNB/TinNhanNoiBo_Detail.aspx?idx=edit&Id={draft}");
        // Sending from the edit page changes the draft row itself to the sent type rather than
        // adding a separate row. The renamed title persists from the earlier save, which is why
        // the recipient finds title2.
        Closed(await b.Post(page, eventTarget: "hlSubmit"));
        Assert.Equal("Văn bản gửi", site.Scalar("SELECT loai FROM tinnhannoibo WHERE id = @p0", draft));
        Assert.DoesNotContain(title2, (await b.Get("/TNNB/TinNhanNhap.aspx")).Text);
        Assert.Contains(title2, (await (await site.SignIn("vanthu", "vanthu123")).Get("/TNNB/TinNhanDaNhan.aspx")).Text);
    }

    [Fact]
    public async Task ForwardedMessageCarriesTheListedAttachments()
    {
        string title = Unique("Công văn kèm tệp"), file = Unique("kem").Replace(' ', '_') + ".txt";
        // The recipient text ends with a comma, which the send must accept.
        Closed(await Compose(await site.SignIn("chuyenvien", "chuyenvien123"), "Nguyễn Văn Thư<vanthu>,", title, file: file));

        var r = await site.SignIn("vanthu", "vanthu123");
        // The recipient opens the edit form on their own received row, and the original attachment
        // is listed in rgDinhKem.
        var page = await r.Get($"/TNNB/TinNhanNoiBo_Detail.aspx?idx=edit&Id={MessageId(title, "Văn bản nhận", "vanthu")}");
        Assert.Contains(file, page.ById("rgDinhKem").TextContent);
        // Changing only the addressee and sending forwards the message. The new recipient's view
        // must still list the attachment, so files carry over to the forward.
        Closed(await r.Post(page, new() { ["txtGuiToi"] = "Trần Lãnh Đạo<lanhdao>," }, eventTarget: "hlSubmit"));
        var view = await (await site.SignIn("lanhdao", "lanhdao123")).Get($"/TNNB/TinNhanNoiBo_Detail_View.aspx?idx=detail&Id={MessageId(title, "Văn bản nhận", "lanhdao")}");
        Assert.Contains(file, view.Text);
    }

    [Fact]
    public async Task DraftAttachmentIsDeletedWithXoa()
    {
        string title = Unique("Nháp kèm tệp"), file = Unique("nhap").Replace(' ', '_') + ".txt";
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        Closed(await Compose(b, "vanthu", title, "LinkButton1", file));
        long draft = MessageId(title, "Văn bản nháp");
        // The stored path is relative to the web root, which the disk check at the end relies on.
        string path = (string)site.Scalar("SELECT path FROM tinnhannoibofile WHERE tinnhannoiboid = @p0", draft);

        var page = await b.Get($"/TNNB/TinNhanNoiBo_Detail.aspx?idx=edit&Id={draft}");
        // The last link in the attachment grid is taken as the delete link. Its href is a
        // JavaScript postback with the event target as the first single-quoted token; for an href
        // like "javascript:__doPostBack('rgDinhKem$ctl00$lb','')" the regex yields
        // "rgDinhKem$ctl00$lb".
        string delete = page.ById("rgDinhKem").QuerySelectorAll("a").Last().GetAttribute("href");
        page = await b.Post(page, eventTarget: System.Text.RegularExpressions.Regex.Match(delete, @"'([^']+)'").Groups[1].Value);
        // Deleting must clear the attachment from the grid, from tinnhannoibofile and from disk.
        Assert.DoesNotContain(file, page.ById("rgDinhKem").TextContent);
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM tinnhannoibofile WHERE tinnhannoiboid = @p0", draft));
        Assert.False(File.Exists(Path.Combine(site.Root, "src/VOfficeProject" + path)));
    }

    // ---- The document library

    /// <summary>The clerk enters a legal document on the full page; relatedTo links it to another one.</summary>
    async Task<long> AddLegal(Browser b, string title, string validity, long? relatedTo = null)
    {
        // The full insert page is used, not the popup that ordinary documents go through.
        var page = await b.Get("/TaiLieu/VanBanPhapQuyDetailInsert.aspx");
        // The document number is the last 8 characters of the title, the Unique suffix, followed
        // by "/QĐ". For "Nội quy 3f2a9c1b" that gives "3f2a9c1b/QĐ", so every call has a distinct
        // number. validity is posted as the raw rblHieuLuc value.
        var fields = new Dictionary<string, string> { ["txtTenTaiLieu"] = title, ["txtSoHieuVB"] = title[^8..] + "/QĐ",
            ["racNoiGui"] = "Sở Giao thông vận tải", ["rdpNgayBanHanh"] = "2025-02-03", ["rblHieuLuc"] = validity };
        if (relatedTo != null)
        {
            // A separate btn postback adds the related document before the save. With relation
            // value "1", the grid shows the row labelled "Thay thế".
            page = await b.Post(page, new() { ["Id_VanBanCha"] = relatedTo.ToString(), ["Id_ThongTinLienQuan"] = "1" }, button: "btn");
            Assert.Contains("Thay thế", page.ById("rgVanBanLienQuan").TextContent);
        }
        // A successful save redirects to the full library list.
        page = await b.Post(page, fields, eventTarget: "hlSubmit");
        Assert.EndsWith("/TaiLieu/VanBanPhapQuy.aspx", page.Url);
        // Looks the new row up by its unique title.
        return Convert.ToInt64(site.Scalar("SELECT id FROM thongtin WHERE tenthongtin = @p0", title));
    }

    [Fact]
    public async Task LegalDocumentsAreListedByTheirValidity()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/TaiLieu/VanBanPhapQuyDetailInsert.aspx");
        // A title without a document number must stop at the lblStatus message.
        page = await b.Post(page, new() { ["txtTenTaiLieu"] = Unique("Thiếu số") }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập số hiệu văn bản", page.ById("lblStatus").TextContent);

        string current = Unique("Quy chế văn thư"), expired = Unique("Quy chế cũ");
        // The assertions below expect validity "1" on VanBanPhapQuyHL.aspx and validity "3" on
        // VanBanPhapQuyHieuLuc.aspx, while both appear on the full list.
        long a = await AddLegal(b, current, "1");
        await AddLegal(b, expired, "3", relatedTo: a);

        var valid = (await b.Get("/TaiLieu/VanBanPhapQuyHL.aspx")).Text;
        Assert.Contains(current, valid);
        Assert.DoesNotContain(expired, valid);
        var gone = (await b.Get("/TaiLieu/VanBanPhapQuyHieuLuc.aspx")).Text;
        Assert.Contains(expired, gone);
        Assert.DoesNotContain(current, gone);
        Assert.DoesNotContain(current, (await b.Get("/TaiLieu/VanBanPhapQuyHieuLuc1Phan.aspx")).Text);
        var all = (await b.Get("/TaiLieu/VanBanPhapQuy.aspx")).Text;
        Assert.Contains(current, all);
        Assert.Contains(expired, all);

        var search = await b.Get("/TaiLieu/TimKiemThongKe.aspx");
        // The status dropdown is found by a name ending in rcbTrangThai, and the option's value is
        // read by its visible text instead of being hard-coded.
        string hetHieuLuc = search.FindAll("select").First(s => s.GetAttribute("name").EndsWith("rcbTrangThai"))
            .QuerySelectorAll("option").First(o => o.TextContent.Trim() == "Hết hiệu lực").GetAttribute("value");
        // The name filter "Quy chế" matches both new titles, so only the status filter can keep
        // the current one out of the results.
        search = await b.Post(search, new() { ["rcbTrangThai"] = hetHieuLuc, ["txtTenTaiLieu"] = "Quy chế" }, eventTarget: "btnSearch");
        Assert.Contains(expired, search.Text);
        Assert.DoesNotContain(current, search.Text);

        long expiredId = Convert.ToInt64(site.Scalar("SELECT id FROM thongtin WHERE tenthongtin = @p0", expired));
        // The detail page of the expired document, opened on its related-documents tab, shows its
        // status and lists the document it was linked to when it was entered.
        var detail = await b.Get($"/TaiLieu/VanBanPhapQuyDetail.aspx?Id={expiredId}&tab=VBLienQuan");
        Assert.Contains("Hết hiệu lực", detail.ById("lblTinhTrangHieuLuc").TextContent);
        Assert.Contains(current, detail.ById("RadGrid1").TextContent);
    }

    [Fact]
    public async Task ClerkEditsAndDeletesALegalDocument()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        long id = await AddLegal(b, Unique("Nội quy"), "1");
        var other = await site.SignIn("chuyenvien", "chuyenvien123");
        // A specialist is refused both the insert page and the delete page.
        Assert.Equal("/NotPermission.html", (await other.Get("/TaiLieu/VanBanPhapQuyDetailInsert.aspx")).Url);
        Assert.Equal("/NotPermission.html", (await other.Get($"/TaiLieu/VanBanPhapQuyDetailDelete.aspx?Id={id}")).Url);

        string renamed = Unique("Nội quy sửa");
        // A document another user entered keeps its creator and its readers when the clerk edits it.
        site.Execute("UPDATE thongtin SET nguoilap = 'chuyenvien', danhsachnguoixem = ';chuyenvien;' WHERE id = @p0", id);
        // The database row was changed just above to name another creator and reader before the
        // clerk opens the update page.
        var page = await b.Get($"/TaiLieu/VanBanPhapQuyDetailUpdate.aspx?Id={id}");
        // The assertion below expects validity "2" to put the document on
        // VanBanPhapQuyHieuLuc1Phan.aspx.
        page = await b.Post(page, new() { ["txtTenTaiLieu"] = renamed, ["rblHieuLuc"] = "2" }, eventTarget: "hlSubmit");
        Assert.Contains(renamed, (await b.Get("/TaiLieu/VanBanPhapQuyHieuLuc1Phan.aspx")).Text);
        // A second edit goes through the popup detail page, which closes on success.
        Closed(await b.Post(await b.Get($"/TaiLieu/VanBanPhapQuy_Detail.aspx?Id={id}"), new() { ["txtTrichYeu"] = "Nội quy cơ quan" }, eventTarget: "hlSubmit"));
        Assert.Equal("chuyenvien", site.Scalar("SELECT nguoilap FROM thongtin WHERE id = @p0", id));
        // StartsWith still allows readers to be added after the original entry, while requiring
        // that entry to stay first.
        Assert.StartsWith(";chuyenvien;", (string)site.Scalar("SELECT danhsachnguoixem FROM thongtin WHERE id = @p0", id));

        // Opening the address only asks; the page's own button deletes.
        page = await b.Get($"/TaiLieu/VanBanPhapQuyDetailDelete.aspx?Id={id}");
        // The GET alone must leave the row in place.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM thongtin WHERE id = @p0", id));
        // Only the page's btnXoa postback deletes, and it then redirects to the list.
        page = await b.Post(page, button: "btnXoa");
        Assert.EndsWith("/TaiLieu/VanBanPhapQuy.aspx", page.Url);
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM thongtin WHERE id = @p0", id));
    }

    [Fact]
    public async Task OrdinaryDocumentIsEnteredInThePopupAndFoundBySearch()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        string title = Unique("Tài liệu tập huấn");
        var page = await b.Get("/TaiLieu/TaiLieuThongThuong_Detail.aspx");
        // A title without an abstract must stop at the lblStatus message.
        page = await b.Post(page, new() { ["txtTenTaiLieu"] = title }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập trích yếu", page.ById("lblStatus").TextContent);
        Closed(await b.Post(page, new() { ["txtTenTaiLieu"] = title, ["txtTrichYeu"] = "Tập huấn nghiệp vụ" }, eventTarget: "hlSubmit"));
        // Documents entered through this popup are expected to be stored with loai 0.
        Assert.Equal(0, Convert.ToInt32(site.Scalar("SELECT loai FROM thongtin WHERE tenthongtin = @p0", title)));

        var search = await b.Get("/TaiLieu/TimKiemThongKe.aspx");
        // Searching by the unique title alone must return the new document in RadGrid1.
        search = await b.Post(search, new() { ["txtTenTaiLieu"] = title }, eventTarget: "btnSearch");
        Assert.Contains(title, search.ById("RadGrid1").TextContent);
    }

    // ---- Personal filing

    [Fact]
    public async Task DocumentFiledUnderAPersonalCategoryIsListedUnderIt()
    {
        long doc = NextId("vanbanden_garlero");
        // The incoming document is seeded straight into the table with only the columns the filing
        // popup is shown to need.
        site.Execute("INSERT INTO vanbanden_garlero (id, soghiso, trichyeu, trangthai) VALUES (@p0, '9/CV', 'Về việc kiểm kê', 2)", doc);
        string category = Unique("Kiểm kê");
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get($"/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen&Id={doc}");
        Assert.Contains("Về việc kiểm kê", page.Text);
        // Id=0 matches no document and must produce the not-found message instead of the form.
        Assert.Contains("Lỗi không tìm thấy văn bản", (await b.Get("/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen&Id=0")).Text);
        page = await b.Post(page, eventTarget: "hlSubmit");
        // Submitting without a category must stop at the missing-category message.
        Assert.Contains("Chưa nhập lĩnh vực", page.Text);
        // Typing a new category name in racLinhVuc creates that category for the signed-in user
        // during the save.
        Closed(await b.Post(page, new() { ["racLinhVuc"] = category, ["txtGhiChu"] = "lưu" }, eventTarget: "hlSubmit"));

        long mine = Convert.ToInt64(site.Scalar("SELECT id FROM dm_linhvuccanhan WHERE ten = @p0 AND madanhba = 'chuyenvien'", category));
        // The VBDen path files the document with loaivb 1, in the user's own new category.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM luutrucanhan WHERE idvanban = @p0 AND id_linhvuccanhan = @p1 AND madanhba = 'chuyenvien' AND loaivb = 1", doc, mine));
        var archive = await b.Get("/VBDen/LuuTruCaNhanVBDen.aspx");
        Assert.Contains("Về việc kiểm kê", archive.ById("RadGrid1").TextContent);
        Assert.Contains(category, archive.ById("RadGrid1").TextContent);
        // The page method GetLinhVucCaNhan returns the user's categories that match the typed text
        // "Kiểm". The JSON response body is read through Html.
        Assert.Contains(category, (await b.PostJson("/Popup/LuuTruCaNhan_Add.aspx/GetLinhVucCaNhan", "{\"context\":{\"Text\":\"Kiểm\",\"UserName\":\"chuyenvien\"}}")).Html);

        // Another user filing under the same name gets a category of his own.
        var other = await site.SignIn("lanhdao", "lanhdao123");
        page = await other.Get($"/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen&Id={doc}");
        // A second user filing under the same name must get a category row of their own. The join
        // checks that both the filing and the category belong to that user.
        Closed(await other.Post(page, new() { ["racLinhVuc"] = category }, eventTarget: "hlSubmit"));
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM luutrucanhan l JOIN dm_linhvuccanhan c ON c.id = l.id_linhvuccanhan WHERE l.madanhba = 'lanhdao' AND c.madanhba = 'lanhdao' AND c.ten = @p0", category));
        // The categories offered are the signed-in user's, whatever user name the client sends.
        var third = await site.SignIn("truongphong", "truongphong123");
        // The request names the first user in UserName, yet the third user must not get that
        // user's category back.
        Assert.DoesNotContain(category, (await third.PostJson("/Popup/LuuTruCaNhan_Add.aspx/GetLinhVucCaNhan", "{\"context\":{\"Text\":\"Kiểm\",\"UserName\":\"chuyenvien\"}}")).Html);

        var list = await b.Get("/Popup/DanhMucLinhVucCaNhan.aspx");
        Assert.Contains(category, list.ById("RadGrid1").TextContent);
        // The first link in the category's row is posted back as the delete event, using the same
        // quoted-target extraction as for attachments.
        var delete = list.FindAll("tr").First(tr => tr.TextContent.Contains(category)).QuerySelector("a").GetAttribute("href");
        list = await b.Post(list, eventTarget: System.Text.RegularExpressions.Regex.Match(delete, @"'([^']+)'").Groups[1].Value);
        Assert.DoesNotContain(category, list.ById("RadGrid1").TextContent);
    }

    [Fact]
    public async Task OutgoingListsOfferPersonalFilingAndTheArchivesLinkTheCategories()
    {
        long doc = NextId("vanbandi_garlero");
        // The outgoing document is seeded with an empty DocumentElement in each of its three XML
        // columns.
        site.Execute(@"INSERT INTO vanbandi_garlero (id, soghiso, trichyeu, trangthai, isdang, ngaychuyen, luongxuly, vbdlog, ykienxuly)
            VALUES (@p0, '8/CV', 'Về việc lưu văn bản đi', 4, 0, LOCALTIMESTAMP, '<DocumentElement />', '<DocumentElement />', '<DocumentElement />')", doc);
        string category = Unique("Hồ sơ đi");
        var b = await site.SignIn("vanthu", "vanthu123");
        // Each of the five outgoing lists must offer a link whose onclick opens the filing popup
        // with Loai=VBDi.
        foreach (var list in new[] { "VBDaKy", "TrinhLDPhong", "VBTraLai", "VBDiDang", "VBDaPhatHanh" })
            Assert.NotNull((await b.Get($"/VBDi/{list}.aspx")).Find("a[onclick*='/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDi']"));
        var page = await b.Get($"/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDi&Id={doc}");
        Closed(await b.Post(page, new() { ["racLinhVuc"] = category }, eventTarget: "hlSubmit"));
        Assert.Contains("Về việc lưu văn bản đi", (await b.Get("/VBDi/LuuTruCaNhanVBDi.aspx")).ById("RadGrid1").TextContent);

        foreach (var archive in new[] { "/VBDi/LuuTruCaNhanVBDi.aspx", "/VBDen/LuuTruCaNhanVBDen.aspx" })
        {
            // The archive link's onclick carries the category-list URL as its first single-quoted
            // string. It is fetched directly, and the category must appear in its grid.
            var link = (await b.Get(archive)).Find("a[onclick*='/Popup/DanhMucLinhVucCaNhan.aspx']").GetAttribute("onclick");
            Assert.Contains(category, (await b.Get(System.Text.RegularExpressions.Regex.Match(link, @"'([^']+)'").Groups[1].Value)).ById("RadGrid1").TextContent);
        }
    }

    // ---- Processing pages and the department head's drill-downs

    [Fact]
    public async Task DepartmentHeadForwardsAnOutgoingDocument()
    {
        // The seeded flow has two nodes under root: the department head as main handler and the
        // specialist as coordinator. Both are also in the pending list.
        long doc = NextId("vanbandi_garlero");
        // The specialist is already pending, to coordinate.
        site.Execute("INSERT INTO vanbandi_garlero (id, soghiso, trichyeu, donvisoanthao, loaivanbanid, danhsachnguoichuaxuly, luongxuly) VALUES (@p0, '4/TTr', 'Tờ trình mua sắm', 'Văn phòng', 30, ';truongphong;chuyenvien;', @p1)", doc,
            "<DocumentElement><LuongXuLy><NodeID>;truongphong;</NodeID><Title>Lê Trưởng Phòng(Xử lý chính)</Title><ParentNode>;root;</ParentNode><RoleID>;xlc;</RoleID>"
            + "<Roles /><DaDoc /><DaChoYKien /><ThoiGianChoYKien /><TrangThai /><CongViec /></LuongXuLy>"
            + "<LuongXuLy><NodeID>;chuyenvien;</NodeID><Title>Phạm Chuyên Viên(Phối hợp)</Title><ParentNode>;root;</ParentNode><RoleID>;ph;</RoleID></LuongXuLy></DocumentElement>");
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get($"/VBDi_VBChuaGiaoXuLy_ChuyenXuLy.aspx?Id={doc}");
        Assert.Contains("Tờ trình mua sắm", page.Text);
        // The processing tree shows the head as sender before any change is made.
        Assert.Contains("Lê Trưởng Phòng(Người gửi)", page.ById("rtvLuongXuLy").TextContent);
        // The tree selection is posted as a blank entry followed by the specialist's node path,
        // which Box finds by the node's label. hlThemCB then adds that person to the flow.
        page = await b.Post(page, eventTarget: "hlThemCB", lists: new() { ["rtvUserByPhongBan"] = ["", Box(page, "rtvUserByPhongBan", "Phạm Chuyên Viên")] });
        Assert.Contains("Phạm Chuyên Viên - CV(Để biết)", page.ById("rtvLuongXuLy").TextContent);
        Closed(await b.Post(page, new() { ["txtYKienXuLy"] = "Đề nghị nghiên cứu" }, eventTarget: "hlSubmit"));

        // After sending, the specialist is in the next-handler group and is the only account left
        // pending, so the head has dropped out of the pending list.
        Assert.Contains("chuyenvien;", (string)site.Scalar("SELECT nhomxulytiep FROM vanbandi_garlero WHERE id = @p0", doc));
        Assert.Equal(";chuyenvien;", site.Scalar("SELECT danhsachnguoichuaxuly FROM vanbandi_garlero WHERE id = @p0", doc));
        // The head's opinion is stored as the first numbered entry, STT 1, in ykienxuly.
        Assert.Contains("<STT>1</STT>", (string)site.Scalar("SELECT ykienxuly FROM vanbandi_garlero WHERE id = @p0", doc));

        // The head's outgoing drill-down with TenPhong=1 must list the forwarded document.
        var drill = await b.Get("/DSCongViecTruongPhong_DiDetail.aspx?TenPhong=1");
        Assert.Contains("Tờ trình mua sắm", drill.Text);
    }

    [Fact]
    public async Task IncomingDocumentViewMarksItReadAndSavesCorrections()
    {
        // ON CONFLICT DO NOTHING lets tests that share the database insert these fixed-id lookup
        // rows again without failing. The sender organization below gets a fresh id instead.
        site.Execute("INSERT INTO dm_theloai (id, matheloai, tentheloai, thutu, trangthai) VALUES (4, 'A', 'Văn bản đến', 4, 1) ON CONFLICT DO NOTHING");
        site.Execute("INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai) VALUES (1, 'CV', 'Công văn', 'Loại văn bản đến', 1, 1) ON CONFLICT DO NOTHING");
        site.Execute("INSERT INTO dm_coquanguivb (id, madonvi, tencoquandonvi, thuoctinhthanhid) VALUES (@p0, 'BGTVT', 'Bộ Giao thông vận tải', 1)", NextId("dm_coquanguivb"));
        long doc = NextId("vanbanden_garlero");
        // The deadline and the document date share the value three days before today, passed once
        // as @p1.
        site.Execute("INSERT INTO vanbanden_garlero (id, sovanbanden, soghiso, trichyeu, trangthai, phongxuly, hanxuly, ngayvanban, noigui, dokhanid, domatid) "
            + "VALUES (@p0, '21', '5/BGTVT', 'Về việc an toàn', 7, 'Văn phòng', @p1, @p1, 'Bộ Giao thông vận tải', 1, 1)", doc, DateTime.Today.AddDays(-3));
        var b = await site.SignIn("vanthu", "vanthu123");
        // Opening the view as the clerk adds the clerk to the document's readers.
        var page = await b.Get($"/VBDen_VBTongHop_Xem.aspx?Id={doc}");
        Assert.Contains("vanthu;", (string)site.Scalar("SELECT danhsachnguoixem FROM vanbanden_garlero WHERE id = @p0", doc));
        // A specialist can open the view but not save corrections to it.
        var specialist = await site.SignIn("chuyenvien", "chuyenvien123");
        // The specialist can open the view, but posting a correction redirects to
        // /NotPermission.html.
        var refused = await specialist.Post(await specialist.Get($"/VBDen_VBTongHop_Xem.aspx?Id={doc}"), new() { ["txtTrichYeu"] = "Sửa trái phép" }, eventTarget: "hlSubmit");
        Assert.Equal("/NotPermission.html", refused.Url);
        // An empty incoming number must stop at the lblStatus message.
        page = await b.Post(page, new() { ["txtSoVanBanDen"] = "" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập số văn bản đến", page.ById("lblStatus").TextContent);
        Closed(await b.Post(page, new() { ["txtSoVanBanDen"] = "21", ["txtTrichYeu"] = "Về việc an toàn hàng hải" }, eventTarget: "hlSubmit"));
        Assert.Equal("Về việc an toàn hàng hải", site.Scalar("SELECT trichyeu FROM vanbanden_garlero WHERE id = @p0", doc));
        // A successful save changes trangthai from the seeded 7 to 2.
        Assert.Equal(2, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbanden_garlero WHERE id = @p0", doc)));

        var head = await site.SignIn("truongphong", "truongphong123");
        // The profile page links to the head's incoming drill-down. The raw HTML encodes the
        // ampersand in the link as &amp;.
        Assert.Contains("/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=1&amp;Type=1", (await head.Get("/MyInfo.aspx")).Html);
        // After the save, the document must appear under Type=2 and not under Type=1.
        Assert.Contains("Về việc an toàn hàng hải", (await head.Get("/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=1&Type=2")).Text);
        Assert.DoesNotContain("Về việc an toàn hàng hải", (await head.Get("/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=1&Type=1")).Text);
    }

    // ---- Reports

    [Fact]
    public async Task LeadersScheduleExportListsTheEntriesOfTheRange()
    {
        string topic = Unique("Tiếp đoàn kiểm tra");
        // The schedule entry is stored as XML in chitiet, with a fresh GUID id and the unique
        // topic.
        string detail = "<DocumentElement><Details><ID>" + Guid.NewGuid() + "</ID><TieuDe>" + topic + "</TieuDe><Gio>09</Gio><Phut>00</Phut>"
            + "<DiaDiem>Hội trường</DiaDiem><ThamDu>Lãnh đạo</ThamDu><ChuanBi>Văn phòng</ChuanBi></Details></DocumentElement>";
        // The entry is dated 6 May 2031 under the leader's account, so it falls inside the May
        // range requested below.
        site.Execute("INSERT INTO lichcongtac (id, ngay, tenlanhdao, chucvu, chitiet) VALUES (@p0, '2031-05-06', 'lanhdao', 'LanhDao', @p1)", NextId("lichcongtac"), detail);
        var b = await site.SignIn("lanhdao", "lanhdao123");
        // The export takes dates as dd/MM/yyyy in the query string with an empty uName. It must
        // show the topic and the leader's display name resolved from the account.
        var page = await b.Get("/LichCongTac_KetXuatLichTheoKhoangNgay.aspx?startDate=01/05/2031&endDate=31/05/2031&uName=");
        Assert.Contains(topic, page.Text);
        Assert.Contains("Trần Lãnh Đạo", page.Text);
        // A June range must leave out the May entry.
        Assert.DoesNotContain(topic, (await b.Get("/LichCongTac_KetXuatLichTheoKhoangNgay.aspx?startDate=01/06/2031&endDate=30/06/2031&uName=")).Text);
    }

    [Fact]
    public async Task VehicleRequestPrintShowsTheBookingsStartAndEnd()
    {
        long id = NextId("datxe");
        site.Execute("INSERT INTO datxe (id, ten, tungay, denngay, diemdon, diemden, soluongnguoi, nguoidatxe) "
            + "VALUES (@p0, 'Kiểm tra cảng', '2031-03-05 07:30', '2031-03-06 17:15', 'Trụ sở', 'Cảng Lạch Huyện', 4, 'chuyenvien')", id);
        var page = await (await site.SignIn("chuyenvien", "chuyenvien123")).Get($"/QuanLyNghiepVu/rptPrintLichXeCongTac.aspx?Id={id}");
        // Reads a report parameter from the page, which shows each parameter as a row with its
        // name in th and its value in td.
        string Param(string name) => page.FindAll("tr").First(tr => tr.QuerySelector("th")?.TextContent == name).QuerySelector("td").TextContent;
        // The start "2031-03-05 07:30" is expected to print as date "05/03/2031" and hour "7",
        // with no leading zero and no minutes.
        Assert.Equal("05/03/2031", Param("pTuNgay"));
        Assert.Equal("7", Param("pTuGio"));
        Assert.Equal("06/03/2031", Param("pDenNgay"));
        // The booking's account is expected to print as the person's full name.
        Assert.Equal("Phạm Chuyên Viên", Param("pNguoiDeNghi"));
    }
}
