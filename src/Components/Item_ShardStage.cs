/*
 * Shows one card that can be built from shards: portrait, country, skill, shard progress and gold
 * cost, each coloured by whether the player has enough. Selection is exclusive among the siblings
 * under the clicked object's parent. Clicking the row reports part of the object name through
 * OnClickEvent, and clicking the portrait opens CardStage for that card. RefreshGoldColor
 * recolours only the cost and relies on setData having stored the shard.
 */
using UnityEngine;

public class Item_ShardStage : StageBase
{
	public event ListItemClick OnClickEvent;
	public UISprite Sprite_BgOuter;
	public UISprite Sprite_Glow;
	public UITexture Texture_Stars;
	public UILabel Label_CardName;
	public UILabel Label_cailiao;
	public UITexture Texture_Country;
	public UILabel Label_Skill;
	public UILabel Label_Shard;
	public UILabel Label_Cost;
	public GameObject Parent;
	
	[HideInInspector]
	public bool IsSelected
	{
		get
		{
			return _isSelected;
		}
		// The setter swaps the background sprite, so assigning IsSelected is how the highlight
		// changes.
		set
		{
			_isSelected = value;
			if (_isSelected)
				Sprite_BgOuter.spriteName = "select_select";
			else
				Sprite_BgOuter.spriteName = "select_normal";
		}
	}
	
	private HeadScript head;
	private Shard shard;
	private bool _isSelected = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void setData(Shard _shard)
	{
		shard = _shard;
		// Each call to setData creates another head under Parent.
		head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", Parent, new Vector3(-307,9,-2), Vector3.one);
		head.gameObject.name = "HEAD";
		head.CardCode = _shard.portrait;
		head.GameObjectClickEvent += HeadSelected;
		AssetBundleUntils.LoadHeadTexture(head.CardCode,head.Texture_Icon);
		Label_CardName.text = _shard.cardName;
		Label_Skill.text = "[ffeb8d]" + LanguageManager.GetLanguage("300,228")+":[-]"
			+_shard.skill;
		switch(_shard.country)
		{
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
		Label_cailiao.text = "[ffeb8d]" + LanguageManager.GetLanguage("300,230")+":[-]";
		// Too few shards shows the count in red, for example 3/10; 10/10 or more is shown plain.
		if(_shard.currentShard < _shard.needShard)
			Label_Shard.text = "[ff0000]"+_shard.currentShard+"/"+_shard.needShard+"[-]";
		else
			Label_Shard.text = _shard.currentShard+"/"+_shard.needShard;
		
		if(_shard.moneyCost > GameSystem.Self.Gold)
			Label_Cost.text = "[ff0000]"+_shard.moneyCost+"[-]";
		else
			Label_Cost.text = "[ffffff]"+_shard.moneyCost+"[-]";
		
		// The glow appears only when both shards and gold suffice, and it is never switched off
		// here.
		if(_shard.currentShard >= _shard.needShard && _shard.moneyCost <= GameSystem.Self.Gold)
		{
			Sprite_Glow.gameObject.SetActive(true);
		}
		
		// Star counts other than 4 or 5 leave the texture as it is.
		if(_shard.star.ToString() == "4"){
			Texture_Stars.mainTexture = Resources.Load("Texture/icon/fourStarIcon") as Texture;
		}else if(_shard.star.ToString() == "5"){
			Texture_Stars.mainTexture = Resources.Load("Texture/icon/fiveStarIcon") as Texture;
		}
		
		Texture_Stars.MakePixelPerfect();
	}
	
	public void RefreshGoldColor()
	{
		if(shard.moneyCost > GameSystem.Self.Gold)
			Label_Cost.text = "[ff0000]"+shard.moneyCost+"[-]";
		else
			Label_Cost.text = "[ffffff]"+shard.moneyCost+"[-]";
	}
	
	private void HeadSelected(GameObject obj)
	{
		CardStage card = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
		card.CardCode = head.CardCode;
		card.ButtonReturnClick += () => { 
			UIManager.HideWindow("CardStage"); };
	}
	
	private void OnClickFunction(GameObject obj)
	{
		
		// The loop stops at the first selected sibling, relying on at most one being selected.
		Item_ShardStage[] arry = obj.transform.parent.GetComponentsInChildren<Item_ShardStage>();
		foreach (Item_ShardStage e in arry)
		{
			if (e.IsSelected)
			{
				e.IsSelected = false;
				break;
			}
		}
		IsSelected = true;
		// The event receives the object's name minus its first five characters.
		if (OnClickEvent != null)
			OnClickEvent(name.Substring(5));
	}
}
