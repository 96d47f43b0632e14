/*
 * Shows one elite stage row and, when clicked, stores its map and stage on GameSystem.Self before
 * calling OnSwitchMap. setData takes positional strings; either of two sentinel values in the
 * first slot shows only a placeholder message instead.
 */
using UnityEngine;

public class Item_ShardMethod : StageBase
{
	public UILabel Label_ChapterName;
	public UILabel Label_MissionName;
	public UILabel Label_ShardCount;
	public UILabel Label_BattleTicket;
	public UISprite Sprite_BgOuter;
	public UISprite Sprite_Star;
	
	public DelegateButtonSureClick OnSwitchMap;
	
	private const string NONE_SHARDMARKET = "NONE_SHARDMARKET";
	private const string NONE_ACTIVITY = "NONE_ACTIVITY";
	
	private string mapIndex;
	private string stageIndex;
	private bool canFight = true;//是否可战斗（用于碎片不足的关卡）	
	
	// Use this for initialization
	void Start () {	

	}
	
	/// <summary>
	/// For a normal row: [0] map number, [1] text shown in brackets, [2] mission name, [3] shard
	/// count, [4] "0" when the stage cannot be fought, [5] stage index.
	/// </summary>
	public void setData(params string[] param)
	{
		if(param[0] == NONE_SHARDMARKET)
		{
			Label_ChapterName.text = "[fee187]" + LanguageManager.GetLanguage("300,273") + "[-]";
		}
		else if(param[0] == NONE_ACTIVITY)
		{
			Label_ChapterName.text = "[fee187]" + LanguageManager.GetLanguage("300,274") + "[-]";
		}
		else
		{
			Sprite_Star.gameObject.SetActive(true);
			
			Label_ChapterName.text = NumToChinese(param[0]) + "(" + param[1] + ")";
			Label_MissionName.text = param[2];
			mapIndex = param[0];
			stageIndex = param[5];
			
			if(param[4] == "0")
			{
				// Rows that cannot be fought are dimmed to about one third brightness and ignore
				// clicks.
				canFight = false;
				Sprite_BgOuter.color = new Color(0.32f,0.32f,0.32f);
				Label_ShardCount.text = "[ff0000]" + LanguageManager.GetLanguage("300,224") + "[-]";
			}
			else
			{
				Label_ShardCount.text = "[fee187]" + 
					LanguageManager.GetLanguage("200,147") + ":[-]"+param[3];
			}
		}
	}
	
	private void OnClickFunction()
	{
		if(!canFight)        //判断是否足够的碎片
			return;   
		
		// Both values are written before OnSwitchMap runs, so the handler sees the new selection.
		GameSystem.Self.maps.CurrentEliteMap = mapIndex;
		GameSystem.Self.mapLevels.CurrentEliteNo = stageIndex;
		
		if(OnSwitchMap != null)
		{
			OnSwitchMap();
		}
	}
	
	
	
	private string NumToChinese(string _num)
	{
		// Map numbers 1 to 13 map to language keys; any other value, such as "14", gives an empty
		// chapter prefix.
		switch(_num)
		{
		case "1":return LanguageManager.GetLanguage("200,050");
		case "2":return LanguageManager.GetLanguage("200,051");
		case "3":return LanguageManager.GetLanguage("200,052");
		case "4":return LanguageManager.GetLanguage("200,053");
		case "5":return LanguageManager.GetLanguage("200,054");
		case "6":return LanguageManager.GetLanguage("200,055");
		case "7":return LanguageManager.GetLanguage("200,056");
		case "8":return LanguageManager.GetLanguage("200,057");
		case "9":return LanguageManager.GetLanguage("200,058");
		case "10":return LanguageManager.GetLanguage("200,059");
		case "11":return LanguageManager.GetLanguage("200,060");
		case "12":return LanguageManager.GetLanguage("200,212");
		case "13":return LanguageManager.GetLanguage("200,247");
	default:
		return string.Empty;
		}
	}
	
}
