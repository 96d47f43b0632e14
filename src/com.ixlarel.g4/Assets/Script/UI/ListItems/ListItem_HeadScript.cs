/*
 * Opens a card detail window for a clicked head icon, using the clicked object's name as the card
 * code.
 */
using HutongGames.PlayMaker;
using Object = UnityEngine.Object;
using UnityEngine;

public class ListItem_HeadScript : StageBase
{
    private void Start()
    {
    }

    public void OnClickFunction(GameObject _sender)
    {
        // Objects named "Empty" are ignored, as is a click when no active SmallHeadListStage
        // exists, since the window and its return handler are both tied to that stage.
        if (Object.Equals(_sender.name,"Empty"))
        {
            return;
        }
        GameObject _smallHeadStage = GameObject.Find("SmallHeadListStage");
        if (_smallHeadStage == null)
        {
            return;
        }
        CardStage _stage = UIManager.ShowWindow<CardStage>("CardStage", _smallHeadStage, "Stages/");
        _stage.CardCode = _sender.name;
        _stage.ButtonReturnClick += () => { UIManager.HideWindow("CardStage", _smallHeadStage); };
    }
}
