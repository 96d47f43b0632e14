/*
 * Shows the invite page: localized captions, two figures returned by the server, the player's own
 * id and a large card for a code the server supplies. Init sends Player_Invite. Its reply stores
 * the card code in _lastCode and chains a Card_My request, and that reply builds a clickable
 * BigCard. Clicking the card hides this stage behind a CardStage window until that window's return
 * button restores it.
 */
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// 邀请界面
/// </summary>
public class InviteStage : StageBase
{
    public UILabel Label_Sign;
    public UILabel Label_ActivityComment;
    public UILabel Label_ConversionCode;
    public UILabel Label_Recharge;
    public UILabel Label_NodeLabel;
    public UILabel FactLabel;
    public UILabel ValidLabel;
    public UILabel YourNumLabel;

    public GameObject Anchor;

    /// <summary>
    /// Holds the card code from the last Player_Invite reply and stays empty until then; the
    /// BigCard click does nothing while it is empty.
    /// </summary>
    private string _lastCode = string.Empty;

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        // All spaces are removed from each localized caption before it is displayed.
        Label_NodeLabel.text = LanguageManager.GetLanguage("200,021").Replace(" ", string.Empty);
        Label_ActivityComment.text = LanguageManager.GetLanguage("200,015").Replace(" ", string.Empty);
        Label_ConversionCode.text = LanguageManager.GetLanguage("200,016").Replace(" ", string.Empty);
        Label_Recharge.text = LanguageManager.GetLanguage("200,017").Replace(" ", string.Empty);
        Label_Sign.text = LanguageManager.GetLanguage("200,018").Replace(" ", string.Empty);

        WCFManager.SendToServer(this, "Player_Invite",
            "_loginKey", GameSystem.Self.LoginKey
            );
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Player_Invite" :
                // Reply values 0 and 1 fill the two labels; value 2 is the card code reused by the
                // Card_My request and by the card click.
                ValidLabel.text = _result.GetValue(0);
                FactLabel.text = _result.GetValue(1);
                YourNumLabel.text = GameSystem.Self.PlayerId;
                _lastCode = _result.GetValue(2);
                WCFManager.SendToServer(this, "Card_My",
                    "_loginKey", GameSystem.Self.LoginKey
                    , "_cards", string.Empty
                    , "_cardCodes", _lastCode
                    );
                break;

            case "Card_My" :
                GameMask.DestoryMask();

                // The BigCard is built only when the template lookup for _lastCode returns
                // non-null.
                PlayerCardTemplate template = GameSystem.HeroTemplates[_lastCode];
                if (template != null)
                {
                    BigCard BigCardUI = UIManager.InistateGameObject<BigCard>("Component/BigCard","BigCard", Anchor, new Vector3(196f, -65f, -2f), new Vector3(0.8f,0.8f,1f));
                    if (BigCardUI != null)
                    {
                        BigCardUI.SetBaseInfo(template);

                        // UIButtonMessage forwards clicks to this stage's OnClickFunction; because
                        // the instance was named BigCard, those clicks select the BigCard case.
                        UIButtonMessage btnMsg = BigCardUI.gameObject.AddComponent<UIButtonMessage>();
                        btnMsg.target = gameObject;
                        btnMsg.functionName = "OnClickFunction";
                    }
                }
                break;
        }
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "SignButton":
                UIManager.Change("SignStage", gameObject,false);
                break;

            case "RechargeButton":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;

            case "ActivityButton":
                GameMask.CreateMask();
                UIManager.Change("ActivityStage", gameObject,false);
                break;

            case "ReturnButton":
                UIManager.Back();
                break;

            case "BigCard":
                if (string.IsNullOrEmpty(_lastCode))
                    return;

                CardStage cardScript = UIManager.ShowWindow<CardStage>("CardStage",null,"Stages/"); 
                cardScript.CardCode = _lastCode;

                // This stage is deactivated while CardStage shows; script_ButtonReturnClick
                // reactivates it and hides the window.
                gameObject.SetActive(false);
                cardScript.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
                cardScript.ButtonReturnClick += script_ButtonReturnClick;
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    void script_ButtonReturnClick()
    {
        gameObject.SetActive(true);
        UIManager.HideWindow("CardStage");
    }
}
