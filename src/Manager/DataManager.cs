/*
 * Holds settings for the whole process. The static constructor resets every static field and then
 * reads two XML text assets from Resources. The first is the game definition (version, platform,
 * recharge and server addresses, language); the second maps resource type codes to display names.
 * Player options and last-login details are read from and written to PlayerPrefs on every access,
 * so they last across runs, while DisableOld lives only in memory. The MAC address is worked out
 * on demand.
 */
using CommonTool.Xml;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;

public class DataManager
{
    public static string GameVersion;

    public static string GamePlatForm;

	public static string RechargeAddress;
	
	public static string RechargePlatForm;
	
	public static string CurrentLoginAddress;
	
	public static string ServerAddress;

    public static string PushAPI;

    public static string Language;

	public static int StrengthType;

	public static Dictionary<string,string> DictResouceType = new Dictionary<string, string>();
	
	public static Dictionary<string,string> DictLoginKeyRecord = new Dictionary<string, string>();
	
	public static string GameDefinePath = "Config/GameDefine";
	
	private static string pathResoucesType = "Config/ResoursesTyeConfig";
	
	private static XmlDocument loginKeyRecordXml = null;

    public static string OpenUDID = string.Empty;     //openudid

    public static bool IsLanguageFromServer;

    private static bool disableOld = false;

    /// <summary>
    /// Both loaders run on the first use of any DataManager member; if they throw, C# reports a
    /// type initialization failure on that access and on every later one.
    /// </summary>
    static DataManager()
    {
        GameVersion = string.Empty;
        GamePlatForm = string.Empty;
        RechargeAddress = string.Empty;
        RechargePlatForm = string.Empty;
        CurrentLoginAddress = string.Empty;
        ServerAddress = string.Empty;
        PushAPI = string.Empty;
        Language = string.Empty;
        StrengthType = 0;
        DictResouceType = new System.Collections.Generic.Dictionary<string, string>();
        DictLoginKeyRecord = new System.Collections.Generic.Dictionary<string, string>();
        GameDefinePath = "Config/GameDefine";
        pathResoucesType = "Config/ResoursesTyeConfig";
        loginKeyRecordXml = null;
        OpenUDID = string.Empty;
        IsLanguageFromServer = false;
        disableOld = false;
        InitGameInfo();
        InitResourcesInfo();
    }

    /// <summary>
    /// Scans network interfaces and stops at the first one described as "en0" or having a non-empty
    /// physical address; if none qualifies the result is empty.
    /// </summary>
    public static string MacAddress
    {
        get
        {
            try
            {
                string mac_dress = string.Empty;
                NetworkInterface[] mac_s = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface mac in mac_s)
                {
                    Debug.Log(mac.Description);
					if (mac.Description == "en0"){
						mac_dress = mac.GetPhysicalAddress().ToString();
						break;
					}
					mac_dress = mac.GetPhysicalAddress().ToString();
					if (mac_dress != string.Empty) {
						break;
					}
                }

                // A 12-character address is split into pairs joined by colons, so "AABBCCDDEEFF"
                // becomes "AA:BB:CC:DD:EE:FF"; other lengths are returned as read.
                if (mac_dress.Length == 12)
                {
                    string resultStr = string.Empty;

                    for (int i = 0; i < mac_dress.Length; i += 2)
                    {
                        resultStr = resultStr + mac_dress.Substring(i, 2) + ":";
                    }

                    return resultStr.TrimEnd(':');
                }

                return mac_dress;
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            return string.Empty;
        }
    } // MAC地址

    public static string IDFA
    {
        get
        {
            return string.Empty;
        }
    } // 终端唯一识别号

    /// <summary>
    /// Reads attributes from the first child of the first child of the document's first child;
    /// pushapi alone is checked for absence and falls back to empty.
    /// </summary>
    private static void InitGameInfo()
    {
        XmlDocument xml = new XmlDocument();
        TextAsset bindata = (TextAsset)Resources.Load(GameDefinePath, typeof(TextAsset));
        xml.LoadXml(bindata.text);
        XmlNode node = xml.FirstChild.FirstChild.FirstChild;
        GameVersion = node.Attributes["version"].Value;
        GamePlatForm = node.Attributes["platform"].Value;
        RechargeAddress = node.Attributes["rechargeAddress"].Value;
        RechargePlatForm = node.Attributes["rechargeplatform"].Value;
        // The version is appended as a query parameter: serveraddress "host?id=1" with version "v"
        // gives "host?id=1&version=v".
        ServerAddress = node.Attributes["serveraddress"].Value + "&version=" + GameVersion;
        PushAPI = node.Attributes["pushapi"] != null ? node.Attributes["pushapi"].Value : string.Empty;
        // The language code comes from the second child node and the server-language flag from the
        // third; bool.Parse throws unless that text reads true or false.
        XmlNode langugaeNode = xml.FirstChild.ChildNodes[1];
        Language = langugaeNode.InnerText;
        IsLanguageFromServer = bool.Parse(xml.FirstChild.ChildNodes[2].InnerText);
    }

