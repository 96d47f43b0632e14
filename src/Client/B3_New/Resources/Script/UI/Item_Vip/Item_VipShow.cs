/*
 * Displays a VIP level's description with each $ turned into a line break, moves the collider and
 * label for the recharge stage, and raises ClickDragPanel when the DragPanel object is clicked.
 */
using UnityEngine;



public class Item_VipShow : StageBase {


	public event DelegateButtonSureClick ClickDragPanel;

	public UILabel Label_Content;

	public GameObject DragPanel;
	

	// Use this for initialization
	void Start () {
	
	}

	public void InitUI(VipLevVO _vo, EnterStageTypeOfItemVipShow _stageType) {
		Label_Content.text = _vo.VipDes.Replace ("$", "\n");
		
		if (_stageType == EnterStageTypeOfItemVipShow.RechargeStage) {
			DragPanel.GetComponent<BoxCollider>().center = new Vector3 (0f, 0f, -20f);
			Label_Content.gameObject.transform.localPosition = new Vector3 (-270.97f, 176.27f, -10f);
		}
	}
	
	public void OnClickFunction(GameObject _sender)
	{
		// Dispatch is by the sender's object name, and any other name does nothing.
		switch (_sender.name)
		{
		case "DragPanel":
			if(ClickDragPanel != null){
				ClickDragPanel();
			}
			break;
		}
	}
}
