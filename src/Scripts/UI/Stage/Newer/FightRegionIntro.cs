/*
 * Plays a guide intro: it spawns an EmptyObject under "Camera" tagged with IntroType, sets
 * GameFight.Status to 0, and turns on the wait or fight overlay; any other type shows no overlay.
 */
using UnityEngine;
public class FightRegionIntro : PlayBase
{
    public readonly string IntroType;
    public FightRegionIntro(string _type)
    {
        IntroType = _type;
    }

    public override void Play()
    {
        EmptyScript script = UIManager.InistateGameObject<EmptyScript>("Stages/Newer/EmptyObject", "EmptyObject", GameObject.Find("Camera"), new Vector3(0, 0, -30), Vector3.one);
        script.Type = IntroType;
        GameFight.Status = 0;
        switch (IntroType)
        {
            case "wait": GameFight.Stage.NewerOfWait.SetActive(true);
                break;
            case "fight": GameFight.Stage.NewerOfFight.SetActive(true);
                break;
        }
    }
}
