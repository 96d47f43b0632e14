/*
 * Shows one player request in a list. SetData fills it from a positional string array, and
 * IsSelected marks it by swapping BgSprite between two sprite names. OnClickFunction clears
 * IsSelected on every MemberRequestItem under the clicked object's parent, selects this row, and
 * raises OnClickEvent.
 */
using UnityEngine;

public class MemberRequestItem : MonoBehaviourBase
{
    public UILabel PlayerNameLabel;
    public UILabel LvLabel;
    public UILabel WinRateLabel;
    public UILabel RankLabel;
    public UISprite BgSprite;
    public UITexture Portrait;
    public GameObject ParentItem;
    public string PlayerId;

    public event ListItemClick OnClickEvent;

    // Use this for initialization
    void Start()
    {
    }

    // 当前条目是否选中 
    bool _isSelected;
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
    /// The array needs at least seven elements: indices 0 to 4 feed the labels and PlayerId, and 5
    /// and 6 feed the head and frame. A shorter array throws. A rank of "-1" is replaced by a
    /// language text.
    /// </summary>
    public void SetData(params string[] param)
    {
        //1.玩家名称； 2.等级； 3. 胜率 ； 4. 排名 -1没排名； 5.玩家code 6.头像 7.头像边框 8.攻击力 9.生命值
        // 玩家名称
        PlayerNameLabel.text = LanguageManager.GetLanguage("300,017") + "：" + param[0];
        // 等级
        LvLabel.text = LanguageManager.GetLanguage("300,018") + "：" + param[1];
        // 胜率
        WinRateLabel.text = LanguageManager.GetLanguage("100,015") + "：" + param[2];
        // 排名
        RankLabel.text = LanguageManager.GetLanguage("300,056") + "：" + (param[3] == "-1" ? LanguageManager.GetLanguage("100,016") : param[3]);
        // 玩家ID
        PlayerId = param[4];
        // 头像
        Item_HeadIconFrame head = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", ParentItem, new Vector3(-72f, 0f, -1f), Vector3.one);
        // A null callback is passed, so clicking this head does nothing from here.
        head.SetHeadIcon(param[5], param[6], null);
    }

    void Update()
    {
        base.UpdateGifFrames();
    }
    private void OnClickFunction(GameObject obj)
    {
        MemberRequestItem[] items = obj.transform.parent.GetComponentsInChildren<MemberRequestItem>();
        foreach (var item in items)
        {
            if (item.IsSelected)
            {
                item.IsSelected = false;
            }
        }
        this.IsSelected = true;
        if (OnClickEvent != null)
        {
            // The second element is this object's name without its first six characters, so a name
            // like "abcdef12" gives "12". A name shorter than six characters throws.
            OnClickEvent(new string[] { PlayerId, this.name.Substring(6) });
        }
    }
}
