/*
 * Ordered child list on top of CollectionBase: Add is internal, so outside the assembly nodes are
 * added through XmlNode.AppendChild, and an index past the end reads as null.
 */
using System.Collections;
using System.Xml;
using System.Xml.XPath;

namespace CommonTool.Xml
{
    public class XmlNodeList : CollectionBase
    {
        /// <summary>
        /// NodeList构造函数
        /// 获取XML节点的节点集合
        /// </summary>
        public XmlNodeList() : base() { }

        internal void Add(XmlNode node)
        {
            base.InnerList.Add(node);
        }

        /// <summary>
        /// 获取指定位置的节点集合的节点
        /// </summary>
        public XmlNode this[int index]
        {
            get
            {
                // An index at or past Count yields null; a negative index throws from the inner
                // list.
                if (base.InnerList.Count > index)
                {
                    XmlNode node = base.InnerList[index] as XmlNode;
                    return node;
                }
                return null;
            }
        }
    }
}
