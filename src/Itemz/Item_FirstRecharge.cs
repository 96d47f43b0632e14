/*
 * Fills one first-recharge option from the given entry: title, money amount, gold amount and a
 * green multiplier. A chosen entry gets a highlighted background and a selection marker.
 */
using UnityEngine;

public class Item_FirstRecharge : StageBase {

    public UILabel Label_Beishu;
    public UILabel Label_Equal;
    public UILabel Label_GoldNums;
    public UILabel Label_Plus;
    public UILabel Label_RechargeContent;
    public UILabel Label_RechargeTitle;
    public UILabel Label_RMB;
    public UILabel Label_Yuanbao;
    public UITexture Texture_Choosen;
    public UITexture Texture_Bg;
	// Use this for initialization
	void Start () {
	
	}
    public void InitUI(FirstRechargeVO _item)
    {
        Label_RechargeTitle.text = LanguageManager.GetLanguage("200,014");
        Label_RechargeContent.text = _item.RmbNums + string.Empty;
        Label_RMB.text = LanguageManager.GetLanguage("200,236");
        Label_Equal.text = "=";
        Label_GoldNums.text = _item.GoldNums + string.Empty;
        Label_Plus.text = "[00ff00]x";
        // Color markup: "[00ff00]" turns the text green and "[-]" ends the color.
        Label_Beishu.text = "[00ff00]" + _item.PlusNums + "[-]";
        Label_Yuanbao.text = LanguageManager.GetLanguage("000,003");
        // Chosen entries get the highlight background; all others get the normal one.
        Texture_Bg.mainTexture = !_item.IsChoosen ? Resources.Load("Texture/Public_Bg/itemBg_normal", typeof(Texture)) as Texture : Resources.Load("Texture/Public_Bg/itemBg_highline", typeof(Texture)) as Texture;
        Texture_Choosen.gameObject.SetActive(_item.IsChoosen);
    }
}
