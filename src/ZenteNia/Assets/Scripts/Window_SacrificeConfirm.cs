/*
 * Shows the cards about to be sacrificed as hero icons in a scrollable grid and asks for
 * confirmation; OK invokes ConfirmClick and closes, while Cancel just closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Window_SacrificeConfirm : StageBase
{
    public DelegateButtonSureClick ConfirmClick;

    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public UILabel Label_Ok;
    public UILabel Label_Cancel;
    public UITexture Texture_Title;
    public UILabel Label_Dummy;


    private void Start()
    {
        Texture_Title.MakePixelPerfect();

        Label_Ok.text = LanguageManager.GetLanguage("000,002");
        Label_Cancel.text = LanguageManager.GetLanguage("200,093");
        Label_Dummy.text = LanguageManager.GetLanguage("300," + 278);
    }

    public void SetData(List<PlayerCard> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            // Each icon gets a unique name in list order: IconItem0, IconItem1 and so on.
            Item_GetFightSpecial _item = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", "IconItem" + i, Grid,
                            Vector3.zero, Vector3.one);
            ItemDropVO _vo = new ItemDropVO();
            _vo.Code = _list[i].Code;
            _vo.Type = AwardTypeEnum.Hero;
            _vo.Name = _list[i].Name;
            // StarLv is a string here; int.Parse throws if it is not a whole number, stopping the
            // loop partway.
            _vo.StarLev = int.Parse(_list[i].StarLv);

            _item.InitUI(_vo);
            _item.Head.CardCode = _vo.Code;
            _item.Head.transform.localPosition = new Vector3(0, 0, -10);
        }

        // Layout and scroll reset run once, after every icon exists, so the grid positions all of
        // them.
        Grid.Reposition();
        DraggablePanel.ResetPosition();
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "OkBtn":
                if (ConfirmClick != null)
                {
                    ConfirmClick();
                }
                Destroy(gameObject);
                break;

            case "CancelBtn":
                Destroy(gameObject);
                break;
        }
    }
}
