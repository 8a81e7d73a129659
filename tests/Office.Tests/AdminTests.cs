/*
 * Drives the administration pages and a few other pages through the Browser as a signed-in user,
 * then checks the outcome in the database through the site fixture's Scalar and Execute. Most
 * tests create their own rows under names from Unique, so rows from other tests in the shared
 * "site" collection don't disturb them. Rows are made either through the page's own dialog, which
 * Save fills and submits, or by SQL with id set to max(id) + 1. Each result is checked both in the
 * page text and in the tables. A dialog's save counts as successful when its reply contains
 * "CloseAndRebind();".
 */
using Xunit;

namespace Office.Tests;

/// <summary>The administration pages (categories, users, groups, roles, settings) and the pages filed with them.</summary>
[Collection("site")]
public class AdminTests(SiteFixture site)
{
    /// <summary>
    /// An 11-character name: "t" plus the first 10 hex digits of a GUID in "N" format (32 digits,
    /// no hyphens), for example "t3f9a1c0b2d".
    /// </summary>
    static string Unique() => "t" + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// The table and column are put into the SQL text and only the value is a parameter. The count
    /// comes back as a long, so callers compare it with 1 or 0.
    /// </summary>
    long Count(string table, string column, string value) => (long)site.Scalar($"SELECT count(*) FROM {table} WHERE {column} = @p0", value);

    /// <summary>Opens a dialog, fills the boxes (ThuTu gets 1, the others the text) and clicks Lưu.</summary>
    static async Task<Page> Save(Browser b, string url, string fields, string text, Dictionary<string, string> more = null)
    {
        // Turns "txtMa txtName txtThuTu" with text "tX" into txtMa=tX, txtName=tX and txtThuTu=1,
        // because the order box needs a number.
        var set = fields.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToDictionary(f => f, f => f == "txtThuTu" ? "1" : text);
        // Entries in more are applied last, so they override the defaults just set or add other
        // fields.
        foreach (var kv in more ?? new()) set[kv.Key] = kv.Value;
        // The dialog is fetched first so that Post can send back every field of its form, raising
        // the hlSubmit link's postback.
        return await b.Post(await b.Get(url), set, eventTarget: "hlSubmit");
    }

    /// <summary>
    /// Fetches the list page, then posts the search box with the btnSearch button clicked; the page
    /// returned is the filtered list.
    /// </summary>
    static async Task<Page> Search(Browser b, string list, string key) =>
        await b.Post(await b.Get(list), new() { ["txtSearchKey"] = key }, button: "btnSearch");

