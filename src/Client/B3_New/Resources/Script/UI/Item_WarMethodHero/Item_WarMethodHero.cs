/*
 * Draws a hero card in a battle formation view and opens its detail window on click. Either
 * SetInfo overload fills the stars, background, name, order, capped HP and attack numbers, the
 * small card art and a country badge. One overload takes raw values; the other takes a PlayerCard,
 * which it keeps in PlayerHeroCard. Clicking pauses the fight, looks the card up by the instance
 * ID in the sender's name, and shows a CardStage that resumes the fight on return.
 */
using UnityEngine;

public class Item_WarMethodHero : Item_CardBase
{
	public UISprite Sprite_StarOne;
	public UISprite Sprite_StarTwo;
	public UISprite Sprite_StarThree;
	public UISprite Sprite_StarFour;
	public UISprite Sprite_StarFive;

	//显示名
	public UITexture Sprite_Title;

	//幕僚
	public UISprite Sprite_Advicer;
	public UISprite Sprite_Bg;

	//支援中 
	public UITexture Sprite_isHelp;

	public UILabel Label_Level;
	public UILabel Label_Name;
	public UILabel Label_Order;

	public UITexture Texture_HeroIcon;

	public GameObject Skill_Word;

	public NumberScript HP_Script;
	public NumberScript ATK_Script;

	//新手标记
	public GameObject Newer;

	public void SetInfo(int starCount, string name, int lv, int hp, int attack,string heroIcon,string country,int _order) {
		// Stars are only switched off here. A count of 3 hides the fourth and fifth stars, and a
		// count of 0 or less hides all five.
		int startNum = starCount;
		if(startNum < 5) {
			Sprite_StarFive.gameObject.SetActive(false);
		}
		if (startNum < 4) {
			Sprite_StarFour.gameObject.SetActive(false);
		}
		if (startNum < 3) {
			Sprite_StarThree.gameObject.SetActive (false);
		}
		if (startNum < 2) {
			Sprite_StarTwo.gameObject.SetActive (false);
		}
		if (startNum < 1) {
			Sprite_StarOne.gameObject.SetActive (false);
		}
		Sprite_Bg.spriteName = "Small_" + starCount.ToString();
		Label_Name.text = name;
		if (Label_Order != null) {
			Label_Order.text = _order.ToString ();
		}
		// Negative HP is shown as question marks and anything above 9999 as 9999+, so 12000 reads
		// hp：9999+. Attack has only the upper cap.
		HP_Script.NumberShow = "hp：" + (hp < 0?"？？？？":(hp > 9999?"9999+":hp.ToString() ));
		ATK_Script.NumberShow = "at：" + (attack > 9999?"9999+":attack.ToString ());

		if (Label_Level != null) {
			Label_Level.text = lv.ToString ();
		}
		Texture_HeroIcon.name = heroIcon;
		AssetBundleUntils.LoadSmallCardTexture(CardResourceManager.GetCardResource(heroIcon),Texture_HeroIcon);

		// Convert.ToInt32 throws on a non-numeric country string.
		SetCountryTexture (System.Convert.ToInt32( country));

	}
	/// <summary>
	/// Unlike the other overload, this one writes Label_Level and Label_Order without null checks,
	/// so both must be assigned.
	/// </summary>
	public override void SetInfo(PlayerCard _playerHero){

		PlayerHeroCard = _playerHero;

		Label_Level.text = _playerHero.Level.ToString ();
		int startNum = int.Parse(_playerHero.StarLv);
		if(startNum < 5) {
			Sprite_StarFive.gameObject.SetActive(false);
		}
		if (startNum < 4) {
			Sprite_StarFour.gameObject.SetActive(false);
		}
		if (startNum < 3) {
			Sprite_StarThree.gameObject.SetActive (false);
		}
		if (startNum < 2) {
			Sprite_StarTwo.gameObject.SetActive (false);
		}
		if (startNum < 1) {
			Sprite_StarOne.gameObject.SetActive (false);
		}
		Sprite_Bg.spriteName = "Small_" + startNum.ToString();
		Label_Name.text = _playerHero.Name;
		Label_Order.text = _playerHero.Orders.ToString ();
		HP_Script.NumberShow = "hp：" + (_playerHero.HP > 9999?"9999+":_playerHero.HP.ToString());
		ATK_Script.NumberShow = "at：" + (_playerHero.Attack > 9999?"9999+":_playerHero.Attack.ToString());

		Texture_HeroIcon.name = _playerHero.Code ;
		AssetBundleUntils.LoadSmallCardTexture(CardResourceManager.GetCardResource(_playerHero.Code),Texture_HeroIcon);


		SetCountryTexture (System.Convert.ToInt32( _playerHero.CountryCode));
		
	}

	/// <summary>
	/// Unknown codes fall through to default and leave the current title texture in place.
	/// </summary>
	void SetCountryTexture(int countryCode) {
		switch (countryCode) {
		case 70000002:
			Sprite_Title.mainTexture = Resources.Load ("Texture/icon/wu_Small") as Texture;
			break;
		case 70000003:
			Sprite_Title.mainTexture = Resources.Load ("Texture/icon/wei_Small") as Texture;
			break;
		case 70000001:
			Sprite_Title.mainTexture = Resources.Load ("Texture/icon/shu_Small") as Texture;
			break;
		case 70000004:
			Sprite_Title.mainTexture = Resources.Load ("Texture/icon/qun_Small") as Texture;
			break;
		default:
			break;
		}
	}


	public void OnClickFunction(GameObject _sender){

		if (GameFight.Stage.IsNewerFight) {
			return;
		}

		// Group IDs 100 to 199 give 1 under integer division, so they block the detail window, as
		// a tutorial fight does.
		if (UI.CurrentGroupID / 100 == 1) {
			return;
		}

		GameFight.Status = 0;
		GameFight.Stage.gameObject.SetActive(false);

		// The sender's name must contain a colon, and the text after the first colon is the fight
		// instance ID.
		string[] instanceIDStrs = _sender.name.Split(':');
		string instanceID = instanceIDStrs[1];

		FightUI fightUI = GameFight.GetFightUI(instanceID);
		// If no fight UI matches, the pause is undone and no window opens.
		if (fightUI == null) {
			GameFight.Stage.gameObject.SetActive(true);
			GameFight.Status = 1;
			return;
		}

		CardStage _cardStage = UIManager.ShowWindow<CardStage> ("CardStage", null, "Stages/");
		_cardStage.IsStart = false;
		_cardStage.Init (fightUI.PlayerCard);
		_cardStage.gameObject.transform.localPosition = new Vector3(0f,0f,-500f);		
		// Returning destroys the card window at once and resumes the fight by restoring Status and
		// the stage.
		_cardStage.ButtonReturnClick += delegate {
			DestroyImmediate (_cardStage.gameObject);
			GameFight.Stage.gameObject.SetActive(true);
			GameFight.Status = 1;
		};

	}

	public override void OnSelected (GameObject obj)
	{
		// In groups 1503 and 1605, selection only passes to the base class when the object carries
		// at least two UIButtonMessage components.
		if (UI.CurrentGroupID == 1503 || UI.CurrentGroupID == 1605) {
			var buttons = obj.GetComponents<UIButtonMessage>();
			if(buttons.Length < 2)
			return;
		}

		base.OnSelected (obj);
	}

	// Use this for initialization
	void Start()
	{

	}

	public float getPositionX(){
		return transform.position.x;
	}

	public void setHelpCard(){
		Sprite_isHelp.gameObject.SetActive (true);
	}
		
}
