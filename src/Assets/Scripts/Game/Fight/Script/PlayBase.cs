/*
 * Base for each fight playback step. A subclass implements Play and stamps PlayTime when it
 * starts, and a caller polls PlayStatus to learn whether the step is idle, running or done.
 * PlaySeccond sets the step length and, by default, scales with GameFight.Speed. Move and
 * MoveFightPosition are shared tween helpers.
 */
using System;
using UnityEngine;

public abstract class PlayBase : IPlay
{
    #region IPlay 成员

    public abstract void Play();

    #endregion

    /// <summary>
    /// DateTime.MinValue marks a step that has not started; a subclass that never assigns PlayTime
    /// keeps reporting 0.
    /// </summary>
    protected DateTime PlayTime = DateTime.MinValue;

    /// <summary>
    /// Returns 0 before the step starts, -1 while it runs, and 1 once more than PlaySeccond seconds
    /// have passed since PlayTime. Example: at Speed 2 the default length is 1.0 s, so 1.2 s after
    /// the start it returns 1.
    /// </summary>
    public int PlayStatus
    {
        get
        {
            if(PlayTime == DateTime.MinValue)
            {
                return 0;
            }
            if((DateTime.Now.Subtract(PlayTime).TotalSeconds > PlaySeccond))
            {
                return 1;
            }
            return -1;
        }
    }

    protected void Debug()
    {
        
    }
    
    protected virtual double PlaySeccond
    {
        get
        {
            return 0.5f * GameFight.Speed;
        }
    }

    /// <summary>
    /// Duration and delay are multiplied by Speed, so a 0.4 s move at Speed 2 lasts 0.8 s. Each
    /// call adds another TweenPosition component to the object.
    /// </summary>
    public virtual TweenPosition Move(GameObject _go,float _duration,float _delay,Vector3 _from,Vector3 _to)
    {
        TweenPosition p = _go.AddComponent<TweenPosition>();
        p.duration = _duration * GameFight.Speed;
        p.delay = _delay * GameFight.Speed;
        p.from = _from;
        p.to = _to;
        p.Play(true);

        return p;
    }

    /// <summary>
    /// Returns true and starts a 0.1 s tween of the fight area when the current position does not
    /// contain the card index. Returns false when no move is needed.
    /// </summary>
    public static bool MoveFightPosition(int _cardIndex)
    {
        if(!FightUIPosition.ContainPosition(GameFight.Stage.CurrentFightPosition, _cardIndex))
        {
            string _currentPosition = GameFight.Stage.CurrentFightPosition;
            GameFight.Stage.FightTweenPosition.Reset();
            GameFight.Stage.FightTweenPosition.duration = 0.1f;
            // _currentPosition is passed by ref, so the "from" lookup below uses whatever value
            // MoveToPositon leaves in it; this call must stay first. The 0.1 s duration is not
            // scaled by Speed.
            Vector3 _toPosition = FightUIPosition.MoveToPositon(ref _currentPosition, _cardIndex);
            GameFight.Stage.FightTweenPosition.from = FightUIPosition.FightPosition[_currentPosition];
            GameFight.Stage.FightTweenPosition.to = _toPosition;
            GameFight.Stage.FightTweenPosition.Play(true);
            return true;
        }
        return false;
    }
}
