/*
 * Keeps the game's NGUI atlases in static fields and turns codes and levels into sprite or atlas
 * names. On first use of the class, a static constructor loads the shader and the bundled atlases
 * from Resources. Coroutines supply the other atlases later: each downloads a versioned asset
 * bundle, puts GameShader on the atlas material and stores the atlas. TipsAtlas, the MainCity
 * atlases and SkillAtlas entries stay null or absent until their coroutine succeeds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AltasManager
{
    public static UIAtlas PublicAltas = null;
    public static UIAtlas HeadAltas = null;
    public static UIAtlas YanAtlas = null;
    public static UIAtlas TipsAtlas = null;
    public static UIAtlas FightAtlas = null;
    public static UIAtlas LanguageIconAltas = null;
    public static UIAtlas MainCityAtlas1 = null;
    public static UIAtlas MainCityAtlas2 = null;
    public static UIAtlas MainCityAtlas3 = null;
    public static UIAtlas MainCityAtlas4 = null;
    /// <summary>
    /// Put on the sprite material of each atlas the download coroutines store, replacing the shader
    /// the bundle carried.
    /// </summary>
    public static Shader GameShader;

    /// <summary>
    /// Keyed by skill code. Only DownloadSkillAsset adds to it and GetSkillAtlasByCode reads it, so
    /// a code is absent until its download completes.
    /// </summary>
    public static Dictionary<string, UIAtlas> SkillAtlas = new Dictionary<string, UIAtlas>();

    static AltasManager()
    {
        Init();
    }

    private static void Init()
    {
        // Resources.Load gives null when nothing exists at the path, and the as cast gives null on
        // a type mismatch, so any of these fields can be null.
        GameShader = Resources.Load<Shader>("Shaders/Unlit - Transparent Colored");
        PublicAltas = Resources.Load("Atlas/UI_Public_Atlas", typeof(UIAtlas)) as UIAtlas;
        HeadAltas = Resources.Load("Atlas/Head", typeof(UIAtlas)) as UIAtlas;
        YanAtlas = Resources.Load("Atlas/UI_Yan_SystemAtlas", typeof(UIAtlas)) as UIAtlas;
        FightAtlas = Resources.Load("Atlas/FightAtlas", typeof(UIAtlas)) as UIAtlas;
        LanguageIconAltas = Resources.Load("Atlas/Language_Icon_Atlas", typeof(UIAtlas)) as UIAtlas;
    }

    /// <summary>
    /// Needs at least five characters unless the code starts with "84", since int.Parse of an empty
    /// remainder throws. Example "020117": "01" gives "Fire_", and 17 % 15 = 2 gives tier 1, so the
    /// result is "Fire_1".
    /// </summary>
    public static string GetKitSpriteName(string _code)
    {
        string head = _code.Substring(0, 2);
        string result = string.Empty;

        if (head.Equals("84"))
        {
            return head;
        }

        // Type digits other than 01 to 04 leave the prefix empty, so the result is the tier digit
        // alone.
        string type = _code.Substring(2, 2);
        switch (_code.Substring(2, 2))
        {
            case "01":
                result = "Fire_";
                break;
            case "02":
                result = "Water_";
                break;
            case "03":
                result = "Wind_";
                break;
            case "04":
                result = "Earth_";
                break;
        }

        // The modulo keeps the value in 0 to 14: 0–3 gives 1, 4–6 gives 2, 7–9 gives 3, 10–12
        // gives 4 and 13–14 gives 5.
        int lastIndex = int.Parse(_code.Substring(4)) % 15;
        if (lastIndex <= 3)
        {
            result += "1";
        }
        else if (lastIndex <= 6)
        {
            result += "2";
        }
        else if (lastIndex <= 9)
        {
            result += "3";
        }
        else if (lastIndex <= 12)
        {
            result += "4";
        }
        else if (lastIndex <= 15)
        {
            result += "5";
        }
        return result;
    }

    /// <summary>
    /// Levels outside 1 to 5 give an empty string.
    /// </summary>
    public static string GetBorderNameByHeroLevel(int _level)
    {
        string result = string.Empty;
        switch (_level)
        {
            case 5:
                result = "F_userO";
                break;
            case 4:
                result = "F_userV";
                break;
            case 3:
                result = "F_userB";
                break;
            case 2:
                result = "F_userG";
                break;
            case 1:
                result = "F_userW";
                break;
        }
        return result;
    }

    /// <summary>
    /// Codes starting "0001" share TipsAtlas, which is null until DownloadTipAsset succeeds. Other
    /// codes come from SkillAtlas, or null if not downloaded.
    /// </summary>
    public static UIAtlas GetSkillAtlasByCode(string _code)
    {
        if (_code.Length < 4)
        {
            NGUIDebug.Log("ErrorCode:" + _code);
            return null;
        }

        if (_code.Substring(0, 4) == "0001")
        {
            return TipsAtlas;
        }
        else if (SkillAtlas.ContainsKey(_code))
        {
            return SkillAtlas[_code];
        }
        else
        {
            return null;
        }
    }




    /// <summary>
    /// An empty code ends at once. The version defaults to 1 unless GameSystem.AssetFilesVersion
    /// lists the code. LoadFromCacheOrDownload reuses a cached bundle for the same path and version
    /// and downloads again when the version changes. Errors are only logged.
    /// </summary>
    public static IEnumerator DownloadSkillAsset(string _path, string _code)
    {
        if (_code == string.Empty)
        {
            yield break;
        }

        int _version = 1;

        if (GameSystem.AssetFilesVersion.ContainsKey(_code))
        {
            _version = int.Parse(GameSystem.AssetFilesVersion[_code]);
        }

        var www = WWW.LoadFromCacheOrDownload(_path, _version);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            var bundle = www.assetBundle;
            var atlas = bundle.Load(_code, typeof(UIAtlas)) as UIAtlas;
            if (atlas != null)
            {
                atlas.spriteMaterial.shader = GameShader;
                // A code already present keeps its first atlas, so a repeated download doesn't
                // throw on Add.
                if (!SkillAtlas.ContainsKey(_code))
                {
                    SkillAtlas.Add(_code, atlas);
                }
            }
            // Unload(false) frees the bundle but keeps the atlas loaded from it, so the stored
            // reference stays usable.
            bundle.Unload(false);
        }
    }

    /// <summary>
    /// Always asks for version 1, so once cached the effect bundle is reused rather than downloaded
    /// again.
    /// </summary>
    public static IEnumerator DownloadTipAsset()
    {
        int _version = 1;

        var www = WWW.LoadFromCacheOrDownload(AssetServerAddressManager.Instance.GetEffectAssetsPath(), _version);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            var bundle = www.assetBundle;
            var atlas = bundle.Load("Effect_Atlas_3", typeof(UIAtlas)) as UIAtlas;
            if (atlas != null)
            {
                atlas.spriteMaterial.shader = GameShader;
                TipsAtlas = atlas;
            }
            bundle.Unload(false);
        }
    }

    /// <summary>
    /// Only the four MainCity names are stored; other codes are loaded and not kept. Camera.main
    /// must carry a Root component, whose matching CanLoadMainCityAltas flag is set.
    /// </summary>
    public static IEnumerator DownloadAtlas(string _path, string _code)
    {
        int _version = 1;

        if (GameSystem.AssetFilesVersion.ContainsKey(_code))
        {
            _version = int.Parse(GameSystem.AssetFilesVersion[_code]);
        }

        var www = WWW.LoadFromCacheOrDownload(_path, _version);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            var bundle = www.assetBundle;
            var atlas = bundle.Load(_code, typeof(UIAtlas)) as UIAtlas;

            if (atlas != null)
            {
                switch (_code)
                {
                    case "MainCity_Atlas1":
                        MainCityAtlas1 = atlas;
                        MainCityAtlas1.spriteMaterial.shader = GameShader;
                        Camera.main.GetComponent<Root>().CanLoadMainCityAltas1 = true;
                        break;
                    case "MainCity_Atlas2":
                        MainCityAtlas2 = atlas;
                        MainCityAtlas2.spriteMaterial.shader = GameShader;
                        Camera.main.GetComponent<Root>().CanLoadMainCityAltas2 = true;
                        break;
                    case "MainCity_Atlas3":
                        MainCityAtlas3 = atlas;
                        MainCityAtlas3.spriteMaterial.shader = GameShader;
                        Camera.main.GetComponent<Root>().CanLoadMainCityAltas3 = true;
                        break;
                    case "MainCity_Atlas4":
                        MainCityAtlas4 = atlas;
                        MainCityAtlas4.spriteMaterial.shader = GameShader;
                        Camera.main.GetComponent<Root>().CanLoadMainCityAltas4 = true;
                        break;
                }
            }
            bundle.Unload(false);
        }
    }

    /// <summary>
    /// Loads again on each call instead of keeping the atlas in a field.
    /// </summary>
    public static UIAtlas GetNumberAtlas()
    {
        return Resources.Load("Atlas/Number_Atlas", typeof(UIAtlas)) as UIAtlas;
    }

    /// <summary>
    /// Types other than 1 to 3 give an empty string.
    /// </summary>
    public static string GetServerBigSpriteNameByType(int _type)
    {
        string result = string.Empty;
        switch (_type)
        {
            case 1:
                result = "IconBig_new";
                break;
            case 2:
                result = "IconBig_hot";
                break;
            case 3:
                result = "IconBig_upkeep";
                break;
        }
        return result;
    }
}
