/*
 * Fills one row of a fan ranking from a GuildFanVO and opens that player's info window when the
 * head icon is clicked. InitUI stores the player code, highlights the row for the local player,
 * shows the rank as a sprite or a label, and builds a head icon whose click goes to
 * HeroItem_Click, which reads the stored code.
 */
using System;
using CommonTool.Xml;
using HutongGames.PlayMaker;
using UnityEngine;

public class ListItem_GuildFansRank : StageBase
{
    public UISprite Sprite_RankNumber;
    public UISprite Sprite_Bg;
    public UILabel Label_RankNumber;
    public UILabel Label_Name;
    public UILabel Label_Lev;
    public UILabel Label_FightPower;
    private String playerId;

    public void InitUI(GuildFanVO _vo, Boolean _signSelf)
    {
        playerId = _vo.Code;
        Int32 rank = _vo.RankNumber;
        // The highlight needs both _signSelf and a match with the local player's ID; otherwise the
        // background sprite is left as it is.
        if (_signSelf && GameSystem.Self.PlayerId == _vo.Code)
        {
            Sprite_Bg.spriteName = "select_select";
        }
        // Ranks up to 3 use a sprite named by the number, e.g. rank 2 shows sprite "2"; higher
        // ranks show plain text.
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
        Label_Name.text = "[ffc100]" + _vo.Name;
        Label_Lev.text = LanguageManager.GetLanguage("200,160") + ":" + _vo.Lev;
        Label_FightPower.text = LanguageManager.GetLanguage("200,161") + ":" + _vo.TotalPower;
        var headScript = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", gameObject.transform.GetChild(0), new Vector3(-270.11f, 150.59f, -1f), Vector3.one);
        headScript.CardCode = _vo.IconCode;
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            StartCoroutine(LoadHeadTexture(headScript.Texture_Icon, _vo.IconCode));
        } else {
            AssetBundleUntils.LoadHeadTexture(_vo.IconCode, headScript.Texture_Icon);
        }
        headScript.GameObjectClickEvent += HeroItem_Click;
    }

    private void Update()
    {
        UpdateGifFrames();
    }

    private void HeroItem_Click(GameObject _sender)
    {
        // The window's parent is found by climbing exactly four levels up the hierarchy, so the
        // row must sit at that depth under the stage.
        GameObject _playerStage = gameObject.transform.parent.parent.parent.parent.gameObject;
        UnionInfoStage stage = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage", _playerStage, "Stages/");
        stage.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
        stage.PlayerID = playerId;
        stage.ButtonReturnEvent += () => { UIManager.HideWindow("UnionInfoStage", _playerStage); };
    }
}
