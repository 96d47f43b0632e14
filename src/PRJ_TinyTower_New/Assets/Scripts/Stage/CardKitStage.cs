/*
 * Shows a large kit card with its level, experience, property and skill text. The card comes from
 * one of three sources: an owned card (CardId looked up in GameSystem.Self.Kits), a template
 * (CardCode looked up in GameSystem.HeroTemplates), or a FightTip passed to InitStage. When the
 * local lookup misses, the stage sends one Card_My request and reruns Init when OnReceive gets the
 * reply. Init(PlayerCard) spawns a BigKitCard and subscribes script_InitCardInfo to its
 * InitCardInfo event, and that handler later fills the condition and skill labels. Top-button
 * clicks go to ButtonClick subscribers, and return clicks go to ButtonReturnClick subscribers with
 * UIManager.Back as the fallback.
 */
using UnityEngine;
using System;

public class CardKitStage : StageBase, IUIEvent
{
    /// <summary>
    /// Raised when the top button is clicked; the button is only made visible by SetButtonTop.
    /// </summary>
    public event DelegateButtonSureClick ButtonClick;
    /// <summary>
    /// When it has subscribers, Back invokes it instead of calling UIManager.Back.
    /// </summary>
    public event DelegateButtonSureClick ButtonReturnClick;
    /// <summary>
    /// Owned card id; Init checks it before CardCode, so it wins when both are set.
    /// </summary>
    public string CardId = string.Empty;
    public string CardCode = string.Empty;
    public GameObject Anchor;
    public UILabel Label_Property_Edit;
    //当前经验
    public UILabel Label_Exp_Edit;
    //当前LV
    public UILabel Label_Lv_Edit_02;
    public UILabel Label_Name_Edit;
    public UILabel Label_LvTitle;

    //重置
    public UIImageButton Button_Top;
    //按钮重置图片
    public UITexture Sprite_Top_World;

    public UILabel SkillNameLabel;
    public UILabel SkillIntroLabel;
    public UILabel Label_Condition_Edit;
    public UILabel Label_Condition;
    /// <summary>
    /// Limits the server request to one per stage: if the card is still missing after the Card_My
    /// reply, the rerun of Init finds this false and shows nothing.
    /// </summary>
    private bool firstEnter = true;
    /// <summary>
    /// Set by Init(PlayerCard) and read by script_InitCardInfo; it stays null on the InitStage
    /// path, so that handler returns early there.
    /// </summary>
    private PlayerCard playerCard;
    public bool IsLoading = true;

    private void Start()
    {
        Label_Condition.text = LanguageManager.GetLanguage("100,106");
        InitNewerInfo();
        Init();
    }

    /// <summary>
    /// With both CardId and CardCode empty, nothing is shown and no request is sent.
    /// </summary>
    void Init()
    {
        if (!string.IsNullOrEmpty(this.CardId))
        {
            this.InitPlayerCardInfo();
        }
        else if (!string.IsNullOrEmpty(this.CardCode))
        {
            this.InitPlayerTemplateInfo();
        }
    }

    private void InitPlayerTemplateInfo()
    {
        PlayerCardTemplate _card = GameSystem.HeroTemplates[this.CardCode];
        // A template with an empty StarLv is treated like a missing one and triggers the same
        // server fetch.
        if (_card != null && !string.IsNullOrEmpty(_card.StarLv))
        {
            this.Init(_card);
        }
        else
        {
            if (firstEnter)
            {
                firstEnter = false;
                // The reply is handled in OnReceive as "Card_My", which calls Init again to retry
                // the local lookup.
                WCFManager.SendToServer(this, 
                    "Card_My",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_cards", string.Empty,
                    "_cardCodes", CardCode
                );
            }
        }
    }

