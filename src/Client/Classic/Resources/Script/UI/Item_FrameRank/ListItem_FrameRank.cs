/*
 * A rank list row with a framed head icon. Clicking the icon opens the player info window for the
 * stored player ID and hides this row and any GameWorldBossStage until the window's return button
 * is pressed.
 */
using UnityEngine;

public class ListItem_FrameRank : ListItemBase
{
	public UITexture Texture_Icon;
	public UILabel Label_Name;
	public UILabel Label_Level;
	public UILabel Label_Frame;
	public UILabel Label_Rank;


	private string _playerId ;


		
	// Use this for initialization
	void Start()
	{
	
	}

	public void SetIcon(string headIcon,string playerId,string frameCode){

		_playerId = playerId;

		Item_HeadIconFrame _head = UIManager.InistateGameObject<Item_HeadIconFrame> ("Component/Item_HeadIconFrame", "head", this.gameObject, new Vector3 (-145f, 148f, -50f), new Vector3(0.9f,0.9f,1f));
		_head.SetHeadIcon (headIcon, frameCode, ShowInfoWindow);
	}

	private void ShowInfoWindow(GameObject _sender) {

		UnionInfoStage _unionInfoStage = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage",null);
		this.gameObject.SetActive (false);
		GameObject _worldBoss = GameObject.Find ("GameWorldBossStage");
		// The world boss object is found once per click and captured by the return handler, which
		// reactivates it only if it existed at that moment.
		if (_worldBoss != null) {
			_worldBoss.SetActive (false);
		}
		_unionInfoStage.gameObject.transform.localPosition = new Vector3 (0f, 0f, -300f);
		_unionInfoStage.PlayerID = this._playerId;
		_unionInfoStage.ButtonReturnEvent += delegate {
			UIManager.HideWindow("UnionInfoStage");
			this.gameObject.SetActive (true);
			if(_worldBoss!=null){
				_worldBoss.SetActive(true);
			}
		};
	}
}
