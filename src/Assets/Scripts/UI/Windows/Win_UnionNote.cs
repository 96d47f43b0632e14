/*
 * A small window that sends one private message to a player chosen by the caller. SetInfo must run
 * first: it stores the target ID, shows the nickname and writes the same target into
 * GameSystem.Self, which the send path reads for the local chat record. Any button click then
 * hides the window, whether or not a message was sent.
 */
using UnityEngine;

public class Win_UnionNote : StageBase {
    
	public UIInput Input;
	
	public UILabel LabelName;
	
	private string _playerID;
	
	void Start() {
		
	}
	
	void OnClickFunction(GameObject obj)
	{
		switch (obj.name) {
			case "SendButton":
				// Without a prior SetInfo, _playerID is empty and nothing is sent.
				if(!string.IsNullOrEmpty(_playerID))
				{
					ChatInfo chatInfo = new ChatInfo();
					chatInfo.ChatContents = Input.text;
					chatInfo.ChatType = EnumChatType.ChatPrivate;
					chatInfo.NickName = GameSystem.Self.SelectChatPlayerName;
					chatInfo.PlayID = GameSystem.Self.SelectChatPlayerID;
					chatInfo.Receive = false;
					ChatInfoManager.Add(chatInfo);
					// The message goes to _playerID, while the local record above takes its name
					// and ID from the values SetInfo copied into GameSystem.Self.
					SocketClient.SendCommand(200, 1, new object[] { 1, Input.text, _playerID });
					Input.text = string.Empty;
					
				}
				break;
			case "ReturnButton":
				break;
		}
        // Runs after every click, so sending also closes the window.
        UIManager.HideWindow("Win_UnionNote");
	}
	
	public void SetInfo(string playerID,string playerNick)
	{
		_playerID = playerID;
		LabelName.text = string.Format(LanguageManager.GetLanguage("100,011"), playerNick);
        GameSystem.Self.SelectChatPlayerName=playerNick;
		GameSystem.Self.SelectChatPlayerID=_playerID;
	}
	
    public override void Back ()
    {
        base.Back();
    }
}
