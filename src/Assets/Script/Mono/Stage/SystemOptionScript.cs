/*
 * Options screen for background music, sound effects, battle animation, push messages and the
 * player's head icon. Start loads the background, asks the server for the card list and shows each
 * saved option by putting OpenSpriteName on the matching button. It also places the head icon
 * frame and takes the music AudioSource from the main camera's Root. Button_OnClickFunction acts
 * on the clicked object's name: it updates a DataManager flag or sends a server request, then
 * swaps the sprites of that pair so the chosen button shows OpenSpriteName. OnReceive applies
 * server replies: the card list fills the icon grid, Player_Set stores the push flag and
 * Player_Face stores the chosen head code.
 */
using UnityEngine;
using CommonTool.Xml;

/// <summary>
/// Script that belongs to the option canvas
/// </summary>
public class SystemOptionScript:StageBase
{
    /// <summary>
    /// Sprite for the selected button of an open/close pair; CloseSpriteName marks the other one.
    /// </summary>
    private const string OpenSpriteName = "B_011";

    private const string CloseSpriteName = "B_012";

    public UILabel Label_PushMessage;

    public UILabel Label_BtnPushMessageClose;

    public UILabel Label_BtnPushMessageOpen;

    /// <summary>
    /// BGM关闭按钮
    /// </summary>
    public UISprite Button_SoundClose;

    /// <summary>
    /// BGM打开按钮
    /// </summary>
    public UISprite Button_SoundOpen;

    /// <summary>
    /// 效果音关闭按钮
    /// </summary>
    public UISprite Button_AudioClose;

    /// <summary>
    /// 效果音打开按钮
    /// </summary>
    public UISprite Button_AudioOpen;

    /// <summary>
    /// 战斗动画关闭按钮
    /// </summary>
    public UISprite Button_FightClose;

    /// <summary>
    /// 战斗动画打开按钮
    /// </summary>
    public UISprite Button_FightOpen;

    public UISprite Sprite_PushMessageClose;

    public UISprite Sprite_PushMessageOpen;

    public UIImageButton Button_Confirm = null;

    public UIGrid Grid;

    public UITexture Face;

    public UITexture TitleImage;

    /// <summary>
    /// 切换图标的按钮
    /// </summary>
    public GameObject Button_ShowFace;

    /// <summary>
    /// 头像列表
    /// </summary>
    public GameObject FaceList;

    public GameObject Obj_Anchor;

    /// <summary>
    /// Set in Start from the AudioSource on the main camera's Root; the sound-off button stops it
    /// directly.
    /// </summary>
    AudioSource BgMusic = null;

    public UILabel FenrolinPlayerName;

    UIAtlas headerAtlas = null;

    /// <summary>
    /// 背景图片
    /// </summary>
    public UITexture Texture_Bg = null;

    /// <summary>
    /// When true, Return and Back only hide the face list and the Confirm button and stay on this
    /// stage.
    /// </summary>
    bool IsShowHeadList = false;

    /// <summary>
    /// Copied into GameSystem.Self.HeadCode when the Player_Face reply arrives.
    /// </summary>
    string selectedIcon = "";

