/*
 * Exercises the incoming-document pages end to end. Each test seeds rows directly with SQL through
 * the fixture: local tables through Scalar and Execute, hub tables through ServicesScalar. It then
 * signs in, drives WebForms postbacks by naming an event target, and checks the rows the pages
 * should have written. Doc, HubDoc and NewUser build the data. Row, Star and Select find grid rows
 * by the text they contain, so seeded subjects pass through Unique and cannot match rows left by
 * other tests. Database checks filter on the test's own ids or subjects, never on whole tables.
 */
using System.Security.Cryptography;
using Xunit;

namespace Office.Tests;

/// <summary>
/// Incoming documents of the web application: statistics and reports, worklists, bulk processing,
/// submission to a leader, the representative office, and the connection with the Department
/// through the hub stand-in (whose store, schema hub, all test runs share: texts are unique).
/// </summary>
[Collection("site")]
public class IncomingAppTests(SiteFixture site)
{
    /// <summary>
    /// Appends a space and the first eight hex digits of a new GUID, so "Cục chuyển" becomes
    /// something like "Cục chuyển 3f2a9c1b". Text searches and Contains checks then hit only this
    /// test's rows.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// A small byte payload that starts with a PDF header. It is used as the content of every
    /// uploaded file in these tests.
    /// </summary>
    static readonly byte[] Pdf = "%PDF-1.4\n1 0 obj << /Type /Catalog >> endobj\n%%EOF\n"u8.ToArray();

    /// <summary>A local incoming document in process (status 2) due in <paramref name="dueInDays"/>, then <paramref name="set"/> (SQL) applied.</summary>
    long Doc(string subject, int? dueInDays, string set = null)
    {
        // The INSERT … SELECT over an aggregate yields exactly one row even on an empty table, and
        // coalesce makes the first id 1. That first row gets sovanbanden 'T1'. @p0 fills both
        // soghiso and trichyeu. hanxuly is CURRENT_DATE plus dueInDays, so -3 means three days
        // overdue, and a null dueInDays gives a null due date. The routing, log and opinion
        // columns get minimal XML so pages that parse them have something to read.
        long id = Convert.ToInt64(site.Scalar(
            "INSERT INTO vanbanden_garlero (id, soghiso, sovanbanden, trichyeu, noigui, ngayvanban, ngayden, hanxuly, trangthai, trangthaihienthi, theloaiid, nam, thang, isdang, nguoitao, " +
            "luongxuly, vbdlog, ykienxuly) SELECT coalesce(max(id), 0) + 1, @p0, 'T' || (coalesce(max(id), 0) + 1), @p0, 'Sở Giao thông', LOCALTIMESTAMP, LOCALTIMESTAMP, CURRENT_DATE + @p1, 2, 1, 4, " +
            "EXTRACT(YEAR FROM LOCALTIMESTAMP), EXTRACT(MONTH FROM LOCALTIMESTAMP), 0, 'vanthu', '<DocumentElement><TableLuongXuLyVBDen><NodeID>;root;</NodeID><Title>Luồng xử lý</Title>" +
            "</TableLuongXuLyVBDen></DocumentElement>', '<DocumentElement />', '<DocumentElement />' FROM vanbanden_garlero RETURNING id", subject, dueInDays));
        // The set text is spliced into the SQL unparameterised, so callers pass literal
        // assignments. Only the id is bound as @p0.
        if (set != null) site.Execute("UPDATE vanbanden_garlero SET " + set + " WHERE id = @p0", id);
        return id;
    }

    /// <summary>A document the Department puts in the hub for this unit: passed on ('den') or its own ('di').</summary>
    int HubDoc(string loai, string subject, string number)
    {
        string empty = "<YKienXuLy>&lt;DocumentElement /&gt;</YKienXuLy><vbdLog>&lt;DocumentElement /&gt;</vbdLog>";
        // 'den' builds an incoming-document record with signer and arrival date. Any other kind
        // builds an outgoing-document record with signatory and drafting unit. The subject and
        // number are interpolated unescaped, so they must not contain XML markup.
        string xml = loai == "den"
            ? $"<VanBanDen_garlero><TrichYeu>{subject}</TrichYeu><NgayVanBan>2024-05-01T00:00:00</NgayVanBan><NgayDen>2024-05-02T00:00:00</NgayDen><SoGhiSo>{number}</SoGhiSo>" +
              $"<NoiGui>Bộ Giao thông vận tải</NoiGui>{empty}<NguoiKy>Nguyễn Văn A</NguoiKy><LoaiVanBanId>1</LoaiVanBanId></VanBanDen_garlero>"
            : $"<VanBanDi_garlero><TrichYeu>{subject}</TrichYeu><NgayVanBan>2024-05-01T00:00:00</NgayVanBan><SoVanBanDi>5</SoVanBanDi><SoGhiSo>{number}</SoGhiSo>{empty}" +
              "<KyNhan>Cục trưởng</KyNhan><DonViSoanThao>Cục</DonViSoanThao></VanBanDi_garlero>";
        // Stores the record in hub.vanban under fixed sender and receiver codes and returns its
        // generated id. Tests use that id to open the hub pages and check hub columns.
        return Convert.ToInt32(site.ServicesScalar("INSERT INTO hub.vanban (loai, nguoi_gui, nguoi_nhan, du_lieu) VALUES (@p0, '000.00.00.G01', '000.00.00.H01', @p1) RETURNING id", loai, xml));
    }

