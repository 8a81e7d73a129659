/*
 * Tests of the outgoing-document workflow drive the web application through a signed-in browser
 * from the shared site fixture, posting forms with event targets as a user would. After each step
 * they check the vanbandi_garlero row and related tables, and the worklists each role sees.
 * Private helpers build the common steps: Draft creates a draft as the specialist with a generated
 * PDF, SubmitForSignature moves it on as the department head, Issue enters an issued document as
 * the clerk, and ListOf fetches a worklist's text. Tests give their documents Unique titles so
 * that rows in the shared database can be found by trichyeu. Some tests write the trangthai column
 * directly to put a document into a state before acting on it.
 */
using Xunit;

namespace Office.Tests;

/// <summary>Outgoing documents in the web application (/VBDi, and the preview at /LienThong/LTBPhatHanhPreview.aspx).</summary>
[Collection("site")]
public class OutgoingAppTests(SiteFixture site)
{
    /// <summary>
    /// Appends a space and the first 8 of the 32 hex digits that the "N" format gives, for example
    /// "Xin ý kiến 3f9a0c1e", so titles differ between runs and tests.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Finds the document by its title, so it depends on the title being unique, which Unique
    /// provides.
    /// </summary>
    long IdOf(string trichYeu) => Convert.ToInt64(site.Scalar("SELECT id FROM vanbandi_garlero WHERE trichyeu = @p0", trichYeu));
    object Column(long id, string column) => site.Scalar($"SELECT {column} FROM vanbandi_garlero WHERE id = @p0", id);
    /// <summary>
    /// Reads trangthai as an int so tests can compare it with the state numbers they expect.
    /// </summary>
    int Status(long id) => Convert.ToInt32(Column(id, "trangthai"));

    /// <summary>The value (item index) of the option of a select whose text starts with the given text.</summary>
    internal static string Option(Page page, string id, string text) =>
        page.FindAll("select").First(s => s.GetAttribute("name").EndsWith("$" + id)).QuerySelectorAll("option")
            .First(o => o.TextContent.Trim().StartsWith(text)).GetAttribute("value");

    /// <summary>The index of the grid row of a document.</summary>
    static string Row(Page page, long id) =>
        page.FindAll("tr[data-keys]").ToList().FindIndex(tr => tr.GetAttribute("data-keys") == "{\"Id\":" + id + "}").ToString();

    /// <summary>
    /// An empty field set for posts that only fire an event target or a button.
    /// </summary>
    static readonly Dictionary<string, string> None = new();

