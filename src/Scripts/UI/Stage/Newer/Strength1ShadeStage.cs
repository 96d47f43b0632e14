/*
 * Requests the two hero cards by code. On the "Card_My" reply it starts a chain of tweens on a
 * single Item_WarMethodHero card, and each finished position tween calls Play again.
 */
using UnityEngine;
public class Strength1ShadeStage : StageBase
{
    public GameObject Anchor;
    public GameObject GameCard;
    int index = 0;
    void Start()
    {
        WCFManager.SentToCard_MyByCards(this, "80040069,80040003");
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        if (_method == "Card_My")
        {
            Play();
        }
    }

    private void OnFinished(UITweener tween)
    {
        Play();
    }

    void Play()
    {
        if (GameCard == null)
        {
            GameCard = UIManager.InistateGameObject("Component/Item_WarMethodHero", "Item_WarMethodHero", Anchor, new Vector3(0f, 0f, -5f), Vector3.one);
            GameCard.AddComponent<TweenPosition>();
        }
        GameCard.SetActive(true);
        // index counts calls: call 1 shows the first template, calls 2 to 4 show the second, and
        // call 5 calls OnEvent and stops, so the card flies four times.
        index++;
        PlayerCard pc = null;
        if (index == 1)
        {
            pc = GameSystem.HeroTemplates["80040069"];
        }
        else if (index == 5)
        {
            UIManager.CurrentNewerUI.OnEvent();
            return;
        }
        else
        {
            pc = GameSystem.HeroTemplates["80040003"];
        }
        Item_WarMethodHero uihero = GameCard.GetComponent<Item_WarMethodHero>();
        GameCard.transform.localScale = new Vector3(1, 1, 1);
        uihero.SetInfo(pc);
        TweenPosition tp = GameCard.GetComponent<TweenPosition>();
        tp.Reset();
        tp.delay = 0.2f;
        tp.from = new Vector3(0, 0, -420);
        tp.to = new Vector3(340, -263, -420);
        tp.onFinished = OnFinished;
        tp.style = UITweener.Style.Once;

        // Only TweenPosition is added in code, so the card prefab must carry its own TweenScale.
        TweenScale ts = GameCard.GetComponent<TweenScale>();
        ts.Reset();
        ts.delay = 0.2f;
        ts.from = new Vector3(1, 1, 1);
        ts.to = new Vector3(0.1f, 0.1f, 0.1f);

        tp.Play(true);
        ts.Play(true);
    }
}
