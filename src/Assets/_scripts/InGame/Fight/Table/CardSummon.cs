/*
 * A summon step only records its play time; it moves and shows nothing and does not use Id or
 * CardCode.
 */
using UnityEngine;
using System;

/// <summary>
/// 卡牌召唤
/// </summary>
public class CardSummon : PlayBase
{
    public readonly string Id;

    public readonly string CardCode;

    public CardSummon(string _id, string _cardCode)
    {
        this.Id = _id;
        this.CardCode = _cardCode;
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;
    }
}
