/*
 * Ranking list row that fills its labels, portrait and rank badge from positional string
 * arguments, and swaps its background sprite when selected. Update advances animated portrait
 * frames every frame.
 */
using UnityEngine;

public class BJGuildItem : MonoBehaviourBase 
{
    public UILabel NickNameLabel;
    public UILabel LvLabel;
    public UILabel CombatStrLabel;
    public UILabel LegionNameLabel;
    public UILabel RankLabel;
    public UITexture Portrait;
    public UISprite BgSprite;
    public UISprite RankSprite;

    private bool _isSelected;

    void Start ()
    {
	    
	}

    void Update()
    {
        base.UpdateGifFrames();
    }

    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (_isSelected)
            {
                BgSprite.spriteName = "select_select";
            }
            else
            {
                BgSprite.spriteName = "select_normal";
            }
        }
    }

    /// <summary>
    /// Arguments: 0 nickname, 1 combat strength, 2 level, 3 legion name (empty shows a localized
    /// fallback), 4 head texture key, 5 rank.
    /// </summary>
    public void SetData(params string[] param)
    {
        NickNameLabel.text = LanguageManager.GetLanguage("300,017") + "：" + param[0];
        CombatStrLabel.text = LanguageManager.GetLanguage("300,058") + "：" + param[1];
        LvLabel.text = LanguageManager.GetLanguage("100,014") + "：" + param[2];
        LegionNameLabel.text = LanguageManager.GetLanguage("300,154") + "：" + (param[3] == string.Empty ? LanguageManager.GetLanguage("300,189") : param[3]);

        // int.Parse throws on a non-numeric rank. A rank below 4 uses the sprite named by the rank
        // string; any other rank hides the sprite and shows the number in RankLabel.
        if (int.Parse(param[5]) < 4)
        {
            RankSprite.spriteName = param[5];
            RankSprite.MakePixelPerfect();
        }
        else
        {
            RankSprite.gameObject.SetActive(false);
            RankLabel.text = param[5];
        }


        AssetBundleUntils.LoadHeadTexture(param[4],Portrait);
    }

    /// <summary>
    /// Arguments: 0 nickname, 1 combat strength, 2 head texture key, 3 rank, with the same badge
    /// rule as SetData.
    /// </summary>
    public void SetFenrolinData(params string[] param)
    {
        NickNameLabel.text = LanguageManager.GetLanguage("300,017") + "：" + param[0];
        CombatStrLabel.text = LanguageManager.GetLanguage("300,058") + "：" + param[1];
        AssetBundleUntils.LoadHeadTexture(param[2], Portrait);

        if (int.Parse(param[3]) < 4)
        {
            RankSprite.spriteName = param[3];
            RankSprite.MakePixelPerfect();
        }
        else
        {
            RankSprite.gameObject.SetActive(false);
            RankLabel.text = param[3];
        }
    }

    void OnClickFunction(GameObject obj)
    {
        
    }
}
