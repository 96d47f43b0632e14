/*
 * Lets the player place a guess on a battle group. On Start it shows the player's money and
 * requests guess info for GroupID. The reply fills the guess rate, a match texture and the cost,
 * and keeps the cost in guessMoney. Button_Sure asks for confirmation with that cost; on yes it
 * sends BattleGroup_Guess. The success reply deducts the cost locally and raises the bet count of
 * the team selected in GroupBattleSixteenStage.
 */
using System;
using UnityEngine;

public class Window_GroupBattleGuess : StageBase {
    public string GroupID;

    public string GroupName;

    public UILabel Label_CurrentGuessRate;
    public UILabel Label_CurrentMoney;
    public UITexture Texture_Match;
    public UILabel Label_Money;
    public UILabel Label_MoneyNote;
    public UILabel Label_Note;
    public UILabel Label_Sure;
    public UILabel Label_Cancel;

    void Start() {
        Label_CurrentMoney.text = GameSystem.Self.Money.ToString();
        InitLanguage();
        // GroupID and GroupName must be set before Start runs, because both this request and the
        // note text read them.
        WCFManager.SendToServer(this, "BattleGroup_GuessInfo", "_loginKey", GameSystem.Self.LoginKey, "_groupId", GroupID);
    }

    private void InitLanguage() {
        Label_MoneyNote.text = "[ffc100]" + LanguageManager.GetLanguage("000,003");
        Label_Note.text = string.Format(LanguageManager.GetLanguage("100,155"), GroupName);
        Label_Sure.text = LanguageManager.GetLanguage("100,158");
        Label_Cancel.text = LanguageManager.GetLanguage("200,093");
    }

    public override void OnReceive(string _method, WCFValue _result) {
        base.OnReceive(_method, _result);
        switch (_method) {
            case "BattleGroup_GuessInfo":
                Label_CurrentGuessRate.text = _result.GetValue(0);
                // Enum.Parse throws if the server value is not an EnumGroupBattleType name.
                var _type = (EnumGroupBattleType)Enum.Parse(typeof(EnumGroupBattleType), _result.GetValue(1));
                Texture_Match.mainTexture = Resources.Load<Texture>(GroupBattleTypeManager.GetTexturePath(_type));
                Texture_Match.MakePixelPerfect();
                Label_Money.text = _result.GetValue(2);
                guessMoney = Label_Money.text;
                break;
            case "BattleGroup_Guess":
				// guessMoney holds the cost string from the guess info reply and must parse as an
				// integer here.
				GameSystem.Self.Money -= Convert.ToInt32(guessMoney);
                Label_CurrentMoney.text = GameSystem.Self.Money.ToString();
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,127"));
                var scene = GameObject.Find("GroupBattleSixteenStage").GetComponent<GroupBattleSixteenStage>();
                // A selectTeam of -1 means no team is selected, so no bet counter changes.
                if (scene.selectTeam != -1) {
                    scene.fightTeam[scene.selectTeam].betCount++;
                    scene.fightTeam[scene.selectTeam].showBets(scene.betCounts[scene.selectTeam]);
                }
                break;
        }
    }

    private string guessMoney;
    public void ButtonSureClick() {
        WCFManager.SendToServer(this, "BattleGroup_Guess", "_loginKey", GameSystem.Self.LoginKey, "_groupId", GroupID);
    }


    public void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            case "Button_Cancel":
                UIManager.HideWindow(gameObject.name);
                break;
            case "Button_Sure":
                // guessMoney stays null until the guess info reply arrives, so an early click
                // shows a prompt instead of the confirmation.
                if (!string.IsNullOrEmpty(guessMoney)) {
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("100,128"), guessMoney, GroupName),
                        ButtonNum.TwoButton, ButtonSureClick);
                } else {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,130"));
                }
                break;
            case "Button_Money":
                break;
            case "Button_Coin":
                break;
        }
    }
}
