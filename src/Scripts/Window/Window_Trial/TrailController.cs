/*
 * Drives a hero clue through the shared GameSystem.trail. open asks the server for Clue_Info
 * unless clue data is already loaded and showing was not forced. The reply fills the trail, and
 * ShowWindow picks the alert, hero or clue window. From the fight-ready screen, a NORMAL clue's
 * button calls StartFight, which sends Clue_Battle; that reply builds results and prizes and
 * switches to FightStage. OnBattleResult later clears HasInit and destroys the controller.
 */
using System;
using UnityEngine;

/// <summary>
/// 武将线索：取得线索信息，打开线索窗口，开始线索战斗
/// </summary>
public class TrailController : StageBase
{
    /// <summary>
    /// 是否已从服务端取得线索信息
    /// </summary>
    public static bool HasInit = false;
    /// <summary>
    /// 是否正在进行线索战斗
    /// </summary>
    public static bool IsFightPlay = false;

    private EnterPoint enterPoint;
    private string openType = string.Empty;
    private bool isShow;

    /// <summary>
    /// 打开线索（_type："NORMAL" 探索到线索，"HERO" 查看线索武将；_show：没有新线索时也显示）
    /// </summary>
    public void open(EnterPoint _enterPoint, string _type, bool _show)
    {
        enterPoint = _enterPoint;
        openType = _type;
        isShow = _show;
        // When HasInit is true and _show is false, nothing is requested or shown; for example,
        // open(p, "NORMAL", false) after a loaded clue just destroys this object.
        if (HasInit && !isShow)
        {
            Destroy(gameObject);
            return;
        }
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Clue_Info", "_loginKey", GameSystem.Self.LoginKey);
    }

    private void ShowWindow()
    {
        TrailData trail = GameSystem.trail;
        // With no CardCode, the alert appears only when showing was forced; otherwise the
        // controller ends.
        if (string.IsNullOrEmpty(trail.CardCode))
        {
            if (!isShow)
            {
                Destroy(gameObject);
                return;
            }
            Windows_TrailAlert alert = UIManager.ShowWindow<Windows_TrailAlert>("Windows_TrailAlert");
            alert.AlertLabel.text = trail.TrailDescription;
            alert.ButtonClick += Close;
        }
        else if (openType == "HERO")
        {
            Windows_TrailHero hero = UIManager.ShowWindow<Windows_TrailHero>("Windows_TrailHero");
            hero.ButtonClick += Close;
        }
        else
        {
            Windows_Trail window = UIManager.ShowWindow<Windows_Trail>("Windows_Trail");
            // Only a NORMAL clue opened from FightReady leads to a fight; any other combination
            // just closes.
            if (enterPoint == EnterPoint.FightReady && openType == "NORMAL")
            {
                window.ButtonClick += StartFight;
            }
            else
            {
                window.ButtonClick += Close;
            }
        }
    }

    /// <summary>
    /// Hides all three window kinds, since which one ShowWindow opened is not recorded.
    /// </summary>
    private void CloseWindows()
    {
        UIManager.HideWindow("Windows_Trail");
        UIManager.HideWindow("Windows_TrailHero");
        UIManager.HideWindow("Windows_TrailAlert");
    }

    private void Close()
    {
        CloseWindows();
        Destroy(gameObject);
    }

    private void StartFight()
    {
        CloseWindows();
        // The hook is set before the request so the battle result reaches OnBattleResult, which
        // clears it again.
        GameSystem.trail.battleResultHandler = OnBattleResult;
        // In this class IsFightPlay is set true here and reset only in HandleErrorFromServer.
        IsFightPlay = true;
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Clue_Battle", "_loginKey", GameSystem.Self.LoginKey);
    }

    private void OnBattleResult(int _result)
    {
        GameSystem.trail.battleResultHandler = null;
        // Clearing HasInit makes the next open fetch Clue_Info again even without _show.
        HasInit = false;
        Destroy(gameObject);
    }

    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        base.HandleErrorFromServer(_method, _errorDetail);
        GameMask.DestoryMask();
        // A server error on either request ends the controller and clears the fight flag.
        IsFightPlay = false;
        Destroy(gameObject);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        GameMask.DestoryMask();
        switch (_method)
        {
            case "Clue_Info":
                TrailData trail = GameSystem.trail;
                // Reply values 0 to 10 map in order onto the trail fields, all kept as strings.
                trail.MapIndex = _result.GetValue(0);
                trail.CardCode = _result.GetValue(1);
                trail.CardName = _result.GetValue(2);
                trail.CardNickName = _result.GetValue(3);
                trail.CardDescription = _result.GetValue(4);
                trail.CurrentProgress = _result.GetValue(5);
                trail.TrailDescription = _result.GetValue(6);
                trail.RewardType1 = _result.GetValue(7);
                trail.RewardAmount1 = _result.GetValue(8);
                trail.RewardType2 = _result.GetValue(9);
                trail.RewardAmount2 = _result.GetValue(10);
                HasInit = true;
                ShowWindow();
                break;
            case "Clue_Battle":
                GameFightResult result = new GameFightResult();
                result.AddNormalFightResult(_result);

                SystemGoldPrizeCollection goldPrize = new SystemGoldPrizeCollection(1);
                // Reply values 1 and 4 become exp and gold; Convert.ToInt32 throws on non-numeric
                // text.
                goldPrize.AddExp(Convert.ToInt32(_result.GetValue(1)));
                goldPrize.AddGold(Convert.ToInt32(_result.GetValue(4)));

                SystemCardPizeCollection cardPrize = new SystemCardPizeCollection(1);
                cardPrize.AddCardPrizes(_result.GetTable(12));

                FightStage.FightType = EnumFightType.Trail;
                // Old logs are cleared before LoadXml reads battle table 10 into the new stage.
                GameFight.Logs.Clear();
                // Results and prizes are set on the new stage before LoadXml runs.
                FightStage nextStage = UIManager.Change<FightStage>("FightStage", GameObject.Find("FightReadyStage"), true);
                nextStage.ResultOfFight = result;
                nextStage.GoldPrize = goldPrize;
                nextStage.CardPrize = cardPrize;
                bool isReverse = false;
                GameFight.Stage = nextStage;
                GameFight.LoadXml(_result.GetTable(10), nextStage, ref isReverse);
                // Status 1 is PLAYING in EnumStatus, so playback begins once loading is done.
                GameFight.Status = 1;
                break;
        }
    }
}
