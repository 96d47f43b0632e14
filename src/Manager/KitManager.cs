/*
 * Loads the kit configuration XML once into a shared document and fills StarVector with fixed
 * coordinate tables. Outer key n runs from 1 to 5 and holds an inner table keyed 1 through n, each
 * value a Vector3 with z left at 0. Reading any other outer key through the indexer throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonTool.Xml;

public class KitManager
{
    public static string path = "Config/KitConfig";

    public static Dictionary<int, Dictionary<int, Vector3>> StarVector = new Dictionary<int, Dictionary<int, Vector3>>();
    
    public static readonly XmlDocument xml = new XmlDocument();

    static KitManager()
    {
        TextAsset bindata = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xml.LoadXml(bindata.text);

        // Example: StarVector[3][2] is (-25.73, -17.36, 0). Entry 1 has the same value in tables 1
        // to 4, while table 5 raises its y to 34.67.
        Dictionary<int, Vector3> starVector1 = new Dictionary<int, Vector3>();
        starVector1.Add(1, new Vector3(7.58f, 31.64f));
        StarVector.Add(1, starVector1);

        Dictionary<int, Vector3> starVector2 = new Dictionary<int, Vector3>();
        starVector2.Add(1, new Vector3(7.58f, 31.64f));
        starVector2.Add(2, new Vector3(7.58f, -39.42f));
        StarVector.Add(2, starVector2);

        Dictionary<int, Vector3> starVector3 = new Dictionary<int, Vector3>();
        starVector3.Add(1, new Vector3(7.58f, 31.64f));
        starVector3.Add(2, new Vector3(-25.73f, -17.36f));
        starVector3.Add(3, new Vector3(40.3f, -17.36f));
        StarVector.Add(3, starVector3);

        Dictionary<int, Vector3> starVector4 = new Dictionary<int, Vector3>();
        starVector4.Add(1, new Vector3(7.58f, 31.64f));
        starVector4.Add(2, new Vector3(-27.8f, 5.7f));
        starVector4.Add(3, new Vector3(42.9f, 5.7f));
        starVector4.Add(4, new Vector3(7.58f, -39.3f));
        StarVector.Add(4, starVector4);

        Dictionary<int, Vector3> starVector5 = new Dictionary<int, Vector3>();
        starVector5.Add(1, new Vector3(7.58f, 34.67f));
        starVector5.Add(2, new Vector3(-30.9f, 7.3f));
        starVector5.Add(3, new Vector3(45.54f, 7.3f));
		starVector5.Add(4, new Vector3(-16.2f, -37.57f));
		starVector5.Add(5, new Vector3(31.8f, -37.57f));
        StarVector.Add(5, starVector5);
    }
}
