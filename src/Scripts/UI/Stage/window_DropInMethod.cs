/*
 * Lets the player choose how a reward is sent to a guild member. Start masks the screen and
 * requests Guild_Group_Member_SendRewardList, and the reply fills Grid with one DropInMethod item
 * per table row. Clicking an item stores its first parameter as methodType. Button_Sure then sends
 * Guild_Group_Member_SendReward with the id from SetData, and that reply raises OnSureClick and
 * destroys the window.
 */
using UnityEngine;
using CommonTool.Xml;

/// <summary>
/// 军团大帐：选择给成员发放奖励的方式
/// </summary>
public class window_DropInMethod : StageBase
{
    public event DelegateButtonSureClick OnSureClick;

    public UIGrid Grid;

    private string playerId = string.Empty;
    private string methodType = string.Empty;

    void Start()
    {
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Guild_Group_Member_SendRewardList", "_loginKey", GameSystem.Self.LoginKey);
    }

    public void SetData(string _playerId)
    {
        playerId = _playerId;
    }

    private void OnMethodClick(params string[] _param)
    {
        // Only the first argument of the item's click is read; it becomes the _type sent on Sure.
        methodType = _param[0];
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Sure":
                // An empty methodType stops the request; it is filled only through OnMethodClick.
                if (string.IsNullOrEmpty(methodType))
                {
                    return;
                }
                WCFManager.SendToServer(this, "Guild_Group_Member_SendReward", "_loginKey", GameSystem.Self.LoginKey, "_passport", playerId, "_type", methodType);
                break;
            case "Button_Close":
                Destroy(gameObject);
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        GameMask.DestoryMask();
        switch (_method)
        {
            case "Guild_Group_Member_SendRewardList":
                // Old rows are cleared first so that a repeated reply doesn't duplicate items; i
                // names the rows DropInMethod0, DropInMethod1 and so on.
                UIManager.ClearChildren(Grid);
                XmlNode table = _result.GetTable(0);
                int i = 0;
                foreach (XmlNode node in table)
                {
                    DropInMethod item = UIManager.InistateGameObject<DropInMethod>("Component/DropInMethod", "DropInMethod" + i, Grid, Vector3.zero, Vector3.one);
                    item.SetData(node);
                    item.OnClickEvent += OnMethodClick;
                    if (i == 0)
                    {
                        item.SimulateClick();
                    }
                    i++;
                }
                // Asks the grid to lay out the newly added children.
                Grid.repositionNow = true;
                break;
            case "Guild_Group_Member_SendReward":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,120"));
                if (OnSureClick != null)
                {
                    OnSureClick();
                }
                Destroy(gameObject);
                break;
        }
    }
}
