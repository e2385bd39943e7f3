// Stand-in for the game's PHP server: an HttpListener on 127.0.0.1 that answers each Name.php that the client
// posts, from in-memory records, in the reply format that the client's parser reads. No canned replies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

public partial class GameServer
{
    public const int StartingCoins = 500, StartingEmeralds = 50;
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    public readonly int port;
    public string version;
    public readonly List<Account> accounts = new List<Account>();
    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    double clockAhead;
    // how far each run of the game has run ahead of the wall clock, as last told
    readonly Dictionary<string, double> runsAhead = new Dictionary<string, double>();

    public GameServer(int port, string version = "1.0")
    {
        this.port = port;
        this.version = version;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/DragonRaiser/");
    }

    public string Url => "http://127.0.0.1:" + port + "/DragonRaiser";

    /// <summary>The server's clock: the wall clock, kept up with the game's clock when the game runs ahead of it.</summary>
    public DateTime Now => DateTime.Now.AddSeconds(clockAhead);
    public string NowText => Now.ToString(DateFormat, CultureInfo.InvariantCulture);
    /// <summary>Moves the server's clock on (for tests of time spent away).</summary>
    public void Advance(TimeSpan span) { lock (gate) clockAhead += span.TotalSeconds; }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        mail.Start();
    }

    public void Stop() { listener.Close(); mail.Stop(); }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            string reply;
            try { reply = Handle(ctx.Request); }
            catch (Exception e) { Console.Error.WriteLine(e); reply = "error"; }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            try { ctx.Response.ContentLength64 = body.Length; ctx.Response.OutputStream.Write(body, 0, body.Length); ctx.Response.Close(); }
            catch (Exception) { }
        }
    }

    string Handle(HttpListenerRequest request)
    {
        string name = request.Url.AbsolutePath.Substring("/DragonRaiser/".Length);
        var form = new Dictionary<string, string>();
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (string query in new[] { request.Url.Query.TrimStart('?'), body })
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
        lock (gate)
        {
            // the clock moves on by as much as a run of the game has moved ahead since it last said
            string run = request.Headers["X-Game-Run"] ?? "";
            if (double.TryParse(request.Headers["X-Game-Clock-Ahead"], NumberStyles.Float, CultureInfo.InvariantCulture, out double ahead)
                && ahead > (runsAhead.TryGetValue(run, out double seen) ? seen : 0))
            {
                clockAhead += ahead - seen;
                runsAhead[run] = ahead;
            }
            MethodInfo handler = name.EndsWith(".php") ? GetType().GetMethod(name.Substring(0, name.Length - 4), BindingFlags.Instance | BindingFlags.NonPublic) : null;
            if (handler == null) return "error";
            var req = new Request { form = form, account = AccountByKey(form) };
            if (req.account != null) req.account.lastActivity = Now;
            return (string)handler.Invoke(this, new object[] { req });
        }
    }

    public class Request
    {
        public Dictionary<string, string> form;
        public Account account;
        public string this[string field] => form.TryGetValue(field, out string v) ? v : "";
        public int Int(string field) => int.Parse(this[field], CultureInfo.InvariantCulture);
    }

    // randomKey = 2 letters of hour + 2 letters of minute + the session key made after login
    Account AccountByKey(Dictionary<string, string> form)
    {
        if (!form.TryGetValue("randomKey", out string key) || key.Length <= 4) return null;
        return accounts.FirstOrDefault(a => a.sessionKey == key.Substring(4));
    }

    /// <summary>Reads a sendData value: the values' lengths, 4 random glyphs, the values, 4 random glyphs.</summary>
    public static string[] Decode(string data, int count)
    {
        foreach (int[] digits in DigitSplits(count))
        {
            int pos = 0;
            var lengths = new int[count];
            bool ok = true;
            for (int i = 0; i < count && ok; i++)
            {
                ok = pos + digits[i] <= data.Length && int.TryParse(data.Substring(pos, digits[i]), out lengths[i]);
                pos += digits[i];
            }
            if (!ok || pos + 8 + lengths.Sum() != data.Length) continue;
            return Values(data, pos + 4, lengths);
        }
        // a value written after the lengths that it counts: read the counted ones
        return Values(data, count + 4, data.Substring(0, count).Select(c => c - '0').ToArray());
    }

    static string[] Values(string data, int pos, int[] lengths)
    {
        var values = new string[lengths.Length];
        for (int i = 0; i < lengths.Length; i++) { values[i] = data.Substring(pos, lengths[i]); pos += lengths[i]; }
        return values;
    }

    static IEnumerable<int[]> DigitSplits(int count)
    {
        if (count == 0) { yield return new int[0]; yield break; }
        foreach (int[] rest in DigitSplits(count - 1))
            for (int d = 1; d <= 3; d++) yield return rest.Append(d).ToArray();
    }

    static string Join<T>(IEnumerable<T> values) => string.Join(",", values);
}
