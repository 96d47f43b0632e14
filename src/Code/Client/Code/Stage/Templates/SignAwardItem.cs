/*
 * Builds one daily sign-in reward entry. InitUI spawns an Item_GetFightSpecial under Obj_Main,
 * wires up a click handler chosen by the reward type, and writes the day label and the
 * name-with-amount label. The handlers open a card, kit or item detail window; card and kit
 * windows go under Obj_SignStage and close through their return button.
 */
using UnityEngine;

public class SignAwardItem : ListItemBase
{
    public UILabel Label_Days;
    public UILabel Label_GoodsName;

    public GameObject Obj_SignStage;           // 武将兵符详细界面

    public GameObject Obj_Main;            // 奖励展示界面

    void Start()
    {

    }

    public void InitUI(SignPrizeItem _item)
    {
        Item_GetFightSpecial item_Get = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", "Item_GetFightSpecial", Obj_Main, new Vector3(-166.41f, 0, -10f), Vector3.one);
        item_Get.InitUI(_item, false);
        // Type picks the handler. "20000009" opens a card view and "20000008" a kit view.
        // "20000003" also copies name and quality, then opens a card view when IsWuhun is set and
        // an item window otherwise. Any other type gets no click handler.
        if (_item.Type == "20000009")
        {
            item_Get.Head.CardCode = _item.Code;
            item_Get.Head.GameObjectClickEvent += HeroItem_Click;
        }
        if (_item.Type == "20000008")
        {
            item_Get.Head.CardCode = _item.Code;
            item_Get.Head.GameObjectClickEvent += KitItem_Click;
        }
        if (_item.Type == "20000003")
        {
            item_Get.Head.CardCode = _item.Code;
            item_Get.Head.CardName = _item.Name;
            item_Get.Head.StarLev = _item.Quality;
            if (_item.IsWuhun)
            {
                item_Get.Head.GameObjectClickEvent += HeroItem_Click;
            }
            else
            {
                item_Get.Head.GameObjectClickEvent += Props_Click;
            }
        }

        Label_Days.text = string.Format(LanguageManager.GetLanguage("200,019") + "{0}" + LanguageManager.GetLanguage("200,020"), _item.Day);
        // The amount is wrapped in NGUI colour markup, so Amount 5 appends "[ffe288]×5[-]", which
        // shows as a tinted ×5.
        Label_GoodsName.text = _item.Name + string.Format("[ffe288]×{0}[-]",_item.Amount);
    }

    void HeroItem_Click(GameObject _sender)
    {
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (null == item)
        {
            return;
        }
        string str_code = item.CardCode;
        // An empty CardCode opens nothing. The return button hides this same window from
        // Obj_SignStage.
        if (!string.IsNullOrEmpty(str_code))
        {
            CardStage stage = UIManager.ShowWindow<CardStage>("CardStage", Obj_SignStage, "Stages/");
            stage.CardCode = str_code;
            stage.gameObject.transform.localPosition = new Vector3(0, 0, -300f);
            stage.ButtonReturnClick += delegate { UIManager.HideWindow("CardStage", Obj_SignStage); };
        }
    }

    void KitItem_Click(GameObject _sender)
    {
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (null == item)
        {
            return;
        }
        string str_code = item.CardCode;
        if (!string.IsNullOrEmpty(str_code))
        {
            CardKitStage stage = UIManager.ShowWindow<CardKitStage>("CardKitStage", Obj_SignStage, "Stages/");
            stage.CardCode = str_code;
            stage.gameObject.transform.localPosition = new Vector3(0, 0, -300f);
            stage.ButtonReturnClick += delegate { UIManager.HideWindow("CardKitStage", Obj_SignStage); };
        }
    }

    void Props_Click(GameObject _sender)
    {
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (null == item)
        {
            return;
        }

        // Unlike the card and kit handlers, this one does not check CardCode and opens a global
        // window, passing the code, name and star level as strings.
        Window_ItemInfo winInfo = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
        winInfo.gameObject.transform.localPosition = new Vector3(0, 0, -400f);
        winInfo.SetData(new string[] { item.CardCode, item.CardName, item.StarLev.ToString() });
    }
}
