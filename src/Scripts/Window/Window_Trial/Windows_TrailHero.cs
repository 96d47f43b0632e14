/*
 * Trial hero window. Init shows the trial card's head, name, nickname and description from
 * GameSystem.trail. OnSelected opens a CardStage for that card, which is destroyed again when its
 * return button is pressed, and any click raises ButtonClick.
 */
using UnityEngine;

public class Windows_TrailHero : StageBase
{
    public event DelegateButtonSureClick ButtonClick;

    public UILabel CardNameLabel;
    public UILabel NickNameLabel;
    public UILabel CardDescriptionLabel;
    public UILabel PromptLabel;
    public UITexture TitleImage;

    private CardStage stage;

    void Start()
    {
        InitNewerInfo();
        this.Init();
    }

    public void Init()
    {
        TitleImage.mainTexture = Resources.Load("Texture/title/tansuowujiang") as Texture;
        if (!LanguageManager.IsCn)
        {
            TitleImage.MakePixelPerfect();
        }
        // The head is parented under the scene object AnchorTrailHero, and its UIButtonMessage is
        // pointed at this window so its messages reach the handlers here.
        HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head",
            GameObject.Find("AnchorTrailHero"), new Vector3(-180f, 60f, -20f), Vector3.one);
        _head.name = "HEAD";
        _head.CardCode = GameSystem.trail.CardCode;
        _head.SetIconAndBorder(GameSystem.trail.CardCode, 0, EnumHeadType.Head);
        UIButtonMessage message = _head.gameObject.GetComponent<UIButtonMessage>();
        message.target = this.gameObject;


        this.CardNameLabel.transform.localScale = new Vector3(40f, 40f, 40f);
        // [FFEE00] is NGUI colour markup; in the description, [-] ends the colour after the
        // heading.
        this.CardNameLabel.text = "[FFEE00]" + GameSystem.trail.CardName;
        this.NickNameLabel.transform.localScale = new Vector3(24f, 24f, 24f);
        this.NickNameLabel.text = GameSystem.trail.CardNickName;
        this.CardDescriptionLabel.text = "[FFEE00]" + LanguageManager.GetLanguage("300,079") + "[-]\n" + "       " + GameSystem.trail.CardDescription;
        PromptLabel.text = LanguageManager.GetLanguage("300,080");
    }

    private void OnSelected()
    {
        stage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
        stage.CardCode = GameSystem.trail.CardCode;
        // The stage reference is kept so CloseStage can destroy it when CardStage raises
        // ButtonReturnClick.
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

	void Update () {
	
	}
}
