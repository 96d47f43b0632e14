/*
 * Lists the free-battle options the player can buy and buys the chosen one. Start sets the button
 * and title textures and requests "Soul_ImmuneWar_List". Each reply row becomes a
 * ListItem_FreeBattleCard whose click stores its code in _selectCode. The buy button sends that
 * code with "Soul_ImmuneWar_Buy", or shows a prompt when nothing is chosen. The purchase reply
 * only shows a confirmation prompt.
 */
using UnityEngine;
using CommonTool.Xml;
public class FreeBattleStage : StageBase
{
    public UIGrid Grid;
    public UITexture BuyTexture;
    public UITexture FreeTexture;

    /// <summary>
    /// This stays empty until a row is clicked. It is not cleared after a purchase, so buying again
    /// resends the same code.
    /// </summary>
    private string _selectCode = string.Empty;
    // Use this for initialization
    void Start()
    {
        InitTexture();
        WCFManager.SendToServer(this, "Soul_ImmuneWar_List", "_loginKey", GameSystem.Self.LoginKey);
    }
    /// <summary>
    /// 初始化贴图
    /// </summary>
    void InitTexture()
    {
        BuyTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "buy");
        FreeTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "freebattle");
    }
    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "ReturnButton":
                UIManager.Back();
                break;
            case "BuyButton":
                if (!string.IsNullOrEmpty(_selectCode))
                {
                    WCFManager.SendToServer(this, "Soul_ImmuneWar_Buy", "_loginKey", GameSystem.Self.LoginKey, "_immuneCode", _selectCode);
                }
                else
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,110"));
                }
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Soul_ImmuneWar_Buy":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,111"));
                break;
            case "Soul_ImmuneWar_List":
                int i = 0;
                XmlNode node = _result.GetTable(0);

                foreach (XmlNode child in node)
                {
                    GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/ListItem_FreeBattleCard"));
                    // Names are padded for indexes up to 9, so the first row is "item00". i is
                    // incremented right after naming.
                    listItem.name = "item" + (i <= 9 ? "0" + i : i + string.Empty);
                    i++;
                    listItem.transform.parent = Grid.transform;
                    listItem.transform.localScale = Vector3.one;
                    listItem.transform.localPosition = Vector3.zero;
                    ListItem_FreeBattleCard item = listItem.GetComponent<ListItem_FreeBattleCard>();
                    if (item != null)
                    {
                        // Attributes a, c, d and e are passed to the row; b is not read.
                        item.SetInfo(child.Attributes["a"].Value, child.Attributes["c"].Value, child.Attributes["d"].Value, child.Attributes["e"].Value);
                        item.OnListItemClick += new ListItemClick(info_OnListItemClick);
                    }
                }
                // Reposition lays out the grid immediately rather than on its next update.
                Grid.Reposition();
                GameMask.DestoryMask();
                break;
        }
    }

    void info_OnListItemClick(params string[] paras)
    {
        // The first string the row passes is taken as the code to buy.
        _selectCode = paras[0];
    }
}
