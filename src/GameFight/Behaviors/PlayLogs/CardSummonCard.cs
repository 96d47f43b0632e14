/*
 * Replays a summon entry by copying the card whose id is OriginalId into a new card with id NewId.
 * The copy gets a new FightCard and PlayerCard built from the source's data, a head object created
 * under the stage's MainUI and left hidden, and a table card object under FightCardObj. Both are
 * registered with the source card's team in GameFight's data and UI collections. The new card
 * takes the table slot after the highest one in use, and its position comes from FightUI's static
 * tables.
 */
#region using

using UnityEngine;
using System;

#endregion

public class CardSummonCard : PlayBase
{
    #region 变量
    public readonly string OriginalId;
    public readonly string NewId;
    #endregion

    public CardSummonCard(string _originalId, string _newId)
    {
        OriginalId = _originalId;
        NewId = _newId;
    }

    public override void Play()
    {
        // PlayTime is stamped before the lookup, so it is set even when the source card is missing
        // and nothing else happens.
        this.PlayTime = DateTime.Now;
        // If no FightUI has OriginalId, the entry is skipped and no objects are created.
        FightUI card = GameFight.GetFightUI(OriginalId);
        if (card == null)
        {
            return;
        }
        string id = this.NewId;
        string code = card.CardData.Code;
        string name = card.CardData.Name;
        string country = card.PlayerCard.Country;
        string countryCode = card.CardData.CountryCode;
        int starLv = card.CardData.StarLv;
        int level = card.CardData.Level;
        // HP and attack come from the source's InitHP and InitAtk. A source with 300 of 1000 HP
        // left therefore still summons a card with 1000 HP and its starting attack.
        int hp = card.CardData.InitHP;
        int attack = card.CardData.InitAtk;
        int order = card.CardData.Order;
        int waitRound = card.CardData.WaitRound;
        bool isHideHP = card.CardData.IsHideHP;
        bool isAssist = card.CardData.IsAssist;
        string painter = card.CardData.Painter;
        FightCard newFightCard = new FightCard();
        PlayerCard playerCard = new PlayerCard();
        playerCard.Id = id;
        playerCard.Code = code;
        playerCard.Name = name;
        playerCard.Country = card.PlayerCard.Country;
        // PlayerCard holds the star level as text, so 3 becomes "3".
        playerCard.StarLv = starLv.ToString();
        playerCard.Level = level;
        playerCard.HP = hp;
        playerCard.Attack = attack;
        playerCard.Orders = order;
        playerCard.CountryCode = countryCode;
        playerCard.AdvancedLevel = card.CardData.AdvancedLevel;
        newFightCard.InitCard(id, code, name, countryCode, starLv, level, hp, attack, order, waitRound, isHideHP, isAssist, painter,playerCard.AdvancedLevel,countryCode);
        // This assigns the source card's skill collection object itself. Both cards then refer to
        // the same FightSkillCollection, and a change through one is seen through the other.
        newFightCard.Skills = card.CardData.Skills;
        FightUI fightUI = new FightUI(this.NewId, newFightCard);
        fightUI.PlayerCard = playerCard;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 after
        // reparenting under MainUI.
        GameObject header = UnityEngine.Object.Instantiate(Resources.Load("Component/FightHeader")) as GameObject;
        header.transform.parent = GameFight.Stage.MainUI.transform;
        header.transform.localScale = new Vector3(1f, 1f, 1f);
        header.name = "Head_" + id;
        UISprite[] headSprites = header.GetComponentsInChildren<UISprite>();
        foreach (UISprite headSprite in headSprites)
        {
            switch (headSprite.name)
            {
                case "Sprite_Frame":
                    // Star levels 1 to 5 each pick a frame sprite. Any other level leaves the
                    // prefab's own frame.
                    switch (starLv)
                    {
                        case 1:
                            headSprite.spriteName = "F0002";
                            break;
                        case 2:
                            headSprite.spriteName = "F_userG";
                            break;
                        case 3:
                            headSprite.spriteName = "F_userB";
                            break;
                        case 4:
                            headSprite.spriteName = "F_userV";
                            break;
                        case 5:
                            headSprite.spriteName = "F_userO";
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
        FightHeadScript headScript = header.GetComponentInChildren<FightHeadScript>();
        GameFight.Stage.FillHeadTexture(CardResourceManager.GetCardResource(code), headScript.Header);
        headScript.Header.shader = Shader.Find("Unlit/Transparent Colored");
        // The head starts hidden; CardToWait later activates it and moves it into a wait slot.
        header.SetActive(false);
        fightUI.Head = header;
        fightUI.CardStatus = EnumCardStatus.Table;
        GameObject cardObj = UnityEngine.Object.Instantiate(Resources.Load("Component/FightCard")) as GameObject;
        cardObj.transform.parent = GameFight.Stage.FightCardObj.transform;
        cardObj.transform.localScale = new Vector3(1f, 1f, 1f);
        cardObj.name = "Card:" + id;
        Item_WarMethodHero heroHeader = cardObj.GetComponent<Item_WarMethodHero>();
        // When HP is hidden, -1 is passed to SetInfo in place of the HP value.
        fightUI.IsHideHp = isHideHP;
        if (isHideHP)
        {
            heroHeader.SetInfo(newFightCard.StarLv, newFightCard.Name, newFightCard.Level, -1, newFightCard.Attack, newFightCard.Code, newFightCard.Country, newFightCard.Order);
        }
        else
        {
            heroHeader.SetInfo(newFightCard.StarLv, newFightCard.Name, newFightCard.Level, newFightCard.HP, newFightCard.Attack, newFightCard.Code, newFightCard.Country, newFightCard.Order);
        }
        fightUI.Card = cardObj;
        UnityEngine.Object.Destroy(fightUI.Card.GetComponent<UIPanel>());
        // The new card joins the source card's team, in both that team's data list and its UI
        // list.
        if (card.Team == EnumFightTeam.Attack)
        {
            GameFight.AttackData.Cards.Add(newFightCard);
            GameFight.AttackUI.Add(fightUI);
            fightUI.Team = EnumFightTeam.Attack;
        }
        else
        {
            GameFight.DefenceData.Cards.Add(newFightCard);
            GameFight.DefenceUI.Add(fightUI);
            fightUI.Team = EnumFightTeam.Defence;
        }
        // The new FightUI is already in the team list with TableIndex 0, so it does not raise the
        // maximum. With table cards at 1, 2 and 4 it gets index 5, which on the attack side is
        // position (290, -102).
        if (fightUI.Team == EnumFightTeam.Attack)
        {
            int indexMax = GameFight.AttackUI.GetMaxIndex(EnumCardStatus.Table);
            fightUI.TableIndex = indexMax + 1;
            MoveFightPosition(fightUI.TableIndex);
            cardObj.transform.localPosition = new Vector3(FightUI.A_CardVector3[fightUI.TableIndex].x, FightUI.A_CardVector3[fightUI.TableIndex].y, 0);
        }
        else
        {
            int indexMax = GameFight.DefenceUI.GetMaxIndex(EnumCardStatus.Table);
            fightUI.TableIndex = indexMax + 1;
            MoveFightPosition(fightUI.TableIndex);
            cardObj.transform.localPosition = new Vector3(FightUI.D_CardVector3[fightUI.TableIndex].x, FightUI.D_CardVector3[fightUI.TableIndex].y, 0);
        }
        UIPanel p = cardObj.GetComponent<UIPanel>();
        if (p != null && null != cardObj.GetComponent<Item_WarMethodHero>())
        {
            UnityEngine.Object.Destroy(p);
        }
        else if (cardObj.GetComponents<UIPanel>().Length > 1)
        {
            UnityEngine.Object.Destroy(p);
        }
        // WaitIndex 0 keeps the card out of the wait slots, since GetEmptyHeadWaitIndex only
        // checks slots 1 to 5.
        fightUI.CardStatus = EnumCardStatus.Table;
        fightUI.WaitIndex = 0;
        // The true argument is needed because the head was deactivated above. The head is reset to
        // show its frame and hide its background, the opposite of what CardToWait sets at wait
        // round 0, and then kept inactive.
        UISprite[] sss = fightUI.Head.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite s in sss)
        {
            if (s.name == "Sprite_Frame")
            {
                s.gameObject.SetActive(true);
            }

            if (s.name == "BgSprite")
            {
                s.gameObject.SetActive(false);
            }
        }
        fightUI.Head.SetActive(false);
    }
}
