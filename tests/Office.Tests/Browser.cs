using System.Net;
using System.Net.Http.Headers;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;

namespace Office.Tests;

/// <summary>A page as the browser got it: its final URL, status, HTML and parsed document.</summary>
public sealed class Page
{
    public string Url { get; init; }
    public HttpStatusCode Status { get; init; }
    public string Html { get; init; }
    public string Location { get; init; }
    public IHtmlDocument Doc { get; init; }
    public string Text => Doc.Body?.TextContent ?? "";
    public IElement Find(string selector) => Doc.QuerySelector(selector);
    public IEnumerable<IElement> FindAll(string selector) => Doc.QuerySelectorAll(selector);
    /// <summary>The element whose id ends with the server id (ids are prefixed by naming containers).</summary>
    public IElement ById(string id) => Doc.QuerySelectorAll("[id]").FirstOrDefault(e => e.Id == id || e.Id.EndsWith("_" + id));
}

/// <summary>
/// Drives the site the way a browser does: cookies, redirects followed by hand, and WebForms postbacks
/// that send back every field of the page's form with the values a test sets.
/// </summary>
public sealed class Browser
{
    readonly HttpClient http;
    readonly string baseUrl;
    public Page Last { get; private set; }

    public Browser(string baseUrl)
    {
        this.baseUrl = baseUrl;
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        { Timeout = TimeSpan.FromMinutes(3) };
    }

    public async Task<Page> Get(string path, bool follow = true) => await Send(new HttpRequestMessage(HttpMethod.Get, Absolute(path)), follow);

