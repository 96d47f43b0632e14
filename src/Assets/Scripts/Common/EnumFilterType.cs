/*
 * Bit flags combine: FilterCountry | FilterStar is 5, and None means no filter.
 */
using System;

/// <summary>
/// 卡牌筛选方式（可组合）
/// </summary>
[Flags]
public enum EnumFilterType
{
    None = 0,
    FilterCountry = 1,
    FilterProperty = 2,
    FilterStar = 4
}
