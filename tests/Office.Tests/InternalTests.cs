/*
 * Drives the internal-document pages end to end as signed-in seeded users, then checks the outcome
 * both in the returned HTML and directly in vanbannoibo_garlero and its file and message tables.
 * Create posts the new-document form and reads the row back by its summary. CreateWithFlow builds
 * on Create by ticking three people into the processing flow. Forward, Opinion and Show reuse the
 * same sign-in and postback helpers. Each test makes its own summary with Unique, so rows left by
 * other tests in the shared database do not match its queries. Several tests write columns with
 * SQL to reach states such as an earlier send date or a finished document.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Office.Tests;

/// <summary>Internal documents (/VBNoiBo): creation, processing flow, forwarding, opinions, worklists, search and report.</summary>
[Collection("site")]
public class InternalTests(SiteFixture site)
{
    /// <summary>
    /// Appends the first 8 hex digits of a new GUID, e.g. "Thông báo" becomes "Thông báo 1a2b3c4d";
    /// Create reuses these last 8 characters as the original number, so the suffix must stay last.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Upload body for every attached file here: the UTF-8 bytes of a short string that starts with
    /// a PDF header.
    /// </summary>
    static readonly byte[] File = "%PDF-1.4 tệp"u8.ToArray();

    /// <summary>
    /// Finds a document by its summary text, so it relies on the summary belonging to this test's
    /// row alone, which Unique provides.
    /// </summary>
    long IdOf(string trichYeu) => Convert.ToInt64(site.Scalar("SELECT id FROM vanbannoibo_garlero WHERE trichyeu = @p0", trichYeu));
    /// <summary>
    /// The column name is spliced into the SQL text and only the id is bound, so callers pass
    /// literal column names; the cast to string limits it to text columns.
    /// </summary>
    string Column(long id, string column) => (string)site.Scalar($"SELECT {column} FROM vanbannoibo_garlero WHERE id = @p0", id);
    /// <summary>
    /// Counts literal occurrences, because the part is escaped before it becomes a pattern; a null
    /// column gives 0 instead of throwing.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text ?? "", Regex.Escape(part)).Count;

    /// <summary>
    /// Each seeded user's password is its name followed by "123", so callers only give the user
    /// name.
    /// </summary>
    Task<Browser> As(string user) => site.SignIn(user, user + "123");

    /// <summary>The index path of the tree node whose text starts with the given text.</summary>
    static string Node(Page page, string tree, string text) =>
        Regex.Matches(page.Html, tree + @"_sel&quot;,'([\d_]+)'\)"">([^<]*)<").First(m => WebUtility.HtmlDecode(m.Groups[2].Value).StartsWith(text)).Groups[1].Value;

    /// <summary>The value that picks a role (the radio buttons of group VaiTro post the button's UniqueID).</summary>
    static string Role(Page page, string id) => page.FindAll("input[name=VaiTro]").First(i => i.GetAttribute("value").EndsWith("$" + id)).GetAttribute("value");

    /// <summary>
    /// Picks the select whose name ends in "$" plus the id, which skips the naming-container
    /// prefix, and returns the value of the first option whose trimmed text starts with the given
    /// text; First throws and fails the test when nothing matches.
    /// </summary>
    static string Option(Page page, string id, string text) =>
        page.FindAll("select").First(s => s.GetAttribute("name").EndsWith("$" + id)).QuerySelectorAll("option")
            .First(o => o.TextContent.Trim().StartsWith(text)).GetAttribute("value");

    /// <summary>Checks a person in the tree of departments with a role (and a flow node to hang him under); the check posts back.</summary>
    static Task<Page> Check(Browser b, Page page, string person, string role = null, string under = null)
    {
        // Only the fields asked for are posted, so a plain Check leaves the role and the flow-tree
        // selection as the page already has them.
        var set = new Dictionary<string, string>();
        if (role != null) set["VaiTro"] = Role(page, role);
        // The parent is chosen by selecting that person's node in the flow tree, so the parent
        // must already be in the flow on the current page.
        if (under != null) set["rtvLuongXuLy"] = Node(page, "rtvLuongXuLy", under);
        string path = Node(page, "rtvUserByPhongBan", person);
        // Replays the tree's client-side check: the staff tree is the event target, "Check$" plus
        // the node path is the argument, and the tree's posted list is an empty entry followed by
        // that path.
        return b.Post(page, set, eventTarget: "rtvUserByPhongBan", eventArgument: "Check$" + path, lists: new() { ["rtvUserByPhongBan"] = ["", path] });
    }

    /// <summary>The clerk creates a document; the dialog goes on to its flow.</summary>
    async Task<long> Create(string trichYeu, bool dang = false)
    {
        var b = await As("vanthu");
        var page = await b.Get("/VBNoiBo/VBMoiNhap_ThemMoi.aspx");
        // The original number is the summary's last 8 characters plus "/TB", e.g. "1a2b3c4d/TB";
        // follow: false keeps the redirect itself, so its Location can be checked.
        page = await b.Post(page, new() { ["txtTrichYeu"] = trichYeu, ["txtSoVanBanGoc"] = trichYeu[^8..] + "/TB", ["rbIsDang"] = dang ? "1" : "0" },
            eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("giay moi.pdf", File) }, follow: false);
        // The row is read before the redirect is checked, because the expected redirect target
        // carries this id.
        long id = IdOf(trichYeu);
        Assert.EndsWith("VBMoiNhap_CapNhatLuongXuLy.aspx?Id=" + id, page.Location);
        return id;
    }

    /// <summary>The clerk gives a document its flow: the leader directs, the head of department leads and the specialist handles it.</summary>
    async Task<long> CreateWithFlow(string trichYeu, bool dang = false)
    {
        long id = await Create(trichYeu, dang);
        var b = await As("vanthu");
        var page = await b.Get("/VBNoiBo/VBMoiNhap_CapNhatLuongXuLy.aspx?Id=" + id);
        // Order matters: the head of department must be in the flow tree before the specialist can
        // be hung under his node.
        page = await Check(b, page, "Trần Lãnh Đạo", "rbCD");
        page = await Check(b, page, "Lê Trưởng Phòng", "rdCT");
        page = await Check(b, page, "Phạm Chuyên Viên", "rdXLC", under: "Lê Trưởng Phòng");
        // cbIsMessage is ticked so the people in the flow are sent messages, which the flow test
        // then looks for in tinnhannoibo.
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Đề nghị xử lý", ["cbIsMessage"] = "on" }, eventTarget: "hlSubmit");
        // A response containing CloseAndRebind(); is how these tests tell that a dialog saved and
        // closed.
        Assert.Contains("CloseAndRebind();", page.Html);
        return id;
    }

    /// <summary>Opens the forward dialog, adds people as it goes, and sends it.</summary>
    async Task Forward(string user, long id, params string[] people)
    {
        var b = await As(user);
        var page = await b.Get("/VBNoiBo/VBMoiNhap_ChuyenXuLy.aspx?Id=" + id);
        // Each Check posts back and returns a new page, and the next person's node path is read
        // from that page.
        foreach (var p in people) page = await Check(b, page, p);
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Giao xử lý" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
    }

    async Task Opinion(string user, long id, string state, string text)
    {
        var b = await As(user);
        var page = await b.Get("/VBNoiBo/VBMoiNhap_ChoYKien.aspx?Id=" + id);
        // The state is chosen by the option's visible text, and the value posted is that option's
        // value.
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", state), ["txtYKienXuLy"] = text }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
    }

    /// <summary>
    /// Takes the first argument of a __doPostBack('x', ...) href, so that clicking a link can be
    /// replayed as a postback with target x.
    /// </summary>
    static string Target(AngleSharp.Dom.IElement link) => Regex.Match(link.GetAttribute("href"), @"__doPostBack\('([^']+)'").Groups[1].Value;

    /// <summary>
    /// The search is sent as a press of btnSearch, not as an event target.
    /// </summary>
    static Task<Page> Search(Browser b, Page page, string key) => b.Post(page, new() { ["txtSearchKey"] = key }, button: "btnSearch");

    /// <summary>Shows the row of a document in the detail control ("Xem" selects the row).</summary>
    static Task<Page> Select(Browser b, Page page, string trichYeu)
    {
        // Rows are grid data rows, which carry data-keys; a missing summary makes FindIndex return
        // -1, so indexing the row throws and fails the test.
        var rows = page.FindAll("tr[data-keys]").ToList();
        int i = rows.FindIndex(r => r.TextContent.Contains(trichYeu));
        // RadGrid1 carries the row index as text, and the row's "Xem" link supplies the event
        // target.
        return b.Post(page, new() { ["RadGrid1"] = i.ToString() }, eventTarget: Target(rows[i].QuerySelectorAll("a").First(a => a.TextContent == "Xem")));
    }

    /// <summary>
    /// Runs inner-first: it opens the list, searches for the summary so the row is on the page, and
    /// then selects that row.
    /// </summary>
    static async Task<Page> Show(Browser b, string list, string trichYeu) =>
        await Select(b, await Search(b, await b.Get("/VBNoiBo/" + list + ".aspx"), trichYeu), trichYeu);

    [Fact]
    public async Task CreateAnInternalDocument()
    {
        string t = Unique("Thông báo họp giao ban");
        long id = await Create(t);
        Assert.Equal("vanthu", Column(id, "nguoitao"));
        // Create posts neither noigui nor nguoiky, so these values come from what the page or
        // server fills in for the clerk.
        Assert.Equal("Lãnh đạo Cảng vụ", Column(id, "noigui"));
        Assert.Equal("Trần Lãnh Đạo", Column(id, "nguoiky"));
        // The stored path is the upload folder, then the year and the month without zero padding,
        // then the file name, which may carry an "_n" suffix; stripping the name leaves only the
        // folder part, e.g. month 3 gives ".../3/".
        Assert.Equal("/Uploads/VanBanNoiBonqtfile/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/",
            Regex.Replace((string)site.Scalar("SELECT path FROM vanbannoibonqtfile WHERE vanbanfileid = @p0", id), "giay moi(_\\d+)?\\.pdf$", ""));
        Assert.Contains(t, (await (await As("vanthu")).Get("/VBNoiBo/VBMoiNhap.aspx")).Text);
    }

    [Fact]
    public async Task ADocumentWithoutItsDateIsRefused()
    {
        var b = await As("vanthu");
        string t = Unique("Không ngày");
        // rdpNgayBanHanh is posted empty to clear the document date.
        var page = await b.Post(await b.Get("/VBNoiBo/VBMoiNhap_ThemMoi.aspx"), new() { ["txtTrichYeu"] = t, ["rdpNgayBanHanh"] = "" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập nhầp ngày văn bản", page.Text);
        // The count is compared as a long because PostgreSQL's count(*) is bigint.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbannoibo_garlero WHERE trichyeu = @p0", t));
    }

    [Fact]
    public async Task EditAnInternalDocument()
    {
        string t = Unique("Sửa văn bản");
        long id = await Create(t);
        var b = await As("vanthu");
        var page = await b.Get("/VBNoiBo/VBMoiNhap_CapNhat.aspx?Id=" + id);
        // The sender change is its own postback with rcbNoiGui as target, and the signer is then
        // picked from the list on the page that postback returns.
        page = await b.Post(page, new() { ["txtTrichYeu"] = t + " (sửa)", ["txtGhiChu"] = "Ghi chú mới", ["rcbNoiGui"] = Option(page, "rcbNoiGui", "Văn phòng") }, eventTarget: "rcbNoiGui");
        // Saving also uploads a second attachment.
        page = await b.Post(page, new() { ["rcbNguoiKy"] = Option(page, "rcbNguoiKy", "Lê Trưởng Phòng") }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("phu luc.pdf", File) });
        Assert.Contains("CloseAndRebind();", page.Html);
        Assert.Equal(t + " (sửa)", Column(id, "trichyeu"));
        Assert.Equal("Ghi chú mới", Column(id, "ghichu"));
        Assert.Equal("Lê Trưởng Phòng", Column(id, "nguoiky"));
        // Two files are expected: the one uploaded by Create and the one added in this edit.
        Assert.Equal(2L, site.Scalar("SELECT count(*) FROM vanbannoibonqtfile WHERE vanbanfileid = @p0", id));

        page = await b.Get("/VBNoiBo/VBMoiNhap_CapNhat.aspx?Id=" + id);
        Assert.Equal("Ghi chú mới", page.ById("txtGhiChu").TextContent.Trim());
        // The path is read before the delete, because deleting removes the row that holds it.
        string path = (string)site.Scalar("SELECT path FROM vanbannoibonqtfile WHERE vanbanfileid = @p0 AND name COLLATE \"default\" LIKE 'phu luc%'", id);
        // The last table row mentioning the file holds its delete link, and that row's first
        // anchor is replayed as a postback.
        await b.Post(page, eventTarget: Target(page.FindAll("tr").Last(r => r.TextContent.Contains("phu luc")).QuerySelector("a")));
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM vanbannoibonqtfile WHERE vanbanfileid = @p0", id));
        // The stored path is relative to the web project folder under the repository root, so the
        // file must also be gone from disk.
        Assert.False(System.IO.File.Exists(Path.Combine(site.Root, "src/VOfficeProject" + path)));
    }

    [Fact]
    public async Task DefineTheProcessingFlowAndNotifyThePeopleInIt()
    {
        string t = Unique("Luồng xử lý");
        long id = await CreateWithFlow(t);
        // Saving the flow puts all three users into danhsachnguoichuaxuly, each wrapped in ';'
        // marks.
        Assert.Equal(";lanhdao;truongphong;chuyenvien;", Column(id, "danhsachnguoichuaxuly"));
        Assert.Equal("truongphong", Column(id, "nguoichutri"));
        Assert.Equal("lanhdao", Column(id, "nguoiphutrach"));
        Assert.Equal("chuyenvien", Column(id, "nguoixulychinh"));
        // The specialist was hung under the head of department, so the head's marked name is
        // stored as a parent node.
        Assert.Contains("<ParentNode>;truongphong;</ParentNode>", Column(id, "luongxuly"));
        // The message subject is built from the register number soghiso; recipients are joined in
        // name order, so the comparison does not depend on insert order.
        var received = site.Scalar("SELECT string_agg(nguoinhan, ',' ORDER BY nguoinhan) FROM tinnhannoibo WHERE loai = 'Văn bản nhận' AND chude = @p0",
            "Văn bản " + Column(id, "soghiso") + " vừa được thêm mới/cập nhật");
        Assert.Equal("chuyenvien,lanhdao,truongphong", received);
    }

    [Fact]
    public async Task TheFlowTakesOneLeaderOfEachRole()
    {
        long id = await Create(Unique("Hai chủ trì"));
        var b = await As("vanthu");
        var page = await b.Get("/VBNoiBo/VBMoiNhap_CapNhatLuongXuLy.aspx?Id=" + id);
        page = await Check(b, page, "Lê Trưởng Phòng", "rdCT");
        page = await Check(b, page, "Phạm Chuyên Viên", "rdCT");
        // A second pick with the rdCT role is refused while someone already holds it.
        Assert.Contains("Đã có người chủ trì", page.Text);
        // Once the director is taken out of the flow, the role can be given again.
        page = await Check(b, page, "Trần Lãnh Đạo", "rbCD");
        // Once the director holds the rbCD role, that radio is rendered with a disabled attribute.
        Assert.NotNull(page.FindAll("input[name=VaiTro]").First(i => i.GetAttribute("value").EndsWith("$rbCD")).GetAttribute("disabled"));
        // hlXoaCB removes the node selected in the flow tree, here the director's.
        page = await b.Post(page, new() { ["rtvLuongXuLy"] = Node(page, "rtvLuongXuLy", "Trần Lãnh Đạo") }, eventTarget: "hlXoaCB");
        Assert.Null(page.FindAll("input[name=VaiTro]").First(i => i.GetAttribute("value").EndsWith("$rbCD")).GetAttribute("disabled"));
        // hlThemCB with nobody ticked is refused with a message.
        page = await b.Post(page, eventTarget: "hlThemCB");
        Assert.Contains("Chưa chọn cán bộ cần thêm", page.Text);
    }

    [Fact]
    public async Task ForwardADocument()
    {
        long id = await CreateWithFlow(Unique("Chuyển xử lý"));
        // Forwards to the admin account, shown in the tree by its display name.
        await Forward("truongphong", id, "Quản trị hệ thống");
        Assert.Contains("<ParentNode>;truongphong;</ParentNode>", Column(id, "luongxuly"));
        // After forwarding, the forwarder is the only entry in danhsachnguoidangxuly.
        Assert.Equal(";truongphong;", Column(id, "danhsachnguoidangxuly"));
        Assert.Contains("Đã giao xử lý", Column(id, "luongxuly"));
        Assert.Contains("Giao xử lý", Column(id, "ykienxuly"));
    }

    [Fact]
    public async Task ForwardingAddsTheChosenHandlersOnceEach()
    {
        long id = await CreateWithFlow(Unique("Chuyển hai lần"));
        await Forward("truongphong", id, "Quản trị hệ thống");
        // The second forward repeats admin and adds vanthu; each must appear exactly once, both as
        // a flow node and in danhsachnguoichuaxuly.
        await Forward("truongphong", id, "Quản trị hệ thống", "Nguyễn Văn Thư");
        foreach (var user in new[] { "admin", "vanthu" })
        {
            Assert.Equal(1, Count(Column(id, "luongxuly"), "<NodeID>;" + user + ";</NodeID>"));
            Assert.Equal(1, Count(Column(id, "danhsachnguoichuaxuly"), ";" + user + ";"));
        }
    }

    [Fact]
    public async Task GiveAnOpinionAndChangeOnesState()
    {
        long id = await CreateWithFlow(Unique("Cho ý kiến"));
        await Opinion("chuyenvien", id, "Đã xử lý", "Đã hoàn thành");
        // The specialist's "Đã xử lý" opinion takes him off danhsachnguoichuaxuly and adds him to
        // danhsachnguoidaxuly, a list stored without a leading ';'.
        Assert.Equal(";lanhdao;truongphong;", Column(id, "danhsachnguoichuaxuly"));
        Assert.Equal("chuyenvien;", Column(id, "danhsachnguoidaxuly"));
        Assert.Contains("<UserName>chuyenvien</UserName>", Column(id, "ykienxuly"));
        Assert.Contains("<DaChoYKien>Đã hoàn thành</DaChoYKien>", Column(id, "luongxuly"));

        var b = await As("truongphong");
        var page = await b.Get("/VBNoiBo/CapNhatTrangThaiVB.aspx?Id=" + id);
        // The state page posts only the new state, and the head moves into danhsachnguoidangxuly.
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Đang xử lý") }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        Assert.Equal("truongphong;", Column(id, "danhsachnguoidangxuly"));
        // The handler in process keeps his role in the flow.
        Assert.Matches("<NodeID>;truongphong;</NodeID>(.|\\s)*?<RoleID>;ct;</RoleID>(.|\\s)*?<TrangThai>Đang xử lý", Column(id, "luongxuly"));
        var leader = await As("lanhdao");
        page = await leader.Get("/VBNoiBo/CapNhatTrangThaiVB.aspx?Id=" + id);
        // The leader's "Để biết" choice is logged in vbdlog under a title that starts "Để biết (".
        await leader.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Để biết") }, eventTarget: "hlSubmit");
        Assert.Contains("<Title>Để biết (", Column(id, "vbdlog"));
    }

    [Fact]
    public async Task SavingTheFlowKeepsTheStampsOfThePeopleWhoStay()
    {
        string t = Unique("Giữ dấu");
        long id = await CreateWithFlow(t);
        // The specialist first gives an in-process opinion, then opens the document from
        // VBDangXuLy, which marks his node as read.
        await Opinion("chuyenvien", id, "Đang xử lý", "Đang làm");
        var reader = await As("chuyenvien");
        await Show(reader, "VBDangXuLy", t);
        await Show(reader, "VBDangXuLy", t);
        var b = await As("vanthu");
        // The clerk saves the flow without changes; the specialist's node must keep the read mark,
        // the opinion and the state.
        var page = await b.Post(await b.Get("/VBNoiBo/VBMoiNhap_CapNhatLuongXuLy.aspx?Id=" + id), eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        // Takes only the specialist's node, from its NodeID lazily up to the end of that element,
        // so stamps from other nodes are left out.
        var node = Regex.Match(Column(id, "luongxuly"), "<NodeID>;chuyenvien;</NodeID>(.|\\s)*?</TableLuongXuLyVBDen>").Value;
        Assert.Contains("<DaDoc>Đã đọc", node);
        Assert.Contains("<DaChoYKien>Đang làm</DaChoYKien>", node);
        Assert.Contains("<TrangThai>Đang xử lý", node);
    }

    [Fact]
    public async Task ForwardAndUpdateSeveralDocumentsAtOnce()
    {
        long a = await CreateWithFlow(Unique("Nhiều văn bản A")), c = await CreateWithFlow(Unique("Nhiều văn bản B"));
        var b = await As("truongphong");
        // AllId lists the ids separated by commas, with a trailing comma.
        var page = await b.Get($"/VBNoiBo/VBChuaXuLy_ChuyenXuLyAll.aspx?AllId={a},{c},");
        // Adds admin with the rdpDeBiet role through hlThemCB, posting the tree's selection
        // directly instead of making a Check postback.
        page = await b.Post(page, new() { ["VaiTro"] = Role(page, "rdpDeBiet") }, eventTarget: "hlThemCB",
            lists: new() { ["rtvUserByPhongBan"] = ["", Node(page, "rtvUserByPhongBan", "Quản trị hệ thống")] });
        page = await b.Post(page, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);

        b = await As("chuyenvien");
        page = await b.Get($"/VBNoiBo/VBChuaXuLy_XuLyAll.aspx?AllId={a},{c},");
        // One "Không xử lý" choice is applied to both documents at once.
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Không xử lý"), ["txtYKienXuLy"] = "Không thuộc phạm vi" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind();", page.Html);
        foreach (long id in new[] { a, c })
        {
            Assert.Contains(";admin;", Column(id, "danhsachnguoichuaxuly"));
            Assert.Equal("truongphong;", Column(id, "danhsachnguoidangxuly"));
            Assert.Equal("chuyenvien;", Column(id, "danhsachnguoikhongxuly"));
        }
    }

    [Fact]
    public async Task FinishingAllTakesOnlyTheUserOffThePendingList()
    {
        string t = Unique("Hoàn thành");
        long id = await Create(t);
        // Writes the list directly so that an account whose name ends in the user's comes first;
        // finishing all must remove only the exact entry, e.g. ";binhchuyenvien;chuyenvien;"
        // becomes ";binhchuyenvien;".
        site.Execute("UPDATE vanbannoibo_garlero SET danhsachnguoichuaxuly = ';binhchuyenvien;chuyenvien;' WHERE id = @p0", id);
        var b = await As("chuyenvien");
        // The search key is posted together with the finish-all link, so the request names this
        // document's summary.
        await b.Post(await b.Get("/VBNoiBo/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = t }, eventTarget: "lnkHoanThanhTatCa");
        Assert.Equal(";binhchuyenvien;", Column(id, "danhsachnguoichuaxuly"));
    }

    [Theory]
    [InlineData("VBMoiNhap")]
    [InlineData("VBNoiBo")]
    [InlineData("VBDangXuLy")]
    [InlineData("VBTongHop")]
    public async Task TheStarTakesOffOnlyTheUsersOwnEntry(string list)
    {
        string t = Unique("Đánh dấu");
        long id = await Create(t);
        // Forces a state in which the document is on all four lists, and only xvanthu has starred
        // it; "vanthu;" already appears inside "xvanthu;" as a substring.
        site.Execute("UPDATE vanbannoibo_garlero SET vanbandanhdau = 'xvanthu;', danhsachnguoidangxuly = 'vanthu;', trangthai = 2, trangthaihienthi = 1 WHERE id = @p0", id);
        var b = await As("vanthu");
        // Presses the star button that IncomingAppTests.Star gives for this summary on the last
        // loaded page.
        await b.Post(await b.Get($"/VBNoiBo/{list}.aspx"), button: IncomingAppTests.Star(b.Last, t));
        // The click must treat the clerk as not yet starred and append her entry, giving
        // "xvanthu;vanthu;" rather than touching the other account's entry.
        Assert.Equal("xvanthu;vanthu;", Column(id, "vanbandanhdau"));
    }

    [Fact]
    public async Task TheWorklistsShowEachDocumentWhereTheUserStands()
    {
        string t = Unique("Danh sách"), d = Unique("Đảng");
        long id = await CreateWithFlow(t);
        // The second document has dang: true, which posts rbIsDang as "1"; it must appear on
        // VBNBDang and not on VBNoiBo.
        await Create(d, dang: true);
        await Forward("truongphong", id, "Quản trị hệ thống");
        await Opinion("chuyenvien", id, "Đã xử lý", "Xong");
        // By now admin is pending, the head of department is in process, the specialist is done
        // and the leader chose "Để biết".
        await Opinion("lanhdao", id, "Để biết", "Đã biết");
        async Task<bool> Lists(string user, string list, string text) => (await (await As(user)).Get("/VBNoiBo/" + list + ".aspx")).Text.Contains(text);

        Assert.True(await Lists("vanthu", "VBMoiNhap", t));
        Assert.True(await Lists("admin", "VBChuaXuLy", t));
        Assert.True(await Lists("truongphong", "VBDangXuLy", t));
        Assert.True(await Lists("chuyenvien", "VBDaXuLy", t));
        Assert.True(await Lists("lanhdao", "VBKhongXuLy", t));
        Assert.False(await Lists("admin", "VBDaXuLy", t));
        Assert.True(await Lists("vanthu", "VBNoiBo", t));
        Assert.False(await Lists("vanthu", "VBNoiBo", d));
        Assert.True(await Lists("vanthu", "VBNBDang", d));
        // The detail of the selected document: its opinions, the user's state, and the user among its readers.
        var page = await Show(await As("admin"), "VBChuaXuLy", t);
        Assert.Contains("Đề nghị xử lý", page.ById("rlvYKienXuLy").TextContent);
        Assert.Contains("Chưa xử lý", page.Html);
        // Showing the document adds admin to danhsachnguoixem.
        Assert.Contains("admin;", Column(id, "danhsachnguoixem"));

        Assert.False(await Lists("chuyenvien", "VBDaKetThuc", t));
        // Setting trangthai to 3 puts the document on VBDaKetThuc.
        site.Execute("UPDATE vanbannoibo_garlero SET trangthai = 3 WHERE id = @p0", id);
        Assert.True(await Lists("chuyenvien", "VBDaKetThuc", t));
    }

    /// <summary>The clerk's documents "Văn bản cũ" (sent four days ago) and "Văn bản mới" (sent now) of a tag.</summary>
    async Task<(long old, long recent)> OldAndNew(string tag)
    {
        long old = await Create("Văn bản cũ " + tag), recent = await Create("Văn bản mới " + tag);
        // Moves only the old document's send date back by 4 days, past the 3-day window, and keeps
        // its time of day.
        site.Execute("UPDATE vanbannoibo_garlero SET ngaychuyen = ngaychuyen - interval '4 days' WHERE id = @p0", old);
        return (old, recent);
    }

    /// <summary>A delete of both documents kept the old one only.</summary>
    void OnlyOldKept(long old, long recent)
    {
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM vanbannoibo_garlero WHERE id = @p0", old));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbannoibo_garlero WHERE id = @p0", recent));
    }

    [Fact]
    public async Task UpdateForwardAndDeleteOnlyWithinThreeDaysOfSending()
    {
        string tag = Unique("Ba ngày"), oldT = "Văn bản cũ " + tag, newT = "Văn bản mới " + tag;
        var (old, recent) = await OldAndNew(tag);
        var b = await As("vanthu");
        var page = await Search(b, await b.Get("/VBNoiBo/VBMoiNhap.aspx"), tag);
        page = await Select(b, page, oldT);
        // The old document's detail has no update, forward or delete links.
        Assert.Null(page.ById("hlCapNhat"));
        Assert.Null(page.ById("hlChuyenXuLy"));
        Assert.Null(page.ById("hlXoa"));
        page = await Select(b, page, newT);
        Assert.NotNull(page.ById("hlCapNhat"));
        Assert.NotNull(page.ById("hlChuyenXuLy"));
        // A delete skips a document sent before the cutoff.
        foreach (long id in new[] { old, recent })
        {
            // Rows are matched by data-keys JSON such as {"Id":42}, and the index is posted as
            // RadGrid1 so that hlXoa acts on that row.
            string row = page.FindAll("tr[data-keys]").ToList().FindIndex(r => r.GetAttribute("data-keys") == "{\"Id\":" + id + "}").ToString();
            page = await b.Post(page, new() { ["RadGrid1"] = row }, eventTarget: "hlXoa");
        }
        OnlyOldKept(old, recent);
    }

    [Fact]
    public async Task RegistersOfferDeleteToTheClerkAloneAndKeepDocumentsSentThreeDaysAgo()
    {
        string tag = Unique("Sổ nội bộ");
        var (old, recent) = await OldAndNew(tag);
        var other = await As("chuyenvien");
        foreach (string list in new[] { "VBNoiBo", "VBNBDang" })
            Assert.Null((await other.Get("/VBNoiBo/" + list + ".aspx")).ById("hlXoa"));
        var b = await As("vanthu");
        var page = await Search(b, await b.Get("/VBNoiBo/VBNoiBo.aspx"), tag);
        // The search by tag leaves just the two documents, and both rows 0 and 1 are posted as
        // selected.
        await b.Post(page, eventTarget: "hlXoa", lists: new() { ["RadGrid1"] = ["0", "1"] });
        OnlyOldKept(old, recent);
    }

    [Fact]
    public async Task SearchAndExportToExcel()
    {
        string t = Unique("Tìm kiếm");
        await CreateWithFlow(t);
        var b = await As("vanthu");
        // Here btnSearch is posted as an event target, with the summary in txtTrichYeu.
        var page = await b.Post(await b.Get("/VBNoiBo/VBTongHop.aspx"), new() { ["txtTrichYeu"] = t }, eventTarget: "btnSearch");
        Assert.Single(page.FindAll("tr[data-keys]"));
        Assert.Contains(t, page.Text);
        // The export answers with an HTML table that contains the summary, without the page's
        // form.
        var excel = await b.Post(page, new() { ["txtTrichYeu"] = t }, eventTarget: "btnXuatExcel");
        Assert.Contains("<table", excel.Html);
        Assert.Contains(t, excel.Html);
        Assert.DoesNotContain("<form", excel.Html);

        // Others find only the documents they take part in.
        page = await (await As("admin")).Get("/VBNoiBo/VBTongHop.aspx");
        Assert.DoesNotContain(t, page.Text);
    }

    [Fact]
    public async Task TheProcessingStatusReport()
    {
        string t = Unique("Báo cáo");
        long id = await CreateWithFlow(t);
        // The head of department's opinion text must appear in the report's row for the document.
        await Opinion("truongphong", id, "Đang xử lý", "Đang phân công");
        var page = await (await As("lanhdao")).Get("/VBNoiBo/ThongKeXuLy.aspx");
        var row = page.FindAll("tr").First(r => r.TextContent.Contains(t));
        Assert.Contains("Văn phòng", row.TextContent);
        Assert.Contains("Đang phân công", row.TextContent);
        page = await (await As("truongphong")).Get("/VBNoiBo/ThongKeXuLy.aspx");
        // The head's report row names the specialist, and the page shows the "Xử lý chính" role.
        Assert.Contains("Phạm Chuyên Viên", page.FindAll("tr").First(r => r.TextContent.Contains(t)).TextContent);
        Assert.Contains("Xử lý chính", page.Text);
    }
}
