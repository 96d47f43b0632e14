/*
 * Drives one battle unit's portrait on an NGUI battle screen with a fixed 0.02-second tick that
 * Start sets up, rather than with per-frame Update. Callers pick an action (PitchOn, PitchHiden,
 * Attack, KilledExit, ContinueWinExit). Each one sets _attleAction and _modInterval.
 * UpdateInterval then steps through that action's numbered texture frames every _modInterval
 * ticks, until the action returns to Normal or destroys the object. On the same tick, a
 * kill-streak badge plays when ContinueWinCount reaches 3 or 5, and the unit slides to grid slots
 * queued in ChangeIndexList. Attack divides by the total blood that SetInfo stores, and it mirrors
 * its effects by the side that SetInfo records.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item_BattlePlayer : MonoBehaviour
{
    /// <summary>
    /// 连胜表情播放完毕后的延迟
    /// </summary>
    private const float ContinueWinFinishedDelay = 0.5f;

    public UILabel Label_Name;
    public UITexture Texture_Icon;
    public UITexture Texture_Blood;
    public UITexture Texture_OutBlood;
    public UITexture Texture_Pitch;
    public UITexture Texture_Attack;
    public UITexture Texture_Collider;
    public UITexture Texture_ContinueWin;

    public int Position;
    /// <summary>
    /// Weapon frame folder code, chosen by the first Attack call from side and Position and kept
    /// after that.
    /// </summary>
    private string weapon;
    private EnumOrient _orient;
    private int _continueWinCount = 0;

    /// <summary>
    /// 连胜表情状态：0未开始播放；1开始播放；2播放中；3播放完毕
    /// </summary>
    public int ContinueWinPlayStatus = 0;
    /// <summary>
    /// 连胜表情播放完毕后的延迟累计时间。当延迟达到指定时间后隐藏连胜表情
    /// </summary>
    public float CurrentContinueWinFinishedDelay = 0;

    /// <summary>
    /// Action currently being animated; with Normal, UpdateInterval only handles the badge and
    /// queued moves.
    /// </summary>
    private EnumBattleAction _attleAction;
    /// <summary>
    /// Index of the next frame to show; frames are numbered from 0 and padded to two digits, so 5
    /// loads "_05" and 12 loads "_12".
    /// </summary>
    private int _animationIndex;
    private float _currentBlood = 0;
    private float _totalBlood;
    private float _animateBlood;
    /// <summary>
    /// Counts completed swings within one Attack; an odd value at the end of a swing ends the
    /// attack.
    /// </summary>
    private int _attackCount = 0;

    /// <summary>共计时长</summary>
    public long _TotalSeconds = 0;
    /// <summary>
    /// Offset into ChangeKilled of the current (x, y) pair; it always stays even and wraps to 0 at
    /// the end of the array.
    /// </summary>
    private int ChangeKilledIndex = 0;
    /// <summary>
    /// Grid slot the unit last moved to; it starts at -1, and queued moves run only once it is
    /// above 0.
    /// </summary>
    public int CurrentIndex = -1;
    /// <summary>
    /// Queue of target slots; a move uses only the last entry and discards the rest.
    /// </summary>
    public List<int> ChangeIndexList = new List<int>();
    /// <summary>
    /// Base position captured on each KilledQuit tick; the shake offsets, including those chained
    /// in OnFinished, are added to it.
    /// </summary>
    private float positionX;
    private float positionY;
    private float positionZ;

    /// <summary>
    /// Number of 0.02-second ticks between animation frames; 1 means a frame on every tick.
    /// </summary>
    public int _modInterval = 1;
    /// <summary>
    /// Three (x, y) shake offsets, (0,0), (2,2) and (-2,2), read in pairs by the killed shake.
    /// </summary>
    private int[] ChangeKilled = new int[] { 0, 0, 2, 2, -2, 2 };
    /// <summary>
    /// True while a slide tween runs, so UpdateInterval does not start another move on top of it.
    /// </summary>
    private bool IsMoving = false;

    /// <summary>连杀次数</summary>
    public int ContinueWinCount
    {
        get { return _continueWinCount; }
        set
        {
            // Resetting the status lets a newly set count of 3 or 5 play the badge again, even if
            // a badge has already played.
            ContinueWinPlayStatus = 0;
            _continueWinCount = value;
        }
    }

    void Start()
    {
        // Ticks every 0.02 s starting now; _TotalSeconds counts these ticks, and the badge delay
        // and frame intervals are all measured in them.
        InvokeRepeating("UpdateInterval", 0, 0.02f);
    }

    private void UpdateInterval()
    {
        _TotalSeconds++;

        #region 战斗中连杀动画

        //3连杀
        if (ContinueWinPlayStatus == 0 && ContinueWinCount == 3)
        {
            ContinueWinPlayStatus = 1;
            Texture_ContinueWin.mainTexture = Resources.Load("Texture/icon/sanliansha") as Texture;
        }
        //5连杀
        else if (ContinueWinPlayStatus == 0 && ContinueWinCount == 5)
        {
            ContinueWinPlayStatus = 1;
            Texture_ContinueWin.mainTexture = Resources.Load("Texture/icon/wuliansha") as Texture;
        }
        //执行连杀动画
        if (ContinueWinPlayStatus == 1)
        {
            ContinueWinPlayStatus = 2;
            Texture_ContinueWin.gameObject.SetActive(true);
            TweenPosition tp = Texture_ContinueWin.gameObject.GetComponent<TweenPosition>();
            tp.Reset();
            tp.onFinished = OnContinueWinFinished;
            tp.duration = 1;

            // The badge sits on the inner side: x 60 for a left unit, -60 for a right one.
            float x = (_orient == EnumOrient.Left ? 60 : -60);
            tp.from = new Vector3(x, 0, -20);
            tp.to = new Vector3(x, 70, -20);
            tp.Play();

            TweenAlpha ta = Texture_ContinueWin.gameObject.GetComponent<TweenAlpha>();

            ta.Reset();
            ta.duration = 0.6f;
            ta.from = 0.1f;
            ta.to = 1f;
            ta.Play();
        }

        // Each tick in status 3 adds 0.02 s, so the badge is hidden after about 25 ticks, 0.5 s
        // after its rise ends.
        if (ContinueWinPlayStatus == 3)
        {
            CurrentContinueWinFinishedDelay += 0.02f;

            if (CurrentContinueWinFinishedDelay >= ContinueWinFinishedDelay)
            {
                Texture_ContinueWin.gameObject.SetActive(false);
            }
        }

        #endregion

        // Runs at most once per tick because of the break at the end; it lets a frame through only
        // on ticks that are multiples of _modInterval. An interval of 5, for example, advances one
        // frame every 0.1 s, so 22 frames last 2.2 s.
        while (_TotalSeconds % _modInterval == 0)
        {
            if (_attleAction == EnumBattleAction.PitchHiden)
            {
                // Shows frames 0 to 21; after frame 21 the whole unit is hidden and its blood bars
                // are switched back on.
                Texture_Pitch.mainTexture = Resources.Load("Texture/Public_Icon/07000008/07000008_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                _animationIndex++;
                if (_animationIndex == 22)
                {
                    gameObject.SetActive(false);
                    Texture_Blood.gameObject.SetActive(true);
                    Texture_OutBlood.gameObject.SetActive(true);
                    _attleAction = EnumBattleAction.Normal;
                    _animationIndex = 0;
                }
            }
            else if (_attleAction == EnumBattleAction.PitchOn)
            {
                Texture_Pitch.mainTexture = Resources.Load("Texture/Public_Icon/07000009/07000009_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                _animationIndex++;

                // The unit is shown and placed at its slot right after the first frame, not at the
                // end of the animation.
                if (_animationIndex == 1)
                {
                    OnPitch(Position);
                }
                if (_animationIndex == 22)  //换位置动画播放结束
                {
                    Texture_Pitch.gameObject.SetActive(false);
                    _animationIndex = 0;
                    _attleAction = EnumBattleAction.Normal;
                }
            }
            else if (_attleAction == EnumBattleAction.Attack)
            {
                // Left units also play a collider effect alongside the weapon frames.
                Texture_Attack.mainTexture = Resources.Load("Texture/Public_Icon/" + weapon + "/" + weapon + "_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                if (_orient == EnumOrient.Left)
                {
                    Texture_Collider.mainTexture = Resources.Load("Texture/Public_Icon/07000007/07000007_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                }
                _animationIndex++;
                // One swing is 14 frames. After the first swing _attackCount is 0, so the textures
                // flip and a second swing begins. After the second it is 1, so the attack ends and
                // the second flip restores the original orientation.
                if (_animationIndex == 14) //每个挥刀动画播放到14帧
                {
                    _animationIndex = 0;
                    if (_attackCount % 2 == 1)  //已经挥刀2次，结束攻击动画
                    {
                        Texture_Attack.gameObject.SetActive(false);
                        if (_orient == EnumOrient.Left)
                        {
                            Texture_Collider.gameObject.SetActive(false);
                        }
                        _attleAction = EnumBattleAction.Normal;
                    }
                    Texture_Attack.transform.Rotate(new Vector3(0, 180, 180));
                    if (_orient == EnumOrient.Left)
                    {
                        Texture_Collider.transform.Rotate(new Vector3(0, 180, 180));
                    }
                    _attackCount++;
                }
            }
            else if (_attleAction == EnumBattleAction.ChangeBlood) //战士扣血的画图类用来扣血 暂时不用
            {

            }
            else if (_attleAction == EnumBattleAction.ContinueWinQuit)
            {
                Texture_Pitch.mainTexture = Resources.Load("Texture/Public_Icon/07000011/07000011_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                // The icon rises by a growing step each frame (0, 0.5, 1, ...), so by the time it
                // is hidden at frame 14 it has climbed 45.5 units in total.
                Texture_Icon.transform.localPosition = new Vector3(Texture_Icon.transform.localPosition.x, Texture_Icon.transform.localPosition.y + _animationIndex * 0.5f, Texture_Icon.transform.localPosition.z);
                _animationIndex++;

                if (_animationIndex == 14)
                {
                    Texture_Icon.gameObject.SetActive(false);
                }

                if (_animationIndex == 22)
                {
                    // The unit's object is destroyed after 22 frames; at interval 1 that takes
                    // about 0.44 s.
                    NGUITools.Destroy(gameObject);
                    _animationIndex = 0;
                }
            }
            else if (_attleAction == EnumBattleAction.KilledQuit)
            {
                // Each tick restarts a 0.01 s tween between two consecutive offset pairs around
                // the current position. OnFinished keeps chaining the next pair, so the portrait
                // jitters until the object is destroyed.
                TweenPosition tp = gameObject.GetComponent<TweenPosition>();

                positionX = transform.localPosition.x;
                positionY = transform.localPosition.y;
                positionZ = transform.localPosition.z;
                tp.duration = 0.01f;
                // With the index at 4, for example, the tween runs from offset (-2,2) to (0,0)
                // after the wrap, and the index is left at 0.
                int x1 = ChangeKilled[ChangeKilledIndex];
                int y1 = ChangeKilled[ChangeKilledIndex + 1];
                ChangeKilledIndex += 2;

                if (ChangeKilledIndex >= ChangeKilled.Length)
                {
                    ChangeKilledIndex = 0;
                }
                int x2 = ChangeKilled[ChangeKilledIndex];
                int y2 = ChangeKilled[ChangeKilledIndex + 1];

                tp.from = new Vector3(positionX + x1, positionY + y1, positionZ);
                tp.to = new Vector3(positionX + x2, positionY + y2, positionZ);
                tp.onFinished = OnFinished;
                tp.Reset();
                tp.Play();
                
                Texture_Pitch.mainTexture = Resources.Load("Texture/Public_Icon/07000010-1/07000010_" + (_animationIndex < 10 ? "0" + _animationIndex : _animationIndex.ToString())) as Texture;
                // The tint is applied from the fifth frame on.
                if (_animationIndex == 4)
                {
                    Texture_Icon.color = new Color(0, 255, 255, 255);
                }
                _animationIndex++;

                if (_animationIndex == 22)
                {
                    NGUITools.Destroy(gameObject);
                    _animationIndex = 0;
                }
            }
            break;
        }


        // Queued moves run only when no slide is in progress; the side decides which mirrored
        // direction is used.
        if (!IsMoving && ChangeIndexList.Count > 0 && CurrentIndex > 0)
        {
            if (_orient == EnumOrient.Left)
            {
                MoveLeft();
            }
            else
            {
                MoveRight();
            }
        }
    }

    /// <summary>
    /// 连胜表情动画播放完毕后执行的延迟设置
    /// </summary>
    /// <param name="tween"></param>
    public void OnContinueWinFinished(UITweener tween)
    {
        // Restarting the delay here means the 0.5 s hide countdown begins only when the rise tween
        // ends.
        CurrentContinueWinFinishedDelay = 0;
        ContinueWinPlayStatus = 3;
    }

    /// <summary>
    /// Chains the shake: it advances the same offset cycle as the KilledQuit tick and replays the
    /// tween around the base position from the latest tick.
    /// </summary>
    public void OnFinished(UITweener tween)
    {
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();

        int x1 = ChangeKilled[ChangeKilledIndex];
        int y1 = ChangeKilled[ChangeKilledIndex + 1];
        ChangeKilledIndex += 2;

        if (ChangeKilledIndex >= ChangeKilled.Length)
        {
            ChangeKilledIndex = 0;
        }
        int x2 = ChangeKilled[ChangeKilledIndex];
        int y2 = ChangeKilled[ChangeKilledIndex + 1];

        tp.from = new Vector3(positionX + x1, positionY + y1, positionZ);
        tp.to = new Vector3(positionX + x2, positionY + y2, positionZ);
        tp.duration = 0.01f;

        tp.onFinished = OnFinished;
        tp.Reset();
        tp.Play();
    }
    /// <summary> 向左移动 </summary>
    public void MoveLeft()
    {
        float x = 0;
        float y = 56;
        // Only the last queued slot matters; the loop removes every entry from the front and
        // leaves the list empty.
        int index = ChangeIndexList.Count - 1;
        int pos = ChangeIndexList[index];
        for (int i = 0; i <= index; i++)
        {
            ChangeIndexList.RemoveAt(0);
        }
        // Slots fill columns of five. Integer division picks the column, spaced 90 units apart to
        // the left, and the remainder picks the row, 110 units down from y 56. Slot 7 gives x -90
        // and y -164.
        x -= pos / 5 * 90;
        y -= pos % 5 * 110;

        // Slots above 15 are placed at once without a tween, and IsMoving stays false.
        if (pos > 15)
        {
            gameObject.transform.localPosition = new Vector3(x, y, -10);
        }
        else
        {
            IsMoving = true;

            gameObject.SetActive(true);

            TweenPosition tp = gameObject.GetComponent<TweenPosition>();
            // Later slots wait longer before sliding: slot 3 starts after 0.8 s, and every slide
            // lasts 0.5 s.
            tp.delay = 0.5f + pos * 0.1f;
            tp.duration = 0.5f;

            tp.from = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            tp.to = new Vector3(x, y, -10);
            tp.onFinished = OnMoveFinished;
            tp.Reset();
            tp.Play();
        }
        CurrentIndex = pos;
    }

    /// <summary> 向右移动 </summary>
    public void MoveRight()
    {
        float x = 0;
        float y = 56;
        int index = ChangeIndexList.Count - 1;
        int pos = ChangeIndexList[index];
        for (int i = 0; i <= index; i++)
        {
            ChangeIndexList.RemoveAt(0);
        }
        // Mirror of MoveLeft with columns going to the right, so slot 7 gives x 90 and y -164.
        x += pos / 5 * 90;
        y -= pos % 5 * 110;

        if (pos > 15)
        {
            gameObject.transform.localPosition = new Vector3(x, y, -10);
        }
        else
        {
            IsMoving = true;

            gameObject.SetActive(true);

            TweenPosition tp = gameObject.GetComponent<TweenPosition>();
            tp.delay = 0.5f + pos * 0.1f;
            tp.duration = 0.5f;

            tp.from = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            tp.to = new Vector3(x, y, -10);
            tp.onFinished = OnMoveFinished;
            tp.Reset();
            tp.Play();
        }
        CurrentIndex = pos;
    }

    /// <summary>
    /// Runs when a slide ends; it clears IsMoving and starts another move if entries were queued
    /// during the slide.
    /// </summary>
    private void OnMoveFinished(UITweener tween)
    {
        IsMoving = false;
        if (ChangeIndexList.Count > 0 && CurrentIndex > 0)
        {
            if (_orient == EnumOrient.Left)
            {
                MoveLeft();
            }
            else
            {
                MoveRight();
            }
        }
        else
        {
            IsMoving = false;
        }
    }

    /// <summary>
    /// Sets side, name, blood and portrait. A right-side unit has its pitch, icon and attack
    /// textures turned 180° about Y to face the other way, and its attack effect and badge moved to
    /// the left side.
    /// </summary>
    public void SetInfo(string playerName, string sex, string position, int currentBlood, int totalBlood, EnumOrient orient)
    {
        _orient = orient;
        if (_orient == EnumOrient.Right)
        {
            _orient = EnumOrient.Right;
            Texture_Pitch.transform.Rotate(new Vector3(0, 180));
            Texture_Icon.transform.Rotate(new Vector3(0, 180));
            Texture_Attack.transform.Rotate(new Vector3(0, 180));
            Texture_Attack.transform.localPosition = new Vector3(-50, 0, -40);
            Texture_ContinueWin.transform.localPosition = new Vector3(-60, 0, -20);
        }

        Label_Name.text = playerName;
        _currentBlood = currentBlood;
        _totalBlood = totalBlood;
        // The blood bar width is the ratio times 140, never below 0; 30 of 120 gives 35 units.
        float animateBlood = _currentBlood * 1.0f / _totalBlood;
        if (animateBlood <= 0)
        {
            animateBlood = 0;
        }
        Texture_Blood.transform.localScale = new Vector3(animateBlood * 140, 15, 1);
        // The portrait texture path is "player" followed by the sex and position strings as given.
        Texture_Icon.mainTexture = Resources.Load("Texture/Public_Icon/player" + sex + position) as Texture;
    }

    /// <summary>
    /// 隐身宝宝 临时替代
    /// </summary>
    /// <param name="position"></param>
    public void PitchHiden(int position, float seconds)
    {
        Position = position;
        Texture_Pitch.gameObject.SetActive(true);
        _attleAction = EnumBattleAction.PitchHiden;
        // Spreads the 22 frames over the given seconds: seconds / 22 per frame, divided by the
        // 0.02 s tick and truncated, with a minimum of 1. 4.4 s gives about 10 ticks per frame.
        _modInterval = (int)((seconds / 22) / 0.02f);
        if (_modInterval <= 0)
        {
            _modInterval = 1;
        }
    }

    /// <summary>
    /// 出现宝宝
    /// </summary>
    /// <param name="position"></param>
    public void PitchOn(int position, float seconds)
    {
        Position = position;
        Texture_Pitch.gameObject.SetActive(true);
        _attleAction = EnumBattleAction.PitchOn;
        // Uses the same timing as PitchHiden; OnPitch fires after the first frame.
        _modInterval = (int)((seconds / 22) / 0.02f);
        if (_modInterval <= 0)
        {
            _modInterval = 1;
        }
    }

    /// <summary>
    /// 出现宝宝调用
    /// </summary>
    /// <param name="position"></param>
    public void OnPitch(int position)
    {
        gameObject.SetActive(true);
        Position = position;
        // Slots are stacked 136 units apart from y 11, at x 156 on the left or -156 on the right;
        // Position 3 gives y -261.
        gameObject.transform.localPosition = new Vector3(_orient == EnumOrient.Left ? 156 : -156, 11 + (Position - 1) * -136, -10);
    }

    /// <summary>
    /// 攻击
    /// </summary>
    public void Attack(float changeBlood, int currentBlood, float seconds)
    {
        // The weapon is chosen only once; later calls keep it even if Position has changed.
        if (string.IsNullOrEmpty(weapon))
        {
            if (_orient == EnumOrient.Left)
            {
                if (Position == 1)
                {
                    weapon = "07000001";
                }
                else if (Position == 2)
                {
                    weapon = "07000005";
                }
                else
                {
                    weapon = "07000003";
                }
            }
            if (_orient == EnumOrient.Right)
            {
                if (Position == 1)
                {
                    weapon = "07000002";
                }
                else if (Position == 2)
                {
                    weapon = "07000006";
                }
                else
                {
                    weapon = "07000004";
                }
            }
        }
        if (_orient == EnumOrient.Left)
        {
            Texture_Collider.gameObject.SetActive(true);
        }
        Texture_Attack.gameObject.SetActive(true);
        _animationIndex = 0;
        _attackCount = 0;
        _attleAction = EnumBattleAction.Attack;
        // Uses the blood total from SetInfo; the bar is updated when the swing starts, not when it
        // ends.
        float animateBlood = currentBlood * 1.0f / _totalBlood;
        if (animateBlood <= 0)
        {
            animateBlood = 0;
        }
        Texture_Blood.transform.localScale = new Vector3(animateBlood * 140, 15, 1);
        // One frame per tick: a swing takes 14 ticks, about 0.28 s.
        _modInterval = 1;
    }
    /// <summary> 逃跑 </summary>
    public void KilledExit(float seconds)
    {
        // Frames advance once per tick, and the object is destroyed when the frame index reaches
        // 22.
        _attleAction = EnumBattleAction.KilledQuit;
        Texture_Pitch.gameObject.SetActive(true);
        _modInterval = 1;
    }

    /// <summary>
    /// 播放连杀后的逃跑动画
    /// </summary>
    /// <param name="seconds"></param>
    public void ContinueWinExit(float seconds)
    {
        // Uses the same one-frame-per-tick pacing; the object is destroyed when the frame index
        // reaches 22.
        _attleAction = EnumBattleAction.ContinueWinQuit;
        Texture_Pitch.gameObject.SetActive(true);
        _modInterval = 1;
    }
}
