/*
 * Fills the detailed hero card view. SetBaseInfo sets the art, stars, stat numbers, orders, name
 * and camp texture from a PlayerCard, then hands the card to BigCardBase.SetInfo. That call runs
 * RequestAfterInit either at once or after the Card_Info reply arrives. RequestAfterInit fills the
 * wait-round number and up to four skill slots, then raises InitCardInfo.
 */
using UnityEngine;
using System;

/// <summary>
/// 卡牌详细信息。 
/// </summary>
public class BigCard : BigCardBase
{
    public NumberScript ATK_Num;
    public NumberScript HP_Num;
    public NumberScript Lv_Num;
    public NumberScript Wait_Num;
    public NumberScript Order_Num;

    public UILabel Label_CardName;
    public UISprite Sprite_BgLeft;
    public UISprite Sprite_Card;
    public UITexture Sprite_Country;
    public UISprite Sprite_Start1;
    public UISprite Sprite_Start2;
    public UISprite Sprite_Start3;
    public UISprite Sprite_Start4;
    public UISprite Sprite_Start5;
    public GameObject Skill1;
    public GameObject Skill2;
    public GameObject Skill3;
    public GameObject Skill4;
    public UILabel SkillLabel1;
    public UILabel SkillLabel2;
    public UILabel SkillLabel3;
    public UILabel SkillLabel4;
    public UITexture Texture_Card;

   
    void Start()
    {
    }

    protected override void RequestAfterInit()
    {
        if (_tmpCard != null && _tmpCard.HeroTemplate != null)
        {
            // A template card shows its template's Round; an owned card shows its own WaitRound.
            Wait_Num.NumberShow = _tmpCard.IsTemplate ? _tmpCard.HeroTemplate.Round.ToString() : _tmpCard.WaitRound.ToString();
            Wait_Num.Show();

            // skillNumber is the 1-based index of the next slot to fill. j counts the skills the
            // card level has unlocked, meaning skill.Level is at or below the card's Level.
            int skillNumber = 1;
            int j = 0;
            foreach (Skill skill in _tmpCard.HeroTemplate.Skills)
            {
                //技能数量
                if (_tmpCard.Level < skill.Level)
                    continue;
                else
                    j++;
            }

            
            // Unlocked skills are right-aligned into the four slots: with j unlocked, the first
            // goes to slot 5 - j. For j = 2 the first lands in Skill3 and the second in Skill4,
            // and Skill1 and Skill2 stay as they were. A j of 0 or above 4 picks no slot, so no
            // skill is shown.
            foreach (Skill skill in _tmpCard.HeroTemplate.Skills)
            {
                GameObject skill_Obj = null;
                switch (j)
                {
                    case 1:
                        skill_Obj = Skill4; 
                        break;
                    case 2:
                        if (skillNumber == 1)
                        {
                            skill_Obj = Skill3;
                        }
                        else
                        {
                            skill_Obj = Skill4;
                        }
                        break;
                    case 3:
                        if (skillNumber == 1)
                        {
                            skill_Obj = Skill2;
                        }
                        else if (skillNumber == 2)
                        {
                            skill_Obj = Skill3;
                        }
                        else
                        {
                            skill_Obj = Skill4;
                        }
                        break;
                    case 4:
                        if (skillNumber == 1)
                        {
                            skill_Obj = Skill1;
                        }
                        else if (skillNumber == 2)
                        {
                            skill_Obj = Skill2;
                        }
                        else if (skillNumber == 3)
                        {
                            skill_Obj = Skill3;
                        }
                        else
                        {
                            skill_Obj = Skill4;
                        }
                        break;
                    default:
                        skill_Obj = null;
                        break;
                }

                // Locked skills are skipped before skillNumber grows, so only skills that are
                // shown move the slot index forward.
                if (skill_Obj == null || _tmpCard.Level < skill.Level)
                    continue;

                skill_Obj.SetActive(true);

                UISprite[] skillSprite = skill_Obj.GetComponentsInChildren<UISprite>();
                for (int l = 0; l < skillSprite.Length; l++)
                {
                    // Only the first child sprite named Sprite_Skill gets the icon. Unknown skill
                    // types give an empty sprite name.
                    if (skillSprite[l].gameObject.name == "Sprite_Skill")
                    {
                        skillSprite[l].spriteName = GetSkillIcon(skill.Type);
                        break;
                    }
                }

                UILabel label_Skill = skill_Obj.GetComponentInChildren<UILabel>();
                if (label_Skill != null)
                {
                    bool labelAdv = false;
                    // Walks every advanced level reached so far, from 1 through AdvancedLevel, and
                    // skips missing entries. A type 5 change on this skill replaces its name with
                    // SkillLevelName and tints it green; types 6 and 7 only tint it. Later levels
                    // overwrite earlier ones.
                    for (int j1 = 1; j1 <= _tmpCard.AdvancedLevel; j1++)
                    {
                        CardAdvanced card_adv = _tmpCard.HeroTemplate.Advanceds.GetCardAdvanced(j1);
                        if (card_adv == null)
                            continue;

                        switch (card_adv.ChangeType)
                        {
                            case 5:
                                if (skill.Code == card_adv.ChangeValue)
                                {
                                    label_Skill.text = card_adv.SkillLevelName;
                                    label_Skill.color = new Color32(100, 200, 25, 255);
                                    labelAdv = true;
                                }
                                
                                break;
                            case 6:
                                if (skill.Code == card_adv.ChangeValue)
                                {
                                    label_Skill.color = new Color32(100, 200, 25, 255);
                                }
                              
                                break;
                            case 7:
                                if (skill.Code == card_adv.ChangeValue)
                                {
                                    label_Skill.color = new Color32(100, 200, 25, 255);
                                }
                                break;
                        }
                    }
                    // Without a type 5 match the plain skill name is shown, keeping any tint
                    // already applied.
                    if (!labelAdv)
                    {
                        label_Skill.text = skill.Name;
                    }
                    
                }
                skillNumber++;
            }

            // Raised after the skills are filled, whether the data was already present or came
            // from a Card_Info reply.
            InitCardInfoClick();
        }
    }

