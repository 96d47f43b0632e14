/*
 * One row of a player ranking list showing rank, head icon, name, level and total power. Clicking
 * the head opens UnionInfoStage for that player. Update advances gif frames every frame through
 * StageBase.
 */
using UnityEngine;
using CommonTool.Xml;

public class BjPlayerItem : StageBase
{
    public UISprite Sprite_Bg;
    public UISprite Sprite_RankNumber;
    public UILabel Label_RankNumber;
    public UILabel Label_Name;
    public UILabel Label_BjHeros;
    public UILabel Label_BjTotalPower;
    public GameObject Obj_MainPanel;

    /// <summary>
    /// Both are set by InitUI and read by the head click; playerUrl holds the card code that is
    /// used as the icon.
    /// </summary>
    private string playerId;
    private string playerUrl = string.Empty;

    void Update()
    {
        base.UpdateGifFrames();
    }
    #region 初始化函数
    
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="_playerItem"></param>
    public void InitUI(BjPlayerVo _playerItem, bool _signSelf)
    {
        playerId = _playerItem.PlayerId;
        playerUrl = _playerItem.CardCode;
        // The row is highlighted only when _signSelf is true and the row belongs to the local
        // player.
        if (_signSelf && GameSystem.Self.PlayerId == playerId)
        {
            Sprite_Bg.spriteName = "select_select";
        }

        int rank = _playerItem.RankNumber;
        // Ranks of 3 and below, including 0 or negative ranks, use a sprite named after the
        // number. Higher ranks use the label.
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
        
        // Each call creates one more head under Obj_MainPanel.
        HeadScript head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", Obj_MainPanel, new Vector3(-270.11f, 150.59f, -1f), Vector3.one);
        head.CardCode = _playerItem.CardCode;
        StartCoroutine(LoadHeadTexture(head.Texture_Icon, _playerItem.CardCode));
        head.GameObjectClickEvent += new GameObjectClick(HeroItem_Click);
        Label_Name.text = "[ffc100]" + _playerItem.BjName;
        Label_BjHeros.text = LanguageManager.GetLanguage("200,192") + " : " + _playerItem.Lev;
        Label_BjTotalPower.text = LanguageManager.GetLanguage("200,191") + " : " + _playerItem.TotalPower;
    }
    #endregion

    private void HeroItem_Click(GameObject _sender)
    {
        // The window is parented to the stage found by name and placed at z -300. Its return
        // button hides it again.
        GameObject _playerStage = GameObject.Find("BjPlayerStage");
        UnionInfoStage unionInfoStage = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage", _playerStage, "Stages/");
        unionInfoStage.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
        unionInfoStage.IconUrl = playerUrl;
        unionInfoStage.PlayerID = playerId;
        unionInfoStage.ButtonReturnEvent += () =>
        {
            UIManager.HideWindow("UnionInfoStage", _playerStage);
        };
    }
}