    private void Start()
    { 
        
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("sysconfig"), Texture_Bg));
        // The reply comes back through OnReceive as "Achvmts_Card1_List" and is passed to
        // AddIconItem.
        WCFManager.SendToServer(this, "Achvmts_Card1_List", "_loginKey", GameSystem.Self.LoginKey);
        Init();

        // The frame is created under Obj_Anchor at a fixed local position and shows the player's
        // current head and frame codes.
        Item_HeadIconFrame iconFrame = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "Item_HeadIconFrame",
            Obj_Anchor, new Vector3(-26.47f, 154.72f, -1f), Vector3.one);
        
        iconFrame.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode);


        Root rt = Camera.main.GetComponent<Root>();
        BgMusic = rt.GetComponent<AudioSource>();

        // For languages other than Chinese, the title texture is resized to its native pixel size.
        if (!LanguageManager.IsCn)
        {
            TitleImage.MakePixelPerfect();
        }

    }

    void Update()
    {
        UpdateGifFrames();      // gif animation
    }

    private void Init()
    {

        // GameObject.Find returns only active objects, so these buttons must be active in the
        // scene when Init runs or the lookup returns null.
        GameObject.Find("Button_SoundOpen").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,010");
        GameObject.Find("Button_SoundClose").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,011");
        GameObject.Find("Button_AudioOpen").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,010");
        GameObject.Find("Button_AudioClose").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,011");
        GameObject.Find("Button_FightOpen").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,010");
        GameObject.Find("Button_FightClose").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,011");
        Label_BtnPushMessageOpen.text = LanguageManager.GetLanguage("300,010");
        Label_BtnPushMessageClose.text = LanguageManager.GetLanguage("300,011");

        // Only the button that matches the saved state gets OpenSpriteName here; the other button
        // keeps the sprite it has in the scene.
        if (DataManager.SoundOption)
        {
            Button_SoundOpen.spriteName = OpenSpriteName;
        }
        else
        {
            Button_SoundClose.spriteName = OpenSpriteName;
        }



        if (DataManager.AudioOption)
        {
            Button_AudioOpen.spriteName = OpenSpriteName;
        }
        else
        {
            Button_AudioClose.spriteName = OpenSpriteName;
        }

        if (DataManager.FightOption)
        {
            Button_FightOpen.spriteName = OpenSpriteName;
        }
        else
        {
            Button_FightClose.spriteName = OpenSpriteName;
        }

        // The push state comes from the cached main-city data, not from a server request on this
        // screen.
        if (GameSystem.MainCityRefreshData.IsPushMessageOpen)
        {
            Sprite_PushMessageOpen.spriteName = OpenSpriteName;
        }
        else
        {
            Sprite_PushMessageClose.spriteName = OpenSpriteName;
        }
        
        
    }


    public void Button_OnClickFunction(GameObject _sender)
    {
        // The case labels must match the GameObject names of the buttons that send this message.
        switch (_sender.name)
        {
            case "Button_SoundClose":
                DataManager.SoundOption = false;
                Button_SoundClose.spriteName = OpenSpriteName;
                Button_SoundOpen.spriteName = CloseSpriteName;
                // Turning music off stops the Root AudioSource, and turning it on asks
                // SoundPlayManager to resume the current track.
                BgMusic.Stop();
                break;
            case "Button_SoundOpen":
                DataManager.SoundOption = true;
                Button_SoundClose.spriteName = CloseSpriteName;
                Button_SoundOpen.spriteName = OpenSpriteName;
                SoundPlayManager.Instance.PlayCurrentMusic();
                break;
            case "Button_AudioClose":
                DataManager.AudioOption = false;
                Button_AudioClose.spriteName = OpenSpriteName;
                Button_AudioOpen.spriteName = CloseSpriteName;
                break;
            case "Button_AudioOpen":
                DataManager.AudioOption = true;
                Button_AudioClose.spriteName = CloseSpriteName;
                Button_AudioOpen.spriteName = OpenSpriteName;
                break;
            case "Button_FightClose":
                DataManager.FightOption = false;
                Button_FightClose.spriteName = OpenSpriteName;
                Button_FightOpen.spriteName = CloseSpriteName;
                break;
            case "Button_FightOpen":
                DataManager.FightOption = true;
                Button_FightClose.spriteName = CloseSpriteName;
                Button_FightOpen.spriteName = OpenSpriteName;
                break;
            case "Button_PushClose":
                // The sprites change at once, but IsPushMessageOpen changes only when the
                // Player_Set reply arrives in OnReceive.
                WCFManager.SendToServer(this, "Player_Set",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_type", 0);
                Sprite_PushMessageClose.spriteName = OpenSpriteName;
                Sprite_PushMessageOpen.spriteName = CloseSpriteName;
                break;
            case "Button_PushOpen":
                WCFManager.SendToServer(this, "Player_Set", 
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_type", 0);
                Sprite_PushMessageClose.spriteName = CloseSpriteName;
                Sprite_PushMessageOpen.spriteName = OpenSpriteName;
                break;
            // The head icon is changed on InfoChangeStage, not through the local face list.
            case "Button_ShowFace":
                UIManager.Change("InfoChangeStage", this.gameObject, true);
                break;
            // Same logic as Back: close the head list if it is open, otherwise leave the stage.
            case "Button_Return":
                if (IsShowHeadList)
                {
                    Button_Confirm.gameObject.SetActive(false);
                    FaceList.SetActive(false);
                    IsShowHeadList = false;
                }
                else
                {
                    UIManager.Back();
                }
                break;
            case "Button_Confirm":
                break;
        }
        
    }

    /// <summary>
    /// 登出游戏
    /// </summary>
    public void Button_LogoutOnClick()
    {
        // The login key and email are cleared before the switch to LoginStage, and UIManager is
        // cleared after the switch.
        DataManager.LoginKey = string.Empty;
        GameSystem.Self.Email = string.Empty;
        UIManager.Change("LoginStage", this.gameObject, false);
        UIManager.Clear();
    }

    public void Button_SetClanOnClick()
    {
    }

    /// <summary>
    /// 返回
    /// </summary>
    public override void Back()
    {
        if (IsShowHeadList)
        {
            Button_Confirm.gameObject.SetActive(false);
            FaceList.SetActive(false);
            IsShowHeadList = false;
        }
        else
        {
            UIManager.Back();
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base class sees every reply before this stage handles its own methods.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_Face":
                GameSystem.Self.HeadCode = selectedIcon;
                AssetBundleUntils.LoadHeadTexture(GameSystem.Self.HeadCode, Face);
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,013"));
                break;
            case "Achvmts_Card1_List":
                AddIconItem(_result.GetTable(0));
                break;
            case "Player_Set":
                // Only the string "1" turns push messages on; any other value turns them off.
                GameSystem.MainCityRefreshData.IsPushMessageOpen = _result.GetValue(0) == "1" ? true : false;
                break;
        }
    }

    private void AddIconItem(XmlNode node)
    {
        // The loading mask is removed as soon as the card list arrives.
        GameMask.DestoryMask();
        // Counts the two built-in icons plus every child node, including nodes the filter below
        // skips. For example, 5 nodes give 7, which is passed to the name helper along with the
        // running index i.
        int totalCount = 2 + node.ChildNodes.Count;
        int i = 0;

        bool hadReposition = true;

        GameObject prefab;
        IconItem itemInfo;

        //add default item
        prefab = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
        prefab.name = CommonUntils.GetListItemNameByListCount("IconItem", i, totalCount);
        prefab.transform.parent = Grid.transform;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localPosition = Vector3.zero;
        i++;
        itemInfo = prefab.GetComponent<IconItem>();
        if (itemInfo != null)
        {
            AssetBundleUntils.LoadHeadTexture("01010003", itemInfo.IconTexture); 
        }

        // Second built-in icon, at index 1.
        prefab = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
        prefab.name = CommonUntils.GetListItemNameByListCount("IconItem", i, totalCount);
        prefab.transform.parent = Grid.transform;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localPosition = Vector3.zero;
        i++;
        itemInfo = prefab.GetComponent<IconItem>();
        if (itemInfo != null)
        {
            AssetBundleUntils.LoadHeadTexture("01010004", itemInfo.IconTexture); 
        }

        foreach (XmlNode item in node)
        {
            // A node becomes an icon only when its "b" and "c" attributes are both "1"; its "a"
            // attribute gives the head code to load.
            if (item.Attributes["b"].Value == "1" && item.Attributes["c"].Value == "1")
            {
                prefab = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
                prefab.name = CommonUntils.GetListItemNameByListCount("IconItem", i, totalCount);
                prefab.transform.parent = Grid.transform;
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                i++;
                itemInfo = prefab.GetComponent<IconItem>();
                if (itemInfo != null)
                {
                    AssetBundleUntils.LoadHeadTexture(item.Attributes["a"].Value, itemInfo.IconTexture); 
                }
                hadReposition = true;
            }
        }
        // Reposition lays out the new children in grid order.
        if (hadReposition)
        {
            Grid.Reposition();
        }
        
    }
}
