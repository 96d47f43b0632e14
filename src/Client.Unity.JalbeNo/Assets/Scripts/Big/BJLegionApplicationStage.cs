/*
 * Drives a screen that lists applications to a legion. Start asks the server for the pending
 * applications, and OnReceive fills ApplicationGrid with one row per returned XML node. Clicking a
 * row stores its applicant and index through ListItemClicked. The approve and reject buttons check
 * the list and the selection, set ApplicationHandleType to "0" (single) or "1" (all), and open a
 * confirmation whose callback sends the request. Each server reply resets the handling type, shows
 * a prompt, removes either the selected row or every row according to IsSingle, and clears the
 * selection.
 */
using Assets.Scripts.Common.UI;
using Assets.Scripts.Common.VO;
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// 灵军团申请
/// </summary>
public class BJLegionApplicationStage : StageBase 
{
	/// <summary>
	/// OnClickFunction dispatches on the clicked GameObject's name, not on these references.
	/// </summary>
	public UIImageButton AgreeButton, AgreeAllButton, DelButton, DelAllButton, ReturnButton, OkButton;
	public UIGrid ApplicationGrid, ResultGrid;
	public UITexture TitleSprite;
	
	/// <summary>
	/// Found by name and hidden in Start; OkButton hides it again.
	/// </summary>
	private GameObject resultPanel;
	
	/// <summary>
	/// "0" handles only the selected applicant and "1" handles all. OnReceive empties it on every
	/// reply, so each button click must set it again.
	/// </summary>
	private string ApplicationHandleType = string.Empty;
	/// <summary>
	/// Copied from ApplicationHandleType when a confirmation callback runs, because OnReceive
	/// clears that field before it checks which rows to remove.
	/// </summary>
	private bool IsSingle = false;
	private string selectedApplicant = string.Empty;
    /// <summary>
    /// Holds a row's index as text; OnReceive parses it with int.Parse to find the row named after
    /// it.
    /// </summary>
    private string selectedIndex = null; // 存储被选中的项目的index
	
