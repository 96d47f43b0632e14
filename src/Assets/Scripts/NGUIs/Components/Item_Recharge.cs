/*
 * Displays one recharge product and, when clicked, passes it to the recharge stage. Init stores
 * the product and fills the labels. The click handler then takes one of two paths by platform: on
 * "tx" it opens the platform-selection stage (only when platforms are listed) and hands it the
 * product; otherwise it sets the product on the GameRechargeStage object already in the scene.
 */
using UnityEngine;

public class Item_Recharge : ListItemBase {

    public UILabel Label_Content;
    /// <summary>
    ///  价格标签
    /// </summary>
    public UILabel Label_Price;

    /// <summary>
    ///充值物品 名称标签
    /// </summary>
    public UILabel Label_Name;

    /// <summary>
    /// 巧克力标签
    /// </summary>
    public UILabel Label_Chocolate; 

    public UITexture Texture_Chocolate;

    public UITexture Texture_Recommend;

    public UISprite Sprite_Icon;

    public UILabel CoinIcon;
     void Start()
    {
        
        CoinIcon.text = LanguageManager.GetLanguage("100,110");//  巧克力符号标签 “B”
    }

    /// <summary>
    /// 充值数据结构
    /// </summary>
    public FirstRecharge RechargeItemData;
  
    /// <summary>
    /// 初始化充值UI
    /// </summary>
    /// <param name="_rechargeItemData"></param>
    public void Init(FirstRecharge _rechargeItemData)
    {
        RechargeItemData = _rechargeItemData;
        InitUI();
    }
    private void InitUI()
    {
        Label_Name.text = RechargeItemData.Name;//商品名称标签     
        // The [00ff00] prefix is an NGUI colour tag that draws the price in green.
        Label_Price.text = "[00ff00]" + RechargeItemData.Price.ToString();//价格标签
        Label_Content.text = RechargeItemData.Des;//备注标签    
        Texture_Recommend.gameObject.SetActive(RechargeItemData.IsRecommend);// 推荐 标签
    }


    /// <summary>
    /// 点击event
    /// </summary>
    public override void Button_OnClick_Item()
    {
        base.Button_OnClick_Item();

        // 保留原充值入口
        if (DataManager.GamePlatForm.Equals("tx"))
        {
            // With an empty platform list, nothing happens on this branch beyond the base click
            // handling.
            if (RechargePlatformManager.RechargeSelectList.Count > 0)
            {
                GameRechargeSelectPlatform game = UIManager.Change<GameRechargeSelectPlatform>("GameSelectRechargeStage", GameObject.Find("GameRechargeStage"), true);
                if (game != null && RechargeItemData != null)
                {
                    game.SelectedRechargeListInfo = this.RechargeItemData;
                }
            }
        }
        else
        {

            // Because of the null checks, a click before Init, or with no GameRechargeStage in the
            // scene, changes nothing.
            GameObject obj = GameObject.Find("GameRechargeStage");
            if (RechargeItemData != null && obj != null)
            {
                obj.GetComponent<GameRechargeStage>().SelectedRechargeListInfo = this.RechargeItemData;
            }
        }

    }
}
