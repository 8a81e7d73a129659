/*
 * Exercises the mobile pages as different seeded users, mostly by inserting document rows straight
 * into the database and then checking what lists, details, dialogs and page methods show or store.
 * Insert gives each row the next id after the table's maximum. Doc and Received fill the common
 * document columns, and Flow builds the XML flow text kept in luongxuly. Attach writes a PDF under
 * the uploads folder together with its row. Pick and NodePath replay the forwarding tree's check
 * postback, and Ids pulls document ids from detail links so that lists can be compared by id.
 * SignSetup must run before any signing step.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Office.Tests;

/// <summary>
/// The mobile pages (/Mobile): home and module menus, read-only views, incoming documents, intake from other
/// agencies through the exchange hub, outgoing and internal documents, and the rules their lists and forms rest on.
/// </summary>
[Collection("site")]
public class MobileTests(SiteFixture site)
{
    /// <summary>
    /// PDF bytes used by Attach and by the exchange-hub attachment; the signing steps write signed
    /// copies of the files made from them.
    /// </summary>
    static readonly byte[] Pdf = Convert.FromBase64String(
        "JVBERi0xLjQKMSAwIG9iago8PCAvVHlwZSAvQ2F0YWxvZyAvUGFnZXMgMiAwIFIgPj4KZW5kb2JqCjIgMCBvYmoKPDwgL1R5cGUgL1BhZ2VzIC" +
        "9LaWRzIFszIDAgUl0gL0NvdW50IDEgPj4KZW5kb2JqCjMgMCBvYmoKPDwgL1R5cGUgL1BhZ2UgL1BhcmVudCAyIDAgUiAvTWVkaWFCb3ggWzAg" +
        "MCA1OTUgODQyXSA+PgplbmRvYmoKeHJlZgowIDQKMDAwMDAwMDAwMCA2NTUzNSBmIAowMDAwMDAwMDA5IDAwMDAwIG4gCjAwMDAwMDAwNTggMD" +
        "AwMDAgbiAKMDAwMDAwMDExNSAwMDAwMCBuIAp0cmFpbGVyCjw8IC9TaXplIDQgL1Jvb3QgMSAwIFIgPj4Kc3RhcnR4cmVmCjE4NgolJUVPRgo=");
    /// <summary>
    /// Image written by SignSetup as every user's signature picture.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAD0lEQVR4nGNgYPiPhJA4AF+6B/lJ0O7iAAAAAElFTkSuQmCC");

    /// <summary>
    /// The web project folder on disk; uploads, the signature image and App_Data files are written
    /// under it.
    /// </summary>
    string Web => Path.Combine(site.Root, "src", "VOfficeProject");
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];

    long Insert(string table, Dictionary<string, object> row)
    {
        // The id is the table's current maximum plus one, or 1 for an empty table, because these
        // rows are given their ids here.
        long id = Convert.ToInt64(site.Scalar($"SELECT COALESCE(MAX(id), 0) + 1 FROM {table}"));
        var values = new List<object> { id };
        values.AddRange(row.Values);
        // Keys and values are enumerated in the same order, so @p1.. line up with the column
        // names; e.g. keys trichyeu, trangthai give "INSERT INTO t (id, trichyeu, trangthai)
        // VALUES (@p0, @p1, @p2)".
        string names = string.Join(", ", row.Keys), marks = string.Join(", ", row.Keys.Select((_, i) => "@p" + (i + 1)));
        site.Execute($"INSERT INTO {table} (id, {names}) VALUES (@p0, {marks})", values.ToArray());
        return id;
    }

    /// <summary>A processing flow as the pages store it: nodes "id|title|parent|role" under element tag.</summary>
    static string Flow(string tag, params string[] nodes) =>
        "<DocumentElement>" + string.Concat(nodes.Select(n => n.Split('|')).Select(f => $"<{tag}><NodeID>{f[0]}</NodeID><Title>{f[1]}</Title>"
            + (f.Length > 2 ? $"<ParentNode>{f[2]}</ParentNode>" : "") + (f.Length > 3 ? $"<RoleID>{f[3]}</RoleID>" : "") + $"</{tag}>")) + "</DocumentElement>";

    /// <summary>
    /// nhomxulytiep gets the same list as danhsachnguoichuaxuly, and vbdlog and ykienxuly start as
    /// empty XML documents.
    /// </summary>
    static Dictionary<string, object> Doc(string trichYeu, int trangThai, string chuaXuLy, string flow) => new()
    {
        ["soghiso"] = "9/TB", ["trichyeu"] = trichYeu, ["trangthai"] = trangThai, ["trangthaihienthi"] = 1, ["danhsachnguoichuaxuly"] = chuaXuLy,
        ["nhomxulytiep"] = chuaXuLy, ["luongxuly"] = flow, ["vbdlog"] = "<DocumentElement />", ["ykienxuly"] = "<DocumentElement />",
    };

    /// <summary>An incoming (VanBanDen) or internal (VanBanNoiBo) document of class A, received today.</summary>
    long Received(string table, string trichYeu, int trangThai, string chuaXuLy, string flow, Action<Dictionary<string, object>> more = null)
    {
        var row = Doc(trichYeu, trangThai, chuaXuLy, flow);
        // Class A is looked up by its code, and the lowest id is taken if several rows share that
        // code.
        row["theloaiid"] = Convert.ToInt32(site.Scalar("SELECT id FROM dm_theloai WHERE matheloai = 'A' ORDER BY id LIMIT 1"));
        // Both dates are set to now, so the document counts as received today.
        row["ngayden"] = row["ngayvanban"] = DateTime.Now;
        row["noigui"] = "Cục";
        row["sovanbanden"] = "9";
        // The caller's changes run last, so they can override any column set above.
        more?.Invoke(row);
        return Insert(table, row);
    }

    /// <summary>A PDF attached to a document, in the folder the pages keep them; gives its row id.</summary>
    long Attach(string table, string folder, long docId, string name)
    {
        // Files go under Uploads/<folder>/test, and the row stores the matching site-relative
        // path, which the download page later redirects to.
        string dir = Path.Combine(Web, "Uploads", folder, "test");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, name), Pdf);
        return Insert(table, new() { ["vanbanfileid"] = docId, ["name"] = name, ["path"] = $"/Uploads/{folder}/test/{name}" });
    }

    /// <summary>Signing set up for the users: signature images, signing accounts and the client certificate.</summary>
    void SignSetup(params string[] users)
    {
        string cert = Path.Combine(Web, "App_Data", "3108937_VGCA_Application_Provider_certificate.p12");
        // The certificate file is made only when absent: a self-signed RSA 2048 certificate valid
        // for ten years, exported as a certificate without its private key.
        if (!File.Exists(cert))
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=Office test client", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            File.WriteAllBytes(cert, request.CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddYears(10)).Export(X509ContentType.Cert));
        }
        // One picture serves as both the signature image and the approval-signature image.
        File.WriteAllBytes(Path.Combine(Web, "Uploads", "chuky.png"), Png);
        foreach (string user in users)
        {
            // ON CONFLICT DO NOTHING lets a second setup for the same user pass when its row
            // already exists.
            site.Execute("INSERT INTO tblsignfilepdfmodel (madanhba, imagepath, imagepathkyduyet, isvisible) VALUES (@p0, '/Uploads/chuky.png', '/Uploads/chuky.png', 1) ON CONFLICT DO NOTHING", user);
            // Each user's signing account is set to his own user name.
            site.Execute("UPDATE danhba SET taikhoankyso = @p0 WHERE madanhba = @p0", user);
        }
    }

    /// <summary>
    /// Matches links such as VBDen_Detail.aspx?Id=42" and keeps distinct ids in first-seen order,
    /// which the paging test relies on when it compares lists.
    /// </summary>
    static long[] Ids(Page page, string detail) =>
        Regex.Matches(page.Html, detail + @"\.aspx\?Id=(\d+)""").Select(m => long.Parse(m.Groups[1].Value)).Distinct().ToArray();

    /// <summary>The tree path of the first staff node whose label starts with the text.</summary>
    static string NodePath(Page page, string text) =>
        page.FindAll("input[type=checkbox][name$=rtvUserByPhongBan]")
            .First(i => i.ParentElement.Children.Any(c => c.LocalName == "a" && c.TextContent.StartsWith(text))).GetAttribute("value");

    /// <summary>Ticks a person in the forwarding tree with a role (RadButton id).</summary>
    static Task<Page> Pick(Browser b, Page page, string text, string role)
    {
        // The role radio's value ends in "$" plus the RadButton id, and that whole value is what
        // gets posted for group VaiTro.
        string path = NodePath(page, text), radio = page.FindAll("input[type=radio][name=VaiTro]").First(r => r.GetAttribute("value").EndsWith("$" + role)).GetAttribute("value");
        // Like the desktop tree check, the postback carries "Check$" plus the path, and the tree's
        // posted list holds an empty entry followed by the path.
        return b.Post(page, new() { ["VaiTro"] = radio }, eventTarget: "rtvUserByPhongBan", eventArgument: "Check$" + path,
            lists: new() { ["rtvUserByPhongBan"] = new[] { "", path } });
    }

    /// <summary>
    /// Matches the select by a name suffix and returns the first option whose trimmed text starts
    /// with the given text.
    /// </summary>
    static string Option(Page page, string select, string text) =>
        page.FindAll($"select[name$={select}] option").First(o => o.TextContent.Trim().StartsWith(text)).GetAttribute("value");

    [Fact]
    public async Task MobileHomeShowsTheModulesWithUnreadCountsAndTheModuleMenusOpenTheFirstWorklist()
    {
        // A document pending for chuyenvien that nobody has opened, since danhsachnguoixem is left
        // unset; it must still count as unread.
        Received("vanbanden_garlero", Unique("Chưa ai mở"), 2, "chuyenvien;", Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý"));
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        var home = await b.Get("/Mobile/Default.aspx");
        var tile = home.FindAll("a").First(a => a.GetAttribute("href") == "/Mobile/VBDen/Default.aspx");
        // Unread: pending for the user and not opened by him, a document nobody has opened yet included.
        long unread = Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM vanbanden_garlero v JOIN dm_theloai t ON t.id = v.theloaiid " +
            "WHERE strpos(v.danhsachnguoichuaxuly COLLATE \"C\", 'chuyenvien;') > 0 AND strpos(COALESCE(v.danhsachnguoixem, '') COLLATE \"C\", 'chuyenvien;') = 0"));
        Assert.Equal(unread.ToString(), tile.QuerySelector(".badge").TextContent);
        foreach (string module in new[] { "VBDi", "VBNoiBo", "LichCongTac", "QuanLyNghiepVu/DanhBaNhanVien" })
            Assert.Contains(home.FindAll("a"), a => a.GetAttribute("href").StartsWith("/Mobile/" + module));

        // Each module's default page redirects to its first worklist, and follow: false exposes
        // that Location.
        Assert.Equal("/Mobile/VBDen/VBChuaXuLy.aspx", (await b.Get("/Mobile/VBDen/Default.aspx", follow: false)).Location);
        Assert.Equal("/Mobile/VBDi/VBDaPhatHanh.aspx", (await b.Get("/Mobile/VBDi/Default.aspx", follow: false)).Location);
        Assert.Equal("/Mobile/VBNoiBo/VBChuaXuLy.aspx", (await b.Get("/Mobile/VBNoiBo/Default.aspx", follow: false)).Location);
        var list = await b.Get("/Mobile/VBDen/VBChuaXuLy.aspx");
        Assert.Contains(list.FindAll("a"), a => a.GetAttribute("href") == "/Mobile/VBDen/VBDeBiet.aspx");
        var admin = await site.SignIn("admin", "admin123");
        // admin is sent to /NotPermission.html for the incoming module.
        Assert.Equal("/NotPermission.html", (await admin.Get("/Mobile/VBDen/Default.aspx", follow: false)).Location);
    }

    [Fact]
    public async Task ReadOnlyViewsShowSchedulesDirectoryCarsRoomsAndNotices()
    {
        string leader = Unique("Họp lãnh đạo"), staff = Unique("Công tác phòng"), car = Unique("Xe đi cảng"), room = Unique("Họp giao ban"), notice = Unique("Thông báo");
        // Builds the chitiet XML of one schedule entry at 8:00, with a fresh GUID as its ID.
        string Lich(string title) => $"<DocumentElement><Details><ID>{Guid.NewGuid()}</ID><TieuDe>{title}</TieuDe><Gio>8</Gio><Phut>0</Phut></Details></DocumentElement>";
        Insert("lichcongtac", new() { ["ngay"] = DateTime.Today, ["tenlanhdao"] = "lanhdao", ["chucvu"] = "LanhDao", ["chitiet"] = Lich(leader) });
        // The staff entry is dated tomorrow and still has to appear on the staff schedule page.
        Insert("lichcongtac", new() { ["ngay"] = DateTime.Today.AddDays(1), ["tenlanhdao"] = "chuyenvien", ["chucvu"] = "CanBo", ["chitiet"] = Lich(staff) });
        Insert("datxe", new() { ["ten"] = car, ["tungay"] = DateTime.Now, ["denngay"] = DateTime.Now.AddHours(3), ["nguoidatxe"] = "vanthu", ["trangthai"] = 2 });
        // Room booking with trangthai 2, which the room list shows with "Đã duyệt".
        Insert("datphonghop", new() { ["ten"] = room, ["tungay"] = DateTime.Now, ["denngay"] = DateTime.Now.AddHours(1), ["nguoidatphong"] = "vanthu", ["trangthai"] = 2 });
        Insert("thongbao", new() { ["tieude"] = notice, ["tungay"] = DateTime.Today, ["denngay"] = DateTime.Today.AddDays(2), ["nguoiphathanh"] = "vanthu", ["trangthai"] = 2, ["isnew"] = 1 });

        var b = await site.SignIn("truongphong", "truongphong123");
        Assert.Contains(leader, (await b.Get("/Mobile/LichCongTac/Default.aspx")).Text);
        Assert.Contains(staff, (await b.Get("/Mobile/LichCongTac/LichLamViecCanBo.aspx")).Text);
        Assert.Contains(car, (await b.Get("/Mobile/QuanLyNghiepVu/LichXeCongTac.aspx")).Text);
        var rooms = await b.Get("/Mobile/QuanLyNghiepVu/LichPhongHop.aspx");
        Assert.Contains(room, rooms.Text);
        Assert.Contains("Đã duyệt", rooms.Text);
        Assert.Contains(notice, (await b.Get("/Mobile/QuanLyNghiepVu/ThongBaoNoiBo.aspx")).Text);
        var book = await b.Get("/Mobile/QuanLyNghiepVu/DanhBaNhanVien.aspx");
        // The directory search must find the specialist and leave out the leader.
        var found = await b.Post(book, new() { ["txtSearchKey"] = "Phạm Chuyên" }, button: "btnSearch");
        Assert.Contains("Phạm Chuyên Viên", found.Text);
        Assert.DoesNotContain("Trần Lãnh Đạo", found.Text);
        // GetPosts is called as a page method, filtered by searchS to this notice, with username
        // left empty.
        var more = await b.PageMethod("/Mobile/QuanLyNghiepVu/ThongBaoNoiBo.aspx/GetPosts", new { username = "", startAt = 0, howMany = 20, searchS = notice });
        Assert.Equal(notice, more[0].GetProperty("TieuDe").GetString());
    }

    [Fact]
    public async Task MobileRoomListLabelsARefusedBookingAsTheDesktopListDoes()
    {
        string room = Unique("Họp bị từ chối");
        // The same booking with trangthai 1 must be labelled "(Không duyệt)".
        Insert("datphonghop", new() { ["ten"] = room, ["tungay"] = DateTime.Now, ["denngay"] = DateTime.Now.AddHours(1), ["nguoidatphong"] = "vanthu", ["trangthai"] = 1 });
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        Assert.Contains(room + " (Không duyệt)", (await b.Get("/Mobile/QuanLyNghiepVu/LichPhongHop.aspx")).Text);
    }

    [Fact]
    public async Task IncomingDocumentDetailDownloadOpinionAndForward()
    {
        string subject = Unique("Văn bản đến di động");
        // The flow has vanthu as sender under the root, and truongphong under vanthu with the ;ct;
        // role.
        long id = Received("vanbanden_garlero", subject, 2, "truongphong;",
            Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý", ";vanthu;|Nguyễn Văn Thư(Người gửi)|;root;", ";truongphong;|Lê Trưởng Phòng(Chủ trì)|;vanthu;|;ct;"));
        long file = Attach("vanbandennqtfile", "VanBanDennqtfile", id, $"den{id}.pdf");
        var b = await site.SignIn("truongphong", "truongphong123");
        Assert.Contains(id, Ids(await b.Get("/Mobile/VBDen/VBChuaXuLy.aspx"), "VBDen_Detail"));

        var detail = await b.Get($"/Mobile/VBDen/VBDen_Detail.aspx?Id={id}");
        Assert.Contains(subject, detail.Text);
        // Opening the detail adds the user to danhsachnguoixem.
        Assert.Contains("truongphong;", (string)site.Scalar("SELECT danhsachnguoixem FROM vanbanden_garlero WHERE id = @p0", id));
        // Download answers with a redirect to the stored path, read here without following it.
        Assert.Equal($"/Uploads/VanBanDennqtfile/test/den{id}.pdf", (await b.Get($"/Mobile/VBDen/Download.aspx?id={file}", follow: false)).Location);

        // Someone outside the flow cannot give an opinion.
        var other = await site.SignIn("chuyenvien", "chuyenvien123");
        var refused = await other.Get($"/Mobile/VBDen/VBDen_ChoYKien.aspx?Id={id}");
        Assert.Contains("không có tên trong cây nhân lực", refused.Text);
        Assert.Null(refused.ById("hlSubmit"));

        // hlYKien on the detail page opens the opinion form.
        var opinion = await b.Post(detail, eventTarget: "hlYKien");
        // The state is posted as its text, and "Đang xử lý" moves the document to the user's
        // VBDangXuLy list.
        await b.Post(opinion, new() { ["rcbTrangThaiXuLy"] = "Đang xử lý", ["txtYKienXuLy"] = "Phòng đang xử lý" }, eventTarget: "hlSubmit");
        Assert.Contains(id, Ids(await b.Get("/Mobile/VBDen/VBDangXuLy.aspx"), "VBDen_Detail"));
        Assert.Contains("Phòng đang xử lý", (string)site.Scalar("SELECT ykienxuly FROM vanbanden_garlero WHERE id = @p0", id));

        var forward = await b.Post(await b.Get($"/Mobile/VBDen/VBDen_Detail.aspx?Id={id}"), eventTarget: "hlChuyen");
        // Forwards to chuyenvien with the rdPH role, after which the document shows on
        // chuyenvien's pending list.
        forward = await Pick(b, forward, "Phạm Chuyên Viên", "rdPH");
        await b.Post(forward, new() { ["txtYKienXuLy"] = "Phối hợp" }, eventTarget: "hlSubmit");
        Assert.Contains(id, Ids(await other.Get("/Mobile/VBDen/VBChuaXuLy.aspx"), "VBDen_Detail"));
    }

    [Fact]
    public async Task ForwardingAddsEachPickedPersonOnce()
    {
        // chuyenvien is in the flow already, stored without the ';' marks; lanhdao is new.
        long id = Received("vanbanden_garlero", Unique("Chuyển một lần"), 2, "truongphong;",
            Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý", ";truongphong;|Lê Trưởng Phòng(Chủ trì)|;root;|;ct;", "chuyenvien|Phạm Chuyên Viên(Phối hợp)|;truongphong;|;ph;"));
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get($"/Mobile/VBDen/VBDen_ChuyenXuLy.aspx?Id={id}");
        page = await Pick(b, page, "Phạm Chuyên Viên", "rdPH");
        page = await Pick(b, page, "Trần Lãnh Đạo", "rdpDeBiet");
        // Submits the forward with both people ticked.
        await b.Post(page, eventTarget: "hlSubmit");

        string flow = (string)site.Scalar("SELECT luongxuly FROM vanbanden_garlero WHERE id = @p0", id);
        // Counts literal occurrences, because the text is escaped before it becomes a pattern.
        int Count(string text, string of) => Regex.Matches(text, Regex.Escape(of)).Count;
        // The existing node is counted in either form, so a marked duplicate of it would make the
        // sum 2.
        Assert.Equal(1, Count(flow, "<NodeID>chuyenvien</NodeID>") + Count(flow, "<NodeID>;chuyenvien;</NodeID>"));
        Assert.Equal(1, Count(flow, "<NodeID>;lanhdao;</NodeID>"));
        string next = (string)site.Scalar("SELECT nhomxulytiep FROM vanbanden_garlero WHERE id = @p0", id);
        string pending = (string)site.Scalar("SELECT danhsachnguoichuaxuly FROM vanbanden_garlero WHERE id = @p0", id);
        // Only the new person enters the lists: the person already in the flow is not added, and
        // the forwarder leaves the pending list, so ";truongphong;" gives way to "lanhdao;".
        Assert.Equal(1, Count(next, "lanhdao;"));
        Assert.Equal("lanhdao;", pending);
    }

    [Fact]
    public async Task LeaderSignsTheApprovalOfAnIncomingDocument()
    {
        SignSetup("lanhdao");
        // trangthai 7 with nguoipheduyet set to lanhdao is the state in which the forward page
        // offers signing.
        long id = Received("vanbanden_garlero", Unique("Phê duyệt ký số"), 7, "lanhdao;",
            Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý", ";vanthu;|Nguyễn Văn Thư(Người gửi)|;root;", ";lanhdao;|Trần Lãnh Đạo(Phê duyệt)|;vanthu;|;ct;"),
            row => row["nguoipheduyet"] = "lanhdao");
        Attach("vanbandennqtfile", "VanBanDennqtfile", id, $"pheduyet{id}.pdf");
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get($"/Mobile/VBDen/VBDen_ChuyenXuLy.aspx?Id={id}");
        Assert.NotNull(page.ById("RadTabStrip1"));
        // Signing without a PIN is refused.
        var noPin = await b.Post(page, button: "btnKySo");
        Assert.Contains("mã PIN chưa đúng", noPin.Text);
        // PIN "1234" with the signature placed at 100,100 signs the attachment into a copy named
        // with a "_signed" suffix.
        var signed = await b.Post(page, new() { ["txtPIN"] = "1234", ["txtSigX"] = "100", ["txtSigY"] = "100" }, button: "btnKySo");
        Assert.Contains($"Đã ký tập tin: pheduyet{id}_signed.pdf", signed.Text);
        // The document's signstatus becomes 2.
        Assert.Equal(2, Convert.ToInt32(site.Scalar("SELECT signstatus FROM vanbanden_garlero WHERE id = @p0", id)));
        Assert.True(File.Exists(Path.Combine(Web, "Uploads", "VanBanDennqtfile", "test", $"pheduyet{id}_signed.pdf")));
        // The client certificate is kept where the site serves nothing.
        Assert.Equal(System.Net.HttpStatusCode.NotFound, (await b.Get("/3108937_VGCA_Application_Provider_certificate.p12")).Status);

        // Forwarding the signed document to the head of department with rdCT sets trangthai to 2.
        signed = await Pick(b, signed, "Lê Trưởng Phòng", "rdCT");
        await b.Post(signed, eventTarget: "hlSubmit");
        Assert.Equal(2, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbanden_garlero WHERE id = @p0", id)));
    }

    [Fact]
    public async Task DocumentFromAnotherAgencyIsTakenInRegisteredAndSentToTheLeader()
    {
        string subject = Unique("Liên thông di động");
        // The package is addressed to organ 000.00.00.H01 and carries a random four-digit number,
        // a subject made unique by Unique, and the PDF as a base64 attachment.
        string edxml = "<edXML><ToList><To><OrganId>000.00.00.H01</OrganId><OrganName>Cảng vụ</OrganName></To></ToList>"
            + $"<Code><Number>{Random.Shared.Next(1000, 9999)}</Number><Notation>CV</Notation></Code><Promulgation><Place>Hà Nội</Place><Date>{DateTime.Today:yyyy-MM-dd}T00:00:00</Date></Promulgation>"
            + $"<Document><Type>1</Type><Name>Công văn</Name></Document><Subject><Value>{subject}</Value></Subject><SteeringType>0</SteeringType>"
            + $"<AttachmentEncoded><Attachment ContentId=\"1\" ContentType=\"application/pdf\" FileName=\"lt.pdf\" OriginalName=\"lt.pdf\">{Convert.ToBase64String(Pdf)}</Attachment></AttachmentEncoded></edXML>";
        // The SOAP envelope authenticates as cuc in its header and carries the whole package
        // base64-encoded as LT_SendEdoc's content.
        string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Header>"
            + "<AuthHeader xmlns=\"http://fensatro.com.vn/\"><Username>cuc</Username><Password>cuc123</Password></AuthHeader></soap:Header><soap:Body>"
            + $"<LT_SendEdoc xmlns=\"http://fensatro.com.vn/\"><isSend>true</isSend><fileName>lt.edxml</fileName><content>{Convert.ToBase64String(Encoding.UTF8.GetBytes(edxml))}</content></LT_SendEdoc></soap:Body></soap:Envelope>";
        using (var http = new HttpClient())
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:8091/WS/wsDonViNgoai.asmx") { Content = new StringContent(soap, Encoding.UTF8, "text/xml") };
            // The SOAPAction header names the operation, and a result of true means the hub
            // accepted the package.
            request.Headers.Add("SOAPAction", "\"http://fensatro.com.vn/LT_SendEdoc\"");
            Assert.Contains("<LT_SendEdocResult>true", await (await http.SendAsync(request)).Content.ReadAsStringAsync());
        }

        var b = await site.SignIn("vanthu", "vanthu123");
        // For the clerk, the incoming module's default page goes to the exchange inbox.
        Assert.Equal("/Mobile/VBDen/LienThong.aspx", (await b.Get("/Mobile/VBDen/Default.aspx", follow: false)).Location);
        // The inbox's rows as its page script asks for them, narrowed to this document (the hub is shared).
        var inbox = await b.PageMethod("/Mobile/VBDen/LienThong.aspx/GetPosts", new { username = "", startAt = 0, howMany = 20, searchS = subject });
        // The hub's id for the document, used by the detail, registration and lookup steps below.
        string docId = inbox[0].GetProperty("Id").GetString();
        var detail = await b.Get($"/Mobile/VBDen/LienThongDetail.aspx?DocId={docId}");
        Assert.Contains(subject, detail.Text);
        Assert.Contains("lt.pdf", detail.Text);

        // hlVaoSo opens the registration form with the document type already selected from the
        // package.
        var form = await b.Post(detail, eventTarget: "hlVaoSo");
        Assert.Equal("Công văn", form.Find("select[name$=rcbLoaiVanBan] option[selected]").TextContent.Trim());
        // An empty incoming number is refused.
        var missing = await b.Post(form, new() { ["txtSoVanBanDen"] = "" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập số văn bản đến", missing.Text);
        // The unchanged form registers the document and moves to the approval page.
        var approval = await b.Post(form, eventTarget: "hlSubmit");
        Assert.Contains("/Mobile/VBDen/LienThongTrinhPheDuyet.aspx", approval.Url);
        long id = Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE docid = @p0", docId));
        string path = (string)site.Scalar("SELECT path FROM vanbandennqtfile WHERE vanbanfileid = @p0", id);
        // The attachment is saved on disk at the stored path, taken relative to the web folder.
        Assert.True(File.Exists(Path.Combine(Web, path.TrimStart('/'))));
        // The hub records status "03" for this document and recipient organ.
        Assert.Equal("03", site.ServicesScalar("SELECT ma_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0 AND organ_id = '000.00.00.H01'", docId));

        // Submitting the approval page sets trangthai to 7, puts the document on the leader's
        // pending list, and the hub page reports it as registered.
        await b.Post(approval, eventTarget: "hlSubmit");
        Assert.Equal(7, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbanden_garlero WHERE id = @p0", id)));
        Assert.Contains("đã được vào sổ", (await b.Get($"/Mobile/VBDen/LienThongVaoSo.aspx?Id={docId}")).Text);
        var leader = await site.SignIn("lanhdao", "lanhdao123");
        Assert.Contains(id, Ids(await leader.Get("/Mobile/VBDen/VBChuaXuLy.aspx"), "VBDen_Detail"));
    }

    [Fact]
    public async Task OutgoingDocumentIsProposedSignedNumberedSealedAndReleased()
    {
        SignSetup("lanhdao", "truongphong");
        string subject = Unique("Công văn đi di động");
        // Starts at trangthai 99 with the author as sender in a LuongXuLy flow, and with an empty
        // register number that is filled in later.
        var row = Doc(subject, 99, "truongphong;", Flow("LuongXuLy", ";root;|Luồng xử lý", ";chuyenvien;|Phạm Chuyên Viên(Người gửi)|;root;"));
        row["nguoitao"] = "chuyenvien";
        row["nguoiky"] = "lanhdao";
        row["soghiso"] = "";
        row["loaivanbanid"] = Convert.ToInt32(site.Scalar("SELECT MIN(id) FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đi'"));
        row["donvisoanthao"] = "Văn phòng";
        row["ngaychuyen"] = DateTime.Now;
        long id = Insert("vanbandi_garlero", row);
        Attach("vanbandinqtfile", "VanBanDinqtfile", id, $"di{id}.pdf");

        var head = await site.SignIn("truongphong", "truongphong123");
        Assert.Contains(id, Ids(await head.Get("/Mobile/VBDi/TrinhLDPhong.aspx"), "TrinhLDPhong_Detail"));
        // The head proposes the document for signing to the leader, which stores nguoiky with
        // trangthai 5.
        var propose = await head.Post(await head.Get($"/Mobile/VBDi/TrinhLDPhong_Detail.aspx?Id={id}"), eventTarget: "lnkDeNghiTrinhKy");
        await head.Post(propose, new() { ["rcbLD"] = Option(propose, "rcbLD", "Trần Lãnh Đạo") }, eventTarget: "hlSubmit");
        Assert.Equal("lanhdao", site.Scalar("SELECT nguoiky FROM vanbandi_garlero WHERE id = @p0 AND trangthai = 5", id));
        // The author is sent to /NotPermission.html from the return page.
        Assert.Equal("/NotPermission.html", (await (await site.SignIn("chuyenvien", "chuyenvien123")).Get($"/Mobile/VBDi/VBChoKy_TraLai.aspx?Id={id}")).Url);

        var leader = await site.SignIn("lanhdao", "lanhdao123");
        Assert.Contains(id, Ids(await leader.Get("/Mobile/VBDi/VBChoKy.aspx"), "VBChoKy_Detail"));
        var sign = await leader.Post(await leader.Get($"/Mobile/VBDi/VBChoKy_Detail.aspx?Id={id}"), eventTarget: "lnkKyDuyet");
        // The leader signs with the PIN, then submits, which sets trangthai to 3.
        sign = await leader.Post(sign, new() { ["txtPIN"] = "1234" }, button: "btnKySo");
        Assert.Contains($"di{id}_signed.pdf", sign.Text);
        await leader.Post(sign, eventTarget: "hlSubmit");
        Assert.Equal(3, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbandi_garlero WHERE id = @p0", id)));

        var clerk = await site.SignIn("vanthu", "vanthu123");
        Assert.Contains(id, Ids(await clerk.Get("/Mobile/VBDi/VBDaKy.aspx"), "VBDaKy_Detail"));
        var number = await clerk.Post(await clerk.Get($"/Mobile/VBDi/VBDaKy_Detail.aspx?Id={id}"), eventTarget: "lnkLaySo");
        // Taking a number with an empty summary is refused.
        Assert.Contains("Chưa nhập trích yếu", (await clerk.Post(number, new() { ["txtTrichYeu"] = "" }, eventTarget: "hlSubmit")).Text);
        // The clerk's signing adds a further suffix to the already signed file, giving
        // "_signed_signed3.pdf".
        number = await clerk.Post(number, new() { ["txtPIN"] = "1234" }, button: "btnKySo");
        Assert.Contains($"di{id}_signed_signed3.pdf", number.Text);
        await clerk.Post(number, eventTarget: "hlSubmit");
        // After release the row has trangthai 4, isrelease 0 and a register number containing '/'.
        Assert.Equal(4, Convert.ToInt32(site.Scalar("SELECT trangthai FROM vanbandi_garlero WHERE id = @p0 AND isrelease = 0 AND strpos(soghiso COLLATE \"C\", '/') > 0", id)));
        var author = await site.SignIn("chuyenvien", "chuyenvien123");
        Assert.Contains(id, Ids(await author.Get("/Mobile/VBDi/VBDaPhatHanh.aspx"), "VBDi_Detail"));
        // A file name holding markup must be HTML-encoded on the detail page.
        site.Execute("UPDATE vanbandinqtfile SET name = 'di<i>.pdf' WHERE vanbanfileid = @p0", id);
        Assert.Contains("di&lt;i&gt;.pdf", (await head.Get($"/Mobile/VBDi/TrinhLDPhong_Detail.aspx?Id={id}")).Html);
    }

    [Fact]
    public async Task InternalDocumentOpinionAndForward()
    {
        string title = Unique("Nội bộ di động");
        // xtruongphong, whose name ends in the user's, comes first in both danhsachnguoichuaxuly
        // and the flow.
        long id = Received("vanbannoibo_garlero", title, 2, "xtruongphong;truongphong;", Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý",
            ";vanthu;|Nguyễn Văn Thư(Người gửi)|;root;", ";xtruongphong;|X(Phối hợp)|;vanthu;|;ph;", ";truongphong;|Lê Trưởng Phòng(Chủ trì)|;vanthu;|;ct;"));
        var b = await site.SignIn("truongphong", "truongphong123");
        Assert.Contains(id, Ids(await b.Get("/Mobile/VBNoiBo/VBChuaXuLy.aspx"), "VBNoiBo_Detail"));
        var forward = await b.Post(await b.Get($"/Mobile/VBNoiBo/VBNoiBo_Detail.aspx?Id={id}"), eventTarget: "hlChuyen");
        forward = await Pick(b, forward, "Phạm Chuyên Viên", "rdPH");
        // Forwarding with "Đang xử lý" puts the document on the head's VBDangXuLy list.
        await b.Post(forward, new() { ["rcbTrangThaiXuLy"] = "Đang xử lý" }, eventTarget: "hlSubmit");
        Assert.Contains(id, Ids(await b.Get("/Mobile/VBNoiBo/VBDangXuLy.aspx"), "VBNoiBo_Detail"));
        // An account whose name ends in the user's keeps its place in the lists and its flow state.
        Assert.StartsWith("xtruongphong;", (string)site.Scalar("SELECT danhsachnguoichuaxuly FROM vanbannoibo_garlero WHERE id = @p0", id));
        // Within xtruongphong's node element, up to its closing tag, no "Đang xử lý" state may
        // appear.
        Assert.DoesNotMatch("<NodeID>;xtruongphong;</NodeID>((?!</TableLuongXuLyVBDen>)[\\s\\S])*Đang xử lý", (string)site.Scalar("SELECT luongxuly FROM vanbannoibo_garlero WHERE id = @p0", id));

        var c = await site.SignIn("chuyenvien", "chuyenvien123");
        Assert.Contains(id, Ids(await c.Get("/Mobile/VBNoiBo/VBChuaXuLy.aspx"), "VBNoiBo_Detail"));
        var opinion = await c.Get($"/Mobile/VBNoiBo/VBNoiBo_ChoYKien.aspx?Id={id}");
        // The collaborator's "Đã xử lý" opinion moves the document to his VBDaXuLy list.
        await c.Post(opinion, new() { ["rcbTrangThaiXuLy"] = "Đã xử lý", ["txtYKienXuLy"] = "Đã phối hợp" }, eventTarget: "hlSubmit");
        Assert.Contains(id, Ids(await c.Get("/Mobile/VBNoiBo/VBDaXuLy.aspx"), "VBNoiBo_Detail"));

        // Someone outside the flow is sent back without the document's details.
        var outside = await site.SignIn("lanhdao", "lanhdao123");
        await outside.Get("/Mobile/VBNoiBo/VBChuaXuLy.aspx");
        Assert.DoesNotContain(title, (await outside.Get($"/Mobile/VBNoiBo/VBNoiBo_ChuyenXuLy.aspx?Id={id}", follow: false)).Html);
    }

    [Fact]
    public async Task AUsersListShowsOnlyHisOwnDocumentsWhateverUserNameIsSent()
    {
        string subject = Unique("Riêng trưởng phòng");
        // Both the pending and the in-process lists name truongphong only.
        long id = Received("vanbanden_garlero", subject, 2, "", Flow("TableLuongXuLyVBDen", ";root;|Luồng xử lý"),
            row => { row["danhsachnguoidangxuly"] = "truongphong;"; row["danhsachnguoichuaxuly"] = "truongphong;"; });
        var other = await site.SignIn("chuyenvien", "chuyenvien123");
        var owner = await site.SignIn("truongphong", "truongphong123");
        foreach (string page in new[] { "/Mobile/VBDen/VBDangXuLy.aspx", "/Mobile/VBDen/VBChuaXuLy.aspx" })
        {
            // Each user asks GetPosts with the other user's name; the results must follow the
            // signed-in user, not the username sent.
            var theirs = await other.PageMethod(page + "/GetPosts", new { username = "truongphong", startAt = 0, howMany = 50, searchS = subject });
            var mine = await owner.PageMethod(page + "/GetPosts", new { username = "chuyenvien", startAt = 0, howMany = 50, searchS = subject });
            Assert.Empty(theirs.EnumerateArray());
            Assert.Contains(mine.EnumerateArray(), r => r.GetProperty("Id").GetInt64() == id);
        }
    }

    [Fact]
    public async Task TheReleasedListShowsTheSameDocumentsOnItsFirstPageAndThePagesThatFollow()
    {
        // A released document with trangthai 4, isrelease 0 and no pending list, created by
        // chuyenvien.
        var row = Doc(Unique("Đã phát hành trên di động"), 4, null, Flow("LuongXuLy", ";root;|Luồng xử lý"));
        row["nguoitao"] = "chuyenvien";
        row["isrelease"] = 0;
        row["ngayvanban"] = DateTime.Now;
        row["loaivanbanid"] = Convert.ToInt32(site.Scalar("SELECT MIN(id) FROM dm_loaivanban"));
        long id = Insert("vanbandi_garlero", row);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        long[] first = Ids(await b.Get("/Mobile/VBDi/VBDaPhatHanh.aspx"), "VBDi_Detail");
        // howMany equals the number of ids on the first page, so the page method's first batch
        // must match them exactly and in the same order.
        var posts = await b.PageMethod("/Mobile/VBDi/VBDaPhatHanh.aspx/GetPosts", new { username = "", startAt = 0, howMany = first.Length, searchS = "" });
        Assert.Contains(id, first);
        Assert.Equal(first, posts.EnumerateArray().Select(r => r.GetProperty("Id").GetInt64()).ToArray());
    }
}
