/*
 * Queues texture requests and downloads them one at a time as asset bundles, caching each loaded
 * texture by bundle name so later requests for that name skip the download. The static helpers
 * look for a CardLoadUntils or HeadLoadUntils component on the main camera and, if one is there,
 * enqueue a path built from a code; cards go to one component's queue, heads and legion logos to
 * the other's. Each frame Update starts LoadTextureOneByOne for the next queued AssetLoadItem once
 * the current one is marked IsCompleted. The coroutine assigns the texture to the item's
 * UITexture, marks the item completed and hides its optional loading object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleUntils : MonoBehaviour
{
    #region fields

    /// <summary>
    /// Item whose coroutine was last started; Update waits for its IsCompleted before dequeuing the
    /// next one.
    /// </summary>
    protected AssetLoadItem CurrentLoadItem;

    /// <summary>
    /// LockerLoad wraps the cache check and download in LoadTextureOneByOne; LockAddQueue guards
    /// enqueueing and the dequeue in Update.
    /// </summary>
    protected object LockerLoad = new object();
    protected object LockAddQueue = new object();
    /// <summary>
    /// Cache keyed by bundle name (file name without extension), filled on each successful download
    /// and read by later requests.
    /// </summary>
    protected Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();

    protected Queue<AssetLoadItem> QueueLoadItems = new Queue<AssetLoadItem>();

    #endregion

    #region methods

    private void Start()
    {
    }

    #region fetch asset

    /// <summary>
    /// Empties the queues of both loader components on the main camera, skipping any that is
    /// absent; textures already in Textures stay cached.
    /// </summary>
    public static void ClearAll()
    {
        CardLoadUntils _cardLoadUntils = Camera.main.GetComponent<CardLoadUntils>();
        if (_cardLoadUntils != null)
        {
            _cardLoadUntils.ClearCache();
        }

        HeadLoadUntils _headLoadUntil = Camera.main.GetComponent<HeadLoadUntils>();
        if (_headLoadUntil != null)
        {
            _headLoadUntil.ClearCache();
        }
    }

    public static void LoadHeadTexture(string _code, UITexture _texture)
    {
        HeadLoadUntils _headLoadUntil = Camera.main.GetComponent<HeadLoadUntils>();
        if (_headLoadUntil != null)
        {
            _headLoadUntil.AddTextureQueue(AssetServerAddressManager.Instance.GetAssetHeadPath(_code), _texture);
        }
    }

    public static void LoadSmallCardTexture(string _code, UITexture _texture)
    {
        CardLoadUntils _cardLoadUntils = Camera.main.GetComponent<CardLoadUntils>();
        if (_cardLoadUntils != null)
        {
            _cardLoadUntils.AddTextureQueue(AssetServerAddressManager.Instance.GetAssetSmallCardPath(_code), _texture);
        }
    }

    /// <summary>
    /// Like the small card request, but the item also carries _hideGameObject, which
    /// LoadTextureOneByOne deactivates when the load ends.
    /// </summary>
    public static void LoadBigCardTexture(string _code, UITexture _texture, GameObject _hideGameObject)
    {
        CardLoadUntils _cardLoadUntils = Camera.main.GetComponent<CardLoadUntils>();
        if (_cardLoadUntils != null)
        {
            _cardLoadUntils.AddTextureQueue(AssetServerAddressManager.Instance.GetBigCardPath(_code), _texture,_hideGameObject);
        }
    }

    public static void LoadLegionTechLogo(string _code, UITexture _texture)
    {
        HeadLoadUntils _headLoadUntil = Camera.main.GetComponent<HeadLoadUntils>();
        if (_headLoadUntil != null)
        {
            _headLoadUntil.AddTextureQueue(AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath(_code), _texture);
        }
    }

    #endregion

    /// <summary>
    /// Drops the current item and all queued ones; a coroutine already started keeps running and
    /// still writes to its UITexture.
    /// </summary>
    public void ClearCache()
    {
        if (CurrentLoadItem != null)
        {
            CurrentLoadItem = null;
        }
        if (QueueLoadItems.Count > 0)
        {
            QueueLoadItems.Clear();
        }
    }

    protected virtual void Update()
    {
        // With nothing queued, the current item is forgotten even if its coroutine is still
        // running, so the next enqueued item starts at once.
        if (QueueLoadItems.Count == 0 && CurrentLoadItem != null)
        {
            CurrentLoadItem = null;
        }

        if (QueueLoadItems.Count == 0)
        {
            return;
        }

        // A new item is dequeued only when none is current or the current one reports IsCompleted;
        // otherwise the queue waits for a later frame.
        lock (LockAddQueue)
        {
            if (CurrentLoadItem == null)
            {
                CurrentLoadItem = QueueLoadItems.Dequeue();
                StartCoroutine(LoadTextureOneByOne(CurrentLoadItem));
            }
            else if (CurrentLoadItem.IsCompleted)
            {
                CurrentLoadItem = QueueLoadItems.Dequeue();
                StartCoroutine(LoadTextureOneByOne(CurrentLoadItem));
            }
        }
    }

    /// <summary>
    /// 从服务器下载贴图，突破安卓贴图最大2048*2048的限制
    /// </summary>
    public System.Collections.IEnumerator LoadTextureOneByOne(AssetLoadItem _item)
    {
        string _path = _item.Path;
        UITexture _texture = _item.LoadTexture;

        // The bundle name is the last path segment up to its first dot, e.g. "dir/h_01.unity3d"
        // gives "h_01". The segment must contain a dot, and the name keys both the version table
        // and the cache.
        string _assetBundleName = _path.Substring(_path.LastIndexOf("/") + 1);
        _assetBundleName = _assetBundleName.Substring(0, _assetBundleName.IndexOf("."));
        // Defaults to 1 when the table has no entry; LoadFromCacheOrDownload reuses a cached
        // bundle only for a matching version, so raising the number forces a new download.
        int _version = 1;
        if (GameSystem.AssetFilesVersion.ContainsKey(_assetBundleName))
            _version = int.Parse(GameSystem.AssetFilesVersion[_assetBundleName]);

        lock (LockerLoad)
        {
            if (!Textures.ContainsKey(_assetBundleName))
            {
                WWW www = WWW.LoadFromCacheOrDownload(_path, _version);
                yield return www;
                // On error, if the name still has no cached texture, the coroutine starts again
                // for the same item and waits on that attempt before logging this error.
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
                        yield return StartCoroutine(LoadTextureOneByOne(_item));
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

                        _item.IsCompleted = true;

                        // Unload(false) releases the bundle but keeps the texture already loaded
                        // from it, which the cache and the UITexture still reference.
                        bundle.Unload(false);
                    }
                }
            }
            else
            {
                // Cache hit: the cached texture is assigned with no download.
                if (_texture != null)
                {
                    _texture.mainTexture = Textures[_assetBundleName];
                    _item.IsCompleted = true;
                }
            }
        }

        // Set on every path, including errors and a null bundle, so Update can move on to the next
        // item.
        _item.IsCompleted = true;

        // The loading indicator passed with big card requests is hidden once the item is done.
        if (_item.LoadObj != null)
        {
            _item.LoadObj.SetActive(false);
        }
    }

    public void AddTextureQueue(string _path, UITexture _texture)
    {
        lock (LockAddQueue)
        {
            QueueLoadItems.Enqueue(new AssetLoadItem(_path, _texture, false));
        }
    }

    public void AddTextureQueue(string _path, UITexture _texture, GameObject _loadingObj)
    {
        lock (LockAddQueue)
        {
            QueueLoadItems.Enqueue(new AssetLoadItem(_path, _texture, false, _loadingObj));
        }
    }

    #endregion
}

/// <summary>
/// One queued request: the bundle path, the UITexture to fill, an optional object to hide
/// afterwards, and the completion flag that Update polls.
/// </summary>
public class AssetLoadItem
{
    public UITexture LoadTexture;
    public string Path = string.Empty;
    public bool IsCompleted;
    public GameObject LoadObj;

    #region constructor

    public AssetLoadItem(string _path, UITexture _texture, bool _isCompleted)
    {
        Path = _path;
        LoadTexture = _texture;
        IsCompleted = _isCompleted;
    }

    public AssetLoadItem(string _path, UITexture _texture, bool _isCompleted, GameObject _loadingObj)
    {
        Path = _path;
        LoadTexture = _texture;
        IsCompleted = _isCompleted;
        LoadObj = _loadingObj;
    }

    #endregion
}
