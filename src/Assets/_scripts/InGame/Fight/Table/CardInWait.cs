/*
 * Updates a waiting card's countdown. It stores the round count on the card's FightUI and writes
 * it on the head label. When the count reaches zero it swaps the head frame for the background
 * sprite, and CardMoveTo swaps them back when the card leaves the waiting area.
 */
using UnityEngine;
using System;

/// <summary>
/// 卡牌在等候区倒计时处理
/// </summary>
public class CardInWait : PlayBase
{
    public readonly string Id;

    public readonly int WaitRound;

    public CardInWait(string _id, int _waitRound)
    {
        this.Id = _id;
        this.WaitRound = _waitRound;
    }

    protected override double PlaySeccond
    {
        get
        {
            return 0.1f * GameFight.Speed;
        }
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;

        FightUI _ui = GameFight.GetFightUI(this.Id);
        if (_ui == null || _ui.Head == null)
        {
            return;
        }

        _ui.WaitRound = this.WaitRound;

        UILabel _lab = _ui.Head.GetComponentInChildren<UILabel>();
        // Negative counts are shown as 0.
        _lab.text = this.WaitRound >= 0 ? this.WaitRound.ToString() : "0";

        #region UISprite

        if (this.WaitRound == 0)
        {
            // The search includes inactive children, so the hidden background sprite can be found
            // and turned on.
            UISprite[] _usprites = _ui.Head.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite _sprite in _usprites)
            {
                if (_sprite.name == "Sprite_Frame")
                {
                    _sprite.gameObject.SetActive(false);
                }
                if (_sprite.name == "BgSprite")
                {
                    _sprite.gameObject.SetActive(true);
                }
            }
        }

        #endregion


    }
}
