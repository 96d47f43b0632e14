/*
 * Shows the signed-in player's nickname, level and win rate (with a percent sign) on start, and
 * logs out by clearing the stored login key and email, switching to the login stage and then
 * calling UIManager.Clear. Button_LogoutOnClick calls the SDK logout first and only logs any
 * exception, while XiaoMiLogout does the same reset without the SDK call.
 */
using UnityEngine;
using Kernel.GameFight;
using System;
using Kernel.Component;
public class AccountManagerXiaoMi : StageBase
{
    public UILabel name;
    public UILabel lv;
    public UILabel win;

    void Start()
    {
        GameMask.DestoryMask();

        name.text = GameSystem.Self.NickName;
        lv.text = GameSystem.Self.Level.ToString();
        win.text = GameSystem.Self.WinRate + "%";
    }



    public void Button_LogoutOnClick()
    {
        try
        {
            UCGameSdk.logout();
            DataManager.LoginKey = string.Empty;
            GameSystem.Self.Email = string.Empty;
            UIManager.Change("LoginStage", gameObject, false);
            UIManager.Clear();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    public void XiaoMiLogout()
    {
        DataManager.LoginKey = string.Empty;
        GameSystem.Self.Email = string.Empty;
        UIManager.Change("LoginStage", gameObject, false);
        UIManager.Clear();
    }
}
