// Stand-in for the game's ranking server (the web API at Property.ApiUrl, not rebuilt): a small HTTP server on
// 127.0.0.1, on a free port, that keeps the posted points in memory (lost on Stop) and answers the ranking query
// that RankingController sends, computed from what was posted. The protocol is RankingController's (see its
// header). Start() returns the base URL; the host and the tests set Property.ApiUrl to it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public static class RankingServer
{
    class Post
    {
        public string Board, Name;
        public int Point;
        public DateTime Time;
    }

    const int TermDaily = 1, TypeIncrement = 0, TypeHighScore = 1;
    static readonly List<Post> s_Posts = new List<Post>();
    static HttpListener s_Listener;

    /// <summary>Starts a new server with no posts; returns its base URL ("http://127.0.0.1:PORT/").</summary>
    public static string Start()
    {
        Stop();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        lock (s_Posts) s_Posts.Clear();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        s_Listener = listener;
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return url;
    }

    public static void Stop()
    {
        if (s_Listener != null) s_Listener.Close();
        s_Listener = null;
    }

    static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            int status = 200;
            string body;
            try { body = Answer(context.Request); }
            catch (ArgumentException e) { status = 400; body = e.Message; }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }
    }

    static string Answer(HttpListenerRequest request)
    {
        if (request.Url.AbsolutePath != "/ranking") throw new ArgumentException("no such API");
        NameValueCollection q = request.HttpMethod == "POST"
            ? HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd())
            : request.QueryString;
        string board = Int(q, "app_id") + "/" + Int(q, "ranking_id");
        string name = q["name"] ?? "";
        if (request.HttpMethod == "POST")
        {
            if (name == "") throw new ArgumentException("no name");
            lock (s_Posts) s_Posts.Add(new Post { Board = board, Name = name, Point = Int(q, "point"), Time = DateTime.Now });
            return "OK";
        }
        int type = Int(q, "type"), limit = Int(q, "limit");
        if (Int(q, "term") != TermDaily || (type != TypeIncrement && type != TypeHighScore)) throw new ArgumentException("unsupported type or term");

        // Each name's points today: their sum (increment) or their best (high score); highest first, then first come.
        Dictionary<string, int> points = new Dictionary<string, int>();
        List<string> order = new List<string>();
        lock (s_Posts)
        {
            foreach (Post p in s_Posts)
            {
                if (p.Board != board || p.Time.Date != DateTime.Now.Date) continue;
                int had;
                if (!points.TryGetValue(p.Name, out had)) { order.Add(p.Name); points[p.Name] = p.Point; }
                else points[p.Name] = type == TypeIncrement ? had + p.Point : Math.Max(had, p.Point);
            }
        }
        List<string> ranked = new List<string>(order);
        ranked.Sort((a, b) => points[a] != points[b] ? points[b].CompareTo(points[a]) : order.IndexOf(a).CompareTo(order.IndexOf(b)));
        int own = ranked.IndexOf(name);
        StringBuilder text = new StringBuilder(own < 0 ? "0\t\t0\n" : (own + 1) + "\t" + name + "\t" + points[name] + "\n");
        for (int i = 0; i < ranked.Count && i < limit; i++) text.Append(i + 1).Append('\t').Append(ranked[i]).Append('\t').Append(points[ranked[i]]).Append('\n');
        return text.ToString();
    }

    static int Int(NameValueCollection q, string key)
    {
        int value;
        if (!int.TryParse(q[key], out value)) throw new ArgumentException("bad " + key);
        return value;
    }
}
