/*
 * Lists system mail. Init requests all mail, and OnReceive maps each row into a MailVo inside a
 * MailVos list. CreateMailList then replaces the grid's children with one item per mail, or shows
 * a no-mail label when the list is empty. A comment button opens AppealStage.
 */
using CommonTool.Xml;
using UnityEngine;

public class SystemMailStage : StageBase
{
    #region 变量定义
    public UIGrid Grid_MailList;
    public UILabel Label_NoMail;
    public UITexture TitleTexture;

    #endregion

    #region Private Methods
    private void Start()
    {
        if (LanguageManager.IsKorea)
        {

            TitleTexture.MakePixelPerfect();
        }
        Init();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        WCFManager.SendToServer(this, "Mail_All", "_loginKey", GameSystem.Self.LoginKey);
    }
    /// <summary>
    /// The action is chosen by the clicked object's name.
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;

            case "Button_Comment":
                UIManager.Change("AppealStage", this.gameObject, true);
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Mail_All":
                XmlNode xmlNode = _result.GetTable(0);
                MailVo mailVo = null;
                MailVos mailVos = new MailVos();
                foreach (XmlNode item in xmlNode)
                {
                    mailVo = new MailVo();
                    mailVo.Id = item.Attributes["a"].Value;
                    // Only the exact string "1" marks a mail as read.
                    mailVo.IsRead = item.Attributes["b"].Value == "1" ? true : false;
                    mailVo.DateTime = item.Attributes["c"].Value;
                    mailVo.Title = item.Attributes["d"].Value;
                    mailVo.Content = item.Attributes["e"].Value;
                    mailVos.Add(mailVo);
                }
                CreateMailList(mailVos);
                break;
        }
    }

    /// <summary>
    /// 生成留言列表
    /// </summary>
    /// <param name="_mailVos"></param>
    private void CreateMailList(MailVos _mailVos)
    {
        GameMask.DestoryMask();

        // Old items are removed first, so a repeated reply does not duplicate the list.
        UIManager.ClearChildren(Grid_MailList);
        int index = 0;
        // The label is active only for an empty list, and its text is set only in that case.
        Label_NoMail.gameObject.SetActive(_mailVos.size <= 0);
        if (_mailVos.size == 0)
        {
            Label_NoMail.text = LanguageManager.GetLanguage("300,001");
        }

        foreach (var mailVo in _mailVos)
        {
            ++index;
            // The item name comes from CommonUntils.GetListItemNameByListCount, given the 1-based
            // index and the total count.
            MailListItem mailListItem = UIManager.InistateGameObject<MailListItem>("Component/MailListItem", CommonUntils.GetListItemNameByListCount("MailListItem", index, _mailVos.size), Grid_MailList, Vector3.zero, Vector3.one);
            mailListItem.InitUI(mailVo);
        }

        Grid_MailList.repositionNow = true;
    }

    public override void Back()
    {
        UIManager.Back();
    }
    #endregion

}

/// <summary>
/// 留言数据结构
/// </summary>
public class MailVo
{
    /// <summary>
    /// Id defaults to an empty string; the other strings stay null until they are assigned.
    /// </summary>
    public string Id = string.Empty;
    public bool IsRead;
    public string DateTime;
    public string Title;
    public string Content;
}

/// <summary>
/// Adds no members of its own; BetterList supplies the size and enumeration used by CreateMailList.
/// </summary>
public class MailVos : BetterList<MailVo>
{
}
