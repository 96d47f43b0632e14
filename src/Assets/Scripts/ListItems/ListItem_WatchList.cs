/*
 * Shows a rank range and the reward tied to it. InitUI writes the range label, then looks up
 * _typeCode in DataManager.DictResouceType. Type "将领" spawns a card head, type "锦囊" spawns a kit
 * head, and any other type shows an icon loaded from Resources. A type code missing from the
 * dictionary leaves only the rank label. Clicking a card or kit head hides the world boss and
 * watch list stage objects, opens a detail stage, and re-shows those objects when that stage's
 * return button is pressed.
 */
using UnityEngine;

public class ListItem_WatchList : ListItemBase
{

    public UILabel Label_RankNumber;
    public UILabel Label_Content;

    #region 初始
    void Start()
    {

    }

    public void InitUI(int _beginNum, int _endNum, string _typeCode, string _contentName, string _contentCode)
    {

        // 显示排名范围
        Label_RankNumber.text = string.Format(LanguageManager.GetLanguage("200,122"), _beginNum == _endNum ? _beginNum.ToString() : _beginNum + "-" + _endNum);
        if (DataManager.DictResouceType.ContainsKey(_typeCode))
        {
            string _type = DataManager.DictResouceType[_typeCode];
            if (_type == "将领")
            {
                // 显示头像和名称
                Label_Content.text = LanguageManager.GetLanguage(_typeCode) + ": [ffff00]" + _contentName + "[-]";
                HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", gameObject, new Vector3(-113.87f, 150.84f, -50f), Vector3.one);
                _head.CardCode = _contentCode;
                // 显示卡牌头像
                _head.SetIconAndBorder(_contentCode, -1, EnumHeadType.Head);
                _head.GameObjectClickEvent += HeroItem_Click;
            }
            else if (_type == "锦囊")
            {
                // 显示锦囊
                Label_Content.text = LanguageManager.GetLanguage(_typeCode) + ": [ffff00]" + _contentName + "[-]";
                HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/KitHead", "IconItem", gameObject, new Vector3(-113.87f, 150.84f, -50f), Vector3.one);
                _head.CardCode = _contentCode;
                _head.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(_contentCode);
                _head.GameObjectClickEvent += KitItem_Click;
            }
            else
            {
                // 显示奖励
                Label_Content.text = LanguageManager.GetLanguage(_typeCode) + ": [ffff00]" + _contentCode + "[-]";
                Item_Gold _item = UIManager.InistateGameObject<Item_Gold>("Component/Item_Gold", "IconItem", gameObject, new Vector3(-113.87f, 150.84f, -50f), Vector3.one);
                // The icon path is built from the type code, so type code "5" loads
                // "Texture/Icon_Props/Icon_5". A resource that cannot be found leaves the texture
                // null.
                _item.Texture_Icon.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + _typeCode, typeof(Texture)) as Texture;
            }
        }
    }

    /// <summary>
    /// 卡牌点击事件
    /// </summary>
    private void HeroItem_Click(GameObject _sender)
    {
        Item_CardBase _heroItem = _sender.GetComponent<Item_CardBase>();
        if (_heroItem == null)
        {
            return;
        }
        string _code = _heroItem.CardCode;
        if (!string.IsNullOrEmpty(_code))
        {

            // Both stage objects are found while they are still active, because GameObject.Find
            // does not return inactive objects. The return handler reuses these captured
            // references to re-activate them.
            GameObject _worldBoss = GameObject.Find("GameWorldBossStage");
            if (_worldBoss != null)
            {
                _worldBoss.gameObject.SetActive(false);
            }

            GameObject _watchList = GameObject.Find("GameWatchListStage");
            if (_watchList != null)
            {
                _watchList.gameObject.SetActive(false);
            }
            // The card stage is shown with no parent, so the return handler hides it by name
            // alone.
            CardStage _stage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
            _stage.CardCode = _code;
            _stage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            _stage.ButtonReturnClick += () =>
            {
                UIManager.HideWindow("CardStage");
                if (_watchList != null)
                {
                    _watchList.gameObject.SetActive(true);
                }
                if (_worldBoss != null)
                {
                    _worldBoss.gameObject.SetActive(true);
                }

            };

        }
    }

    /// <summary>
    /// 锦囊点击事件
    /// </summary>
    private void KitItem_Click(GameObject _sender)
    {
        // The kit head goes through the same hide, show and restore flow. The sender is still read
        // as an Item_CardBase, and nothing opens without one or without a card code.
        Item_CardBase _heroItem = _sender.GetComponent<Item_CardBase>();
        if (_heroItem == null)
        {
            return;
        }
        string _code = _heroItem.CardCode;
        if (!string.IsNullOrEmpty(_code))
        {
            GameObject _worldBoss = GameObject.Find("GameWorldBossStage");
            if (_worldBoss != null)
            {
                _worldBoss.gameObject.SetActive(false);
            }
            GameObject _watchList = GameObject.Find("GameWatchListStage");
            if (_watchList != null)
            {
                _watchList.gameObject.SetActive(false);
            }
            CardKitStage _stage = UIManager.ShowWindow<CardKitStage>("CardKitStage", null, "Stages/");
            _stage.CardCode = _code;
            _stage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            _stage.ButtonReturnClick += () =>
            {
                UIManager.HideWindow("CardKitStage");
                if (_watchList != null)
                {
                    _watchList.gameObject.SetActive(true);
                }
                if (_worldBoss != null)
                {
                    _worldBoss.gameObject.SetActive(true);
                }
            };
        }
    }

    #endregion





}
