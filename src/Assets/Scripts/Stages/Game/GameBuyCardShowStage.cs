/*
 * Reveals purchased cards one at a time. BuyCard stores the code and the comma-separated ids and
 * calls AddCard. AddCard spawns the card at position AddIndex and advances it. The card's
 * animation-finished callback calls AddCard again. For a card of five stars or more, it first
 * opens CardStage, and that window's return button resumes AddCard. Once AddIndex passes the last
 * id, Update counts down, passes the ids and code to BuyCardManager, destroys the shared
 * background and changes to GameBuyCardStage.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class GameBuyCardShowStage : StageBase
{
    public GameObject Anchor;
    public UIGrid Grid;

    public int AddIndex;
    private bool _canStartDelay;
    private string _selectCode = string.Empty;
    private string _cardIDs = string.Empty;


    /// <summary>
    /// The countdown is in frames, not seconds: 50 Update calls after the last card is revealed.
    /// </summary>
    private int _delay = 50;
    private string _showCardID = string.Empty;


    // Use this for initialization
    void Start()
    {
    }

    void Update() 
    {
        if (_canStartDelay)
        {
            _delay--;
            if (_delay <= 0)
            {
                BuyCardManager.BuyCardIds = _cardIDs;
                BuyCardManager.SelectedCode = _selectCode;
                Destroy(GameObject.Find("Animation_PacketPushBg"), 0f);
                UIManager.Change("GameBuyCardStage", this.gameObject, false);
            }
        }
    }

    public void BuyCard(string selectCode, string cardIds) 
    {
        GameMask.DestoryMask();
        _selectCode = selectCode;
        _cardIDs = cardIds;

        string[] splits = _cardIDs.Split(',');
        // Exactly five ids moves the grid to a fixed position; any other count keeps its scene
        // position.
        if (splits.Length == 5)
        {
            Grid.transform.localPosition = new Vector3(-116, 220, 0);
        }

        AddCard();
    }

    public void AddCard()
    {
        // The loop only finds the id at index AddIndex. With "a,b,c" and AddIndex 1, it shows b
        // and sets AddIndex to 2. With AddIndex 3 nothing matches, isOk stays false and the
        // countdown starts.
        string[] ids = _cardIDs.Split(',');
        int countStar = 0;
        bool isOk = false;
        foreach (string id in ids)
        {
            if (countStar == AddIndex)
            {
                PlayerHero ph = GameSystem.Self.Heros[id];
                if (ph != null)
                {
                    AddCardInfo(AddIndex, ph);
                }
                AddIndex++;
                Grid.Reposition();

                isOk = true;
                break;
            }
            countStar++;
        }

        if (!isOk)
        {
            _canStartDelay = true;
        }
    }

    public void ShowCardStage()
    {
        // CardStage is opened under the shared background. This stage hides while CardStage is
        // open, and the return handler hides CardStage, shows this stage and reveals the next
        // card.
        GameObject _objAnimation = GameObject.Find("Animation_PacketPushBg");
        CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", _objAnimation, "Stages/");
        cardStage.CardId = _showCardID;
        if (cardStage != null)
        {
            this.gameObject.SetActive(false);
            cardStage.FiveStarAwardNote.SetActive(true);
            cardStage.ButtonReturnClick += () =>
            {
                UIManager.HideWindow("CardStage", _objAnimation);
                this.gameObject.SetActive(true);
                AddCard();
            };
        }
    }

    void script_ButtonReturnClick()
    {
    }

    public override void Back()
    {
    }

    /// <summary>
    /// 添加卡牌信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="pl"></param>
    private bool AddCardInfo(int index,PlayerCard pl)
    {
        GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/Item_ShowCard"));
        // Names are padded for indexes up to 9, so index 4 gives "icon04".
        listItem.name = "icon"+(index<=9 ? "0" +index.ToString() : index.ToString());
        listItem.transform.parent = Grid.transform;
        listItem.transform.localScale = Vector3.one;
        listItem.transform.localPosition = Vector3.zero;
        Item_ShowCard item = listItem.GetComponent<Item_ShowCard>();
        if (item != null)
        {
            // StarLv is converted to int. A value of 5 or more remembers the card id and routes
            // the finish through ShowCardStage; lower values go straight to the next card.
            int star = Convert.ToInt32(pl.StarLv);
            if (star >= 5)
            {
                _showCardID = pl.Id;
                item.OnFinished = new OnAnimationFinished(ShowCardStage);
            }
            else
            {
                item.OnFinished = new OnAnimationFinished(AddCard);
            }
            item.PlayShow(pl);
        }
        return true;
    }
}
