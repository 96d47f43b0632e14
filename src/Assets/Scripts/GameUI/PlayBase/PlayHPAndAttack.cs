/*
 * Applies a new HP and attack value to one combatant during fight playback, showing a floating
 * signed number and updating the stored values. Play looks the id up with GameFight.GetFightUI.
 * When no card is found, the id is matched against the attacking and defending players instead,
 * and only HP is handled. For a card, HP is applied first and attack second, each only when it
 * differs from the card's stored value. Each difference spawns its own "Component/GameNumber"
 * instance under the card. The stored CardData values are overwritten after UpdateValue has been
 * given the old and new values, so later plays compare against the new ones.
 */
using System;
using UnityEngine;

/// <summary>
/// 播放卡的属性改变(HP、Attack)
/// </summary>
public class CardAttributeChange : PlayBase
{
    public readonly string Id;
    public readonly int HP;
    public readonly int Attack;

    public CardAttributeChange(string _id, int _hp, int _attack)
    {
        Id = _id;
        HP = _hp;
        Attack = _attack;
    }

    public override void Play()
    {
        // Stamped before any early return, so the time is recorded even when nothing changes.
        PlayTime = System.DateTime.Now;

        FightUI card = GameFight.GetFightUI(Id);
        int hp = 0;
        if (card == null)//是否为战斗玩家
        {
            // The attacker and defender checks are independent, so an id that matches both updates
            // both sides. Example: stored HP 100 and new HP 85 give hp -15, shown as "-15" in red;
            // new HP 120 gives "+20" in green.
            if (GameFight.AttackData.PlayerId == Id)
            {
                string change = (HP - GameFight.AttackData.HP) < 0 ? "-" : "+";
                hp = HP - GameFight.AttackData.HP;
                // The signed delta goes to the stage before the stored HP is overwritten below,
                // because it is computed from the old value.
                GameFight.Stage.Change_A_HPShow = hp;
                GameFight.Stage.Change_A_HPValue = hp;

                GameObject cardDetails = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Component/GameNumber"));
                cardDetails.transform.parent = GameFight.Stage.A_HarmHP.transform;
                cardDetails.transform.localScale = new UnityEngine.Vector3(1, 1);
                NumberScript num = cardDetails.GetComponent<NumberScript>();
                num.gameObject.SetActive(true);
                num.IsTween = true;
                string newColor = (HP - GameFight.AttackData.HP) < 0 ? "-" : "+";
                if (newColor == "-") num.Color = "red";
                else num.Color = "green";
                num.NumberShow = change + Math.Abs(GameFight.AttackData.HP - HP).ToString();
                // From here on, the next change for this player measures its delta from this
                // value.
                GameFight.AttackData.HP = HP;
            }
            if (GameFight.DefenceData.PlayerId == Id)
            {
                string change = (HP - GameFight.DefenceData.HP) < 0 ? "-" : "+";
                hp = HP - GameFight.DefenceData.HP;
                GameFight.Stage.Change_D_HPShow = hp;
                GameFight.Stage.Change_D_HPValue = hp;
                GameObject cardDetails = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Component/GameNumber"));
                cardDetails.transform.parent = GameFight.Stage.D_HarmHP.transform;
                cardDetails.transform.localScale = new UnityEngine.Vector3(1, 1);
                NumberScript num = cardDetails.GetComponent<NumberScript>();
                num.gameObject.SetActive(true);
                num.IsTween = true;
                string newColor = (HP - GameFight.DefenceData.HP) < 0 ? "-" : "+";
                if (newColor == "-") num.Color = "red";
                else num.Color = "green";
                num.NumberShow = change + Math.Abs(GameFight.DefenceData.HP - HP).ToString();
                GameFight.DefenceData.HP = HP;
            }
            // Players have no attack handling, so only cards continue past this point.
            return;
        }

        // Equal values show nothing. Example: stored HP 30 and new HP 22 give change "-", which
        // shakes the card and shows a red "-8".
        if (HP != card.CardData.HP)
        {
            MoveFightPosition(card.TableIndex);
            string change = (card.CardData.HP - HP) > 0 ? "-" : "+";
            if (change == "-")
            {
                CardShake cs = card.Card.GetComponent<CardShake>();
                cs.Active();
            }
            GameObject cardDetails = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Component/GameNumber"));
            cardDetails.transform.parent = card.Card.transform;
            cardDetails.transform.localScale = new UnityEngine.Vector3(1, 1);
            NumberScript num = cardDetails.GetComponent<NumberScript>();
            num.gameObject.SetActive(true);
            num.IsTween = true;
            UpdateValue ud = card.Card.GetComponent<UpdateValue>();
            if (change == "-") num.Color = "red";
            else num.Color = "green";
            num.NumberShow = change + Math.Abs(HP - card.CardData.HP).ToString();
            // When IsHideHp is set, the floating number is still shown, but the HP animation
            // values and the stored HP are left unchanged.
            if (!card.IsHideHp)
            {
                UpdateValue ud2 = card.Card.GetComponent<UpdateValue>();
                ud2.InitHPValue = card.CardData.InitHP;
                ud2.CurrentHPValue = card.CardData.HP;
                ud2.EndHPValue = HP;
                // The old HP is read from CardData here, before the assignment below replaces it,
                // so the animation runs from 30 to 22 in the example above.
                ud2.SetSpaceingValue(card.CardData.HP, HP);

                ud2.ChangeHPStauts = change == "-" ? -1 : 1;
                card.CardData.HP = HP;
            }
        }

        // An attack of 0 is read as "no attack change" and ends the step, even when the stored
        // attack differs.
        if (Attack == 0) return;
        else
        {
            if (card == null) return;
            if (Attack != card.CardData.Attack)
            {
                MoveFightPosition(card.TableIndex);
                GameObject cardDetails = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Component/GameNumber"));
                cardDetails.transform.parent = card.Card.transform;
                cardDetails.transform.localScale = new UnityEngine.Vector3(1, 1);
                NumberScript num = cardDetails.GetComponent<NumberScript>();
                num.gameObject.SetActive(true);
                num.IsTween = true;
                UpdateValue ud = card.Card.GetComponent<UpdateValue>();
                // Same sign rule as HP: stored attack 12 and new attack 15 give a green "+3".
                string change = (card.CardData.Attack - Attack) > 0 ? "-" : "+";
                if (change == "-") num.Color = "red";
                else num.Color = "green";
                num.NumberShow = change + Math.Abs(Attack - card.CardData.Attack).ToString();

                UpdateValue ud2 = card.Card.GetComponent<UpdateValue>();
                ud2.InitATKValue = card.CardData.InitAtk;
                ud2.CurrentATKValue = card.CardData.Attack;
                ud2.EndATKValue = Attack;
                ud2.SetSpaceingValue(card.CardData.Attack, Attack);

                ud2.ChangeATKStatus = change == "-" ? -1 : 1;
                // Updated last, after UpdateValue has received both the old and the new attack.
                card.CardData.Attack = Attack;

            }
        }
    }
}
