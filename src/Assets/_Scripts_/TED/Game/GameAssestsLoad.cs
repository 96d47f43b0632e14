/*
 * Coroutines that fetch asset bundles through Unity's WWW cache and hand each bundle's main asset
 * to a target. Every method takes the bundle name from the path's file name, finds its version in
 * GameSystem.AssetFilesVersion, waits on the download, then releases the bundle with Unload(false)
 * so the extracted asset stays usable. LoadTexture and LoadMaterial share one static Textures
 * cache keyed by bundle name, so a name is fetched once per run and later requests are served from
 * memory. The LoadAudio overloads do not cache; they store the clip in a field chosen by the
 * bundle name. All of them are iterators driven as coroutines, and they yield the WWW request to
 * wait for it.
 */
using System.Collections;
using UnityEngine;
using CommonTool.Xml;

public class GameAssestsLoad
{
    /// <summary>
    /// Single lock object shared by every loader here; it guards the Textures cache and the audio
    /// assignments.
    /// </summary>
    static object locker = new object();
    /// <summary>
    /// 图集对象
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, Texture> Textures = new System.Collections.Generic.Dictionary<string, Texture>();

    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_texture"></param>
    /// <returns></returns>
    public static IEnumerator LoadTexture(string _path, UITexture _texture)
    {
        // Derives the bundle name. For example "ui/bg/main_bg.unity3d" becomes "main_bg.unity3d"
        // after the last slash, then "main_bg" up to the first dot. A path with no slash keeps its
        // whole text, because -1 + 1 = 0. A name with no dot makes Substring throw
        // ArgumentOutOfRangeException.
        string _assetBundleName = _path.Substring(_path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        // Falls back to version 1 when the name has no entry; an entry that is present must parse
        // as an int or int.Parse throws.
        int _version = 1;
        if (GameSystem.AssetFilesVersion.ContainsKey(_assetBundleName))
        {
            _version = int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]);
        }
        lock (locker)
        {
            // Downloads only on a cache miss; a hit goes straight to the else branch and assigns
            // at once, without yielding.
            if (!Textures.ContainsKey(_assetBundleName))
            {
                // Unity reuses its local copy when the same path and version were cached before; a
                // different version forces a new download.
                WWW www = WWW.LoadFromCacheOrDownload(_path, _version);
                // The coroutine suspends here until the request finishes, and other loaders can
                // run and fill Textures in the meantime.
                yield return www;
                if (www.error != null)
                {
                    // Checks again because another call for the same name may have cached the
                    // texture while this one was waiting.
                    if (Textures.ContainsKey(_assetBundleName))
                    {
                        if (_texture != null)
                        {
                            _texture.mainTexture = Textures[_assetBundleName];
                        }
                    }
                    else
                    {
                        // With nothing cached, yields a fresh LoadTexture call with the same
                        // arguments, so the download is tried again.
                        yield return LoadTexture(_path, _texture);
                    }
                    Debug.Log(www.error);
                }
                else
                {
                    // The bundle can be null even without an error; in that case nothing is cached
                    // and the target is left unchanged.
                    AssetBundle bundle = www.assetBundle;
                    if (bundle != null)
                    {
                        // mainAsset is cast with "as", so an asset that is not a Texture is cached
                        // and assigned as null.
                        Texture _textureAsset = bundle.mainAsset as Texture;
                        // Checked again before Add, since Dictionary.Add throws on a key that
                        // another coroutine stored during the yield.
                        if (!Textures.ContainsKey(_assetBundleName))
                        {
                            Textures.Add(_assetBundleName, _textureAsset);
                        }
                        // A null target is allowed, which just fills the cache for later callers.
                        if (_texture != null)
                        {
                            _texture.mainTexture = _textureAsset;
                        }
                        // Unload(false) frees the bundle but keeps the loaded Texture alive, so
                        // the cached entry and the assigned texture stay valid; Unload(true) would
                        // destroy them.
                        bundle.Unload(false);
                    }
                }
            }
            else
            {
                if (_texture != null)
                {
                    _texture.mainTexture = Textures[_assetBundleName];
                }
            }
        }
    }


    /// <summary>
    /// 加载材质
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_texture"></param>
    /// <returns></returns>
    public static IEnumerator LoadMaterial(string _path, Material _texture)
    {
        // Same steps as LoadTexture, but the result goes to a Material's mainTexture. Because the
        // cache is shared, a bundle loaded by either method serves the other.
        string _assetBundleName = _path.Substring(_path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        int _version = 1;
        if (GameSystem.AssetFilesVersion.ContainsKey(_assetBundleName))
        {
            _version = int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]);
        }
        lock (locker)
        {
            if (!Textures.ContainsKey(_assetBundleName))
            {
                WWW www = WWW.LoadFromCacheOrDownload(_path, _version);
                yield return www;
                if (www.error != null)
                {
                    if (Textures.ContainsKey(_assetBundleName))
                    {
                        if (_texture != null)
                        {
                            _texture.mainTexture = Textures[_assetBundleName];
                        }
                    }
                    else
                    {
                        // Retries with the same arguments when the download failed and no other
                        // call has cached the texture.
                        yield return LoadMaterial(_path, _texture);
                    }
                    Debug.Log(www.error);
                }
                else
                {
                    AssetBundle bundle = www.assetBundle;
                    if (bundle != null)
                    {
                        Texture _textureAsset = bundle.mainAsset as Texture;
                        if (!Textures.ContainsKey(_assetBundleName))
                        {
                            Textures.Add(_assetBundleName, _textureAsset);
                        }
                        if (_texture != null)
                        {
                            _texture.mainTexture = _textureAsset;
                        }
                        // Keeps the extracted Texture while releasing the bundle's own data.
                        bundle.Unload(false);
                    }
                }
            }
            else
            {
                if (_texture != null)
                {
                    _texture.mainTexture = Textures[_assetBundleName];
                }
            }
        }
    }

    /// <summary>
    /// 异步加载背景音乐
    /// </summary>
    /// <param name="path"></param>
    /// <param name="_stage"></param>
    /// <returns></returns>
    public static IEnumerator LoadAudio(string path, FightStage _stage)
    {
        // Uses the same name derivation as the texture loaders, for example
        // "audio/06000003.unity3d" gives "06000003".
        string _assetBundleName = path.Substring(path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        // Unlike the texture loaders there is no default version here: the name must exist in
        // AssetFilesVersion, or the indexer throws KeyNotFoundException before any download
        // starts.
        WWW www = WWW.LoadFromCacheOrDownload(path, int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]));

        // Loops until Unity's cache system is ready, yielding the request on each pass.
        while (!Caching.ready)
        {
            yield return www;
        }
        // This final yield makes sure the request has finished before its error or assetBundle is
        // read.
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            // Holds the shared lock while the bundle is read and the stage field is set.
            lock (locker)
            {
                AssetBundle bundle = www.assetBundle;
                AudioClip _audioClip = bundle.mainAsset as AudioClip;
                // Each bundle name is routed to the stage field with the same suffix. A name with
                // no case falls to default, so the clip is dropped but the bundle is still
                // unloaded.
                switch (_assetBundleName)
                {
                    case "06000001":
                        _stage.Audio_06000001 = _audioClip;
                        break;
                    case "06000002":
                        _stage.Audio_06000002 = _audioClip;
                        break;
                    case "06000003":
                        _stage.Audio_06000003 = _audioClip;
                        break;
                    case "06000004":
                        _stage.Audio_06000004 = _audioClip;
                        break;
                    case "06000005":
                        _stage.Audio_06000005 = _audioClip;
                        break;
                    case "06000006":
                        _stage.Audio_06000006 = _audioClip;
                        break;
                    case "06000007":
                        _stage.Audio_06000007 = _audioClip;
                        break;
                    case "06000008":
                        _stage.Audio_06000008 = _audioClip;
                        break;
                    case "06000009":
                        _stage.Audio_06000009 = _audioClip;
                        break;
                    case "06000010":
                        _stage.Audio_06000010 = _audioClip;
                        break;
                    case "06000011":
                        _stage.Audio_06000011 = _audioClip;
                        break;
                    case "06000012":
                        _stage.Audio_06000012 = _audioClip;
                        break;
                    case "06000013":
                        _stage.Audio_06000013 = _audioClip;
                        break;
                    case "06000015":
                        _stage.Audio_06000015 = _audioClip;
                        break;
                    case "06000016":
                        _stage.Audio_06000016 = _audioClip;
                        break;
                    case "06000017":
                        _stage.Audio_06000017 = _audioClip;
                        break;
                    case "06000018":
                        _stage.Audio_06000018 = _audioClip;
                        break;
                    case "06000019":
                        _stage.Audio_06000019 = _audioClip;
                        break;
                    case "06000020":
                        _stage.Audio_06000020 = _audioClip;
                        break;
                    case "06000021":
                        _stage.Audio_06000021 = _audioClip;
                        break;
                    case "06000022":
                        _stage.Audio_06000022 = _audioClip;
                        break;
                    case "06000023":
                        _stage.Audio_06000023 = _audioClip;
                        break;
                    case "06000024":
                        _stage.Audio_06000024 = _audioClip;
                        break;
                    case "06000025":
                        _stage.Audio_06000025 = _audioClip;
                        break;
                    case "06000026":
                        _stage.Audio_06000026 = _audioClip;
                        break;
                    case "06000027":
                        _stage.Audio_06000027 = _audioClip;
                        break;
                    case "06000028":
                        _stage.Audio_06000028 = _audioClip;
                        break;
                    case "06000029":
                        _stage.Audio_06000029 = _audioClip;
                        break;
                    case "06000030":
                        _stage.Audio_06000030 = _audioClip;
                        break;
                    case "06000031":
                        _stage.Audio_06000031 = _audioClip;
                        break;
                    case "06000032":
                        _stage.Audio_06000032 = _audioClip;
                        break;
                    case "06000033":
                        _stage.Audio_06000033 = _audioClip;
                        break;
                    case "06000034":
                        _stage.Audio_06000034 = _audioClip;
                        break;
                    case "06000035":
                        _stage.Audio_06000035 = _audioClip;
                        break;
                    default:
                        break;
                }
                // Releases the bundle's data while the assigned AudioClip stays usable.
                bundle.Unload(false);
            }
        }
    }

    /// <summary>
    /// Routes clips to SoundPlayManager.Instance instead of a stage. The names that begin with 06
    /// go to the click sounds here, so the same bundle name ends up in a different place than in
    /// the FightStage overload.
    /// </summary>
    public static IEnumerator LoadAudio(string path, Root _stage)
    {
        string _assetBundleName = path.Substring(path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        WWW www = WWW.LoadFromCacheOrDownload(path, int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]));
        while (!Caching.ready)
        {
            yield return www;
        }
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            lock (locker)
            {
                AssetBundle bundle = www.assetBundle;
                AudioClip _audioClip = bundle.mainAsset as AudioClip;
                // There is no default branch, so a name without a case changes no field but is
                // still counted below.
                switch (_assetBundleName)
                {
                    case "05000001":
                        SoundPlayManager.Instance.LoginMusic = _audioClip;
                        break;
                    case "05000002":
                        SoundPlayManager.Instance.MapMusic = _audioClip;
                        break;
                    case "05000003":
                        SoundPlayManager.Instance.FightMusic = _audioClip;
                        break;
                    case "05000004":
                        SoundPlayManager.Instance.MazeMusic = _audioClip;
                        break;
                    case "05000005":
                        SoundPlayManager.Instance.MazeFightMusic = _audioClip;
                        break;
                    case "05000006":
                        SoundPlayManager.Instance.WorldBossMusic = _audioClip;
                        break;
                    case "05000007":
                        SoundPlayManager.Instance.WorldFightMusic = _audioClip;
                        break;
                    case "06000001":
                        SoundPlayManager.Instance.SureClickAudio = _audioClip;
                        break;
                    case "06000002":
                        SoundPlayManager.Instance.BackClickAudio = _audioClip;
                        break;
                }
                bundle.Unload(false);
                // Counts every successful download, whether or not a field was set; failed
                // downloads return before this line and are not counted.
                SoundPlayManager.Instance.LoadMusicNum++;
            }
        }
    }


    /// <summary>
    /// 异步加载背景音乐
    /// </summary>
    /// <param name="path"></param>
    /// <param name="_stage"></param>
    /// <returns></returns>
    public static IEnumerator LoadAudio(string path, GroupBattleStage _stage)
    {
        // Loads a clip for a GroupBattleStage; only the name 05000006 is assigned, and any other
        // clip is dropped.
        string _assetBundleName = path.Substring(path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        // As in the other audio loaders, the name must already have a version entry.
        WWW www = WWW.LoadFromCacheOrDownload(path, int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]));
        while (!Caching.ready)
        {
            yield return www;
        }
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            lock (locker)
            {
                AssetBundle bundle = www.assetBundle;
                AudioClip _audioClip = bundle.mainAsset as AudioClip;
                switch (_assetBundleName)
                {
                    case "05000006":
                        _stage.WorldBossMusic = _audioClip;
                        break;
                }
                bundle.Unload(false);
            }
        }
    }
}
