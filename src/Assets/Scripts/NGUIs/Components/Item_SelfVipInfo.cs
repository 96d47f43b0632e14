/*
 * Fills the player's VIP panel: current level, gold still needed for the next level, and a
 * progress bar. InitUI can be called repeatedly; each Item_VipLogo is created on the first call
 * that needs it and reused afterwards. Level 15 is treated as the top level, switching from the
 * next-level hint to the top-level text.
 */
using UnityEngine;

/// <summary>
/// 充值
/// </summary>

public class Item_SelfVipInfo : StageBase {

    public UILabel Label_CurrentVipLevel;
    public UILabel Label_Process;  
    public UILabel Label_NextTitle;
    public UILabel Label_NextRechargeGoldNums;
    public UILabel Label_NextTobe;
    public UILabel Label_UpperLevDes;
    public UISprite Sprite_ProcessValue;
    public GameObject Obj_GoldRight;
    public GameObject Obj_PanelNextDes;
    public UITexture Texture_TopBg;

    private Item_VipLogo vipLogo1;
    private Item_VipLogo vipLogo2;

	void Start () 
    {
		
	}

    public void InitUI(VipSelfInfo _self, bool _showTopBg)
    {
        Texture_TopBg.gameObject.SetActive(_showTopBg);
      
        // Level 0 has no logo, so a text label is shown in its place.
        if (_self.CurrentLev == 0)
        {
            Label_CurrentVipLevel.gameObject.SetActive(true);
            Label_CurrentVipLevel.text = LanguageManager.GetLanguage("200,256");
        }
        else
        {
            
            Label_CurrentVipLevel.gameObject.SetActive(false);
            if (vipLogo1 == null)
            {
                vipLogo1 = UIManager.InistateGameObject<Item_VipLogo>("Component/Item_VipLogo", "Item_VipLogo", gameObject, new Vector3(0, 0, -5), Vector3.one);
                vipLogo1.InitUI(_self.CurrentLev, true);
            }
            else
            {
                vipLogo1.InitUI(_self.CurrentLev, true);
            }

        }

        
        Label_NextTitle.text = LanguageManager.GetLanguage("200,267");
        Label_NextRechargeGoldNums.text = _self.NextLevNeedGoldNums.ToString();//   需充值
        Label_NextTobe.text = LanguageManager.GetLanguage("200,268");// 即可升到
        // Shifts the part after the gold number right by 13 units per digit; for 500 (three
        // digits), x = -37.6 + 39 = 1.4.
        float x = -37.6f + _self.NextLevNeedGoldNums.ToString().Length * 13;
        Obj_GoldRight.transform.localPosition = new Vector3(x, 0, 0);

        Label_UpperLevDes.gameObject.SetActive(_self.CurrentLev == 15);
        Obj_PanelNextDes.SetActive((_self.CurrentLev < 15));
        Label_UpperLevDes.text = LanguageManager.GetLanguage("200,269");// 您已达到最高vip等级

        if (vipLogo2 == null)
        {
            // This logo is parented to Obj_GoldRight, so it moves with the position computed
            // above.
            vipLogo2 = UIManager.InistateGameObject<Item_VipLogo>("Component/Item_VipLogo", "Item_VipLogo", Obj_GoldRight, new Vector3(457.34f, 21.5f, -5), Vector3.one);
            vipLogo2.InitUI(_self.NextLev, true, new Vector3(-114.1f, 62.7f, 0), new Vector3(0.7f, 0.7f));
        }
        else
        {
            vipLogo2.InitUI(_self.NextLev, true, new Vector3(-114.1f, 62.7f, 0), new Vector3(0.7f, 0.7f));
        }

        //当前vip充值进度显示
        Sprite_ProcessValue.fillAmount = Mathf.Min((float)_self.CurrentBuyGoldNums / _self.NextLevArrivedGoldNums, 1);
        // The bar above is capped at 1: 300 of 1000 fills 0.3, and 1200 of 1000 still fills 1. The
        // label shows the same two numbers until IsMax, then MAX.
        Label_Process.text = !_self.IsMax ? string.Format("{0}/{1}", _self.CurrentBuyGoldNums, _self.NextLevArrivedGoldNums) : "MAX";
    }
	}
