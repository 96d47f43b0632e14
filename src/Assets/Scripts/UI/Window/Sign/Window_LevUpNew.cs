/*
 * Plays the level-up popup. After a short delay it lists five before/after stat rows, then any
 * newly unlocked entries, one row at a time. The opener must call InitUI with the fight result;
 * 0.7 seconds later DelayCreate builds the rows and writes the new stats into GameSystem.Self.
 * Update adds a row every 0.4 seconds until the first click on the mask, then one row per frame; a
 * later click closes the window and raises ButtonClick. The Player_LevelTip reply supplies the
 * unlock entries and adds action points.
 */
using System;
using UnityEngine;


public class Window_LevUpNew : StageBase, IUIEvent
{
	public UITexture Texture_TitleIcon;

	public UITexture Texture_Title;

	public UILabel Label_SmallTips;

	public UILabel Label_Close;

	public GameObject Panel_Middle;

	public GameObject Obj_Anchor;

	public GameObject Obj_AnimationFont;

	public GameObject Obj_AnimationBack;

	public GameObject Obj_Mask;

	public event DelegateButtonSureClick ButtonClick;

	private void Start()
	{
		// The mask's collider stays off for the first second, so an early tap can neither skip nor
		// close the popup.
		this.Obj_Mask.GetComponent<BoxCollider>().enabled = false;
		base.Invoke("SetCanClick", 1f);
		this.Init();
	}

	private void SetCanClick()
	{
		this.Obj_Mask.GetComponent<BoxCollider>().enabled = true;
	}

