// The start: does the Unity player's part and no more. It points the game at a server, registers the scenes'
// contents, loads the loader scene, then runs a frame after each typed line (see TypedInput).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    // dotnet run --project example -- <server url> [mail port], for instance http://127.0.0.1:8080/DragonRaiser 2525
    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/DragonRaiser", args.Length > 1 ? int.Parse(args[1]) : 2525);
        var input = new TypedInput();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string shown = input.Run(line);
            if (shown == null) break;
            if (shown.Length > 0) Console.WriteLine(shown);
            Engine.Frame();
        }
    }

    /// <summary>Points the game at the server (and its mail server, on the same host), registers the scenes and opens the first one, the loader.</summary>
    public static void Boot(string server, int mailPort)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DataStorage.server = server;
        Scenes.mailPort = mailPort;
        Scenes.Register();
        Engine.LoadScene("Loader");
    }
}
