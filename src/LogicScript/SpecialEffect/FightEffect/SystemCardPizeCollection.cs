/*
 * A Collection of CardPrize that AddCardPrizes fills from a server XML table, adding one prize per
 * child node; a null table adds nothing.
 */
using CommonTool.Xml;
using System;

/// <summary>
/// 获得的卡牌奖励
/// </summary>
public class SystemCardPizeCollection : Collection<CardPrize>
{
    public SystemCardPizeCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// 从服务端返回的卡牌表添加奖励（a 代码，b Id，c 名称，d 星级）
    /// </summary>
    public void AddCardPrizes(XmlNode _table)
    {
        if (_table == null)
            return;
        foreach (XmlNode node in _table)
        {
            CardPrize card = new CardPrize();
            card.Code = node.Attributes["a"].Value;
            card.Id = node.Attributes["b"].Value;
            card.Name = node.Attributes["c"].Value;
            // Star must be numeric text, because Convert.ToInt32 throws otherwise.
            card.Star = Convert.ToInt32(node.Attributes["d"].Value);
            Add(card);
        }
    }
}
