/*
 * Shows one selectable card in a list. InitUI places a half-scale BigCard for the PlayerHero under
 * Obj_Main, and skips this when the hero is null. Clicking hides the checked and background marks
 * on every object tagged "ListBg", shows this row's marks, and raises SelectHeroEvent when a hero
 * is set.
 */
using UnityEngine;

public class List_ViceCardStage : ListItemBase
{
    /// <summary>
    /// 移动时隐藏边框
    /// </summary>
    public GameObject Sprite_Checked;
    public GameObject Sprite_Bg;
    /// <summary>
    /// 放置大边框
    /// </summary>
    public GameObject Obj_Main;

    public delegate void SelectHero(PlayerHero _hero);

    public event SelectHero SelectHeroEvent;

    private PlayerHero playerHero;

    void Start()
    {

    }
    public void InitUI(PlayerHero _hero)
    {
        playerHero = _hero;
        if (playerHero != null)
        {
            BigCard _bigCard = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard", Obj_Main, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
            if (_bigCard != null)
            {
                _bigCard.SetBaseInfo(playerHero);
            }
        }
    }
    /// <summary>
    /// Item点击事件
    /// </summary>
    public override void Button_OnClick_Item()
    {
        // FindGameObjectsWithTag returns only active objects. Each one must carry
        // List_ViceCardStage, because the loop uses the component without a null check.
        bgArry = GameObject.FindGameObjectsWithTag("ListBg");
        foreach (GameObject obj in bgArry)
        {
            List_ViceCardStage item = obj.GetComponent<List_ViceCardStage>();
            item.Sprite_Checked.gameObject.SetActive(false);
            item.Sprite_Bg.gameObject.SetActive(false);
        }
        Sprite_Checked.gameObject.SetActive(true);
        Sprite_Bg.gameObject.SetActive(true);
        if (SelectHeroEvent != null)
        {
            if (playerHero != null)
            {
                SelectHeroEvent(playerHero);
            }
        }
    }
}
