/*
 * Shows one elite stage entry. A click stores its stage index in
 * GameSystem.Self.mapLevels.CurrentEliteNo before raising NpcOnClick.
 */
using UnityEngine;
public class EliteNpc : StageBase
{
    public UILabel Label_StageName;
    public UILabel Label_Rate;
    public UISprite Sprite_Star;
    
    public DelegateButtonSureClick NpcOnClick;

    private string mapIndex;

    void Start()
    {

    }


    public void SetData(params string[] param)
    {
        this.Label_StageName.text = param[0];
        // The rate label joins the current elite map and the stage index, e.g. map 2 and index "5"
        // give "2-5".
        this.Label_Rate.text = GameSystem.Self.maps.CurrentEliteMap + "-" + param[1];
        this.Sprite_Star.spriteName = param[2] == "0" ? "EliteStarOff" : "EliteStarOn";
        mapIndex = param[1];
    }

    private void OnClickFunction(GameObject _sender)
    {
        GameSystem.Self.mapLevels.CurrentEliteNo = mapIndex;
        if (null != this.NpcOnClick)
        {
            this.NpcOnClick();
        }
    }
}
