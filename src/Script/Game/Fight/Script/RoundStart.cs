/*
 * Stamps PlayTime, shows the round number in the round label, and picks the time label by whether
 * Time is 0.
 */
using System;

public class RoundStart : PlayBase
{
    public int Round;
    public int Time;

    public RoundStart(int _round,int _time)
    {
        Round = _round;
        Time = _time;
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;
        GameFight.Round.text = string.Format(LanguageManager.GetLanguage("100,078"), Round.ToString());
        GameFight.Time.text = Time == 0 ? LanguageManager.GetLanguage("100,076") :  LanguageManager.GetLanguage("100,077");
    }
}
