/*
 * Lists the player's group battle guesses. Start sends BattleGroup_GuessList, and InitStage shows
 * the totals from reply fields 0 and 1, then adds one row for each node of table 2.
 */
using UnityEngine;

public class GroupBattleGuessListStage : StageBase
{
	#region INSPECTOR_FIELD
	public UITexture Texture_Title;
	public UITexture Texture_Total;
	public UITexture Texture_TotalGet;
	public UILabel Label_GuessMoney;
	public UILabel Label_WinMoney;
	public UIGrid Grid;
	#endregion
	#region MONOBEHAVIOUR_MESSAGE

	void Start ()
	{
		Texture_Title.MakePixelPerfect ();
		Texture_Total.MakePixelPerfect ();
		Texture_TotalGet.MakePixelPerfect ();
		WCFManager.SendToServer (this, "BattleGroup_GuessList", "_loginKey", GameSystem.Self.LoginKey);
	}
	#endregion
	#region PUBLIC_METHOD
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_GuessList":
			InitStage (_result);
			break;
		}
	}
	#endregion
	#region PRIVATE_METHOD

	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		Label_GuessMoney.text = _result.GetValue (0);
		Label_WinMoney.text = _result.GetValue (1);
		int index = 0;
		int count = _result.GetTable (2).ChildNodes.Count;
		// Row attributes b to g and i are read, and d is converted to an int. Convert.ToInt32
		// throws on a value that is not a number.
		foreach (CommonTool.Xml.XmlNode item in _result.GetTable(2)) {
			ListItem_GroupGuess groupGuess = UIManager.InistateGameObject<ListItem_GroupGuess> ("Component/ListItem_GroupGuess", CommonUntils.GetListItemNameByListCount ("ListItem_GroupGuess", index + 1, count), Grid.transform.gameObject);
			groupGuess.SetInfo (item.Attributes["b"].Value, item.Attributes["c"].Value, System.Convert.ToInt32 (item.Attributes["d"].Value), item.Attributes["e"].Value
			                   , item.Attributes["f"].Value, item.Attributes["g"].Value, item.Attributes["i"].Value);
			index ++;
		}
		// Tells the NGUI grid to lay out the rows it just received.
		Grid.repositionNow = true;
	}
	#endregion
	#region EVENT_HANDLER

	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case "Button_Back":
			UIManager.Back ();
			break;
		}
	}

	#endregion
}
