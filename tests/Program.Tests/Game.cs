using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The program as its users run it: the host started as its own process with typed lines, against the
/// game server stand-in on free loopback ports, with a copy of the reply folder that a test may change.
/// </summary>
public sealed class Game : IDisposable
{
    /// <summary>
    /// The host is started from the test's output folder, so host.dll, the reply files and the
    /// resources are all found here.
    /// </summary>
    private static readonly string Output = AppContext.BaseDirectory;
    public readonly string Replies;
    private readonly string resources;
    private readonly StringWriter serverLog = new StringWriter();
    private readonly GameServer server;
    public readonly int Port, ChatPort;

    /// <summary>
    /// The ports must be chosen before the folders are copied, because Copy passes every file
    /// through Ported, which uses Port and ChatPort.
    /// </summary>
    public Game()
    {
        Port = FreePort();
        ChatPort = FreePort();
        // A fresh folder per Game keeps one test's Reply edits away from other tests and from the
        // output folder.
        string root = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Replies = Path.Combine(root, "replies");
        resources = Path.Combine(root, "Resources");
        Copy(Path.Combine(Output, "replies"), Replies);
        Copy(Path.Combine(Output, "Resources"), resources);
        server = new GameServer(Replies, Port, ChatPort, serverLog);
        server.Start();
    }

    /// <summary>Writes a reply file (the server's answer to a method, or a file it serves).</summary>
    public void Reply(string name, string text)
    {
        // Reply text is ported like the copied files, so a reply that names 18080 or 18081 points
        // at this Game's ports.
        File.WriteAllText(Path.Combine(Replies, name), Ported(text));
    }

    private readonly System.Text.StringBuilder hostLog = new System.Text.StringBuilder();

    /// <summary>What the program logged (Unity's Debug.Log) on standard error.</summary>
    public string HostLog { get { lock (hostLog) return hostLog.ToString(); } }

    /// <summary>
    /// The writer is handed to the server at construction; it is read under the lock on server.Log.
    /// </summary>
    public string ServerLog { get { lock (server.Log) return serverLog.ToString(); } }

    /// <summary>Starts the program, types the lines, and returns what it printed.</summary>
    public string Play(params string[] lines)
    {
        Process host = Start(lines);
        return Finish(host);
    }

    /// <summary>Starts the program, goes the way given (ToLogin, ToMainCity), types the lines, and returns what it printed.</summary>
    public string Play(string[] way, params string[] lines)
    {
        // Game.Play(Game.ToMainCity, "click ...") resolves to this overload. The way's steps come
        // first, then the lines.
        return Play(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(way, lines)));
    }

    /// <summary>Starts the program and types the lines; more may follow before Finish.</summary>
    public Process Start(params string[] lines)
    {
        // The host runs as a separate dotnet process, so each Play starts with fresh program
        // state. The server and its ServerLog live on for the whole Game.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Output, "host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // The host reads its resources from the copied folder, whose ports have been rewritten.
        start.Environment["GAME_RESOURCES"] = resources;
        Process host = Process.Start(start);
        // Stderr is drained asynchronously so the host never blocks on a full pipe. The handler
        // runs on another thread, hence the lock.
        host.ErrorDataReceived += (s, e) => { lock (hostLog) hostLog.AppendLine(e.Data); };
        host.BeginErrorReadLine();
        foreach (string line in lines) host.StandardInput.WriteLine(line);
        host.StandardInput.Flush();
        return host;
    }

    /// <summary>Types the last lines and quit, and returns all that the program printed.</summary>
    public string Finish(Process host, params string[] lines)
    {
        using (host)
        {
            foreach (string line in lines) host.StandardInput.WriteLine(line);
            // "quit" always follows the typed lines; without it ReadToEnd would wait for output
            // that never ends.
            host.StandardInput.WriteLine("quit");
            // Stdout is read to the end before WaitForExit, so a host with a full stdout pipe
            // cannot stall the wait. A host still running after 60 s is killed.
            string output = host.StandardOutput.ReadToEnd();
            if (!host.WaitForExit(60000)) host.Kill();
            return output;
        }
    }

    /// <summary>Waits until the server has logged the text.</summary>
    public bool Logged(string text)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Polls every 50 ms. It returns false after 30 s instead of throwing, so the caller
        // decides what a missing line means.
        while (!ServerLog.Contains(text))
        {
            if (watch.Elapsed.TotalSeconds > 30) return false;
            System.Threading.Thread.Sleep(50);
        }
        return true;
    }

    /// <summary>The first start of the program: the asset download confirmed, on the login screen.</summary>
    public static readonly string[] ToLogin = { "wait 1", "click Btn_Sure", "wait 2" };

    /// <summary>From the first start, a quick login into the main city.</summary>
    public static readonly string[] ToMainCity = { "wait 1", "click Btn_Sure", "wait 2", "click Button_QuickGame", "wait 3" };

    private string Ported(string text)
    {
        // Replaces the placeholder ports 18080 (game) and 18081 (chat) with the ports of this
        // Game's server.
        return text.Replace("18080", Port.ToString()).Replace("18081", ChatPort.ToString());
    }

    private void Copy(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, Ported(File.ReadAllText(file)));
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port. It is read and released for the server to
        // bind.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        server.Dispose();
    }
}
