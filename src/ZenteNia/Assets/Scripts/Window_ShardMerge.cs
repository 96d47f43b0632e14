/*
 * Merges shards into a card in two server round trips. Setting shard fills the window, and OK
 * sends Shard_Merge with the shard's item code. The reply's two values are kept as the new card
 * code and user card id, and that id is then requested through Card_My. The Card_My reply is
 * merged into the player's templates, heroes and kits. OnMergeFinished then receives the kept code
 * and id, and the window closes.
 */
using CommonTool.Xml;
using UnityEngine;

public class Window_ShardMerge : StageBase
{
    public delegate void OnMergeDelegate(string cardID, string UID);

    public OnMergeDelegate OnMergeFinished;

    public UITexture Texture_jianglinghecheng;
    public UITexture Texture_hechenghuafei;
    public UITexture Texture_Stars;
    public UISprite Sprite_Glow;
    public UILabel Label_CardName;
    public UILabel Label_ShardNum;
    public UILabel Label_GoldCost;
    public UILabel Label_OK;
    public UILabel Label_Cancel;

    private string MergeCardCode;   // 合成获得的卡牌配置编号
    private string MergeCardId;     // 合成获得的用户卡牌编号
    private Shard mShard;

    private void Start()
    {
        Label_OK.text = LanguageManager.GetLanguage("300," + 231);
        Label_Cancel.text = LanguageManager.GetLanguage("200,093");

        Texture_jianglinghecheng.MakePixelPerfect();
        Texture_hechenghuafei.MakePixelPerfect();
    }

    /// <summary>
    /// Must be set before OK is clicked, since OK reads the item code from it.
    /// </summary>
    public Shard shard
    {
        get
        {
            return mShard;
        }
        set
        {
            mShard = value;
            // Both heads show the same portrait, one on each side, under the object named
            // Window_ShardMerge.
            HeadScript head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", GameObject.Find("Window_ShardMerge"),
                                    new Vector3(-159, 40, -2), Vector3.one);
            head.gameObject.name = "HEADLEFT";
            head.CardCode = mShard.portrait;
            head.SetIconAndBorder(head.CardCode, 0, EnumHeadType.Head);

            head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", GameObject.Find("Window_ShardMerge"),
                                    new Vector3(163, 40, -2), Vector3.one);
            head.gameObject.name = "HEADRIGHT";
            head.CardCode = mShard.portrait;
            head.SetIconAndBorder(head.CardCode, 0, EnumHeadType.Head);

            // The text in square brackets is colour markup for the prefix; the counts read
            // current/needed, for example 3/10.
            Label_ShardNum.text = "[" + "ffed8d" + "]" + LanguageManager.GetLanguage("300," + 232) + "[-]" + mShard.currentShard + "/" + mShard.needShard;
            Label_CardName.text = mShard.cardName;

            // Only 4 and 5 stars load a texture; any other value keeps whatever texture is already
            // assigned.
            if (mShard.star == 4)
            {
                Texture_Stars.mainTexture = Resources.Load("Texture/icon/fourStarIcon") as Texture;
            }
            else if (mShard.star == 5)
            {
                Texture_Stars.mainTexture = Resources.Load("Texture/icon/fiveStarIcon") as Texture;
            }
            Texture_Stars.MakePixelPerfect();
            Label_GoldCost.text = mShard.moneyCost.ToString();
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "OKBtn":
                WCFManager.SendToServer(this, "Shard_Merge", new object[] {
                "_loginKey",GameSystem.Self.LoginKey,
                "_code",shard.itemCode});
                break;

            case "CancelBtn":
                Destroy(gameObject);
                break;
        }
    }

    private void TestAnimation()
    {
        if (OnMergeFinished != null)
        {
            OnMergeFinished("80030030", "afbj010_2014051604100750000");
        }
        Destroy(gameObject);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Shard_Merge")
        {
            // Value 0 is kept as the card code and value 1 as the user card id; value 1 is also
            // what Card_My is asked for.
            MergeCardCode = _result.GetValue(0);
            MergeCardId = _result.GetValue(1);
            WCFManager.SendToServer(this, "Card_My", new object[] {
                "_loginKey",GameSystem.Self.LoginKey,
                "_cards",_result.GetValue(1),
                "_cardCodes",string.Empty});
        }
        else if (_method == "Card_My")
        {
            XmlNode _table = _result.GetTable(0);
            foreach (XmlNode _node in _table)
            {
                // Rows whose a is empty or 0 are template rows keyed by b; other rows are owned
                // items keyed by a.
                if (string.IsNullOrEmpty(_node.Attributes["a"].Value) || _node.Attributes["a"].Value == "0")
                {
                    //cardinfo
                    PlayerCardTemplate _template = GameSystem.HeroTemplates[_node.Attributes["b"].Value];
                    // A null lookup means the entry is new, so it is created and registered before
                    // SetInfo fills it.
                    if (_template == null)
                    {
                        _template = new PlayerCardTemplate();
                        GameSystem.HeroTemplates.Add(_template);
                    }
                    _template.SetInfo(_node);
                    continue;
                }

                // A b code starting with 800 marks a hero; every other owned row is a kit.
                if (_node.Attributes["b"].Value.IndexOf("800") == 0)
                {
                    //Hero
                    PlayerHero _hero = GameSystem.Self.Heros[_node.Attributes["a"].Value];
                    if (_hero == null)
                    {
                        _hero = new PlayerHero();
                        // Whether new entries go to the end or the front depends on the card-fetch
                        // mode.
                        if (CardInfoManager.GetCardEnum == EnumGetCard.AddAllCard)
                        {
                            GameSystem.Self.Heros.Add(_hero);
                        }
                        else
                        {
                            GameSystem.Self.Heros.Insert(0, _hero);
                        }

                        // The new-card count only grows after the first entry into the game.
                        if (!GameSystem.Self.IsFirstEnterGame)
                        {
                            GameSystem.MainCityRefreshData.NewCard += 1;
                        }
                    }
                    _hero.SetInfo(_node);
                }
                else
                {
                    //kit
                    Kit _kit = GameSystem.Self.Kits[_node.Attributes["a"].Value];
                    if (_kit == null)
                    {
                        _kit = new Kit();
                        if (CardInfoManager.GetCardEnum == EnumGetCard.AddAllCard)
                        {
                            GameSystem.Self.Kits.Add(_kit);
                        }
                        else
                        {
                            GameSystem.Self.Kits.Insert(0, _kit);
                        }

                        if (!GameSystem.Self.IsFirstEnterGame)
                        {
                            GameSystem.MainCityRefreshData.NewCard += 1;
                        }
                    }
                    _kit.SetInfo(_node);
                }
            }

            //初次进入页面
            if (GameSystem.Self.IsFirstEnterGame)
            {
                // Clearing the flag after the loop keeps every row of this reply on the
                // first-entry path.
                GameSystem.Self.IsFirstEnterGame = false;
            }

            // Marks both collections as changed, even if only one was touched.
            GameSystem.Self.Heros.NewData = true;
            GameSystem.Self.Kits.NewData = true;

            if (OnMergeFinished != null)
            {
                // Passes the values kept from the Shard_Merge reply, not anything from Card_My.
                OnMergeFinished(MergeCardCode, MergeCardId);
            }
            Destroy(gameObject);
        }
    }
}
