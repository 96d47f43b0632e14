/*
 * Splits one card effect into CardEffect steps and pushes them to the front of GameFight.Logs,
 * choosing a view position index for each. Side-wide targets and a single card target each become
 * one step. Several card targets are grouped by table slot into up to three steps. The object
 * itself shows nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 卡牌特效处理
/// </summary>
public class CardEffectDeal : PlayBase
{
    public readonly string Id;

    public readonly List<string> TargetIds;

    public readonly string EffectCode;

    public readonly string AudioCode;

    public readonly string SkillCode1;

    public readonly string SkillCode2;

    public CardEffectDeal(string _id, List<string> _targetIds, string _effectCode, string _audioCode, string _skillCode1, string _skillCode2)
    {
        this.Id = _id;
        this.TargetIds = _targetIds;
        this.EffectCode = _effectCode;
        this.AudioCode = _audioCode;
        this.SkillCode1 = _skillCode1;
        this.SkillCode2 = _skillCode2;
    }

    public override void Play()
    {
        // Any "A" or "D" marker sends the whole target list as one step with position 0, even when
        // card ids are mixed in.
        if (TargetIds.Contains("A") || TargetIds.Contains("D"))
        {
            GameFight.Logs.Insert(0, new CardEffect(this.Id, this.TargetIds, this.EffectCode, this.AudioCode, this.SkillCode1, this.SkillCode2,0));
            return;
        }
        // A single card target uses its own table slot as the position. If that card has no UI or
        // card object, no step is queued.
        if(TargetIds.Count==1)
        {
            FightUI _fui = GameFight.GetFightUI(TargetIds[0]);
            if (_fui == null || _fui.Card == null)
            {
                return;
            }
            GameFight.Logs.Insert(0, new CardEffect(this.Id, this.TargetIds, this.EffectCode, this.AudioCode, this.SkillCode1, this.SkillCode2, _fui.TableIndex));
            return;
        }

        // Targets are grouped by table slot: slots up to 5 go under key 1, slots 6 to 10 under key
        // 10, and higher slots under key 11. Example: targets in slots 3, 7 and 12 give three
        // steps with positions 1, 10 and 11.
        Dictionary<int, List<string>> _dic = new Dictionary<int, List<string>>();
        foreach (string _cardCode in this.TargetIds)
        {
            FightUI _fui = GameFight.GetFightUI(_cardCode);
            if (_fui == null || _fui.Card == null) { continue; }
            if (_fui.TableIndex <= 5)
            {
                if (!_dic.ContainsKey(1))
                {
                    List<string> _index = new List<string>();
                    _index.Add(_cardCode);
                    _dic.Add(1, _index);
                }
                else
                {
                    _dic[1].Add(_cardCode);
                }
            }
            else if (_fui.TableIndex <= 10)
            {
                if (!_dic.ContainsKey(10))
                {
                    List<string> _index = new List<string>();
                    _index.Add(_cardCode);
                    _dic.Add(10, _index);
                }
                else
                {
                    _dic[10].Add(_cardCode);
                }
            }
            else
            {
                if (!_dic.ContainsKey(11))
                {
                    List<string> _index = new List<string>();
                    _index.Add(_cardCode);
                    _dic.Add(11, _index);
                }
                else
                {
                    _dic[11].Add(_cardCode);
                }
            }
        }
        // Each group is inserted at index 0, so the group inserted last runs first: group 1, then
        // 10, then 11. Targets without a UI fall into no group, and if none remain nothing is
        // queued.
        if (_dic.ContainsKey(11))
        {
            GameFight.Logs.Insert(0, new CardEffect(this.Id, _dic[11], this.EffectCode, this.AudioCode, this.SkillCode1, this.SkillCode2, 11));
            
        }
        if (_dic.ContainsKey(10))
        {
            GameFight.Logs.Insert(0, new CardEffect(this.Id, _dic[10], this.EffectCode, this.AudioCode, this.SkillCode1, this.SkillCode2, 10));

        }
        if (_dic.ContainsKey(1))
        {
            GameFight.Logs.Insert(0, new CardEffect(this.Id, _dic[1], this.EffectCode, this.AudioCode, this.SkillCode1, this.SkillCode2, 1));

        }
    }
}
