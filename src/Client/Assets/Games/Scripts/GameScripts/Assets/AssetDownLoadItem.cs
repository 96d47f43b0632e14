/*
 * Describes one downloadable asset by name, version, path and type. The four-argument constructor
 * fills all four, while the empty constructor leaves version and path as empty strings and type as
 * null.
 */
using UnityEngine;
using System;

public class AssetDownLoadItem : GameItem 
{
    #region 字段
    private string version = string.Empty;
    private string path = string.Empty;
    private string type;
    /// <summary>
    /// Starts at DateTime.MaxValue, later than any real time, until other code sets it.
    /// </summary>
    public DateTime RestTime = DateTime.MaxValue;
    #endregion

    #region 属性
    public string Version
    {
        get { return version; }
        set { version = value; }
    }

    public string Path
    {
        get { return path; }
        set { path = value; }
    }

    public string Type
    {
        get { return type; }
        set { type = value; }
    }
    #endregion

    #region 构造
    public AssetDownLoadItem(string _name, string _version, string _path, string _type)
    {
        Name = _name;
        Version = _version;
        Path = _path;
        Type = _type;
    }

    public AssetDownLoadItem()
    {

    }
    #endregion
}
