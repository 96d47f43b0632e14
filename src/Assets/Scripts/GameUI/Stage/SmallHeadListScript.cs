/*
 * Builds the portrait gallery. Init requests the player's portrait list, and OnReceive creates an
 * item for every entry in HeaderManager.xml. A texture is loaded only for codes the player owns;
 * other items are named "Empty". The loading mask is removed one second after the grid is laid
 * out.
 */
using System;
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;

public class SmallHeadListScript : StageBase
{
    /// <summary>
    /// Holds the codes whose server row has attribute "b" equal to "1"; it is cleared on each
    /// reply.
    /// </summary>
    private List<string> headerList = new List<string>();
    public UIImageButton Button_Return;
    public UIGrid Grid;

    #region Private Methods
    private void Start()
    {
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
        WCFManager.SendToServer(this, "Achvmts_Card1_List", "_loginKey", GameSystem.Self.LoginKey);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Achvmts_Card1_List":
                XmlNode resultXmlNode = _result.GetTable(0);

                headerList.Clear();

                foreach (XmlNode resultNode in resultXmlNode.ChildNodes)
                {
                    if (resultNode.Attributes["b"].Value == "1")
                    {
                        headerList.Add(resultNode.Attributes["a"].Value);
                    }
                }

                foreach (XmlNode node in HeaderManager.xml.FirstChild.ChildNodes)
                {
                    foreach (XmlNode _header in node.ChildNodes)
                    {
                        GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/ListItem_Header"));

                        listItem.transform.parent = Grid.transform;

                        listItem.transform.localScale = Vector3.one;
                        listItem.transform.localPosition = Vector3.zero;

                        // Ownership is matched on the config node's inner text, which also serves
                        // as the item name.
                        if (headerList.Contains(_header.InnerText))
                        {
                            UITexture t = listItem.GetComponentInChildren<UITexture>();

                            // The texture is loaded from an asset bundle, using the resource name
                            // that CardResourceManager gives for the code.
                            AssetBundleUntils.LoadHeadTexture(CardResourceManager.GetCardResource(_header.InnerText), t);

                            listItem.name = _header.InnerText;

                        }
                        else
                        {
                            listItem.name = "Empty";
                        }
                    }
                }
                Grid.Reposition();
                // Invoke finds the method by its string name, so renaming SetLoadingComplete would
                // keep the mask from ever being removed.
                Invoke("SetLoadingComplete", 1);
                break;
        }
    }

    private void SetLoadingComplete()
    {
        GameMask.DestoryMask();
    }

    public void Button_OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
    #endregion
}
