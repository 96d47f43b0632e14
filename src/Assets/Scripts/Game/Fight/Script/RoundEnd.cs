/*
 * At round end in Warpath, Maze, EventBattle and Elite fights, sets the end-round button sprite.
 * For every attacking card that is Waiting with WaitRound at or below 0, it hides the card's
 * Sprite_Frame and shows its BgSprite. PlayTime is stamped before the IsEnd check, so the step
 * still times out when the stage has ended.
 */
using UnityEngine;

public class RoundEnd : PlayBase
{
    public RoundEnd()
    {

    }

    public override void Play()
    {
        PlayTime = System.DateTime.Now;
        if (GameFight.Stage.IsEnd)
        {
            return;
        }
        if (FightStage.FightType == EnumFightType.Warpath || FightStage.FightType == EnumFightType.Maze || FightStage.FightType == EnumFightType.EventBattle || FightStage.FightType == EnumFightType.Elite)
        {
            GameFight.Stage.ButtonOverBGSprite.spriteName = "btnB-1";
            foreach (FightUI fightUI in GameFight.AttackUI)
            {
                if (fightUI.CardStatus == EnumCardStatus.Waiting && fightUI.WaitRound <= 0)
                {
                    // Passing true includes inactive children, so a hidden BgSprite is still found
                    // and can be shown.
                    UISprite[] items = fightUI.Head.GetComponentsInChildren<UISprite>(true);
                    foreach (UISprite item in items)
                    {
                        if (item.name == "Sprite_Frame")
                        {
                            item.gameObject.SetActive(false);
                        }

                        if (item.name == "BgSprite")
                        {
                            item.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

}
