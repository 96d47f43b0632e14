/// <summary>
/// 奖励类型（0_武魂，1_卡牌，2_碎片，3_装备）
/// </summary>
public enum AwardTypeEnum
{
    /// <summary>
    /// Values follow declaration order: Props is 4 and WuJiang is 5, beyond the four named above.
    /// </summary>
    HeroSoul,
    Hero,
    Soul,
    Kit,
    Props,
    WuJiang
}
