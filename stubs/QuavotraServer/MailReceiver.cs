// Stand-in for the product's servers: the mail server mail.cs sends through (smtp.gmail.com:587, STARTTLS, login).
// Any login is accepted; each message is saved as an .eml file under data/mail/.
using System.Buffers;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

public static class MailReceiver
{
    public static Task Start(X509Certificate2 cert, string dir, CancellationToken stop)
    {
        Directory.CreateDirectory(dir);
        var options = new SmtpServerOptionsBuilder()
            .ServerName("smtp.gmail.com")
            .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, 587)).Certificate(cert).AuthenticationRequired(true)
                // Mono's SmtpClient offers only TLS 1.0 for STARTTLS, so the older protocols are allowed too.
#pragma warning disable SYSLIB0039
                .SupportedSslProtocols(SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12))
#pragma warning restore SYSLIB0039
            .Build();
        var services = new SmtpServer.ComponentModel.ServiceProvider();
        services.Add(new EmlStore(dir));
        services.Add(new DelegatingUserAuthenticator((user, password) => true));
        return new SmtpServer.SmtpServer(options, services).StartAsync(stop);
    }

    class EmlStore(string dir) : MessageStore
    {
        public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
            ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            var file = Path.Combine(dir, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Guid.NewGuid():N}.eml");
            await using var fs = File.Create(file);
            foreach (var part in buffer) await fs.WriteAsync(part, cancellationToken);
            Console.WriteLine($"mail saved: {file}");
            return SmtpResponse.Ok;
        }
    }
}
