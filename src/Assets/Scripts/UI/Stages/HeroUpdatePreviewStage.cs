/*
 * Shows an evolution preview for a main card. InitUI stores the main and vice cards, the level
 * flag and the gold cost, then requests Card_Evolve_Preview for the main card and draws the card.
 * OnReceive parses the reply into a HeroUpdateInfo, which is shown with before and after values
 * and five colour-coded talent lines. The evolve button checks its preconditions in order and then
 * only calls EvolveDelegate, while back calls BackDelegate, so the opener does the actual work.
 */
using UnityEngine;
using WCF;

/// <summary>
/// 进化预览界面类
/// </summary>
public class HeroUpdatePreviewStage : StageBase
{
    public UILabel Label_Des = null;
    public UILabel Label_HeroName = null;
    public UILabel Label_LevChangeBefore = null;
    public UILabel Label_LevChangeAfter = null;
    public UILabel Label_ForceChangeBefore = null;
    public UILabel Label_ForceChangeAfter = null;
    public UILabel Label_AttackChangeBefore = null;
    public UILabel Label_AttackChangeAfter = null;
    public UILabel Label_OneDes = null;
    public UILabel Label_TwoDes = null;
    public UILabel Label_ThreeDes = null;
    public UILabel Label_FourDes = null;
    public UILabel Label_FiveDes = null;
    public GameObject Anchor = null;

    private PlayerCard mainCard = null;
    private PlayerCard viceCard = null;
    /// <summary>
    /// Passed in as _isToLev; the evolve button refuses when it is false.
    /// </summary>
    private bool viceCardArriveLevCon = false;
    /// <summary>
    /// Gold needed; it is compared with GameSystem.Self.Gold before evolving.
    /// </summary>
    private int costCoin = 0;

    /// <summary>
    /// Set by the opening code; a null delegate makes the matching button do nothing.
    /// </summary>
    public CardUpdateDelegate BackDelegate = null;
    public CardUpdateDelegate EvolveDelegate = null;

    public delegate void CardUpdateDelegate();

    void Start( ) 
    {

    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitUI(PlayerCard _mainCard,PlayerCard _viceCard,bool _isToLev,int _costCoin)
    {
        GameMask.CreateMask();
        mainCard = _mainCard;
        viceCard = _viceCard;
        viceCardArriveLevCon = _isToLev;
        costCoin = _costCoin;
        Label_Des.text = LanguageManager.GetLanguage("200,207");

        // mainCard must be stored before this call, because the request is sent only for a
        // non-null main card.
        GetPreviewInfo();
        GetCardInfo(_mainCard);
        GameMask.DestoryMask();
    }

    #region 界面显示方法
    /// <summary>
    /// 获取卡牌信息
    /// </summary>
    /// <param name="_card"></param>
    private void GetCardInfo(PlayerCard _card)
    {
        if (_card == null)
            return;
        BigCard cardSmall = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCardMain", Anchor, new Vector3(-301.36f, -5.9f, 0), new Vector3(0.84f, 0.81f, 0.81f));
        if (cardSmall != null)
        {
            cardSmall.SetBaseInfo(_card);
        }
    }

    /// <summary>
    /// 获取当前预览信息
    /// </summary>
    private void GetPreviewInfo()
    {
        // With no main card no request is sent, so OnReceive reads mainCard.Name only when a card
        // is set.
        if(mainCard != null)
        WCFManager.SendToServer(this, "Card_Evolve_Preview", 
                new object[] { "_loginKey", GameSystem.Self.LoginKey,"_cardId", mainCard.Id });
    }

    /// <summary>
    /// 显示基本数据
    /// </summary>
    /// <param name="_info"></param>
    private void ShowUpdateInfo(HeroUpdateInfo _info)
    {
        // Talent lines are keyed to levels above 10. BeforeLev 12 gives 2: lines one and two are
        // white, line three (the next one) is gold, and lines four and five are grey. At BeforeLev
        // 10 line one is gold and the rest grey; below 10 all lines are grey.
        int iCurTalent = _info.BeforeLev - 10;
        Label_HeroName.text = _info.HeroName;

        Label_LevChangeBefore.text = _info.BeforeLev.ToString();
        Label_ForceChangeBefore.text = _info.BeforeForce.ToString();
        Label_AttackChangeBefore.text = _info.BeforeAttack.ToString();

        // The bracketed hex codes are colour tags in the label text.
        Label_LevChangeAfter.text  =  "[ffea00]" + _info.AfterLev.ToString();
        Label_ForceChangeAfter.text  = "[ffea00]" + _info.AfterForce.ToString();
        Label_AttackChangeAfter.text  = "[ffea00]" + _info.AfterAttack.ToString();

        Label_OneDes.text = ( iCurTalent >= 1 ? "[ffffff]" : "[777777]" ) + _info.OneDes.ToString();
        Label_TwoDes.text = ( iCurTalent >= 2 ? "[ffffff]" : "[777777]" ) + _info.TwoDes.ToString();
        Label_ThreeDes.text = (iCurTalent >= 3 ? "[ffffff]" : "[777777]") + _info.ThreeDes.ToString();
        Label_FourDes.text = (iCurTalent >= 4 ? "[ffffff]" : "[777777]") + _info.FourDes.ToString();
        Label_FiveDes.text = (iCurTalent >= 5 ? "[ffffff]" : "[777777]") + _info.FiveDes.ToString();

        //最近要升到的
        Label_OneDes.text = iCurTalent == 0 ? "[ffea00]" + _info.OneDes.ToString() : Label_OneDes.text;
        Label_TwoDes.text = iCurTalent == 1 ? "[ffea00]" + _info.TwoDes.ToString() : Label_TwoDes.text;
        Label_ThreeDes.text = iCurTalent == 2 ? "[ffea00]" + _info.ThreeDes.ToString() : Label_ThreeDes.text;
        Label_FourDes.text = iCurTalent == 3 ? "[ffea00]" + _info.FourDes.ToString() : Label_FourDes.text;
        Label_FiveDes.text = iCurTalent == 4 ? "[ffea00]" + _info.FiveDes.ToString() : Label_FiveDes.text;
    }
    #endregion

    /// <summary>
    /// 按钮点击方法
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Update": //进化
                // Checks run in order, and each failure shows its own prompt and stops: main card,
                // vice card, vice level condition, then gold.
                if (mainCard == null)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,202"));
                    return;
                }