	public override void Init()
	{
		if (LanguageManager.IsKorea)
		{
			this.Texture_TitleIcon.MakePixelPerfect();
			this.Texture_Title.MakePixelPerfect();
		}
		this.Label_SmallTips.text = LanguageManager.GetLanguage("000,010") + CommonUntils.RandomGetSmallTips();
		this.Label_Close.text = LanguageManager.GetLanguage("000,006");
		base.Invoke("PlayLevUpAnimation", 0.5f);
		WCFManager.SendToServer(this, "Player_LevelTip", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey
		});
	}

	private void PlayLevUpAnimation()
	{
		this.Obj_AnimationFont = UIManager.InistateGameObject("effect/Animation_LevUpFont", "Animation_LevUpFont", this.Obj_Anchor, new Vector3(0.5128205f, 124.1308f, -4.399963f), Vector3.one * 320f);
		this.Obj_AnimationBack = UIManager.InistateGameObject("effect/Animation_LevBack", "Animation_LevBack", this.Obj_Anchor, new Vector3(6.91282f, 124.1308f, -2.9f), Vector3.one * 320f);
	}

	/// <summary>
	/// Both indices use -1 for idle. Once both are idle, IsFirstOnClick is cleared, so the next
	/// mask click closes the popup.
	/// </summary>
	private void Update()
	{
		if (this.indexLevUpItem == -1 && this.indexLevUpUnlock == -1)
		{
			this.IsFirstOnClick = false;
			return;
		}
		// While IsFirstOnClick holds, rows appear every 0.4 seconds; after the first click they
		// are made every frame.
		if (this.IsFirstOnClick)
		{
			this.cd += Time.deltaTime;
			if ((double)this.cd >= 0.4)
			{
				this.cd = 0f;
				if (this.indexLevUpUnlock == -1)
				{
					this.CreateLevUpItemsOneByOne();
				}
				else
				{
					this.CreateUnlockOnebyOne();
				}
			}
		}
		else
		{
			this.cd = 0f;
			if (this.indexLevUpUnlock == -1)
			{
				this.CreateLevUpItemsOneByOne();
			}
			else
			{
				this.CreateUnlockOnebyOne();
			}
		}
	}

	public void InitUI(GameFightResult _result)
	{
		this.result = _result;
		base.Invoke("DelayCreate", 0.7f);
	}

	private void DelayCreate()
	{
		if (this.result == null)
		{
			Debug.Log("this.result = null");
			return;
		}
		this.collection.Add(new LevUpItemVO("200,073", this.result.LvBefore, this.result.LvAfter));
		this.collection.Add(new LevUpItemVO("200,074", this.result.OrderBefore, this.result.CurrentOrder));
		this.collection.Add(new LevUpItemVO("200,076", this.result.ForceBefore, this.result.CurrentForces));
		this.collection.Add(new LevUpItemVO("200,075", this.result.CardKLimitBefore, this.result.CardLimit));
		this.collection.Add(new LevUpItemVO("200,077", this.result.KitLimitBefore, this.result.KitLimit));
		GameSystem.Self.Level = this.result.LvAfter;
		GameSystem.Self.OrdersLimit = this.result.CurrentOrder;
		GameSystem.Self.HeroBlood = this.result.CurrentForces;
		GameSystem.Self.HeroLimit = this.result.CardLimit;
		GameSystem.Self.KitLimit = this.result.KitLimit;
		this.RefreshCardGroupfInfo();
		this.indexLevUpItem = 0;
		this.countLevUpItem = this.collection.Count;
		// Five rows are always added, so this is true and the 0.4-second pacing starts.
		this.IsFirstOnClick = (this.countLevUpItem > 0);
	}

	private void RefreshCardGroupfInfo()
	{
		// At levels 15, 30 and 45 the card group list is requested again.
		if (GameSystem.Self.Level == 15 || GameSystem.Self.Level == 30 || GameSystem.Self.Level == 45)
		{
			WCFManager.SendToServer(this, "Card_My_Group", new object[]
			{
				"_loginKey",
				DataManager.LoginKey
			});
		}
	}

	private void CreateLevUpItemsOneByOne()
	{
		if (this.indexLevUpItem == -1)
		{
			return;
		}
		if (this.indexLevUpItem == 0)
		{
			// The first row clears whatever the panel held.
			UIManager.ClearChildren(this.Panel_Middle);
		}
		LevUpItemVO levUpItemVO = this.collection[this.indexLevUpItem];
		// Rows step 45 units down, e.g. the fourth row (index 3) sits at -135.
		this.locationY = (float)(-45 * this.indexLevUpItem);
		Item_LevUpChange item_LevUpChange = UIManager.InistateGameObject<Item_LevUpChange>("Component/Item_LevUpChange", CommonUntils.GetListItemNameByListCount("Item_LevUpChange", this.indexLevUpItem + 1, this.countLevUpItem), this.Panel_Middle, new Vector3(0f, this.locationY, 0f), Vector3.one);
		item_LevUpChange.InitUI(levUpItemVO);
		this.indexLevUpItem++;
		// Item rows stop at five, the number DelayCreate adds. Unlock rows start only if the
		// Player_LevelTip reply has filled unlockCollection by this point.
		if (this.indexLevUpItem == 5)
		{
			this.indexLevUpItem = -1;
			if (this.unlockCollection.Count > 0)
			{
				this.countLevUpUnlock = this.unlockCollection.Count;
				this.indexLevUpUnlock = 0;
			}
		}
	}

	private void CreateUnlockOnebyOne()
	{
		if (this.indexLevUpUnlock == -1)
		{
			return;
		}
		LevUpUnlockVO levUpUnlockVO = this.unlockCollection[this.indexLevUpUnlock];
		// Unlock rows continue below the item rows, e.g. the first unlock sits at -225.
		this.locationY = (float)(-45 * (this.indexLevUpUnlock + this.countLevUpItem));
		Item_LevUnlock item_LevUnlock = UIManager.InistateGameObject<Item_LevUnlock>("Component/Item_LevUnlock", CommonUntils.GetListItemNameByListCount("Item_LevUnlock", this.indexLevUpUnlock + 1, this.countLevUpItem), this.Panel_Middle, new Vector3(0f, this.locationY, -3f), Vector3.one);
		item_LevUnlock.InitUI(levUpUnlockVO.Des);
		UIManager.InistateGameObject("effect/Animation_LevSharing", "Animation_LevSharing", item_LevUnlock.gameObject, new Vector3(110f, -0.7032452f, -0.0702316f), Vector3.one);
		this.indexLevUpUnlock++;
		// Each new unlock row scrolls the view. The panel moves up 30 units per earlier unlock and
		// the clip centre moves down by the same amount. For the second unlock num is 30, so the
		// panel's y is 50 and the clip's y is -125.5.
		float num = (float)((this.indexLevUpUnlock - 1) * 30);
		this.Panel_Middle.transform.localPosition = new Vector3(-119.6f, num + 20f, 0f);
		this.Panel_Middle.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(140f, (float)(-95.5 - (double)num), 500f, 340f);
		if (this.indexLevUpUnlock == this.countLevUpUnlock)
		{
			this.indexLevUpUnlock = -1;
		}
	}

	private void OnClickFunction(GameObject _sender)
	{
		string name = _sender.name;
		if (name != null)
		{
			// Only Sprite_Mask counts. The first click speeds up the rows, and a click with no
			// pacing left closes the popup.
			if (!(name == "Sprite_Mask"))
			{
				return;
			}
			if (this.IsFirstOnClick)
			{
				this.IsFirstOnClick = false;
			}
			else
			{
				this.Close();
			}
		}
	}

	private void Close()
	{
		// Both effect objects are destroyed only when both exist. PlayLevUpAnimation creates them
		// half a second after Init.
		if (this.Obj_AnimationFont != null && this.Obj_AnimationBack != null)
		{
			UnityEngine.Object.Destroy(this.Obj_AnimationFont);
			UnityEngine.Object.Destroy(this.Obj_AnimationBack);
		}
		UnityEngine.Object.Destroy(base.gameObject);
		if (this.ButtonClick != null)
		{
			this.ButtonClick();
		}
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		base.OnReceive(_method, _result);
		if (_method != null)
		{
			if (_method == "Player_LevelTip")
			{
				// Each table row's attribute "a" becomes one unlock entry. Field 1 adds action
				// points, clamped to 999.
				CommonTool.Xml.XmlNode table = _result.GetTable(0);
				foreach (object obj in table)
				{
					CommonTool.Xml.XmlNode xmlNode = (CommonTool.Xml.XmlNode)obj;
					this.unlockCollection.Add(new LevUpUnlockVO(xmlNode.Attributes["a"].Value));
				}
				GameSystem.Self.ActionPoints += int.Parse(_result.GetValue(1));
				if (GameSystem.Self.ActionPoints > 999)
				{
					GameSystem.Self.ActionPoints = 999;
				}
			}
		}
	}

	/// <summary>
	/// -1 means there are no rows left to create.
	/// </summary>
	private int indexLevUpItem = -1;

	private int indexLevUpUnlock = -1;

	private int countLevUpItem;

	private int countLevUpUnlock;

	private bool IsFirstOnClick;

	private float cd;

	private LevUpItemVOs collection = new LevUpItemVOs();

	private LevUpLockVOs unlockCollection = new LevUpLockVOs();

	private float locationY;

	private GameFightResult result;
}
