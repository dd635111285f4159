// Stand-in for the mail server that Email.Wyslij sends maps to: SMTP with STARTTLS on 127.0.0.1:587,
// handed on to the SmtpServer package. Each message is kept MIME-decoded, one file a message.
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

public static class Poczta
{
    public static int port = 587;

    /// <summary>Runs the server until stop, and returns once it listens; the messages land in folder.</summary>
    public static Task Uruchom(string folder, CancellationToken stop)
    {
        Directory.CreateDirectory(folder);
        ISmtpServerOptions opcje = new SmtpServerOptionsBuilder()
            .ServerName("localhost")
            .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(Certyfikat()).AllowUnsecureAuthentication(false))
            .Build();
        SmtpServer.ComponentModel.ServiceProvider uslugi = new SmtpServer.ComponentModel.ServiceProvider();
        uslugi.Add(new Magazyn(folder));
        uslugi.Add(new Logowanie());
        Task praca = new SmtpServer.SmtpServer(opcje, uslugi).StartAsync(stop);
        for (int i = 0; i < 100 && !praca.IsCompleted; i++)
        {
            try
            {
                using TcpClient proba = new TcpClient();
                proba.Connect(IPAddress.Loopback, port);
                break;
            }
            catch (SocketException) { Thread.Sleep(50); }
        }
        return praca;
    }

    /// <summary>
    /// A certificate for "localhost", signed by a small local CA that is kept in the user's data
    /// folder and trusted for the current user only (X509Store Root, CurrentUser).
    /// </summary>
    public static X509Certificate2 Certyfikat()
    {
        string plikCa = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Poczta", "ca.pfx");
        Directory.CreateDirectory(Path.GetDirectoryName(plikCa));
        X509Certificate2 ca;
        if (File.Exists(plikCa)) ca = X509CertificateLoader.LoadPkcs12FromFile(plikCa, null);
        else
        {
            using RSA kluczCa = RSA.Create(2048);
            CertificateRequest zadanieCa = new CertificateRequest("CN=Poczta CA", kluczCa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            zadanieCa.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            zadanieCa.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            ca = zadanieCa.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
            File.WriteAllBytes(plikCa, ca.Export(X509ContentType.Pkcs12));
        }
        using (X509Store magazyn = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            magazyn.Open(OpenFlags.ReadWrite);
            // An older CA of the same name would be taken for the issuer, so only this one stays.
            foreach (X509Certificate2 stary in magazyn.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=Poczta CA", false))
                if (stary.Thumbprint != ca.Thumbprint) magazyn.Remove(stary);
            if (magazyn.Certificates.Find(X509FindType.FindByThumbprint, ca.Thumbprint, false).Count == 0)
                magazyn.Add(X509CertificateLoader.LoadCertificate(ca.RawData));
        }

        using RSA klucz = RSA.Create(2048);
        CertificateRequest zadanie = new CertificateRequest("CN=localhost", klucz, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        SubjectAlternativeNameBuilder nazwy = new SubjectAlternativeNameBuilder();
        nazwy.AddDnsName("localhost");
        nazwy.AddIpAddress(IPAddress.Loopback);
        zadanie.CertificateExtensions.Add(nazwy.Build());
        zadanie.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        zadanie.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        byte[] numer = new byte[8];
        RandomNumberGenerator.Fill(numer);
        using X509Certificate2 podpisany = zadanie.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), numer);
        return X509CertificateLoader.LoadPkcs12(podpisany.CopyWithPrivateKey(klucz).Export(X509ContentType.Pkcs12), null);
    }

    public static void Main(string[] argumenty)
    {
        string folder = Path.GetFullPath(argumenty.Length > 0 ? argumenty[0] : "poczta");
        using CancellationTokenSource stop = new CancellationTokenSource();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
        Console.WriteLine("Mail stand-in on 127.0.0.1:" + port + ", messages in " + folder);
        try { Uruchom(folder, stop.Token).Wait(); }
        catch (AggregateException e) when (e.InnerException is OperationCanceledException) { }
    }
}

/// <summary>Keeps each message as a text file: its subject, then its decoded body.</summary>
class Magazyn : MessageStore
{
    readonly string folder;
    int numer;

    public Magazyn(string folder) { this.folder = folder; }

    public override Task<SmtpResponse> SaveAsync(ISessionContext kontekst, IMessageTransaction transakcja, ReadOnlySequence<byte> bufor, CancellationToken stop)
    {
        MimeMessage wiadomosc = MimeMessage.Load(new MemoryStream(bufor.ToArray()));
        string plik = Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "-" + Interlocked.Increment(ref numer) + ".txt");
        // Only the subject and the plain-text body reach the file; other headers, HTML parts and
        // attachments are not kept.
        File.WriteAllText(plik, "Subject: " + wiadomosc.Subject + "\n\n" + wiadomosc.TextBody);
        Console.WriteLine(wiadomosc.Subject);
        return Task.FromResult(SmtpResponse.Ok);
    }
}

/// <summary>Accepts the sender's login.</summary>
class Logowanie : UserAuthenticator
{
    /// <summary>
    /// Every login succeeds here, whatever user name and password the sender gives.
    /// </summary>
    public override Task<bool> AuthenticateAsync(ISessionContext kontekst, string uzytkownik, string haslo, CancellationToken stop) => Task.FromResult(true);
}
