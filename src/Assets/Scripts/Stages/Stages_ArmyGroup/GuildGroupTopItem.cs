/*
 * Shows one row of a legion ranking. SetData takes eight strings in a fixed order: name, legion
 * name, leader name, prestige, rank, head code, logo code and a numeric logo value. Each of the
 * first four labels gets a language prefix.
 */
using UnityEngine;
using Cfg;

/// <summary>
/// GuildGroupTopStage列表item组件
/// </summary>
public class GuildGroupTopItem : MonoBehaviourBase
{

    public UILabel BJNameLabel;

    public UILabel LegionNameLabel;

    public UILabel LegionMasterNameLabel;

    public UILabel LegionPrestigeLabel;

    /// <summary>
    /// 排名数字
    /// </summary>
    public UILabel RankLabel;

    /// <summary>
    /// 军团长头像
    /// </summary>
    public UITexture Portrait;

    /// <summary>
    /// 名词图片
    /// </summary>
    public UISprite RankSprite;

    /// <summary>
    /// 军团徽标
    /// </summary>
    public Item_LegionLogo LegionLogo;

    void Start()
    {



    }


    public void SetData(params string[] param)
    {
        BJNameLabel.text = LanguageManager.GetLanguage("300,140") + param[0];
        LegionNameLabel.text = LanguageManager.GetLanguage("300,141") + param[1];
        LegionMasterNameLabel.text = LanguageManager.GetLanguage("300,142") + param[2];
        LegionPrestigeLabel.text = LanguageManager.GetLanguage("200,171") + ":" + param[3];//显示军团声望
        // Ranks 1 to 3 use a sprite named after the rank, e.g. "2" selects sprite "2". Rank 4 or
        // above hides the sprite and prints the number instead. int.Parse throws if the rank or
        // the logo value is not numeric.
        if (int.Parse(param[4]) < 4)
        {
            RankSprite.spriteName = param[4];
            RankSprite.MakePixelPerfect();
        }
        else
        {
            RankSprite.gameObject.SetActive(false);
            RankLabel.text = param[4];
        }
        AssetBundleUntils.LoadHeadTexture(param[5], this.Portrait);
        LegionLogo.InitUI(param[6], int.Parse(param[7]));
    }



    // Update is called once per frame
    void Update()
    {
        base.UpdateGifFrames();
    }
}
