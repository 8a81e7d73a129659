/*
 * Checks the site's sign-in, landing, refusal and sign-out behaviour through browsers that the
 * shared fixture creates, asserting on final URLs, redirect targets and page text.
 */
using Xunit;

namespace Office.Tests;

[Collection("site")]
public class ShellTests(SiteFixture site)
{
    [Fact]
    public async Task ClerkSignsInAndLandsOnHisFirstMenuPage()
    {
        var b = site.Browser();
        var page = await b.SignIn("vanthu", "vanthu123");
        Assert.DoesNotContain("/SignIn.aspx", page.Url);
        // Read without following, so the redirect target can be checked in Location.
        var landing = await b.Get("/Default.aspx", follow: false);
        Assert.Equal("/VBNoiBo/VBMoiNhap.aspx", landing.Location);
    }

    [Theory]
    [InlineData("vanthu", "wrong", "không đúng")]
    [InlineData("", "vanthu123", "chưa nhập")]
    public async Task BadSignInStaysOnTheSignInPageWithItsMessage(string user, string password, string message)
    {
        // One case gives a wrong password and the other an empty user name; both must leave the
        // browser on the sign-in page and show that row's text.
        var page = await site.Browser().SignIn(user, password);
        Assert.StartsWith("/SignIn.aspx", page.Url);
        Assert.Contains(message, page.Text);
    }

    [Fact]
    public async Task UserWhoseGroupsGiveNoMenuRowLandsOnNotPermission()
    {
        // The fixture's SignIn already asserts that sign-in succeeded, so a failure here points at
        // the landing rule, not at the credentials.
        var b = await site.SignIn("admin", "admin123");
        var page = await b.Get("/Default.aspx");
        Assert.Equal("/NotPermission.html", page.Url);
    }

    [Fact]
    public async Task AfterSignOutASignedInPageSendsBackToSignIn()
    {
        var b = await site.SignIn("vanthu", "vanthu123");
        await b.Get("/SignIn.aspx?Logout=1");
        // Not followed, so the assertion sees the redirect itself rather than the page it leads
        // to.
        var page = await b.Get("/Default.aspx", follow: false);
        Assert.Contains("/SignIn.aspx", page.Location);
    }
}