	#region 初始化
	void Start ()
	{
		resultPanel = GameObject.Find("ApplicationResultPanel");
		resultPanel.SetActive(false);
		
		// For languages other than Chinese, the title and button label textures are resized to
		// their native pixel size.
		if (!LanguageManager.IsCn)
		{
			GameObject.Find("TitleSprite").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontAgree").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontAgreeAll").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontDel").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontDelAll").GetComponent<UITexture>().MakePixelPerfect();
		}
		
		// The reply comes back through OnReceive under the same method name and builds the list.
		WCFManager.SendToServer(this, "BJ_Guild_Group_Applies", "_loginKey", GameSystem.Self.LoginKey);
	}
	#endregion
	
	#region 消息处理函数
	/// <summary>
	/// All four handling buttons share two guards: an empty grid shows one prompt and a missing
	/// selection shows another. AgreeAll and DelAllButton also need a selected applicant.
	/// </summary>
	private void OnClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
        case "AgreeButton":
            if (ApplicationGrid.transform.childCount < 1) // 如果申请列表里面没东西
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,182"));
                return;
            }
            else
            {
                if (selectedApplicant == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,183"));
                    return;
                }
			    // The confirmation window gets HandleApplication as its callback, so no request is
			    // sent from here.
			    ApplicationHandleType = "0";
			    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,129"), ButtonNum.TwoButton, HandleApplication, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));                
            }
			break;
		case "AgreeAllButton":
            if (ApplicationGrid.transform.childCount < 1) // 如果列表里面没东西
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,182"));
                return;
            }
            else
            {
                if (selectedApplicant == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,183"));
                    return;
                }
			    // Bulk approval still sends the selected applicant as _passport.
			    ApplicationHandleType = "1";
			    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,129"), ButtonNum.TwoButton, HandleApplication, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));  
            }     
			break;
        case "DelButton":
            if (ApplicationGrid.transform.childCount < 1) // 如果列表里面没东西
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,182"));
                return;
            }
            else
            {
                if (selectedApplicant == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,183"));
                    return;
                }
			    // Rejection uses the same "0"/"1" codes but passes DelApplicationHandle as the
			    // callback.
			    ApplicationHandleType = "0";
			    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,130"), ButtonNum.TwoButton, DelApplicationHandle, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));
            }
            break;
        case "DelAllButton":
            if (ApplicationGrid.transform.childCount < 1) // 如果列表里面没东西
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,182"));
                return;
            }
            else
            {
                if (selectedApplicant == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,183"));
                    return;
                }
			    ApplicationHandleType = "1";
			    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,130"), ButtonNum.TwoButton, DelApplicationHandle, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));                
            }
			break;
		case "OkButton":
			resultPanel.SetActive(false);
			break;
		case "ReturnButton":
			UIManager.Back();
			break;
		}
	}
	
	/// <summary>
	/// 灵军团申请处理
	/// </summary>
	private void HandleApplication()
	{
		// Records single or bulk mode before the request goes out, for OnReceive to use when the
		// reply arrives.
		IsSingle = ApplicationHandleType == "0";
		WCFManager.SendToServer(this, "BJ_Guild_Group_Approve", "_loginKey", GameSystem.Self.LoginKey, "_type", ApplicationHandleType, "_passport", selectedApplicant);
    }

	/// <summary>
	/// 灵军团申请处理取消
	/// </summary>
	private void DelApplicationHandle()
	{
		IsSingle = ApplicationHandleType == "0";
		WCFManager.SendToServer(this, "BJ_Guild_Group_UnApprove", "_loginKey", GameSystem.Self.LoginKey, "_type", ApplicationHandleType, "_passport", selectedApplicant);
    }
    #endregion
	
	#region 灵军团申请列表
	/// <summary>
	/// 初始化物品列表
	/// </summary>
	private void InitItemList(XmlNode xn)
	{
		// The index builds the names player00 to player09, then player10 and upward. For example,
		// 3 gives "player03" and 12 gives "player12"; ClearList rebuilds the same name to find a
		// row.
		int index = 0;
		foreach (XmlNode node in xn)
		{
			GameObject player = (GameObject)Instantiate(Resources.Load("Component/BJLegionApplicationItem"));
			player.name = "player" + (index <= 9 ? "0" + index.ToString() : index.ToString());
			player.transform.parent = ApplicationGrid.transform;
			player.transform.localScale = Vector3.one;
			player.transform.localPosition = Vector3.zero;
			BJLegionApplicationItem bjLegionApplicationItem = player.GetComponent<BJLegionApplicationItem>();
			// Attributes a to f of each node fill the logo, name, master, time, intro and
			// applicant of the row.
			bjLegionApplicationItem.ApplicationTimeLabel.text = node.Attributes["d"].Value;
			bjLegionApplicationItem.LegionMasterLabel.text = node.Attributes["c"].Value;
			bjLegionApplicationItem.LegionIntroLabel.text = node.Attributes["e"].Value;
			bjLegionApplicationItem.LegionNameLabel.text = node.Attributes["b"].Value;
			bjLegionApplicationItem.Applicant = node.Attributes["f"].Value;
			bjLegionApplicationItem.LegionLogo.InitUI(node.Attributes["a"].Value, 1);
			// The row reports its applicant and index back to ListItemClicked when clicked.
			bjLegionApplicationItem.OnClickEvent += ListItemClicked;
			index++;
		}
		// Lays out the new rows; GameMask.DestoryMask is called only after the whole list is
		// built.
		ApplicationGrid.Reposition();
		GameMask.DestoryMask();
	}
	
	/// <summary>
	/// 清除灵军团申请列表
	/// </summary>
	/// <param name="index">清除指定index的项, 如果想改成清除列表, 把index赋值为-1</param>
	private void ClearList(int index)
	{
		// Any index of -1 or below empties the whole grid. Otherwise the row is searched by name
		// across the scene with GameObject.Find.
		if (index > -1)
		{
			GameObject player = GameObject.Find("player" + (index <= 9 ? "0" + index.ToString() : index.ToString()));
			Destroy(player);
			// Destroy only takes effect later in the frame, so detaching the row at once keeps
			// Reposition from counting it.
			player.transform.parent = null;
			ApplicationGrid.Reposition();
		}
		else
		{
			// Detaching child 0 after each Destroy is what lowers childCount; without it the loop
			// would never end within the frame.
			while (ApplicationGrid.transform.childCount > 0)
	        {
	            Destroy(ApplicationGrid.transform.GetChild(0).gameObject);
	            ApplicationGrid.transform.GetChild(0).parent = null;
	        }
		}
	}
	
	// 列表中的选中项被改变
	private void ListItemClicked(params string[] param)
	{
		// param[0] is the applicant passport and param[1] is the row index as text.
		selectedApplicant = param[0];
        selectedIndex = param[1];
	}
	#endregion
	
	#region 处理结果列表
	/// <summary>
	/// Builds ten rows named result00 to result09, each labelled "结果" plus its number.
	/// </summary>
	private void InitResultList()
	{
		for (int i = 0; i < 10; i++)
		{
			GameObject result = (GameObject)Instantiate(Resources.Load("Component/BJLegionApplicationResultItem"));
			result.name = "result0" + i;
			result.transform.parent = ResultGrid.transform;
			result.transform.localScale = Vector3.one;
			result.transform.localPosition = Vector3.zero;
			BJLegionApplicationResultItem BJLegionApplicationResultItem = result.GetComponent<BJLegionApplicationResultItem>();
			BJLegionApplicationResultItem.ResultLabel.text = "结果" + i;
		}
		ResultGrid.Reposition();
	}
	
	/// <summary>
	/// Empties any given grid with the same destroy-then-detach loop.
	/// </summary>
	private void ClearList(UIGrid grid)
	{
		while (grid.transform.childCount > 0)
        {
            Destroy(grid.transform.GetChild(0).gameObject);
            grid.transform.GetChild(0).parent = null;
        }
	}
	#endregion
	
	/// <summary>
	/// 网络请求成功回调方法
	/// </summary>
	public override void OnReceive (string _method, WCFValue _result)
    {
		// Runs before every branch, so ApplicationHandleType is empty after each reply.
		ApplicationHandleType = string.Empty;
		if (_method == "BJ_Guild_Group_Applies")
		{
			// Each child of table 0 becomes one application row.
			InitItemList(_result.GetTable(0));
		}
		else if (_method == "BJ_Guild_Group_Approve") // 申请处理接口
		{
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,202"));
			if (IsSingle)
			{
				// In single mode, a selectedIndex of "4" removes the row named player04.
				ClearList(int.Parse (selectedIndex));
			}
			else
			{
				ClearList(-1);
			}
            // Clearing the selection makes the buttons prompt again until a new row is clicked.
            selectedApplicant = string.Empty;
            selectedIndex = string.Empty;
		}
		else if (_method == "BJ_Guild_Group_UnApprove") // 申请取消处理接口
		{
			// Mirrors the approval branch with a different prompt, removing either the selected
			// row or every row.
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,203"));
			if (IsSingle)
			{
				ClearList(int.Parse (selectedIndex));
			}
			else
			{
				ClearList(-1);
			}
            selectedApplicant = string.Empty;
            selectedIndex = string.Empty;
		}
    }
}
