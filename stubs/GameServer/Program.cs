// Stand-in for the game's PHP server: starts it on 127.0.0.1 and serves until the input ends.
using System;
using System.Threading;

public static class ServerProgram
{
    // dotnet run --project stubs/GameServer -- [port] [game version]
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var server = new GameServer(port, args.Length > 1 ? args[1] : "1.0");
        server.Start();
        Console.WriteLine("Dragon Raiser server stand-in on " + server.Url + " (version " + server.version + ")");
        Thread.Sleep(Timeout.Infinite);
    }
}
