/*
 * Adds or removes a buffer effect on one fight card during playback. BufferId joins the card id
 * and the effect code. The card's BufferList of these ids stops an effect from being added twice,
 * and removal asks FightUI to destroy the effect under that same id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 在卡牌身上添加Buffer
/// </summary>
public class CardBuffer : PlayBase
{
    public readonly string Id;
    public readonly string Status;
    public readonly string EffectCode;

    public CardBuffer(string _id, string _status, string _effectCode)
    {
        Id = _id;
        Status = _status;
        EffectCode = _effectCode;
    }

    public string BufferId
    {
        get
        {
            return Id + EffectCode;
        }
    }

    public override void Play()
    {
        if (EffectCode == string.Empty) return;

        PlayTime = System.DateTime.Now;

        FightUI card = GameFight.GetFightUI(Id);
        if (card == null || card.Card == null) return;

        if (Status == "+")//添加
        {
            // A buffer id already in the list means the effect is showing, so a repeated add does
            // nothing.
            if (card.BufferList.Contains(BufferId)) return;
            MoveFightPosition(card.TableIndex);

            card.BufferList.Add(BufferId);
            FightUI.ActiveSkill(EffectCode, new UnityEngine.Vector3(0, 0, 0), true, false, BufferId, card.Card.transform, 30, 0, -50);
        }
        else//删除
        {
            // Removal still moves the view and destroys the effect when the id was not listed.
            if (card.BufferList.Contains(BufferId)) card.BufferList.Remove(BufferId);
            MoveFightPosition(card.TableIndex);
            FightUI.DestroyBuffer(BufferId);
        }
    }
}