    /// <summary>Signs in a new account of the group (password: account + 123).</summary>
    async Task<Browser> NewUser(string group, string phongBan = "1#Văn phòng;")
    {
        // The account is "u" plus eight hex digits. The salt is 16 random bytes kept as Base64.
        string account = "u" + Guid.NewGuid().ToString("N")[..8], salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        // PBKDF2 with SHA-1, 10000 iterations and a 32-byte key over "account123". The sign-in at
        // the end succeeds only if the site checks passwords the same way.
        string hash = Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(account + "123", Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA1, 32));
        // The new id is max(id) + 1 without coalesce, so users must already hold a row. On an
        // empty table the id would be null.
        site.Execute("INSERT INTO users (id, account, name, deleted, contenttype) SELECT max(id) + 1, @p0, 'Người ' || @p0, 0, 'Person' FROM users", account);
        // Adds the matching directory entry with the given department, which defaults to the first
        // department.
        site.Execute("INSERT INTO danhba (id, madanhba, hovaten, chucvu, phongban, thutu, trangthai) SELECT max(id) + 1, @p0, 'Người ' || @p0, '1#Chuyên viên;', @p1, 9, 1 FROM danhba", account, phongBan);
        site.Execute("INSERT INTO membership_users (username, email, password_hash, password_salt, is_approved, is_locked_out, failed_attempts, created) VALUES (@p0, '', @p1, @p2, 1, 0, 0, LOCALTIMESTAMP)", account, hash, salt);
        // Links user and group by the group's name. If no group has that name, no row is inserted
        // and the account has no group.
        site.Execute("INSERT INTO usersgroups (userid, groupid) SELECT u.id, g.id FROM users u, groups g WHERE u.account = @p0 AND g.name = @p1", account, group);
        return await site.SignIn(account, account + "123");
    }

    /// <summary>
    /// Returns the index of the first data row containing the text among rows with data-keys, or -1
    /// if none does. Postbacks use this index as the grid's row argument.
    /// </summary>
    static int Row(Page page, string text) => page.FindAll("tr[data-keys]").ToList().FindIndex(tr => tr.TextContent.Contains(text));
    /// <summary>The star (the first image button) of the grid row holding the text.</summary>
    internal static string Star(Page page, string text) => page.FindAll("tr[data-keys]").First(tr => tr.TextContent.Contains(text)).QuerySelector("input[type=image]").GetAttribute("name");
    /// <summary>
    /// Sends the grid's Select command for that row. A subject in the third row posts "Select$2".
    /// </summary>
    static Task<Page> Select(Browser b, Page page, string text) => b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, text));
    /// <summary>
    /// Dialog pages that save successfully answer with this client script. Its presence is the
    /// check that the post was accepted.
    /// </summary>
    static void Closed(Page page) => Assert.Contains("CloseAndRebind();", page.Html);
    /// <summary>
    /// The column name is spliced into the SQL, so only literal names from this file are passed.
    /// The returned object keeps the database type, which is why callers cast to short or string.
    /// </summary>
    object Col(long id, string column) => site.Scalar($"SELECT {column} FROM vanbanden_garlero WHERE id = @p0", id);

    /// <summary>
    /// Covers the list, detail and reply pages for a document the Department forwards.
    /// </summary>
    [Fact]
    public async Task DepartmentForwardedDocuments_ListDetailAndReply()
    {
        string subject = Unique("Cục chuyển");
        int id = HubDoc("den", subject, "11/CV");
        var b = await site.SignIn("vanthu", "vanthu123");
        var list = await b.Get("/VBKetNoiCuc/VBCucChuyen.aspx");
        // Only checks that the list page's HTML refers to its own path.
        Assert.Contains("/VBKetNoiCuc/VBCucChuyen.aspx", list.Html);
        var detail = await Select(b, list, subject);
        Assert.Contains("Nguyễn Văn A", detail.ById("lblNguoiKy").TextContent);
        Assert.Contains("VBCucChuyen_ChoYKien.aspx?Id=", detail.Html);

        // The reply is posted with status option "1", an opinion and an attached file. It must
        // close the dialog and update the hub row.
        var reply = await b.Get("/VBKetNoiCuc/VBCucChuyen_ChoYKien.aspx?Id=" + id);
        Assert.Contains(subject, reply.Text);
        Closed(await b.Post(reply, new() { ["rcbTrangThaiXuLy"] = "1", ["txtYKienXuLy"] = "Đã nhận" }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("traloi.pdf", Pdf) }));
        Assert.Equal("Đã xử lý", site.ServicesScalar("SELECT trang_thai_xl FROM hub.vanban WHERE id = @p0", id));
        // hub.tep stores vanban_id as text, so the int id is converted before comparing.
        Assert.Equal("traloi.pdf", site.ServicesScalar("SELECT name FROM hub.tep WHERE loai = 'den' AND vanban_id = @p0", id.ToString()));
    }

    /// <summary>
    /// Registers a hub document into the local books, then registers it a second time.
    /// </summary>
    [Fact]
    public async Task RegisteringAHubDocumentCreatesOneLocalDocumentWithItsFilesOnce()
    {
        string subject = Unique("Vào sổ từ Cục");
        int id = HubDoc("den", subject, "12/CV");
        var b = await site.SignIn("vanthu", "vanthu123");
        var reply = await b.Get("/VBKetNoiCuc/VBCucChuyen_ChoYKien.aspx?Id=" + id);
        // A reply with an attachment is posted first, so the register form has a hub file to list
        // and copy.
        await b.Post(reply, new() { ["txtYKienXuLy"] = "Gửi kèm" }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("kem.pdf", Pdf) });

        var form = await b.Get("/VBKetNoiCuc/VBCucChuyen_DenCV.aspx?Id=" + id);
        Assert.Contains("kem.pdf", form.Text);
        // Posting with the issuer field blank must stop at validation. No local row is written
        // yet, because the next post still finds exactly one.
        var missing = await b.Post(form, new() { ["txtNoiBanHanh"] = "" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập nơi ban hành", missing.Text);
        // Posts from the original form page, not from the error page, so the issuer field keeps
        // its initial value.
        var saved = await b.Post(form, new() { ["cbCucDaXuLy"] = "on" }, eventTarget: "hlSubmit");
        Assert.StartsWith("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=", saved.Url);
        long doc = Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE trichyeu = @p0", subject));
        // After registering, the test expects the local document to have status 6 and the browser
        // to move to the submit-to-leader page.
        Assert.Equal((short)6, Col(doc, "trangthai"));
        string path = (string)site.Scalar("SELECT path FROM vanbandennqtfile WHERE vanbanfileid = @p0", doc);
        // The stored path starts with '/', which is trimmed so Path.Combine places it under the
        // web project folder rather than treating it as rooted.
        Assert.True(File.Exists(Path.Combine(site.Root, "src/VOfficeProject", path.TrimStart('/'))));
        Assert.Equal("Đã xử lý", site.ServicesScalar("SELECT trang_thai_xl FROM hub.vanban WHERE id = @p0", id));

        // Opening the form again and submitting must report that the document already exists and
        // leave one row with this subject.
        var again = await b.Post(await b.Get("/VBKetNoiCuc/VBCucChuyen_DenCV.aspx?Id=" + id), eventTarget: "hlSubmit");
        Assert.Contains("đã tồn tại", again.Text);
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM vanbanden_garlero WHERE trichyeu = @p0", subject));
    }

    /// <summary>
    /// Covers the Department's own documents: reading the detail, replying, and registering with
    /// the Party register.
    /// </summary>
    [Fact]
    public async Task DepartmentOwnDocuments_ReplyAndRegisterInThePartyRegister()
    {
        string subject = Unique("Cục gửi");
        int id = HubDoc("di", subject, "22/QĐ");
        // The Department's log names its group as text.
        string log = System.Security.SecurityElement.Escape("<DocumentElement><Logs><STT>1</STT><ID>a</ID><User>Cục</User><UserName>cuc</UserName><Time>2024-05-01T00:00:00</Time>"
            + "<Title>Chuyển</Title><Body /><ATT /><NhomXuLy>&lt;i&gt;Phong 1&lt;/i&gt;</NhomXuLy><NguoiChuTri>cuc</NguoiChuTri></Logs></DocumentElement>");
        // The escaped log replaces the empty vbdLog text in the stored XML. The group name is
        // already escaped inside the log, so it ends up escaped twice in the hub row.
        site.ServicesScalar("UPDATE hub.vanban SET du_lieu = replace(du_lieu, '<vbdLog>&lt;DocumentElement /&gt;</vbdLog>', '<vbdLog>' || @p1 || '</vbdLog>') WHERE id = @p0 RETURNING id", id, log);
        var b = await site.SignIn("vanthu", "vanthu123");
        var detail = await Select(b, await b.Get("/VBKetNoiCuc/VBCucGui.aspx"), subject);
        Assert.Contains("Cục trưởng", detail.ById("lblLanhDao").TextContent);
        // The group name must reach the HTML still escaped, so the markup inside it shows as text
        // and is not rendered.
        Assert.Contains("<b>Nhóm xử lý:</b>&lt;i&gt;Phong 1&lt;/i&gt;", detail.Html);
        Closed(await b.Post(await b.Get("/VBKetNoiCuc/VBCucGui_ChoYKien.aspx?Id=" + id), new() { ["txtYKienXuLy"] = "Đã nhận" }, eventTarget: "hlSubmit"));
        Assert.Equal("Đã nhận", site.ServicesScalar("SELECT y_kien FROM hub.vanban WHERE id = @p0", id));

        // The number comes from the Party register, and the same register counts it.
        var form = await b.Post(await b.Get("/VBKetNoiCuc/VBCucGui_DenCV.aspx?Id=" + id), new() { ["rbIsDang"] = "1" }, eventTarget: "rbIsDang");
        string number = form.ById("txtSoVanBanDen").GetAttribute("value");
        await b.Post(form, eventTarget: "hlSubmit");
        long doc = Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE trichyeu = @p0", subject));
        // The saved document must keep the number shown on the form and be flagged as a Party
        // document.
        Assert.Equal((number, (short)1), ((string)Col(doc, "sovanbanden"), (short)Col(doc, "isdang")));
        // The register counter for this year must equal the issued number. For example, issuing
        // "14" leaves sovanban at 14.
        Assert.Equal(int.Parse(number), site.Scalar("SELECT sovanban FROM quanly_sovanban WHERE module = 'Văn bản Đảng' AND year = EXTRACT(YEAR FROM LOCALTIMESTAMP)"));
    }

    /// <summary>
    /// Follows a document the unit sends to the Department through a return, a resubmission and a
    /// deletion.
    /// </summary>
    [Fact]
    public async Task UnitSendsUpdatesAndDeletesItsDocumentsToTheDepartment()
    {
        string subject = Unique("Gửi Cục");
        var b = await site.SignIn("vanthu", "vanthu123");
        var form = await b.Get("/VBKetNoiCuc/VBGuiCuc_ThemMoi.aspx");
        // The first post supplies only "1" as the original number and must be refused with the
        // missing-original-number message.
        Assert.Contains("Chưa nhập số văn bản gốc", (await b.Post(form, new() { ["txtSoVanBanGoc"] = "1" }, eventTarget: "hlSubmit")).Text);
        Closed(await b.Post(form, new() { ["txtSoVanBanGoc"] = "35/BC", ["txtTrichYeu"] = subject }, eventTarget: "hlSubmit", files: new() { ["rauFiles"] = ("bc.pdf", Pdf) }));
        // Finds the sent record by the sender code the hub stores for this unit and by the unique
        // subject inside its XML.
        int id = Convert.ToInt32(site.ServicesScalar("SELECT id FROM hub.vanban WHERE nguoi_gui = '000.00.00.H01' AND du_lieu LIKE @p0", "%" + subject + "%"));
        Assert.Contains(subject, (await b.Get("/VBKetNoiCuc/VBGuiCuc.aspx")).Text);

        // The Department gives it back; it is edited and sent again, then deleted.
        site.ServicesScalar("UPDATE hub.vanban SET trang_thai_xl = 'Trả lại', y_kien = 'Thiếu chữ ký' WHERE id = @p0 RETURNING id", id);
        Assert.Contains("Thiếu chữ ký", (await b.Get("/VBKetNoiCuc/VBCucTraLai.aspx")).Text);
        var edit = await b.Get("/VBKetNoiCuc/VBCucTraLai_CapNhat.aspx?Id=" + id);
        Closed(await b.Post(edit, new() { ["txtTrichYeu"] = subject + " (bổ sung)" }, eventTarget: "hlSubmit"));
        // Resubmitting an edited returned document must clear the hub's processing status.
        Assert.Null(site.ServicesScalar("SELECT trang_thai_xl FROM hub.vanban WHERE id = @p0", id));
        // Marks it returned again so it reappears in the returned list, where it can be deleted.
        site.ServicesScalar("UPDATE hub.vanban SET trang_thai_xl = 'Trả lại' WHERE id = @p0 RETURNING id", id);
        var returned = await b.Get("/VBKetNoiCuc/VBCucTraLai.aspx");
        // The grid field carries the row index of the document, and the delete link is the event
        // target.
        await b.Post(returned, new() { ["RadGrid1"] = Row(returned, subject).ToString() }, eventTarget: "hlXoa");
        Assert.Equal(0L, site.ServicesScalar("SELECT count(*) FROM hub.vanban WHERE id = @p0", id));
    }

    /// <summary>
    /// Sends an existing outgoing document and its stored file to the Department.
    /// </summary>
    [Fact]
    public async Task UnitSendsAnOutgoingDocumentToTheDepartment()
    {
        string subject = Unique("Văn bản đi gửi Cục");
        long id = Convert.ToInt64(site.Scalar("INSERT INTO vanbandi_garlero (id, soghiso, trichyeu, ngayvanban, loaivanbanid, kynhan) SELECT coalesce(max(id), 0) + 1, '7/QĐ', @p0, '2024-03-05', 1, 'Giám đốc' FROM vanbandi_garlero RETURNING id", subject));
        // The upload folder's year and month match the document date 2024-03-05. The stored path
        // at 162 points to the same place.
        string folder = Path.Combine(site.Root, "src/VOfficeProject/Uploads/VanBanDinqtfile/2024/3");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, $"qd{id}.pdf"), Pdf);
        site.Execute("INSERT INTO vanbandinqtfile (id, vanbanfileid, name, path) SELECT coalesce(max(id), 0) + 1, @p0, @p1, @p2 FROM vanbandinqtfile", id, $"qd{id}.pdf", $"/Uploads/VanBanDinqtfile/2024/3/qd{id}.pdf");
        var b = await site.SignIn("vanthu", "vanthu123");
        Closed(await b.Post(await b.Get("/VBKetNoiCuc/VBGuiCuc_TuVBDi.aspx?Id=" + id), eventTarget: "hlSubmit"));
        // The hub must hold a file row of kind 'den' with the same file name, joined on the text
        // form of the hub id.
        Assert.Equal($"qd{id}.pdf", site.ServicesScalar("SELECT t.name FROM hub.tep t JOIN hub.vanban v ON t.loai = 'den' AND t.vanban_id = v.id::text WHERE v.du_lieu LIKE @p0", "%" + subject + "%"));
    }

    /// <summary>
    /// Submits a document to a leader: the leader list, the signing session, and the saved
    /// approver.
    /// </summary>
    [Fact]
    public async Task SubmitToALeaderRecordsTheApproverAndASigningSession()
    {
        long id = Doc(Unique("Trình duyệt"), 5, "trangthai = 6");
        // Attaches one file record to the document before the form loads.
        site.Execute("INSERT INTO vanbandennqtfile (id, vanbanfileid, name, path) SELECT coalesce(max(id), 0) + 1, @p0, 'a.pdf', '/Uploads/a.pdf' FROM vanbandennqtfile", id);
        var b = await site.SignIn("vanthu", "vanthu123");
        var form = await b.Get("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=" + id);
        Assert.Contains("Trần Lãnh Đạo", form.ById("rcbLD").TextContent);
        string upload = form.Find("#kyso").GetAttribute("data-upload");
        Assert.Contains("/WS/FileUploadHandler.aspx?Id=", upload);
        // The session id is everything after "Id=" in the upload address. Exactly one signing
        // session with type 1 must exist for it.
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM tblkysosession WHERE sessionid = @p0 AND loaivb = 1", upload[(upload.IndexOf("Id=") + 3)..]));
        Closed(await b.Post(form, eventTarget: "hlSubmit"));
        // After submitting, the test expects status 7, lanhdao as approver and "lanhdao;" as the
        // only pending handler.
        Assert.Equal(((short)7, "lanhdao", "lanhdao;"), ((short)Col(id, "trangthai"), (string)Col(id, "nguoipheduyet"), (string)Col(id, "danhsachnguoichuaxuly")));
    }

    /// <summary>
    /// Follows a representative-office document through entry, return by the clerk, correction, and
    /// registration.
    /// </summary>
    [Fact]
    public async Task RepresentativeOfficeEntersAndTheClerkReturnsAndRegisters()
    {
        string subject = Unique("Từ đại diện");
        // Uses a fresh account so the office's list and permissions start from a known user.
        var office = await NewUser("Văn thư đại diện");
        var list = await office.Get("/VBDen/VBTuDaiDien.aspx");
        Assert.Contains("/VBDen/VBTuDaiDien.aspx", list.Html);
        var form = await office.Get("/VBDen/VBTuDaiDien_ThemMoi.aspx");
        // Without an issuer the post must be refused with the missing-issuer message.
        Assert.Contains("Chưa nhập nơi ban hành", (await office.Post(form, new() { ["txtSoVanBanGoc"] = "5/DD" }, eventTarget: "hlSubmit")).Text);
        Closed(await office.Post(form, new() { ["txtSoVanBanGoc"] = "5/DD", ["racNoiGui"] = "Chi cục đại diện", ["txtTrichYeu"] = subject }, eventTarget: "hlSubmit"));
        long id = Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE trichyeu = @p0", subject));
        // The test expects status 66 for an entered document, 77 after the clerk returns it, and
        // 66 again after the office corrects it.
        Assert.Equal((short)66, Col(id, "trangthai"));

        var clerk = await site.SignIn("vanthu", "vanthu123");
        Assert.Contains(subject, (await clerk.Get("/VBDen/VBTuDaiDien.aspx")).Text);
        Closed(await clerk.Post(await clerk.Get("/VBDen/VBTuDaiDien_TraLai.aspx?Id=" + id), new() { ["txtYKienXuLy"] = "Thiếu trang" }, eventTarget: "hlSubmit"));
        Assert.Equal((short)77, Col(id, "trangthai"));
        Assert.Contains("Trả lại", (await office.Get("/VBDen/VBTuDaiDien.aspx")).Text);
        Closed(await office.Post(await office.Get("/VBDen/VBTuDaiDien_CapNhat.aspx?Id=" + id), new() { ["txtTrichYeu"] = subject + " sửa" }, eventTarget: "hlSubmit"));
        Assert.Equal((short)66, Col(id, "trangthai"));

        // The number comes from the incoming register, and the same register counts it.
        var register = await clerk.Get("/VBDen/VBTuDaiDien_VaoSo.aspx?Id=" + id);
        string number = register.ById("txtSoVanBanDen").GetAttribute("value");
        var saved = await clerk.Post(register, eventTarget: "hlSubmit");
        Assert.StartsWith("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=" + id, saved.Url);
        Assert.Equal(((short)6, number), ((short)Col(id, "trangthai"), (string)Col(id, "sovanbanden")));
        Assert.Equal(int.Parse(number), site.Scalar("SELECT sovanban FROM quanly_sovanban WHERE module = 'Văn bản đến' AND year = EXTRACT(YEAR FROM LOCALTIMESTAMP)"));
    }

    /// <summary>
    /// Checks that the seeded office account signs in without a permission redirect and reaches its
    /// list through the menu link text.
    /// </summary>
    [Fact]
    public async Task SeededRepresentativeOfficeClerkReachesItsPagesFromTheMenu()
    {
        var b = site.Browser();
        var home = await b.SignIn("daidien", "daidien123");
        Assert.DoesNotContain("NotPermission", home.Url);
        var list = await b.Get(home.FindAll("a").First(a => a.TextContent == "VB TỪ ĐẠI DIỆN").GetAttribute("href"));
        Assert.Equal("/VBDen/VBTuDaiDien.aspx", list.Url);
        Assert.NotNull(list.ById("hlThemMoi"));
    }

    /// <summary>
    /// An office account deletes a document it has just entered by selecting its row and posting
    /// the delete link.
    /// </summary>
    [Fact]
    public async Task RepresentativeOfficeDeletesItsOwnNewDocument()
    {
        var office = await NewUser("Văn thư đại diện");
        string subject = Unique("Xóa đại diện");
        Closed(await office.Post(await office.Get("/VBDen/VBTuDaiDien_ThemMoi.aspx"), new() { ["txtSoVanBanGoc"] = "6/DD", ["racNoiGui"] = "Chi cục", ["txtTrichYeu"] = subject }, eventTarget: "hlSubmit"));
        var list = await Select(office, await office.Get("/VBDen/VBTuDaiDien.aspx"), subject);
        await office.Post(list, eventTarget: "hlXoa");
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbanden_garlero WHERE trichyeu = @p0", subject));
    }

    /// <summary>
    /// Checks the approved-documents statistics page, its Excel export and its printable page.
    /// </summary>
    [Fact]
    public async Task ApprovedDocumentsStatisticsAndExcelExport()
    {
        string subject = Unique("Đã phê");
        Doc(subject, 5, "nguoipheduyet = 'lanhdao', ghichu = 'Đồng ý'");
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get("/VBDen/ThongKeDaPhe.aspx");
        Assert.Contains(subject, page.Text);
        Assert.Contains("Trần Lãnh Đạo", page.Text);
        var excel = await b.Post(page, eventTarget: "hlXuatExcel");
        // The export is HTML table markup containing the document, not a binary workbook.
        Assert.Contains("<table border=\"1\">", excel.Html);
        Assert.Contains(subject, excel.Html);
        // Both date bounds are today, in yyyy-MM-dd form, which matches the day the document was
        // created.
        var print = await b.Get("/VBDen/KetXuatThongKeDaPhe.aspx?TuNgay=" + DateTime.Today.ToString("yyyy-MM-dd") + "&DenNgay=" + DateTime.Today.ToString("yyyy-MM-dd"));
        Assert.Contains(subject, print.Text);
    }

    /// <summary>
    /// Filters the summary by subject: the matching document appears and the other does not.
    /// </summary>
    [Fact]
    public async Task PrintableSummaryOfIncomingDocuments()
    {
        string subject = Unique("Tổng hợp"), other = Unique("Khác");
        Doc(subject, 5);
        Doc(other, 5);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Post(await b.Get("/VBDen/KetXuatTongHopCYDARIO.aspx"), new() { ["txtTrichYeu"] = subject }, eventTarget: "btnSearch");
        Assert.Contains(subject, page.Text);
        Assert.DoesNotContain(other, page.Text);
        // The result page must still carry the DenNgay date parameter.
        Assert.Contains("DenNgay", page.Text);
    }

    /// <summary>
    /// Both seeded documents are three days overdue. The second arrived a year earlier, so the
    /// default view must leave it out.
    /// </summary>
    [Fact]
    public async Task OverdueStatisticsByMonthAndForAllYears()
    {
        string subject = Unique("Quá hạn tháng"), old = Unique("Quá hạn năm trước");
        Doc(subject, -3);
        Doc(old, -3, "ngayden = LOCALTIMESTAMP - interval '1 year'");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/VBDen/ThongKeQuaHan.aspx");
        Assert.Contains(subject, page.Text);
        Assert.DoesNotContain(old, page.Text);
        // Selects the last option of the year list by its index, which the test expects to include
        // every year. With five options the posted value is "4".
        var all = await b.Post(page, new() { ["rcbYear"] = (page.ById("rcbYear").Children.Length - 1).ToString() }, eventTarget: "rcbYear");
        Assert.Contains(subject, all.Text);
        Assert.Contains(old, all.Text);
        // The event target is the row's view link id with underscores turned into dollar signs,
        // the postback name form. For example, a_b_lnkXem becomes a$b$lnkXem. Both the link and
        // the grid index come from the same row.
        var detail = await b.Post(all, new() { ["RadGrid1"] = Row(all, old).ToString() }, eventTarget: all.FindAll("a[id$=lnkXem]").ElementAt(Row(all, old)).GetAttribute("id").Replace('_', '$'));
        Assert.Contains(old, detail.ById("lblTrichYeu").TextContent);
    }

    /// <summary>
    /// The leader's processing report must list a document the leader oversees together with its
    /// department name.
    /// </summary>
    [Fact]
    public async Task ProcessingStatusReportForTheLeader()
    {
        string subject = Unique("Tình hình");
        Doc(subject, 5, "nguoiphutrach = 'lanhdao', nguoichutri = 'truongphong'");
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get("/VBDen/ThongKeXuLy.aspx");
        Assert.Contains(subject, page.Text);
        Assert.Contains("Văn phòng", page.Text);
    }

    [Fact]
    public async Task ThisWeeksWorkOfTheMainHandlerAndFinishingReportsToTheHub()
    {
        string soon = Unique("Tuần này"), later = Unique("Tuần sau nữa"), docId = Guid.NewGuid().ToString("N");
        // Creates a linked hub document and a recipient entry with status code '01'. The local
        // document refers to it through docid.
        site.ServicesScalar("INSERT INTO hub.lt_vanban (doc_id, from_organ_id, subject, create_date, du_lieu) VALUES (@p0, '000.00.00.G01', @p1, LOCALTIMESTAMP, @p2) RETURNING doc_id",
            docId, soon, $"<LienThongVB><DocId>{docId}</DocId><FromOrganId>000.00.00.G01</FromOrganId><Subject>{soon}</Subject><PromulgationDate>{DateTime.Now:s}</PromulgationDate></LienThongVB>");
        site.ServicesScalar("INSERT INTO hub.lt_noinhan (doc_id, organ_id, ma_trang_thai) VALUES (@p0, '000.00.00.H01', '01') RETURNING doc_id", docId);
        long id = Doc(soon, 3, $"nguoixulychinh = 'truongphong;', nguoichutri = 'truongphong', docid = '{docId}'");
        // Only the document due in three days is expected on this week's list. The one due in
        // twenty days is not.
        Doc(later, 20, "nguoixulychinh = 'truongphong;'");
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDen/TinhHinhXuLyVB.aspx");
        Assert.Contains(soon, page.Text);
        Assert.DoesNotContain(later, page.Text);
        // Finishing the row must set the local status to 3 and change the hub recipient's code to
        // '06'.
        await b.Post(page, new() { ["RadGrid1"] = Row(page, soon).ToString() }, eventTarget: "hlKetThuc");
        Assert.Equal((short)3, Col(id, "trangthai"));
        Assert.Equal("06", site.ServicesScalar("SELECT ma_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0", docId));
    }

    /// <summary>
    /// Checks the user's worklists and the finish-all command, then the clerk's Party and overdue
    /// lists.
    /// </summary>
    [Fact]
    public async Task WorklistsOfTheUserAndFinishingAllInProcess()
    {
        string inProcess = Unique("Đang xử lý"), finished = Unique("Đã kết thúc"), party = Unique("Đảng"), overdue = Unique("Quá hạn");
        // Only the first document lists chuyenvien as currently handling it.
        long a = Doc(inProcess, 10, "danhsachnguoidangxuly = 'chuyenvien;'");
        Doc(finished, 10, "trangthai = 3, danhsachnguoidaxuly = 'chuyenvien;'");
        Doc(party, 10, "isdang = 1");
        Doc(overdue, -1);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        Assert.Contains(inProcess, (await b.Get("/VBDen/VBTatCa.aspx")).Text);
        Assert.Contains(finished, (await b.Get("/VBDen/VBDaKetThuc.aspx")).Text);
        var mine = await b.Get("/VBDen/VBDangXuLy.aspx");
        Assert.Contains(inProcess, mine.Text);
        // Finish-all moves the user into the finished list of each document the user is handling.
        // Afterwards the document leaves the in-process list.
        await b.Post(mine, eventTarget: "lnkHoanThanhTatCa");
        Assert.Equal("chuyenvien;", Col(a, "danhsachnguoidaxuly"));
        Assert.DoesNotContain(inProcess, (await b.Get("/VBDen/VBDangXuLy.aspx")).Text);

        var clerk = await site.SignIn("vanthu", "vanthu123");
        var partyList = await clerk.Get("/VBDen/VBDenDang.aspx");
        Assert.Contains(party, partyList.Text);
        // The Party list must show only documents flagged isdang, not ordinary ones.
        Assert.DoesNotContain(inProcess, partyList.Text);
        Assert.Contains(overdue, (await clerk.Get("/VBDen/VBDaPhe_QuaHan.aspx")).Text);
    }

    /// <summary>
    /// Routes a document to truongphong as main handler in the Văn phòng department. It is shared
    /// as a SQL fragment for Doc and for the theory data below.
    /// </summary>
    const string DepartmentFlow = "luongxuly = '<DocumentElement><TableLuongXuLyVBDen><NodeID>;truongphong;</NodeID><Title>Chủ trì</Title></TableLuongXuLyVBDen></DocumentElement>', phongxuly = 'Văn phòng'";

    [Fact]
    public async Task DepartmentListShowsDocumentsDueWithinEightDaysOnly()
    {
        string soon = Unique("Sắp hạn phòng"), later = Unique("Còn xa phòng");
        // One document is due in seven days and one in nine. Only the first is expected, matching
        // the eight-day window the test name states.
        Doc(soon, 7, DepartmentFlow);
        Doc(later, 9, DepartmentFlow);
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDen/VBSapQuaHanTheoPhong.aspx");
        Assert.Contains(soon, page.Text);
        Assert.DoesNotContain(later, page.Text);
    }

    /// <summary>
    /// Each case seeds a document that the given list shows to the given user, then presses that
    /// row's star.
    /// </summary>
    [Theory]
    [InlineData("ThongKeQuaHan", "vanthu", -3, null)]
    [InlineData("VBDaPhe_QuaHan", "vanthu", -3, null)]
    [InlineData("VBDenDang", "vanthu", 5, "isdang = 1")]
    [InlineData("TinhHinhXuLyVB", "truongphong", 3, "nguoixulychinh = 'truongphong;'")]
    [InlineData("VBSapQuaHanTheoPhong", "truongphong", 7, DepartmentFlow)]
    [InlineData("VBDangXuLy", "truongphong", 10, "danhsachnguoidangxuly = 'truongphong;'")]
    public async Task TheStarTakesOffOnlyTheUsersOwnEntry(string list, string user, int due, string set)
    {
        string subject = Unique("Đánh dấu");
        // A star entry "x" + user is seeded first. It ends with the user's name but belongs to
        // someone else.
        long id = Doc(subject, due, $"vanbandanhdau = 'x{user};'" + (set == null ? "" : ", " + set));
        var b = await site.SignIn(user, user + "123");
        // Arguments are evaluated left to right, so b.Last is read only after the list page has
        // been fetched.
        await b.Post(await b.Get($"/VBDen/{list}.aspx"), button: Star(b.Last, subject));
        // The other entry must stay, and the user's own entry is appended: "xvanthu;" becomes
        // "xvanthu;vanthu;".
        Assert.Equal($"x{user};{user};", Col(id, "vanbandanhdau"));
    }

    [Fact]
    public async Task SelectingADocumentMarksItRead()
    {
        string first = Unique("Đọc một"), second = Unique("Đọc hai");
        long a = Doc(first, 10, "danhsachnguoidangxuly = 'truongphong;'"), c = Doc(second, 10, "danhsachnguoidangxuly = 'truongphong;'");
        var b = await site.SignIn("truongphong", "truongphong123");
        var page = await b.Get("/VBDen/VBDangXuLy.aspx");
        // Selects whichever of the two documents is not in the first row. Afterwards both must
        // record truongphong among their viewers.
        await Select(b, page, Row(page, first) == 0 ? second : first);
        Assert.Contains("truongphong;", (string)Col(a, "danhsachnguoixem"));
        Assert.Contains("truongphong;", (string)Col(c, "danhsachnguoixem"));
    }

    [Fact]
    public async Task BulkStatusUpdateOfSeveralDocuments()
    {
        long a = Doc(Unique("Nhiều một"), 10, "danhsachnguoichuaxuly = 'chuyenvien;'"), c = Doc(Unique("Nhiều hai"), 10, "danhsachnguoichuaxuly = 'chuyenvien;'");
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        // The ids are passed as a comma-separated list with a trailing comma.
        var page = await b.Get($"/VBDen/VBChuaGiaoXuLy_XuLyAll.aspx?AllId={a},{c},");
        Closed(await b.Post(page, new() { ["rcbTrangThaiXuLy"] = "1", ["txtYKienXuLy"] = "Không thuộc thẩm quyền" }, eventTarget: "hlSubmit"));
        // Both documents must move chuyenvien to the not-handling list and leave the pending list
        // empty. The opinion text is added to the document's opinions.
        Assert.Equal(("chuyenvien;", "chuyenvien;", ""), ((string)Col(a, "danhsachnguoikhongxuly"), (string)Col(c, "danhsachnguoikhongxuly"), (string)Col(a, "danhsachnguoichuaxuly")));
        Assert.Contains("Không thuộc thẩm quyền", (string)Col(c, "ykienxuly"));
    }

    [Fact]
    public async Task BulkForwardOfSeveralDocuments()
    {
        long a = Doc(Unique("Chuyển một"), 10, "nguoipheduyet = 'lanhdao'"), c = Doc(Unique("Chuyển hai"), 10, "nguoipheduyet = 'lanhdao'");
        long other = Doc(Unique("Chuyển của người khác"), 10, "nguoipheduyet = 'truongphong'");
        var b = await site.SignIn("lanhdao", "lanhdao123");
        // The third id belongs to a document whose approver is truongphong, so the signed-in
        // leader does not handle it.
        var page = await b.Get($"/VBDen/VBChuaXuLy_ChuyenXuLyAll.aspx?AllId={a},{c},{other}");
        // Finds the department tree checkbox whose label contains Lê Trưởng Phòng.
        var head = page.FindAll("input[name$=rtvUserByPhongBan][type=checkbox]").First(i => i.ParentElement.TextContent.Contains("Lê Trưởng Phòng"));
        // Picks the role radio value ending in "$rdCT". It is posted with the add command so the
        // checked person is added in that role.
        string chuTri = page.FindAll("input[name=VaiTro]").Select(i => i.GetAttribute("value")).First(v => v.EndsWith("$rdCT"));
        // The tree field is posted twice, first empty and then with the checkbox value. The grid
        // must then show the person with the main-handler label.
        page = await b.Post(page, new() { ["VaiTro"] = chuTri }, eventTarget: "hlThemCB", lists: new() { ["rtvUserByPhongBan"] = ["", head.GetAttribute("value")] });
        Assert.Contains("Lê Trưởng Phòng - TP(Chủ trì)", page.Text);
        Closed(await b.Post(page, new() { ["txtYKienXuLy"] = "Giao phòng" }, eventTarget: "hlSubmit"));
        // Each forwarded document must name truongphong as main handler, with Văn phòng as
        // department and as the only pending handler.
        foreach (long id in new[] { a, c })
            Assert.Equal(("truongphong", "Văn phòng", "truongphong;"), ((string)Col(id, "nguoichutri"), (string)Col(id, "phongxuly"), (string)Col(id, "danhsachnguoichuaxuly")));
        // A document the user does not handle is left as it was.
        Assert.Equal("<DocumentElement />", Col(other, "vbdlog"));
        // The other document keeps its empty log and gets no pending handler.
        Assert.Null(Col(other, "danhsachnguoichuaxuly"));
    }
}
