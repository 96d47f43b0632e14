using UnityEngine;

/// <summary>
/// 流程背景脚本
/// </summary>
public class GameBgStage : MonoBehaviour
{
    /// <summary>
    /// 下部贴图
    /// </summary>
    public GameObject Sprite_BottomBg;
    /// <summary>
    /// 左部贴图
    /// </summary>
    public GameObject Sprite_LeftBg;
    /// <summary>
    /// 右部贴图
    /// </summary>
    public GameObject Sprite_RighttBg;
    /// <summary>
    /// 上部贴图
    /// </summary>
    public GameObject Sprite_TopBg;
    // Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 两侧背景是否可见
    /// </summary>
    public bool IsLeftAndRightBgVisiable
    {
        // activeInHierarchy is false while any parent is inactive, so this can be false even right
        // after Show.
        get { return Sprite_LeftBg.activeInHierarchy && Sprite_RighttBg.activeInHierarchy; }
    }

    /// <summary>
    /// 显示两侧背景
    /// </summary>
    public void Show()
    {
        // Only the side images are toggled. The top and bottom images are left as they are.
        Sprite_LeftBg.SetActive(true);
        Sprite_RighttBg.SetActive(true);
    }

    /// <summary>
    /// 隐藏两侧背景
    /// </summary>
    public void Hidden()
    {
        Sprite_LeftBg.SetActive(false);
        Sprite_RighttBg.SetActive(false);
    }
}
