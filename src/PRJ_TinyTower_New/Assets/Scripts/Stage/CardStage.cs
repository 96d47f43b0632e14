/*
 * Shows a large hero card with country, experience, level, illustrator and a combined skill and
 * advancement text. The card is an owned hero (CardId in GameSystem.Self.Heros) or a template
 * (CardCode in GameSystem.HeroTemplates). A missing card triggers one Card_My server request,
 * after which OnReceive reruns Init. Init(PlayerCard) spawns a BigCard, keeps it in bigCardScript
 * and subscribes script_InitCardInfo to its InitCardInfo event. That handler builds the skill text
 * from the template's skills and advancements and colours boosted stats on the BigCard.
 * CardInfoManager can override the shown level once, and Init(PlayerCard) clears that flag
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 大卡片(包括技能，名字，信息，人物提供渠道等信息)
/// </summary>
public class CardStage : StageBase, IUIEvent
{
    public event DelegateButtonSureClick ButtonClick;
    public event DelegateButtonSureClick ButtonReturnClick;
    public string CardId = string.Empty;
    public string CardCode = string.Empty;
    public GameObject Anchor;
    public UILabel Label_LvTitle;
    //种族
    public UILabel Label_Country_Edit;
    //当前经验
    public UILabel Label_Exp_Edit;
    //当前LV
    public UILabel Label_Lv_Edit_02;
    //绘师
    public UILabel Label_Author_Edit;
    //卡牌名字
    public UILabel Label_Name_Edit;
    public UILabel Label_Skill;

    //重置
    public UIImageButton Button_Top;
    //按钮重置图片
    public UITexture Sprite_Top_World;

    //5星被动的提示（这个与5星被动的添加有关，当5星被动添加了之后，需要关闭！S1.0）
    public GameObject FiveStarAwardNote;

    /// <summary>
    /// When false, Start does nothing and the owner has to call Init itself.
    /// </summary>
    public bool IsStart = true;
    /// <summary>
    /// Limits the server request to one per stage; a second miss after the Card_My reply shows
    /// nothing.
    /// </summary>
    private bool firstEnter = true;
    private PlayerCard playerCard;
    /// <summary>
    /// Kept so script_InitCardInfo can recolour the stat numbers of the card spawned in
    /// Init(PlayerCard).
    /// </summary>
    private BigCard bigCardScript;

    private void Start()
    {
        if (IsStart)
        {
            this.InitNewerInfo();
            this.Init();
        }
    }
    
    /// <summary>
    /// CardId is checked before CardCode; with both empty nothing happens.
    /// </summary>
    public override void Init()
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
        // An empty StarLv counts as incomplete template data and triggers the fetch.
        if (_card != null && !string.IsNullOrEmpty(_card.StarLv))
        {
            this.Init(_card);
        }
        else
        {
            if (firstEnter)
            {
                firstEnter = false;
                // The reply is handled in OnReceive as "Card_My", which calls Init to retry the
                // lookup.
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
        PlayerHero _card = GameSystem.Self.Heros[this.CardId];
        if (_card != null)
        {
            this.Init(_card);
        }
        else
        {
            if (firstEnter)
            {
                firstEnter = false;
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
                // A subscriber replaces the default UIManager.Back, the same rule Back follows.
                if (this.ButtonReturnClick != null)
                {
                    this.ButtonReturnClick();
                }
                else
                {
                    UIManager.Back();
                }                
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

    public override void OnReceive(string _method, WCFValue _result)
    {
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

    /// <summary>
    /// Shows the top button with a word texture loaded by name and resizes it to the texture's
    /// native size.
    /// </summary>
    public void SetButtonTop(string _spriteName)
    {
        this.Button_Top.gameObject.SetActive(true);
        this.Sprite_Top_World.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, _spriteName);
        this.Sprite_Top_World.MakePixelPerfect();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pl">Pl.</param>
    public void Init(PlayerCard pl)
    {
        this.playerCard = pl;
        //路径
        string _cash_path = "Component/BigCard";
        //初始化卡牌对象
        BigCard _script = UIManager.InistateGameObject<BigCard>(_cash_path, "BigCard", Anchor, new Vector3(-213f, 0f, 0), Vector3.one);
        // Stored before SetBaseInfo, so the handler already sees the card if InitCardInfo is
        // raised during that call.
        this.bigCardScript = _script;

        if (_script != null)
        {
            // Subscribed before SetBaseInfo, so an InitCardInfo raised during it is not missed.
            _script.InitCardInfo += new DelegateButtonSureClick(script_InitCardInfo);
            _script.SetBaseInfo(pl);
        }

        this.Label_LvTitle.text = "[ffe288]Lv[-]";

        this.Label_Country_Edit.text = LanguageManager.GetLanguage("100,103") + ":[ffe288]" + pl.Country + "[-]";
        this.Label_Exp_Edit.text = string.Format(LanguageManager.GetLanguage("100,104") + ":[ffe288]{0}/{1}[-]", pl.Exp, pl.ExpNextLv);
        //进阶信息更改
        if (CardInfoManager.IsChangeBigCardInfo == true)
        {
            this.Label_Lv_Edit_02.text = "[" + "ffe288" + "]" + CardInfoManager.BigCardLev.ToString() + "[-]";
        }
        else
        {
            this.Label_Lv_Edit_02.text = "[" + "ffe288" + "]" + pl.Level.ToString() + "[-]";
        }
        
        this.Label_Name_Edit.text = pl.Name;

        // Cleared after use, so the override applies to a single Init call and the next one shows
        // pl.Level.
        CardInfoManager.IsChangeBigCardInfo = false;
        GameMask.DestoryMask();
    }	

	/// <summary>
	/// 处理技能信息
	/// </summary>
	private void script_InitCardInfo ()
	{
		// Returns without touching any label if the card or its template is missing.
		if (this.playerCard == null || this.playerCard.HeroTemplate == null)
        {
			return;
		}

        this.Label_Author_Edit.text = LanguageManager.GetLanguage("100,105") + ":" + this.playerCard.HeroTemplate.Drawer;

        Dictionary<string, string> _skillinfoDics = new Dictionary<string, string>();
        string skill_Name = string.Empty;
        string skill_intro = string.Empty;
        // Builds one entry per skill, keyed by its final shown name; two skills ending with the
        // same name share one entry, and the later one's text wins.
        for (int i = 0; i < this.playerCard.HeroTemplate.Skills.Count; i++)
        {
            //当没有达到技能的对应的等级或者星级的时候
            if (this.playerCard.Level < this.playerCard.HeroTemplate.Skills[i].Level)
            {
                // The language text acts as a format string, with the skill's unlock level as {0},
                // and is appended in parentheses after the name.
                skill_Name = "[eaa831]" + string.Format(this.playerCard.HeroTemplate.Skills[i].Name + "(" + LanguageManager.GetLanguage("100,107") + ")", this.playerCard.HeroTemplate.Skills[i].Level) + "[-]";
            }
            else
            {
                skill_Name = "[eaa831]" + this.playerCard.HeroTemplate.Skills[i].Name + "[-]";
            }

            //进阶
            Skill _skillStageTemplate = this.playerCard.HeroTemplate.Skills[i];        
            skill_intro = this.playerCard.HeroTemplate.Skills[i].Intro;
            string _delegate = string.Empty;
            // Only advancements already reached count, matched by comparing the skill Code with
            // ChangeValue. Type 7 appends a green note to the skill's text, and types 5 and 6
            // replace its name and text. When several match, the last one in Advanceds wins.
            foreach (var _cardAdvanced in this.playerCard.HeroTemplate.Advanceds)
            {
                //当达到进阶等级的时候
                if (_cardAdvanced.Level <= this.playerCard.AdvancedLevel)
                {
                    //对应的技能
                    if (_cardAdvanced.ChangeType == 7)
                    {
                        //技能范围增加
                        if (_skillStageTemplate.Code == _cardAdvanced.ChangeValue)
                        {
                            _delegate = "[00f200]" + _cardAdvanced.SkillLevelAddNote + "[-]";
                        }
                    }
                    if (_cardAdvanced.ChangeType == 5 || _cardAdvanced.ChangeType == 6)
                    {
                        if (_skillStageTemplate.Code == _cardAdvanced.ChangeValue)
                        {
                            skill_Name = "[00f200]" + _cardAdvanced.SkillLevelName + "[-]";
                            skill_intro = _cardAdvanced.SkillLevelNote;
                        }
                    }
                }
            }
            
            // Uses the indexer rather than Add, so a duplicate name overwrites the entry instead
            // of throwing.
            _skillinfoDics[skill_Name] = "    " + skill_intro + _delegate;
        }

        //拼接字符串
        string _newLineStr_3 = string.Empty;
        foreach (var _info in  _skillinfoDics)
        {
            // Each skill becomes its name line, then its indented text, then a blank line.
            _newLineStr_3 += _info.Key + "\n";
            _newLineStr_3 += _info.Value + "\n\n";
        }
        // StarLv is parsed as an integer here, so it must hold digits; a value of 4 or more adds
        // one extra line.
        _newLineStr_3 += int.Parse(this.playerCard.StarLv) >= 4 ? "[eaa831]" + LanguageManager.GetLanguage("200,213") + "[-]\n" : string.Empty;
         
        foreach (var _cardAdvanced in this.playerCard.HeroTemplate.Advanceds)
        {
            // Reached advancements are green and the rest grey. Example: with AdvancedLevel 2 and
            // advancements at levels 1, 2 and 3, the first two notes are green and the third is
            // grey.
            string _colorStr = _cardAdvanced.Level <= this.playerCard.AdvancedLevel ? "[00f200]" : "[777777]";

            _newLineStr_3 += (_colorStr + _cardAdvanced.Note + "[-]\n");

        }

        // Looks up each reached advancement level from 1 upward and skips levels with no entry.
        for (int i = 1; i <= this.playerCard.AdvancedLevel; i++)
        {
            CardAdvanced _advancedTemplate = this.playerCard.HeroTemplate.Advanceds.GetCardAdvanced(i);
            if(_advancedTemplate == null)
            {
                continue;
            }

            // Types 1 to 4 turn the HP, attack, order and wait numbers green and redraw them;
            // types 5 and 6 only change skill text, which was handled above.
            switch (_advancedTemplate.ChangeType)
            {
                case 1:
                    this.bigCardScript.HP_Num.Color = "green";
                    this.bigCardScript.HP_Num.Show();
                    break;
                case 2:
                    this.bigCardScript.ATK_Num.Color = "green";
                    this.bigCardScript.ATK_Num.Show();
                    break;
                case 3:
                    this.bigCardScript.Order_Num.Color = "green";
                    this.bigCardScript.Order_Num.Show();
                    break;
                case 4:
                    this.bigCardScript.Wait_Num.Color = "green";
                    this.bigCardScript.Wait_Num.Show();
                    break;
                case 5:
                    break;
                case 6:
                    break;
                default:
                    break;
            }
        }

        this.Label_Skill.text = _newLineStr_3;
    }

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
