/*
 * Animates a drawn card from (0, 0, -10) toward the parent of the A_Face holder while scaling it
 * from 1 to 0, both over 0.5 s. When the scale tween ends, the card is moved to x = -10000 and its
 * scale is set back to 1. PlaySeccond is a fixed 1.0 s and does not scale with GameFight.Speed.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class GetCard : PlayBase
{
    public readonly string CardId;

    public GetCard(string _id)
    {
        this.CardId = _id;
    }

    public override void Play()
    {
        this.PlayTime = DateTime.Now;
        var _card = GameFight.AttackUI[this.CardId];

        // Each Play adds new TweenPosition and TweenScale components to the card object.
        TweenPosition p = _card.Card.AddComponent<TweenPosition>();
        p.duration = 0.5f;
        p.delay = 0;
        
        p.from = new Vector3(0, 0, -10);
        
        p.to = GameFight.Stage.A_Face.transform.parent.localPosition;
        p.Play(true);

        TweenScale s = _card.Card.AddComponent<TweenScale>();
        s.duration = 0.5f;
        s.from = new Vector3(1.0f,1.0f,1.0f);
        s.to = new Vector3(0f, 0f, 0f);
        s.Play(true);
        // This runs after the shrink, so the card is not left at zero scale.
        s.onFinished = delegate
        {
            _card.Card.transform.localPosition = new Vector3(-10000, 0,0);
            _card.Card.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        };
    }

    protected override double PlaySeccond
    {
        get
        {
            return 1.0;
        }
    }
}