    /// <summary>初始化资源类型显示 /// </summary>
    private static void InitResourcesInfo()
    {
        XmlDocument xml = new XmlDocument();
        TextAsset bindata = (TextAsset)Resources.Load(pathResoucesType, typeof(TextAsset));
        xml.LoadXml(bindata.text);
        string code = string.Empty;
        string name = string.Empty;

        // Each child node supplies a code and a name; a repeated code overwrites the earlier name,
        // so the last entry wins.
        foreach (XmlNode confignode in xml.FirstChild)
        {
            code = confignode.Attributes["code"].Value;
            name = confignode.Attributes["name"].Value;
            if (DataManager.DictResouceType.ContainsKey(code))
            {
                DataManager.DictResouceType[code] = name;
            }
            else
            {
                DataManager.DictResouceType.Add(code, name);
            }
        }
    }
    public static string LoginKey
    {
        get
        {
            return PlayerPrefs.GetString("LoginKey", string.Empty);
        }

        set
        {
            PlayerPrefs.SetString("LoginKey", value);
        }
    }

    /// <summary>
    /// Stored as 1 or 0; unset means on, and any stored value other than 1 reads as off.
    /// </summary>
    public static bool SoundOption
    {
        get
        {
            return PlayerPrefs.GetInt("SoundOption", 1) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("SoundOption", value ? 1 : 0);
        }
    }

    public static bool AudioOption
    {
        get
        {
            return PlayerPrefs.GetInt("AudioOption", 1) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("AudioOption", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Unlike the sound options, this one defaults to off when unset.
    /// </summary>
    public static bool FightOption
    {
        get
        {
            return PlayerPrefs.GetInt("FightOption", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("FightOption", value ? 1 : 0);
        }
    }

    public static string PlayerID
    {
        get
        {
            return PlayerPrefs.GetString("PlayerID", string.Empty);
        }

        set
        {
            PlayerPrefs.SetString("PlayerID", value);
        }
    }

    /// <summary>
    /// Kept only in memory, so it starts as false on every run.
    /// </summary>
    public static bool DisableOld
    {
        get
        {
            return disableOld;
        }

        set
        {
            disableOld = value;
        }
    }

    /// <summary>
    /// Defaults to 0.6 when nothing has been saved.
    /// </summary>
    public static float FightSpeed
    {
        get
        {
            return PlayerPrefs.GetFloat("FightSpeed", 0.6f);
        }

        set
        {
            PlayerPrefs.SetFloat("FightSpeed", value);
        }
    }

    /// <summary>
    /// The PlayerPrefs key ("CurrentServerCode") differs from the property name; changing the key
    /// would lose saved values.
    /// </summary>
    public static string LastLoginServerCode
    {
        get
        {
            return PlayerPrefs.GetString("CurrentServerCode", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("CurrentServerCode", value);
        }
    } // 服务器名CODE

    /// <summary>
    /// Saved in converted form through the CommonUntils pair, so values read back correctly only
    /// through this property.
    /// </summary>
    public static string LastLoginServerName
    {
        get
        {
            string name = PlayerPrefs.GetString("CurrentServerName", string.Empty);
            return CommonUntils.ConvertBinaryStringToNormalString(name);
        }
        set
        {
            PlayerPrefs.SetString("CurrentServerName", CommonUntils.ConvertNormalStringToBinaryString(value));
        }
    } // 服务器名

    public static int LastLoginServerType
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentServerType", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentServerType", value);
        }
    }	// 服务器类型

	public static string LastLoginAddresss
	{
		get
		{
			return PlayerPrefs.GetString("CurrentAddresss", string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("CurrentAddresss", value);
		}
	}// 登录地址

	
	public static string LastLoginPPkey
	{
		get
		{
			return PlayerPrefs.GetString("PPkey", string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("PPkey", value);
		}
	}
	
	public static string LastLoginUmenKey
	{
		get
		{
			return PlayerPrefs.GetString("UmenKey", string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("UmenKey", value);
		}
	}

    /// <summary>
    /// -1 until a version has been saved.
    /// </summary>
    public static int AssetDownLoadVersion
    {
        get
        {
            return PlayerPrefs.GetInt("AssetDownLoadVersion", -1);
        }
        set
        {
            PlayerPrefs.SetInt("AssetDownLoadVersion", value);
        }
    }

    public static int LastLoadResourceNums
    {
        get
        {
            return PlayerPrefs.GetInt("LastLoadResourceNums", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LastLoadResourceNums", value);
        }
    }
}
