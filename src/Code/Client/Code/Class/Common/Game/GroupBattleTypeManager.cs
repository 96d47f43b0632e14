/*
 * Maps a group battle stage value to the resource path of its icon texture: Eight, Four, Two and
 * One each have their own path, and any other value returns an empty string rather than null.
 */
using UnityEngine;

public class GroupBattleTypeManager
{
    public static string GetTexturePath(EnumGroupBattleType en)
    {
        if (en == EnumGroupBattleType.Eight) 
        {
            return "Texture/icon/baqiangsai";
        }

        if (en == EnumGroupBattleType.Four)
        {
            return "Texture/icon/siqiangsai";
        }
        if (en == EnumGroupBattleType.Two)
        {
            return "Texture/icon/banjuesai";
        }
        if (en == EnumGroupBattleType.One)
        {
            return "Texture/icon/zongjuesai";
        }

        return string.Empty;
    }
}
