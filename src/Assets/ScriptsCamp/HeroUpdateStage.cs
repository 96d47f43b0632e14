/*
 * Drives a hero-evolution screen in which a main card consumes a second card with the same Code
 * (the "vice" card) to level up. Init reads the main card from StrengthManager, MatchViceCard
 * picks candidate vice cards from the player's heroes, and GetCostInfo asks the server for the
 * gold cost. Clicks are routed by sender name through OnClickFunction, which checks the
 * preconditions and calls HeroEvolve. The Card_Evolve reply starts a timed animation in Update,
 * which then requests Card_My. That reply removes the consumed vice card and reruns Init to
 * rebuild both card views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroUpdateStage : StageBase
{
    public UILabel				Label_CurrentCoin;
    public UILabel				Label_CostCoin;
    public UILabel				Label_Tips;
    public UITexture			Texture_ViceCardName;
    public UITexture			Texture_ViceCardCondition;
    public UITexture			Texture_BlueBorder;
    public UITexture			Texture_Title;
    public UITexture			Texture_Update;
    public UITexture			Texture_Preview;
    public UITexture			Texture_ChooseWord;
    public UITexture			Texture_Name;
    public UISprite				Sprite_ViceCardMask;
    public GameObject			Anchor;
    public GameObject           Obj_MainCardArea;
    public GameObject           Obj_ViceCardShowArea;
    public GameObject           Obj_AnimationMask;

    
    /// <summary>
    /// When set, Init resets StrengthManager once through InitAll and clears the flag, so later
    /// Init calls, such as the one after an evolution, keep the current selection.
    /// </summary>
    public bool                 IsInitSingleHero = false;

    private PlayerCard			mainCard;					//主武将
    private PlayerCard          viceCard;					//副武将

    /// <summary>
    /// True only when MatchViceCard found a vice card of level 10 through 15; Button_Update, the
    /// preview window and the vice-area collider all read it as the hard requirement for evolving.
    /// </summary>
    private bool                viceCardArriveLevCon;       //副武将是否到达合成条件
    /// <summary>
    /// Stays 0 until the Card_Evolve_Info reply arrives, where it is clamped to be non-negative, so
    /// before that reply the gold check in Button_Update compares against 0.
    /// </summary>
    private int                 CostCoinNum;				//消耗金币
    
    private EvolveSucessInfo    sucessInfo;                 //合成成功相关配置
    private bool                animationBegin;             //动画开始
    /// <summary>
    /// Seconds accumulated by Update while animationBegin is set; reset to 0 once it reaches 1.7.
    /// </summary>
    private float               animationCd;                //动画cd

    /// <summary>
    /// Every same-code hero other than the main card with level 10 to 15, rebuilt by MatchViceCard
    /// and handed to SelectViceCardStage as the choices.
    /// </summary>
    private PlayerHeroCollection viceCards;

    void Start()
    {
        // For the Korean language the textures are resized to their native pixel size and the tips
        // label scale is set explicitly before the first Init.
        if (LanguageManager.IsKorea)
        {
            Texture_ViceCardCondition.MakePixelPerfect();
            Texture_Title.MakePixelPerfect();
            Texture_Update.MakePixelPerfect();
            Texture_Preview.MakePixelPerfect();
            Texture_ChooseWord.MakePixelPerfect();
            Texture_Name.MakePixelPerfect();
            Label_Tips.transform.localScale = new Vector3(22f, 22f, 1f);
        }

        Init();
    }

	// Update is called once per frame
	private void Update () 
	{
        // Runs only after PlaySucessEvolveAnimation; the 1.7 s wait is longer than the 1 s fade of
        // the vice area started there.
        if (animationBegin)
        {
            animationCd += Time.deltaTime;
            if (animationCd >= 1.7f)
            {
                animationCd = 0.0f;
                animationBegin = false;
                Destroy(GameObject.Find("Item_AnimationHeroUpdate"), 0.0f);
                // The fade left the vice panel transparent, so its alpha is restored and every
                // TweenAlpha under it is removed before the cards are rebuilt.
                Obj_ViceCardShowArea.GetComponent<UIPanel>().alpha = 1.0f;
                TweenAlpha[] tweenAlphas = Obj_ViceCardShowArea.gameObject.GetComponentsInChildren<TweenAlpha>();
                foreach (TweenAlpha tweenAlpha in tweenAlphas)
                {
                    Destroy(tweenAlpha);
                }

                Window_EvolveSucess window = UIManager.ShowWindow<Window_EvolveSucess>("Window_EvolveSucess");
                window.InitUI(sucessInfo);
                // Requests the refreshed main card; the Card_My reply in OnReceive removes the
                // consumed vice card and rebuilds the screen.
                WCFManager.SentToCard_MyByIds(this, mainCard.Id);
                Obj_AnimationMask.gameObject.SetActive(false);
            }
        }
	}

    #region User
    public override void Init()
    {
        if (IsInitSingleHero)
        {
            StrengthManager.InitAll();
            IsInitSingleHero = false;
        }
        // InitBaseUI runs before the cost request, so the cost label shows the previous
        // CostCoinNum until Card_Evolve_Info replies.
        InitBaseUI();
        InitMainCard();

        GameMask.DestoryMask();
    }

    private void InitBaseUI()
    {
        Label_CurrentCoin.text = GameSystem.Self.Gold + string.Empty;
        Label_CostCoin.text = CostCoinNum + string.Empty;
        Label_Tips.text = LanguageManager.GetLanguage("200,199");
    }

    private void InitMainCard()
    {
        if (StrengthManager.SinglePlayerHero != null)
        {
            // An existing mainCard is kept, so after an evolution the card re-read in Card_My is
            // used; only the first Init takes it from StrengthManager.
            mainCard = mainCard == null ? StrengthManager.SinglePlayerHero : mainCard;

            BigCard card = UIManager.InistateGameObject<BigCard>("Component/BigCard",
                "BigCardMain", Obj_MainCardArea, new Vector3(-292.67f, 24.72f, -11f), new Vector3(0.84f, 0.81f, 0.81f));
            if (card != null)
            {
                // The displayed card is built from StrengthManager.SinglePlayerHero, and clicks on
                // it are forwarded to OnClickFunction through the added UIButtonMessage.
                card.SetBaseInfo(StrengthManager.SinglePlayerHero);
                UIButtonMessage functionMessage = card.gameObject.AddComponent<UIButtonMessage>();
                functionMessage.target = this.gameObject;
                functionMessage.functionName = "OnClickFunction";
            }
            Texture_BlueBorder.gameObject.SetActive(true);
            MatchViceCard();
            GetCostInfo();
        }
        else
        {
            Texture_BlueBorder.gameObject.SetActive(false);
        }
    }

    private void GetCostInfo()
    {
        if (mainCard != null)
        {
            WCFManager.SendToServer(this, "Card_Evolve_Info",
                "_loginKey", GameSystem.Self.LoginKey, "_cardId", mainCard.Id);
        }
        
    }

    private void MatchViceCard()
    {
        StrengthManager.ShowGroupCard = EnumShowCard.NotEditing;
		PlayerHeroCollection _herocollection = StrengthManager.GetPlayerHeroCollection();
    
		//先找等级大于10并且小于15的
        List<PlayerHero> playerHeroList = _herocollection.ToList();
        // Sorting ascending by Level makes the first loop stop at the lowest-level qualifying
        // card. Example: same-code cards at levels 5, 12 and 14 give viceCard 5, then 12, which
        // qualifies and breaks; viceCards later holds 12 and 14.
        playerHeroList.Sort(new StrengthenLevSort());
        viceCards = new PlayerHeroCollection(5);

        // viceCard is overwritten by every same-code card until one at level 10 to 15 is found; if
        // none qualifies it ends on the last, highest-level match and the flag is not set.
        foreach (PlayerHero mPlayerHero in playerHeroList)
        {
            PlayerCard hero = mPlayerHero;
            if (hero.Code == mainCard.Code && hero.Id != mainCard.Id)
            {
                viceCard = hero;
                if (viceCard.Level >= 10 && viceCard.Level <= 15)
                {
                    viceCardArriveLevCon = true;
                    break;
                }
            }
        }

        // Collects every qualifying card, independent of which one the first loop picked.
        foreach (PlayerHero mPlayerHero in playerHeroList)
        {
            PlayerCard hero = mPlayerHero;
            if (hero.Code == mainCard.Code && hero.Id != mainCard.Id && (hero.Level >= 10 && hero.Level <= 15))
            {
                viceCards.Add(mPlayerHero);
            }
        }

        //如果点击副武将就打开
        Obj_ViceCardShowArea.GetComponent<BoxCollider>().enabled = viceCard != null && viceCardArriveLevCon;

        //隐藏名字图
        Texture_ViceCardName.gameObject.SetActive(false);
        // Without a qualifying card the vice slot shows the main card under a mask, and the
        // condition texture tells apart no same-code card at all (viceCard null) from one outside
        // level 10 to 15.
        if (viceCard == null || !viceCardArriveLevCon)
        {
            //没有找到副武将或者副武将没有到达合成的硬性条件

            Sprite_ViceCardMask.gameObject.SetActive(true);
            Texture_ViceCardCondition.gameObject.SetActive(true);
            BigCard card = UIManager.InistateGameObject<BigCard>("Component/BigCard",
                "BigCardVice", Obj_ViceCardShowArea, new Vector3(-289.32f, 24.72f, -11f), new Vector3(0.84f, 0.81f, 0.81f));
            if (card != null)
            {
                card.SetBaseInfo(mainCard);
            }
            if (viceCard == null)
            {
                Texture_ViceCardCondition.mainTexture = Resources.Load("Texture/icon/meiyouxiangtongfuka", typeof(Texture)) as Texture;
            }
            else if (!viceCardArriveLevCon)
            {
                Texture_ViceCardCondition.mainTexture = Resources.Load("Texture/icon/fukaweida", typeof(Texture)) as Texture;
            }
        }
        else
        {
            //找到了副武将，并且符合硬性条件要求

            Sprite_ViceCardMask.gameObject.SetActive(false);
            Texture_ViceCardCondition.gameObject.SetActive(false);
            BigCard card = UIManager.InistateGameObject<BigCard>("Component/BigCard",
                "BigCardVice", Obj_ViceCardShowArea, new Vector3(-289.32f, 24.72f, -11f), new Vector3(0.84f, 0.81f, 0.81f));
            if (card != null)
            {
                card.SetBaseInfo(viceCard);
            }
        }
    }

    /// <summary>
    /// Handler for SelectViceCardStage.SelectHeroEvent. Choosing the current card does nothing;
    /// otherwise the old BigCardVice object is looked up by name, destroyed and replaced.
    /// viceCardArriveLevCon is left as is, since every offered card comes from viceCards.
    /// </summary>
    private void CreateViceCard(PlayerHero _hero)
    {
        if (viceCard.Id == _hero.Id)
        {
            return;
        }

        viceCard = _hero;
        Destroy(GameObject.Find("BigCardVice"), 0.0f);

        BigCard card = UIManager.InistateGameObject<BigCard>("Component/BigCard",
            "BigCardVice", Obj_ViceCardShowArea, new Vector3(-289.32f, 24.72f, -11f), new Vector3(0.84f, 0.81f, 0.81f));
        if (card != null)
        {
            card.SetBaseInfo(viceCard);
        }
    }
    #endregion

    #region Button Click

    /// <summary>
    /// Dispatch is by the clicked GameObject's name, so renaming a scene object means its case no
    /// longer matches.
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "BigCard":
            case "LeftCardArea":
                StrengthManager.StrengthType = EnumStrengthType.HeroStrengthType;
                StrengthManager.ChooseType = EnumChooseCard.SingleCard;
                StrengthManager.ShowGroupCard = EnumShowCard.All;

                StrengthManager.InitFilterOrder();
                // Switches to StrengthHeroStage in single-card mode after resetting the filter
                // order, with IsHeroUpdate set on the new stage.
                StrengthHeroStage stage = UIManager.Change<StrengthHeroStage>("StrengthHeroStage", this.gameObject, true);
                stage.IsHeroUpdate = true;
                break;
            case "RightCardShowArea":
                // The selection window opens only when at least one qualifying card exists and a
                // current vice card is set; its Id is passed to InitUI together with the
                // candidates.
                if (viceCards == null)
                {
                    return;
                }
                if (viceCards.Count == 0)
                {
                    return;
                }

                if (viceCard == null)
                {
                    return;
                }
                SelectViceCardStage _stage = UIManager.ShowWindow<SelectViceCardStage>("SelectViceCardStage", this.gameObject,
                    "Stages/");
                _stage.BackDelegate += () => { UIManager.HideWindow("SelectViceCardStage", this.gameObject); };
                _stage.SelectHeroEvent += CreateViceCard;
                _stage.InitUI(viceCards, viceCard.Id);
                break;
            case "Button_Update":
                // Checks run in this order and the first failure shows its prompt: no main card,
                // main card already at level 15 or more, no vice card, vice card outside level 10
                // to 15, then not enough gold.
                if (mainCard == null)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,202"));
                    return;
                }
                if (mainCard.Level >= 15)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,208"));
                    return;
                }
				if (viceCard == null) 
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,203"));
					return;
				}
                if (viceCard != null && !viceCardArriveLevCon)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,204"));
                    return;
                }
                if (GameSystem.Self.Gold < CostCoinNum)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,205"));
                    return;
                }
                HeroEvolve();
                break;
            case "Button_Preview":
                if (mainCard == null)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,202"));
                    return;
                }
                if (mainCard.Level >= 15)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,208"));
                    return;
                }
                HeroUpdatePreviewStage stage_Preview =
                    UIManager.ShowWindow<HeroUpdatePreviewStage>("HeroUpdatePreviewStage", this.gameObject,
                                                                 "Stages/");
                stage_Preview.BackDelegate += () => UIManager.HideWindow("HeroUpdatePreviewStage", this.gameObject);
                // Evolving from the preview first invokes its own BackDelegate to hide the window,
                // then runs the same HeroEvolve; this path does not repeat the vice-level and gold
                // checks of Button_Update.
                stage_Preview.EvolveDelegate += () =>
                    {
                        stage_Preview.BackDelegate();
                        HeroEvolve();
                    };
                stage_Preview.InitUI(mainCard, viceCard, viceCardArriveLevCon, CostCoinNum);
                break;
            case "Button_Back":
                // Resets StrengthManager selection state before leaving the screen.
                StrengthManager.InitAll();
                UIManager.Back();
                break;
        }
    }

    /// <summary>
    /// A vice card above level 10 gets a two-button confirmation whose confirm runs
    /// ConfirmHeroEvolve; at level 10 or lower Card_Evolve is sent at once. Example: vice at level
    /// 12 prompts, at level 10 it does not.
    /// </summary>
    public void HeroEvolve()
    {
        if (mainCard != null && viceCard != null)
        {
            if (viceCard.Level > 10)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,248"),
                                                 ButtonNum.TwoButton, this.ConfirmHeroEvolve);
            }
            else
            {
                WCFManager.SendToServer(this, "Card_Evolve",
                    "_loginKey", GameSystem.Self.LoginKey,
                        "_cardId", mainCard.Id, "_foodId", viceCard.Id);
            }
        }
    }

    /// <summary>
    /// Sends the same Card_Evolve request as the direct branch of HeroEvolve, reading mainCard and
    /// viceCard when the player confirms.
    /// </summary>
    private void ConfirmHeroEvolve()
    {
        WCFManager.SendToServer(this, "Card_Evolve",
            "_loginKey", GameSystem.Self.LoginKey,
                "_cardId", mainCard.Id, "_foodId", viceCard.Id);
    }

    private void PlaySucessEvolveAnimation()
    {
        //播放相应动画
        Obj_AnimationMask.gameObject.SetActive(true);
        // The effect object is named Item_AnimationHeroUpdate so that Update can find and destroy
        // it by that name.
        UIManager.InistateGameObject("effect/Item_AnimationHeroUpdate",
            "Item_AnimationHeroUpdate", Obj_MainCardArea, new Vector3(-300.3f, 0f, -30f), Vector3.one);
        // Fades the whole vice area from opaque to transparent over 1 s; Update later resets the
        // panel alpha and removes this tween.
        TweenAlpha ta = Obj_ViceCardShowArea.AddComponent<TweenAlpha>();
        ta.duration = 1.0f;
        ta.from = 1.0f;
        ta.to = 0.0f;
        ta.Play(true);

        animationBegin = true;
    }
    #endregion

    #region Receive

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Card_Evolve_Info":
                // Reply value 0 is the player's gold and value 1 the evolve cost; a negative cost
                // is stored and shown as 0.
                GameSystem.Self.Gold = int.Parse(_result.GetValue(0));
                CostCoinNum = int.Parse(_result.GetValue(1));
                if (CostCoinNum < 0)
                {
                    CostCoinNum = 0;
                }

                Label_CurrentCoin.text = GameSystem.Self.Gold.ToString();
                Label_CostCoin.text = CostCoinNum.ToString();
                break;
            case "Card_Evolve":
                // Reply values 0 to 7 fill, in order, the level, forces and attack before and
                // after, the reward count and the description; the info is held until Update shows
                // it in Window_EvolveSucess.
                sucessInfo = new EvolveSucessInfo();
                sucessInfo.OldLev = int.Parse(_result.GetValue(0));
                sucessInfo.NewLev = int.Parse(_result.GetValue(1));
                sucessInfo.OldForces = int.Parse(_result.GetValue(2));
                sucessInfo.NewForces = int.Parse(_result.GetValue(3));
                sucessInfo.OldAttacks = int.Parse(_result.GetValue(4));
                sucessInfo.NewAttacks = int.Parse(_result.GetValue(5));
                sucessInfo.EvolveNum = int.Parse(_result.GetValue(6));
                sucessInfo.EvolveDes = _result.GetValue(7);
                PlaySucessEvolveAnimation();
                break;
            case "Card_My":
                // The consumed vice card leaves the local hero collection and mainCard is re-read
                // from GameSystem.Self.Heros by Id. Both card objects are then destroyed by name
                // and Init rebuilds them, rerunning the vice match and cost request.
                GameSystem.Self.Heros.Remove((PlayerHero)viceCard);
                mainCard = GameSystem.Self.Heros[mainCard.Id];

                StrengthManager.SinglePlayerHero = (PlayerHero)mainCard;
                viceCard = null;
                viceCardArriveLevCon = false;
                Destroy(GameObject.Find("BigCardMain"), 0.0f);
                Destroy(GameObject.Find("BigCardVice"), 0.0f);
                Init();
                break;
        }
    }
    #endregion
}

/// <summary>
/// Carries the Card_Evolve reply from OnReceive to Window_EvolveSucess.
/// </summary>
public class EvolveSucessInfo
{
    public int OldLev;                                   //原等级
    public int NewLev;                                   //目前等级
    public int OldForces;                                //原武力
    public int NewForces;                                //目前武力
    public int OldAttacks;                               //原攻击
    public int NewAttacks;                               //目前攻击
    public int EvolveNum;                                //合成材料奖励
    public string EvolveDes;                             //合成描述
}
//为武将合成界面副卡设定的比较函数
public class StrengthenLevSort : IComparer<PlayerHero>
{
    #region IComparer<Card> 成员

    /// <summary>
    /// Orders heroes by ascending Level only; equal levels compare as 0, and List.Sort is unstable,
    /// so same-level heroes can end up in any order.
    /// </summary>
    public int Compare(PlayerHero x, PlayerHero y)
    {
        if (x.Level < y.Level)
        {
            return -1;
        }
        else if (x.Level == y.Level)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    #endregion
}
