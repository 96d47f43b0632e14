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
    private static readonly string Output = AppContext.BaseDirectory;
    public readonly string Replies;
    private readonly string resources;
    private readonly StringWriter serverLog = new StringWriter();
    private readonly GameServer server;
    public readonly int Port, ChatPort;

    public Game()
    {
        Port = FreePort();
        ChatPort = FreePort();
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
        File.WriteAllText(Path.Combine(Replies, name), Ported(text));
    }

    public string ServerLog { get { lock (server.Log) return serverLog.ToString(); } }

    /// <summary>Starts the program, types the lines, and returns what it printed.</summary>
    public string Play(params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Output, "host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["GAME_RESOURCES"] = resources;
        using (Process host = Process.Start(start))
        {
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            foreach (string line in lines) host.StandardInput.WriteLine(line);
            host.StandardInput.WriteLine("quit");
            string output = host.StandardOutput.ReadToEnd();
            if (!host.WaitForExit(60000)) host.Kill();
            return output;
        }
    }

    /// <summary>The first start of the program: the asset download confirmed, on the login screen.</summary>
    public static readonly string[] ToLogin = { "wait 1", "click Btn_Sure", "wait 2" };

    private string Ported(string text)
    {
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
