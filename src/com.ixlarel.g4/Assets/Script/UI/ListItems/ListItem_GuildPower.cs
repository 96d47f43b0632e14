/*
 * Fills one row of a guild power ranking list from a BjFirstOneVO and opens that player's info
 * window when the row's head icon is clicked. InitUI shows the rank, localized guild, player and
 * power labels, a head icon instantiated under the first child, and a logo texture; it also stores
 * the player code and id for the click handler. Update calls UpdateGifFrames every frame.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class ListItem_GuildPower : StageBase
{
    public UITexture Texture_BjLogo;

    public UISprite Sprite_RankNumber;
    public UILabel Label_RankNumber;
    public UILabel Label_PlayerName;
    public UILabel Label_LegionName;
    public UILabel Label_GuildName;
    public UILabel Label_Power;
    /// <summary>
    /// Holds the VO's PlayerCode, not a URL; it becomes the info window's IconUrl on click.
    /// </summary>
    String playerUrl = string.Empty;
    String playerId = string.Empty;

    // Use this for initialization
    private void Start()
    {
    }

    public void InitUI(BjFirstOneVO _vo)
    {
        playerId = _vo.PlayerId;
        playerUrl = _vo.PlayerCode;
        Int32 rank = _vo.RankNumber;
        // Ranks 1 to 3 use a sprite named after the number, so rank 2 shows sprite "2"; rank 7
        // instead shows the label text "7".
        Sprite_RankNumber.gameObject.SetActive(rank <= 3);
        Label_RankNumber.gameObject.SetActive(rank > 3);
        if (rank <= 3)
        {
            Sprite_RankNumber.spriteName = rank.ToString();
            Sprite_RankNumber.MakePixelPerfect();
        }
        else
        {
            Label_RankNumber.text = rank.ToString();
        }

        Label_GuildName.text = LanguageManager.GetLanguage("200,193") + ":  " + _vo.GuildName;
        Label_PlayerName.text = LanguageManager.GetLanguage("200,194") + ":  " + _vo.PlayerNickname;
        Label_Power.text = LanguageManager.GetLanguage("200,161") + ":  " + _vo.Power;
        // Each call instantiates a new head under child 0 and subscribes its click.
        var hScript = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", gameObject.transform.GetChild(0).transform, new Vector3(-224.95f, 0, -1), Vector3.one);
        // On the "fenrolintv" platform, SetHeadIcon sets the head from the player code; elsewhere
        // it loads from asset bundles.
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            hScript.SetHeadIcon(_vo.PlayerCode);
        } else {
            AssetBundleUntils.LoadHeadTexture(_vo.PlayerCode, hScript.Texture_Icon);
        }
        hScript.GameObjectClickEvent += HeroItem_Click;
        
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            // Here the logo loads in a coroutine, so it can appear after InitUI returns.
            StartCoroutine(LoadHeadTexture(Texture_BjLogo, _vo.BjCode));
        } else {
            AssetBundleUntils.LoadHeadTexture(_vo.BjCode, Texture_BjLogo);
        }
    }

    private void Update()
    {
        UpdateGifFrames();
    }

    private void HeroItem_Click(GameObject _sender)
    {
        // The window is shown under BJRankStage, and the return handler hides it from that same
        // parent.
        GameObject _playerStage = GameObject.Find("BJRankStage");
        UnionInfoStage stage = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage", _playerStage, "Stages/");
        stage.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
        stage.IconUrl = playerUrl;
        stage.PlayerID = playerId;
        stage.ButtonReturnEvent += () => { UIManager.HideWindow("UnionInfoStage", _playerStage); };
    }
}
