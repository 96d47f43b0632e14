/*
 * Shows a list of heroes for choosing a vice card, with the hero whose Id matches the given value
 * already marked. Clicks on list items replace the current choice through SelectViceCard. The Sure
 * button closes the stage through BackDelegate and then reports the choice through
 * SelectHeroEvent. Details opens the card view for the current choice.
 */
using UnityEngine;

public class SelectViceCardStage : StageBase
{
    public UILabel Label_Top;
    public UILabel Label_Btm;

    public UIDraggablePanel Panel_List;
    public UIGrid Grid_List;

    /// <summary>
    /// Set either at creation, for the matching Id, or by a list item's event. If neither happens
    /// it stays null, and both Sure and Details do nothing.
    /// </summary>
    PlayerHero selectHero;


    public UITexture TextureTitle;

	// Use this for initialization
	void Start () 
    {
        // The title texture is resized to its pixel size only for the Korean language setting.
        if(LanguageManager.IsKorea)
        {
            TextureTitle.MakePixelPerfect();
        }

	}

    /// <summary>
    /// Sure acts only when both BackDelegate and SelectHeroEvent have subscribers.
    /// </summary>
    public event DelegateButtonSureClick BackDelegate;

    public delegate void SelectHero(PlayerHero _hero);

    public event SelectHero SelectHeroEvent;

    /// <summary>
    /// 初始化UI
    /// </summary>
    /// <param name="_collections">要选择的英雄列表</param>
    /// <param name="_currentSelectId">当前选中的hero Code</param>
    public void InitUI(PlayerHeroCollection _collections, string _currentSelectId)
    {
        // The cards are built before the labels are filled.
        CreateCards(_collections, _currentSelectId);
        InitLabel();
    }

    void CreateCards(PlayerHeroCollection _collections, string _currentSelectId)
    {
        UIManager.ClearChildren(Grid_List);
        
        // One or two items get fixed grid x offsets; any other count keeps the grid's current
        // position.
        if(_collections.Count == 1)
        {
            Grid_List.transform.localPosition = new Vector3(-10.85f, 0);
        }
        else if(_collections.Count == 2)
        {
            Grid_List.transform.localPosition = new Vector3(-116.25f, 0);
        }
        var i = 0;
        foreach (PlayerHero hero in _collections)
        {
            // Each item's name comes from a helper given the item's position and the total count.
            List_ViceCardStage list = UIManager.InistateGameObject<List_ViceCardStage>(
                    "Component/List_ViceCardSelect",                          
                    CommonUntils.GetListItemNameByListCount("List_ViceCardStage", i, _collections.Count),
                    this.Grid_List, 
                    new Vector3(0f, 0f, -0.5f),
                    Vector3.one);
            if (hero.Id == _currentSelectId)
            {
                list.Sprite_Checked.gameObject.SetActive(true);
                list.Sprite_Bg.gameObject.SetActive(true);

                selectHero = hero;
            }
            list.SelectHeroEvent += SelectViceCard;
            list.InitUI(hero);
            i++;
            // i has already been incremented, so the seventh item onward gets Obj_Main hidden.
            // With eight heroes, items seven and eight are hidden.
            if (i > 5)
            {
                list.Obj_Main.SetActive(false);
            }
            else
            {
                list.Obj_Main.SetActive(true); 
            }
        }
        // Asks the grid to lay out its children again.
        Grid_List.repositionNow = true;
    }

    void InitLabel()
    {
        Label_Top.text = LanguageManager.GetLanguage("200,209");
        Label_Btm.text = LanguageManager.GetLanguage("200,210");
    }

    void SelectViceCard(PlayerHero _hero)
    {
        selectHero = _hero;
    }

    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Sure":
                if (selectHero != null && SelectHeroEvent != null && BackDelegate != null)
                {
                    // The stage is closed through BackDelegate before the chosen hero is reported.
                    BackDelegate();
                    SelectHeroEvent(selectHero);
                }
                break;
            case "Button_Return":
                if (BackDelegate != null)
                {
                    BackDelegate();
                }
                break;
            case "Button_Details":
                if (selectHero != null)
                {
                    // Only CardId is set on the opened card view before its return button is wired
                    // to hide it.
                    CardStage window = UIManager.ShowWindow<CardStage>("CardStage", gameObject, "Stages/");
                    window.CardId = selectHero.Id;
                    window.ButtonReturnClick += delegate() { UIManager.HideWindow("CardStage", gameObject); };
                }
                break;
        }
    }
}
