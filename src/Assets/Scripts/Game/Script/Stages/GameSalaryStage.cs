/*
 * Lists salary tasks with their progress and collects every available salary reward in one
 * request. Init sends Salary_List, OnReceive turns the reply rows into SalaryVO objects, and
 * CreateSalaryListUI builds one grid item per row. Button_AllGet sends Salary_Get, and its reply
 * overwrites the player's currencies and action points. That reply also opens a prize window with
 * the gold and card prizes and requests Salary_List again, so the rows show their new state.
 */
using UnityEngine;
using CommonTool.Xml;

public class GameSalaryStage : StageBase
{
	public UIGrid Grid_Salary;
	public UIDraggablePanel Drag_Panel;
	public UITexture Texture_Title;

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		if (LanguageManager.IsKorea)
		{
			// On Korean builds the title texture is resized to its pixel size.
			Texture_Title.MakePixelPerfect();
		}
		SetSalaryListInfo();
	}
	
	public void SetSalaryListInfo()
	{
		WCFManager.SendToServer(this, "Salary_List", new object[] {
			"_loginKey"		,	GameSystem.Self.LoginKey	,
		});
	}

	void ClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Button_Back":
				UIManager.Back();
				break;
			case "Button_AllGet":
				SalaryAccept();
				break;
			default:
				break;
		}
	}

	public override void Back()
	{
		UIManager.Back();
	}

	private void SalaryAccept()
	{
		WCFManager.SendToServer(this, "Salary_Get", new object[] {
			"_loginKey"		,	GameSystem.Self.LoginKey	,
		});
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		base.OnReceive(_method, _result);
		switch (_method)
		{
			case "Salary_List":
				CommonTool.Xml.XmlNode _salarys = _result.GetTable(0);
				// An empty table returns before CreateSalaryListUI, so the grid keeps its previous
				// rows.
				if (_salarys.ChildNodes.Count==0)
				{
					return ;
				}
				SalaryVO _salary = null;
				SalaryVOs _salaryCollectionList = new SalaryVOs(1);
				// Attributes a to f hold the name, icon code, description, finished flag ("1"
				// means true), current count and needed count.
				foreach (XmlNode _hero in _salarys)
				{
					_salary = new SalaryVO();
					_salary.Name = _hero.Attributes["a"].Value;
					_salary.IconCode = _hero.Attributes["b"].Value;
					_salary.Des = _hero.Attributes["c"].Value;
					_salary.IsFinish = _hero.Attributes["d"].Value == "1"?true:false;
					_salary.CurrentFinishNum = System.Convert.ToInt32(_hero.Attributes["e"].Value);
					_salary.NeedFinishNum = System.Convert.ToInt32(_hero.Attributes["f"].Value);
					_salaryCollectionList.Add(_salary);
				}
				CreateSalaryListUI(_salaryCollectionList);
				break;
			case "Salary_Get":
				GameSystem.Self.NewData = false;
				// Values 0 to 3 replace gold, friendship, money and action points with the
				// server's figures.
				GameSystem.Self.Gold = int.Parse(_result.GetValue(0));
				GameSystem.Self.FriendShip = int.Parse(_result.GetValue(1));
				GameSystem.Self.Money = int.Parse(_result.GetValue(2));
				GameSystem.Self.ActionPoints = int.Parse(_result.GetValue(3));
				SystemGoldPrizeCollection _goldPrizes = new SystemGoldPrizeCollection(1);
				SystemCardPizeCollection _cardPrizes = new SystemCardPizeCollection(1);
				// Table 4 lists gold prizes by code and amount. Table 5 lists card prizes with
				// code, id, name, star count and a new flag.
				CommonTool.Xml.XmlNode _prizes = _result.GetTable(4);
				foreach (XmlNode _item in _prizes)
				{
					GoldPrize _gPrize = new GoldPrize();
					_gPrize.Code = _item.Attributes["a"].Value;
					_gPrize.Amount = int.Parse(_item.Attributes["b"].Value);
					_goldPrizes.Add(_gPrize);

				}
				_prizes = _result.GetTable(5);
				foreach (XmlNode _item in _prizes)
				{
					CardPrize _cPrize = new CardPrize();
					_cPrize.Code = _item.Attributes["a"].Value;
					_cPrize.Id = _item.Attributes["b"].Value;
					_cPrize.Name = _item.Attributes["c"].Value;
					_cPrize.Star = System.Convert.ToInt32(_item.Attributes["d"].Value);
					_cPrize.IsNew = _item.Attributes["e"].Value == "1" ? true : false;
					_cardPrizes.Add(_cPrize);
				}
				Window_GetPrizeNormal _window = UIManager.ShowWindow<Window_GetPrizeNormal>("Window_GetPrizeNormal");
				_window.gameObject.transform.localPosition = new Vector3(0, 0, -200f);
				_window.GoldPrizes = _goldPrizes;
				_window.CardPrizes = _cardPrizes;

				// Requests the list again so collected tasks show their updated state.
				SetSalaryListInfo();
				break;
			default:
				break;
		}
	}

	private void CreateSalaryListUI(SalaryVOs _salaryList)
	{
		GameMask.DestoryMask();
		if (_salaryList.Count > 0)
		{
			UIManager.ClearChildren(Grid_Salary);
			int num = 0;
			foreach (SalaryVO _salaryVO in _salaryList)
			{
				// Numbers below 10 get a leading zero, so item 3 is named ListItem_GameSalary03.
				GameSalaryListItem _listItem = UIManager.InistateGameObject<GameSalaryListItem>("Component/ListItem_GameSalary", "ListItem_GameSalary" + (num < 10 ? "0" : string.Empty) + num, Grid_Salary, Vector3.zero, Vector3.one);
				_listItem.InitUI(_salaryVO);
				num++ ;
			}
			// The scroll position is reset before the grid repositions its new children.
			Drag_Panel.ResetPosition();
			Grid_Salary.repositionNow = true;
		}
	}
}

public class SalaryVO : GameItem
{
	public string IconCode = string.Empty;
	public string Des = string.Empty;
	public bool IsFinish;
	/// <summary>
	/// Task progress, read from attributes e and f of the Salary_List reply.
	/// </summary>
	public int CurrentFinishNum;
	public int NeedFinishNum;
}

public class SalaryVOs : Collection<SalaryVO>
{
	public SalaryVOs(int _limit)
		: base(_limit)
	{
	}
}
