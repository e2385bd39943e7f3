// The start: does the Unity player's part and no more. It points the game at a server, registers the scenes'
// contents, loads the loader scene, then runs a frame after each typed line (see TypedInput).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public static class Program
{
    // dotnet run --project example -- <server url> [mail port], for instance http://127.0.0.1:8080/DragonRaiser 2525
    public static void Main(string[] args)
    {
        // With no arguments the game uses a local server and mail port 2525. A second argument
        // that isn't a number throws before anything boots.
        Boot(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/DragonRaiser", args.Length > 1 ? int.Parse(args[1]) : 2525);
        var input = new TypedInput();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A null result ends the loop and an empty one prints nothing. A frame still runs
            // after every line, so the next line sees what this one did.
            string shown = input.Run(line);
            if (shown == null) break;
            if (shown.Length > 0) Console.WriteLine(shown);
            Engine.Frame();
        }
    }

    /// <summary>Points the game at the server (and its mail server, on the same host), registers the scenes and opens the first one, the loader.</summary>
    public static void Boot(string server, int mailPort)
    {
        // This is set before anything parses or prints, so numbers and dates read and write the
        // same whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DataStorage.server = server;
        Scenes.mailPort = mailPort;
        // the device trusts its mail server's certificate: here, the one that the mail stand-in left in the temp folder
        string mailCertificate = Path.Combine(Path.GetTempPath(), "DragonRaiser-mail-" + mailPort + ".cer");
#pragma warning disable SYSLIB0014
        // A certificate that passes normal validation is accepted. Otherwise only one whose hash
        // equals the certificate file for this mail port is accepted, and only while that file
        // exists.
        ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None
            || File.Exists(mailCertificate) && certificate.GetCertHashString() == X509CertificateLoader.LoadCertificateFromFile(mailCertificate).GetCertHashString();
#pragma warning restore SYSLIB0014
        // Registration comes before the first load, which names a registered scene.
        Scenes.Register();
        Engine.LoadScene("Loader");
    }
}
