/*
 * A legion ranking row that loads its decorative background at start. It fills the name, level,
 * post, prestige, rank text and portrait from a six-item parameter array.
 */
using UnityEngine;

/// <summary>
/// 军团排行榜列表项脚本
/// </summary>
public class LegionRankingItem : MonoBehaviourBase
{
	public UILabel		PlayerNameLabel;
	public UILabel		LvLabel;
	public UILabel 		PrestigeLabel;
	public UILabel		PostLabel;
	public UITexture	Portrait;
	public UILabel		RankLabel;
	public UISprite		RankSprite;
	public UITexture	DecorSprite;

	void Start ()
	{
		DecorSprite.mainTexture = TextureManager.GetTexture (EnumTextureType.BackGround, "rankbottom");
	}

	public void SetData (params string[] param)
	{
		PlayerNameLabel.text = LanguageManager.GetLanguage ("300,017") + "：" + param [0];
		LvLabel.text = LanguageManager.GetLanguage ("300,018") + "：" + param [1];
		PostLabel.text = LanguageManager.GetLanguage ("300,147") + "：" + param [2];
		// Index 3 goes to PrestigeLabel under the same language key the member row uses for
		// contribution.
		PrestigeLabel.text = LanguageManager.GetLanguage ("300,150") + "：" + param [3];
		RankLabel.text = param [4];

		AssetBundleUntils.LoadHeadTexture(param [5],Portrait);
	}

	void update() {
		UpdateGifFrames();
	}
}
