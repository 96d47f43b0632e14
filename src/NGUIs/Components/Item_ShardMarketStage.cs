/*
 * Shows one shard-shop item: a card portrait or a prop icon, country, description, price or
 * discount, and bought state. setData reads positional strings; the icon is created only on the
 * first call, and later calls reuse it. Clicking the row makes it the only selected sibling and
 * reports its number; clicking the icon opens either CardStage or Window_ItemInfo.
 */
using UnityEngine;

public class Item_ShardMarketStage : StageBase
{

	public event ListItemClick OnClickEvent;
	[HideInInspector]
	public bool IsSelected
	{
		get
		{
			return _isSelected;
		}
		set
		{
			_isSelected = value;
			if (_isSelected)
				Sprite_BgOuter.spriteName = "select_select";
			else
				Sprite_BgOuter.spriteName = "select_normal";
		}
	}
	
	public UISprite Sprite_BgOuter;
	public UITexture Texture_Portrait;
	public UITexture Texture_DiscountIcon;
	public UITexture Texture_HasBoughtIcon;
	public UITexture Texture_ShardIcon;
	public UITexture Texture_Country;
	public UILabel Label_ItemName;
	public UILabel Label_ItemDescription;
	public UILabel Label_ItemPrice;
	public UILabel Label_DiscountPrice;
	public GameObject Parent;
	
	private HeadScript head;
	private Item_GetFightSpecial headSp;
	private bool _isSelected = false;
	private string code;
	private string name;
	private int starLv;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Slots: [0] code, [1] description text, [2] price, [3] "1" if bought, [4] discount price, [5]
	/// name, [6] language key added after prices, [7] count, [8] country code.
	/// </summary>
	public void setData(params string[] param)
	{
		//添加头像
		if(param[0].IndexOf("800") != -1){
			if(null == head){
				head = UIManager.InistateGameObject<HeadScript>("Component/Head",
				                                                "Head",
				                                                Parent,
				                                                new Vector3(-310,0,-4),
				                                                Vector3.one);
				(head.gameObject).name = "HEAD";
				head.CardCode = param[0];
				AssetBundleUntils.LoadHeadTexture(head.CardCode,head.Texture_Icon);
				
				Texture_ShardIcon.gameObject.SetActive(true);
				
				
				head.GameObjectClickEvent += HeadSelected;
			}
		}
		else{
			if(null == headSp){
				headSp = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial",
				                                                            "IconItem",Parent,
				                                                            new Vector3(-310,0,-4),
				                                                            Vector3.one);
				ItemDropVO _itemVO = new ItemDropVO();
				_itemVO.Code = param[0];
				_itemVO.Type = AwardTypeEnum.Props;
				_itemVO.Name = string.Empty;
				// Props are always shown as three-star; starLv repeats this value for HeadClicked.
				_itemVO.StarLev = 3;
				headSp.InitUI(_itemVO);
				headSp.Head.GetComponent<BoxCollider>().center = new Vector3(0,0,-20);
				headSp.Head.GameObjectClickEvent += HeadClicked;
				
				code = param[0];
				// name here is the private field, which hides the component's own name;
				// HeadClicked passes it to Window_ItemInfo.
				name = param[5];
				starLv = 3;
			}
		}
		
		//添加国家
		switch(param[8]){
		case "70000001":
			Texture_Country.mainTexture = Resources.Load("Texture/icon/shuColor") as Texture;
			break;
		case "70000002":
			Texture_Country.mainTexture = Resources.Load("Texture/icon/wuColor") as Texture;
			break;
		case "70000003":
			Texture_Country.mainTexture = Resources.Load("Texture/icon/weiColor") as Texture;
			break;
		case "70000004":
			Texture_Country.mainTexture = Resources.Load("Texture/icon/qunColor") as Texture;
			break;
		}
		Texture_Country.MakePixelPerfect();
		
		//添加技能
		Label_ItemDescription.text = "[ffed8d]" + LanguageManager.GetLanguage("300,259") + "[-]" + param[1];
		
		//0:没购买   1：购买
		if(param[3] == "1"){
			Texture_HasBoughtIcon.gameObject.SetActive(true);
			
			// Bought items are drawn at 40% brightness, including whichever icon was created.
			Color gray = new Color(0.4f,0.4f,0.4f);
			Sprite_BgOuter.color = gray;
			Texture_Portrait.color = gray;
			if(null != head){
				head.Texture_Icon.color = gray;
			}
			else{
				headSp.Head.Texture_Icon.color = gray;
			}
			
			//添加道具灰显
			if(param[0].IndexOf("800") != -1){
				head.Texture_Icon.color = gray;
			}
			Texture_ShardIcon.color = gray;
			Texture_HasBoughtIcon.MakePixelPerfect();
		}
		
		//折扣价格
		if(param[4] != param[2]){
			Texture_DiscountIcon.gameObject.SetActive(true);
			
			Label_DiscountPrice.pivot = UIWidget.Pivot.Left;
			Label_DiscountPrice.transform.localPosition = new Vector3(-195,-40,-3);
			Label_DiscountPrice.text = LanguageManager.GetLanguage("300,223") + param[4] + 
				LanguageManager.GetLanguage(param[6]);
			Texture_DiscountIcon.MakePixelPerfect();
		}
		else{
			Label_ItemPrice.text = "[ffed8d]" + LanguageManager.GetLanguage("300,234") + "[-]" + param[2] + 
				LanguageManager.GetLanguage(param[6]);
		}
		
		//物品名和数量
		Label_ItemName.text = param[5]+" * "+param[7];
	}
	
	private void HeadSelected(GameObject obj)
	{
		
		CardStage card = UIManager.ShowWindow<CardStage>("CardStage", gameObject, "Stages/");
		card.CardCode = head.CardCode;
		card.ButtonReturnClick += () => {
			UIManager.HideWindow("CardStage", gameObject); };
	}
	
	/// <summary>
	/// Uses code, name and starLv, which are set only in the prop branch of setData.
	/// </summary>
	private void HeadClicked(GameObject obj)
	{
		Window_ItemInfo item = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
		item.SetData(new string[]{code,name,starLv.ToString()});
	}
	
	private void OnClickFunction(GameObject obj)
	{
		
		// Only the first selected sibling is cleared, relying on at most one being selected.
		Item_ShardMarketStage[] arry = obj.transform.parent.GetComponentsInChildren<Item_ShardMarketStage>();
		foreach (Item_ShardMarketStage e in arry)
		{
			if (e.IsSelected)
			{
				e.IsSelected = false;
				break;
			}
		}
		IsSelected = true;

        if (OnClickEvent != null)
        {
			// Drops the first seven characters of the object name and parses the rest as an
			// integer, which also strips leading zeros: a suffix of 012 is reported as 12.
			string item = int.Parse(gameObject.name.Substring(7)).ToString();
            OnClickEvent(item);
        }
	}
}
