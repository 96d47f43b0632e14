/*
 * Shows the hall of fame: each hero card with its stats and whether the player owns it. Init
 * requests Card_HallofFame. OnReceive clears heroOfFrameList and parses each row into a
 * HallOfFrame. CreateMainUI then builds the grid, counts owned heroes and removes the mask.
 */
using UnityEngine;
using CommonTool.Xml;

public class GameStarHallStage : StageBase
{
	public UIGrid Grid_List;

	private HeroOfFrameCollection heroOfFrameList = new HeroOfFrameCollection(1);

	public UILabel Label_HerosOwn;
	public UILabel Label_StarHallTitle;

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		Label_StarHallTitle.text = LanguageManager.GetLanguage ("300,046");
		WCFManager.SendToServer(this, "Card_HallofFame", new object[] {
			"_loginKey"		,	GameSystem.Self.LoginKey	,
		});
	}

	void OnClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Button_Back":
				UIManager.Back();
				break;
			default:
				break;
		}
	}

	public override void Back()
	{
		UIManager.Back();
	}

	private void CreateMainUI()
	{
		UIManager.ClearChildren(Grid_List);
		int index = 0;
		int _herosOwn = 0;
		foreach (HallOfFrame _heroOfFrame in heroOfFrameList)
		{
		    // index is raised before use, so item names use one-based positions against the full
		    // count.
		    index++;
			ListItem_GameStarHall _item = UIManager.InistateGameObject<ListItem_GameStarHall>("Component/ListItem_GameStarHall", CommonUntils.GetListItemNameByListCount("ListItem_GameStarHall", index, heroOfFrameList.Count), Grid_List, Vector3.zero, Vector3.one);
			_item.InitUI(_heroOfFrame);
			if (_heroOfFrame.IsGet)
				_herosOwn++;
		}
		// Shows owned over total with a leading space, so 3 owned out of 10 gives " 3/10".
		Label_HerosOwn.text  =" " +_herosOwn+"/"+heroOfFrameList.Count;
		Grid_List.Reposition();
		GameMask.DestoryMask();
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		base.OnReceive(_method, _result);
		switch (_method)
		{
			case "Card_HallofFame":
				// The list is cleared before the empty check, so an empty reply leaves the list
				// empty while the grid keeps its previous rows.
				heroOfFrameList.RemoveAll();
				XmlNode _heroData = _result.GetTable(0);
				if (_heroData.ChildNodes.Count == 0)
				{
					return;
				}
				HallOfFrame _hero = null;
				foreach (XmlNode _item in _heroData)
				{
					_hero = new HallOfFrame();
					// Attributes a to k map in order to code, star, country, attack, soldier
					// forces, skill name, origin, owned flag, name, total exp and open flag. The
					// flags are true only for "1".
					_hero.Code = _item.Attributes["a"].Value;
					_hero.Star = System.Convert.ToInt32(_item.Attributes["b"].Value);
					_hero.Country = _item.Attributes["c"].Value;
					_hero.Attack = System.Convert.ToInt32(_item.Attributes["d"].Value);
					_hero.SoldierForces = System.Convert.ToInt32(_item.Attributes["e"].Value);
					_hero.SkillName = _item.Attributes["f"].Value;
					_hero.HeroFrom = _item.Attributes["g"].Value;
					_hero.IsGet = _item.Attributes["h"].Value == "1" ? true : false;
					_hero.Name = _item.Attributes["i"].Value;
					_hero.TotalExp = System.Convert.ToInt32(_item.Attributes["j"].Value);
					_hero.IsOpen = _item.Attributes["k"].Value == "1"?true:false;
					heroOfFrameList.Add(_hero);
				}
				CreateMainUI();
				break;
			default:
				break;
		}
	}
}
