/*
 * Drives the site end to end for the exchange with other agencies. Each test first puts a message
 * into the shared hub by posting a SOAP call as the sending unit's account. It then signs in as a
 * clerk, walks the exchange pages with the Browser and Page helpers, and checks both the site's
 * own tables (site.Scalar) and the hub's tables (Hubs). SendEdoc and Register carry most tests:
 * SendEdoc posts the EdXML and looks up the hub DocId by its unique subject, and Register posts
 * the registration form and reads back the local row by that DocId. The signing tests instead seed
 * rows and a file directly and post to the upload handler without a session cookie.
 */
using System.Text;
using Xunit;

namespace Office.Tests;

/// <summary>
/// The exchange with other agencies through the hub (/LienThong, the hub stand-in on 127.0.0.1:8091, shared by
/// every run: documents are told apart by unique subjects), and the upload of signed files (/WS/FileUploadHandler.aspx).
/// </summary>
[Collection("site")]
public class ExchangeTests(SiteFixture site)
{
    /// <summary>
    /// Organ ids as the hub stores them. Unit is the receiving side when cuc sends and Department
    /// when cangvu sends, and the log and recipient queries filter on these values.
    /// </summary>
    const string Unit = "000.00.00.H01", Department = "000.00.00.G01";
    /// <summary>
    /// Appends the first 8 hex digits of a new GUID, so "Lấy lại" becomes something like "Lấy lại
    /// 3f9a0c1b". The hub store is shared by every run, and every lookup by subject or file name
    /// relies on this to find exactly one row.
    /// </summary>
    static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// A random number in 1000..999998 (Next's upper bound is exclusive) followed by a notation.
    /// SendEdoc splits the code at '/' into Number and Notation, so any code passed to it must
    /// contain a slash.
    /// </summary>
    static string Code() => Random.Shared.Next(1000, 999999) + "/CHHVN-VP";

    /// <summary>Calls a web method of the hub as a unit's account (cuc: the Department, cangvu: this unit).</summary>
    static async Task<string> Hub(string account, string method, string parameters)
    {
        // The credentials travel in the SOAP header, and the password is always the account name
        // followed by 123. The method name sets both the body element and the SOAPAction header
        // below, so this one call shape serves every hub web method.
        string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Header>" +
            $"<AuthHeader xmlns=\"http://fensatro.com.vn/\"><Username>{account}</Username><Password>{account}123</Password></AuthHeader></soap:Header>" +
            $"<soap:Body><{method} xmlns=\"http://fensatro.com.vn/\">{parameters}</{method}></soap:Body></soap:Envelope>";
        using var http = new HttpClient();
        var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:8091/WS/wsDonViNgoai.asmx") { Content = new StringContent(body, Encoding.UTF8, "text/xml") };
        request.Headers.Add("SOAPAction", $"\"http://fensatro.com.vn/{method}\"");
        // The body is read whatever the HTTP status. The check below only looks for the text true
        // anywhere in the answer, so a hub call that does not answer true fails the calling test
        // right here.
        string answer = await (await http.SendAsync(request)).Content.ReadAsStringAsync();
        Assert.Contains("true", answer);
        return answer;
    }

