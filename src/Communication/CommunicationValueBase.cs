/*
 * Wraps one server reply: the constructor parses the content as XML, may unpack a Base64 gzip
 * payload, and reads a status flag from the root element's first child, setting Success, ErrorCode
 * and ErrorDetail. Later children of the root are read by position through GetValue and GetTable,
 * both offset by one to skip the flag. Parse and decompression exceptions are caught and turn into
 * a failed result.
 */
using System;
using System.IO;
using CommonTool.Xml;
using ICSharpCode.SharpZipLib.GZip;
using System.Text;
using UnityEngine;

public abstract class CommunicationValueBase
{
    public XmlDocument Xml;
    public bool Success;
    public string ErrorCode;
    public string ErrorDetail = string.Empty;
    /// <summary>
    /// _type 1 unpacks a compressed payload first, 3 only parses and keeps Success true without
    /// checking any flag, and any other value skips unpacking but still checks the flag.
    /// </summary>
    public CommunicationValueBase(bool _success, string _content, int _type)
    {
        this.Success = _success;
        if (!Success)
        {
            this.ErrorCode = "SYS_WWW_FAILED";
        }
        else
        {
            try
            {
                this.Xml = new XmlDocument();
                Xml.LoadXml(_content);
                if (_type == 3)
                {
                    return;
                }
                if (_type == 1)
                {
                    // Type 1 replies carry the compressed text three first-child levels deep, and
                    // its unpacked form replaces the document.
                    string _temp = Xml.FirstChild.FirstChild.FirstChild.InnerText;
                    _temp = UTF8StringDeCompress(_temp);
                    Xml.LoadQwString(_temp);

                }
                // Child 0 must read exactly "1"; on failure child 1 holds the code and the last
                // child holds the detail text.
                this.Success = GetValueByIndex(0) == "1" ? true : false;
                if (!Success)
                {
                    this.ErrorCode = GetValueByIndex(1);
                    this.ErrorDetail = Xml.FirstChild.LastChild.InnerText.Replace("<br>", "\n");
                }
            }

            catch (Exception e)
            {
                Debug.Log(e.ToString());
                Success = false;
                this.ErrorCode = "WCF_FORMAT_ERROR"; 
                this.ErrorDetail = e.ToString();
            }
           
        }
    }

    /// <summary>
    /// Base64-decodes, gunzips in 4096-byte chunks until Read returns 0, then decodes the bytes as
    /// UTF-8; bad Base64 throws FormatException, which the constructor catches.
    /// </summary>
    public static string UTF8StringDeCompress(string strCompressed)
    {
        StringBuilder _builder = new StringBuilder();
        byte[] _buf = new byte[4096];
        byte[] _zippedBytes = System.Convert.FromBase64String(strCompressed);
        MemoryStream _memStream = new MemoryStream(_zippedBytes);
        Stream _stream = new GZipInputStream(_memStream);
        using (var outStream = new MemoryStream())
        {
            int _len;
            while ((_len = _stream.Read(_buf, 0, _buf.Length)) > 0)
                outStream.Write(_buf, 0, _len);
            _builder.Append(Encoding.UTF8.GetString(outStream.ToArray()));
        }
        _stream.Close();
        return _builder.ToString();
    }
    
    public string GetValue(int _index)
    {
        // Skips the status flag, so GetValue(0) reads child 1.
        return GetValueByIndex(_index + 1);
    }
    private string GetValueByIndex(int _index)
    {
        if (Xml.FirstChild.ChildNodes.Count > _index)
        {
            return Xml.FirstChild.ChildNodes[_index].InnerText;
        }
        return string.Empty;
    }
    public XmlNode GetTable(int _index)
    {
		if(Xml!=null)
        	return Xml.FirstChild.ChildNodes[_index + 1];
		else
			return null;
    }
    public override string ToString()
    {
        if (Xml != null)
        {
            return Xml.InnerXml;
        }

        return string.Empty;
    }

    public int getSize()
    {
       return Xml.FirstChild.ChildNodes.Count;
    }
}
