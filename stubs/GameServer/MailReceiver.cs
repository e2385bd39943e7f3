// Stand-in for the mail server that the game's recovery e-mail goes through: a tiny SMTP receiver on 127.0.0.1
// that keeps each message it gets (and tells whoever listens), so the player can read the code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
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

    // 220 hello; 250 to each command; DATA: 354, the message up to a lone ".", 250; QUIT: 221
    void Talk(Stream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        writer.WriteLine("220 localhost Dragon Raiser mail stand-in");
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string command = line.Split(' ')[0].ToUpperInvariant();
            if (command == "QUIT") { writer.WriteLine("221 bye"); return; }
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
