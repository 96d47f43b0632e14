/*
 * Login screen controller: Start clears cached game state and sets up the quick-login panel,
 * confirming the protocol prompt closes it, and cancelling exits the SDK.
 */
using UnityEngine;
using Phoenix.Activities;
using PMSDK;
using PMSDK.BeanVo;
using Phoenix.Communication;

/// <summary>
/// Login界面的控制器
/// </summary>
public class LoginStage : StageBase
{
    public GameObject Panel_QuickLogin;

    public GameObject Panel_SelectServer;

    public GameObject Button_Login;

    public GameObject Sprite_ServerBg;

    /// <summary>
    /// 初始化方法
    /// </summary>
    void Start()
    {
        GameSystem.ClearCache();
        Panel_QuickLogin.GetComponent<QuickLoginPanel> ().Init();
    }

    public void ConfirmClickFenrolin()
    {
        // Records the confirmation on AssetLoadStage before the prompt window is hidden.
        AssetLoadStage.IsConfirm = true;
        UIManager.HideWindow("Window_SystemProtocolPrompt");
    }

    public void CancelClick()
    {
        UCGameSdk.exitSDK();
    }

    #region 点击事件
    /// <summary>
    /// 点击事件处理方法
    /// </summary>
    /// <param name="_sender">事件触发对象</param>
    void OnClickFunction(GameObject _sender)
    {
        // No button has an action here; Button_Login is handled like any other name.
        switch (_sender.name)
        {
            case "Button_Login":
                break;
            default:
                break;

        }
    }
    #endregion
}
