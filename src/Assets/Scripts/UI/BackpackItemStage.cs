/*
 * Drives the backpack's item page. On start it requests the item list, builds one grid row per
 * entry and tracks the selected row so the use, sell and enlarge buttons can act on it. Successful
 * server replies arrive in OnReceive, keyed by method name. They update both the Items list and
 * the matching row, which are tied together by the row name "item" plus a four-digit index. Using
 * or selling lowers the local quantity and then refreshes or removes that row, and the slot label
 * is recomputed from currentUsedSlot and currentMaxSlot. Item and ResultItem hold the parsed list
 * entries and use rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonTool.Xml;

public class BackpackItemStage : StageBase {
    #region Component
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public UILabel Label_ShardBtn;
    public UILabel Label_ItemBtn;
    public UILabel Label_Dummy;
    public UILabel Label_SlotCount;
    public UITexture Texture_UseBtn;
    public UITexture Texture_SellBtn;
    public UIImageButton ImageButton_UseBtn;
    public UIImageButton ImageButton_SellBtn;
    #endregion
    #region Variable

    /// <summary>
    /// Holds one entry per row built from the last Item_List reply. Entries whose quantity reaches
    /// zero stay here after their row is destroyed, so later indices still match the row names.
    /// </summary>
    private List<Item> Items;
    /// <summary>
    /// Rewards from the last Item_Use reply, shown front to back by ReInitResult.
    /// </summary>
    private List<ResultItem> ResultItems;
    private Item selectedItem;
    private Window_SellShard win_sell;
    /// <summary>
    /// -1 means nothing is selected; the use and sell buttons check for it before reading Items.
    /// </summary>
    private int selectedIndex = -1;
    /// <summary>
    /// Kept as the string the server sent and parsed each time it is compared or raised.
    /// </summary>
    private string currentMaxSlot;
    private int currentUsedSlot;
    /// <summary>
    /// Becomes true after the first list reply, so the scroll position is reset only once.
    /// </summary>
    private bool isStart;
    private int index;
    #endregion

	// Use this for initialization
    void Start()
    {
        //清除新物品标志
        GameSystem.MainCityRefreshData.NewItem = 0;

        Items = new List<Item>();
        ResultItems = new List<ResultItem>();
        Label_ShardBtn.text = LanguageManager.GetLanguage("300,215");
        Label_ItemBtn.text = LanguageManager.GetLanguage("300,216");
        Label_Dummy.text = LanguageManager.GetLanguage("300,219");
        if (!LanguageManager.IsCn)
        {
            Texture_UseBtn.MakePixelPerfect();
            Texture_SellBtn.MakePixelPerfect();
            this.Label_Dummy.transform.localScale = new Vector3(17f, 17f, 0);
        }

        // The reply is handled by OnReceive under "Item_List".
        WCFManager.SendToServer(this, "Item_List", new object[]
		{ 
			"_loginKey", 			GameSystem.Self.LoginKey
		});
	}
    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "UseBtn":
                {
                    if (selectedIndex == -1)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,242"));
                        return;
                    }
                    // Only the code is sent; the local quantity is lowered when the reply arrives,
                    // so selectedIndex must still point at the same entry then.
                    WCFManager.SendToServer(this, "Item_Use", new object[]
                    {
                        "_loginKey",            GameSystem.Self.LoginKey,
                        "_code",                Items[selectedIndex].ItemCode
                    });
                }
                break;
            case "SellBtn":
                {
                    if (selectedIndex == -1)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,243"));
                        return;
                    }
                    win_sell = UIManager.ShowWindow<Window_SellShard>("Window_SellShard");
                    // SellIt receives the amount sold from the window.
                    win_sell.OnSellFunc += SellIt;
                    win_sell.setData(new string[]{ 
                        selectedItem.ItemPortrait,
                        selectedItem.ItemName,
                        selectedItem.ItemQuantity.ToString(),
                        selectedItem.UnitPrice.ToString(),
                        selectedItem.ItemCode,
                        "1"
                    });
                }
                break;
            case "EnlargeBtn":
                // Asks for the price of slot type "6"; the reply decides between the purchase
                // prompt and the recharge prompt.
                WCFManager.SendToServer(this, "Player_Attr_Price", new object[]
                {
                    "_loginKey",        GameSystem.Self.LoginKey,
                    "_type",            "6"
                });
                break;
            case "ShardBtn":
                UIManager.Change("BackpackShardStage", gameObject, false);
                break;
            case "ReturnBtn":
                UIManager.Back();
                break;
        }
    }
    public override void OnReceive(string _method, WCFValue _result)
    {
        // Removes the loading mask before any reply is handled.
        GameMask.DestoryMask();
        if (_method == "Item_List")
        {
            // Rebuilds from scratch on every list reply: old rows are destroyed and index restarts
            // at 0.
            ClearList();
			index = 0;

            XmlNode node = _result.GetTable(0);

            foreach (XmlNode child in node)
            {
                Item _item = new Item();
                // Attributes a to i fill the Item fields; e and f must be integers or int.Parse
                // throws.
                _item.ItemCode = child.Attributes["a"].Value;
                _item.ItemPortrait = child.Attributes["b"].Value;
                _item.ItemName = child.Attributes["c"].Value;
                _item.ItemDescripiton = child.Attributes["d"].Value;
                _item.UnitPrice = int.Parse(child.Attributes["e"].Value);
                _item.ItemQuantity = int.Parse(child.Attributes["f"].Value);
                _item.CanUse = child.Attributes["g"].Value;
                _item.CanSell = child.Attributes["h"].Value;
                _item.Quality = child.Attributes["i"].Value;
                Items.Add(_item);

                GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Component/Item_ItemStage"));
                string tempIdx = index.ToString();
                // The row name is "item" plus the index padded to four digits, e.g. index 7 gives
                // "item0007". Item_Use and ModifyListItem later find the row by this same name.
                obj.name = "item" + tempIdx.PadLeft(4, '0');
                obj.transform.parent = Grid.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                Item_ItemStage item = obj.GetComponent<Item_ItemStage>();
                // ItemClickFunc stores the clicked row as the selection.
                item.OnClickEvent += ItemClickFunc;
                item.setData(_item);
				index++ ;
            }
            // Max slots come from the reply's second value, while used slots are just the number
            // of entries returned.
            currentMaxSlot = _result.GetValue(1);
            currentUsedSlot = node.ChildNodes.Count;
            RefreshSlotLabel();
            Grid.Reposition();
            if (!isStart)
            {
                DraggablePanel.ResetPosition();
            }
            isStart = true;
        }
        else if (_method == "Item_Use")
        {
            ResultItems.Clear();
            // Lowers the local count by one use: 3 becomes 2 and the row is redrawn, while 1
            // becomes 0 and the row is removed.
            Items[selectedIndex].ItemQuantity--;
            if (Items[selectedIndex].ItemQuantity > 0)
            {
                GameObject.Find("item" + selectedIndex.ToString().PadLeft(4, '0')).GetComponent<Item_ItemStage>().setData(Items[selectedIndex]);
            }
            else
            {
                // Detaching takes the row out of the grid at once, because Destroy only takes
                // effect later in the frame. Without it, Reposition below would still lay the row
                // out.
                GameObject.Find("item" + selectedIndex.ToString().PadLeft(4, '0')).transform.parent = null;
                Object.Destroy(GameObject.Find("item" + selectedIndex.ToString().PadLeft(4, '0')));
                Grid.Reposition();
                DraggablePanel.ResetPosition();
                // Clearing the selection keeps the buttons from acting on the emptied entry.
                selectedItem = null;
                selectedIndex = -1;
                currentUsedSlot--;
                RefreshSlotLabel();
            }
            // Each child of the first table is one reward with code, amount, portrait and name.
            XmlNode node = _result.GetTable(0);
            foreach (XmlNode child in node)
            {
                ResultItem item = new ResultItem();
                item.Code = child.Attributes["a"].Value;
                item.Num = child.Attributes["b"].Value;
                item.Portrait = child.Attributes["c"].Value;
                item.Name = child.Attributes["d"].Value;
                ResultItems.Add(item);

                //疲劳药水
                if (item.Code == "20000012")
                {
                    // For this one code the returned amount is added to action points.
                    GameSystem.Self.ActionPoints += int.Parse(item.Num);
                }
                // Action points are capped at 999 after each reward, e.g. 995 plus 10 gives 999.
                if (GameSystem.Self.ActionPoints > 999)
                {
                    GameSystem.Self.ActionPoints = 999;
                }
            }
            ReInitResult();
        }
        else if (_method == "Player_Attr_Price")
        {
            string price = string.Empty;
            foreach (XmlNode child in _result.GetTable(0))
            {
                // Picks the price row whose type equals 6, the same type sent in the request.
                if (child.Attributes["a"].Value == 6.ToString())
                {
                    price = child.Attributes["b"].Value;
                    break;
                }
            }

            // When Money is below the price, the prompt offers a jump to the recharge stage
            // instead of the purchase.
            if (int.Parse(price) > GameSystem.Self.Money)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,264"),
                    ButtonNum.TwoButton, () =>
                    {
                        //打开钻石充值
                        UIManager.Change("GameRechargeStage", this.gameObject, true);
                    }, LanguageManager.GetLanguage("200,014"),
                    LanguageManager.GetLanguage("200,093"), false);
                return;
            }

            // Shows the price and current max slots; confirming calls BuySlotFunc, which sends
            // Player_Attr_Buy.
            UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,235"), price, currentMaxSlot), ButtonNum.TwoButton,
                BuySlotFunc, LanguageManager.GetLanguage("300,252"), LanguageManager.GetLanguage("200,093"), false);
        }
        else if (_method == "Player_Attr_Buy")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,111"));
            // Raises the local maximum by five without reloading the list, e.g. "30" becomes "35".
            this.currentMaxSlot = (int.Parse(currentMaxSlot) + 5).ToString();
            RefreshSlotLabel();
        }
    }

    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        GameMask.DestoryMask();
        // Only this one Item_Use error gets its own prompt, which offers a move to the shard page;
        // every other error goes to the base handler.
        if (_method == "Item_Use" && _errorDetail == "NotEnoughShardGroupCount")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,246"),
                ButtonNum.TwoButton, () =>
                {
                    UIManager.Change("BackpackShardStage", gameObject, false);
                }, LanguageManager.GetLanguage("300,248"), LanguageManager.GetLanguage("200,093"), false);
        }
        else
        {
            base.HandleErrorFromServer(_method, _errorDetail);
        }
    }

    /// <summary>
    /// Builds an NGUI colour-coded label: the caption is yellow and the count turns red once used
    /// slots reach the maximum, e.g. 30/30 is red while 12/30 is plain.
    /// </summary>
    private void RefreshSlotLabel()
    {
        if (currentUsedSlot >= int.Parse(this.currentMaxSlot))
        {
            this.Label_SlotCount.text = "[ffff00]" + LanguageManager.GetLanguage("300,220") + "[-][ff0000]" + currentUsedSlot + "/" + this.currentMaxSlot + "[-]";
        }
        else
        {
            this.Label_SlotCount.text = "[ffff00]" + LanguageManager.GetLanguage("300,220") + "[-]" + currentUsedSlot + "/" + this.currentMaxSlot;
        }
    }

    /// <summary>
    /// Shows the first queued reward. A reward with a portrait opens a window whose button removes
    /// that reward and calls this method again, so the queue is walked one window at a time.
    /// </summary>
    private void ReInitResult()
    {
        if (ResultItems.Count > 0)
        {
            if (!string.IsNullOrEmpty(ResultItems[0].Portrait))
            {
                Window_GetItem win = UIManager.ShowWindow<Window_GetItem>("Window_GetItem");
                win.transform.localPosition = new Vector3(0, 0, -200);
                win.SetData(ResultItems[0].Name, ResultItems[0].Portrait, ResultItems[0].Num);

                //NewItem 标志
                GameSystem.MainCityRefreshData.NewItem += int.Parse(ResultItems[0].Num);

                win.ButtonClick += () =>
                {
                    ResultItems.RemoveAt(0);
                    ReInitResult();
                };
            }
            else
            {
                // A reward without a portrait only gets a text prompt and stays at the head of the
                // queue, so the chain stops there.
                UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,225"), ResultItems[0].Num, LanguageManager.GetLanguage(ResultItems[0].Code)));
            }
        }
    }

    /// <summary>
    /// Called by the sell window; the local quantity drops by the amount sold before the row is
    /// refreshed or removed.
    /// </summary>
    void SellIt(int _sellNum)
    {
        Items[selectedIndex].ItemQuantity -= _sellNum;
        ModifyListItem();
    }

    /// <summary>
    /// Finds the selected row by its padded name under Grid. It redraws the row while quantity is
    /// above zero; otherwise it removes the row, clears the selection and frees one slot in the
    /// label.
    /// </summary>
    void ModifyListItem()
    {
		string tempIdx = selectedIndex.ToString();
        tempIdx = tempIdx.PadLeft(4,'0');
        if(Items[selectedIndex].ItemQuantity > 0)
        {
            Grid.transform.FindChild("item"+ tempIdx).GetComponent<Item_ItemStage>().setData(Items[selectedIndex]);
        }
        else
        {
            Transform  tempObj = Grid.transform.FindChild("item" + tempIdx);
            tempObj.parent = null;
            Destroy(tempObj.gameObject);
            selectedItem = null;
            selectedIndex = -1;
            Grid.Reposition();
            currentUsedSlot--;
            RefreshSlotLabel();
        }
    }

    /// <summary>
    /// Resets the selection and Items and empties the grid; index is reset by the caller in
    /// OnReceive.
    /// </summary>
    void ClearList()
    {
        selectedIndex = -1;
        Items.Clear();
        selectedItem = null;
        // Destroy is deferred to the end of the frame, so child 0 still exists right after it.
        // Setting its parent to null is what lowers childCount and lets the loop end.
        while (Grid.transform.childCount > 0)
        {
            Object.Destroy(Grid.transform.GetChild(0).gameObject);
            Grid.transform.GetChild(0).parent = null;
        }
    }

    void BuySlotFunc()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy", new object[]
        {
            "_loginKey",            GameSystem.Self.LoginKey,
            "_type",                "6"
        });
    }

    /// <summary>
    /// The first parameter is parsed as the row's position in Items, matching the order rows were
    /// created in OnReceive.
    /// </summary>
    void ItemClickFunc(params string[] param)
    {
        selectedIndex = int.Parse(param[0]);
        selectedItem = Items[selectedIndex];
    }
}
/// <summary>
/// Plain record for one backpack entry, filled from attributes a to i of an Item_List child.
/// </summary>
public class Item
{
	public string ItemCode;
	public string ItemPortrait;
	public string ItemName;
	public string ItemDescripiton;
	public int ItemQuantity;
	public int UnitPrice;
	public string CanUse;
	public string CanSell;
	public string Quality;
}
/// <summary>
/// One reward read from an Item_Use reply and shown by ReInitResult.
/// </summary>
class ResultItem
{
    //物品头像
    public string Portrait;
    //物品名称
    public string Name;
    //获得数量
    public string Num;
    //物品编码
    public string Code;
}
