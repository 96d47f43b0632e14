/*
 * Plays the pack-opening intro and then hands the purchase on to GameBuyCardShowStage. BuyCardBag
 * must store the selected code and card ids before ChangeStage runs. ChangeStage fires either from
 * a click or 3.2 seconds after Start. Start creates the shared background effect only if one is
 * not already present, and it plays the burst effect after 0.3 seconds.
 */
using UnityEngine;

public class GameBuyCardMediaStage : StageBase
{
    public GameObject Anchor;
    public UILabel SkipLabel;
    public string _selectedCode = string.Empty;
    public string _cardIds = string.Empty;
    // Use this for initialization
    void Start()
    {
        GameMask.DestoryMask();
        SkipLabel.text = LanguageManager.GetLanguage("100,074");
        if (LanguageManager.IsKorea)
        {
            SkipLabel.transform.localPosition = new Vector3(200, -274, -100);
        }
        // The background is looked up by name and reused if found. GameBuyCardShowStage later
        // finds and destroys it by this same name.
        if (GameObject.Find("Animation_PacketPushBg") == null)
        {
            UIManager.InistateGameObject("effect/Animation_PacketPushBg", "Animation_PacketPushBg", GameObject.Find("Camera"), Vector3.zero, Vector3.one * 320);
        }
        Invoke("PlayBoomAnimation", 0.3f);
        // The stage changes on its own after 3.2 seconds. A click calls the same ChangeStage
        // earlier.
        Invoke("ChangeStage", 3.2f);
    }


    private void PlayBoomAnimation()
    {
        UIManager.InistateGameObject("effect/Animation_PacketPushBoom", "Animation_PacketPushBoom", Anchor, Vector3.zero, Vector3.one * 320);
    }

    public void BuyCardBag(string cardCode, string cardIds)
    {
        _selectedCode = cardCode;
        _cardIds = cardIds;
    }

    private void OnClickFunction(GameObject obj)
    {
        ChangeStage();
    }

    private void ChangeStage()
    {
        GameBuyCardShowStage stage=UIManager.Change<GameBuyCardShowStage>("GameBuyCardShowStage", this.gameObject, false);
        stage.BuyCard(_selectedCode, _cardIds);
    }

    public override void Back()
    {
    }
}
