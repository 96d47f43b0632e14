/// <summary>
/// 卡牌技能
/// </summary>
public class Skill : GameItem
{
    /// <summary>
    /// 开启等级
    /// </summary>
    public int Level;
    /// <summary>
    /// 介绍
    /// </summary>
    public string Intro = string.Empty;
    /// <summary>
    /// 类型
    /// </summary>
    public string Type = string.Empty;
}