    /// <summary>A unit sends an EdXML message with one attachment to another through the hub; returns the hub's DocId of it.</summary>
    async Task<string> SendEdoc(string subject, string code = "12/CHHVN-VP", DateTime? date = null, string more = "", string file = "cong van.pdf",
        string from = "cuc", string to = Unit)
    {
        // Gives every attachment a unique name but keeps the .pdf extension, so "cong van.pdf"
        // becomes, for example, "cong van 1a2b3c4d.pdf". Later tests match these names by the
        // prefix "cong van " or "thay the ".
        file = Unique(file.Replace(".pdf", "")) + ".pdf";
        // The attachment content is the text "%PDF " plus the subject, Base64-encoded, so a stored
        // copy can later be compared with that exact text. The recipient name depends on whether
        // to equals Unit. date defaults to today. more is spliced in just before DocumentId, which
        // gets a fresh GUID on every call.
        string edoc = $"<edXML><ToList><To><OrganId>{to}</OrganId><OrganName>{(to == Unit ? "Cảng vụ" : "Cục")}</OrganName></To></ToList>" +
            $"<Code><Number>{code.Split('/')[0]}</Number><Notation>{code.Split('/')[1]}</Notation></Code>" +
            $"<Promulgation><Place>Hà Nội</Place><Date>{date ?? DateTime.Today:yyyy-MM-dd}T00:00:00</Date></Promulgation>" +
            $"<Document><Type>1</Type><Name>Công văn</Name></Document><Subject><Value>{subject}</Value></Subject>" +
            "<SignerInfo><FullName>Nguyễn Cục Trưởng</FullName><Position>Cục trưởng</Position></SignerInfo><OtherInfo><Priority>1</Priority></OtherInfo>" +
            $"{more}<DocumentId><Value>{Guid.NewGuid():N}</Value></DocumentId>" +
            $"<AttachmentEncoded><Attachment FileName=\"{file}\" OriginalName=\"{file}\">{Convert.ToBase64String(Encoding.UTF8.GetBytes("%PDF " + subject))}</Attachment></AttachmentEncoded></edXML>";
        // The whole EdXML is Base64-encoded into the content parameter under a fixed file name.
        // Hub has already asserted success by the time the DocId is read below.
        await Hub(from, "LT_SendEdoc", $"<isSend>true</isSend><fileName>x.edxml</fileName><content>{Convert.ToBase64String(Encoding.UTF8.GetBytes(edoc))}</content>");
        // The hub assigns the DocId, so the only handle the test has on the message is its unique
        // subject.
        return (string)site.ServicesScalar("SELECT doc_id FROM hub.lt_vanban WHERE subject = @p0", subject);
    }

    /// <summary>
    /// Sends scalar queries through site.ServicesScalar, which is where the hub.* tables are read
    /// in these tests.
    /// </summary>
    object Hubs(string sql, params object[] values) => site.ServicesScalar(sql, values);

    /// <summary>The index of the grid row of a hub document.</summary>
    static string Row(Page page, string docId) =>
        page.FindAll("tr[data-keys]").ToList().FindIndex(tr => tr.GetAttribute("data-keys") == "{\"DocId\":\"" + docId + "\"}").ToString();

    /// <summary>
    /// Inputs hold their text in the value attribute and labels in their content, so the value is
    /// tried first and the element text is the fallback.
    /// </summary>
    static string Value(Page page, string id) => page.ById(id).GetAttribute("value") ?? page.ById(id).TextContent;

