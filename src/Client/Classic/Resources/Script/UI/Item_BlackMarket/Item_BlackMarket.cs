/*
 * A black-market list row that shows a good's name, contribution cost and remaining purchases. It
 * adds a clickable head icon that opens the card detail window. On a row click it highlights
 * itself and passes its good to ButtonSureClick.
 */
using UnityEngine;

public class ListItem_BlackMarket : ListItemBase {

	//按钮单击事件委托
	public event DelegateSureClick ButtonSureClick;

	//名字
	public UILabel Label_Name;
	//军团贡献
	public UILabel Label_Contri;
	//剩余次数
	public UILabel Label_LeftTimes;

	//每一件商品信息
	private BMGood goodData;

	// Use this for initialization
	void Start () {
	
	}
	
	public void InitUI(BMGood _bmGood){
		goodData = _bmGood;

		Label_Name.text = "[ffc100]" + _bmGood.Name;
		Label_Contri.text = LanguageManager.GetLanguage ("200,186") + _bmGood.Contribution + LanguageManager.GetLanguage ("200,146");
		Label_LeftTimes.text = "[ffc100]" + LanguageManager.GetLanguage ("200,147") + "： " + _bmGood.LeftTimes;

		HeadScript HeadScript = UIManager.InistateGameObject<HeadScript>("Component/Head","IconItem",this.gameObject,new Vector3(-329.1f,101.2f,-1f),Vector3.one);
		// UIDragPanelContents lets drags that start on the icon scroll the surrounding NGUI panel.
		UIDragPanelContents contents = HeadScript.gameObject.AddComponent<UIDragPanelContents>();

		HeadScript.CardCode = _bmGood.Code;

		AssetBundleUntils.LoadHeadTexture(_bmGood.Code , HeadScript.Texture_Icon);

		HeadScript.GameObjectClickEvent += HeroItem_Click;
	}


	void HeroItem_Click(GameObject _sender){
		Item_CardBase itemCard = _sender.GetComponent<Item_CardBase>();
		if (itemCard == null)
			return;
		string cardCode = itemCard.CardCode;
		if (!string.IsNullOrEmpty (cardCode)) {
			
			// The card window is opened with the LegionBlaketMarketStage object found by name, and
			// the same object is passed again when the window is hidden.
			GameObject goStage = GameObject.Find ("LegionBlaketMarketStage");
			
			CardStage _heroStage = UIManager.ShowWindow<CardStage> ("CardStage",goStage);
			_heroStage.CardCode = cardCode;
			_heroStage.gameObject.transform.localPosition = new Vector3 (0f, 0f, -300f);
			_heroStage.ButtonReturnClick += delegate {
				UIManager.HideWindow("CardStage", goStage);
			};
		}
	}


	public override void Button_OnClick_Item ()
	{
		// Every object tagged ListBg must have a UISprite. All of them are reset to the unselected
		// sprite before this row's own background is set.
		bgArry = GameObject.FindGameObjectsWithTag("ListBg");
		foreach (GameObject _bgObj in bgArry)
		{
			UISprite _uiSprite = (UISprite) _bgObj.GetComponent("UISprite");
			_uiSprite.spriteName = "Market_000";
		}
			
		Sprite_OutBg.spriteName = "Market_001";
		// Nothing is raised until InitUI has stored a good.
		if (ButtonSureClick != null && goodData != null){
			ButtonSureClick(goodData);
		}
	}


	//处理按钮单击事件委托
	public delegate void DelegateSureClick (BMGood _vo);
}
