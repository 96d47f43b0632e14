/*
 * One row of a ranking list showing a rank sprite or number, a logo texture loaded by a coroutine,
 * a tinted name, a fixed description and a fans total. Update advances gif frames every frame.
 */
using UnityEngine;
using CommonTool.Xml;

public class BjRankItem : StageBase {

    public UISprite Sprite_RankNumber;
    public UILabel Label_RankNumber;
    public UILabel Label_Name;
    public UILabel Label_FansFight;
    public UILabel Label_Description;
    public UITexture Texture_Logo;

    #region 初始化函数

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="_rankItem"></param>
    public void InitUI(BjRankVO _rankItem)
    {
        int rank = _rankItem.RankNumber;
        // Ranks of 3 and below use a sprite named after the number. Higher ranks use the label.
        Sprite_RankNumber.gameObject.SetActive(rank <= 3);
        Label_RankNumber.gameObject.SetActive(rank > 3);
        if (rank <= 3)
        {
            Sprite_RankNumber.spriteName = rank.ToString();
            Sprite_RankNumber.MakePixelPerfect();
        }
        else
        {
            Label_RankNumber.text = rank.ToString();
        }

        StartCoroutine(LoadHeadTexture(Texture_Logo, _rankItem.CardCode));
        Texture_Logo.MakePixelPerfect();

        Label_Name.text = "[ffc100]" + _rankItem.BjName;
        Label_Description.text = LanguageManager.GetLanguage("300,206");
        Label_FansFight.text = LanguageManager.GetLanguage("200,190") + " : " + _rankItem.FansTotalNum;
    }
    #endregion

    void Update()
    {
        base.UpdateGifFrames();
    }
}
