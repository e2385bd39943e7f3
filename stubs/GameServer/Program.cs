// Stand-in for the game's PHP server: starts it on 127.0.0.1 and serves until the process is stopped.
using System;
using System.Threading;

public static class ServerProgram
{
    // dotnet run --project stubs/GameServer -- [port] [game version] [mail port]
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var server = new GameServer(port, args.Length > 1 ? args[1] : "1.0");
        server.mail.port = args.Length > 2 ? int.Parse(args[2]) : 2525;
        server.mail.received += message => Console.WriteLine("[mail received]" + Environment.NewLine + message);
        server.Start();
        Console.WriteLine("Dragon Raiser server stand-in on " + server.Url + " (version " + server.version + "), mail receiver on 127.0.0.1:" + server.mail.port);
        Thread.Sleep(Timeout.Infinite);
    }
}