    /// <summary>
    /// Each row gives the page, its dialog URLs ("ae", "detail" or a literal "add|edit" pair), the
    /// column that stores the saved name, and the space-separated ids of the boxes to fill.
    /// </summary>
    [Theory]
    [InlineData("DM_CapGui", "ae", "tencapgui", "txtMa txtName txtThuTu")]
    [InlineData("DM_CapKy", "ae", "tencapky", "txtMa txtName txtThuTu")]
    [InlineData("DM_ChucVu", "ae", "tenchucvu", "txtMa txtName txtThuTu")]
    [InlineData("DM_CoQuanGuiVB", "ae", "tencoquandonvi", "txtMa txtName txtThuTu txtTenNguoiLienHe")]
    [InlineData("DM_CoQuanNhanVB", "ae", "tencoquandonvi", "txtMa txtName txtThuTu txtTenNguoiLienHe")]
    [InlineData("DM_LaiXe", "detail", "tenlaixe", "txtMa txtName txtThuTu")]
    [InlineData("DM_LinhVuc", "ae", "tenlinhvuc", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiCongViec", "ae", "tenloaicongviec", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiGiaoBan", "DM_LoaiGiaoBant_Add.aspx|DM_LoaiGiaoBan_Edit.aspx?Id=", "tenloaigiaoban", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiHoSo", "ae", "tenloaihoso", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiSoPhatHanh", "detail", "tenloaisophathanh", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiSoVanBan", "ae", "tenloaisovanban", "txtMa txtName txtThuTu")]
    [InlineData("DM_LoaiVanBan", "ae", "tenloaivanban", "txtMa txtName txtThuTu")]
    [InlineData("DM_NhomCong", "ae", "ten", "txtMa txtName txtThuTu")]
    [InlineData("DM_NhomCongViec", "DM_NhomCongViec_Add.aspx|DM_NhomCongViec_Add.aspx?Id=", "tennhomcongviec", "txtName")]
    [InlineData("DM_PhongBan", "DM_PhongBan_Add.aspx?idx=add|DM_PhongBan_Add.aspx?idx=edit&Id=", "tenphongban", "txtMa txtName txtThuTu")]
    [InlineData("DM_PhongHop", "detail", "tenphonghop", "txtMa txtName txtThuTu")]
    [InlineData("DM_Role", "detail", "ten", "txtMa txtName txtThuTu")]
    [InlineData("DM_DoKhan", "ae", "tendokhan", "txtMa txtName txtThuTu")]
    [InlineData("DM_DoMat", "ae", "tendomat", "txtMa txtName txtThuTu")]
    [InlineData("DM_HangHangKhong", "detail", "tenhanghangkhong", "txTenHang txtDienThoai txtThuTu")]
    [InlineData("DM_TinhThanh", "detail", "tentinhthanh", "txtMa txtName txtThuTu")]
    [InlineData("DM_HinhThucChuyen", "ae", "tenhinhchucchuyen", "txtMa txtThuTu")]
    [InlineData("DM_KieuGiaoBan", "ae", "tenkieugiaoban", "txtMa txtName txtThuTu")]
    [InlineData("DM_KyHieuChamCong", "ae", "ten", "txtMa txtName")]
    [InlineData("ManualSettings", "ManualSetting_Detail.aspx?idx=add|ManualSetting_Detail.aspx?idx=edit&Id=", "ten", "txtMa txtName txtThuTu")]
    public async Task CategoryPageAddsEditsSearchesAndDeletes(string page, string dialogs, string column, string fields)
    {
        // The table is the page name in lower case, except ManualSettings, whose table is
        // manualsetting.
        string table = page == "ManualSettings" ? "manualsetting" : page.ToLowerInvariant();
        // For example, DM_LaiXe with "detail" gives "DM_LaiXe_Detail.aspx?idx=add" and
        // "DM_LaiXe_Detail.aspx?idx=edit&Id="; the row id is appended to the second URL later.
        string[] urls = (dialogs == "ae" ? $"{page}_Add.aspx|{page}_Edit.aspx?Id=" : dialogs == "detail" ? $"{page}_Detail.aspx?idx=add|{page}_Detail.aspx?idx=edit&Id=" : dialogs).Split('|');
        var b = await site.SignIn("admin", "admin123");
        // A second row, c, is saved so the test can show that the search leaves it out and the
        // delete leaves it in place.
        string a = Unique(), c = Unique();
        foreach (var text in new[] { a, c })
            Assert.Contains("CloseAndRebind();", (await Save(b, "/Admin/" + urls[0], fields, text)).Html);
        // Exactly one row proves the add saved the text into the expected column, once.
        Assert.Equal(1, Count(table, column, a));

        // Edit: the dialog shows the row and saves the new name.
        int id = (int)site.Scalar($"SELECT id FROM {table} WHERE {column} = @p0", a);
        // Takes the first box that is not txtMa, such as txtName or txTenHang. For
        // DM_HinhThucChuyen the fields are "txtMa txtThuTu", so txtMa is the box whose value lands
        // in the name column.
        string nameField = fields.Split(' ').First(f => f != "txtMa" || page == "DM_HinhThucChuyen");
        var edit = await b.Get($"/Admin/{urls[1]}{id}");
        // The edit dialog must show the stored value in the box before anything is changed.
        Assert.Equal(a, edit.ById(nameField).GetAttribute("value"));
        // Only the name box is set; every other field is posted back with the value the dialog
        // showed.
        Assert.Contains("CloseAndRebind();", (await b.Post(edit, new() { [nameField] = a + "x" }, eventTarget: "hlSubmit")).Html);
        Assert.Equal(1, Count(table, column, a + "x"));

        // The search narrows the list; deleting the row found removes only that row.
        var list = await Search(b, $"/Admin/{page}.aspx", a);
        Assert.Contains(a + "x", list.Text);
        Assert.DoesNotContain(c, list.Text);
        // Grid row 0 is the only row the search left, a + "x", so deleting it must not touch c.
        list = await b.Post(list, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        Assert.Equal(0, Count(table, column, a + "x"));
        Assert.Equal(1, Count(table, column, c));
    }

    [Theory]
    [InlineData("DM_Module", "ma", "ten")]
    [InlineData("DM_Quy", "maquy", "tenquy")]
    [InlineData("DM_TaiLieu", "matailieu", "tentailieu")]
    [InlineData("DM_TheLoai", "matheloai", "tentheloai")]
    public async Task ListOnlyCategoryPageSearchesAndDeletes(string page, string code, string name)
    {
        // These pages have no add dialog, so rows are inserted directly. coalesce makes the first
        // id 1 when the table is empty, and the code and name columns both hold the text.
        string table = page.ToLowerInvariant(), a = Unique(), c = Unique();
        foreach (var text in new[] { a, c })
            site.Execute($"INSERT INTO {table} (id, {code}, {name}) SELECT coalesce(max(id), 0) + 1, @p0, @p0 FROM {table}", text);
        var b = await site.SignIn("admin", "admin123");
        var list = await Search(b, $"/Admin/{page}.aspx", a);
        Assert.Contains(a, list.Text);
        Assert.DoesNotContain(c, list.Text);
        await b.Post(list, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        Assert.Equal(0, Count(table, name, a));
        Assert.Equal(1, Count(table, name, c));
    }

    [Fact]
    public async Task DeletingSeveralSelectedRowsRemovesExactlyThose()
    {
        string key = Unique();
        // Three rows share one code, key, and have the names key0, key1 and key2. The count by
        // code afterwards shows how many of them survive.
        for (int i = 0; i < 3; i++)
            site.Execute("INSERT INTO dm_capgui (id, macapgui, tencapgui, thutu, trangthai) SELECT coalesce(max(id), 0) + 1, @p0, @p1, 1, 1 FROM dm_capgui", key, key + i);
        var b = await site.SignIn("admin", "admin123");
        var list = await Search(b, "/Admin/DM_CapGui.aspx", key);
        // Orders the three names by where they appear in the list and keeps the middle one,
        // because grid rows 0 and 2 are the ones ticked.
        string kept = new[] { "0", "1", "2" }.Select(i => key + i).OrderBy(n => list.Text.IndexOf(n)).ElementAt(1);
        // lists sends RadGrid1 twice, once per ticked row, as a browser posts several ticked rows.
        await b.Post(list, eventTarget: "hlXoa", lists: new() { ["RadGrid1"] = ["0", "2"] });
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM dm_capgui WHERE macapgui = @p0", key));
        Assert.Equal(1, Count("dm_capgui", "tencapgui", kept));
    }

    [Fact]
    public async Task RequiredFieldLeftEmptyIsRefusedWithThePageMessage()
    {
        var b = await site.SignIn("admin", "admin123");
        string phone = Unique();
        // The name box txTenHang is left out, so only the phone and order are filled and the
        // required name stays empty.
        var page = await Save(b, "/Admin/DM_HangHangKhong_Detail.aspx?idx=add", "txtDienThoai txtThuTu", phone);
        Assert.Contains("Bạn chưa nhập đủ các mục *", page.Text);
        // Nothing may be stored under the phone that was entered, which shows the refusal saved no
        // row.
        Assert.Equal(0, Count("dm_hanghangkhong", "sodienthoaidatve", phone));
    }

    [Fact]
    public async Task SeededDepartmentsAreOfferedAsParents()
    {
        var page = await (await site.SignIn("admin", "admin123")).Get("/Admin/DM_PhongBan_Add.aspx?idx=add");
        // The select's name ends with rcbPhongBanCha because naming containers prefix it, so the
        // suffix selector finds it.
        var parents = page.FindAll("select[name$=rcbPhongBanCha] option").Select(o => o.TextContent.Trim()).ToList();
        Assert.Contains("Văn phòng", parents);
        Assert.Contains("Lãnh đạo Cảng vụ", parents);
    }

    [Fact]
    public async Task AgencyEditRemovesTheParentWhenNoneIsChosen()
    {
        var b = await site.SignIn("admin", "admin123");
        string parent = Unique(), child = Unique();
        await Save(b, "/Admin/DM_CoQuanNhanVB_Add.aspx", "txtMa txtName txtThuTu txtTenNguoiLienHe", parent);
        int parentId = (int)site.Scalar("SELECT id FROM dm_coquannhanvb WHERE tencoquandonvi = @p0", parent);
        var add = await b.Get("/Admin/DM_CoQuanNhanVB_Add.aspx");
        // The option's position in the parent list, as a string, is the value posted for
        // rcbDonViCha.
        string index = add.FindAll("select[name$=rcbDonViCha] option").Select((o, i) => (o, i)).First(x => x.o.TextContent.Trim() == parent).i.ToString();
        await b.Post(add, new() { ["txtMa"] = child, ["txtName"] = child, ["txtThuTu"] = "1", ["txtTenNguoiLienHe"] = child, ["rcbDonViCha"] = index }, eventTarget: "hlSubmit");
        // The cast to int fails here unless a row exists with the child's name and the new
        // parent's id.
        int id = (int)site.Scalar("SELECT id FROM dm_coquannhanvb WHERE tencoquandonvi = @p0 AND parentid = @p1", child, parentId);
        // Posting option 0 as the parent is expected to clear parentid on save.
        await b.Post(await b.Get("/Admin/DM_CoQuanNhanVB_Edit.aspx?Id=" + id), new() { ["rcbDonViCha"] = "0" }, eventTarget: "hlSubmit");
        Assert.Null(site.Scalar("SELECT parentid FROM dm_coquannhanvb WHERE id = @p0", id));
    }

    async Task<string> AddUser(Browser admin, string password, Dictionary<string, string> more = null, Dictionary<string, string[]> lists = null)
    {
        string account = Unique();
        // The defaults fill the name, the password and its confirmation with the same value, and
        // pick the first position, 0, in the position and department lists.
        var set = new Dictionary<string, string> { ["txtTenNguoiDung"] = "Người " + account, ["txtPasword"] = password, ["txtPassword2"] = password, ["rlChucVu"] = "0", ["rlPhongBan"] = "0" };
        foreach (var kv in more ?? new()) set[kv.Key] = kv.Value;
        var page = await admin.Get("/Admin/Users_Add.aspx");
        // The account is set after the caller's extras, so it is always the unique name that gets
        // returned.
        set["txtTenTaiKhoan"] = account;
        Assert.Contains("CloseAndRebind();", (await admin.Post(page, set, eventTarget: "hlSubmit", lists: lists)).Html);
        return account;
    }

    [Fact]
    public async Task AdminAddsAUserWhoSignsInWithThePasswordGiven()
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "pw1");
        Assert.Equal(1, Count("users", "account", account));
        // The department value stored for the new directory entry is expected to end with a ";"
        // separator.
        Assert.EndsWith(";", (string)site.Scalar("SELECT phongban FROM danhba WHERE madanhba = @p0", account));
        Assert.Contains(account, (await Search(admin, "/Admin/Users.aspx", account)).Text);
        // A fresh Browser has no cookies, so only the new account's own sign-in counts. Landing
        // anywhere but SignIn.aspx means success.
        var page = await site.Browser().SignIn(account, "pw1");
        Assert.DoesNotContain("SignIn.aspx", page.Url);
    }

    [Fact]
    public async Task UnitAccountKeepsEveryTickedUnit()
    {
        var admin = await site.SignIn("admin", "admin123");
        string[] units = { Unique(), Unique() };
        foreach (var u in units) await Save(admin, "/Admin/DM_CoQuanNhanVB_Add.aspx", "txtMa txtName txtThuTu txtTenNguoiLienHe", u);
        var add = await admin.Get("/Admin/Users_Add.aspx");
        var labels = add.FindAll("[id$=rlDVTrucThuoc] label").Select(l => l.TextContent.Trim()).ToList();
        // Each unit's position among the rlDVTrucThuoc labels is posted under rlDVTrucThuoc, one
        // value per ticked unit.
        string account = await AddUser(admin, "pw1", new() { ["cbIsUnit"] = "on" }, new() { ["rlDVTrucThuoc"] = units.Select(u => labels.IndexOf(u).ToString()).ToArray() });
        // Both units must be stored in congty, in tick order, each followed by ";", for example
        // "tA;tB;".
        Assert.Equal(units[0] + ";" + units[1] + ";", site.Scalar("SELECT congty FROM danhba WHERE madanhba = @p0", account));
    }

    [Fact]
    public async Task AdminEditsAUserGivesHimANewPasswordAndDeletesHim()
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "pw1");
        var edit = await admin.Get("/Admin/Users_Edit.aspx?Id=" + account);
        await admin.Post(edit, new() { ["txtTenNguoiDung"] = "Tên mới " + account, ["txtPasword"] = "pw2", ["txtPassword2"] = "pw2" }, eventTarget: "hlSubmit");
        Assert.Equal("Tên mới " + account, site.Scalar("SELECT hovaten FROM danhba WHERE madanhba = @p0", account));
        // After the change, the old password gets the refusal message and the new one signs in.
        Assert.Contains("không đúng", (await site.Browser().SignIn(account, "pw1")).Text);
        Assert.DoesNotContain("SignIn.aspx", (await site.Browser().SignIn(account, "pw2")).Url);
        // An account without a sign-in entry gets one with the password set here.
        site.Execute("DELETE FROM membership_users WHERE username = @p0", account);
        // The edit is posted with only the password boxes changed; the sign-in with pw3 shows a
        // sign-in entry exists again.
        await admin.Post(await admin.Get("/Admin/Users_Edit.aspx?Id=" + account), new() { ["txtPasword"] = "pw3", ["txtPassword2"] = "pw3" }, eventTarget: "hlSubmit");
        Assert.DoesNotContain("SignIn.aspx", (await site.Browser().SignIn(account, "pw3")).Url);

        var list = await Search(admin, "/Admin/Users.aspx", account);
        await admin.Post(list, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        // Deleting from the list must remove the account from danhba, users and membership_users.
        Assert.Equal(0, Count("danhba", "madanhba", account));
        Assert.Equal(0, Count("users", "account", account));
        Assert.Equal(0, Count("membership_users", "username", account));

        // An account whose user row is gone is not opened for editing.
        account = await AddUser(admin, "pw1");
        // Only the users row is removed, leaving the other rows of the account in place.
        site.Execute("DELETE FROM users WHERE account = @p0", account);
        Assert.EndsWith("/SignIn.aspx", (await admin.Get("/Admin/Users_Edit.aspx?Id=" + account)).Url);
    }

    [Fact]
    public async Task LockedUserIsShownLockedAndCannotSignInUntilUnlocked()
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "pw1");
        // The lock is set directly in the membership table, so the list page and the sign-in must
        // both read it from there.
        site.Execute("UPDATE membership_users SET is_locked_out = 1 WHERE username = @p0", account);
        Assert.Contains("Bị khóa", (await Search(admin, "/Admin/Users.aspx", account)).Text);
        Assert.Contains("Tài khoản đã bị khóa", (await site.Browser().SignIn(account, "pw1")).Text);