    /// <summary>Calls a page method ([WebMethod]) the way client script does: a JSON body, the JSON answer in Html.</summary>
    public async Task<Page> PostJson(string path, string json) => await Send(new HttpRequestMessage(HttpMethod.Post, Absolute(path))
        { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") }, false);

    string Absolute(string path) => path.StartsWith("http") ? path : baseUrl + (path.StartsWith("/") ? path : "/" + path);

    async Task<Page> Send(HttpRequestMessage request, bool follow)
    {
        for (int hops = 0; ; hops++)
        {
            var response = await http.SendAsync(request);
            string html = await response.Content.ReadAsStringAsync();
            var location = response.Headers.Location;
            if (follow && location != null && (int)response.StatusCode / 100 == 3 && hops < 10)
            {
                request = new HttpRequestMessage(HttpMethod.Get, new Uri(request.RequestUri, location));
                continue;
            }
            Last = new Page
            {
                Url = request.RequestUri.PathAndQuery, Status = response.StatusCode, Html = html,
                Location = location?.ToString(), Doc = new HtmlParser().ParseDocument(html),
            };
            return Last;
        }
    }

    /// <summary>All fields a browser would post for the page's form, with the defaults the page shows.</summary>
    public static Dictionary<string, string> Fields(Page page)
    {
        var fields = new Dictionary<string, string>();
        var form = page.Doc.Forms.FirstOrDefault() ?? throw new InvalidOperationException("No form on " + page.Url + "\n" + page.Html);
        foreach (var e in form.Elements)
        {
            string name = e.GetAttribute("name");
            if (string.IsNullOrEmpty(name) || e.HasAttribute("disabled")) continue;
            switch (e)
            {
                case IHtmlInputElement input:
                    string type = (input.Type ?? "text").ToLowerInvariant();
                    if (type is "submit" or "button" or "image" or "file" or "reset") break;
                    if ((type is "checkbox" or "radio") && !input.IsChecked) break;
                    // A check box or radio without a value attribute posts "on", as browsers do.
                    fields[name] = (type is "checkbox" or "radio") && !input.HasAttribute("value") ? "on" : input.Value ?? "";
                    break;
                case IHtmlSelectElement select:
                    var chosen = select.Options.Where(o => o.IsSelected).ToList();
                    if (chosen.Count == 0 && select.Options.Length > 0 && !select.IsMultiple) chosen.Add(select.Options[0]);
                    if (chosen.Count > 0) fields[name] = string.Join(",", chosen.Select(o => o.Value));
                    break;
                case IHtmlTextAreaElement area:
                    fields[name] = area.Value;
                    break;
            }
        }
        return fields;
    }

    /// <summary>The form's field name that ends with the server id of a control.</summary>
    public static string Name(Page page, string id)
    {
        var form = page.Doc.Forms.FirstOrDefault();
        var names = form.Elements.Select(e => e.GetAttribute("name")).Where(n => n != null).Distinct().ToList();
        return names.FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? throw new InvalidOperationException($"No field {id} on {page.Url}");
    }

    /// <summary>
    /// Posts the page's form back. Keys of <paramref name="set"/> are server ids (or full names);
    /// <paramref name="button"/> is the server id of a submit button that is clicked; eventTarget and
    /// eventArgument raise a __doPostBack event (a LinkButton, a grid command, an AjaxRequest ...).
    /// </summary>
    public async Task<Page> Post(Page page, Dictionary<string, string> set = null, string button = null,
        string eventTarget = null, string eventArgument = null, Dictionary<string, (string name, byte[] data)> files = null, bool follow = true,
        Dictionary<string, string[]> lists = null)
    {
        var fields = Fields(page);
        foreach (var kv in set ?? new())
        {
            string name = fields.ContainsKey(kv.Key) ? kv.Key : fields.Keys.FirstOrDefault(n => n.EndsWith("$" + kv.Key)) ?? Name(page, kv.Key);
            if (kv.Value == null) fields.Remove(name); else fields[name] = kv.Value;
        }
        // Fields posted several times under one name (the ticked rows of a grid, the ticked items of a list).
        var pairs = new List<KeyValuePair<string, string>>();
        foreach (var kv in lists ?? new())
        {
            string name = Name(page, kv.Key);
            fields.Remove(name);
            pairs.AddRange(kv.Value.Select(v => new KeyValuePair<string, string>(name, v)));
        }
        if (button != null)
        {
            var b = page.Doc.Forms[0].QuerySelectorAll("input, button").FirstOrDefault(e => e.GetAttribute("name") is string n && (n == button || n.EndsWith("$" + button)));
            string name = b?.GetAttribute("name") ?? Name(page, button);
            // An image button is posted as the point clicked on it.
            if (b?.GetAttribute("type") == "image") { fields[name + ".x"] = "1"; fields[name + ".y"] = "1"; }
            else fields[name] = b?.GetAttribute("value") ?? "";
        }
        if (eventTarget != null)
        {
            fields["__EVENTTARGET"] = eventTarget.Contains('$') || fields.ContainsKey(eventTarget) ? eventTarget : PostbackName(page, eventTarget);
            fields["__EVENTARGUMENT"] = eventArgument ?? "";
        }
        string action = page.Doc.Forms[0].GetAttribute("action") ?? page.Url;
        var uri = new Uri(new Uri(Absolute(page.Url)), action);
        HttpContent content;
        if (files != null)
        {
            var multi = new MultipartFormDataContent();
            foreach (var kv in fields.Concat(pairs)) multi.Add(new StringContent(kv.Value), kv.Key);
            foreach (var kv in files)
            {
                var part = new ByteArrayContent(kv.Value.data);
                part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multi.Add(part, fields.Keys.Contains(kv.Key) ? kv.Key : FileName(page, kv.Key), kv.Value.name);
            }
            content = multi;
        }
        else content = new FormUrlEncodedContent(fields.Concat(pairs));
        return await Send(new HttpRequestMessage(HttpMethod.Post, uri) { Content = content }, follow);
    }

    static string FileName(Page page, string id) =>
        page.FindAll("input[type=file]").Select(e => e.GetAttribute("name")).FirstOrDefault(n => n == id || n.StartsWith(id) || n.Contains("$" + id))
        ?? throw new InvalidOperationException($"No file input {id} on {page.Url}");

    /// <summary>The UniqueID that a control's __doPostBack call names, found from its server id.</summary>
    public static string PostbackName(Page page, string id)
    {
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page.Html, @"__doPostBack\(\s*(?:&#39;|'|\\')([^'&\\]+)"))
        {
            string target = m.Groups[1].Value;
            if (target == id || target.EndsWith("$" + id)) return target;
        }
        var el = page.ById(id);
        return el?.GetAttribute("name") ?? el?.Id.Replace('_', '$') ?? id;
    }

    /// <summary>Calls a page method ([WebMethod] of the page) with JSON as page script does; gives the reply's "d".</summary>
    public async Task<System.Text.Json.JsonElement> PageMethod(string path, object args)
    {
        var response = await http.PostAsync(Absolute(path), new StringContent(System.Text.Json.JsonSerializer.Serialize(args), System.Text.Encoding.UTF8, "application/json"));
        return System.Text.Json.JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("d");
    }

    public async Task<Page> SignIn(string user, string password, string returnUrl = null)
    {
        var page = await Get("/SignIn.aspx" + (returnUrl == null ? "" : "?ReturnUrl=" + Uri.EscapeDataString(returnUrl)));
        return await Post(page, new() { ["txtUserName"] = user, ["txtPassword"] = password }, button: "btnSignIn");
    }
}
