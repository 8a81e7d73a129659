/*
 * Drives the incoming-document pages through a signed-in Browser from the shared site fixture,
 * then checks the results in the database with site.Scalar, site.Execute and site.ServicesScalar.
 * Most tests seed their own rows with Document and Attach and tag the summary text with Unique, so
 * a search on that text matches only the rows that test made. Each page is fetched with Get and
 * posted back with field values, an event target or button, selected grid rows and uploaded files.
 * Helpers read row indexes, tree-node paths and option values out of the returned HTML to build
 * those postbacks. Assertions then read back state columns, the semicolon-separated account lists,
 * and the flow and opinion XML the pages wrote.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Xunit;

namespace Office.Tests;

/// <summary>
/// The incoming-document pages of the web site (/VBDen, /VBTdoi): registering, the clerk's register, editing,
/// the processing flow, forwarding and signing, opinions and states, the worklists, the summary export, the
/// detail pane and the starred-document tracking module; then the rules they rest on.
/// </summary>
[Collection("site")]
public class IncomingTests(SiteFixture site)
{
    /// <summary>
    /// A minimal one-page PDF held as ASCII text. Attach stores it on disk, the register and edit
    /// tests upload it, and the signing test signs the copy Attach wrote.
    /// </summary>
    static readonly byte[] Pdf = System.Text.Encoding.ASCII.GetBytes(
        "%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n" +
        "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>\nendobj\nxref\n0 4\n0000000000 65535 f \n0000000009 00000 n \n" +
        "0000000058 00000 n \n0000000115 00000 n \ntrailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n186\n%%EOF\n");

    /// <summary>
    /// Appends a space and the first 8 hex digits of a new GUID, e.g. "Sửa" becomes "Sửa 3f9a0c1b".
    /// The last 8 characters ([^8..]) are reused elsewhere as short unique numbers and as search
    /// keys.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// The web project folder under the fixture's root. Uploads, the certificate in App_Data and
    /// the signature image are written below it so the running site can find them by their site
    /// paths.
    /// </summary>
    string Web => Path.Combine(site.Root, "src", "VOfficeProject");
    object Col(long id, string column) => site.Scalar($"SELECT {column} FROM vanbanden_garlero WHERE id = @p0", id);

    /// <summary>A flow as the pages store it: nodes "id|title|parent|role".</summary>
    static string Flow(params string[] nodes) => "<DocumentElement>" + string.Concat(nodes.Select(n => n.Split('|')).Select(f => "<TableLuongXuLyVBDen>" +
        string.Concat(new[] { "NodeID", "Title", "ParentNode", "RoleID", "Roles", "DaDoc", "DaChoYKien", "ThoiGianChoYKien", "TrangThai", "CongViec" }
            .Select((e, i) => i < f.Length && f[i].Length > 0 ? $"<{e}>{f[i]}</{e}>" : $"<{e} />")) + "</TableLuongXuLyVBDen>")) + "</DocumentElement>";

    /// <summary>
    /// Flow splits each node on '|' and puts the parts into NodeID, Title, ParentNode and RoleID in
    /// that order; later elements stay empty. Root has no parent and Sender hangs under Root, so
    /// Flow(Root, Sender) is the two-node tree that Document stores by default.
    /// </summary>
    const string Root = ";root;|Luồng xử lý", Sender = ";vanthu;|Nguyễn Văn Thư(Người gửi)|;root;";
    /// <summary>
    /// Approver hangs under the sender's node with RoleID ;ct;. The tests that use it also set
    /// state 7 and expect only this node's account to end up pending.
    /// </summary>
    const string Approver = ";lanhdao;|Trần Lãnh Đạo - GD(Phê duyệt)|;vanthu;|;ct;";

    /// <summary>An incoming document (class A of the register, received today) with the given columns.</summary>
    long Document(string trichYeu, Dictionary<string, object> columns)
    {
        // The next id is MAX(id)+1, or 1 on an empty table through COALESCE. The insert supplies
        // this id explicitly.
        long id = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbanden_garlero"));
        // The defaults make a complete row. soghiso is built from the text's last 8 characters, so
        // trichYeu needs at least 8 characters, which Unique always gives. nam is the current
        // year, so the clerk's register, which filters by year, shows the row.
        var row = new Dictionary<string, object>
        {
            ["id"] = id, ["soghiso"] = trichYeu[^8..] + "/CV", ["trichyeu"] = trichYeu, ["trangthai"] = 2, ["trangthaihienthi"] = 1, ["theloaiid"] = 4,
            ["loaivanbanid"] = 1, ["domatid"] = 1, ["dokhanid"] = 1, ["noigui"] = "Sở Giao thông", ["sovanbanden"] = "9", ["ngayden"] = DateTime.Now,
            ["ngayvanban"] = DateTime.Now, ["nam"] = DateTime.Now.Year, ["luongxuly"] = Flow(Root, Sender), ["vbdlog"] = "<DocumentElement />",
            ["ykienxuly"] = "<DocumentElement />", ["isdang"] = 0,
        };
        // Caller columns replace or add to the defaults by key, e.g. ["trangthai"] = 7 replaces
        // the default 2. An empty dictionary keeps every default.
        foreach (var kv in columns) row[kv.Key] = kv.Value;
        // Column names come from the keys and values bind as @p0, @p1, … in the same enumeration
        // order of one unchanged dictionary, so each key lines up with its value.
        site.Execute($"INSERT INTO vanbanden_garlero ({string.Join(", ", row.Keys)}) VALUES ({string.Join(", ", row.Keys.Select((_, i) => "@p" + i))})", row.Values.ToArray());
        // Callers use the returned id for Col, Attach, Row and page query strings.
        return id;
    }

    /// <summary>A PDF attached to a document in the upload folder; gives the file row's id.</summary>
    long Attach(long docId, string name)
    {
        // The folder is created only if absent; CreateDirectory does nothing when it already
        // exists.
        Directory.CreateDirectory(Path.Combine(Web, "Uploads", "VanBanDennqtfile", "test"));
        // Any earlier file of that name is overwritten, so the disk file exists before the row
        // that points to it.
        File.WriteAllBytes(Path.Combine(Web, "Uploads", "VanBanDennqtfile", "test", name), Pdf);
        // The id is MAX(id)+1 as in Document, and it is returned so a test can read that file row
        // back by id.
        long id = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbandennqtfile"));
        // vanbanfileid ties the file row to the document, and path is the site-relative form of
        // the file just written.
        site.Execute("INSERT INTO vanbandennqtfile (id, vanbanfileid, name, path) VALUES (@p0, @p1, @p2, @p3)", id, docId, name, "/Uploads/VanBanDennqtfile/test/" + name);
        return id;
    }

    /// <summary>
    /// Reads the current year's counter of one register module. Saving a document through that
    /// module's page advances it, as the first two tests check.
    /// </summary>
    int Counter(string module) => Convert.ToInt32(site.Scalar("SELECT sovanban FROM quanly_sovanban WHERE module = @p0 AND year = @p1", module, DateTime.Now.Year));

    /// <summary>The index path of a tree node whose text starts with the given text.</summary>
    static string NodePath(Page page, string tree, string text) =>
        page.FindAll($"[id$='{tree}'] a").Where(a => a.TextContent.StartsWith(text))
            .Select(a => Regex.Match(a.GetAttribute("onclick") ?? "", @"'([0-9_]+)'").Groups[1].Value).First(p => p.Length > 0);

    /// <summary>Ticks a person in the staff tree of a flow page and adds him (hlThemCB) with the page's chosen role.</summary>
    static Task<Page> AddPerson(Browser b, Page page, string name, Dictionary<string, string> set = null) =>
        b.Post(page, set, eventTarget: "hlThemCB", lists: new() { ["rtvUserByPhongBan"] = new[] { "", NodePath(page, "rtvUserByPhongBan", name) } });

    /// <summary>The grid row index of a document, from the rows' data keys.</summary>
    static string Row(Page page, long id) =>
        page.FindAll("tr[data-keys]").Select((tr, i) => (tr, i)).First(x => x.tr.GetAttribute("data-keys") == "{\"Id\":" + id + "}").i.ToString();

    /// <summary>
    /// Returns the value of the option whose trimmed text equals text, inside a select whose id
    /// ends with id. First throws when nothing matches, so the test fails at that point.
    /// </summary>
    static string Option(Page page, string id, string text) =>
        page.FindAll($"[id$='{id}'] option").First(o => o.TextContent.Trim() == text).GetAttribute("value");

    /// <summary>
    /// Checks every data row on the page with a substring test. "X" therefore also matches a row
    /// whose text contains "X khác".
    /// </summary>
    static bool Lists(Page page, string text) => page.FindAll("tr[data-keys]").Any(tr => tr.TextContent.Contains(text));

    /// <summary>The value a role button of the group VaiTro posts.</summary>
    static string Role(Page page, string id) => page.FindAll("input[name=VaiTro]").Select(i => i.GetAttribute("value")).First(v => v.EndsWith("$" + id));

    /// <summary>Opens a row of the clerk's register in the detail pane (its number links to it).</summary>
    static Task<Page> Open(Browser b, Page page, long id) =>
        b.Post(page, eventTarget: Browser.PostbackName(page, $"RadGrid1$i{Row(page, id)}$lnkXem"), lists: new() { ["RadGrid1"] = new[] { Row(page, id) } });

    // ---- Jobs ----

    [Fact]
    public async Task RegisterNewIncomingDocument()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        // The counter is read before the form is opened, so the number the form offers must be
        // this value plus one.
        int before = Counter("Văn bản đến");
        var page = await b.Get("/VBDen/VBChuaPhe_ThemMoi.aspx");
        Assert.Equal((before + 1).ToString(), page.ById("txtSoVanBanDen").GetAttribute("value"));
        string trichYeu = Unique("Đăng ký"), sender = Unique("Sở Xây dựng");
        // follow: false keeps the redirect response, so its Location can be checked. The due date
        // is sent as yyyy-MM-dd, ten days ahead.
        var done = await b.Post(page, new() { ["txtSoVanBanGoc"] = trichYeu[^8..] + "/SXD", ["txtTrichYeu"] = trichYeu, ["racNoiGui"] = sender,
            ["rdpHanXuLy"] = DateTime.Now.AddDays(10).ToString("yyyy-MM-dd") }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("cong-van.pdf", Pdf) }, follow: false);
        // The new row is found by its unique summary text.
        long id = Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE trichyeu = @p0", trichYeu));
        Assert.EndsWith("VBChuaPhe_TrinhPheDuyet.aspx?Id=" + id, done.Location);
        // Registering through the page sets state 6 and kind 4 and takes the offered number. It
        // also puts the clerk alone in the pending list and adds the new sender to dm_coquanguivb
        // exactly once.
        Assert.Equal(6, Convert.ToInt32(Col(id, "trangthai")));
        Assert.Equal(4, Convert.ToInt32(Col(id, "theloaiid")));
        Assert.Equal((before + 1).ToString(), Col(id, "sovanbanden"));
        Assert.Equal(";vanthu;", Col(id, "danhsachnguoichuaxuly"));
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM dm_coquanguivb WHERE tencoquandonvi = @p0", sender));
        // The upload folder keeps earlier files: a name taken there gets a number.
        Assert.Matches(@"^cong-van(_\d+)?\.pdf$", (string)site.Scalar("SELECT name FROM vanbandennqtfile WHERE vanbanfileid = @p0", id));
        // Only this one registration advanced the counter, by one.
        Assert.Equal(before + 1, Counter("Văn bản đến"));
        // The sender is offered by the page method that the sender box asks.
        var found = await b.PageMethod("/VBDen/VBChuaPhe_ThemMoi.aspx/GetCoQuanGuiVB", new { context = new { Text = sender[^8..] } });
        Assert.Equal(sender, found.GetProperty("Items")[0].GetProperty("Text").GetString());
    }

    [Fact]
    public async Task RegisteringRefusesAMissingFieldAndANumberTakenInTheSameRegister()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDen/VBChuaPhe_ThemMoi.aspx");
        // number is the offered next number. It is reused below after the first document has taken
        // it.
        string number = page.ById("txtSoVanBanDen").GetAttribute("value"), trichYeu = Unique("Trùng số");
        // With no original number the page answers with a status message and saves nothing.
        var missing = await b.Post(page, new() { ["txtTrichYeu"] = trichYeu, ["racNoiGui"] = "Sở Giao thông" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập số văn bản gốc", missing.ById("lblStatus").TextContent);
        // The refused page is posted again with only the missing field added, and this time a
        // redirect confirms the save.
        var first = await b.Post(missing, new() { ["txtSoVanBanGoc"] = "1/" + trichYeu[^8..] }, eventTarget: "hlSubmit", follow: false);
        Assert.NotNull(first.Location);
        page = await b.Get("/VBDen/VBChuaPhe_ThemMoi.aspx");
        // The first save took number, so a new form offers number + 1, e.g. 41 after 40.
        Assert.Equal((int.Parse(number) + 1).ToString(), page.ById("txtSoVanBanDen").GetAttribute("value"));
        // Sending the already taken number explicitly in the same register is rejected.
        var taken = await b.Post(page, new() { ["txtSoVanBanDen"] = number, ["txtSoVanBanGoc"] = "2/" + trichYeu[^8..], ["txtTrichYeu"] = trichYeu + " 2",
            ["racNoiGui"] = "Sở Giao thông" }, eventTarget: "hlSubmit");
        Assert.Contains("Số văn bản này đã tồn tại", taken.ById("lblStatus").TextContent);
        // The Party register numbers on its own: the same number is free there.
        page = await b.Get("/VBDen/VBChuaPhe_ThemMoi.aspx?dang=1");
        // ?dang=1 selects the Party register, which accepts the same number. The row gets isdang
        // 1, and that module's counter now equals number.
        var party = await b.Post(page, new() { ["txtSoVanBanDen"] = number, ["txtSoVanBanGoc"] = "3/" + trichYeu[^8..], ["txtTrichYeu"] = trichYeu + " 3",
            ["racNoiGui"] = "Sở Giao thông" }, eventTarget: "hlSubmit", follow: false);
        Assert.NotNull(party.Location);
        Assert.Equal(1, Convert.ToInt32(site.Scalar("SELECT isdang FROM vanbanden_garlero WHERE trichyeu = @p0", trichYeu + " 3")));
        Assert.Equal(int.Parse(number), Counter("Văn bản Đảng"));
    }

    [Fact]
    public async Task ClerkRegisterShowsTheYearsDocumentsAndDeletesTheChosenOnes()
    {
        string trichYeu = Unique("Sổ đến");
        // Two of this year's documents in different states, and one from last year that the
        // register must not list.
        long kept = Document(trichYeu + " giữ", new() { ["trangthai"] = 6 }), gone = Document(trichYeu + " xóa", new() { ["trangthai"] = 7 });
        // The file row lets the test check that deleting also removes attachments.
        Attach(gone, "xoa.pdf");
        Document(trichYeu + " năm trước", new() { ["nam"] = DateTime.Now.Year - 1 });
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Post(await b.Get("/VBDen/VBDaPhe.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        Assert.True(Lists(page, trichYeu + " giữ") && Lists(page, trichYeu + " xóa") && !Lists(page, "năm trước"));
        Assert.NotNull(page.ById("hlThemMoi"));
        // The row of the state-7 document carries the text "Trình phê duyệt".
        Assert.Contains("Trình phê duyệt", page.FindAll("tr[data-keys]").First(tr => tr.TextContent.Contains(trichYeu + " xóa")).TextContent);
        // A registered document not yet approved offers the clerk its submission for approval.
        Assert.NotNull((await Open(b, page, kept)).ById("hlKySoVBDen_TrinhPheDuyet"));
        // hlXoa is posted with the grid's selection set to the row index of one document. That
        // document and its file rows go, and the other document stays.
        var deleted = await b.Post(page, eventTarget: "hlXoa", lists: new() { ["RadGrid1"] = new[] { Row(page, gone) } });
        Assert.False(Lists(deleted, trichYeu + " xóa"));
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM vanbanden_garlero WHERE id = @p0", gone));
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM vanbandennqtfile WHERE vanbanfileid = @p0", gone));
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM vanbanden_garlero WHERE id = @p0", kept));
        // A specialist may open the register's URL, but gets none of the clerk's buttons.
        var other = await (await site.SignIn("chuyenvien", "chuyenvien123")).Get("/VBDen/VBDaPhe.aspx");
        // The register page has no hlXoa element for this account, so ById returns null.
        Assert.Null(other.ById("hlXoa"));
    }

    [Fact]
    public async Task EditRegisteredDocument()
    {
        string trichYeu = Unique("Sửa");
        // The flow has a chair under the clerk and a main handler under the chair, with roles ;ct;
        // and ;xlc;. Saving derives nguoixulychinh from the ;xlc; node.
        long id = Document(trichYeu, new() { ["luongxuly"] = Flow(Root, Sender, ";truongphong;|Lê Trưởng Phòng - TP(Chủ trì)|;vanthu;|;ct;",
            ";chuyenvien;|Phạm Chuyên Viên - CV(Xử lý chính)|;truongphong;|;xlc;") });
        // The old attachment, removed below through the attachment grid.
        long file = Attach(id, "cu.pdf");
        var b = await site.SignIn("vanthu", "vanthu123");
        // edit=1 opens the registered document for editing, and the flow tree shows the nodes from
        // luongxuly.
        var page = await b.Get($"/VBDen/VBDaPhe_ChuyenXuLy.aspx?Id={id}&edit=1");
        Assert.Contains("Phạm Chuyên Viên - CV(Xử lý chính)", page.ById("rtvLuongXuLy").TextContent);
        // The summary is changed and a new file uploaded in one save. The tests take
        // CloseAndRebind in the response as the sign of a successful save.
        page = await b.Post(page, new() { ["txtTrichYeu"] = trichYeu + " (đã sửa)" }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("moi.pdf", Pdf) });
        Assert.Contains("CloseAndRebind", page.Html);
        Assert.Equal(trichYeu + " (đã sửa)", Col(id, "trichyeu"));
        Assert.Equal("chuyenvien", Col(id, "nguoixulychinh"));
        page = await b.Get($"/VBDen/VBDaPhe_ChuyenXuLy.aspx?Id={id}&edit=1");
        // The attachment's row index is found by file name among the grid rows that have a class
        // attribute. Its b1 control is then posted to remove it.
        int row = page.FindAll("[id$='rgDinhKem'] tr[class]").Select(tr => tr.TextContent).ToList().FindIndex(t => t.Contains("cu.pdf"));
        page = await b.Post(page, eventTarget: Browser.PostbackName(page, $"rgDinhKem$i{row}$b1"));
        Assert.DoesNotContain("cu.pdf", page.ById("rgDinhKem").TextContent);
        // string_agg joins every remaining file name of the document. The pattern therefore only
        // passes when cu.pdf is gone and the upload, possibly renamed with a number, is the single
        // file.
        Assert.Matches(@"^moi(_\d+)?\.pdf$", (string)site.Scalar("SELECT string_agg(name, ',') FROM vanbandennqtfile WHERE vanbanfileid = @p0", id));

        // A lead whose directory entry was deleted keeps the document saveable.
        long left = Document(trichYeu + " nghỉ", new() { ["luongxuly"] = Flow(Root, Sender, ";nghiviec;|Người đã nghỉ(Chủ trì)|;vanthu;|;ct;") });
        // The save still succeeds, and nguoichutri comes from the node id even though that account
        // has no directory entry.
        Assert.Contains("CloseAndRebind", (await b.Post(await b.Get($"/VBDen/VBDaPhe_ChuyenXuLy.aspx?Id={left}&edit=1"), eventTarget: "hlSubmit")).Html);
        Assert.Equal("nghiviec", Col(left, "nguoichutri"));
    }

    [Fact]
    public async Task BuildProcessingFlowWithRolesAndNotice()
    {
        string trichYeu = Unique("Luồng");
        long id = Document(trichYeu, new() { ["trangthai"] = 7 });
        var b = await site.SignIn("vanthu", "vanthu123");
        string url = $"/VBDen/VBDaPhe_CapNhatLuongXuLy.aspx?Id={id}";
        var page = await b.Get(url);
        // Adding with nobody ticked in the staff tree is refused.
        var empty = await b.Post(page, eventTarget: "hlThemCB");
        Assert.Contains("Chưa chọn cán bộ cần thêm", empty.ById("lblStatus").TextContent);
        // Chỉ đạo is the clerk's first role; each added person becomes the selected branch.
        page = await AddPerson(b, page, "Trần Lãnh Đạo");
        // An empty rtvLuongXuLy selection leaves no branch to add under, which the page refuses.
        var nowhere = await AddPerson(b, page, "Lê Trưởng Phòng", new() { ["rtvLuongXuLy"] = "" });
        Assert.Contains("Chưa chọn nhánh nhân lực cần thêm", nowhere.ById("lblStatus").TextContent);
        page = await AddPerson(b, page, "Lê Trưởng Phòng");
        // Here the branch is set to the department head's node path, so the specialist goes under
        // him and gets the main-handler title.
        page = await AddPerson(b, page, "Phạm Chuyên Viên", new() { ["rtvLuongXuLy"] = NodePath(page, "rtvLuongXuLy", "Lê Trưởng Phòng") });
        Assert.Contains("Phạm Chuyên Viên - CV(Xử lý chính)", page.ById("rtvLuongXuLy").TextContent);
        // cbIsMessage set to on makes the save send internal messages, which are counted in
        // tinnhannoibo below.
        page = await b.Post(page, new() { ["cbIsMessage"] = "on" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind", page.Html);
        // The save sets state 2 and takes chair, department, supervisor and main handler from the
        // roles in the tree. The pending list ends with the three people in tree order.
        Assert.Equal(2, Convert.ToInt32(Col(id, "trangthai")));
        Assert.Equal("truongphong", Col(id, "nguoichutri"));
        Assert.Equal("Văn phòng", Col(id, "phongxuly"));
        Assert.Equal("lanhdao", Col(id, "nguoiphutrach"));
        Assert.Equal("chuyenvien", Col(id, "nguoixulychinh"));
        Assert.Matches(";lanhdao;truongphong;chuyenvien;$", (string)Col(id, "danhsachnguoichuaxuly"));
        string soGhiSo = (string)Col(id, "soghiso");
        // The message subject is built from the document's soghiso, and exactly one message goes
        // to the department head.
        Assert.Equal(1L, site.Scalar("SELECT COUNT(*) FROM tinnhannoibo WHERE chude = @p0 AND nguoinhan = 'truongphong'", "Văn bản " + soGhiSo + " vừa được cập nhật"));
    }

    [Fact]
    public async Task UpdatingTheFlowLeavesTheRootOutOfTheHandlersAndMessages()
    {
        // The existing flow is saved unchanged, with messages turned on.
        long id = Document(Unique("Gốc luồng"), new() { ["trangthai"] = 7, ["luongxuly"] = Flow(Root, Sender, Approver) });
        var b = await site.SignIn("vanthu", "vanthu123");
        await b.Post(await b.Get($"/VBDen/VBDaPhe_CapNhatLuongXuLy.aspx?Id={id}"), new() { ["cbIsMessage"] = "on" }, eventTarget: "hlSubmit");
        // Neither the root nor the sender node is in the pending list, only the approver's
        // account.
        Assert.Equal(";lanhdao;", Col(id, "danhsachnguoichuaxuly"));
        // The root account gets no update message.
        Assert.Equal(0L, site.Scalar("SELECT COUNT(*) FROM tinnhannoibo WHERE chude = @p0 AND nguoinhan = 'root'", "Văn bản " + Col(id, "soghiso") + " vừa được cập nhật"));
    }

    /// <summary>Signing set up for the leader: the client certificate the page loads, his signature image and signing account.</summary>
    void SignSetup()
    {
        // The page loads this certificate file. It is created only when missing, so an existing
        // file is kept.
        string cert = Path.Combine(Web, "App_Data", "3108937_VGCA_Application_Provider_certificate.p12");
        if (!File.Exists(cert))
        {
            // A new 2048-bit RSA key signs a self-signed certificate valid for one year. Export
            // with X509ContentType.Cert writes only the certificate, without its private key.
            using var key = RSA.Create(2048);
            File.WriteAllBytes(cert, new CertificateRequest("CN=Office", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddYears(1)).Export(X509ContentType.Cert));
        }
        // A small PNG image, rewritten on each run. The row below uses it as both the signature
        // image and the approval image.
        File.WriteAllBytes(Path.Combine(Web, "Uploads", "ky-duyet.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAD0lEQVR4nGNgYPiPhJA4AF+6B/lJ0O7iAAAAAElFTkSuQmCC"));
        // Deleting before inserting keeps a single signing row for the leader, however often this
        // setup runs.
        site.Execute("DELETE FROM tblsignfilepdfmodel WHERE madanhba = 'lanhdao'");
        site.Execute("INSERT INTO tblsignfilepdfmodel (madanhba, imagepath, imagepathkyduyet, isvisible) VALUES ('lanhdao', @p0, @p0, 1)", "/Uploads/ky-duyet.png");
        // The signing account set here is what the signature record later shows as signer.
        site.Execute("UPDATE danhba SET taikhoankyso = 'lanhdao@ca' WHERE madanhba = 'lanhdao'");
    }

    [Fact]
    public async Task ApproverSignsAndForwardsTheDocument()
    {
        string trichYeu = Unique("Phân công");
        // The leader is chair, approver, the only pending account and the next group, with the
        // document in state 7.
        long id = Document(trichYeu, new() { ["trangthai"] = 7, ["luongxuly"] = Flow(Root, Sender, Approver), ["nguoichutri"] = "lanhdao",
            ["nguoipheduyet"] = "lanhdao", ["danhsachnguoichuaxuly"] = ";lanhdao;", ["nhomxulytiep"] = ";lanhdao;" });
        long file = Attach(id, "phe-duyet.pdf");
        // The certificate, image and signing rows must exist before the signing page is posted.
        SignSetup();
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get($"/VBDen/VBChuaGiaoXuLy_ChuyenXuLy.aspx?Id={id}");
        // btnKySo signs with the PIN, the approval text and the signature position. The signed
        // copy is written beside the original with a _signed2 suffix, and the same file row is
        // renamed to it.
        page = await b.Post(page, new() { ["txtPIN"] = "1234", ["txtNoiDungPheDuyet"] = "Đồng ý", ["txtSigX"] = "100", ["txtSigY"] = "100" }, button: "btnKySo");
        Assert.Contains("Đã ký tập tin: phe-duyet_signed2.pdf", page.ById("lblStatus").TextContent);
        Assert.True(File.Exists(Path.Combine(Web, "Uploads", "VanBanDennqtfile", "test", "phe-duyet_signed2.pdf")));
        Assert.Equal("phe-duyet_signed2.pdf", site.Scalar("SELECT name FROM vanbandennqtfile WHERE id = @p0", file));
        // The latest row in the services database's signature table names the leader's signing
        // account.
        Assert.Equal("lanhdao@ca", site.ServicesScalar("SELECT nguoi_ky FROM signpdf.chu_ky ORDER BY id DESC LIMIT 1"));
        // He gives the department head the chair and keeps the document in process himself.
        page = await b.Get($"/VBDen/VBChuaGiaoXuLy_ChuyenXuLy.aspx?Id={id}");
        // Role picks the VaiTro radio value ending in $rdCT, so the department head is added with
        // that role.
        page = await AddPerson(b, page, "Lê Trưởng Phòng", new() { ["VaiTro"] = Role(page, "rdCT") });
        page = await b.Post(page, new() { ["txtYKienXuLy"] = "Giao phòng" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind", page.Html);
        // After forwarding: state 2, the department head is chair and the only pending account,
        // and the leader moves to danhsachnguoidangxuly.
        Assert.Equal(2, Convert.ToInt32(Col(id, "trangthai")));
        Assert.Equal("truongphong", Col(id, "nguoichutri"));
        Assert.Equal(";truongphong;", Col(id, "danhsachnguoichuaxuly"));
        Assert.Equal(";lanhdao;", Col(id, "danhsachnguoidangxuly"));
    }

    [Fact]
    public async Task ForwardingMovesTheUserToTheListOfTheChosenState()
    {
        string trichYeu = Unique("Giao lại");
        // The head is chair and already in the in-progress list; the pending list holds only the
        // separator ";".
        long id = Document(trichYeu, new() { ["luongxuly"] = Flow(Root, Sender, ";truongphong;|Lê Trưởng Phòng - TP(Chủ trì)|;vanthu;|;ct;"),
            ["nguoichutri"] = "truongphong", ["danhsachnguoidangxuly"] = ";truongphong;", ["danhsachnguoichuaxuly"] = ";" });
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get($"/VBDen/VBDaGiaoXuLy_ChuyenXuLy.aspx?Id={id}");
        page = await AddPerson(b, page, "Phạm Chuyên Viên");
        // The value of the "Đã xử lý" option is read from the page, not hard-coded.
        string done = Option(page, "rcbTrangThaiXuLy", "Đã xử lý");
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = done }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind", page.Html);
        // That state moves the head from the in-progress list to danhsachnguoidaxuly. The added
        // specialist becomes pending and main handler.
        Assert.DoesNotContain("truongphong", (string)Col(id, "danhsachnguoidangxuly"));
        Assert.Contains(";truongphong;", (string)Col(id, "danhsachnguoidaxuly"));
        Assert.Contains("chuyenvien;", (string)Col(id, "danhsachnguoichuaxuly"));
        Assert.Equal("chuyenvien", Col(id, "nguoixulychinh"));
    }

    [Fact]
    public async Task AHandlerWhoFinishesLeavesThePendingListAfterTheHeadForwardsAgain()
    {
        // The specialist is already pending, as a ;ph; node under the head.
        long id = Document(Unique("Giao thêm"), new() { ["luongxuly"] = Flow(Root, Sender, ";truongphong;|Lê Trưởng Phòng - TP(Chủ trì)|;vanthu;|;ct;",
            ";chuyenvien;|Phạm Chuyên Viên - CV(Phối hợp)|;truongphong;|;ph;"), ["nguoichutri"] = "truongphong", ["danhsachnguoidangxuly"] = ";truongphong;", ["danhsachnguoichuaxuly"] = ";chuyenvien;" });
        var b = await site.SignIn("truongphong", "truongphong123");
        // The head forwards once more and adds one more person from the staff tree by that
        // person's tree text.
        var page = await AddPerson(b, await b.Get($"/VBDen/VBDaGiaoXuLy_ChuyenXuLy.aspx?Id={id}"), "Quản trị hệ thống");
        Assert.Contains("CloseAndRebind", (await b.Post(page, eventTarget: "hlSubmit")).Html);
        var specialist = await site.SignIn("chuyenvien", "chuyenvien123");
        page = await specialist.Get($"/VBDen/VBChuaGiaoXuLy_ChoYKien.aspx?Id={id}");
        // The specialist finishes on the opinion page. Only the account the head added stays
        // pending, so the list is exactly ";admin;".
        await specialist.Post(page, new() { ["rcbTrangThaiXuLy"] = Option(page, "rcbTrangThaiXuLy", "Đã xử lý") }, eventTarget: "hlSubmit");
        Assert.Equal(";admin;", Col(id, "danhsachnguoichuaxuly"));
    }

    [Fact]
    public async Task LeaderPassesAnUnapprovedDocumentToAnotherLeader()
    {
        // The account name has a random suffix, so each run adds a new leader account.
        string account = "ld" + Guid.NewGuid().ToString("N")[..6], trichYeu = Unique("Chuyển lãnh đạo");
        // users and danhba rows get MAX(id)+1 ids. The test then expects the new account among the
        // options of rcbLD.
        long user = Convert.ToInt64(site.Scalar("SELECT MAX(id) + 1 FROM users"));
        site.Execute("INSERT INTO users (id, account, name, deleted, contenttype) VALUES (@p0, @p1, @p2, 0, 'Person')", user, account, "Phó Giám Đốc " + account);
        site.Execute("INSERT INTO danhba (id, madanhba, hovaten, chucvu, phongban, thutu, trangthai) VALUES ((SELECT MAX(id) + 1 FROM danhba), @p0, @p1, '2#Giám đốc;', '8#Lãnh đạo Cảng vụ;', 99, 1)",
            account, "Phó Giám Đốc " + account);
        long id = Document(trichYeu, new() { ["trangthai"] = 7, ["luongxuly"] = Flow(Root, Sender, Approver), ["nguoichutri"] = "lanhdao", ["danhsachnguoichuaxuly"] = ";lanhdao;" });
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get($"/VBDen/VBChuaPhe_ChuyenXuLy.aspx?Id={id}");
        // The option is found by its text containing the account, and its value is posted.
        string other = page.FindAll("[id$='rcbLD'] option").First(o => o.TextContent.Contains(account)).GetAttribute("value");
        page = await b.Post(page, new() { ["rcbLD"] = other, ["txtYKienXuLy"] = "Nhờ anh phê duyệt" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind", page.Html);
        // Passing to the other leader makes him chair and the only pending account. It also puts a
        // node with his account in the flow XML and adds the note to ykienxuly.
        Assert.Equal(account, Col(id, "nguoichutri"));
        Assert.Equal($";{account};", Col(id, "danhsachnguoichuaxuly"));
        Assert.Contains($"<NodeID>;{account};</NodeID>", (string)Col(id, "luongxuly"));
        Assert.Contains("Nhờ anh phê duyệt", (string)Col(id, "ykienxuly"));
    }

    [Fact]
    public async Task GiveOpinionOnTheDocument()
    {
        string trichYeu = Unique("Ý kiến");
        // The specialist is main handler, pending, and listed among the viewers.
        long id = Document(trichYeu, new() { ["luongxuly"] = Flow(Root, Sender, ";chuyenvien;|Phạm Chuyên Viên - CV(Xử lý chính)|;vanthu;|;xlc;"),
            ["danhsachnguoichuaxuly"] = ";chuyenvien;", ["danhsachnguoixem"] = "vanthu;chuyenvien;" });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get($"/VBDen/VBChuaGiaoXuLy_ChoYKien.aspx?Id={id}");
        string done = Option(page, "rcbTrangThaiXuLy", "Đã xử lý");
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = done, ["txtYKienXuLy"] = "Đã rà soát xong" }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind", page.Html);
        // Finishing removes him from pending and leaves the separator ";" alone. It also adds him
        // to danhsachnguoidaxuly and stores his text in ykienxuly.
        Assert.Equal(";", Col(id, "danhsachnguoichuaxuly"));
        Assert.Contains("chuyenvien;", (string)Col(id, "danhsachnguoidaxuly"));
        Assert.Contains("Đã rà soát xong", (string)Col(id, "ykienxuly"));
        // Before approval the approver's opinion goes on his node, and into the opinions shown with the document.
        long draft = Document(trichYeu + " trình", new() { ["trangthai"] = 7, ["luongxuly"] = Flow(Root, Sender, Approver) });
        var leader = await site.SignIn("lanhdao", "lanhdao123");
        // node names the approver's node by its title text, escaped for the query string.
        page = await leader.Get($"/VBDen/VBChuaPhe_ChoYKien.aspx?Id={draft}&node=" + Uri.EscapeDataString("Phê duyệt"));
        await leader.Post(page, new() { ["txtYKienXuLy"] = "Cần bổ sung số liệu" }, eventTarget: "hlSubmit");
        Assert.Contains("Cần bổ sung số liệu", (string)Col(draft, "ykienxuly"));
        // The opinion is stored both in ykienxuly and in the DaChoYKien element of that node in
        // the flow XML.
        Assert.Contains("<DaChoYKien>Cần bổ sung số liệu", (string)Col(draft, "luongxuly"));
    }

    [Fact]
    public async Task UpdateOwnProcessingState()
    {
        long id = Document(Unique("Trạng thái"), new() { ["luongxuly"] = Flow(Root, Sender, ";chuyenvien;|Phạm Chuyên Viên - CV(Phối hợp)|;vanthu;|;ph;"),
            ["danhsachnguoichuaxuly"] = ";chuyenvien;" });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Get($"/VBDen/VbChuaPheXuLy_CapNhatTrangThai.aspx?Id={id}");
        // The value of the "Để biết" option is read from the page.
        string info = Option(page, "rcbTrangThaiXuLy", "Để biết");
        await b.Post(page, new() { ["rcbTrangThaiXuLy"] = info }, eventTarget: "hlSubmit");
        // That state moves the specialist from pending to danhsachnguoikhongxuly and adds a vbdlog
        // entry titled with the state.
        Assert.Equal(";", Col(id, "danhsachnguoichuaxuly"));
        Assert.Equal(";chuyenvien;", Col(id, "danhsachnguoikhongxuly"));
        Assert.Contains("<Title>Để biết", (string)Col(id, "vbdlog"));
    }

    [Fact]
    public async Task SummaryExportOfIncomingDocuments()
    {
        string trichYeu = Unique("Tổng hợp");
        // Two documents that differ in department. Only the one with phongxuly "Văn phòng" should
        // come back, together with its approver name and a due date five days ahead.
        Document(trichYeu + " phòng", new() { ["phongxuly"] = "Văn phòng", ["pheduyet"] = "Trần Lãnh Đạo", ["hanxuly"] = DateTime.Today.AddDays(5) });
        Document(trichYeu + " khác", new() { ["phongxuly"] = "Phòng khác" });
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDen/KetXuatTongHop.aspx");
        string department = Option(page, "rcbPhongXuLy", "Văn phòng");
        page = await b.Post(page, new() { ["txtTrichYeu"] = trichYeu, ["rcbPhongXuLy"] = department }, button: "btnSearch");
        var rows = page.FindAll("[id$='rpvMain'] tr").Select(tr => tr.TextContent).ToList();
        // The report rows in rpvMain show dates as dd/MM/yyyy.
        Assert.Contains(rows, r => r.Contains(trichYeu + " phòng") && r.Contains("Trần Lãnh Đạo") && r.Contains(DateTime.Today.AddDays(5).ToString("dd/MM/yyyy")));
        Assert.DoesNotContain(rows, r => r.Contains(trichYeu + " khác"));
    }

    [Fact]
    public async Task SearchPageOpensTheDocumentPopupOnDoubleClickAndFromItsId()
    {
        string trichYeu = Unique("Cửa sổ chi tiết");
        long id = Document(trichYeu, new());
        var b = await site.SignIn("vanthu", "vanthu123");
        // Given ?Id=, the page emits the script call showvb(id) for that document.
        var page = await b.Get($"/VBDen/VBTongHop.aspx?Id={id}");
        Assert.Contains($"showvb({id});", page.Html);
        // Here btnSearch is posted as the event target rather than as a button.
        page = await b.Post(page, new() { ["txtTrichYeu"] = trichYeu }, eventTarget: "btnSearch");
        var row = page.FindAll("tr[data-keys]").Single(tr => tr.TextContent.Contains(trichYeu));
        // A double click on a row calls ShowDetail, and a single click carries no Select$
        // postback.
        Assert.Contains("ShowDetail", row.GetAttribute("ondblclick"));
        Assert.DoesNotContain("Select$", row.GetAttribute("onclick"));
    }

    [Fact]
    public async Task PersonalWorklistsShowTheDocumentsOfTheirList()
    {
        string trichYeu = Unique("Danh sách");
        // Each worklist page maps to the column that fills it; two pages share
        // danhsachnguoidangxuly.
        var pages = new Dictionary<string, string>
        {
            ["VBChuaXuLy"] = "danhsachnguoichuaxuly", ["VBDaGiaoXuLy"] = "danhsachnguoidangxuly", ["VBDaGiaoXuLy_ConHan"] = "danhsachnguoidangxuly",
            ["VBDaXuLy"] = "danhsachnguoidaxuly", ["VBDeBiet"] = "danhsachnguoikhongxuly", ["VBTheoDoi"] = "vanbandanhdau",
        };
        // Distinct seeds each column once, so the two pages on the same column see the same
        // documents. Each column gets one row naming the signed-in specialist and one naming
        // another account.
        foreach (var list in pages.Values.Distinct())
        {
            // A due date of today, which VBDaGiaoXuLy_ConHan is expected to still list.
            Document($"{trichYeu} {list}", new() { [list] = "vanthu;chuyenvien;", ["hanxuly"] = DateTime.Today });
            Document($"{trichYeu} {list} khác", new() { [list] = ";binhchuyenvien;" });
        }
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        foreach (var (name, list) in pages)
        {
            var page = await b.Post(await b.Get($"/VBDen/{name}.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
            var rows = page.FindAll("tr[data-keys]").Select(tr => tr.TextContent).ToList();
            // Exactly one row is expected, and it must name that page's column. The failure
            // message lists every row found.
            Assert.True(rows.Count == 1 && rows[0].Contains($"{trichYeu} {list}"), name + ": " + string.Join(" | ", rows));
        }
        // The detail pane shows the chosen row and marks the document read.
        var pending = await b.Post(await b.Get("/VBDen/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // Select$0 picks the first grid row, the only pending document, and shows it in the detail
        // pane.
        var detail = await b.Post(pending, eventTarget: "RadGrid1", eventArgument: "Select$0");
        Assert.Contains($"{trichYeu} danhsachnguoichuaxuly", detail.ById("lblTrichYeu").TextContent);
        Assert.Contains("Chưa xử lý", detail.Text);
        Assert.EndsWith("chuyenvien;", (string)site.Scalar("SELECT danhsachnguoixem FROM vanbanden_garlero WHERE trichyeu = @p0", $"{trichYeu} danhsachnguoichuaxuly"));
    }

    [Fact]
    public async Task StarToggleKeepsTheOtherAccountsStars()
    {
        string trichYeu = Unique("Đánh dấu");
        // Two accounts have starred the document.
        long id = Document(trichYeu, new() { ["danhsachnguoichuaxuly"] = ";chuyenvien;", ["vanbandanhdau"] = "binhchuyenvien;chuyenvien;" });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Post(await b.Get("/VBDen/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // The star is the image input in the row, and posting its name toggles it. Only the
        // signed-in account's entry is removed, leaving "binhchuyenvien;".
        await b.Post(page, eventTarget: page.Find("tr[data-keys] input[type=image]").GetAttribute("name"));
        Assert.Equal("binhchuyenvien;", Col(id, "vanbandanhdau"));
    }

    [Fact]
    public async Task FinishAllAndFinishWithTheHubStatus()
    {
        string trichYeu = Unique("Hoàn thành");
        // One document has only the specialist pending; the other has the clerk pending as well.
        long a = Document(trichYeu + " 1", new() { ["danhsachnguoichuaxuly"] = ";chuyenvien;" });
        long c = Document(trichYeu + " 2", new() { ["danhsachnguoichuaxuly"] = ";vanthu;chuyenvien;" });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Post(await b.Get("/VBDen/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // lnkHoanThanhTatCa finishes every listed document for the signed-in account. He leaves
        // each pending list while the clerk stays, and he is written to danhsachnguoidaxuly.
        page = await b.Post(page, eventTarget: "lnkHoanThanhTatCa");
        Assert.False(Lists(page, trichYeu));
        Assert.Equal(";vanthu;", Col(c, "danhsachnguoichuaxuly"));
        Assert.Equal("chuyenvien;", Col(a, "danhsachnguoidaxuly"));
        // The chair finishes a document that came from another agency: its state and the hub's status.
        string docId = Guid.NewGuid().ToString("N"), unit = (string)site.ServicesScalar("SELECT ma_dinh_danh FROM hub.donvi WHERE tai_khoan = 'cangvu'");
        // A hub document and its receiving row with status '03' are seeded in the services
        // database. The incoming document links to them through docid.
        site.ServicesScalar("INSERT INTO hub.lt_vanban (doc_id, from_organ_id, subject, create_date, du_lieu) VALUES (@p0, '000.00.00.G01', @p1, now(), @p2)", docId, trichYeu,
            $"<LienThongVB><DocId>{docId}</DocId><FromOrganId>000.00.00.G01</FromOrganId><Subject>{trichYeu}</Subject><PromulgationDate>{DateTime.Now:s}</PromulgationDate><CreateDate>{DateTime.Now:s}</CreateDate></LienThongVB>");
        site.ServicesScalar("INSERT INTO hub.lt_noinhan (doc_id, organ_id, ma_trang_thai, ten_trang_thai) VALUES (@p0, @p1, '03', 'Đã tiếp nhận')", docId, unit);
        long hub = Document(trichYeu + " liên thông", new() { ["danhsachnguoichuaxuly"] = ";chuyenvien;", ["nguoichutri"] = "chuyenvien", ["docid"] = docId });
        page = await b.Post(await b.Get("/VBDen/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // hlKetThuc on the selected row sets state 3, changes the hub row's status to '06', and
        // writes one log entry with '06'.
        await b.Post(page, eventTarget: "hlKetThuc", lists: new() { ["RadGrid1"] = new[] { Row(page, hub) } });
        Assert.Equal(3, Convert.ToInt32(Col(hub, "trangthai")));
        Assert.Equal("06", site.ServicesScalar("SELECT ma_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0", docId));
        Assert.Equal(1L, site.ServicesScalar("SELECT COUNT(*) FROM hub.lt_log WHERE doc_id = @p0 AND status_code = '06'", docId));
    }

    [Fact]
    public async Task ApproveFromTheDetailPane()
    {
        string trichYeu = Unique("Phê duyệt");
        // State 6, with the leader's node carrying role ;pd;.
        long id = Document(trichYeu, new() { ["trangthai"] = 6, ["luongxuly"] = Flow(Root, Sender, ";lanhdao;|Trần Lãnh Đạo - GD(Phê duyệt)|;vanthu;|;pd;") });
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Post(await b.Get("/VBDen/VBDaPhe.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        page = await Open(b, page, id);
        Assert.Contains(trichYeu, page.ById("lblTrichYeu").TextContent);
        // The node's context menu is posted as Menu$<node path>$0, its first item. follow: false
        // exposes the redirect to VBChuaPhe.aspx.
        var done = await b.Post(page, eventTarget: Browser.PostbackName(page, "rtvLuongXuLy"), eventArgument: "Menu$" + NodePath(page, "rtvLuongXuLy", "Trần Lãnh Đạo") + "$0", follow: false);
        Assert.Equal("/VBDen/VBChuaPhe.aspx", done.Location);
        // Approval sets state 7 and the approver's name, and adds an opinion entry with the
        // leader's user name.
        Assert.Equal(7, Convert.ToInt32(Col(id, "trangthai")));
        Assert.Equal("Trần Lãnh Đạo", Col(id, "pheduyet"));
        Assert.Contains("<UserName>lanhdao</UserName>", (string)Col(id, "ykienxuly"));
        // For the clerk, a request for VBChuaPhe.aspx ends at VBChuaXuLy.aspx after redirects.
        Assert.EndsWith("/VBDen/VBChuaXuLy.aspx", (await b.Get("/VBDen/VBChuaPhe.aspx")).Url);
    }

    [Fact]
    public async Task StarOfAPendingDocumentShowsAsAnImage()
    {
        string trichYeu = Unique("Ngôi sao");
        long id = Document(trichYeu, new() { ["danhsachnguoichuaxuly"] = ";chuyenvien;", ["vanbandanhdau"] = "chuyenvien;" });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var page = await b.Post(await b.Get("/VBDen/VBChuaXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // The star button of this document's row. A starred, pending document uses the lit star
        // image.
        string star = page.FindAll("tr[data-keys]").First(tr => tr.GetAttribute("data-keys") == "{\"Id\":" + id + "}").QuerySelector("input[type=image]").GetAttribute("src");
        Assert.Equal("/images/star-lit4.png", star);
        // The image URL is fetched too. It must answer with status OK and a body containing IHDR,
        // the chunk name at the start of a PNG.
        var image = await b.Get(star);
        Assert.Equal(System.Net.HttpStatusCode.OK, image.Status);
        Assert.Contains("IHDR", image.Html);
    }

    [Fact]
    public async Task TrackingModuleListsTheStarredDocumentsAndFinishes()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        // The module's default page redirects to VBDenChuaTrinhDuyet.aspx; follow: false exposes
        // the Location.
        Assert.Equal("/VBTdoi/VBDenChuaTrinhDuyet.aspx", (await b.Get("/VBTdoi/Default.aspx", follow: false)).Location);
        string trichYeu = Unique("Theo dõi");
        // This document is starred and chaired by the specialist. The next one is starred only by
        // another account, so the list must leave it out.
        long id = Document(trichYeu, new() { ["vanbandanhdau"] = "chuyenvien;", ["nguoichutri"] = "chuyenvien" });
        Document(trichYeu + " khác", new() { ["vanbandanhdau"] = "binhchuyenvien;" });
        var page = await b.Post(await b.Get("/VBTdoi/VBDenTatCa.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        Assert.True(Lists(page, trichYeu) && !Lists(page, trichYeu + " khác"));
        page = await b.Post(await b.Get("/VBTdoi/VBDenDangXuLy.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // hlKetThuc sets state 3, and the document then shows on VBDenDaPhe.
        await b.Post(page, eventTarget: "hlKetThuc", lists: new() { ["RadGrid1"] = new[] { Row(page, id) } });
        Assert.Equal(3, Convert.ToInt32(Col(id, "trangthai")));
        page = await b.Post(await b.Get("/VBTdoi/VBDenDaPhe.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        Assert.True(Lists(page, trichYeu));
        // A returned outgoing document: viewing it marks the reader in its flow, and the flow is still shown.
        long out8 = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbandi_garlero"));
        site.Execute("INSERT INTO vanbandi_garlero (id, soghiso, trichyeu, ngaychuyen, trangthai, trangthaihienthi, vanbandanhdau, loaivanbanid, danhsachnguoixem, " +
            "luongxuly, vbdlog, ykienxuly) VALUES (@p0, @p1, @p2, now(), 8, 1, 'chuyenvien;', 1, '', @p3, '<DocumentElement />', '<DocumentElement />')", out8, trichYeu[^8..], trichYeu,
            "<DocumentElement><luongxuly><NodeID>;root;</NodeID><Title>Luồng xử lý</Title></luongxuly><luongxuly><NodeID>;chuyenvien;</NodeID>" +
            "<Title>Phạm Chuyên Viên(Người gửi)</Title><ParentNode>;root;</ParentNode></luongxuly></DocumentElement>");
        page = await b.Post(await b.Get("/VBTdoi/VBDiTraLai.aspx"), new() { ["txtSearchKey"] = trichYeu }, button: "btnSearch");
        // Selecting its row shows the flow tree and stores "Đã đọc" for the reader in the
        // document's flow.
        page = await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, out8));
        Assert.Contains("Phạm Chuyên Viên(Người gửi)", page.ById("rtvLuongXuLy").TextContent);
        Assert.Contains("Đã đọc", (string)site.Scalar("SELECT luongxuly FROM vanbandi_garlero WHERE id = @p0", out8));
        // The page is reloaded and the row selected again; the flow still shows once the reader
        // mark is already stored.
        page = await b.Get("/VBTdoi/VBDiTraLai.aspx");
        page = await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, out8));
        Assert.Contains("Phạm Chuyên Viên(Người gửi)", page.ById("rtvLuongXuLy").TextContent);
    }
}
