/*
 * Shows the result of upgrading a hero or a kit card, chosen by StrengthManager.StrengthType.
 * Start shows the card's old level and stats, removes the consumed cards from GameSystem.Self and
 * asks the server for the upgraded card by id. The Card_My reply refreshes
 * StrengthManager.SinglePlayerHero, shows the new values with a frame animation and a preview
 * card, and requests Card_Info. The Card_Info reply names a skill unlocked by the level gain,
 * using preLevel to carry the old level between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 人物卡片升级
/// </summary>
public class ChangeStage : StageBase
{
    public UILabel Attack1Label;

    public UILabel Attack2Label;

    public UILabel Blood1Label;

    public UILabel Blood2Label;

    public UILabel Lv1Label;

    public UILabel Lv2Label;

    public UILabel ExpLabel;

    public UILabel SkillLabel;

    public UILabel ExpShowLabel;

    public UIFilledSprite InnerExpSprite;

    public GameObject Anchor;
    public UISprite Sprite_Animation;

    //背景贴图
    public UITexture BgTexture;
    //上边的信息（人物强化）
    public UITexture TitleTexture;

    /// <summary>
    /// Old level recorded in Init before the refresh; the Card_Info handling compares it with the
    /// new level.
    /// </summary>
    private int preLevel;

    /// <summary>
    /// Index of the next animation frame; it starts at 1 and stops the animation when it reaches
    /// 24.
    /// </summary>
    private int _spriteIndex = 1;

    void Start()
    {
        this.InitNewerInfo();
        InitTexture();
        this.Init();
        // Sent after Init has captured the old values, so the left-hand labels keep the
        // pre-upgrade numbers.
        WCFManager.SentToCard_MyByIds(this, StrengthManager.CardSingleSelected);
    }

    /// <summary>
    /// 初始化贴图信息
    /// </summary>
    void InitTexture()
    {
        //背景图片
        BgTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BackGround, "bg_change");
        // Default title; when the language is Korean it is replaced below by a hero-specific or
        // kit-specific title.
        TitleTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "cardchange");
        if (LanguageManager.IsKorea)
        {
            //修改贴图
            if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
            { 

                TitleTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "herostrength");
                
            }
            else
            {
                TitleTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "kitstrength");
            }
        }
        TitleTexture.MakePixelPerfect();

    }

    void Play()
    {
        // Frame names pad the index to two digits: 5 gives "strength_0005" and 12 gives
        // "strength_0012".
        Sprite_Animation.spriteName = "strength_00" + ((_spriteIndex < 10 ? "0" + _spriteIndex.ToString() : _spriteIndex.ToString()));
        _spriteIndex++;
        // Frames 1 to 23 are shown; after the 23rd the sprite is hidden and the repeating invoke
        // started in ChangeInit is cancelled.
        if (_spriteIndex >= 24)
        {
            Sprite_Animation.gameObject.SetActive(false);
            this.CancelInvoke("Play");
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "ReturnButton":
                UIManager.Back();
                break;
            default:
                break;
        }

    }

    public override void Back()
    {
        UIManager.Back();
    }

    private void Init()
    {
        // Has to run before the Card_My reply replaces SinglePlayerHero.
        this.preLevel = StrengthManager.SinglePlayerHero.Level;
        this.Lv1Label.text = StrengthManager.SinglePlayerHero.Level.ToString();
        this.Blood1Label.text = StrengthManager.SinglePlayerHero.HP.ToString();
        this.Attack1Label.text = StrengthManager.SinglePlayerHero.Attack.ToString();

        this.ExpLabel.text = StrengthManager.CardsTotalExp.ToString();

        // Kits have no HP or attack, so dashes replace the values just set.
        if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
        {
            this.Blood1Label.text = "--";
            this.Attack1Label.text = "--";

            //卡皮没有血量攻击    
        }

        //重新删除GameSystem.Self里面对应数据
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            // Consumed cards are removed from the local collection of the matching type before
            // InitMultipleHero runs.
            foreach (PlayerHero _item in StrengthManager.MultiplePlayerHeros)
            {
                GameSystem.Self.Heros.Remove(_item);
            }
        }
        else
        {
            foreach (Kit _item in StrengthManager.MultiplePlayerHeros)
            {
                GameSystem.Self.Kits.Remove(_item);
            }
        }
        
        StrengthManager.InitMultipleHero();

    }

    private void ChangeInit()
    {
        string _color = "[55ff19]";
        this.Lv2Label.text = _color + StrengthManager.SinglePlayerHero.Level.ToString();
        this.Blood2Label.text = _color + StrengthManager.SinglePlayerHero.HP.ToString();
        this.Attack2Label.text = _color + StrengthManager.SinglePlayerHero.Attack.ToString();
        // Fraction of the current level's experience to fill; for example, Exp 30 of ExpNextLv 120
        // fills 0.25.
        this.InnerExpSprite.fillAmount = StrengthManager.SinglePlayerHero.Exp * 1f / StrengthManager.SinglePlayerHero.ExpNextLv;
        this.ExpShowLabel.text =  string.Format("{0}/{1}",StrengthManager.SinglePlayerHero.Exp,StrengthManager.SinglePlayerHero.ExpNextLv);
        // Starts Play after 0.02 s and repeats it every 0.03 s until Play cancels it.
        this.InvokeRepeating("Play", 0.02f, 0.03f);

        //加载对象,直接加载物体,预览
        if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
        {
            this.Blood2Label.text = _color + "--";
            this.Attack2Label.text = _color + "--";
            // The preview card is shown at 0.6 scale; kits and heroes use different prefabs and
            // offsets.
            BigKitCard _script = UIManager.InistateGameObject<BigKitCard>("Component/BigKitCard", "BigKitCard", Anchor, new Vector3(-317f, 31f, -1), new Vector3(.6f, .6f, 1));
            _script.SetInfo(StrengthManager.SinglePlayerHero);
        }
        else
        {
            BigCard _script = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard", Anchor, new Vector3(-308f, 31f, -1), new Vector3(.6f, .6f, 1));
            _script.SetBaseInfo(StrengthManager.SinglePlayerHero);
        }
        
        GameMask.DestoryMask();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            //根据Id请求卡牌
            case "Card_My":
                if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
                {
                    // Replaces the stored card with the refreshed one from the collection, looked
                    // up by the old object's Id.
                    StrengthManager.SinglePlayerHero = GameSystem.Self.Kits[StrengthManager.SinglePlayerHero.Id];
                }
                else
                {
                    StrengthManager.SinglePlayerHero = GameSystem.Self.Heros[StrengthManager.SinglePlayerHero.Id];
                }
                
                WCFManager.SendToServer(this,
                       "Card_Info",
                       "_loginKey", GameSystem.Self.LoginKey,
                       "_cards", StrengthManager.SinglePlayerHero.Code
                );
                // Runs right after the Card_Info request is sent, so the labels update without
                // waiting for that reply.
                ChangeInit();
                break;
            //再次验证、检测卡牌数据，主要是取得下一级技能的正确名字
            case "Card_Info":
             if (StrengthManager.SinglePlayerHero.HeroTemplate != null)
             {
                 // Skills are checked in list order, and the label ends up naming the last skill
                 // whose level lies above preLevel and at or below the new level. Example:
                 // preLevel 5, new level 12 and skills at 1, 10 and 20 name the skill at 10, and
                 // the skill at 20 stops the loop. The break relies on skills being sorted by
                 // level.
                 foreach (Skill _skill in StrengthManager.SinglePlayerHero.HeroTemplate.Skills)
                 {
                     int _time = _skill.Level;
                     //技能解锁条件
                     if (preLevel < _time && StrengthManager.SinglePlayerHero.Level >= _time)
                     {
                         this.SkillLabel.text = _skill.Name;
                     }
                     else if (StrengthManager.SinglePlayerHero.Level < _time)
                     {
                         break;
                     }
                 }
             }


             // Reaching level 4 for a kit, or level 10 for a hero, calls InitSingleHero.
             if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
             {
                 if (StrengthManager.SinglePlayerHero.Level == 4)
                 {
                     StrengthManager.InitSingleHero();
                 }
             }
             else
             {
                 if (StrengthManager.SinglePlayerHero.Level == 10)
                 {
                     StrengthManager.InitSingleHero();
                 }
             }
                break;
            default:
                break;
        }
    }
}
