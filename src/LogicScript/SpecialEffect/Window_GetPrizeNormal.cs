/*
 * Shows a prize window with gold prizes in fixed slots and card, hero soul and shard drops laid
 * out in a grid all at once. Init runs from Start and builds everything. Card ids are also sent to
 * the server, but the Card_My answer only raises RefreshBtmFunctionUI, because the drop list is
 * built without waiting for it. Clicks on the mask or panel close the window once 0.7 seconds have
 * passed, and ButtonClick notifies the caller.
 */
using UnityEngine;

public class Window_GetPrizeNormal : StageBase
{
	public GameObject Obj_Mask;
	public UITexture Texture_Title;
	public UILabel Label_Close;
	public UILabel Label_SmallTips;
	public GameObject Panel_Gold;
	public UISprite Sprite_TopBg;
	public UISprite Sprite_TopBtm;
	public UIGrid Grid;
	public GameObject Obj_Anchor;
	private int index = 0;
	private int count = 0;
	public SystemGoldPrizeCollection GoldPrizes = new SystemGoldPrizeCollection(1);
	public SystemCardPizeCollection CardPrizes = new SystemCardPizeCollection(1);
	public GameFightResult FightResult = new GameFightResult();
	/// <summary>
	/// Slots for gold prizes, two columns on two rows, filled in order by CreateGoldPrizes.
	/// </summary>
	private Vector3[] goldPositions = new Vector3[] { new Vector3(11f, -50), new Vector3(345f, -50), new Vector3(11f, -125), new Vector3(345f, -125) };
	private ItemPropCollection listProps = new ItemPropCollection();

	public event DelegateButtonSureClick ButtonClick;
	public event DelegateButtonSureClick RefreshBtmFunctionUI;
	void Start()
	{
		// For the first half second the mask's collider is off, so clicks there do not reach
		// OnClickFunction.
		Obj_Mask.GetComponent<BoxCollider>().enabled = false;
		Invoke("SetCanClick", 0.5f);
		Init();
	}
	private void SetCanClick()
	{
		Obj_Mask.GetComponent<BoxCollider>().enabled = true;
	}
	void Update()
	{
	}

	public override void Init()
	{
		if (LanguageManager.IsKorea)
		{
			Texture_Title.MakePixelPerfect();
		}
		Label_Close.text = LanguageManager.GetLanguage("000,006");
		Label_SmallTips.text = LanguageManager.GetLanguage("000,010") + CommonUntils.RandomGetSmallTips();
		InitDragPanel();
	}

	private void InitDragPanel()
	{
		CreateGoldPrizes();
		//GetHeroCard
		CheckHerosGet();
		CreateDropItems();
		// Closing stays blocked until 0.7 seconds, after the mask's collider comes back at 0.5
		// seconds.
		Invoke("SetCanCloseWindow", 0.7f);
	}
    private bool canCloseWindow = false;
    private void SetCanCloseWindow()
    {
        canCloseWindow = true;
    }
	//加载item
	private void CreateDropItems()
	{
		listProps = new ItemPropCollection();
		ItemDropVO item = null;
		foreach (CardPrize card in CardPrizes)
		{
			item = new ItemDropVO();
			item.Code = card.Code;
			item.Name = card.Name;
			item.Type = card.Code.IndexOf("800") != -1 ? AwardTypeEnum.Soul : AwardTypeEnum.Hero;
			item.StarLev = card.Star;
			item.IsNew = card.IsNew;
			listProps.Add(item);
		}
		if (this.FightResult != null)
		{
			if (this.FightResult.HeroSoulCode != string.Empty)
			{
				listProps.Add(new ItemDropVO(AwardTypeEnum.HeroSoul, this.FightResult.HeroSoulCode, this.FightResult.HeroSoulName));
			}
			foreach (HeroShard hs in this.FightResult.HeroShardList)
			{
				listProps.Add(new ItemDropVO(AwardTypeEnum.Props, hs.Code, hs.Name, hs.StarLev, hs.Num, hs.IsWuhun));
			}
		}
		count = listProps.Count;
		// index is reused here only to number the created items.
		index = 0;
		UIManager.ClearChildren(Grid);

		foreach (ItemDropVO drop in listProps)
		{
			Item_GetFightSpecial go = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial",
				CommonUntils.GetListItemNameByListCount("Item_GetFightSpecial", index + 1, count), Grid, new Vector3(0f, 0), Vector3.one);
            // Gives every item a fixed 140 by 140 hit area.
            go.gameObject.GetComponent<BoxCollider>().size = new Vector3(140, 140, 0);
			go.InitUI(drop);
			index++;
		}
		Grid.repositionNow = true;
	}

	//通过卡牌的Id从服务端获得用户指定卡牌的详细信息
	public void CheckHerosGet()
	{
		SystemCardPizeCollection cardPizes = CardPrizes;
		// Builds a comma-separated id list, such as "5,9,12" for three prizes, then masks input
		// until OnReceive runs.
		int count = cardPizes.Count;
		if (count > 0)
		{
			string cardIds = string.Empty;
			int i = 0;
			CardPrize cardPrize;
			while (i < count)
			{
				cardPrize = cardPizes[i];
				if (i == count - 1)
				{
					cardIds += cardPrize.Id;
				}
				else
				{
					cardIds = cardIds + cardPrize.Id + ",";
				}
				i++;
			}
			if (cardIds != string.Empty)
			{
				GameMask.CreateMask();
				WCFManager.SentToCard_MyByIds(this, cardIds);
			}
		}
	}

	private void CreateGoldPrizes()
	{
		Sprite_TopBg.gameObject.SetActive(GoldPrizes.Count > 0);
		// The lower strip shows only from the third prize on, when the second row of slots is
		// used.
		Sprite_TopBtm.gameObject.SetActive(GoldPrizes.Count > 2);
		UIManager.ClearChildren(Panel_Gold);
		int index = 0;
		foreach (GoldPrize p in GoldPrizes)
		{
			Item_GetAward go = UIManager.InistateGameObject<Item_GetAward>("Component/Item_GetAward", "Item_GetAward" + index, Panel_Gold, goldPositions[index], Vector3.one);
			go.InitUI(p.Code, p.Amount.ToString());
			index++;
		}
	}

	private void OnClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Sprite_Mask":
			case "Panel":
				{
                    if (!canCloseWindow)
                        return;
                    CloseWindow();
				}
				break;
			default:
				break;
		}
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		GameMask.DestoryMask();
		base.OnReceive(_method, _result);
		switch (_method)
		{
			case "Card_My":
				{
					if (RefreshBtmFunctionUI != null)
					{
						RefreshBtmFunctionUI();
					}
				}
				break;
			default:
				break;
		}
	}

	private void CloseWindow()
	{
		Destroy(gameObject, 0f);
		if (ButtonClick != null)
		{
			ButtonClick();
		}
	}

	/// <summary>
	/// Matches the UITweener callback signature, so a tween's onFinished can close the window.
	/// </summary>
	private void CloseWindow(UITweener tween)
	{
		CloseWindow();
	}
}
