/*
 * Loads the header configuration text asset into a shared XmlDocument on first use of the class; a
 * missing asset makes initialization fail.
 */
using UnityEngine;
using CommonTool.Xml;

public class HeaderManager
{
    public static string path = "Config/HeaderConfig";

    public static readonly XmlDocument xml = new XmlDocument();

    static HeaderManager()
    {
        TextAsset bindata = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xml.LoadXml(bindata.text);
    }
}
