/*
 * Compacts each side's table cards and waiting heads after moves have left gaps. Play handles four
 * flags that CardMoveTo sets: attack cards, defence cards, attack heads and defence heads. For
 * each set flag it walks slots 1 to 30 and fills every empty slot with the object that GetNextCard
 * or GetNextHead returns for it, then clears the flag. The step's duration grows by 0.5 for each
 * flag handled.
 */
using System;
using UnityEngine;

/// <summary>
/// 卡牌等候区或场牌的刷新
/// </summary>
public class CardRefresh : PlayBase
{
    /// <summary>
    /// Extra time added to the step for each flag handled.
    /// </summary>
    private const double second = 0.5;

    /// <summary>
    /// Base time in Speed units. With both the cards and the heads of one side flagged it becomes
    /// 0.2 + 0.5 + 0.5 = 1.2, which is 1.2 seconds at Speed 1.
    /// </summary>
    private double playSecond = 0.2;

    public CardRefresh()
    { }

    protected override double PlaySeccond
    {
        get
        {
            return playSecond * GameFight.Speed;
        }
    }

    public override void Play()
    {
        Debug();
        if (GameFight.AttackUI.IsCardRefresh)
        {
            playSecond += second;

            for (int i = 1; i <= 30; i++)
            {
                if (!GameFight.AttackUI.ExistCardByIndex(i))
                {
                    FightUI _front_fui = GameFight.AttackUI.GetNextCard(i);
                    if (_front_fui != null)
                    {
                        CardShake _cs=_front_fui.Card.GetComponent<CardShake>();
                        // A shaking card returns to originalPosition when its shake ends, so it is
                        // pointed at the new slot; otherwise the shake would put it back in the
                        // old one.
                        if (_cs.IsActive)
                        {
                            _cs.originalPosition = FightUI.A_CardVector3[i];
                        }
                        Move(_front_fui.Card, 0.1f, 0, _front_fui.Card.transform.localPosition, FightUI.A_CardVector3[i]);
                        // The moved card gets TableIndex i at once, so the later slots are checked
                        // against the updated layout.
                        _front_fui.TableIndex = i;
                    }
                }
            }

            GameFight.AttackUI.IsCardRefresh = false;
        }
        if (GameFight.DefenceUI.IsCardRefresh)
        {
            playSecond += second;
            for (int i = 1; i <= 30; i++)
            {
                if (!GameFight.DefenceUI.ExistCardByIndex(i))
                {
                    FightUI _front_fui = GameFight.DefenceUI.GetNextCard(i);
                    if (_front_fui != null)
                    {
                        CardShake _cs = _front_fui.Card.GetComponent<CardShake>();
                        if (_cs.IsActive)
                        {
                            _cs.originalPosition = FightUI.D_CardVector3[i];
                        }
                        Move(_front_fui.Card, 0.1f, 0, _front_fui.Card.transform.localPosition, FightUI.D_CardVector3[i]);
                        _front_fui.TableIndex = i;
                    }
                }
            }
            GameFight.DefenceUI.IsCardRefresh = false;
        }
        if (GameFight.AttackUI.IsHeadRefresh)
        {
            playSecond += second;
            for (int i = 1; i <= 30; i++)
            {
                if (!GameFight.AttackUI.ExistHeadByIndex(i))
                {
                    FightUI _front_fui = GameFight.AttackUI.GetNextHead(i);
                    if (_front_fui != null)
                    {
                        // Heads follow the same pattern, using the header positions and WaitIndex.
                        Move(_front_fui.Head, 0.1f, 0, _front_fui.Head.transform.localPosition, FightUI.A_HeaderVector3[i]);
                        _front_fui.WaitIndex = i;
                    }
                }
            }
            GameFight.AttackUI.IsHeadRefresh = false;
        }
        if (GameFight.DefenceUI.IsHeadRefresh)
        {
            playSecond += second;
            for (int i = 1; i <= 30; i++)
            {
                if (!GameFight.DefenceUI.ExistHeadByIndex(i))
                {
                    FightUI _front_fui = GameFight.DefenceUI.GetNextHead(i);
                    if (_front_fui != null)
                    {
                        Move(_front_fui.Head, 0.1f, 0, _front_fui.Head.transform.localPosition, FightUI.D_HeaderVector3[i]);
                        _front_fui.WaitIndex = i;
                    }
                }
            }
            GameFight.DefenceUI.IsHeadRefresh = false;
        }

        // PlayTime is set after playSecond has grown, once all tweens have been started.
        PlayTime = DateTime.Now;
    }
}