        var edit = await admin.Get("/Admin/Users_Edit.aspx?Id=" + account);
        Assert.True(edit.Find("input[name$=cbIsLock]").HasAttribute("checked"));
        // A null value removes cbIsLock from the post, which is how an unticked check box is sent.
        await admin.Post(edit, new() { ["cbIsLock"] = null }, eventTarget: "hlSubmit");
        Assert.DoesNotContain("Bị khóa", (await Search(admin, "/Admin/Users.aspx", account)).Text);
        Assert.DoesNotContain("SignIn.aspx", (await site.Browser().SignIn(account, "pw1")).Url);
    }

    [Fact]
    public async Task AdminSetsTheGroupsOfAUser()
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "pw1");
        var page = await admin.Get("/Admin/Users_UsersGoups.aspx?Id=" + account);
        var labels = page.FindAll("[id$=RadListBox1] label").Select(l => l.TextContent.Trim()).ToList();
        // The group labels are expected to start with the group name and a hyphen. Their positions
        // are the values posted for the list.
        int clerk = labels.FindIndex(l => l.StartsWith("Văn thư-")), leader = labels.FindIndex(l => l.StartsWith("Lãnh đạo-"));
        Assert.Contains("CloseAndRebind();", (await admin.Post(page, eventTarget: "hlSubmit", lists: new() { ["RadListBox1"] = [clerk.ToString(), leader.ToString()] })).Html);
        // Exactly two membership rows must join the account to the groups Văn thư and Lãnh đạo.
        Assert.Equal(2L, site.Scalar("SELECT count(*) FROM usersgroups ug JOIN users u ON u.id = ug.userid JOIN groups g ON g.id = ug.groupid WHERE u.account = @p0 AND g.name IN ('Văn thư', 'Lãnh đạo')", account));
    }

    [Fact]
    public async Task AdminAddsEditsGroupWithItsRolesAndMembersThenDeletesIt()
    {
        var b = await site.SignIn("admin", "admin123");
        string name = Unique();
        await Save(b, "/Admin/Groups_Add.aspx", "txtName txtDesciption", name);
        int id = (int)site.Scalar("SELECT id FROM groups WHERE name = @p0", name);
        await b.Post(await b.Get("/Admin/Groups_Edit.aspx?Id=" + id), new() { ["txtDesciption"] = "mô tả mới" }, eventTarget: "hlSubmit");
        Assert.Contains("mô tả mới", (await b.Get("/Admin/Groups_Detail.aspx?Id=" + id)).Text);

        // Ticks the first role in the list, position 0, so exactly one rolesgroups row is
        // expected.
        await b.Post(await b.Get("/Admin/Groups_Roles.aspx?Id=" + id), new() { ["RadListBox1"] = "0" }, eventTarget: "hlSubmit");
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM rolesgroups WHERE groupid = @p0", id));
        // The member is added by SQL; the members page must then show the name the assertion
        // names.
        site.Execute("INSERT INTO usersgroups (userid, groupid) VALUES (5, @p0)", id);
        Assert.Contains("Phạm Chuyên Viên", (await b.Get("/Admin/Groups_Users.aspx?Id=" + id)).Text);

        var list = await Search(b, "/Admin/Groups.aspx", name);
        // Apart from occurrences of the full phrase "Quản trị hệ thống", the search result must
        // not contain "Quản trị".
        Assert.DoesNotContain("Quản trị", list.Text.Replace("Quản trị hệ thống", ""));
        await b.Post(list, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        Assert.Equal(0, Count("groups", "name", name));
    }

    [Fact]
    public async Task AdminAddsEditsAndDeletesARole()
    {
        var b = await site.SignIn("admin", "admin123");
        string name = Unique();
        await Save(b, "/Admin/Roles_Add.aspx", "txtName txtDesciption", name);
        int id = (int)site.Scalar("SELECT id FROM roles WHERE name = @p0", name);
        await b.Post(await b.Get("/Admin/Roles_Edit.aspx?Id=" + id), new() { ["txtDesciption"] = "mô tả mới" }, eventTarget: "hlSubmit");
        Assert.Contains("mô tả mới", (await b.Get("/Admin/Roles_Detail.aspx?Id=" + id)).Text);
        var list = await Search(b, "/Admin/Roles.aspx", name);
        await b.Post(list, new() { ["RadGrid1"] = "0" }, eventTarget: "hlXoa");
        Assert.Equal(0, Count("roles", "name", name));
    }

    [Theory]
    [InlineData("/ChangePass.aspx")]
    [InlineData("/ChangePassword.aspx")]
    public async Task UserChangesHisPasswordThenSignsInWithTheNewOne(string url)
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "old");
        var b = await site.SignIn(account, "old");
        // Each URL gets the current password, the new one and its confirmation, then the btnSubmit
        // button is clicked.
        var page = await b.Post(await b.Get(url), new() { ["txtPassword"] = "old", ["txtNewPassword"] = "new", ["txtNewPasswordComfirm"] = "new" }, button: "btnSubmit");
        // A successful change ends on SignIn.aspx; the new password then has to work in a fresh
        // Browser.
        Assert.StartsWith("/SignIn.aspx", page.Url);
        Assert.DoesNotContain("SignIn.aspx", (await site.Browser().SignIn(account, "new")).Url);
    }

    [Fact]
    public async Task WrongCurrentPasswordLeavesThePasswordUnchanged()
    {
        var admin = await site.SignIn("admin", "admin123");
        string account = await AddUser(admin, "old");
        var b = await site.SignIn(account, "old");
        var page = await b.Post(await b.Get("/ChangePass.aspx"), new() { ["txtPassword"] = "bad", ["txtNewPassword"] = "new", ["txtNewPasswordComfirm"] = "new" }, button: "btnSubmit");
        // With a wrong current password the page reports failure, and the old password still signs
        // in.
        Assert.Contains("không thành công", page.Text);
        Assert.DoesNotContain("SignIn.aspx", (await site.Browser().SignIn(account, "old")).Url);
    }

    [Fact]
    public async Task UserOutsideAdministratorsOpeningAnAdminPageIsSentToSignIn()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        // Redirects are not followed here, so the Location header of the first reply shows where
        // the user is sent.
        var page = await b.Get("/Admin/Users.aspx", follow: false);
        Assert.Contains("/SignIn.aspx", page.Location);
    }

    [Fact]
    public async Task WorkModuleEntrySendsToNotPermissionWhileTheWorkMenuHasNoRows()
    {
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        // The Url is the final path after the redirects were followed.
        Assert.Equal("/NotPermission.html", (await b.Get("/CongViec/Default.aspx")).Url);
    }

    [Fact]
    public async Task LeadersCalendarShowsEachLeadersDayByTab()
    {
        string leader = Unique(), today = Unique(), tomorrow = Unique();
        // No coalesce is used here, so danhba must already hold rows for max(id) + 1 to give an
        // id.
        site.Execute("INSERT INTO danhba (id, madanhba, hovaten, chucvu, phongban, thutu, trangthai) SELECT max(id) + 1, @p0, @p0, '2#Giám đốc;', '8#Lãnh đạo Cảng vụ;', 0, 1 FROM danhba", leader);
        foreach (var (day, title) in new[] { (0, today), (1, tomorrow) })
            site.Execute("INSERT INTO lichcongtac (id, ngay, tenlanhdao, chitiet) SELECT coalesce(max(id), 0) + 1, current_date + @p0, @p1, @p2 FROM lichcongtac", day, leader,
                $"<DocumentElement><Details><ID>{Guid.NewGuid()}</ID><TieuDe>{title}</TieuDe><Gio>9</Gio><Phut>5</Phut></Details></DocumentElement>");
        // The details of each calendar entry hold the hour 9 and minute 5, so the page is expected
        // to show "09:05 - " before the title.
        var b = await site.SignIn("lanhdao", "lanhdao123");
        var page = await b.Get("/LichCongTac/Default.aspx");
        Assert.Contains("09:05 - " + today, page.Text);
        Assert.DoesNotContain(tomorrow, page.Text);
        // The range label ends six days after today, a seven-day span starting today.
        Assert.Contains(DateTime.Today.AddDays(6).ToString("dd/MM/yyyy"), page.ById("lblDenNgay").TextContent);
        Assert.NotNull(page.ById("hlQuanLyLichLamViec"));
        // Raises the day tab strip's postback with argument "1", which shows the next day's
        // entries.
        page = await b.Post(page, eventTarget: "rtsLichTheoNgay", eventArgument: "1");
        Assert.Contains("09:05 - " + tomorrow, page.Text);
    }

    [Fact]
    public async Task CarBookingIsRequestedListedAndApprovedWithVehicleAndDriver()
    {
        string title = Unique(), car = Unique(), driver = Unique();
        site.Execute("INSERT INTO dm_xedicongtac (id, tenxe, thutu, trangthai) SELECT coalesce(max(id), 0) + 1, @p0, 0, 1 FROM dm_xedicongtac", car);
        site.Execute("INSERT INTO dm_laixe (id, tenlaixe, thutu, trangthai) SELECT coalesce(max(id), 0) + 1, @p0, 0, 1 FROM dm_laixe", driver);
        var b = await site.SignIn("chuyenvien", "chuyenvien123");
        const string dialog = "/QuanLyNghiepVu/LichXeCongTac/Detail.aspx";
        var form = await b.Get(dialog + "?idx=add");
        var fields = new Dictionary<string, string> { ["txtNoiDungHop"] = "", ["rdpBatDau"] = DateTime.Today.ToString("yyyy-MM-dd"), ["rdpKetThuc"] = DateTime.Today.ToString("yyyy-MM-dd"),
            ["rcbTuNgayGio"] = "10" /* index of "9", after "--" and "0".."8" */, ["txtDiemDon"] = "Cảng", ["txtDiemDen"] = "Sở", ["rntSoNguoiDi"] = "3" };
        // The first post leaves txtNoiDungHop empty and must be refused with the check message.
        // The same form is then posted again with the title filled in.
        Assert.Contains("Vui lòng kiểm tra", (await b.Post(form, fields, eventTarget: "hlSubmit")).Text);
        fields["txtNoiDungHop"] = title;
        Assert.Contains("CloseAndRebind();", (await b.Post(form, fields, eventTarget: "hlSubmit")).Html);
        // Option 10 of the start-hour list is expected to store 9 o'clock today, and a new request
        // has trangthai 0.
        int id = (int)site.Scalar("SELECT id FROM datxe WHERE ten = @p0 AND nguoidatxe = 'chuyenvien' AND trangthai = 0 AND tungay = current_date + interval '9 hours'", title);
        Assert.Contains(title, (await b.Get("/QuanLyNghiepVu/LichXeCongTac.aspx")).Text);

        // The requester may not open the approval view and is sent to NotPermission.html; the
        // leader can open it.
        Assert.Equal("/NotPermission.html", (await b.Get($"{dialog}?idx=approved&Id={id}")).Url);
        var leader = await site.SignIn("lanhdao", "lanhdao123");
        var approve = await leader.Get($"{dialog}?idx=approved&Id={id}");
        // Gives the position of an option by its text, or -1 when it is absent.
        int Index(string combo, string text) => approve.FindAll($"select[name$={combo}] option").Select(o => o.TextContent.Trim()).ToList().IndexOf(text);
        // Posts the car and driver by their positions, with status option 2.
        await leader.Post(approve, new() { ["rcbXe"] = Index("rcbXe", car).ToString(), ["rcbLaiXe"] = Index("rcbLaiXe", driver).ToString(), ["rcbTrangThai"] = "2" }, eventTarget: "hlSubmit");
        // The row must now have trangthai 2 and be linked to the inserted car and driver by their
        // ids.
        Assert.Equal(2, site.Scalar("SELECT d.trangthai FROM datxe d JOIN dm_xedicongtac x ON x.id = d.xeid JOIN dm_laixe l ON l.id = d.laixeid WHERE d.id = @p0 AND x.tenxe = @p1 AND l.tenlaixe = @p2", id, car, driver));
    }

    [Fact]
    public async Task CarListOffersEditAndApprovalToTheClerkAlone()
    {
        string title = Unique();
        site.Execute("INSERT INTO datxe (id, ten, tungay, denngay, nguoidatxe, trangthai) SELECT coalesce(max(id), 0) + 1, @p0, now(), now(), 'chuyenvien', 0 FROM datxe", title);
        // Signs in with the user name plus "123" as the password and returns the text of the grid
        // row holding the test's request.
        async Task<string> Row(string user) => (await (await site.SignIn(user, user + "123")).Get("/QuanLyNghiepVu/LichXeCongTac.aspx")).FindAll("tr[id*=RadGrid1_i]").First(r => r.TextContent.Contains(title)).TextContent;
        // The requester's row must not offer Duyệt, while the vanthu user's view of the same row
        // must offer it.
        Assert.DoesNotContain("Duyệt", await Row("chuyenvien"));
        Assert.Contains("Duyệt", await Row("vanthu"));
    }
}
