/*
 * Sets GameFight.Status to 0 and marks one card's head for the novice guide. It spawns an
 * EmptyObject under Camera carrying the card Id and type "head", then activates the head's Newer
 * object.
 */
using UnityEngine;

public class WaitRound : PlayBase
{
    public readonly string Id;

    public WaitRound(string _id)
    {
        Id = _id;
    }

    public override void Play()
    {
        EmptyScript ui = UIManager.InistateGameObject<EmptyScript>("Stages/Newer/EmptyObject", "EmptyObject", GameObject.Find("Camera"), new Vector3(0, 0, -30), Vector3.one);
        ui.ParamId = Id;
        ui.Type = "head";

        GameFight.Status = 0;

        FightUI _ui = GameFight.GetFightUI(Id);
        FightHeadScript _fightHeadScript = _ui.Head.GetComponent<FightHeadScript>();
        _fightHeadScript.Newer.SetActive(true);
    }
}
