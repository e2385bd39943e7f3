// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP (the request is made when the WWW is created;
// as in Unity, the game sees it done once the frame that made it has passed), Ping, and the legacy Network.player address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        public string text { get; } = "";
        public string error { get; }
        readonly int frame = Time.frameCount;
        public bool isDone => Time.frameCount != frame;
        public override bool keepWaiting => !isDone;

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                // The engine's game time runs ahead of the wall clock when the host runs frames faster than real time:
                // the game's server stand-in keeps its clock with the game's.
                double ahead = Time.unscaledTime - (DateTime.Now - Time.started).TotalSeconds;
                request.Headers.Add("X-Game-Clock-Ahead", Math.Max(0, ahead).ToString("F0", CultureInfo.InvariantCulture));
                request.Headers.Add("X-Game-Run", Time.started.Ticks.ToString(CultureInfo.InvariantCulture));
                using HttpResponseMessage response = client.Send(request);
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }
    }

    public sealed class Ping
    {
        public Ping(string address) { }
        public bool isDone => true;
    }

    public struct NetworkPlayer
    {
        public string ipAddress => Dns.GetHostAddresses(Dns.GetHostName())
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";
    }

    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace and use nothing of it.
    public class UnityWebRequest { }
}
