/*
 * Replays a card moving into its team's wait row. It stores the wait round on the card's FightUI
 * and shows the head with that count, swapping the frame for the background sprite when the count
 * is 0. It then takes a free wait slot, passes the head to Move from the team's start point to
 * that slot over 0.2, and marks the card Waiting. Cards with no FightUI or no head are skipped.
 */
#region using

using System;
using UnityEngine;

#endregion

/// <summary>
/// 将卡牌移动到等待区域
/// </summary>
public class CardToWait : PlayBase
{
    #region 变量

    public readonly string Id;
    public readonly int WaitRound;
    #endregion
    public CardToWait(string _id, int _waitRound)
    {
        Id = _id;
        WaitRound = _waitRound;
    }

    public override void Play()
    {
        this.PlayTime = DateTime.Now;

        FightUI fightUI = GameFight.GetFightUI(Id);
        if( fightUI == null )
            return;
        if (null == fightUI.Head)
        {
            return;
        }
        fightUI.WaitRound = WaitRound;
        fightUI.Head.SetActive(true);
        UILabel text = fightUI.Head.GetComponentInChildren<UILabel>();
        text.text = WaitRound.ToString();

        if (WaitRound == 0)//满时,检索HEAD边框隐去,显示满时头像
        {
            UISprite[] sss = fightUI.Head.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite s in sss)
            {
                if (s.name == "Sprite_Frame")
                {
                    s.gameObject.SetActive(false);
                }

                if (s.name == "BgSprite")
                {
                    s.gameObject.SetActive(true);
                }
            }
        }
        float time = 0.2f;
        Vector3 s_v3;
        Vector3 e_v3;
        if (fightUI.Team == EnumFightTeam.Attack)
        {
            // The slot is the first of 1 to 5 not held by a team card that has a card object, or 6
            // when all five are taken. The search runs before WaitIndex is updated, so this card's
            // old slot still counts as taken.
            fightUI.WaitIndex = GameFight.AttackUI.GetEmptyHeadWaitIndex();
            s_v3 = FightUI.A_Start;
            e_v3 = FightUI.A_HeaderVector3[fightUI.WaitIndex];
        }
        else
        {
            fightUI.WaitIndex = GameFight.DefenceUI.GetEmptyHeadWaitIndex();
            s_v3 = FightUI.D_Start;
            e_v3 = FightUI.D_HeaderVector3[fightUI.WaitIndex];
        }

        Move(fightUI.Head, time, 0, 
            s_v3, e_v3);

        fightUI.CardStatus = EnumCardStatus.Waiting;
    }
}
