/*
 * Shows the ways to obtain one shard. setData records the shard code, titles the window and asks
 * the server for "Shard_Method". OnReceive then fills the grid with one Item_ShardMethod per
 * returned row, or with two placeholder rows when none come back. Choosing an entry's map switch
 * runs the OnClick callback and closes the window, while the return button only destroys it.
 */
using UnityEngine;

public class Window_ShardMethod : StageBase {

    public UITexture Texture_huodetujing;
    public UILabel Label_Return;
    public UILabel Label_ShardName;
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;

    /// <summary>
    /// Invoked by SwitchEliteMap just before the window is destroyed; it may be left null.
    /// </summary>
    public DelegateButtonSureClick OnClick;

    private string currentCode;

    /// <summary>
    /// Numbers the created entries; padded to four digits it forms names such as "method0003", and
    /// testInit counts it up to six.
    /// </summary>
    private int index;

    void Start () {
        Label_Return.text = LanguageManager.GetLanguage("200,013");
        Texture_huodetujing.MakePixelPerfect();
    }
    

    /// <summary>
    /// Expects at least two values: param[0] is the shard code sent to the server and param[1] the
    /// display name placed before a localized suffix. Fewer values throw IndexOutOfRangeException.
    /// </summary>
    public void setData(params string[] param) {
        currentCode = param[0];
        Debug.Log("currentCode" + currentCode);
        Debug.Log("param[1]" + param[1]);
        Label_ShardName.text = param[1] + LanguageManager.GetLanguage("300,221");

        WCFManager.SendToServer(this, "Shard_Method", new object[]{"_loginKey", GameSystem.Self.LoginKey,
                "_code", currentCode});
    }

    private void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            case "ReturnBtn":
                Destroy(gameObject);
                break;
        }
    }
    
    public override void OnReceive(string _method, WCFValue _result) {
        if (_method == "Shard_Method") {
            CommonTool.Xml.XmlNode node = _result.GetTable(0);
            int i = 0;
            // The attributes a to f of each child row are passed, in that order, to
            // Item_ShardMethod.setData.
            foreach (CommonTool.Xml.XmlNode child in node) {
                GameObject ScrollContainer_03_obj = (GameObject)Instantiate(Resources.Load("Component/Item_ShardMethod"));
                ScrollContainer_03_obj.name = "method" + index.ToString().PadLeft(4, '0');
                ScrollContainer_03_obj.transform.parent = Grid.transform;
                ScrollContainer_03_obj.transform.localScale = Vector3.one;
                ScrollContainer_03_obj.transform.localPosition = Vector3.zero;
                
                Item_ShardMethod item = ScrollContainer_03_obj.GetComponent<Item_ShardMethod>();
                item.setData(new string[]{child.Attributes["a"].Value, child.Attributes["b"].Value,
                        child.Attributes["c"].Value, child.Attributes["d"].Value,child.Attributes["e"].Value,child.Attributes["f"].Value});

                // This subscription ties the item's map switch to running OnClick and closing this
                // window.
                item.OnSwitchMap += SwitchEliteMap;
                i++;
            }
            // With no rows, two placeholder entries named method0000 and method0001 are given the
            // markers NONE_SHARDMARKET and NONE_ACTIVITY instead of data.
            if (i == 0) {
                GameObject temp = (GameObject)Instantiate(Resources.Load("Component/Item_ShardMethod"));
                temp.name = "method" + "0".ToString().PadLeft(4, '0');
                temp.transform.parent = Grid.transform;
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = Vector3.zero;
                
                Item_ShardMethod item1 = temp.GetComponent<Item_ShardMethod>();
                item1.setData(new string[]{"NONE_SHARDMARKET"});

                GameObject temp1 = (GameObject)Instantiate(Resources.Load("Component/Item_ShardMethod"));
                temp1.name = "method" + "1".ToString().PadLeft(4, '0');
                temp1.transform.parent = Grid.transform;
                temp1.transform.localScale = Vector3.one;
                temp1.transform.localPosition = Vector3.zero;
                
                Item_ShardMethod item2 = temp1.GetComponent<Item_ShardMethod>();
                item2.setData(new string[]{"NONE_ACTIVITY"});
            }
            // Every entry was placed at the origin, so Reposition lays them out in the grid and
            // ResetPosition returns the scroll view to its start.
            Grid.Reposition();
            DraggablePanel.ResetPosition();
        }
    }

    /// <summary>
    /// Runs the caller's OnClick first, while this window still exists, and only then destroys it.
    /// </summary>
    private void SwitchEliteMap() {
        if (OnClick != null) {
            OnClick();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Adds sample entries with fixed text until the shared index reaches six, then lays out the
    /// grid the same way OnReceive does.
    /// </summary>
    private void testInit() {
        while (index < 6) {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Component/Item_ShardMethod"));
            obj.name = "method" + index.ToString().PadLeft(4, '0');
            obj.transform.parent = Grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            
            Item_ShardMethod item = obj.GetComponent<Item_ShardMethod>();
            item.setData(new string[]{"第一章", "第一关", "99"});
            index++;
        }
        Grid.Reposition();
        DraggablePanel.ResetPosition();
    }
}
