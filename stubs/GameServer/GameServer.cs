// Stand-in for the game's servers (the SOAP game server, the asset/file server and the chat server).
// It computes nothing of the game: each SOAP answer is the text of DIR/<Method>.txt (the client's QwString),
// gzipped and Base64-encoded in the envelope that CommunicationValueBase reads; with no file it answers
// failure ("0", an error code, the method). GET serves DIR/<path and query>; the chat port is the chat server
// that SocketClient talks to: it remembers each connection's login (100,0), answers it with the last lines, and
// routes each sent line (200,1) as 200,2 to the players it is for. Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

public class GameServer : IDisposable
{
    private readonly string dir;
    private readonly HttpListener http = new HttpListener();
    private readonly TcpListener chat;
    private readonly Dictionary<TcpClient, string[]> clients = new Dictionary<TcpClient, string[]>();
    private readonly List<string[]> lines = new List<string[]>();
    public readonly TextWriter Log;

    public GameServer(string dir, int port, int chatPort, TextWriter log)
    {
        this.dir = dir;
        Log = log;
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Prefixes.Add("http://localhost:" + port + "/");
        chat = new TcpListener(IPAddress.Loopback, chatPort);
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: GameServer DIR [CHATPORT]");
            return 2;
        }
        int port = PortFromSettings(Path.Combine(AppContext.BaseDirectory, "GameDefine.xml"));
        int chatPort = args.Length > 1 ? int.Parse(args[1]) : port + 1;
        using (GameServer server = new GameServer(args[0], port, chatPort, Console.Out))
        {
            server.Start();
            Console.WriteLine("game server on 127.0.0.1:" + port + ", chat on 127.0.0.1:" + chatPort + ", replies from " + Path.GetFullPath(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    /// <summary>The port of the serveraddress that the client's GameDefine.xml names.</summary>
    public static int PortFromSettings(string gameDefine)
    {
        foreach (XElement e in XDocument.Load(gameDefine).Descendants())
        {
            XAttribute a = e.Attribute("serveraddress");
            if (a != null) return new Uri(a.Value).Port;
        }
        throw new InvalidDataException("no serveraddress in " + gameDefine);
    }

    public void Start()
    {
        http.Start();
        chat.Start();
        Task.Run(ServeHttp);
        Task.Run(ServeChat);
    }

    public void Dispose()
    {
        http.Close();
        chat.Stop();
        lock (clients) foreach (TcpClient c in clients.Keys) c.Close();
    }

    private async Task ServeHttp()
    {
        while (http.IsListening)
        {
            HttpListenerContext context;
            try { context = await http.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Write("error: " + e.Message); }
            finally { context.Response.Close(); }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        byte[] body;
        if (request.HttpMethod == "POST")
        {
            string soap = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            XElement call = XDocument.Parse(soap).Root.Elements().First().Elements().First();
            List<string> values = new List<string>();
            foreach (XElement p in call.Elements()) values.Add(p.Name.LocalName + "=" + p.Value);
            string method = call.Name.LocalName;
            Write("SOAP " + method + "(" + string.Join(", ", values) + ")");
            string file = Path.Combine(dir, method + ".txt");
            string answer = File.Exists(file) ? File.ReadAllText(file).Trim() : "0,SYS_NO_REPLY," + method;
            body = Encoding.UTF8.GetBytes(Envelope(method, answer));
            context.Response.ContentType = "text/xml; charset=utf-8";
        }
        else
        {
            string path = Uri.UnescapeDataString(request.Url.PathAndQuery.TrimStart('/'));
            string file = Path.GetFullPath(Path.Combine(dir, path));
            bool found = file.StartsWith(Path.GetFullPath(dir)) && File.Exists(file);
            Write("GET " + path + (found ? "" : " (404)"));
            if (!found)
            {
                context.Response.StatusCode = 404;
                return;
            }
            body = File.ReadAllBytes(file);
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    /// <summary>The SOAP answer: Envelope/Body/MethodResponse/MethodResult holding the gzipped, Base64-encoded QwString.</summary>
    public static string Envelope(string method, string qwString)
    {
        return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + method + "Response xmlns=\"http://tempuri.org/\"><"
            + method + "Result>" + Zipped(qwString) + "</" + method + "Result></" + method + "Response></s:Body></s:Envelope>";
    }

    /// <summary>The text gzipped and Base64-encoded, as CommunicationValueBase.UTF8StringDeCompress reads it.</summary>
    public static string Zipped(string text)
    {
        MemoryStream zipped = new MemoryStream();
        using (GZipStream gzip = new GZipStream(zipped, CompressionLevel.Optimal))
        {
            byte[] raw = Encoding.UTF8.GetBytes(text);
            gzip.Write(raw, 0, raw.Length);
        }
        return Convert.ToBase64String(zipped.ToArray());
    }

    private async Task ServeChat()
    {
        while (true)
        {
            TcpClient client;
            try { client = await chat.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            lock (clients) clients.Add(client, null);
            Write("chat: client connected");
            _ = Task.Run(() => Chat(client));
        }
    }

    /// <summary>A connection's package lines: the login 100,0 (player id, name, legion), a change of legion 100,1 (name, legion)
    /// and the sent lines 200,1 (type, text, target).</summary>
    private void Chat(TcpClient client)
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                Write("chat: " + line);
                string[] p = line.Split(',').Select(Uri.UnescapeDataString).Concat(Enumerable.Repeat("", 5)).ToArray();
                if (p[0] == "100" && p[1] == "0")
                {
                    string[] player = { p[2], p[3], p[4] };
                    lock (clients) clients[client] = player;
                    Send(client, "100", "0", "True", "", History(player));
                }
                else if (p[0] == "100" && p[1] == "1") { lock (clients) if (clients[client] != null) clients[client][2] = p[3]; }
                else if (p[0] == "200" && p[1] == "1") Say(client, p[2], p[3], p[4]);
            }
        }
        catch (Exception) { }
        lock (clients) clients.Remove(client);
    }

    /// <summary>A sent line: answered to its sender (200,1: success, or Target.OffLine for a private line whose target is not
    /// connected), handed on as 200,2 (text, type, name, id): world (0) and system (3) lines to every player, a private line (1)
    /// to its target, a legion line (2) to that legion's players.</summary>
    private void Say(TcpClient sender, string type, string text, string target)
    {
        string[] me, said;
        TcpClient[] to;
        lock (clients)
        {
            me = clients[sender] ?? new[] { "", "", "" };
            said = new[] { type, me[1], me[0], text, me[2], target };
            to = clients.Keys.Where(c => Hears(clients[c], said)).ToArray();
            if (to.Length == 0 && type == "1")
            {
                Send(sender, "200", "1", "False", "Target.OffLine");
                return;
            }
            lines.Add(said);
            if (lines.Count > 50) lines.RemoveAt(0);
        }
        Send(sender, "200", "1", "True");
        foreach (TcpClient c in to) Send(c, "200", "2", text, type, me[1], me[0]);
    }

    /// <summary>Whether a player (id, name, legion; null before its login) gets a line (type, name, id, text, legion, target).</summary>
    private static bool Hears(string[] player, string[] said)
    {
        return player != null && (said[0] == "1" ? player[0] == said[5] : said[0] != "2" || player[2] == said[4]);
    }

    /// <summary>The login's answer: the last lines that the player gets, as the QwString "1,table:..." (rows of type, name, id,
    /// text), gzipped and Base64-encoded as Root unpacks it.</summary>
    private string History(string[] player)
    {
        lock (clients)
        {
            IEnumerable<string> rows = lines.Where(l => Hears(player, l)).Select(l => Uri.EscapeDataString(string.Join(",", l.Take(4).Select(Uri.EscapeDataString))));
            return Zipped("1," + Uri.EscapeDataString("table:" + string.Join(",", rows)));
        }
    }

    private void Send(TcpClient client, params string[] fields)
    {
        string line = string.Join(",", fields.Select(Uri.EscapeDataString));
        lock (clients) Write("chat to " + (clients.GetValueOrDefault(client) ?? new[] { "?" })[0] + ": " + line);
        byte[] data = Encoding.UTF8.GetBytes(line + "\n");
        try { lock (client) client.GetStream().Write(data, 0, data.Length); }
        catch (Exception) { }
    }

    private void Write(string line)
    {
        lock (Log) { Log.WriteLine(line); Log.Flush(); }
    }
}
