// Stand-in for the game's servers (the SOAP game server, the asset/file server and the chat server).
// It computes nothing of the game: each SOAP answer is the text of DIR/<Method>.txt (the client's QwString),
// gzipped and Base64-encoded in the envelope that CommunicationValueBase reads; with no file it answers
// failure ("0", an error code, the method). GET serves DIR/<path and query>; the chat port relays every
// package line that a client sends to all connected clients. Listens on 127.0.0.1 only.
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
    private readonly List<TcpClient> clients = new List<TcpClient>();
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
        lock (clients) clients.ForEach(c => c.Close());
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
        MemoryStream zipped = new MemoryStream();
        using (GZipStream gzip = new GZipStream(zipped, CompressionLevel.Optimal))
        {
            byte[] raw = Encoding.UTF8.GetBytes(qwString);
            gzip.Write(raw, 0, raw.Length);
        }
        return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + method + "Response xmlns=\"http://tempuri.org/\"><"
            + method + "Result>" + Convert.ToBase64String(zipped.ToArray()) + "</" + method + "Result></" + method + "Response></s:Body></s:Envelope>";
    }

    private async Task ServeChat()
    {
        while (true)
        {
            TcpClient client;
            try { client = await chat.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            lock (clients) clients.Add(client);
            Write("chat: client connected");
            _ = Task.Run(() => Relay(client));
        }
    }

    private void Relay(TcpClient client)
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                Write("chat: " + line);
                byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                TcpClient[] all;
                lock (clients) all = clients.ToArray();
                foreach (TcpClient c in all)
                {
                    try { c.GetStream().Write(data, 0, data.Length); }
                    catch (Exception) { }
                }
            }
        }
        catch (Exception) { }
        lock (clients) clients.Remove(client);
    }

    private void Write(string line)
    {
        lock (Log) { Log.WriteLine(line); Log.Flush(); }
    }
}
