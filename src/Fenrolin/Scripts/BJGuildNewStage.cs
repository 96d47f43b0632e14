/*
 * Shows a paged ranking list with ten rows per page. Start requests page 1 through
 * FenrolinScript.GetClanRanking, and the draggable panel's page-down callback requests each later
 * page. GetClanRanking parses the JSON string, removes the wait mask and appends one grid item per
 * USER_LIST entry. It sets the panel extension's IsEmpty flag when MORE_YN is "N". The index field
 * keeps counting across pages, so each new row gets the next rank number.
 */
using System;
using LitJson;
using UnityEngine;

public class BJGuildNewStage : StageBase
{
	public UIDraggablePanel DraggablePanel;
	public UIGrid Grid;
	public UIImageButton ButtonOne;
	public UIImageButton ButtonTwo;
	public UILabel ButtonOneLabel;
	public UILabel ButtonTwoLabel;
	private int index;
	
	void Start ()
	{
		// ButtonOne is disabled because it stands for the list this screen already shows.
		ButtonOne.isEnabled = false;
		
		// 本周所有 台协行首 个人世界排名(Present the Jinyo Champions Personal World Ranking)
		ButtonOneLabel.text = LanguageManager.GetLanguage("300,204");
		
		// 排名查询(Check Ranking)
		ButtonTwoLabel.text = LanguageManager.GetLanguage("200,188");
		
		DraggablePanel.specalType = 2;
		UIDraggablePanelExtension draggablePanel = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
		draggablePanel.CurrentPageIndex = 1;
		// Each page-down shows the wait mask and requests that page, ten rows at a time.
		draggablePanel.OnPageDown = (int pageIndex) =>{
			GameMask.CreateMask();
			FenrolinScript.GetClanRanking("BJGuildNewStage", pageIndex + "", "10");
		};
		GameMask.CreateMask();
		FenrolinScript.GetClanRanking("BJGuildNewStage", "1", "10");
	}
	
	private void OnClickFunction(GameObject obj)
	{
		switch(obj.name)
		{
		case "ButtonTwo": // 排名(Rank)
			UIManager.Change("BJRankStage", gameObject, false);
			break;
		case "ReturnButton":
			UIManager.Back();
			break;
		}	
	}
	
	public override void OnReceive (string _method, WCFValue _result)
	{
		
	}
	
	
	#region 导入服务器的输出字符串，变成C#的Cllection类，使用KeyValue类型的方式   [ GetClanRanking ]

	private void GetClanRanking(string jsonData)
	{
		GameMask.DestoryMask();
		if(!string.IsNullOrEmpty(jsonData))
		{
			JsonData jsonObj = JsonMapper.ToObject(jsonData);
			if(jsonObj == null)
				return;
			// MORE_YN is compared case-insensitively; "N" marks the list as having no further
			// pages.
			if(jsonObj["MORE_YN"].ToString().ToUpper() == "N")
			{
				UIDraggablePanelExtension draggablePanel = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
				draggablePanel.IsEmpty = true;
			}
			BjRankCollection bjRankCollection = new BjRankCollection(10);
			for(int i = 0; i < jsonObj["USER_LIST"].Count; i++)
			{
				// Incremented before use, so ranks start at 1 and continue across pages: after a
				// ten-row first page, the next row is 11.
				index++;
				GameObject rankObj = (GameObject)Instantiate(Resources.Load("Component/BJGuildItemFenrolin"));
				rankObj.name = "player" + (index <= 9 ? "0" + index : index + "");
				rankObj.transform.parent = Grid.transform;
				rankObj.transform.localScale = Vector3.one;
				rankObj.transform.localPosition = Vector3.zero;
				BJGuildItem bjGuildItem = rankObj.GetComponent<BJGuildItem>();
				bjGuildItem.SetFenrolinData(new string[]{jsonObj["USER_LIST"][i]["NICKNAME"].ToString(),jsonObj["USER_LIST"][i]["SCORE"].ToString(),jsonObj["USER_LIST"][i]["PROFILE_URL"].ToString(), index.ToString()});
			}
			Grid.Reposition();
		}
	}
	
	private void  GetClanRankingOnError(string errorMessage)
	{
		// On error only the wait mask is removed; nothing is appended.
		GameMask.DestoryMask();
		
	}
	#endregion
	
}
