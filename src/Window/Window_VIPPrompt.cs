/*
 * VIP prompt window that stays hidden until the server answers. Init hides Obj_Main and labels the
 * buttons, and GetPromoptInfo sends "VIP_Prompt_Info" with the prompt type as an integer string.
 * OnReceive packs the three reply values into a VipPromptVO for CreateUI, which fills the panel
 * and shows it. A server error also shows the panel. The upgrade button raises
 * ButtonRechargeEvent, closes the window and opens the recharge UI.
 */
using UnityEngine;
using CommonTool.Xml;

public class Window_VIPPrompt : StageBase
{

    public UILabel Label_Content;
    public UILabel Label_VipDes;
    public UILabel Label_BtnVipUpdate;
    public UILabel Label_BtnSure;

    public UIImageButton Button_VipUpdate;
    public UIImageButton Button_Sure;

    public GameObject Obj_CurrentStage;
    public GameObject Obj_Main;

    private VIPPromoptEnum vipPropmtEnum;


    //按钮充值
    public event DelegateButtonSureClick ButtonRechargeEvent;

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        Obj_Main.SetActive(false);
        
        //底部Label
        Label_BtnVipUpdate.text = LanguageManager.GetLanguage("200,261");
        Label_BtnSure.text = LanguageManager.GetLanguage("000,002");
    }

    /// <summary>
    /// 获取提示信息
    /// </summary>
    /// <param name="_type"></param>
    public void GetPromoptInfo(VIPPromoptEnum _type)
    {
        vipPropmtEnum = _type;
        Debug.Log((int)_type);
        WCFManager.SendToServer(this, "VIP_Prompt_Info", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_type", ((int)_type).ToString() });
    }

    private void CreateUI(VipPromptVO _vipPromptVo)
    {
        Label_Content.text = _vipPromptVo.Content;
        // Text containing <br> is left-aligned and its <br> tags become newlines; text without
        // them is centred.
        Label_Content.pivot = Label_Content.text.IndexOf("<br>") == -1 ? UIWidget.Pivot.Center : UIWidget.Pivot.Left;
        Label_Content.text = Label_Content.text.Replace("<br>", "\n");
        Label_VipDes.gameObject.SetActive(_vipPromptVo.HasNextVipAddDes);
        // Wrapped in NGUI colour markup so that the description shows in red.
        Label_VipDes.text = "[ff0000]" + _vipPromptVo.VipAddDes + "[-]";
        Button_VipUpdate.gameObject.SetActive(_vipPromptVo.HasNextVipAddDes);
        // With the upgrade button hidden, the sure button moves to the centre at x 5.4 instead of
        // sharing the row at x 92.98.
        Button_Sure.gameObject.transform.localPosition = _vipPromptVo.HasNextVipAddDes ? new Vector3(92.98f, -75.96f, -5) : new Vector3(5.4f, -75.96f, -5);
        Obj_Main.SetActive(true);
    }

    /// <summary>
    /// 消息处理函数
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_VipUpdate":
                if (ButtonRechargeEvent != null)
                {
                    ButtonRechargeEvent();
                }
                // Unity defers Destroy to the end of the frame, so Obj_CurrentStage can still be
                // read by the call that follows.
                Destroy(gameObject);
                UIManager.EnterRechargeUIByPlatform(Obj_CurrentStage);
                break;
            case "Btn_Sure":
                Destroy(gameObject);
                break;
        }
    }
    #region 消息处理部分
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        base.HandleErrorFromServer(_method, _errorDetail);
        // Shows the panel on failure too, so the window does not stay invisible; the labels keep
        // whatever text they already had.
        Obj_Main.SetActive(true);
    }
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "VIP_Prompt_Info":
                VipPromptVO vipPromptVo = new VipPromptVO();
                vipPromptVo.Content = _result.GetValue(0);
                // Value 1 is a flag: only "1" shows the VIP description and the upgrade button.
                vipPromptVo.HasNextVipAddDes = _result.GetValue(1) == "1" ? true : false;
                vipPromptVo.VipAddDes = _result.GetValue(2);
                CreateUI(vipPromptVo);
                break;
        }
    }
    #endregion
}
/// <summary>
/// Holds the three VIP_Prompt_Info values; the defaults are empty text and no upgrade option.
/// </summary>
public class VipPromptVO
{
    public string Content = string.Empty;
    public bool HasNextVipAddDes = false;
    public string VipAddDes = string.Empty;
}
