/*
 * Shows one RechargeSelect option in a list. InitUI stores the option in RechargeData, builds the
 * label from two language texts around its Name, and adds a head built from its Code; a null
 * option leaves the row untouched. Clicking runs the base handler and then ItemSureClick, which
 * takes no arguments, so a handler needing the option reads RechargeData.
 */
using UnityEngine;

public class ListItem_RechargeSelectPlatform : ListItemBase
{
    public DelegateButtonSureClick ItemSureClick;

    public UILabel Labl_Content;

    public RechargeSelect RechargeData;

    #region
    #endregion

    #region 初始
    void Start()
    {

    }

    public override void Button_OnClick_Item()
    {
        base.Button_OnClick_Item();
        if (ItemSureClick != null)
        {
            ItemSureClick();
        }
    }
    public void InitUI(RechargeSelect _selectItem)
    {
        if (_selectItem == null)
        {
            return;
        }
        RechargeData = _selectItem;
        Labl_Content.text = LanguageManager.GetLanguage("200,120") + _selectItem.Name + LanguageManager.GetLanguage("200,121");
        // 头像
        RechargeSelectHead _head = UIManager.InistateGameObject<RechargeSelectHead>("Component/RechargeSelectHead", "RechargeSelectHead", gameObject, new Vector3(-305.2f, 1.95f, -10), Vector3.one);
        _head.InitUI(_selectItem.Code);

    }

    #endregion





}
