/*
 * Sends named requests to the server through WCFClient.Instance. Each send helper turns
 * alternating name and value arguments into DictionaryEntry pairs and passes them with the calling
 * stage and a method name. Several wrappers first check NewData flags, send only when the data is
 * not yet marked new, and report whether a request went out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 和服务器进行wcf交互逻辑的管理类
/// </summary>
public class WCFManager
{
    public static void SendToServer(IWCFInterface _stage, string _method, params object[] _values)
    {
        List<DictionaryEntry> listValue = new List<DictionaryEntry>();
        // Arguments are read as name, value pairs: ("_loginKey", key) gives one entry; with an odd
        // count the integer division drops the last argument.
        for (int i = 0; i < _values.Length / 2; i++)
        {
            listValue.Add(new DictionaryEntry(_values[i * 2], _values[i * 2 + 1]));
        }
        WCFClient.Instance.Send(_stage, true, DataManager.CurrentLoginAddress, "Client", _method, listValue);
    }

    /// <summary>
    /// Same pairing as SendToServer, but sent to the given path instead of
    /// DataManager.CurrentLoginAddress.
    /// </summary>
    public static void SendToServerGetAssetList(IWCFInterface _stage, string _method, string _path, params object[] _values)
    {
        List<DictionaryEntry> listValue = new List<DictionaryEntry>();
        for (int i = 0; i < _values.Length / 2; i++)
        {
            listValue.Add(new DictionaryEntry(_values[i * 2], _values[i * 2 + 1]));
        }
        WCFClient.Instance.Send(_stage, true, _path, "Client", _method, listValue);
    }

    #region 主要流程中WCF交互逻辑

    /// <summary>
    /// 用户数据及登录确认
    /// </summary>
    public static Boolean SentToServerPlayInfo(IWCFInterface _stage)
    {
        // Returns true when a request was sent and false when the player data is already marked
        // NewData.
        if (!GameSystem.Self.NewData)
        {
            WCFManager.SendToServer(_stage, "Player_Info",
                "_loginKey", GameSystem.Self.LoginKey);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 主界面时碎片，剩余时间等的刷新
    /// </summary>
    public static Boolean SentToServerPlayerRefresh(IWCFInterface _stage)
    {
        if (!GameSystem.MainCityRefreshData.NewData)
        {
            WCFManager.SendToServer(_stage, "Player_Refresh",
                "_loginKey", GameSystem.Self.LoginKey);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取卡牌信息
    /// </summary>
    public static bool SentToCard_My(IWCFInterface _stage)
    {
        // Sends if either the hero or the kit collection is not marked NewData, and sets
        // GetCardEnum to AddAllCard before sending.
        if (!GameSystem.Self.Heros.NewData || !GameSystem.Self.Kits.NewData)
        {
            CardInfoManager.GetCardEnum = EnumGetCard.AddAllCard;
            WCFManager.SendToServer(_stage, "Card_My",
                "_loginKey", GameSystem.Self.LoginKey,
                "_cards", string.Empty,
                "_cardCodes", string.Empty);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取卡牌信息
    /// </summary>
    public static void SentToCard_MyByIds(IWCFInterface _stage, string _ids)
    {
        // This variant sets GetCardEnum to InsertPartCard and passes ids; the by-cards variant
        // below passes codes and leaves GetCardEnum as it was.
        CardInfoManager.GetCardEnum = EnumGetCard.InsertPartCard;
        WCFManager.SendToServer(_stage, "Card_My",
                "_loginKey", GameSystem.Self.LoginKey,
                "_cards", _ids,
                "_cardCodes", string.Empty);
    }

    /// <summary>
    /// 获取卡牌信息
    /// </summary>
    public static void SentToCard_MyByCards(IWCFInterface _stage, string _cards)
    {
        WCFManager.SendToServer(_stage, "Card_My",
                "_loginKey", GameSystem.Self.LoginKey,
                "_cards", string.Empty,
                "_cardCodes", _cards);
    }

    /// <summary>
    /// 获取阵型信息
    /// </summary>
    public static bool SendToCard_My_Group(IWCFInterface _stage)
    {
        if (!GameSystem.Self.HeroGroups.NewData || !GameSystem.Self.KitGroups.NewData)
        {
            // This request takes its key from DataManager.LoginKey, while the other requests here
            // use GameSystem.Self.LoginKey.
            WCFManager.SendToServer(_stage, "Card_My_Group", "_loginKey", DataManager.LoginKey);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 调用 WCF 创建用户
    /// </summary>
    public static void SendToServerCreateUser(IWCFInterface _stage)
    {
        // The first five fields are sent as empty strings; version, platform and device ids come
        // from DataManager and the token from GameSystem.PushUsername.
        WCFManager.SendToServer(_stage, "Passport_Create",
            "_mac", string.Empty,
            "_device", string.Empty,
            "_os", string.Empty,
            "_udid", string.Empty,
            "_name", string.Empty,
            "_version", DataManager.GameVersion,
            "_disableOld", DataManager.DisableOld,
            "_platform", DataManager.GamePlatForm,
            "_macAddr", DataManager.MacAddress,
            "_idfa", DataManager.IDFA,
            "_openUdid", DataManager.OpenUDID,
            "_token", GameSystem.PushUsername);

    }

    /// <summary>
    /// 调用 WCF 卡牌资源
    /// </summary>
    public static void SendToCardResources(IWCFInterface _stage)
    {
        if (!CardResourceManager.NewData)
        {
            // Called with no extra arguments, so the parameter list is empty; nothing is sent if
            // resources are marked NewData, and unlike the other checks no result is returned.
            WCFManager.SendToServer(_stage, "Card_Resource");
        }
    }
    #endregion
}
