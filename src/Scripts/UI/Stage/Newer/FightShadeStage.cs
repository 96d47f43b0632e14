/*
 * Waits until the fight advances ui.Step steps past this object's start, then calls OnEvent on
 * each frame the condition holds. In guide group 104 at step 8 it also waits for GameFight.Logs to
 * empty.
 */
using UnityEngine;
public class FightShadeStage : MonoBehaviour
{
    public static int WaitStep = 0;
    private long _step;
    private long _execStep;

    void Start()
    {
        NewerFightUI ui = UIManager.CurrentNewerUI.CurrentNewerUIInfo as NewerFightUI;
        _step = GameFight.PlayStep;
        // Example: PlayStep 40 and Step 10 give a target of 50.
        _execStep = _step + ui.Step;

        GameFight.Status = 1;
    }

    void Update()
    {
        if (GameFight.PlayStep >= _execStep)
        {
            //新手教程副本此处等待战斗播完所有帧数才可以进行下一步新手引导（为了让英雄正确收招）
            if (UI.CurrentGroupID == 104 && UIManager.CurrentNewerUI != null && UIManager.CurrentNewerUI.CurrentNewStep == 8)
            {
                if (GameFight.Logs.Count == 0)
                {
                    UIManager.CurrentNewerUI.OnEvent();
                }
            }
            else
            {
                UIManager.CurrentNewerUI.OnEvent();
            }
        }
    }
}
