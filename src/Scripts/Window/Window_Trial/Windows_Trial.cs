/*
 * Trial clue window. Init shows the trial card head, two reward icons with their amounts, and the
 * progress and description text, all taken from GameSystem.trail and parented under the scene
 * object AnchorTrail. OnSelected opens a CardStage for the card, CloseStage destroys it, any click
 * raises ButtonClick, and Close destroys the window.
 */
using UnityEngine;

public class Windows_Trail : StageBase {
    public event DelegateButtonSureClick ButtonClick;

    public UILabel TrailLabel;
    public UILabel SubTitleLabel;
    public UILabel ItemLabel1;
    public UILabel ItemLabel2;
    public UILabel PromptLabel;
    public UITexture TitleImage;

    private CardStage stage;

    void Start()
    {
        InitNewerInfo();
        this.Init();
    }

    private void Init()
    {
        PromptLabel.text = LanguageManager.GetLanguage("300,099");
        TitleImage.mainTexture = Resources.Load("Texture/title/wujiangxiansuo") as Texture;
        if (!LanguageManager.IsCn)
        {
            TitleImage.MakePixelPerfect();
        }
        HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", GameObject.Find("AnchorTrail"), new Vector3(-180f, 60.0f, -20.0f), Vector3.one);
        _head.name = "HEAD";
        _head.CardCode = GameSystem.trail.CardCode;
        _head.SetIconAndBorder(GameSystem.trail.CardCode, 0, EnumHeadType.Head);
        UIButtonMessage message = _head.gameObject.GetComponent<UIButtonMessage>();
        // Points the head's UIButtonMessage at this window so its messages reach the handlers
        // here.
        message.target = this.gameObject;

        Item_Gold _item1 = UIManager.InistateGameObject<Item_Gold>("Component/Item_Gold", "IconItem1", GameObject.Find("AnchorTrail"), new Vector3(-100f, -100f, -20f), Vector3.one);
        // Icon paths join the reward type to a fixed prefix, so a type X loads
        // Texture/Icon_Props/Icon_X; MakePixelPerfect then sizes the icon to its texture.
        _item1.Texture_Icon.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + GameSystem.trail.RewardType1, typeof(Texture)) as Texture;
        _item1.Texture_Icon.MakePixelPerfect();
        _item1.name = "ITEM1";
        ItemLabel1.text = GameSystem.trail.RewardAmount1;

        Item_Gold _item2 = UIManager.InistateGameObject<Item_Gold>("Component/Item_Gold", "IconItem2", GameObject.Find("AnchorTrail"), new Vector3(100f, -100f, -20f), Vector3.one);
        _item2.Texture_Icon.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + GameSystem.trail.RewardType2, typeof(Texture)) as Texture;
        _item2.Texture_Icon.MakePixelPerfect();
        _item2.name = "ITEM2";
        ItemLabel2.text = GameSystem.trail.RewardAmount2;

        SubTitleLabel.text = "[FFEE00]" + LanguageManager.GetLanguage("300,077") + "[-]";
        // Outside Chinese, the trail label is scaled to 24 and the title image sized to its
        // texture.
        if (!LanguageManager.IsCn)
        {
            TrailLabel.transform.localScale = new Vector3(24f, 24f, 1f);
        }
        // The progress value is wrapped in literal square brackets inside yellow markup, with the
        // description on the next line.
        this.TrailLabel.text = "[FFEE00][" + LanguageManager.GetLanguage("300,078") + GameSystem.trail.CurrentProgress + "][-]\n"
            + GameSystem.trail.TrailDescription;
    }

    private void OnSelected()
    {
        stage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
        stage.CardCode = GameSystem.trail.CardCode;
        // CloseStage runs when CardStage raises ButtonReturnClick.
        stage.ButtonReturnClick += this.CloseStage;
    }

    private void CloseStage()
    {
        if (null != stage)
        {
            Destroy(stage.gameObject);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        if (this.ButtonClick != null)
        {
            this.ButtonClick();
        }
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }



}
