/*
 * Shows one received item with its icon and name. A tap on Anchor scales the window down to
 * nothing over 0.3 seconds, then notifies the caller and hides it. SetData must be called to fill
 * in the icon and text.
 */
using UnityEngine;

public class Window_GetItem : StageBase
{
    private HeadScript head;
    public UILabel Label_Description;
    public UILabel Label_ItemName;
    public UILabel Label_Dummy;
    public UILabel Label_Prompt;
    public GameObject Anchor;
    public UITexture Texture_ShardIcon;

    public event DelegateButtonSureClick ButtonClick;
    void Start()
    {
        Label_Prompt.text = LanguageManager.GetLanguage("300,262");
        Label_Dummy.text = LanguageManager.GetLanguage("000,006");
    }

    /// <summary>
    /// param[0] is the display name and param[1] the code. A code containing "800" is shown as a
    /// shard, with a hero head, the count from param[2] and the shard marker, so that case needs
    /// three values. Any other code is shown as a prop and uses only the first two values.
    /// </summary>
    public void SetData(params string[] param)
    {
        if (param[1].IndexOf("800") != -1)
        {
            head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", Anchor, new Vector3(-200f, 20, -4f), Vector3.one);
            head.name = "HEAD";
            head.CardCode = param[1];
            head.SetIconAndBorder(head.CardCode, 0, EnumHeadType.Head);
            Texture_ShardIcon.gameObject.SetActive(true);
            Label_Description.text = LanguageManager.GetLanguage("300,261");
            // NGUI label markup draws the text between [ffc300] and [-] in that colour.
            Label_ItemName.text = LanguageManager.GetLanguage("100,012") + ":[ffc300]" + param[0] + " * " + param[2] + "[-]";
        }
        else
        {
            Label_Description.text = LanguageManager.GetLanguage("300,263");
            Label_ItemName.text = LanguageManager.GetLanguage("300,216")+LanguageManager.GetLanguage("100,012") + ":[ffc300]" + param[0] + "[-]";
            head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", Anchor, new Vector3(-200f, 20, -4f), Vector3.one);
            head.name = "HEAD";
            head.CardCode = param[1];
            head.SetIconAndBorder(head.CardCode, 0, EnumHeadType.Props);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Anchor":
                {
                    TweenScale tw = base.gameObject.GetComponent<TweenScale>();
                    // Reset returns the tween to its start before from, to and duration are
                    // changed. onFinished calls CloseWindow when the shrink ends.
                    tw.Reset();
                    tw.enabled = true;
                    tw.from = new Vector3(1f, 1f, 1f);
                    tw.to = new Vector3(0, 0, 0);
                    tw.duration = 0.3f;
                    tw.Play(true);
                    tw.onFinished = CloseWindow;
                }
                break;
            default:

                break;
        }
    }

    private void CloseWindow(UITweener tween)
    {
        if (ButtonClick != null)
        {
            ButtonClick();
        }
        UIManager.HideWindow("Window_GetItem");
    }
}
