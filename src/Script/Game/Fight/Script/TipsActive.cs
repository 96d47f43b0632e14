/*
 * Plays the step's audio. If the stage holds skill info for Id with at least one of its first two
 * entries non-empty, it spawns a SkillEffect under MainUI at z -300 that shows that info with
 * SkillCode. PlayTime is stamped first, so the early return still ends the step on time.
 */
using System;
using System.Collections.Generic;

public class TipsActive : PlayBase
{
    public readonly string Id;
    public readonly string SkillCode;
    public readonly string AudioCode;
    public List<string[]> AttackList = new List<string[]>();
    public TipsActive(string _id,string _skillCode,string _audioCode)
    {
        Id = _id;
        SkillCode = _skillCode;
        AudioCode = _audioCode;
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;
        GameFight.Stage.PlayAudio(AudioCode);
        if (GameFight.Stage.Skills.ContainsKey(Id))
        {
            string[] skillInfo = GameFight.Stage.Skills[Id];
            if (skillInfo[0] == string.Empty && skillInfo[1] == string.Empty)
            {
                return;
            }
            SkillEffect ui = UIManager.InistateGameObject<SkillEffect>("Component/SkillEffect", "skillEffect", GameFight.Stage.MainUI, new UnityEngine.Vector3(0, 0, -300), UnityEngine.Vector3.one);
            ui.ShowSkillEffect(skillInfo[0], skillInfo[1], SkillCode);

        }
    }

}
