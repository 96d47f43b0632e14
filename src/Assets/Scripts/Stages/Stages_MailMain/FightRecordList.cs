/*
 * Displays one fight record row and routes its clicks. A click on the row raises
 * OnSelectClickEvent with the row object, and a click on the child named "IconSprite" raises
 * OnIconClickEvent with the stored userId. SetHeadIcon builds the head icon frame under this row.
 */
using UnityEngine;
public class FightRecordList : MonoBehaviourBase
{
    public UILabel Date;
    public UILabel Time;
    public UILabel Name;
    public UILabel Lv;
    public UILabel WinPercent;
    public UILabel FightCount;
    public UITexture FightMethod;
    public UITexture FightResult;
    public UISprite Bg;
    public UITexture Icon;

    public UILabel DataText;

    public UILabel TimeText;

    public UILabel NickNote;

    public UILabel LvText;

    public UILabel WinText;

    public UILabel FightNumText;

    public string battleId;
    public string userId;

    public event GameObjectClick OnSelectClickEvent;
    public event ListItemClick OnIconClickEvent;

    void Start()
    {
    }

    private void OnClickFunction(GameObject obj)
    {
        // Clicks are told apart only by the sender's name, so the row object's name must differ
        // from "IconSprite".
        if (obj.name == this.gameObject.name)//select this cell
        {
            if (this.OnSelectClickEvent != null)
            {
                this.OnSelectClickEvent(this.gameObject);
            }
        }
        else if (obj.name == "IconSprite")//click the icon
        {
            if (null != OnIconClickEvent)
            {
                OnIconClickEvent(new string[] { this.userId });
            }
        }
    }


    public void SetHeadIcon(string headIconCode, string frameCode)
    {
        // Creates the frame as a child named "head" at a fixed local offset and 0.9 scale; each
        // call adds another instance.
        Item_HeadIconFrame _item_headicon = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame",
            "head",
            gameObject,
            new Vector3(-25f, 81f, -1f),
            new Vector3(0.9f, 0.9f, 1f));
        _item_headicon.SetHeadIcon(headIconCode, frameCode, null);
    }

    // Update is called once per frame
    void Update()
    {
        // Advances animated frames through the base class once per frame.
        base.UpdateGifFrames();
    }

}
