/// <summary>
/// Fills a tip card from a PlayerCard: stars, name and level labels, the kit on a child
/// ItemKitScript if one exists, and a title logo picked from the first four characters of the card
/// code. That code must have at least four characters, and an unmatched prefix gives an empty
/// sprite name.
/// </summary>
public class Item_TipsMethodWar : Item_CardBase
{
	public UISprite Sprite_StarOne;
	public UISprite Sprite_StarTwo;
	public UISprite Sprite_StarThree;
	public UISprite Sprite_StarFour;
	public UISprite Sprite_StarFive;

	public UISprite Sprite_Title;

	public UILabel Label_Name;
	public UILabel Label_Lev;

	public UISprite Sprite_Tips;

	public override void SetInfo(PlayerCard _kit){
		PlayerHeroCard = _kit;
		// int.Parse throws on a non-numeric StarLv. The checks below only switch stars off, so a
		// StarLv of 3 hides the fourth and fifth stars and leaves the others as they were.
		int startNum = int.Parse(_kit.StarLv);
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

		Label_Name.text = _kit.Name;
		Label_Lev.text = _kit.Level.ToString();

		var kit = this.GetComponentInChildren<ItemKitScript>();
		if (kit != null) {
			kit.Init(System.Convert.ToInt32(_kit.StarLv), _kit.Code);
		}

		Sprite_Title.spriteName = GetLogoSpriteNameByCode (_kit.Code);
	}

	string GetLogoSpriteNameByCode(string _code) {
		string heroCode = _code.Substring (0, 4);

		switch (heroCode) {
		case "8201": 
			return "Logo_Fire";
		case "8202": 
			return "Logo_Water";
		case "8204": 
			return "Logo_Earth";
		case "8203": 
			return "Logo_Wind";
		}

		return string.Empty;
	}
}