    private void InitPlayerCardInfo()
    {
        Kit _card = GameSystem.Self.Kits[this.CardId];
        if (_card != null)
        {
            this.Init(_card);
        }
        else
        {
            if (firstEnter)
            {
                firstEnter = false;
                // As on the template path, the reply comes back as "Card_My" and reruns Init.
                WCFManager.SentToCard_MyByIds(this, this.CardId);
            }
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            //点击返回按钮
            case "Image Button_Return":
                this.Back();
                break;
            //重置信息
            case "Image Button_Top":
                if (this.ButtonClick != null)
                {
                    this.ButtonClick();
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Makes the top button visible, loads its word texture by name, and resizes the texture widget
    /// to the texture's native size.
    /// </summary>
    public void SetButtonTop(string _spriteName)
    {
        this.Button_Top.gameObject.SetActive(true);
        this.Sprite_Top_World.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, _spriteName);
        this.Sprite_Top_World.MakePixelPerfect();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // Base handling runs before the retry.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_My":
                this.Init();
                break;
            default:
                break;
        }
    }

    public void Init(PlayerCard pl)
    {
        // The mask is removed here and again at the end of script_InitCardInfo.
        GameMask.DestoryMask();
        this.playerCard = pl;
        string _cash_path = "Component/BigKitCard";
        BigKitCard _script = UIManager.InistateGameObject<BigKitCard>(_cash_path, "BigKitCard", Anchor, new Vector3(-232f, 0, 0), Vector3.one);
        if (_script != null)
        {
            // Subscribed before SetInfo, so an InitCardInfo raised during SetInfo still reaches
            // the handler.
            _script.InitCardInfo += new DelegateButtonSureClick(script_InitCardInfo);
            _script.SetInfo(pl);
        }
        //Lv
        this.Label_LvTitle.text = "[ffe288]Lv[-]";
        // Text between [ffe288] and [-] is drawn in that colour by the label markup used
        // throughout these stages.
        this.Label_Property_Edit.text = LanguageManager.GetLanguage("200,042") + ":[ffe288]" + pl.Country + "[-]";
        // Example: Exp 30 and ExpNextLv 120 produce the language text followed by
        // ":[ffe288]30/120[-]".
        this.Label_Exp_Edit.text = string.Format(LanguageManager.GetLanguage("100,104") + ":[ffe288]{0}/{1}[-]", pl.Exp, pl.ExpNextLv);
        this.Label_Lv_Edit_02.text = "[ffe288]" + pl.Level.ToString() + "[-]";
        this.Label_Name_Edit.text = pl.Name;
    }

    //得到名字
    private string GetName(string _code)
    {
        //成长系勇者
        if (_code.Substring(0, 4) == "8201")
            return LanguageManager.GetLanguage("100,062");
        //科学系勇者
        if (_code.Substring(0, 4) == "8202")
            return LanguageManager.GetLanguage("100,063");
        //医疗系勇士  
        if (_code.Substring(0, 4) == "8204")
            return LanguageManager.GetLanguage("100,060");
        //战斗系勇士  
        if (_code.Substring(0, 4) == "8203")
            return LanguageManager.GetLanguage("100,061");
        // Reached when the first four characters match none of the prefixes above; _code must have
        // at least four characters for Substring to succeed.
        return string.Empty;
    }

    //初始化大成就卡片
    public void InitStage(FightTip _tip)
    {
        // Fills the same labels as Init(PlayerCard) from a FightTip. There is no PlayerCard and no
        // InitCardInfo subscription, so the condition and skill text are set directly here and the
        // experience label is cleared.
        this.Label_LvTitle.text = "[ffe288]Lv[-]";
        this.Label_Property_Edit.text = LanguageManager.GetLanguage("200,042") + ":[ffe288]" + GetName(_tip.Code) + "[-]";
        this.Label_Exp_Edit.text = string.Empty;
        this.Label_Lv_Edit_02.text = "[ffe288]" + _tip.Level.ToString() + "[-]";
        this.Label_Name_Edit.text = _tip.Name;
        this.Label_Condition_Edit.text = "    " + _tip.Condition;
        //路径
        string _cash_path = "Component/BigKitCard";
        //初始化卡牌对象
        BigKitCard _script = UIManager.InistateGameObject<BigKitCard>(_cash_path, "BigKitCard", Anchor, new Vector3(-232f, 0, 0), Vector3.one);

        #region 修改星级
        // Hides every star above the star level: StarLv 3 hides stars 5 and 4 and keeps 1 to 3,
        // and StarLv 0 or less hides all five.
        int _starLv = _tip.StarLv;
        if (_starLv <5)
        {
            _script.Sprite_Start5.gameObject.SetActive(false);
        }
        if (_starLv <4)
        {
            _script.Sprite_Start4.gameObject.SetActive(false);
        }
        if (_starLv < 3)
        {
            _script.Sprite_Start3.gameObject.SetActive(false);
        }
        if (_starLv < 2)
        {
            _script.Sprite_Start2.gameObject.SetActive(false);
        }
        if (_starLv < 1)
        {
            _script.Sprite_Start1.gameObject.SetActive(false);
        }
        #endregion

        #region 修改名字
        _script.Label_Name.text = _tip.Name;
        #endregion

        #region 卡片的等级
        _script.Lv_Number.NumberShow = _tip.Level.ToString();
        // Two-digit levels sit about 8.6 units further left than single digits: level 9 is placed
        // at x -140.06 and level 10 at x -148.67.
        _script.Lv_Number.gameObject.transform.localPosition = new Vector3(_tip.Level < 10 ? -140.06f : -148.67f, -244.9f, -40f);
        _script.Lv_Number.Show();
        #endregion

        this.SkillNameLabel.text = _tip.SkillName;
        this.SkillIntroLabel.text = "    " + _tip.SkillNote;

        //初始化牌皮
        ItemKitScript _itemScript = _script.gameObject.GetComponentInChildren<ItemKitScript>();
        if (_itemScript != null)
        {
            // The card skin is chosen from the star level and the first four characters of the
            // code, the same prefix that GetName checks.
            _itemScript.Init(Convert.ToInt32(_tip.StarLv), _tip.Code.Substring(0, 4));
        }

        //加载战斗或者科学或者治疗或者成长的图片
        _script.Sprite_Title.spriteName = _script.GetLogoSpriteNameByCode(_tip.Code);
    }
       
	private void script_InitCardInfo ()
	{
		// Also returns on the InitStage path, where playerCard is never set.
		if (this.playerCard == null || this.playerCard.HeroTemplate == null)
        {
			return;
		}
		
		this.Label_Condition_Edit.text = "    " + this.playerCard.HeroTemplate.Intro;
        // A template shows its first skill, if it has any, while an owned kit shows the kit's
        // CurrentSkill.
        if (this.playerCard.IsTemplate == true)
        {
            if (this.playerCard.HeroTemplate.Skills.Count > 0)
            {
                this.SkillNameLabel.text = this.playerCard.HeroTemplate.Skills[0].Name;
                this.SkillIntroLabel.text = "    " + this.playerCard.HeroTemplate.Skills[0].Intro;
            }
            
        }
        else
        {
            // Owned cards reach Init as Kit objects from GameSystem.Self.Kits; any other
            // PlayerCard type stops here with the skill labels untouched.
            Kit kit = this.playerCard as Kit;
            if (kit == null)
            {
                return;
            }

            Skill skill = kit.CurrentSkill;
            if (skill == null)
            {
                return;
            }
            
            this.SkillNameLabel.text = skill.Name;
            this.SkillIntroLabel.text = "    " + skill.Intro;
        }

		// Not reached on the early returns above, so in those cases the mask is only removed by
		// the call in Init(PlayerCard).
		GameMask.DestoryMask();
	}

    /// <summary>
    /// Called from the return-button case; a ButtonReturnClick subscriber replaces the default
    /// UIManager.Back.
    /// </summary>
    public override void Back()
    {
        if (this.ButtonReturnClick != null)
        {
            this.ButtonReturnClick();
        }
        else
        {
            UIManager.Back();
        }
    }
}
