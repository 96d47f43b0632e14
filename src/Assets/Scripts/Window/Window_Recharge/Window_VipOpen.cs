/*
 * VIP level-up popup. Start sets the texts and schedules the background particle effect, and
 * InitUI places a VIP logo and a VIP detail item for the given level and description. A click on
 * the mask destroys the window, and a ClickDragPanel event from the detail item hides it.
 */
using UnityEngine;

public class Window_VipOpen : StageBase
{
    //*****Self
    public UnityEngine.GameObject Obj_Anchor;

    //*****=====Language
    public UILabel Label_SmallTips;
    public UILabel Label_Close;

    //*******Other
    public UnityEngine.GameObject Obj_Animaition;

    void Start()
    {
        this.Label_SmallTips.text = LanguageManager.GetLanguage("000,010") + CommonUntils.RandomGetSmallTips();
        this.Label_Close.text = LanguageManager.GetLanguage("000,006");
        Invoke("PlayBgAnimation", 0.5f);/*延时播放粒子特效防止初始化时粒子特效不显示*/
    }

    /// <summary>
    /// 播放背景的播放动画；
    /// </summary>
    void PlayBgAnimation()
    {
        this.Obj_Animaition = UIManager.InistateGameObject("effect/Animation_LevBack", "Animation_LevBack", this.Obj_Anchor
            , new Vector3(7f, 250f, -2f), Vector3.one * 320f);
        // Keeps the created effect in Obj_Animaition so the mask click can destroy it, and shrinks
        // the particles to start size 1.5.
        this.Obj_Animaition.GetComponent<ParticleSystem>().startSize = 1.5f;
    }

    /// <summary>
    /// 升级对话框初始化操作；
    /// </summary>
    /// <param name="_level"></param>
    /// <param name="_des"></param>
    public void InitUI(int _level,string _des)
    {
        //*********Animation
        Item_VipLogo _vipLogo;
        _vipLogo = UIManager.InistateGameObject<Item_VipLogo>("Component/Item_VipLogo", "Item_VipLogo", this.Obj_Anchor
            , new Vector3(450f, 63.9f, -3f), Vector3.one);
        _vipLogo.InitUI(_level, false, Vector3.zero, Vector3.one);

        //************ViP Show
        VipLevVO vipLevVO = new VipLevVO(_level, _des);
        Item_VipShow _item_VipShow;
        _item_VipShow = UIManager.InistateGameObject<Item_VipShow>("Component/Item_VipShow", "Item_VipShow",
            this.Obj_Anchor, new Vector3(-2.2f, -41.38f, -1f), Vector3.one);
        _item_VipShow.InitUI(vipLevVO, EnterStageTypeOfItemVipShow.RechargeStage);
        // The window is hidden through UIManager by name here, unlike the mask click, which
        // destroys it.
        _item_VipShow.ClickDragPanel += () =>
        {
            UIManager.HideWindow("Window_VipOpen");
        };
    }

    #region =====================================事件监听
    public void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Sprite_Mask":
                // The effect may not exist yet if the mask is clicked within the first half
                // second.
                if (this.Obj_Animaition != null)
                {
                    Destroy(this.Obj_Animaition);
                }
                Destroy(this.gameObject);
                break;
        }
    }
    #endregion
}
