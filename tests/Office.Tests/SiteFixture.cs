/*
 * Keeps one running site for every class in the "site" collection. It finds the solution folder,
 * rebuilds the database by script, starts the services script only when its port does not answer,
 * and launches the web host on a free loopback port. The constructor then polls the sign-in page
 * until the site answers. Tests get browsers bound to BaseUrl and run parameterized SQL through
 * short-lived connections to either database. Dispose stops only the host process tree.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Npgsql;
using Xunit;

namespace Office.Tests;

/// <summary>
/// Recreates the database from the scripts, starts the outside-service stand-ins and the site under
/// mono on a free port, and gives the tests browsers and SQL. Nothing is built here: the README's
/// test command builds first.
/// </summary>
public sealed class SiteFixture : IDisposable
{
    public string Root { get; }
    public string Database { get; }
    public string BaseUrl { get; }
    public const string ServicesDatabase = "zallelio_services";
    readonly Process host;
    readonly List<string> output = new();

    public SiteFixture()
    {
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "Office.sln"))) Root = Path.GetDirectoryName(Root);
        Database = Environment.GetEnvironmentVariable("OFFICE_DATABASE") ?? "zallelio_test";
        // Run throws on a non-zero exit, so a failed rebuild stops the fixture before any test
        // runs.
        Run("bash", $"db.sh {Database} recreate");
        // CreateDirectory does nothing for folders that already exist, so repeated runs are
        // harmless.
        foreach (var folder in new[] { "Sender", "Receiver" }) Directory.CreateDirectory(Path.Combine(Root, "src/VOfficeProject/Uploads/LienThong", folder));
        Directory.CreateDirectory(Path.Combine(Root, "src/VOfficeProject/Uploads/SignImage"));
        // The stand-ins of the outside services listen on fixed ports and keep their stores in a
        // database of their own; they are shared by every test run on this machine and left running.
        if (!Answers("http://127.0.0.1:8091/WS/wsDonViNgoai.asmx?wsdl"))
            Run("bash", $"stubs/services.sh start {ServicesDatabase}");
        // The OS picks the port, so parallel runs on one machine get different sites.
        int port = FreePort();
        BaseUrl = $"http://127.0.0.1:{port}";
        var start = new ProcessStartInfo("mono", $"stubs/WebHost/bin/Debug/net48/WebHost.exe --root src/VOfficeProject --port {port} --address 127.0.0.1")
        {
            WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        start.Environment["OFFICE_DATABASE"] = Database;
        // Makes Mono match file paths case-insensitively and accept backslashes.
        start.Environment["MONO_IOMAP"] = "all";
        host = Process.Start(start);
        // The handlers run on other threads, so the list is guarded by the same lock that
        // HostOutput reads under.
        host.OutputDataReceived += (_, e) => { lock (output) output.Add(e.Data); };
        host.ErrorDataReceived += (_, e) => { lock (output) output.Add(e.Data); };
        host.BeginOutputReadLine();
        host.BeginErrorReadLine();
        using var http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
        // Polls every 500 ms for up to three minutes.
        for (var until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
        {
            // A failed request is swallowed only while time remains and the host is alive.
            // Otherwise it escapes the constructor unchanged.
            try { if (http.GetAsync(BaseUrl + "/SignIn.aspx").Result.StatusCode == HttpStatusCode.OK) break; }
            catch (Exception) when (DateTime.Now < until && !host.HasExited) { }
            // Non-OK answers also keep the loop going. Past the deadline, or once the host has
            // exited, the fixture fails with everything the host printed.
            if (DateTime.Now > until || host.HasExited) throw new Exception("The site did not start:\n" + HostOutput);
        }
    }

    public string HostOutput { get { lock (output) return string.Join("\n", output); } }

    void Run(string file, string args)
    {
        var p = Process.Start(new ProcessStartInfo(file, args) { WorkingDirectory = Root, RedirectStandardError = true, RedirectStandardOutput = true });
        // Both streams are joined only to build the failure message.
        string err = p.StandardError.ReadToEnd() + p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        if (p.ExitCode != 0) throw new Exception($"{file} {args} failed: {err}");
    }

    static bool Answers(string url)
    {
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        // Any error, including the five-second timeout, counts as not answering.
        try { return http.GetAsync(url).Result.IsSuccessStatusCode; } catch (Exception) { return false; }
    }

    static int FreePort()
    {
        // Port 0 asks the OS for an unused port, which is read and then released.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public Browser Browser() => new Browser(BaseUrl);

    public async Task<Browser> SignIn(string user, string password)
    {
        var b = Browser();
        var page = await b.SignIn(user, password);
        Assert.DoesNotContain("SignIn.aspx", page.Url);
        return b;
    }

    NpgsqlConnection Open(string database = null)
    {
        // Unqualified table names resolve in dbo before public.
        var c = new NpgsqlConnection($"Host=127.0.0.1;Database={database ?? Database};Username=zallelio;Password=zallelio;Search Path=dbo,public");
        c.Open();
        return c;
    }

    /// <summary>Runs SQL with @p0, @p1 ... parameters and returns the first column of the first row.</summary>
    public object Scalar(string sql, params object[] values) => ScalarIn(Database, sql, values);

    /// <summary>The same in the stand-ins' database (schemas hub, sms, signpdf).</summary>
    public object ServicesScalar(string sql, params object[] values) => ScalarIn(ServicesDatabase, sql, values);

    object ScalarIn(string database, string sql, object[] values)
    {
        using var c = Open(database);
        using var cmd = Command(c, sql, values);
        var v = cmd.ExecuteScalar();
        // Both DBNull and an empty result come back as null.
        return v is DBNull ? null : v;
    }

    public int Execute(string sql, params object[] values)
    {
        using var c = Open();
        using var cmd = Command(c, sql, values);
        return cmd.ExecuteNonQuery();
    }

    static NpgsqlCommand Command(NpgsqlConnection c, string sql, object[] values)
    {
        var cmd = new NpgsqlCommand(sql, c);
        // Names p0, p1 … line up with the @p0, @p1 … placeholders, and a null value is sent as
        // DBNull.
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
        return cmd;
    }

    public void Dispose()
    {
        // Kills the host's whole process tree and ignores errors, so teardown never fails a run.
        try { if (!host.HasExited) host.Kill(true); } catch (Exception) { }
    }
}

/// <summary>
/// xUnit builds one SiteFixture for all classes marked [Collection("site")] and does not run those
/// classes in parallel with one another.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }
