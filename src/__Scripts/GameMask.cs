/*
 * Shows and hides the Window_Loading window as a screen-blocking mask, and decides for each
 * request method whether sending it raises the mask.
 */
using System;
using UnityEngine;

/// <summary>
/// 控制屏蔽黑板的类
/// </summary>
public class GameMask
{
    /// <summary>
    /// 创建屏蔽的门
    /// </summary>
    public static void CreateMask()
    {
        GameObject loading = UIManager.ShowWindow("Window_Loading");
        loading.transform.localPosition = new Vector3(0, 0, -620f);
    }

    /// <summary>
    /// 销毁屏蔽的门
    /// </summary>
    public static void DestoryMask()
    {
        UIManager.HideWindow("Window_Loading");
    }

    /// <summary>
    /// 发送协议的时候如果是请求lOADING界面的协议号的时候就可以不需要开启黑板
    /// </summary>
    /// <param name="_method"></param>
    public static void SetMaskWhenSendCommand(string _method)
    {
        // These three methods are sent without a mask; every other method shows it.
        if (_method.Equals("Player_Refresh")
            || _method.Equals("Player_Info")
            || _method.Equals("Novice_Step"))
        {
            return;
        }
        CreateMask();
    }

}
