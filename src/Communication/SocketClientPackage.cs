/*
 * Converts a two-level command and its fields to and from a single comma-separated text line.
 * Parse reverses ToLine, except that every parsed field comes back as a string.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 通信服务器的一个数据包：两级命令号和参数
/// 传输格式为一行：命令1,命令2,参数...（参数经过URL编码）
/// </summary>
public class SocketClientPackage
{
    public int Command1;
    public int Command2;
    public object[] Fields;

    public SocketClientPackage(int _command1, int _command2, object[] _fields)
    {
        Command1 = _command1;
        Command2 = _command2;
        Fields = _fields;
    }

    public string ToLine()
    {
        List<string> _values = new List<string>();
        _values.Add(Command1.ToString());
        _values.Add(Command2.ToString());
        foreach (object _field in Fields)
        {
            // Null fields become empty strings, and escaping keeps a comma inside a value from
            // splitting it.
            _values.Add(Uri.EscapeDataString(_field == null ? string.Empty : _field.ToString()));
        }
        return string.Join(",", _values.ToArray());
    }

    public static SocketClientPackage Parse(string _line)
    {
        string[] _values = _line.Split(',');
        // The line needs at least two values; "100,1" yields zero fields.
        object[] _fields = new object[_values.Length - 2];
        for (int i = 0; i < _fields.Length; i++)
        {
            _fields[i] = Uri.UnescapeDataString(_values[i + 2]);
        }
        return new SocketClientPackage(int.Parse(_values[0]), int.Parse(_values[1]), _fields);
    }
}