    /// <summary>A one-page PDF the signing service can open.</summary>
    internal static byte[] Pdf()
    {
        // The catalog points to the pages tree (object 2), and the tree lists one page (object 3)
        // with an A4 MediaBox of 595 by 842 points.
        var objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>", "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>" };
        var text = new System.Text.StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        // Each object's start position is recorded before it is written, and objects are numbered
        // i + 1. Because all text is ASCII, these character counts equal the byte offsets the xref
        // table needs.
        for (int i = 0; i < objects.Length; i++) { offsets.Add(text.Length); text.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n"); }
        // Position of the xref keyword, written after startxref so a reader can find the table.
        int xref = text.Length;
        // The "0 4" section covers the free entry for object 0 (generation 65535) and the three
        // objects. Each entry is a 10-digit offset, a 5-digit generation, "n" and a space plus
        // newline. The first object starts at 9, the length of "%PDF-1.4\n", so its entry reads
        // 0000000009 00000 n. The trailer's Size of 4 counts these entries and Root names object
        // 1.
        text.Append($"xref\n0 4\n0000000000 65535 f \n{string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n"))}trailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return System.Text.Encoding.ASCII.GetBytes(text.ToString());
    }

    /// <summary>The specialist drafts a document and sends it to the head of his department; with
    /// departmentSigns the head is also its signer (level "Lãnh đạo phòng"), else the agency's leader is.</summary>
    async Task<long> Draft(string trichYeu, bool departmentSigns = false)
    {
        // Only the specialist account creates drafts here.
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get("/VBDi/TrinhLDPhong_ThemMoi.aspx");
        var set = new Dictionary<string, string> { ["txtTrichYeu"] = trichYeu };
        if (departmentSigns)
        {
            // Choosing the signing level is a postback. The returned page is used from here on
            // because the rcbLD options are read from it on the next line.
            page = await b.Post(page, new() { ["rcbCapKy"] = Option(page, "rcbCapKy", "Lãnh đạo phòng") }, eventTarget: "rcbCapKy");
            set["rcbLD"] = Option(page, "rcbLD", "Lê Trưởng Phòng");
        }
        // The attachment goes in the rauFiles upload field together with the title and, when set,
        // the chosen leader.
        page = await b.Post(page, set, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("du thao.pdf", Pdf()) });
        // The dialog's CloseAndRebind() call in the response is the success marker checked
        // throughout these tests.
        Assert.Contains("CloseAndRebind()", page.Html);
        return IdOf(trichYeu);
    }

    /// <summary>The head of department submits the draft to the agency's leader for signature.</summary>
    async Task SubmitForSignature(long id)
    {
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDi/TrinhLDPhong_TrinhKy.aspx?Id=" + id);
        // The submit carries the head's processing opinion in txtYKienXuLy.
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Kính trình" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
    }

    /// <summary>The clerk enters an issued document (with the given number when set); returns the page after the post.</summary>
    async Task<Page> Issue(Browser b, string trichYeu, string number = null, bool attach = true, Func<Browser, Page, Task<Page>> before = null)
    {
        var page = await b.Get("/VBDi/VBDaPhatHanh_ThemMoi.aspx");
        // The hook can make postbacks on the form before the final submit, such as choosing
        // recipients, and the page it returns is the one posted.
        if (before != null) page = await before(b, page);
        var set = new Dictionary<string, string> { ["txtTrichYeu"] = trichYeu };
        // txtSoVanBan is set only when a number is given.
        if (number != null) set["txtSoVanBan"] = number;
        // follow: false returns the response itself instead of following a redirect, so a caller
        // can read its Location. With attach false no file is sent, which exercises the refusal.
        return await b.Post(page, set, eventTarget: "hlSubmit", follow: false,
            files: attach ? new() { ["rauFiles"] = ("van ban.pdf", Pdf()) } : null);
    }

    /// <summary>
    /// Passwords are the user name plus "123", as for every account these tests sign in with. The
    /// page text is returned for Contains checks.
    /// </summary>
    async Task<string> ListOf(string user, string list) => (await (await site.SignIn(user, user + "123")).Get("/VBDi/" + list + ".aspx")).Text;

    [Fact]
    public async Task CreateADraftAndSendItToTheDepartmentLeader()
    {
        string t = Unique("Công văn dự thảo");
        long id = await Draft(t);
        Assert.Equal(99, Status(id));
        Assert.Equal("truongphong", Column(id, "nguoichutri"));
        // The pending list is a semicolon-delimited string, so the name is matched with its
        // delimiters.
        Assert.Contains(";truongphong;", (string)Column(id, "danhsachnguoichuaxuly"));
        // The stored file name may gain a numeric suffix, for example "du thao_2.pdf".
        Assert.Matches(@"^du thao(_\d+)?\.pdf$", (string)site.Scalar("SELECT name FROM vanbandinqtfile WHERE vanbanfileid = @p0", id));
        Assert.Contains(t, await ListOf("truongphong", "TrinhLDPhong"));
    }

    [Fact]
    public async Task ADraftWithoutTrichYeuIsRefused()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        // The row count taken before the refused post must be unchanged afterwards, which shows no
        // row was written.
        var before = site.Scalar("SELECT count(*) FROM vanbandi_garlero");
        var page = await b.Post(await b.Get("/VBDi/TrinhLDPhong_ThemMoi.aspx"), None, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập trích yếu", page.Text);
        Assert.Equal(before, site.Scalar("SELECT count(*) FROM vanbandi_garlero"));
    }

    [Fact]
    public async Task TheDepartmentLeaderGivesHisOpinionOnADraft()
    {
        long id = await Draft(Unique("Xin ý kiến"));
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDi/VBTrinhLDPhong_ChoYKien.aspx?Id=" + id);
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Sửa lại đoạn hai" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
        Assert.Contains("Sửa lại đoạn hai", (string)Column(id, "ykienxuly"));
        // The head is appended to the list of users who gave an opinion.
        Assert.Contains("truongphong;", (string)Column(id, "danhsachnguoichoykien"));
    }

    [Fact]
    public async Task ProposeIssuingSendsASignedDraftToWaitingForIssue()
    {
        string t = Unique("Đề nghị phát hành");
        long id = await Draft(t, departmentSigns: true);
        var b = await site.SignIn("truongphong", "truongphong123");
        var list = await b.Get("/VBDi/TrinhLDPhong.aspx");
        // Selecting the grid row is a RadGrid "Select$" postback with the row's index. The
        // propose-issue link is rendered only once a row is selected.
        list = await b.Post(list, new() { ["RadGrid1"] = Row(list, id) }, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(list, id));
        Assert.NotNull(list.ById("lnkDeNghiPhatHanh"));
        var page = await b.Get("/VBDi/TrinhLDPhong_DeNghiPhatHanh.aspx?Id=" + id);
        page = await b.Post(page, None, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
        // A draft signed at department level goes straight to state 3 and appears in the
        // specialist's waiting-for-issue list.
        Assert.Equal(3, Status(id));
        Assert.Contains(t, await ListOf("chuyenvien", "ChoPhatHanh"));
    }

    [Fact]
    public async Task ProposeSigningSendsTheDraftToTheClerksWaitingForSubmission()
    {
        string t = Unique("Đề nghị trình ký");
        long id = await Draft(t);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDi/TrinhLDPhong_DeNghiPhatHanh.aspx?Id=" + id);
        // For a draft the agency's leader signs, the same page labels its submit as proposing
        // signature, and the document goes to the clerk in state 9.
        Assert.Equal("Đề nghị trình ký", page.ById("hlSubmit").TextContent);
        await b.Post(page, None, eventTarget: "hlSubmit");
        Assert.Equal(9, Status(id));
        Assert.Contains("vanthu;", (string)Column(id, "danhsachnguoichuaxuly"));
        Assert.Contains(t, await ListOf("vanthu", "VBChoTrinhKy"));
    }

    [Fact]
    public async Task UpdateADocumentWaitingForSubmission()
    {
        long id = await Draft(Unique("Văn bản trả lại"));
        long other = await Draft(Unique("Văn bản liên quan"));
        // The CASE has no ELSE, so id gets NULL and only other gets a related-documents value. The
        // final null check then shows that other's value was not carried over.
        site.Execute("UPDATE vanbandi_garlero SET trangthai = 8, vanbanlienquan = CASE WHEN id = @p1 THEN '5;vbden;' END WHERE id IN (@p0, @p1)", id, other);
        var b = await site.SignIn("truongphong", "truongphong123");
        // The related documents of one document opened before stay with it.
        await b.Get("/VBDi/VBChoTrinhKy_CapNhat.aspx?Id=" + other);
        string t = Unique("Văn bản đã sửa");
        var page = await b.Post(await b.Get("/VBDi/VBChoTrinhKy_CapNhat.aspx?Id=" + id), new() { ["txtTrichYeu"] = t }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
        Assert.Equal(t, Column(id, "trichyeu"));
        // Saving the update moves the document to state 2 and stores the new title.
        Assert.Equal(2, Status(id));
        Assert.Null(Column(id, "vanbanlienquan"));
    }

    [Fact]
    public async Task ADocumentMovesThroughTheStatesInOrderAndShowsInTheWorklistOfEachRole()
    {
        string t = Unique("Công văn trình ký");
        long id = await Draft(t);
        Assert.Contains(t, await ListOf("truongphong", "TrinhLDPhong"));
        await SubmitForSignature(id);
        // After submission the document is in state 5 with lanhdao as signer. It leaves the head's
        // list and appears in the leader's and the specialist's lists.
        Assert.Equal(5, Status(id));
        Assert.Equal("lanhdao", Column(id, "nguoiky"));
        Assert.DoesNotContain(t, await ListOf("truongphong", "TrinhLDPhong"));
        Assert.Contains(t, await ListOf("lanhdao", "VBChoKy"));
        Assert.Contains(t, await ListOf("chuyenvien", "ChuyenVPTrinhKy"));
        var b = await site.SignIn("lanhdao", "lanhdao123");
        // Signing without the signing service moves it to state 3, into the clerk's signed list
        // and the specialist's waiting-for-issue list.
        var page = await b.Post(await b.Get("/VBDi/VBChoKy_Sign.aspx?Id=" + id), None, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
        Assert.Equal(3, Status(id));
        Assert.DoesNotContain(t, await ListOf("lanhdao", "VBChoKy"));
        Assert.Contains(t, await ListOf("vanthu", "VBDaKy"));
        Assert.Contains(t, await ListOf("chuyenvien", "ChoPhatHanh"));
    }

    [Fact]
    public async Task TheDepartmentRecallsADocumentInSigning()
    {
        long id = await Draft(Unique("Thu hồi"));
        await SubmitForSignature(id);
        var b = await site.SignIn("truongphong", "truongphong123");
        var list = await b.Get("/VBDi/ChuyenVPTrinhKy.aspx");
        // The selected row's index is posted in the RadGrid1 field together with the recall link,
        // and the document returns to draft state 99.
        await b.Post(list, new() { ["RadGrid1"] = Row(list, id) }, eventTarget: "lnkThuHoi");
        Assert.Equal(99, Status(id));
    }

    [Fact]
    public async Task TheLeaderSignsThroughTheSigningService()
    {
        long id = await Draft(Unique("Ký số"));
        await SubmitForSignature(id);
        string image = "/Uploads/SignImage/" + Guid.NewGuid().ToString("N") + ".png";
        Directory.CreateDirectory(Path.Combine(site.Root, "src/VOfficeProject/Uploads/SignImage"));
        // Writes the bytes of the embedded base64 string to a new .png path under the
        // application's Uploads folder, so each run uses its own image.
        File.WriteAllBytes(Path.Combine(site.Root, "src/VOfficeProject" + image), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
        // Inserts or updates the leader's signature row so that both image paths point to the new
        // file.
        site.Execute("INSERT INTO tblsignfilepdfmodel (madanhba, imagepath, imagepathkyduyet) VALUES ('lanhdao', @p0, @p0) ON CONFLICT (madanhba) DO UPDATE SET imagepath = @p0, imagepathkyduyet = @p0", image);
        // Counts signatures that the signing service records under its own schema for the leader's
        // display name.
        long Signings() => (long)site.ServicesScalar("SELECT count(*) FROM signpdf.chu_ky WHERE noi_dung = 'Trần Lãnh Đạo'");
        long signings = Signings();
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get("/VBDi/VBChoKy_Sign.aspx?Id=" + id);
        // The result of this post is not kept, so the next post starts again from the page loaded
        // by Get.
        Assert.Contains("Tài khoản hoặc mã PIN chưa đúng", (await b.Post(page, None, button: "btnKySo")).Text);
        page = await b.Post(page, new() { ["txtPIN"] = "1234", ["txtSigX"] = "100", ["txtSigY"] = "100" }, button: "btnKySo");
        string signed = (string)site.Scalar("SELECT name FROM vanbandinqtfile WHERE vanbanfileid = @p0", id);
        // After a successful signature the attachment row names a file ending in "_signed2.pdf",
        // the page reports it, and the service count has grown by exactly one.
        Assert.EndsWith("_signed2.pdf", signed);
        Assert.Contains("Đã ký tập tin: " + signed, page.Text);
        Assert.Equal(signings + 1, Signings());
    }

    [Fact]
    public async Task AReturnedDocumentCanBeForwardedToIssueOnlyAtTheDepartmentSigningLevel()
    {
        long leaderSigns = await Draft(Unique("Trả lại, lãnh đạo ký"));
        long departmentSigns = await Draft(Unique("Trả lại, phòng ký"), departmentSigns: true);
        // Both drafts are forced into returned state 8 so they can be forwarded from the returned
        // list.
        site.Execute("UPDATE vanbandi_garlero SET trangthai = 8 WHERE id IN (@p0, @p1)", leaderSigns, departmentSigns);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        foreach (long id in new[] { leaderSigns, departmentSigns })
        {
            // The list is reloaded on each pass so the row index and form state come from a page
            // loaded after the previous post.
            var list = await b.Get("/VBDi/VBTraLai.aspx");
            await b.Post(list, new() { ["RadGrid1"] = Row(list, id) }, eventTarget: "lnkChuyenPhatHanh");
        }
        // Only the draft signed at department level moves to state 3; the other stays in state 8.
        Assert.Equal(8, Status(leaderSigns));
        Assert.Equal(3, Status(departmentSigns));
    }

    [Theory]
    [InlineData("TrinhLDPhong", "chuyenvien", 99)]
    [InlineData("VBChoTrinhKy", "vanthu", 9)]
    [InlineData("VBTraLai", "chuyenvien", 8)]
    public async Task ForwardingToIssueKeepsTheEarlierOpinions(string list, string user, int state)
    {
        long id = await Draft(Unique("Giữ ý kiến"), departmentSigns: true);
        var head = await site.SignIn("truongphong", "truongphong123");
        await head.Post(await head.Get("/VBDi/VBTrinhLDPhong_ChoYKien.aspx?Id=" + id), new() { ["txtYKienXuLy"] = "Sửa lại đoạn hai" }, eventTarget: "hlSubmit");
        // The opinion is given first and only then is the state forced, so every case starts with
        // the same stored opinion.
        site.Execute("UPDATE vanbandi_garlero SET trangthai = @p1 WHERE id = @p0", id, state);
        var b = await site.SignIn(user, user + "123");
        var page = await b.Get($"/VBDi/{list}.aspx");
        await b.Post(page, new() { ["RadGrid1"] = Row(page, id) }, eventTarget: "lnkChuyenPhatHanh");
        Assert.Equal(3, Status(id));
        Assert.Contains("Sửa lại đoạn hai", (string)Column(id, "ykienxuly"));
    }

    [Fact]
    public async Task EnterAnIssuedDocumentDirectly()
    {
        string t = Unique("Quyết định ban hành");
        var page = await Issue(await site.SignIn("vanthu", "vanthu123"), t);
        long id = IdOf(t);
        // The redirect sends the clerk to the issued document's sign page with its new id. The
        // document is in state 4 with a register number of digits followed by "/CVHP".
        Assert.Equal("/VBDi/VBDaDaKy_PhatHanh.aspx?act=Sign&Id=" + id, page.Location);
        Assert.Equal(4, Status(id));
        Assert.Matches(@"^\d+/CVHP$", (string)Column(id, "soghiso"));
    }

    [Fact]
    public async Task IssuingWithoutAttachmentIsRefused()
    {
        string t = Unique("Không đính kèm");
        var page = await Issue(await site.SignIn("vanthu", "vanthu123"), t, attach: false);
        Assert.Contains("Chưa có tập tin đính kèm!", page.Text);
        // The count is taken by title, so zero means no row was written for this attempt.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbandi_garlero WHERE trichyeu = @p0", t));
    }

    [Fact]
    public async Task ANumberAlreadyUsedThisYearIsRefused()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        // A random six-digit number (100000 to 999998, since the upper bound is exclusive) keeps
        // the first issue from colliding with numbers used by earlier runs.
        string number = Random.Shared.Next(100000, 999999).ToString(), first = Unique("Số mới"), second = Unique("Số trùng");
        await Issue(b, first, number);
        var page = await Issue(b, second, number);
        Assert.Contains("Số văn bản này đã tồn tại", page.Text);
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbandi_garlero WHERE trichyeu = @p0", second));
    }

    [Fact]
    public async Task SaveADraftOfAPartyDocumentAndSeeItInThePartyList()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        string t = Unique("Nghị quyết Đảng ủy");
        // The Party committee's head is the leader, who is in none of the Party's departments of the tree.
        site.Execute("UPDATE dm_phongban SET tennguoilienhe = 'lanhdao' WHERE id = 9");
        // The finally block resets the contact to empty even when the post or assertion fails,
        // because dm_phongban is shared by other tests.
        try
        {
            var page = await b.Get("/VBDi/VBDaPhatHanh_ThemMoi.aspx?dang=1");
            // The tree's field is posted with two values, an empty one and the node that
            // OutgoingTests.Node finds for "Đảng ủy".
            page = await b.Post(page, new() { ["txtTrichYeu"] = t }, eventTarget: "hlDraft", lists: new() { ["rtvLuongXuLy"] = ["", OutgoingTests.Node(page, "rtvLuongXuLy", "Đảng ủy")] });
            Assert.Contains("CloseAndRebind()", page.Html);
        }
        finally { site.Execute("UPDATE dm_phongban SET tennguoilienhe = '' WHERE id = 9"); }
        long id = IdOf(t);
        // A saved Party draft is in state 98 with isdang set to 1, and it appears in the clerk's
        // Party list.
        Assert.Equal(98, Status(id));
        Assert.Equal((short)1, Column(id, "isdang"));
        Assert.Contains(t, await ListOf("vanthu", "VBDiDang"));
    }

    [Fact]
    public async Task SavingADraftAdvancesTheRegister()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDi/VBDaPhatHanh_ThemMoi.aspx?dang=1");
        int number = int.Parse(page.ById("txtSoVanBan").GetAttribute("value"));
        await b.Post(page, new() { ["txtTrichYeu"] = Unique("Nháp giữ số") }, eventTarget: "hlDraft");
        page = await b.Get("/VBDi/VBDaPhatHanh_ThemMoi.aspx?dang=1");
        // The number shown on the form must be one higher after a draft is saved, for example 41
        // before and 42 after.
        Assert.Equal((number + 1).ToString(), page.ById("txtSoVanBan").GetAttribute("value"));
    }

    [Fact]
    public async Task PreviewAndReleaseSendsTheEdXmlMessageToTheHubWithTheChosenRecipients()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        string t = Unique("Công văn liên thông");
        await Issue(b, t, before: async (br, page) =>
        {
            // Two postbacks on the recipient combo: the first with the text "Cục", then one
            // choosing the value "000.00.00.G01_Cục".
            page = await br.Post(page, new() { ["rcbChoiceDVN"] = "Cục" }, eventTarget: "rcbChoiceDVN");
            return await br.Post(page, new() { ["rcbChoiceDVN"] = "000.00.00.G01_Cục" }, eventTarget: "rcbChoiceDVN");
        });
        long id = IdOf(t);
        var preview = await b.Get("/LienThong/LTBPhatHanhPreview.aspx?Id=" + id);
        Assert.Contains(t, preview.Text);
        Assert.Contains("000.00.00.G01_Cục", preview.Text);
        Assert.Contains("CloseAndRebind()", (await b.Post(preview, None, eventTarget: "hlSubmit")).Html);
        Assert.Equal((short)1, Column(id, "isrelease"));
        // Releasing sets isrelease and writes a hub message from organ 000.00.00.H01 whose
        // recipient row holds the code before the underscore of the chosen value.
        Assert.Equal("000.00.00.G01", site.ServicesScalar(
            "SELECT n.organ_id FROM hub.lt_vanban v JOIN hub.lt_noinhan n USING (doc_id) WHERE v.subject = @p0 AND v.from_organ_id = '000.00.00.H01'", t));
    }

    [Fact]
    public async Task TheSummaryReportOfOutgoingDocuments()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        string t = Unique("Báo cáo tổng hợp");
        await Issue(b, t);
        // The report is searched by this document's unique title and must list it in its
        // ReportData table.
        var page = await b.Post(await b.Get("/VBDi/KetXuatTongHopCYDARIO.aspx"), new() { ["txtTrichYeu"] = t }, eventTarget: "btnSearch");
        Assert.Contains(t, page.Find("table.ReportData").TextContent);
    }

    [Fact]
    public async Task ThePersonalArchiveListsAndDropsADocument()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        string t = Unique("Lưu trữ cá nhân");
        await Issue(b, t);
        long id = IdOf(t);
        // The archive row is inserted directly with loaivb 2 for this clerk, so the list page has
        // something to show.
        site.Execute("INSERT INTO luutrucanhan (idvanban, madanhba, loaivb) VALUES (@p0, 'vanthu', 2)", id);
        var list = await b.Get("/VBDi/LuuTruCaNhanVBDi.aspx");
        Assert.Contains(t, list.Text);
        await b.Post(list, new() { ["RadGrid1"] = Row(list, id) }, eventTarget: "hlXoa");
        // Posting the delete link with the row selected removes every archive row for this
        // document.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM luutrucanhan WHERE idvanban = @p0", id));
    }
}
