/*
 * Downloads each asset bundle in AssetCollection into the cache, then moves to the login stage.
 * AssetLoad, created in Awake, is ticked from the stage's Update. It starts a coroutine for each
 * asset that is neither downloaded nor in flight while fewer than ten downloads are active, and it
 * retries downloads whose progress stays at zero for over five seconds. Finished bundles are
 * recorded by name in the static DownLoadedAssets list, which drives the progress bar. Nothing
 * loads until IsConfirm, stored in PlayerPrefs, is true.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetLoadStage : StageBase
{
    public List<AssetDownLoadItem> AssetCollection = new List<AssetDownLoadItem>();
    public int ServerAsset;
    public int CurrentloadNum;
    public int RecordloadNum;
    public UISprite Sprite_Loading;
    public UILabel Label_LoadContent;
    public UILabel Label_Process;
    public UILabel Label_Tips;
    public UILabel Label_OnePoint, Label_TwoPoint, Label_ThreePoint;
    private readonly int DowanLoadNumOneTime = 25;
    public static int TotalLoadCount;
    private GameObject protocolObj;
    private string txtLoad = ".";


    public static bool IsConfirm
    {
        // Stored as the integer 1 or 0 under a PlayerPrefs key, so it persists between sessions.
        get { return (PlayerPrefs.GetInt("KrProtocol") == 1); }
        set { PlayerPrefs.SetInt("KrProtocol", value ? 1 : 0); }
    }

    private void Awake()
    {
        loading = new AssetLoad(this);
    }
    

    private void Start()
    {
        GameMask.DestoryMask();

        #region 协议
        // An unconfirmed Korean session leaves IsConfirm false, so Init waits for ConfirmClick.
        if (LanguageManager.IsKorea && !IsConfirm)
        {
        }
        else
        {
            IsConfirm = true;
        }
        #endregion

        if (IsConfirm)
        {
            Init();
        }
    }


    public void ConfirmClick()
    {
        IsConfirm = true;
        Init();
        if (protocolObj != null)
            Destroy(protocolObj);
    }

    private void Update()
    {
        // Each frame destroys at most one sibling not named in the list. The loop breaks because
        // DestroyImmediate shifts the child indices and count.
        for (int i = 0, cnt = gameObject.transform.parent.childCount; i < cnt; i++)
        {
            var ob = gameObject.transform.parent.GetChild(i).gameObject;
            if (ob.name != "Item_LoadingBg" && ob.name != "GameBgStage"
                && ob.name != "AssetLoadStage")
            {
                DestroyImmediate(ob);
                break;
            }
        }

        if (!IsConfirm)
            return;
        if (loading != null)
        {
            ShowWhenLoading();
            loading.Update();
        }

        // The stage switches once the sound manager reports 9 loaded clips, and the counter is
        // reset to 0.
        if (SoundPlayManager.Instance.LoadMusicNum == 9)
        {
            SoundPlayManager.Instance.LoadMusicNum = 0;
            UIManager.Change("LoginStage", gameObject, false);
        }
    }

    int lightNum = 0;
    void ShowLoadingWaiting()
    {
        // Shows one, two, then three dots; the fourth call hides all of them and restarts the
        // cycle.
        ++lightNum;
        Label_OnePoint.gameObject.SetActive(lightNum >= 1);
        Label_TwoPoint.gameObject.SetActive(lightNum >= 2);
        Label_ThreePoint.gameObject.SetActive(lightNum >= 3);

        if (lightNum == 4)
        {
            lightNum = 0;
            Label_OnePoint.gameObject.SetActive(false);
            Label_TwoPoint.gameObject.SetActive(false);
            Label_ThreePoint.gameObject.SetActive(false);
        }
    }

    public void ShowWhenLoading()
    {
        try
        {
            // Float division: a TotalLoadCount of 0 yields Infinity or NaN rather than an
            // exception. For example, 7 of 40 gives 0.175, shown as 18% after Ceil.
            float v = (float) loading.DownLoadCount/(float) TotalLoadCount;
            Sprite_Loading.fillAmount = v;
            Label_Process.text = Mathf.Ceil(v * 100) + "%";
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public override void Init()
    {
        // TotalLoadCount is static, so AssetLoad.FinishDownLoad reads this count without a stage
        // reference.
        TotalLoadCount = AssetCollection.Count;
        Label_Tips.text = "[fcff00]" + LanguageManager.GetLanguage("200123");
        InvokeRepeating("SetLoadTxtAnimation", 0.1f, 0.7f);
    }

    private int count = 0;

    private void SetLoadTxtAnimation()
    {
        // Animates dots only while the local asset version is below the server's. Length 4 or less
        // gets another dot, so the text grows to five dots and then resets to one.
        if (DataManager.AssetDownLoadVersion < ServerAsset)
        {
            var leng = txtLoad.Length;
            if (leng <= 4)
            {
                txtLoad += ".";
            }
            else
            {
                txtLoad = ".";
            }
            Label_LoadContent.text = LanguageManager.GetLanguage("200254") + txtLoad;
        }
    }

    public IEnumerator LoadAssetToCache(AssetDownLoadItem _item)
    {
        Debug.Log(_item.Path);
        // The version string must parse as an integer; int.Parse throws otherwise.
        WWW www = WWW.LoadFromCacheOrDownload(_item.Path, int.Parse(_item.Version));
        // Registered before the yield, so CanDownLoad and the in-flight name check see this
        // download immediately.
        loading.StartDownLoad(_item, www);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            Debug.Log("www.error this.FailDownLoadItem:" + _item.Name);
            // Removing the failed entry lets AssetLoad.Update start the asset again on a later
            // frame, since it is neither finished nor in flight.
            loading.Loadings.RemoveAll(s => s.WWW == www);
        }
        else
        {
            var bundle = www.assetBundle;
            // Unload(false) frees the bundle; only its presence in the cache matters here.
            bundle.Unload(false);
            loading.FinishDownLoad(_item.Name, int.Parse(_item.Version));
        }
    }

    /// <summary>
    /// Retries are not registered in Loadings. On success, FinishDownLoad removes the original
    /// entry by name.
    /// </summary>
    public IEnumerator RestLoadAssetToCache(AssetDownLoadItem _item)
    {
        WWW www = WWW.LoadFromCacheOrDownload(_item.Path, int.Parse(_item.Version));
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            Debug.Log("www.error this.FailDownLoadItem:" + _item.Name);
        }
        else
        {
            var bundle = www.assetBundle;
            bundle.Unload(false);
            loading.FinishDownLoad(_item.Name, int.Parse(_item.Version));
        }
    }

    private AssetDownLoadItem failDownDownItem;

    private AssetDownLoadItem currentDownItem;
    private int lastEndNum;
    private int loadTimes;
    private AssetLoad loading;

    private float lightCd;
    private float waitCd;

    public void LoadAsset(AssetDownLoadItem _item)
    {
        if (loading.CanDownLoad)
        {
            StartCoroutine(LoadAssetToCache(_item));
        }
    }
    public void RestLoadAsset(AssetDownLoadItem _item)
    {
        // MaxValue marks an item never retried; after that, a retry starts at most once every 8
        // seconds.
        if (_item.RestTime == DateTime.MaxValue ||
            DateTime.Now.Subtract(_item.RestTime).TotalSeconds > 8)
        {
            _item.RestTime = DateTime.Now;
            StartCoroutine(RestLoadAssetToCache(_item));
        }
    }
}


public class AssetLoad
{
    public const int DownLoadLimit = 10;
    public static List<string> DownLoadedAssets;
    private readonly AssetLoadStage loadStage;
    public List<WWWStatus> Loadings;
    private object locker = new object();


    public AssetLoad(AssetLoadStage _assetLoadStage)
    {
        loadStage = _assetLoadStage;
        Loadings = new List<WWWStatus>();
    }

    static AssetLoad()
    {
        DownLoadedAssets = new List<string>();
    }

    public void Update()
    {
        if (CanDownLoad)
        {
            foreach (var item in loadStage.AssetCollection)
            {
                // Skips assets already finished or already in Loadings, matched by name.
                if (!DownLoadedAssets.Contains(item.Name))
                {
                    bool isDownLoaded = false;
                    foreach (var it in Loadings)
                        if (it.Name == item.Name)
                        {
                            isDownLoaded = true;
                        }

                    if (!isDownLoaded)
                    {
                        loadStage.LoadAsset(item);
                    }
                }
            }
        }
        foreach (var item in Loadings)
        {
            if (item == null)
                continue;
            if (item.WWW != null)
            {
                // LoadingTime grows only while progress stays at 0, and any progress resets it.
                // Past 5 seconds it is no longer reset, so RestLoadAsset is asked on every frame
                // and throttles itself.
                if (item.LoadingTime > 5)
                {
                    loadStage.RestLoadAsset(item.LoadItem);
                }
                else
                {
                    if (item.WWW.progress == 0)
                    {
                        item.LoadingTime += Time.deltaTime;
                    }
                    else
                    {
                        item.LoadingTime = 0;
                    }
                }
            }
        }
    }

    public int DownLoadCount
    {
        get { return DownLoadedAssets.Count; }
    }

    public bool CanDownLoad
    {
        get { return Loadings.Count < DownLoadLimit; }
    }

    public void StartDownLoad(AssetDownLoadItem _loadItem, WWW _www)
    {
        lock (locker)
        {
            WWWStatus wwwStatus = new WWWStatus(_loadItem, _www);
            Loadings.Add(wwwStatus);
        }
    }

    public void FinishDownLoad(string _assetName, int _assetDownLoadVersion)
    {
        lock (locker)
        {
            // A name finished twice, such as by an original download and a retry, is recorded
            // once.
            if (!DownLoadedAssets.Contains(_assetName))
            {
                DownLoadedAssets.Add(_assetName);
            }

            WWWStatus status = null;

            foreach (var item in Loadings)
            {
                if (item.Name == _assetName)
                {
                    status = item;
                    break;
                }
            }

            Loadings.Remove(status);
            loadStage.ShowWhenLoading();

            float v = (float) DownLoadedAssets.Count/AssetLoadStage.TotalLoadCount;
            // The ratio lets loading finish one asset short on large sets: 199 of 200 gives 0.995,
            // which passes the 0.99 test.
            if (DownLoadedAssets.Count >= AssetLoadStage.TotalLoadCount || v > 0.99f)
            {
                DataManager.AssetDownLoadVersion = loadStage.ServerAsset;
                loadStage.Label_LoadContent.text = LanguageManager.GetLanguage("200255");
                Camera.main.GetComponent<Root>().LoadAudioClip();
            }
        }
    }
}


public class WWWStatus
{
    public AssetDownLoadItem LoadItem;
    /// <summary>
    /// Seconds spent with zero progress, used by AssetLoad.Update to decide on retries.
    /// </summary>
    public float LoadingTime;
    public WWW WWW;

    public WWWStatus(AssetDownLoadItem _loadItem, WWW _www)
    {
        LoadItem = _loadItem;
        WWW = _www;
        LoadingTime = 0;
    }

    public string Name
    {
        get { return LoadItem.Name; }
    }
}
