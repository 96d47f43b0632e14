/*
 * Keeps one static TCP connection to the chat server. Commands go out as UTF-8 lines, while
 * incoming bytes collect in mBuffer until a newline, and each complete line becomes a
 * SocketClientPackage queued in mPackages. Callers connect first, then call Recieve to parse what
 * has arrived and ReceivePackage to hand queued packets to a receiver; ClearPackage drops both the
 * buffered text and the queue.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// 与通信（聊天）服务器的长连接：发送命令，接收并解析数据包
/// </summary>
public static class SocketClient
{
    private static TcpClient mClient;
    private static readonly StringBuilder mBuffer = new StringBuilder();
    private static readonly List<SocketClientPackage> mPackages = new List<SocketClientPackage>();

    public static bool Connected
    {
        get { return mClient != null && mClient.Connected; }
    }

    public static bool Connect(string _address, int _port)
    {
        // Any earlier connection is closed first, so mClient holds at most one client.
        Close();
        try
        {
            mClient = new TcpClient();
            mClient.Connect(_address, _port);
        }
        catch (Exception)
        {
            // A failed connect leaves mClient null, so both Connected and the return value are
            // false.
            mClient = null;
        }
        return Connected;
    }

    public static void SendCommand(int _command1, int _command2, params object[] _fields)
    {
        if (!Connected)
        {
            return;
        }
        byte[] _data = Encoding.UTF8.GetBytes(new SocketClientPackage(_command1, _command2, _fields).ToLine() + "\n");
        mClient.GetStream().Write(_data, 0, _data.Length);
    }

    /// <summary>
    /// 读取已到达的数据，解析出完整的数据包
    /// </summary>
    public static void Recieve()
    {
        NetworkStream _stream = mClient.GetStream();
        byte[] _buf = new byte[4096];
        while (_stream.DataAvailable)
        {
            int _len = _stream.Read(_buf, 0, _buf.Length);
            mBuffer.Append(Encoding.UTF8.GetString(_buf, 0, _len));
        }
        string _text = mBuffer.ToString();
        // Only text up to the last newline is parsed, and a partial tail stays in mBuffer; for
        // example, "100,1,a\n100,1" queues one package and keeps "100,1".
        int _end = _text.LastIndexOf('\n');
        if (_end < 0)
        {
            return;
        }
        mBuffer.Remove(0, _end + 1);
        foreach (string _line in _text.Substring(0, _end).Split('\n'))
        {
            if (_line.Length > 0)
            {
                mPackages.Add(SocketClientPackage.Parse(_line));
            }
        }
    }

    /// <summary>
    /// 把收到的数据包逐个交给界面处理（处理出错时，其余的包留到下次）
    /// </summary>
    public static void ReceivePackage(SocketClientInterface _receiver)
    {
        while (mPackages.Count > 0)
        {
            SocketClientPackage _package = mPackages[0];
            // The package is removed before it is handled, so if OnReceivedCommand throws, that
            // package is lost while the rest wait for the next call.
            mPackages.RemoveAt(0);
            _receiver.OnReceivedCommand(_package);
        }
    }

    public static void ClearPackage()
    {
        mPackages.Clear();
        mBuffer.Length = 0;
    }

    public static void Close()
    {
        if (mClient != null)
        {
            mClient.Close();
            mClient = null;
        }
    }
}
