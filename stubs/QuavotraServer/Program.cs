// Stand-in for the product's servers: one program plays them all on this machine (see stubs/start).
// It is run from stubs/QuavotraServer, which holds seed.json, files/ and the git-ignored data/.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Data.Sqlite;

public static class Program
{
    public static string Root = Directory.GetCurrentDirectory();
    public static string DataDir => Path.Combine(Root, "data");

    // The names whose paths hold the files (versions, settings template, update zip, updater).
    static readonly string[] FileHosts = { "downloads.example", "updates.example", "files.example", "b.quavotra.example" };

    public static async Task Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Directory.CreateDirectory(DataDir);
        var certs = Path.Combine(DataDir, "certs");
        var cert = X509Certificate2.CreateFromPemFile(Path.Combine(certs, "server.crt"), Path.Combine(certs, "server.key"));
        // The key has to be exportable for SslStream on some platforms; reloading as PKCS#12 does that.
        cert = X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pkcs12), null);

        Api.Init();
        DataService.Init();

        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.Listen(IPAddress.Loopback, 443, l => l.UseHttps(cert));
            k.Listen(IPAddress.Loopback, 80);
            k.Listen(IPAddress.Loopback, 9001, l => l.UseHttps(cert));
        });
        var app = builder.Build();
        app.Run(Dispatch);

        var stop = new CancellationTokenSource();
        var mail = MailReceiver.Start(cert, Path.Combine(DataDir, "mail"), stop.Token);
        await app.RunAsync();
        stop.Cancel();
        await mail;
    }

    // Routes by port, host name and path (paths compared without case, as the product's servers do).
    static async Task Dispatch(HttpContext ctx)
    {
        var req = ctx.Request;
        string host = req.Host.Host.ToLowerInvariant();
        string path = (req.Path.Value ?? "/").ToLowerInvariant();
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.Method} {host}:{ctx.Connection.LocalPort}{req.Path}{req.QueryString}");

        if (ctx.Connection.LocalPort == 9001)
        {
            if (path == "/robservice") await DataService.Handle(ctx);
            else ctx.Response.StatusCode = 404;
            return;
        }
        if (path == "/stand-in/state")
        {
            if (HttpMethods.IsDelete(req.Method)) Api.Forget(req.Query["SerialNumber"]);
            await Write(ctx, Api.State(req.Query["SerialNumber"]), "application/json");
            return;
        }
        if (ctx.Connection.LocalPort == 80)
        {
            if (host == "checkip.amazonaws.com") await Write(ctx, ctx.Connection.RemoteIpAddress?.MapToIPv4() + "\n", "text/plain");
            else ctx.Response.StatusCode = 404;
            return;
        }

        switch (host, path)
        {
            case ("crm.helpdesk.example", "/portal/api.asp"):
                await Write(ctx, await Api.Handle(req), "text/plain");
                return;
            case ("crm.helpdesk.example", "/portal/anydesk.aspx"):
                await Write(ctx, await Api.Upload(req), "text/plain");
                return;
            case ("crm.helpdesk.example", "/portal/clientpc.asp"):
            case ("crm.quavotra.example", "/hazat_mahir/quavotra/clientpc.asp"):
                await Write(ctx, Api.ClientPage(req.Query["SerialNumber"]), "text/html");
                return;
            case ("crm.helpdesk.example", "/portal/inquery.asp"):
                await Write(ctx, Api.InqueryPage(req.Query["name"], req.Query["SerialNumber"]), "text/html");
                return;
        }
        if (FileHosts.Contains(host))
        {
            await Api.File(ctx, path);
            return;
        }
        ctx.Response.StatusCode = 404;
    }

    public static Task Write(HttpContext ctx, string text, string type)
    {
        ctx.Response.ContentType = type + "; charset=utf-8";
        return ctx.Response.WriteAsync(text);
    }

    // Opens one of the stand-in's SQLite files in the data folder.
    public static SqliteConnection OpenDb(string file)
    {
        var db = new SqliteConnection("Data Source=" + Path.Combine(DataDir, file));
        db.Open();
        return db;
    }

    public static void Exec(SqliteConnection db, string sql)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }
}
