/*
 * Rebuilds the card list: empties the grid, resets paging counters, loads heroes or kits per
 * StrengthManager.StrengthType, then shows the first batch and labels.
 */
using UnityEngine;

public partial class StrengthHeroStage
{
    /// <summary>
    /// 按当前的筛选与排序重建卡牌列表，先显示一屏，其余在拖动时加载
    /// </summary>
    void InitList()
    {
        while (Grid.transform.childCount > 0)
        {
            Destroy(Grid.transform.GetChild(0).gameObject);
            // Unparenting now lowers childCount; Destroy alone waits until frame end, so the loop
            // would never finish.
            Grid.transform.GetChild(0).parent = null;
        }
        showListCount = 0;
        showListPosition = 0;
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            _curHeroList = StrengthManager.GetPlayerHeroCollection();
            showListMax = _curHeroList.Count;
        }
        else
        {
            _curKitList = StrengthManager.GetKitCollection();
            showListMax = _curKitList.Count;
        }
        onDragShowCard();
        InitLabel();
        GameMask.DestoryMask();
    }
}
