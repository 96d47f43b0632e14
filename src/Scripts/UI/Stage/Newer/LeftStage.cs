/*
 * Shows one guide dialogue from the current NewerDialogueUI: the speaker name, the text with "$"
 * turned into line breaks, and a portrait. For the "nanzhujiaopic" sprite it uses the player's
 * nickname and gender portrait instead. Clicks on Sprite_Bg advance the guide only once
 * _finishInit is true. In guide group 201, Start sends a card request instead and waits for
 * OnReceive to set the flag; for the ConfigCard steps it first reorders the hero array with
 * ChangeHeroCard.
 */
using UnityEngine;
public class LeftStage : StageBase
{
    public UILabel Label_Name;
    public UILabel Label_Content;
    public UITexture Texture_Person;
    public UISprite Sprite_Three;
    public GameObject Sprite_Dialogue;

    private bool _finishInit = false;

    void Start()
    {
        Sprite_Dialogue.transform.localScale = new Vector3(1280, 180, 1);
        NewerDialogueUI ui = (NewerDialogueUI)UIManager.CurrentNewerUI.CurrentNewerUIInfo;
        Label_Name.text = ui.Name;
        if (ui.Sprite == "nanzhujiaopic")
        {
            Label_Name.text = GameSystem.Self.NickName;
            if (GameSystem.Self.Sex == Sex.male)
                ui.Sprite = "nanzhujiao";
            else
                ui.Sprite = "nvzhujiao";
        }
        Label_Content.text = ui.DialogueContent.Replace("$", "\n");
        Texture_Person.mainTexture = Resources.Load<Texture>("Texture/newer/" + ui.Sprite);
        //武将1换一个卡牌
        if (UI.IsNewer(EnumNewerType.ConfigCard))
        {
            ChangeHeroCard("80040113");
        }
        else if (UI.IsNewer(EnumNewerType.ConfigCard1))
        {
            ChangeHeroCard("80010015");
        }
        else if (UI.IsNewer(EnumNewerType.ConfigCard2))
        {
            ChangeHeroCard("80040018");
        }
        //战法详情
        else if (UI.CurrentGroupID == 201)
        {
            _finishInit = false;
            WCFManager.SentToCard_MyByIds(this, string.Empty);
            return;
        }

        _finishInit = true;
    }

    void OnClickFunction(GameObject obj)
    {
        if (obj.name == "Sprite_Bg" && _finishInit)
            UIManager.CurrentNewerUI.OnEvent();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        //战法详情
        _finishInit = true;

        base.OnReceive(_method, _result);
    }

    /// <summary>
    /// Puts the hero with cardCode into the first occupied slot by swapping it with the last slot
    /// that holds that code. Example: slots [null, A, B, X] with X wanted give index1 1 and index2
    /// 3, so the array becomes [null, X, B, A]. Nothing changes if the first occupied slot already
    /// holds the code or if no slot holds it.
    /// </summary>
    public void ChangeHeroCard(string cardCode)
    {
        PlayerHero pHero1 = null;
        PlayerHero pHero2 = null;
        int index1 = -1;
        int index2 = -1;
        for (int i = 0; i <= GameSystem.Self.Heros.Length - 1; i++)
        {
            if (GameSystem.Self.Heros[i] != null)
            {
                pHero1 = GameSystem.Self.Heros[i];
                index1 = i;
                if (pHero1.Code == cardCode)
                {
                    return;
                }
                break;
            }
        }

        for (int i = GameSystem.Self.Heros.Length - 1; i >= 0; i--)
        {
            if (GameSystem.Self.Heros[i] != null && GameSystem.Self.Heros[i].Code == cardCode)
            {
                pHero2 = GameSystem.Self.Heros[i];
                index2 = i;
                break;
            }
        }
        if (pHero1 != null && pHero2 != null)
        {
            GameSystem.Self.Heros[index1] = pHero2;
            GameSystem.Self.Heros[index2] = pHero1;
        }
    }
}