                if (viceCard == null)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,203"));
                    return;
                }

                if(viceCard != null && !viceCardArriveLevCon)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,204"));
                    return;
                }

                if(GameSystem.Self.Gold < costCoin)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,205"));
                    return;
                }

                HeroEvolve();
                break;
            case "Button_Back": //返回
                if (BackDelegate != null)
                {
                    BackDelegate();
                }
                break;
        }
    }

    /// <summary>
    /// The evolve step itself is left entirely to EvolveDelegate.
    /// </summary>
    private void HeroEvolve()
    {
        if (EvolveDelegate != null)
        {
            EvolveDelegate();
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_Evolve_Preview":
                HeroUpdateInfo info = new HeroUpdateInfo();
                info.HeroName = mainCard.Name;
                // Values 0 to 5 are before/after pairs for level, force and attack, read with
                // int.Parse, which throws on non-numeric text; values 6 to 10 are the five talent
                // descriptions.
                info.BeforeLev = int.Parse(_result.GetValue(0));
                info.AfterLev = int.Parse(_result.GetValue(1));
                info.BeforeForce = int.Parse(_result.GetValue(2));
                info.AfterForce = int.Parse(_result.GetValue(3));
                info.BeforeAttack = int.Parse(_result.GetValue(4));
                info.AfterAttack = int.Parse(_result.GetValue(5));
                info.OneDes = _result.GetValue(6);
                info.TwoDes = _result.GetValue(7);
                info.ThreeDes = _result.GetValue(8);
                info.FourDes = _result.GetValue(9);
                info.FiveDes = _result.GetValue(10);
                ShowUpdateInfo(info);
                break;
        }
    }
}

/// <summary>
/// Holds one preview reply; OnReceive fills it and ShowUpdateInfo reads it.
/// </summary>
public class HeroUpdateInfo
{
    public string HeroName = string.Empty;
    public int BeforeLev = 0;
    public int AfterLev = 0;
    public int BeforeForce = 0;
    public int AfterForce = 0;
    public int BeforeAttack = 0;
    public int AfterAttack = 0;
    public string OneDes;
    public string TwoDes;
    public string ThreeDes;
    public string FourDes;
    public string FiveDes;
}
