/*
 * Drives one row of a player ranking list. SetInfo writes title:value labels, and SetValue loads
 * the head icon and shows the rank as text or as a sprite. Setting HasTimer starts a one-second
 * countdown on RemainTime that rewrites NumLabel and, at zero, destroys the row and raises
 * OnResetGrid. Clicking the row selects it and deselects its siblings; clicking the icon reports
 * the player id.
 */
using System;
using UnityEngine;

public class TencentHeroItem : MonoBehaviourBase
{
    public UITexture IconSprite;
    public UILabel LvLabel;
    public UILabel NickLabel;
    public UILabel NumLabel;
    public UILabel RankLabel;
    public UISprite BgSprite;
	public UISprite RankSprite;
	public UITexture RankFontTexture;
    private bool _isSelected;
    /// <summary>
    /// One-shot request flag: Update clears it and starts the countdown, whose first tick reads
    /// RemainTime one second later.
    /// </summary>
    public bool HasTimer;
    public long RemainTime;
    private string freeTime = string.Empty;
    public string PlayerId = string.Empty;
    public string PlayerName = string.Empty;
    public event ListItemClick OnSelectClickEvent;
    public event ListItemClick OnIconClickEvent;
    public event ListItemClick OnResetGrid;

    /// <summary>
    /// The setter also swaps BgSprite between the selected and normal images, so a selection shows
    /// without any other call.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return this._isSelected;
        }
        set
        {
            this._isSelected = value;
            if (this._isSelected)
            {
                this.BgSprite.spriteName = "select_select";
            }
            else
            {
                this.BgSprite.spriteName = "select_normal";
            }
        }
    }

    private void Start()
    {
		RankFontTexture.mainTexture=TextureManager.GetTexture(EnumTextureType.BackGround,"rankbottom");
		if(LanguageManager.IsKorea)
		{
			RankFontTexture.MakePixelPerfect();
			RankFontTexture.transform.localPosition=new Vector3(-380.5f,70f,-2f);
		}
    }

    /// <summary>
    /// Runs once a second. With RemainTime 3 the label shows 2, then 1, then 0, and the fourth tick
    /// destroys the row and sends OnResetGrid an empty array.
    /// </summary>
    private void UpdateServerTime()
    {
        if (this.RemainTime > 0L)
        {
            this.RemainTime -= 1L;
            this.NumLabel.text = freeTime + ":" + CommonUntils.GetRemainTimeString(this.RemainTime);
        }
        else
        {
            DestroyImmediate(base.gameObject);
            if (this.OnResetGrid != null)
            {
                this.OnResetGrid(new string[0]);
            }
        }
    }

    private void Update()
    {
        base.UpdateGifFrames();

        if (HasTimer)
        {
            HasTimer = false;
            freeTime = LanguageManager.GetLanguage("100,024");
            base.InvokeRepeating("UpdateServerTime", 1f, 1f);
        }

    }

    private void OnClickFunction(GameObject obj)
    {
        if (obj.name == base.gameObject.name)
        {
            // Clears the selection on every active sibling row under the same parent before
            // selecting this one.
            TencentHeroItem[] componentsInChildren = obj.transform.parent.GetComponentsInChildren<TencentHeroItem>();
            foreach (TencentHeroItem item in componentsInChildren)
            {
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                }
            }
            this.BgSprite.spriteName = "select_select";
            this.IsSelected = true;
            if (this.OnSelectClickEvent != null)
            {
                this.OnSelectClickEvent(new string[] { this.PlayerId, this.PlayerName });
            }
        }
        else if (obj.name == "IconSprite")
        {
            // A click on the child named IconSprite reports only the player id; clicks on
            // Texture_Gift do nothing.
            if (this.OnIconClickEvent != null)
            {
                this.OnIconClickEvent(new string[] { this.PlayerId });
            }
        }
        else if (obj.name == "Texture_Gift")
        {
        }
    }

    /// <summary>
    /// This variant takes its caption texts from the caller; wintitle is accepted but no win label
    /// is written.
    /// </summary>
    public void SetInfo(string playerID, string headerCode, string nametitle,string lvtitle,string numbertitle, string wintitle, string name, string lv, string number, string win, int rankLevel)
    {
        this.LvLabel.text = string.Format("{0}:{1}", lvtitle, lv);
        this.NumLabel.text = string.Format("{0}:{1}",numbertitle, number);
        this.NickLabel.text = string.Format("{0}:{1}", nametitle, name);
        SetValue(playerID, headerCode, name, lv, number, rankLevel, win);
    }

    public void SetInfo(string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win)
    {
        this.LvLabel.text = string.Format("{0}:{1}", LanguageManager.GetLanguage("100,014"), lv);
        this.NumLabel.text = string.Format("{0}:{1}",LanguageManager.GetLanguage("200,161"), number);
        this.NickLabel.text = string.Format("{0}:{1}", LanguageManager.GetLanguage("100,012"), name);
        SetValue(playerID, headerCode, name, lv, number, rankLevel, win);
    }

    public void SetValue(string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win)
    {
        // Head art for the fenrolintv platform loads through the base class coroutine; every other
        // platform uses AssetBundleUntils.
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
           StartCoroutine(LoadHeadTexture(IconSprite, headerCode));
        }
        else
        {
           AssetBundleUntils.LoadHeadTexture(headerCode, IconSprite);
        }
        
        this.PlayerId = playerID;
        this.PlayerName = name;
        // Rank display: -1 or 0 shows a localized caption, 1 to 3 shows the sprite named by the
        // number, and anything else shows the number as text, so 7 shows "7". Each branch only
        // activates its own widget.
        if (rankLevel == -1 || rankLevel == 0)
        {
            this.RankLabel.gameObject.SetActive(true);
            this.RankLabel.text = LanguageManager.GetLanguage("100,016");
        }
        else if (rankLevel == 1 || rankLevel == 2 || rankLevel == 3)
        {
            this.RankSprite.gameObject.SetActive(true);
            this.RankSprite.spriteName = rankLevel.ToString();
            this.RankSprite.MakePixelPerfect();
        }
        else
        {
            this.RankLabel.gameObject.SetActive(true);
            this.RankLabel.text = rankLevel.ToString();
        }
    }
}
