/*
 * Rolls the displayed HP and attack numbers toward target values. A caller sets the Current, End
 * and Init values, a nonzero ChangeHPStauts or ChangeATKStatus (negative counts down, positive
 * counts up) and the step size through SetSpaceingValue. Update then moves each active number one
 * step about every 0.03 s, clamps it at End and clears its status. Both numbers share one step
 * size.
 */
using UnityEngine;

/// <summary>
/// 滚动数字
/// </summary>
public class UpdateValue : MonoBehaviour
{
    public NumberScript HP_Scrpit;
    public NumberScript AT_Script;

    public int ChangeHPStauts;
    public int CurrentHPValue;
    public int EndHPValue;
    public int InitHPValue;

    public int ChangeATKStatus;
    public int CurrentATKValue;
    public int EndATKValue;
    public int InitATKValue;

    private float mSynchronous = 0;

    private int SpaceingValue = 1;

    /// <summary>
    /// The step is a fifth of the gap, and at least 1. From 100 to 47: 53 / 5 = 10, so the display
    /// shows 90, 80, 70, 60 and 50, then 40 is clamped to 47, for six ticks in all.
    /// </summary>
    public void SetSpaceingValue(int currentValue,int EndValue)
    {
        int Spaceing = Mathf.Abs(currentValue - EndValue);
        Spaceing /= 5;
        if(Spaceing==0)
        {
            Spaceing = 1;
        }

        SpaceingValue = Spaceing;
    }

    void Start()
    {
        
    }

    void Update()
    {
        // The leftover time is dropped when the timer resets, so there is at most one step per
        // frame.
        mSynchronous += Time.deltaTime;
        if (mSynchronous > 0.03f)
        {
            if (ChangeHPStauts != 0)
            {
                if (ChangeHPStauts < 0)
                {
                    CurrentHPValue -= SpaceingValue;
                    if (CurrentHPValue <= EndHPValue)
                    {
                        ChangeHPStauts = 0;
                        CurrentHPValue = EndHPValue;
                    }
                    // Init is passed as the reference value; the third argument is 1 for HP and 2
                    // for attack.
                    HP_Scrpit.SetFightValue(CurrentHPValue, InitHPValue, 1);
                }
                else
                {
                    CurrentHPValue += SpaceingValue;
                    if (CurrentHPValue >= EndHPValue)
                    {
                        ChangeHPStauts = 0;
                        CurrentHPValue = EndHPValue;
                    }
                    HP_Scrpit.SetFightValue(CurrentHPValue, InitHPValue, 1);
                }
            }
            if (ChangeATKStatus != 0)
            {
                if (ChangeATKStatus < 0)
                {
                    CurrentATKValue -= SpaceingValue;
                    if (CurrentATKValue <= EndATKValue)
                    {
                        ChangeATKStatus = 0;
                        CurrentATKValue = EndATKValue;
                    }
                    AT_Script.SetFightValue(CurrentATKValue, InitATKValue, 2);
                }
                else
                {
                    CurrentATKValue += SpaceingValue;
                    if (CurrentATKValue >= EndATKValue)
                    {
                        ChangeATKStatus = 0;
                        CurrentATKValue = EndATKValue;
                    }
                    AT_Script.SetFightValue(CurrentATKValue, InitATKValue, 2);
                }
            }
            mSynchronous = 0;
        }
    }

    private void ChangeValue(NumberScript _script)
    {

    }
}
