/*
 * Shows one group battle reward: the amount as "X n" and an icon chosen by the award type string.
 */
using UnityEngine;

public class ListItem_GroupBattleAward : MonoBehaviour
{
    public UITexture Texture_Award;
    public UILabel Label_AwardNum;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="awardType"></param>
    /// <param name="awardNum"></param>
    public void SetInfo(string awardType, string awardNum)
    {
        Label_AwardNum.text = "X " + awardNum;

        // Two type codes share one icon; an unrecognised type leaves the texture as it was, so a
        // reused item keeps its previous icon.
        if (awardType == "20000022" || awardType == "20000001")
        {
            Texture_Award.mainTexture = Resources.Load<Texture>("Texture/Public_Icon/juntuanbi");
        }
        else if (awardType == "20000021")
        {
            Texture_Award.mainTexture = Resources.Load<Texture>("Texture/Public_Icon/gongxian");
        }
        else if (awardType == "20000020")
        {
            Texture_Award.mainTexture = Resources.Load<Texture>("Texture/Public_Icon/shengwang");
        }
    }
}
