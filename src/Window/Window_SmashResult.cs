/*
 * Lists result entries in a draggable panel. SetData turns each row of table 0 into an
 * Item_SmashResult and stacks it below the previous one by a height that grows with its icon
 * count. It adds one reward icon per child of that row's first child node. Clicks are ignored
 * until TweenEnd sets isTweenEnd; after that, a click on the mask runs OnClick and destroys the
 * window.
 */
using UnityEngine;

public class Window_SmashResult : StageBase {

    public UIDraggablePanel DraggablePanel;

    public DelegateButtonSureClick OnClick;

    private bool isTweenEnd;

    void Start () {
    }
    
    public void SetData(WCFValue _result) {
        int index = 0;
        // Running y offset of the next entry; it starts at 0 and only decreases.
        int items = 0;
        CommonTool.Xml.XmlNode xmlNode1 = _result.GetTable(0);
        foreach (CommonTool.Xml.XmlNode xmlNode2 in xmlNode1) {
            GameObject ScrollContainer_03_obj = (GameObject)Instantiate(Resources.Load("Component/Item_SmashResult"));
            ScrollContainer_03_obj.transform.parent = DraggablePanel.transform;
            ScrollContainer_03_obj.transform.localScale = Vector3.one;
            ScrollContainer_03_obj.transform.localPosition = new Vector3(0, items, 1);
            ScrollContainer_03_obj.name = "result" + index.ToString().PadLeft(2, '0');

            Item_SmashResult item = ScrollContainer_03_obj.GetComponent<Item_SmashResult> ();
            item.SetData(xmlNode2);

            // Starts at -1, so after the loop it holds the last icon's index, or stays -1 when the
            // row has no icons.
            int icon_items = -1;

            string cardIds = string.Empty;
            foreach (CommonTool.Xml.XmlNode child in xmlNode2.ChildNodes[0]) {
                icon_items++;
                ItemDropVO vo = new ItemDropVO();
                vo.Code = child.Attributes["b"].Value;
                // The code prefix picks the award type: "800" means Hero, "82" means Kit, and
                // anything else means Props.
                if (vo.Code.IndexOf ("800") == 0) {
                    vo.Type = AwardTypeEnum.Hero;
                } else if (vo.Code.IndexOf ("82") == 0) {
                    vo.Type = AwardTypeEnum.Kit;
                } else {
                    vo.Type = AwardTypeEnum.Props;
                }
                vo.Name = child.Attributes["d"].Value + "*" + child.Attributes["c"].Value;
                vo.StarLev = int.Parse(child.Attributes["g"].Value);
                vo.IsNew = child.Attributes["f"].Value == "1" ? true : false;
                
                // Icons go four to a row, spaced 110 across and 130 down. Icon 5 lands at
                // (1*110-20, -1*130-70) = (90, -200).
                Item_GetFightSpecial icon = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", "IconItem" + icon_items, ScrollContainer_03_obj, new Vector3(icon_items%4 * 110 - 20, -(icon_items / 4) * 130 - 70, -1.0f), Vector3.one);
                
                icon.InitUI(vo);
                icon.Texture_New.transform.localPosition = new Vector3(39, 43, -60);
                icon.Label_Name.transform.localPosition = new Vector3(2, -67.09f, -100);
                icon.Head.transform.localPosition = new Vector3(0.0f, 0.0f, -10);
                
                // 传入武魂id, 才能正确显示武魂的星级数量
                
                if (child.Attributes["e"].Value != string.Empty)
                {
                    if (cardIds != string.Empty)
                    {
                        cardIds += ",";
                    }
                    cardIds +=  child.Attributes["e"].Value;
                }
                // The request goes out once per icon with the comma-joined ids gathered so far, so
                // each call repeats the earlier ids, and it is sent even while cardIds is empty.
                WCFManager.SentToCard_MyByIds(this, cardIds);
                
            }

            // Entry height is 240 with no icons, otherwise 240 plus 130 per icon row. Five icons
            // leave icon_items at 4, and (4/4+1)*130 = 260, so the next entry starts 500 lower.
            if (icon_items == -1) {
                items += -240;
            }
            else {
                items += -240-(icon_items/4 + 1)*130;
            }

            index++;
        }
    }

    private void TweenEnd() {
        isTweenEnd = true;
    }

    private void OnClickFunction(GameObject _sender) {
        if (!isTweenEnd) {
            return;
        }
        switch (_sender.name) {
            case "Mask":
                if (OnClick != null) {
                    OnClick();
                }
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so each child is also detached to lower
    /// childCount and let the loop finish.
    /// </summary>
    private void ClearList() {
        while (DraggablePanel.transform.childCount > 0) {
            Destroy(DraggablePanel.transform.GetChild(0).gameObject);
            DraggablePanel.transform.GetChild(0).parent = null;
        }
    }
}
