/*
 * Static values: how a card was obtained, plus a change flag and the level, HP, attack and soul
 * ids for a big card.
 */
using UnityEngine;

public class CardInfoManager
{
	public static EnumGetCard GetCardEnum;

    public static bool IsChangeBigCardInfo = false;
    public static int BigCardLev;
    public static int BigCardHp;
    public static int BigCardAttack;
    public static string SoulID =string.Empty;
    public static string SoulGroupId =string.Empty;
}
