/*
 * Drives the end-of-fight panel. Start clears the game mask and fills the tip and continue texts,
 * and End sets the result title, condition icon, gold, experience and condition text. On click the
 * panel either closes at once or first sends the new hero and tip ids through WCFManager and
 * closes in OnReceive. Closing destroys the panel, then calls the ButtonClick subscriber, or
 * UIManager.Back when there is none.
 */
#region using

using System;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

/// <summary>
/// 战斗结束类
/// </summary>
public class FightEndScript : StageBase, IUIEvent
{
    #region 控件

    public UITexture EndTexture;
    public UITexture BattleTitle;
    public UILabel TipsLabel;
    public UILabel ClickContinueLabel;
    public UILabel Gold;
    public UILabel Exp;
    public UILabel Conditon;
    #endregion

    public event DelegateButtonSureClick ButtonClick;

    private void Start()
    {
        // The mask is removed before the texts are filled in.
        GameMask.DestoryMask();
        InitTexture();
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    private void InitTexture()
    {
        // The tips line is a localized prefix followed by one random small tip.
        TipsLabel.text = LanguageManager.GetLanguage("000,010") + CommonUntils.RandomGetSmallTips();
        ClickContinueLabel.text = LanguageManager.GetLanguage("000,006");

        //韩文更改位置
        if (LanguageManager.IsKorea)
        {
            // Only the Korean language setting moves the condition label, to a fixed local
            // position.
            Conditon.transform.localPosition = new Vector3(-114f, -180.89f, -50f);
        }
    }

    /// <summary>
    /// 战斗结束界面
    /// </summary>
    /// <param name="_isWin">是否成功</param>
    /// <param name="_gold">金币</param>
    /// <param name="_exp">经验</param>
    /// <param name="_condition">成就</param>
    /// <param name="_completeCondition"></param>
    public void End(bool _isWin, int _gold, int _exp, string _condition, bool _completeCondition)
    {

        BattleTitle.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, _isWin ? "zhandoushengli" : "zhandoushibai");
        EndTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, _completeCondition ? "yidacheng" : "weidacheng");
        // Gold and experience are shown with a leading plus, so 120 becomes "+120".
        Gold.text = "+" + _gold.ToString();
        Exp.text = "+" + _exp.ToString();
        Conditon.text = _condition;

    }

    public void OnClickFunction()
    {
        // NewHeros and NewTips are joined with a comma when both are non-empty, so "a" and "b"
        // give "a,b". Only a non-empty result sends the request, with this panel passed along.
        string newerTipsHeros = GameSystem.Self.NewHeros;
        if(GameSystem.Self.NewTips!=string.Empty)
        {
            newerTipsHeros = newerTipsHeros==string.Empty?GameSystem.Self.NewTips:newerTipsHeros+","+GameSystem.Self.NewTips;
        }
        if(newerTipsHeros!=string.Empty)
        {
            WCFManager.SentToCard_MyByIds(this,newerTipsHeros);
        }
        else
        {
            // Unity's Destroy takes effect at the end of the frame, so the callback below still
            // runs.
            Destroy(gameObject);
            if (ButtonClick != null)
            {
                ButtonClick();
            }
            else
            {
                UIManager.Back();
            }
        }
        
    }
    /// <summary>
    /// After the base handler processes the reply, this does the same teardown as the no-request
    /// branch of OnClickFunction.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        Destroy(gameObject);
        if (ButtonClick != null)
        {
            ButtonClick();
        }
        else
        {
            UIManager.Back();
        }
    }
}