    /// <summary>
    /// 卡牌技能类型
    /// </summary>
    /// <param name="skillType"></param>
    string GetSkillIcon(string skillType)
    {
        // Skill types "1" to "5" each map to a sprite name. Any other type gives an empty name.
        switch (skillType)
        {
            case "1": return "89000003";
            case "2": return "89000004";
            case "3": return "89000005";
            case "4": return "89000006";
            case "5": return "89000007";
            default: return string.Empty;
        }
    }

    public void SetBaseInfo(PlayerCard pl)
    {
        // A null card leaves the view untouched.
        if (pl == null)
            return;

        // A loading item is placed on the card while the big texture loads into Texture_Card.
        Item_CardLoading itemCardLoading = UIManager.InistateGameObject<Item_CardLoading>("Component/Item_CardLoading", "Item_CardLoading", this.gameObject, new Vector3(-13.35f, 0f, -30), Vector3.one);
        AssetBundleUntils.LoadBigCardTexture(pl.Code, Texture_Card, itemCardLoading.gameObject);

        // Must be stored before base.SetInfo, which may call RequestAfterInit right away, and that
        // method reads _tmpCard.
        _tmpCard = pl;

        // int.Parse throws for a non-numeric StarLv. Stars above the level are hidden and none is
        // shown again here, so StarLv 3 hides Start4 and Start5.
        int starLv = int.Parse(pl.StarLv);
        if (starLv < 5)
        {
            Sprite_Start5.gameObject.SetActive(false);
        }
        if (starLv < 4)
        {
            Sprite_Start4.gameObject.SetActive(false);
        }
        if (starLv < 3)
        {
            Sprite_Start3.gameObject.SetActive(false);
        }
        if (starLv < 2)
        {
            Sprite_Start2.gameObject.SetActive(false);
        }
        if (starLv < 1)
        {
            Sprite_Start1.gameObject.SetActive(false);
        }

        //判断卡片信息是否改变过，如果改变了就从static取值，否则还是配表
        if (CardInfoManager.IsChangeBigCardInfo)
        {
            // Values above 9999 are shown as "9999+", so an attack of 12000 reads "at：9999+".
            ATK_Num.NumberShow =  "at：" + (CardInfoManager.BigCardAttack > 9999 ? "9999+" : CardInfoManager.BigCardAttack.ToString());
            HP_Num.NumberShow = "hp：" + (CardInfoManager.BigCardHp > 9999 ? "9999+" : CardInfoManager.BigCardHp.ToString());
            Lv_Num.NumberShow = CardInfoManager.BigCardLev.ToString();
            ATK_Num.Show();
            HP_Num.Show();
            Lv_Num.Show();
        }
        else
        {
            ATK_Num.NumberShow = "at：" + (pl.Attack > 9999 ? "9999+" : pl.Attack.ToString());
            HP_Num.NumberShow = "hp：" + (pl.HP > 9999 ? "9999+" : pl.HP.ToString());
            Lv_Num.NumberShow = pl.Level.ToString();
            // Only in this branch, a level of 10 or more moves the number left.
            Lv_Num.gameObject.transform.localPosition = new Vector3(pl.Level < 10 ? -160f : -167f, -247.5f, -3.62f);
            ATK_Num.Show();
            HP_Num.Show();
            Lv_Num.Show();
        }

        // The background sprite name is built from the star level, for example "Big_3" for StarLv
        // 3.
        Sprite_BgLeft.spriteName = "Big_" + starLv.ToString();
        Order_Num.NumberShow = pl.Orders.ToString();
        // Orders of 10 or more move the number left.
        Order_Num.transform.localPosition = new Vector3(pl.Orders < 10 ? 127.5148f : 120.9f, 207.6677f, -3f);
        Order_Num.Show();
        Label_CardName.text = pl.Name;
        // Convert.ToInt32 throws on a non-numeric CountryCode. Codes outside the four cases leave
        // the texture unchanged.
        switch (Convert.ToInt32(pl.CountryCode))
        {
            case 70000002:
                Sprite_Country.mainTexture = Resources.Load("Texture/icon/wu_Large") as Texture;
                break;
            case 70000003:
                Sprite_Country.mainTexture = Resources.Load("Texture/icon/wei_Large") as Texture;
                break;
            case 70000001:
                Sprite_Country.mainTexture = Resources.Load("Texture/icon/shu_Large") as Texture;
                break;
            case 70000004:
                Sprite_Country.mainTexture = Resources.Load("Texture/icon/qun_Large") as Texture;
                break;
        }
        // Final step: this either requests Card_Info from the server or runs RequestAfterInit at
        // once.
        base.SetInfo(pl);
    }
}
