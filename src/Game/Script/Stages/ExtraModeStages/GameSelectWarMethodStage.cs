/*
 * Shows one row per hero group and returns to GameWarMethodStage on back. InitUI instantiates an
 * Item_Select per group and names it by its zero-based index. It labels the row with the one-based
 * number placed between two localised strings, so index 2 shows number 3.
 */
using UnityEngine;

public class GameSelectWarMethodStage : StageBase 
{
	public UIGrid Grid_Select;

	void Start()
	{
		InitNewerInfo();
		InitUI();
	}

	private void InitUI()
	{
		int _heroGroupsCount = GameSystem.Self.HeroGroups.Count;
		GameObject _itemObj = null;
		for (int _i = 0; _i < _heroGroupsCount; _i++)
		{
			// The item is instantiated directly rather than through UIManager, so parent, name,
			// position and scale are set by hand.
			_itemObj = (GameObject)Instantiate(Resources.Load("Component/Item_Select"));
			_itemObj.transform.parent = Grid_Select.transform;
			_itemObj.name = _i.ToString();
			_itemObj.transform.localPosition = Vector3.zero;
			_itemObj.transform.localScale = Vector3.one;
			Item_SelectCardInWarMethod _item = _itemObj.GetComponent<Item_SelectCardInWarMethod>();
			_item.Label_Content.text = LanguageManager.GetLanguage("200,037") + (_i + 1) + LanguageManager.GetLanguage("200,038");
		}
		Grid_Select.Reposition();
		GameMask.DestoryMask();
	}

	void OnClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Button_Back":
				Back();
				break;
			default:
				break;
		}
	}

	public override void Back()
	{
		UIManager.Change("GameWarMethodStage", gameObject, false);
	}
}
