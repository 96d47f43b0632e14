/*
 * Drives the backpack's shard page. It loads shard entries page by page, appends a grid row for
 * each, and lets the selected shard be summoned or sold, opens a method window for it, or raises
 * the slot count. Rows are named "shard" plus a four-digit index that keeps counting across pages.
 * That index is also the entry's position in shards, so clicks, sells and merges find both by
 * selectedIndex. Summoning runs from the merge window to StartMerge, then through the merge
 * animation to MergeFinished and ScaleFinished, which opens the card view for the new card.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonTool.Xml;

public class BackpackShardStage : StageBase {
    #region Component
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public UILabel Label_ShardBtn;
    public UILabel Label_ItemBtn;
    public UILabel Label_Dummy;
    public UILabel Label_SoulSlot;
    public UITexture Texture_SummonBtn;
    public UITexture Texture_SacrificeBtn;
    public UITexture Texture_SellBtn;
    public UITexture Texture_MethodBtn; 
    #endregion
    #region Variable

    /// <summary>
    /// Grows with every loaded page. Entries whose count reaches zero stay here after their row is
    /// removed, keeping indices aligned with row names.
    /// </summary>
    private List<Shard> shards;
    private Shard selectedShard;
    /// <summary>
    /// Card code from the last merge, kept until ScaleFinished opens the card view for it.
    /// </summary>
    private string mergeCardCode;
    /// <summary>
    /// -1 means nothing is selected; the summon, sell and method buttons check for it.
    /// </summary>
    private int selectedIndex = -1;
    private Window_ShardMerge window_ShardMerge;
    private Window_SellShard window_SellShard;
    private Window_ShardMethod window_ShardMethod;
    private MergeAnimation window_Anime;
    private string currentMaxSlot;
    private int currentUsedSlot;
    private bool isStart;
    /// <summary>
    /// Next row number. OnReceive never resets it, so with 20 rows on page 0 the next page starts
    /// at "shard0020".
    /// </summary>
    private int index;
    #endregion

    // Use this for initialization
    void Start()
    {
        shards = new List<Shard>();
        Label_ShardBtn.text = LanguageManager.GetLanguage("300,215");
        Label_ItemBtn.text = LanguageManager.GetLanguage("300,216");
        Label_Dummy.text = LanguageManager.GetLanguage("300,237");
        if (!LanguageManager.IsCn)
        {
            Texture_SummonBtn.MakePixelPerfect();
            Texture_SacrificeBtn.MakePixelPerfect();
            Texture_SellBtn.MakePixelPerfect();
        }

        DraggablePanel.specalType = 2;
        // When the panel reaches a new page, the mask is raised and that page is requested;
        // OnReceive appends the reply.
        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (int pageIndex) =>
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "Shard_List", new object[]
            {
                "_loginKey",            GameSystem.Self.LoginKey,
                "_page",                pageIndex.ToString()
            });
        };
        // The first request always asks for page "0".
        WCFManager.SendToServer(this, "Shard_List", new object[]
		{ 
			"_loginKey", 			GameSystem.Self.LoginKey,
            "_page",                "0"
		});
        GameMask.DestoryMask();
	}
    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "SummonBtn":
                {
                    if (selectedIndex == -1)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,212"));
                        return;
                    }
                    // Summoning needs at least needShard pieces and enough gold for moneyCost;
                    // each failed check shows its own prompt and stops.
                    if (selectedShard.currentShard < selectedShard.needShard)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,213"));
                        return;
                    }
                    if (selectedShard.moneyCost > GameSystem.Self.Gold)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,156"));
                        return;
                    }
                    // The merge window gets the selected shard and calls StartMerge when it
                    // finishes.
                    window_ShardMerge = UIManager.ShowWindow<Window_ShardMerge>("Window_ShardMerge");
                    window_ShardMerge.OnMergeFinished += StartMerge;
                    window_ShardMerge.shard = selectedShard;
                }
                break;
            case "SacrificeBtn":
                {
                    UIManager.Change("SacrificeStage", this.gameObject,true);
                }
                break;
            case "SellBtn":
                {
                    if (selectedIndex == -1)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,214"));
                        return;
                    }
                    window_SellShard = UIManager.ShowWindow<Window_SellShard>("Window_SellShard");
                    // SellIt receives the number of pieces sold.
                    window_SellShard.OnSellFunc += SellIt;
                    window_SellShard.setData(new string[]{ 
                        selectedShard.portrait,
                        selectedShard.cardName,
                        selectedShard.currentShard.ToString(),
                        selectedShard.unitPrice.ToString(),
                        selectedShard.itemCode,
                        (0).ToString(),
                        });
                    break;
                }
            case "MethodBtn":
                {
                    if (selectedIndex == -1)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,233"));
                        return;
                    }
                    window_ShardMethod = UIManager.ShowWindow<Window_ShardMethod>("window_ShardMethod");
                    window_ShardMethod.setData(new string[]{
                        selectedShard.cardCode,
                        selectedShard.cardName
                    });
                    // The window's click switches to the elite mission stage.
                    window_ShardMethod.OnClick += SwitchToEliteMission;
                    break;
                }
            case "EnlargeBtn":
                // Asks for the price of slot type "7"; the reply offers either the purchase or the
                // recharge stage.
                WCFManager.SendToServer(this, "Player_Attr_Price", new object[]
                {
                    "_loginKey",        GameSystem.Self.LoginKey,
                    "_type",            "7"
                });
                break;
            case "ItemBtn":
                UIManager.Change("BackpackItemStage", gameObject, false);
                break;
            case "ReturnBtn":
                UIManager.Back();
                break;
        }
    }

    void SwitchToEliteMission()
    {
        UIManager.Change("EliteMissionStage",gameObject,false);
    }
    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Shard_List")
        {
            GameMask.DestoryMask();

            // An empty page sets IsEmpty on the panel extension; the slot values below are still
            // read.
            if (_result.GetTable(0).ChildNodes.Count == 0)
            {
                DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
            }

			XmlNode node = _result.GetTable(0);
			
			foreach(XmlNode child in node)
			{
				Shard _shard = new Shard();
				// Attributes a to k fill the Shard fields; e, g, h, i and j must be integers for
				// int.Parse.
				_shard.cardCode = child.Attributes["a"].Value;
				_shard.portrait = child.Attributes["b"].Value;
				_shard.cardName = child.Attributes["c"].Value;
				_shard.skill = child.Attributes["d"].Value;
				_shard.star = int.Parse(child.Attributes["e"].Value);
				_shard.country = child.Attributes["f"].Value;
				_shard.currentShard = int.Parse(child.Attributes["g"].Value);
				_shard.needShard = int.Parse(child.Attributes["h"].Value);
				_shard.moneyCost = int.Parse(child.Attributes["i"].Value);
                _shard.unitPrice = int.Parse(child.Attributes["j"].Value);
                _shard.itemCode = child.Attributes["k"].Value;
				shards.Add(_shard);
				
				GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Component/Item_ShardStage"));
                string tempIdx = index.ToString();
                // For example, index 12 gives "shard0012"; ModifyListItem finds the row by this
                // name.
                obj.name = "shard" + tempIdx.PadLeft(4, '0');
                obj.transform.parent = Grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				Item_ShardStage shardItem = obj.GetComponent<Item_ShardStage>();
				shardItem.OnClickEvent += ListItemClicked;
				shardItem.setData(_shard);
                index++;
            }
            // Used and max slots are the reply's second and third values, not a count of rows.
            currentUsedSlot = int.Parse(_result.GetValue(1));
            currentMaxSlot = _result.GetValue(2);
            RefreshSlot();
            Grid.Reposition();
            if (!isStart)
            {
                DraggablePanel.ResetPosition();
            }
            isStart = true;
        }
        else if (_method == "Player_Attr_Price")
        {
            string price = string.Empty;
            foreach (XmlNode child in _result.GetTable(0))
            {
                // Picks the price row for type 7, the type sent in the request.
                if (child.Attributes["a"].Value == 7.ToString())
                {
                    price = child.Attributes["b"].Value;
                    break;
                }
            }
            if (int.Parse(price) > GameSystem.Self.Money)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,251"),
                    ButtonNum.TwoButton, () =>
                    {
                        //打开钻石充值
                        UIManager.Change("GameRechargeStage", this.gameObject, true);
                    }, LanguageManager.GetLanguage("200,014"),
                    LanguageManager.GetLanguage("200,093"), false);
               return;
            }
            // Confirming calls BuySoulSlot, which sends Player_Attr_Buy with the same type.
            UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,239"), price), ButtonNum.TwoButton,
                BuySoulSlot, LanguageManager.GetLanguage("300,252"), LanguageManager.GetLanguage("200,093"), false);
        }
        else if (_method == "Player_Attr_Buy")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,111"));
            // Raises the local maximum by five, e.g. "40" becomes "45".
            this.currentMaxSlot = (int.Parse(currentMaxSlot) + 5).ToString();
            RefreshSlot();
        }
    }

    /// <summary>
    /// Same colouring as the item page: the count turns red once used reaches max, e.g. 40/40.
    /// </summary>
    private void RefreshSlot()
    {
        if (currentUsedSlot < int.Parse(this.currentMaxSlot))
        {
            this.Label_SoulSlot.text = "[ffff00]" + LanguageManager.GetLanguage("300,238") + "[-]" + currentUsedSlot + "/" + this.currentMaxSlot;
        }
        else
        {
            this.Label_SoulSlot.text = "[ffff00]" + LanguageManager.GetLanguage("300,238") + "[-][ff0000]" + currentUsedSlot + "/" + this.currentMaxSlot + "[-]";
        }
    }

    void BuySoulSlot()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy", new object[]
        {
            "_loginKey",            GameSystem.Self.LoginKey,
            "_type",                "7"
        });
    }

    void ListItemClicked(params string[] param)
    {
        // The first parameter is read as the entry's position in shards.
        selectedIndex = int.Parse(param[0]);
        selectedShard = shards[selectedIndex];
    }

    void SellIt(int _sellNum)
    {
        // Lowers the local piece count by the amount sold.
        shards[selectedIndex].currentShard -= _sellNum;
        ModifyListItem();
    }
    /// <summary>
    /// Plays the merge animation for cardID and pays for the merge locally. For example, 35 pieces
    /// with need 30 leave 5 and the row is redrawn, while exactly 30 leaves 0 and the row is
    /// removed.
    /// </summary>
    void StartMerge(string cardID, string UID)
    {
        window_Anime = UIManager.ShowWindow<MergeAnimation>("MergeAnimation", null, "effect/");
        window_Anime.transform.localPosition = Vector3.zero;
        mergeCardCode = cardID;
        window_Anime.InitCard(cardID,new UITweener.OnFinished(MergeFinished));
        shards[selectedIndex].currentShard -= shards[selectedIndex].needShard;
        GameSystem.Self.Gold -= shards[selectedIndex].moneyCost;
        ModifyListItem();
        // Gold has changed, so every row refreshes its gold colour.
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Grid.transform.GetChild(i).GetComponent<Item_ShardStage>().RefreshGoldColor();
        }
    }

    void ModifyListItem()
    {
		string tempIdx = selectedIndex.ToString();
        tempIdx = tempIdx.PadLeft(4, '0');
        if (shards[selectedIndex].currentShard > 0)
        {
            Grid.transform.FindChild("shard"+tempIdx).GetComponent<Item_ShardStage>().setData(shards[selectedIndex]);
        }
        else
        {
            Transform tempObj = Grid.transform.FindChild("shard" + tempIdx);
            tempObj.parent = null;
            Destroy(tempObj.gameObject);
            selectedShard = null;
            selectedIndex = -1;
            Grid.Reposition();
            currentUsedSlot--;
            RefreshSlot();
        }
    }

    /// <summary>
    /// Resets the list, selection and row counter and empties the grid.
    /// </summary>
    void ClearList()
    {
        shards.Clear();
        selectedShard = null;
        selectedIndex = -1;
        index = 0;
        while (Grid.transform.childCount > 0)
        {
            // Destroy is deferred, so the detach on the next line is what shrinks childCount and
            // ends the loop.
            Object.Destroy(Grid.transform.GetChild(0).gameObject);
            Grid.transform.GetChild(0).parent = null;
        }
    }

    /// <summary>
    /// Runs when the animation tween ends; the card view opens half a second later in
    /// ScaleFinished.
    /// </summary>
    void MergeFinished(UITweener tweener)
    {
        Invoke("ScaleFinished",0.5f);
    }

    void ScaleFinished()
    {
        UICamera _cameraCache = UnityEngine.Camera.main.GetComponent<UICamera>();
        // Touch is turned back on for the main UI camera, and the CameraFX camera is moved back to
        // the origin before the animation objects are destroyed.
        _cameraCache.useTouch = true;
        GameObject.Find("CameraFX").GetComponent<Camera>().transform.localPosition = Vector3.zero;

        Destroy(window_Anime.gameObject);
        Destroy(GameObject.Find("MergeAnimeCard"));

        // Opens the card view for the merged card; its return button only hides the view, leaving
        // this stage in place.
        CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", this.gameObject,"Stages/");

        cardStage.CardCode = mergeCardCode;
        cardStage.ButtonReturnClick += () =>
        {
            UIManager.HideWindow("CardStage", this.gameObject);
        };
        // Cancels any invokes still pending on this stage.
        CancelInvoke();
    }
}
/// <summary>
/// One shard entry from a Shard_List reply; currentShard, needShard and moneyCost drive the summon
/// checks.
/// </summary>
public class Shard
{
    public string cardName;
	public string cardCode;
    public string itemCode;
	public string portrait;
	public string country;
	public int needShard;
	public int currentShard;
	public int moneyCost;
	public int star;
	public int unitPrice;
	public string skill;
}
