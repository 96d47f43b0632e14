/*
 * Shows a group battle result: a win or loss title texture, a tip text, and two panels of prize
 * items built from two prize collections. Clicking the mask shrinks the window to nothing over 0.3
 * seconds. Only when that tween finishes does CloseWindow hide the window, raise ButtonClick and
 * unwind the UI process stack.
 */
using UnityEngine;

public class Window_GroupBattleAward : StageBase, IUIEvent {
    public GameObject Panel_Prize1;
    public GameObject Panel_Prize2;
    public UILabel Label_SomeTips;
    public UITexture Texture_Title;
    public UILabel ClickContinueLabel;

    private void Start() {
        InitTexture();
    }

    private void InitTexture() {
        // The parity of Server_TimSync picks one of two tip texts. For example, 8 gives the first
        // key and 7 gives the second.
        if (GameSystem.Server_TimSync % 2 == 0) {
            Label_SomeTips.text = LanguageManager.GetLanguage("100,134");
        } else {
            Label_SomeTips.text = LanguageManager.GetLanguage("100,154");
        }
        
        ClickContinueLabel.text = LanguageManager.GetLanguage("000,006");
    }

    void OnClickFunction(GameObject _sender) {
        switch (_sender.name) {
            case "Sprite_Mask":
                TweenScale scale = gameObject.GetComponent<TweenScale>();
                scale.Reset();
                scale.enabled = true;
                scale.from = new Vector3(1, 1, 1);
                scale.to = new Vector3(0, 0, 0);
                scale.duration = 0.3f;
                scale.Play(true);
                // The callback is set after Play, so closing waits for the tween to end rather
                // than happening on click.
                scale.onFinished = CloseWindow;
                break;
        }
    }

    private void CloseWindow(UITweener tween) {
        UIManager.HideWindow("Window_GroupBattleAward");
        if (ButtonClick != null) ButtonClick();
        // Pops only while more than one entry remains, so at least one entry is always left on
        // processList before Back runs.
        if (UIManager.processList.Count > 1) UIManager.processList.Pop();
        UIManager.Back();
    }

    /// <summary>
    /// Raised in CloseWindow after the window is hidden and before the process stack is unwound.
    /// </summary>
    public event DelegateButtonSureClick ButtonClick;

    public void CreatePrizeItems(SystemGoldPrizeCollection _collections1, SystemGoldPrizeCollection _collections2, bool _win) {
        // The title is set before the empty check, so it still shows when both collections are
        // empty.
        Texture_Title.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, _win ? "zhandoushengli" : "zhandoushibai");
        int count1 = _collections1.Count;
        int count2 = _collections2.Count;
        if (count1 == 0 && count2 == 0)
            return;
        for (int i = 0; i < count1; i++) {
            // Each item is named from its 1-based index and the list count and parented under
            // Panel_Prize1. The second loop does the same for Panel_Prize2.
            ListItem_GroupBattleAward item = UIManager.InistateGameObject<ListItem_GroupBattleAward>("Component/ListItem_GroupBattleAward", CommonUntils.GetListItemNameByListCount("ListItem_GroupBattleAward", i + 1, count1), Panel_Prize1, Vector3.zero, Vector3.one);
            item.SetInfo(_collections1[i].Code, _collections1[i].Amount.ToString());
        }

        for (int i = 0; i < count2; i++) {
            ListItem_GroupBattleAward item = UIManager.InistateGameObject<ListItem_GroupBattleAward>("Component/ListItem_GroupBattleAward", CommonUntils.GetListItemNameByListCount("ListItem_GroupBattleAward", i + 1, count2), Panel_Prize2, Vector3.zero, Vector3.one);
            item.SetInfo(_collections2[i].Code, _collections2[i].Amount.ToString());
        }
    }
}
