// Stand-in for the mail server that the game's recovery e-mail goes through: a tiny SMTP receiver on 127.0.0.1
// that keeps each message it gets (and tells whoever listens), so the player can read the code. It takes mail only
// after STARTTLS, with a certificate of its own made at its start and left in the temp folder for the game's start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public class MailReceiver
{
    /// <summary>The port it listens on (0 before Start: a free one).</summary>
    public int port;
    /// <summary>Each message got, as the sender wrote it: its headers, a blank line, its body.</summary>
    public readonly List<string> messages = new List<string>();
    public event Action<string> received;
    TcpListener listener;
    X509Certificate2 certificate;

    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var request = new CertificateRequest("CN=127.0.0.1", ECDsa.Create(), HashAlgorithmName.SHA256);
        certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "DragonRaiser-mail-" + port + ".cer"), certificate.Export(X509ContentType.Cert));
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener?.Stop();

    void Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            try { using (client) Talk(client.GetStream()); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
        }
    }

    // 220 hello; EHLO: 250 STARTTLS; STARTTLS: 220, then TLS; MAIL before it: 530; 250 to each other command;
    // DATA: 354, the message up to a lone ".", 250; QUIT: 221
    void Talk(Stream stream)
    {
        StreamReader reader = null;
        StreamWriter writer = null;
        void TalkOver(Stream s) { reader = new StreamReader(s, Encoding.ASCII); writer = new StreamWriter(s, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true }; }
        TalkOver(stream);
        writer.WriteLine("220 localhost Dragon Raiser mail stand-in");
        bool secured = false;
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string command = line.Split(' ')[0].ToUpperInvariant();
            if (command == "QUIT") { writer.WriteLine("221 bye"); return; }
            if (command == "EHLO") { writer.WriteLine("250-localhost"); writer.WriteLine("250 STARTTLS"); continue; }
            if (command == "STARTTLS")
            {
                writer.WriteLine("220 go ahead");
                var tls = new SslStream(stream);
                tls.AuthenticateAsServer(certificate);
                TalkOver(tls);
                secured = true;
                continue;
            }
            if (command == "MAIL" && !secured) { writer.WriteLine("530 STARTTLS first"); continue; }
            if (command != "DATA") { writer.WriteLine("250 OK"); continue; }
            writer.WriteLine("354 end with .");
            var message = new List<string>();
            while ((line = reader.ReadLine()) != null && line != ".")
                message.Add(line.StartsWith(".") ? line.Substring(1) : line);
            string text = string.Join(Environment.NewLine, message);
            lock (messages) messages.Add(text);
            received?.Invoke(text);
            writer.WriteLine("250 kept");
        }
    }
}
