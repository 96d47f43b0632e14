/*
 * Loads textures from Unity Resources at 'Texture/<folder>/<name>', with the folder chosen by
 * texture type.
 */
using UnityEngine;

/// <summary>
/// 依恋保存常用的Texture
/// </summary>
public static class TextureManager
{
    /// <summary>
    /// 获得对应类型图片
    /// </summary>
    public static Texture GetTexture(EnumTextureType type, string name)
    { 
        // Resources.Load returns null for a missing asset, and the as-cast gives null for a
        // non-texture, so callers receive null rather than an exception.
        return Resources.Load(string.Format("Texture/{0}/{1}", GetTypePath(type),name), typeof(Texture)) as Texture;
    }

    /// <summary>
    /// 根据图片的类型获得其目录名
    /// </summary>
    private static string GetTypePath(EnumTextureType type)
    {
        if (type == EnumTextureType.BG)
        {
            return "bg";
        }
        else if (type == EnumTextureType.TitleWord)
        {
            return "title";
        }
        else if (type == EnumTextureType.BtnWord)
        {
            return "btn";
        }
        else if (type == EnumTextureType.Icon)
        {
            return "icon";
        }
        // An unmapped type yields an empty folder, giving a path such as 'Texture//name'.
        return string.Empty;
    }
} // classTextureManager
