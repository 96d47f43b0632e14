/*
 * Plays one card skill effect in a fight. It moves the view to the caster's position, plays the
 * audio, nudges the caster card out and back, shows the skill words, then spawns the effect on
 * each target. The targets "A" and "D" stand for a whole side and use that side's HP anchor. Any
 * other id is looked up as a card, and the effect is parented to that card. CardEffectDeal builds
 * these objects, queues them and picks the position index passed to the constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 回合开始，全屏技能
/// </summary>
public class CardEffect : PlayBase
{
    public readonly string Id;

    public readonly List<string> TargetIds;

    public readonly string EffectCode;

    public readonly string AudioCode;

    public readonly string SkillCode1;

    public readonly string SkillCode2;

    /// <summary>
    /// View position index used when the targets are cards only; CardEffectDeal passes 0 when "A"
    /// or "D" is among the targets.
    /// </summary>
    public readonly int MoveFightPositionIndex;
    private bool isMove=false;
    public CardEffect(string _id, List<string> _targetIds, string _effectCode, string _audioCode, string _skillCode1, string _skillCode2,int _moveFightPositionIndex)
    {
        this.Id = _id;
        this.TargetIds = _targetIds;
        this.EffectCode = _effectCode;
        this.AudioCode = _audioCode;
        this.SkillCode1 = _skillCode1;
        this.SkillCode2 = _skillCode2;
        this.MoveFightPositionIndex = _moveFightPositionIndex;
        // Worked out once here from the stage's position at construction time. It only selects the
        // longer duration below, so a later view change does not alter it.
        this.isMove = FightUIPosition.ContainPosition(GameFight.Stage.CurrentFightPosition, this.MoveFightPositionIndex);
    }

    protected override double PlaySeccond
    {
        get
        {
            // At Speed 1 the effect lasts 2 seconds when isMove is set and 1 second otherwise.
            if(isMove)
            {
                return 2 * GameFight.Speed;
            }
            else
            {
                return 1 * GameFight.Speed;
            }
        }
    }

    public override void Play()
    {
        //暂时屏蔽一个特效
        if(EffectCode =="00000030")
        {
            return;
        }
        PlayTime = DateTime.Now;

        FightUI _attui = GameFight.GetFightUI(this.Id);
        // Shared timing for the skill words and the effects. At Speed 1 it is 0.5, and the words
        // get 0.5 - 0.2 = 0.3.
        float _speedSkill = 0.5f * GameFight.Speed;
        if (_attui != null && _attui.Card != null)
        {
            MoveFightPosition(_attui.TableIndex);

            GameFight.Stage.PlayAudio(AudioCode);
            float _x = 0;
            float _y = 0;
            Item_WarMethodHero _cardItem = _attui.Card.GetComponent<Item_WarMethodHero>();
            SkillWordShow _ssws = _cardItem.Skill_Word.GetComponent<SkillWordShow>();
            if(!_cardItem.Skill_Word.activeSelf)
            {
                _cardItem.Skill_Word.SetActive(true);
            }
            int ii = _attui.TableIndex;
            float _distance;
            // Attack cards bump up by 22 units and defence cards down by 22, starting from the
            // card's slot position in its side's table.
            if (_attui.Team == EnumFightTeam.Attack)
            {
                _distance = 22;
                if (FightUI.A_CardVector3.ContainsKey(ii))
                {
                    _x = FightUI.A_CardVector3[ii].x;
                    _y = FightUI.A_CardVector3[ii].y;
                } 
            }
            else
            {
                _distance = -22;
                if (FightUI.D_CardVector3.ContainsKey(ii))
                {
                    _x = FightUI.D_CardVector3[ii].x;
                    _y = FightUI.D_CardVector3[ii].y;
                } 
            }
            // A zero coordinate means no slot position was found, so the bump is skipped; a slot
            // lying exactly on an axis is skipped as well.
            if (_x != 0 && _y != 0)
            {
                float _da = 0.01f;
                Vector3 f = new Vector3(_x, _y);
                Vector3 e = new Vector3(_x, _y + _distance);
                // The outward move takes 0.01. The return tween then waits 1.2 * Speed before
                // sliding the card back into its slot.
                TweenPosition tp = Move(_attui.Card, _da,0, f, e);
                tp.onFinished = delegate (UITweener t) {
                    TweenPosition tp2 = _attui.Card.AddComponent<TweenPosition>();
                    tp2.from = new Vector3(_x, _y+_distance);
                    tp2.to = new Vector3(_x, _y);
                    tp2.duration = _da;
                    tp2.delay = 1.2f * GameFight.Speed;
                    tp2.Play();
                };
            }
            _ssws.Show(this.SkillCode1, this.SkillCode2,_speedSkill-0.2f);
        }

        // For card targets the view goes on to MoveFightPositionIndex after the caster's position;
        // side-wide targets keep the view where the caster put it.
        if (!TargetIds.Contains("A") && !TargetIds.Contains("D"))
        {
            MoveFightPosition(MoveFightPositionIndex);
        }

        foreach (string item in this.TargetIds)
        {
            switch (item)
            {
                case "A":
                    FightUI.ActiveSkill(this.EffectCode, FightUI.A_HPVector3, false, true, null, GameFight.Stage.MainUI.transform, 30, _speedSkill, -50);
                    break;
                case "D":
                    FightUI.ActiveSkill(this.EffectCode, FightUI.D_HPVector3, false, true, null, GameFight.Stage.MainUI.transform, 30, _speedSkill, -50);
                    break;
                default:
                    FightUI _ui = GameFight.GetFightUI(item);
                    // A target whose UI or card object is gone is skipped without affecting the
                    // other targets.
                    if (_ui == null || _ui.Card == null) { continue; }
                    Vector3 f = _ui.Card.transform.localPosition;
                    FightUI.ActiveSkill(this.EffectCode, new Vector3(0,0,0), false, true, null, _ui.Card.transform, 30, _speedSkill, -50);
                    break;
            }
        }
    }
}
