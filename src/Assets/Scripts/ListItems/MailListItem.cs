/*
 * Shows one mail in a list. InitUI displays the mail's time and title, shows the unread marker
 * only when IsRead is false, and keeps the MailVo. Clicking switches from the "MailStage" object
 * to a MailContentStage initialized with that mail. Before InitUI has run, a click does nothing
 * beyond the base handler.
 */
using System;
using UnityEngine;

public class MailListItem : ListItemBase
{
    #region
    public UILabel Label_Time;
    public UILabel Label_Title;
    public UITexture Sprite_ReadState;

    // 邮件VO
    private MailVo mailVO;
    #endregion

    #region 初始
    void Start()
    {

    }
    #endregion


    void Update()
    {
    }

    /// <summary>
    /// 初始化列表的显示数据
    /// </summary>
    /// <param name="_mailVo"></param>
    public void InitUI(MailVo _mailVo)
    {
        Label_Time.text = _mailVo.DateTime;
        Label_Title.text = _mailVo.Title;
        // 表示为读状态
        Sprite_ReadState.gameObject.SetActive(!_mailVo.IsRead);

        mailVO = _mailVo;
    }

    /// <summary>
    /// Item点击事件
    /// </summary>
    public override void Button_OnClick_Item()
    {

        base.Button_OnClick_Item();

        if (mailVO != null)
        {
            MailContentStage _nextStage = UIManager.Change<MailContentStage>("MailContentStage", GameObject.Find("MailStage"), true);
            _nextStage.InitUI(mailVO);

        }

    }
}