    /// <summary>The clerk registers the hub document in the incoming book; returns the row's id.</summary>
    async Task<long> Register(Browser b, string docId, Dictionary<string, string> set = null, Dictionary<string, (string, byte[])> files = null)
    {
        // follow: false keeps the redirect response so its Location can be checked; a successful
        // registration redirects to the approval page. set overrides form fields and files adds
        // uploads; with neither, the form is posted as the page filled it.
        var page = await b.Post(await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId), set ?? new(), eventTarget: "hlSubmit", files: files, follow: false);
        Assert.StartsWith("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=", page.Location);
        // The new local row is found by the hub DocId it stores in docid.
        return Convert.ToInt64(site.Scalar("SELECT id FROM vanbanden_garlero WHERE docid = @p0", docId));
    }

    /// <summary>
    /// Both documents share one unique key, so the search narrows the grid to exactly these two.
    /// Selecting the second must show its details and add cangvu to its viewer list on the hub. The
    /// first, never selected, keeps an empty list.
    /// </summary>
    [Fact]
    public async Task ListTheIncomingHubDocumentsAndOpenOne()
    {
        string key = Unique("Đến liên thông");
        string first = await SendEdoc(key + " một"), second = await SendEdoc(key + " hai");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LienThong/LTBVBDen.aspx");
        Assert.Contains(page.FindAll("a"), a => a.GetAttribute("href") == "/LienThong/LTBVBDen.aspx");
        Assert.NotNull(page.ById("hlVaoSo"));
        page = await b.Post(page, new() { ["txtSearchKey"] = key }, button: "btnSearch");
        Assert.Equal(2, page.FindAll("tr[data-keys]").Count());
        page = await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, second));
        Assert.Equal(key + " hai", page.ById("lblTrichYeu").TextContent);
        Assert.Equal("Cục", page.ById("lblNoiBanHanh").TextContent);
        Assert.Equal("Đã đến", page.ById("lblTrangThai").TextContent);
        // The attachment link points at the hub's Files path rather than at a copy on the site.
        Assert.Contains("http://127.0.0.1:8091/Files/", page.ById("lblDinhKem").InnerHtml);
        Assert.Equal("cangvu;", Hubs("SELECT danh_sach_nguoi_xem FROM hub.lt_noinhan WHERE doc_id = @p0", second));
        Assert.Equal("", Hubs("SELECT danh_sach_nguoi_xem FROM hub.lt_noinhan WHERE doc_id = @p0", first));
    }

    /// <summary>
    /// A specialist account is sent to the no-permission page. follow: false keeps that redirect
    /// visible instead of loading the target page.
    /// </summary>
    [Fact]
    public async Task OnlyTheClerksOfficeReachesTheIncomingExchangeList()
    {
        var page = await (await site.SignIn("chuyenvien", "chuyenvien123")).Get("/LienThong/LTBVBDen.aspx", follow: false);
        Assert.Equal("/NotPermission.html", page.Location);
    }

    [Fact]
    public async Task RegisterAHubDocumentInTheBookWithItsFiles()
    {
        // The registration page prefills from the hub message: the original code, the sender and
        // the document type. The incoming number is proposed by the site and must become the
        // year's counter of the incoming book once saved.
        string subject = Unique("Vào sổ liên thông"), code = Code();
        string docId = await SendEdoc(subject, code);
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId);
        Assert.Equal(code, Value(page, "txtSoVanBanGoc"));
        Assert.Equal("Cục", Value(page, "txtNoiGui"));
        Assert.Equal("Công văn", page.ById("rcbLoaiVanBan").QuerySelector("option[selected]").TextContent.Trim());
        string number = Value(page, "txtSoVanBanDen");
        string local = Unique("phieu trinh") + ".pdf";
        // cbIsSyncLTB is switched on and one local file is uploaded beside the hub attachment, so
        // the saved document must end up with both files.
        long id = await Register(b, docId, new() { ["cbIsSyncLTB"] = "on" }, new() { ["rauFiles"] = (local, Encoding.UTF8.GetBytes("%PDF")) });
        Assert.Equal(code, site.Scalar("SELECT soghiso FROM vanbanden_garlero WHERE id = @p0", id));
        // The proposed number is consumed: after the save, the book's counter for the current year
        // equals it.
        Assert.Equal(int.Parse(number), site.Scalar("SELECT sovanban FROM quanly_sovanban WHERE module = 'Văn bản đến' AND year = @p0", DateTime.Now.Year));
        // Excluding the uploaded name leaves the file copied from the hub. Its content is read
        // from the site folder by the stored relative path and must be the "%PDF " + subject text
        // that SendEdoc encoded.
        string path = (string)site.Scalar("SELECT path FROM vanbandennqtfile WHERE vanbanfileid = @p0 AND name <> @p1", id, local);
        Assert.Equal("%PDF " + subject, File.ReadAllText(Path.Combine(site.Root, "src/VOfficeProject" + path)));
        string log = (string)site.Scalar("SELECT vbdlog FROM vanbanden_garlero WHERE id = @p0", id);
        Assert.Contains(Path.GetFileName(path), log);
        Assert.Contains(local, log);
        // Registration also changes the recipient's state on the hub, which must then read 03.
        Assert.Equal("03", Hubs("SELECT ma_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0", docId));
    }

    [Fact]
    public async Task RegisteringWithoutAnIncomingNumberIsRefused()
    {
        string docId = await SendEdoc(Unique("Thiếu số đến"), Code());
        var b = await site.SignIn("vanthu", "vanthu123");
        // Only the incoming number is emptied; every other field keeps the value the page filled
        // in.
        var page = await b.Post(await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId), new() { ["txtSoVanBanDen"] = "" }, eventTarget: "hlSubmit");
        Assert.Contains("Chưa nhập số văn bản đến", page.Text);
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM vanbanden_garlero WHERE docid = @p0", docId));
    }

    /// <summary>
    /// After Register, reopening the form shows the already-registered notice and no save link, so
    /// the same hub document cannot be booked twice.
    /// </summary>
    [Fact]
    public async Task OpeningADocumentAlreadyRegisteredOffersNoSave()
    {
        string docId = await SendEdoc(Unique("Đã vào sổ"), Code());
        var b = await site.SignIn("vanthu", "vanthu123");
        await Register(b, docId);
        var page = await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId);
        Assert.Contains("Văn bản này đã được vào sổ", page.Text);
        Assert.Null(page.ById("hlSubmit"));
    }

    /// <summary>
    /// Both messages share one code and one issue date; the second adds BussinessDocType 3 and a
    /// new file. Saving on the update page must move the new DocId, subject and files onto the same
    /// row. It must leave the handler groups as they were and keep the registration opinion
    /// alongside the new update opinion.
    /// </summary>
    [Fact]
    public async Task UpdateARegisteredDocumentFromTheReplacementTheHubSendsKeepingTheEarlierOpinions()
    {
        // Issued last December, registered this year: the update still finds it.
        string code = Code(), subject = Unique("Thay thế liên thông");
        var issued = new DateTime(DateTime.Now.Year - 1, 12, 20);
        string first = await SendEdoc(Unique("Bản đầu"), code, issued);
        var b = await site.SignIn("vanthu", "vanthu123");
        long id = await Register(b, first);
        // Captured before the update so the test can show that the update leaves the assigned
        // handlers untouched.
        string handlers = (string)site.Scalar("SELECT nhomxulytiep FROM vanbanden_garlero WHERE id = @p0", id);
        string second = await SendEdoc(subject, code, issued, "<Bussiness><BussinessDocType>3</BussinessDocType></Bussiness>", "thay the.pdf");
        var page = await b.Get("/LienThong/LTVBDen_CapNhat.aspx?Id=" + second);
        // The new DocId is not stored on the site yet, so finding the earlier id here shows the
        // page matched the earlier registration through the message itself.
        Assert.Equal(id.ToString(), Value(page, "txtId"));
        Assert.Contains("CloseAndRebind()", (await b.Post(page, eventTarget: "hlSubmit")).Html);
        Assert.Equal(second, site.Scalar("SELECT docid FROM vanbanden_garlero WHERE id = @p0", id));
        Assert.Equal(subject, site.Scalar("SELECT trichyeu FROM vanbanden_garlero WHERE id = @p0", id));
        Assert.Equal(handlers, site.Scalar("SELECT nhomxulytiep FROM vanbanden_garlero WHERE id = @p0", id));
        string opinions = (string)site.Scalar("SELECT ykienxuly FROM vanbanden_garlero WHERE id = @p0", id);
        Assert.Contains("Vào sổ văn bản đến từ trục liên thông", opinions);
        Assert.Contains("Cập nhật văn bản đến từ trục liên thông", opinions);
        // The attachment names of the row, joined by commas, must begin with the replacement's
        // file, for example "thay the 1a2b3c4d.pdf".
        Assert.StartsWith("thay the ", (string)site.Scalar("SELECT string_agg(name, ',') FROM vanbandennqtfile WHERE vanbanfileid = @p0", id));
    }

    /// <summary>
    /// The refusal option is chosen and the status change is posted as its own postback before the
    /// reason is submitted. The hub log must then hold status 02 from Unit to Department with that
    /// reason. The registration page must then refuse to book the document.
    /// </summary>
    [Fact]
    public async Task SendAStatusBackToTheHub()
    {
        string docId = await SendEdoc(Unique("Từ chối liên thông")), reason = Unique("Không đúng thẩm quyền");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LienThong/LTBVBDen_CapNhatTrangThai.aspx?Id=" + docId);
        Assert.Equal("Cục", page.ById("lblDonViGui").TextContent);
        // The option value is read from the page rather than written in the test, so the test
        // follows whatever value the page gives that status.
        string refuse = page.ById("rcbTrangThaiXuLy").QuerySelectorAll("option").First(o => o.TextContent.Trim() == "Từ chối tiếp nhận").GetAttribute("value");
        page = await b.Post(page, new() { ["rcbTrangThaiXuLy"] = refuse }, eventTarget: "rcbTrangThaiXuLy");
        page = await b.Post(page, new() { ["txtDescription"] = reason }, eventTarget: "hlSubmit");
        Assert.Contains("CloseAndRebind()", page.Html);
        // The log row is matched on every field at once, so an entry written in the reverse
        // direction, from Department to Unit, would not count.
        Assert.Equal("02", Hubs("SELECT status_code FROM hub.lt_log WHERE doc_id = @p0 AND description = @p1 AND from_organ_id = @p2 AND to_organ_id = @p3", docId, reason, Unit, Department));
        // A refused document is not registered before it is accepted.
        page = await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId);
        Assert.Contains("đã từ chối tiếp nhận", page.Text);
        Assert.Null(page.ById("hlSubmit"));
    }

    /// <summary>
    /// After cuc asks for the document back through LT_YeuCauLayLaiVBDi, the status page must offer
    /// exactly the two options checked below, in that order. Registration must be blocked with the
    /// recall notice.
    /// </summary>
    [Fact]
    public async Task ADocumentItsSenderAsksBackIsAnsweredBeforeItIsRegistered()
    {
        string docId = await SendEdoc(Unique("Cục lấy lại"));
        // The request names Unit both as toOrganId and as maDinhDanh; the empty elements are sent
        // as empty parameters.
        await Hub("cuc", "LT_YeuCauLayLaiVBDi", $"<docId>{docId}</docId><description>Lấy lại</description><department /><staff /><mobile /><email />" +
            $"<toOrganId>{Unit}</toOrganId><maDinhDanh>{Unit}</maDinhDanh><updatedBy>Văn thư Cục</updatedBy>");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LienThong/LTBVBDen_CapNhatTrangThai.aspx?Id=" + docId);
        Assert.Equal(new[] { "Từ chối tiếp nhận", "Đã tiếp nhận" }, page.ById("rcbTrangThaiXuLy").QuerySelectorAll("option").Select(o => o.TextContent.Trim()));
        page = await b.Get("/LienThong/LTBVBDen_VaoSo.aspx?Id=" + docId);
        Assert.Contains("được yêu cầu lấy lại", page.Text);
        Assert.Null(page.ById("hlSubmit"));
    }

    /// <summary>
    /// The direction is reversed here: cangvu sends to the Department, and cuc then reports status
    /// 03 with a unique note. The site's hub log page must show a row with that note, naming the
    /// Department and the staff who updated it.
    /// </summary>
    [Fact]
    public async Task ViewTheHubsReceiveStatusLog()
    {
        string subject = Unique("Gửi Cục"), note = Unique("Cục đã tiếp nhận");
        string docId = await SendEdoc(subject, from: "cangvu", to: Department);
        await Hub("cuc", "LT_CapNhatTrangThaiVBDen", $"<docId>{docId}</docId><description>{note}</description><department>Văn phòng Cục</department>" +
            "<staff>Văn thư Cục</staff><mobile>0240000000</mobile><email>vanthu.cuc@localhost</email><statusCode>03</statusCode><statusName>Đã tiếp nhận</statusName><updatedBy>Văn thư Cục</updatedBy>");
        var page = await (await site.SignIn("vanthu", "vanthu123")).Get("/LienThong/LTBLogs.aspx");
        // The row is picked by the unique note, because the shared log holds entries from every
        // run.
        var row = page.FindAll("tr").First(tr => tr.TextContent.Contains(note));
        Assert.Contains(Department, row.TextContent);
        Assert.Contains("Văn thư Cục", row.TextContent);
    }

    /// <summary>
    /// Two outgoing documents to the Department end in different states: this unit recalls the
    /// first, and cuc reports status 03 on the second. The grid must label them differently. The
    /// detail of the recalled one must mark its recipient with the recall state and list the
    /// renamed attachment.
    /// </summary>
    [Fact]
    public async Task ListOutgoingDocumentsAndTheirDeliveryStatus()
    {
        string key = Unique("Đi liên thông");
        string first = await SendEdoc(key + " một", from: "cangvu", to: Department), second = await SendEdoc(key + " hai", from: "cangvu", to: Department);
        // Only docId, description and toOrganId are passed; no contact fields are sent with this
        // recall.
        await Hub("cangvu", "LT_YeuCauLayLaiVBDi", $"<docId>{first}</docId><description>Lấy lại</description><toOrganId>{Department}</toOrganId>");
        await Hub("cuc", "LT_CapNhatTrangThaiVBDen", $"<docId>{second}</docId><statusCode>03</statusCode><statusName>Đã tiếp nhận</statusName>");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Post(await b.Get("/LienThong/LTBVBDi.aspx"), new() { ["txtSearchKey"] = key }, button: "btnSearch");
        var rows = page.FindAll("tr[data-keys]").ToList();
        Assert.Equal(2, rows.Count);
        // Row gives each document's own position, so each label is checked on the right row
        // whatever order the grid uses.
        Assert.Contains("Không thành công", rows[int.Parse(Row(page, first))].TextContent);
        Assert.Contains("Hoàn thành", rows[int.Parse(Row(page, second))].TextContent);
        Assert.NotNull(page.ById("hlLayLai"));
        page = await b.Post(page, eventTarget: "RadGrid1", eventArgument: "Select$" + Row(page, first));
        Assert.Equal(key + " một", page.ById("lblTrichYeu").TextContent);
        // The recipient tree shows the unit name followed by its state in parentheses, and the
        // state sits inside a strong element.
        Assert.Contains("Cục(Yêu cầu lấy lại)", page.ById("rtvDonViNhan").TextContent);
        Assert.Equal("Yêu cầu lấy lại", page.ById("rtvDonViNhan").QuerySelector("strong").TextContent);
        Assert.Contains("cong van ", page.ById("lblDinhKem").TextContent);
    }

    [Fact]
    public async Task AskARecipientToGiveAnOutgoingDocumentBack()
    {
        string docId = await SendEdoc(Unique("Lấy lại"), from: "cangvu", to: Department), reason = Unique("Sai số liệu");
        var b = await site.SignIn("vanthu", "vanthu123");
        var page = await b.Get("/LienThong/LTBVBDi_LayLaiVBDV.aspx?Id=" + docId);
        Assert.Equal("Cục", page.ById("rcbDonViNhan").QuerySelector("option").TextContent.Trim());
        Assert.Contains("CloseAndRebind()", (await b.Post(page, new() { ["txtDescription"] = reason }, eventTarget: "hlSubmit")).Html);
        Assert.Equal("13", Hubs("SELECT ma_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0 AND organ_id = @p1", docId, Department));
        Assert.Equal("13", Hubs("SELECT status_code FROM hub.lt_log WHERE doc_id = @p0 AND description = @p1", docId, reason));
    }

    /// <summary>
    /// Seeds an outgoing document and its file directly, then publishes it from the preview page.
    /// The hub must store the code and an OtherPriority element in the EdXML, and a file record
    /// under the same name. That file is fetched back over HTTP and compared with what was written.
    /// </summary>
    [Fact]
    public async Task SendAnOutgoingDocumentToTheHubAsAnEdXmlMessage()
    {
        string subject = Unique("Phát hành liên thông"), name = Guid.NewGuid().ToString("N") + ".pdf";
        // The id is MAX(id) + 1, or 1 on an empty table through COALESCE.
        long id = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbandi_garlero"));
        // tolist holds the recipients as JSON with the Department's organ id. documentid is "H01."
        // followed by the id, for example H01.42 for id 42.
        site.Execute("INSERT INTO vanbandi_garlero (id, trichyeu, soghiso, sovanbandi, ngayvanban, loaivanbanid, domatid, dokhanid, kynhan, steeringtype, bussinessdoctype, paper, isdang, documentid, tolist) " +
            "VALUES (@p0, @p1, '57/QĐ-CVHP', '57', @p2, 14, 1, 2, 'Trần Lãnh Đạo', 1, 0, 0, 0, @p3, @p4)", id, subject, DateTime.Today, "H01." + id,
            "[{\"OrganId\":\"" + Department + "\",\"OrganName\":\"Cục\"}]");
        // The file goes under the site's upload folder, and the row stores its path from the site
        // root with a leading slash.
        Directory.CreateDirectory(Path.Combine(site.Root, "src/VOfficeProject/Uploads/VanBanDinqtfile/test"));
        File.WriteAllText(Path.Combine(site.Root, "src/VOfficeProject/Uploads/VanBanDinqtfile/test", name), "%PDF " + subject);
        site.Execute("INSERT INTO vanbandinqtfile (id, vanbanfileid, name, path) VALUES ((SELECT COALESCE(MAX(id), 0) + 1 FROM vanbandinqtfile), @p0, @p1, @p2)",
            id, name, "/Uploads/VanBanDinqtfile/test/" + name);
        var b = await site.SignIn("vanthu", "vanthu123");
        Assert.Contains("CloseAndRebind()", (await b.Post(await b.Get("/LienThong/LTBPhatHanhPreview.aspx?Id=" + id), eventTarget: "hlSubmit")).Html);
        // The hub row is found by the unique subject together with the sender Unit.
        string docId = (string)Hubs("SELECT doc_id FROM hub.lt_vanban WHERE subject = @p0 AND from_organ_id = @p1", subject, Unit);
        Assert.Equal("57/QĐ-CVHP", Hubs("SELECT code FROM hub.lt_vanban WHERE doc_id = @p0", docId));
        // The stored EdXML is checked as raw text for the priority element.
        Assert.Contains("<OtherPriority>1</OtherPriority>", (string)Hubs("SELECT du_lieu FROM hub.lt_vanban WHERE doc_id = @p0", docId));
        string path = (string)Hubs("SELECT path FROM hub.tep WHERE vanban_id = @p0 AND name = @p1", docId, name);
        using var http = new HttpClient();
        // The hub path is appended to the hub's base address. The served text must equal what was
        // written above, so the file reached the hub unchanged.
        Assert.Equal("%PDF " + subject, await http.GetStringAsync("http://127.0.0.1:8091" + path));
    }

    /// <summary>A registered incoming document with one file, and a signing session on that file ending at the given time.</summary>
    (string session, string file) SigningSession(DateTime end)
    {
        // Seeds, in order, a document row, a file row belonging to it, a signing session on that
        // file (loaivb 1, signstatus 2, given end time) and the PDF on disk. Each id is the next
        // free MAX + 1. It returns the session id and the absolute file path so callers can
        // compare the file before and after an upload.
        long id = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbanden_garlero"));
        long fileId = Convert.ToInt64(site.Scalar("SELECT COALESCE(MAX(id), 0) + 1 FROM vanbandennqtfile"));
        string name = Guid.NewGuid().ToString("N") + ".pdf", session = Guid.NewGuid().ToString(), file = Path.Combine(site.Root, "src/VOfficeProject/Uploads/VanBanDennqtfile/test", name);
        site.Execute("INSERT INTO vanbanden_garlero (id, trichyeu) VALUES (@p0, @p1)", id, Unique("Ký số"));
        site.Execute("INSERT INTO vanbandennqtfile (id, vanbanfileid, name, path) VALUES (@p0, @p1, @p2, @p3)", fileId, id, name, "/Uploads/VanBanDennqtfile/test/" + name);
        // endtime is what the upload tests vary: 30 minutes ahead for a live session, one minute
        // back for an expired one.
        site.Execute("INSERT INTO tblkysosession (sessionid, fileid, loaivb, signstatus, endtime) VALUES (@p0, @p1, 1, 2, @p2)", session, fileId, end);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // The file starts as OutgoingAppTests.Pdf(), the reference the tests compare against
        // afterwards.
        File.WriteAllBytes(file, OutgoingAppTests.Pdf());
        return (session, file);
    }

    /// <summary>The signing tool posts the signed file without the user's cookie.</summary>
    async Task<string> Upload(string session)
    {
        // A fresh HttpClient carries no cookies, so the handler has only the session id in the
        // query to go on.
        using var http = new HttpClient();
        // The form field is named uploadfile, and the content is a short fixed text.
        var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("%PDF đã ký")), "uploadfile", "signed.pdf" } };
        return await (await http.PostAsync(site.BaseUrl + "/WS/FileUploadHandler.aspx?Id=" + session, form)).Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Runs the shell script in the site root as the signing tool. It receives the session, the
    /// file's URL on the site and a signer name, and its standard output is the handler's JSON
    /// answer. Afterwards the file on disk must differ from the original, and the owning document's
    /// signstatus must read 2.
    /// </summary>
    [Fact]
    public async Task ReceiveAFileSignedOnTheUsersMachine()
    {
        var (session, file) = SigningSession(DateTime.Now.AddMinutes(30));
        // The tool on the user's machine, played by stubs/SignTool/sign.sh: fetch, stamp through the signing service, post.
        var tool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("bash",
            $"stubs/SignTool/sign.sh {session} {site.BaseUrl}/Uploads/VanBanDennqtfile/test/{Path.GetFileName(file)} \"Người ký\"")
            { WorkingDirectory = site.Root, RedirectStandardOutput = true });
        // Output is read to the end before waiting for exit, so a full output pipe cannot block
        // the script.
        string answer = await tool.StandardOutput.ReadToEndAsync();
        await tool.WaitForExitAsync();
        Assert.Contains("\"Status\":true", answer);
        Assert.NotEqual(OutgoingAppTests.Pdf(), File.ReadAllBytes(file));
        Assert.Equal(2, site.Scalar("SELECT v.signstatus FROM tblkysosession s JOIN vanbandennqtfile f ON f.id = s.fileid JOIN vanbanden_garlero v ON v.id = f.vanbanfileid WHERE s.sessionid = @p0", session));
    }

    /// <summary>
    /// An expired session and a random unknown one must both get the expiry message. The file must
    /// stay as it was, and the expired session row must be gone afterwards.
    /// </summary>
    [Fact]
    public async Task AnUploadWithAnUnknownOrExpiredSessionIsRefused()
    {
        var (session, file) = SigningSession(DateTime.Now.AddMinutes(-1));
        Assert.Contains("Phiên giao dịch đã quá hạn", await Upload(session));
        Assert.Contains("Phiên giao dịch đã quá hạn", await Upload(Guid.NewGuid().ToString()));
        Assert.Equal(OutgoingAppTests.Pdf(), File.ReadAllBytes(file));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblkysosession WHERE sessionid = @p0", session));
    }
}
