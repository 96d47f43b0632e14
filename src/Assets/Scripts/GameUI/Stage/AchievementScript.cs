/*
 * Requests the player's achievement list on Start and builds one list item under Grid for each
 * returned row. Each row's attributes fill the item's picture, name, description and progress. The
 * finished and total counters grow during the loop, and afterwards the header label shows
 * "finished/total". The loading mask is removed only after the list arrives.
 */
using CommonTool.Xml;
using UnityEngine;

public class AchievementScript : StageBase
{
    #region 变量定义
    public UIGrid Grid;
    public UILabel AchieveText;
    public UITexture Texture_MenuWord;
    /// <summary>
    /// Neither counter is reset, so each reply adds to the totals from earlier replies.
    /// </summary>
    private int _finishCount = 0;
    private int _achiveCount = 0;
    #endregion

    #region Private Methods
    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // The header text is set here, and OnReceive later appends the counts to it.
        AchieveText.text = LanguageManager.GetLanguage("300,029");
        WCFManager.SendToServer(this, "Achvmts_List", "_loginKey", GameSystem.Self.LoginKey);

        if (LanguageManager.IsKorea)
        {
            // In Korean the label moves to x = 90 and keeps its y and z.
            AchieveText.transform.localPosition = new Vector3(90, AchieveText.transform.localPosition.y, AchieveText.transform.localPosition.z);
            Texture_MenuWord.MakePixelPerfect();
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 接收数据
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_result"></param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Achvmts_List":

                // The rows are the child nodes of the first table in the reply.
                XmlNode items = _result.GetTable(0);

                foreach (XmlNode item in items)
                {
                    _achiveCount++;

                    string id = item.Attributes["a"].Value;
                    string image = item.Attributes["b"].Value;
                    string name = item.Attributes["c"].Value;
                    string description = item.Attributes["d"].Value;
                    string current = item.Attributes["e"].Value;
                    string total = item.Attributes["f"].Value;
                    // Only the exact string "1" counts as finished.
                    bool isFinish = (item.Attributes["g"].Value == "1") ? true : false;

                    if (isFinish)
                    {
                        _finishCount++;
                    }

                    GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/ListItem_Achievement"));

                    // The item is parented to the grid, named by id, and given unit scale and zero
                    // position so the grid can lay it out.
                    listItem.transform.parent = Grid.transform;
                    listItem.name = id;

                    listItem.transform.localScale = Vector3.one;
                    listItem.transform.localPosition = Vector3.zero;

                    UISprite[] uiSprite = listItem.GetComponentsInChildren<UISprite>();

                    foreach (UISprite sprite in uiSprite)
                    {
                        // Only the child sprite named PicSprite receives the image name.
                        if (sprite.name == "PicSprite")
                        {
                            sprite.spriteName = image;
                        }
                    }
                    UILabel[] uiLabel = listItem.GetComponentsInChildren<UILabel>();

                    foreach (UILabel label in uiLabel)
                    {
                        switch (label.name)
                        {
                            case "Label_Intro":
                                label.text = description;
                                break;
                            case "Label_Name":
                                label.text = name;
                                break;
                            case "Label_Schedule":
                                // For example, current "3" and total "10" display as "3/10".
                                label.text = current + "/" + total;
                                break;
                        }
                    }
                }
                // For example, 4 finished of 12 appends " 4/12" to the header text.
                AchieveText.text += " " + _finishCount + "/" + _achiveCount;
                // This asks the grid to lay out the new items again.
                Grid.repositionNow = true;
                GameMask.DestoryMask();
                break;
        }
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void Button_Click()
    {
        Back();
    }

    /// <summary>
    /// Back
    /// </summary>
    public override void Back()
    {
        UIManager.Back();
    }
    #endregion
}
