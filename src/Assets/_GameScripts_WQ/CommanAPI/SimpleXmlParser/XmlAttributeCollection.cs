/*
 * List of this namespace's XmlAttribute nodes built on CollectionBase, with lookup by position or
 * by name. Append adds without any checks, while SetNamedItem first looks up the name and then
 * either adds the attribute or overwrites the Value of the existing one. Both indexers return null
 * on a miss instead of throwing.
 */
using System;
using System.Linq;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

namespace CommonTool.Xml
{
    public class XmlAttributeCollection : CollectionBase
    {
        /// <summary>
        /// 构造函数
        /// 获取节点属性集合
        /// </summary>
        public XmlAttributeCollection() : base() { }

        /// <summary>
        /// No duplicate-name check; SetNamedItem is the path that keeps names unique.
        /// </summary>
        public void Append(XmlAttribute attribute)
        {
            base.InnerList.Add(attribute);
        }

        /// <summary>
        /// 获取节点属性集合中的特定属性
        /// </summary>
        public XmlAttribute this[int index]
        {
            // An index at or past Count yields null; a negative index still throws from the inner
            // list.
            get
            {
                if (base.InnerList.Count > index)
                {
                    XmlAttribute attribute = base.InnerList[index] as XmlAttribute;
                    return attribute;
                }
                return null;
            }
        }

        public XmlAttribute this[string name]
        {
            get
            {
                // Linear scan with a case-sensitive string comparison; returns the first attribute
                // with that name.
                foreach (XmlAttribute attribute in this)
                {
                    if (attribute.Name == name)
                    {
                        return attribute;
                    }
                }
                return null;
            }
        }

        public void SetNamedItem(XmlNode attribute)
        {
            if (attribute.NodeType != XmlNodeType.Attribute)
            {
                throw new Exception("must set the Attribute Node");
            }
            if (this[attribute.Name] == null)
            {
                XmlAttribute attr = attribute as XmlAttribute;
                if (attr == null)
                {
                    throw new Exception("must set the Attribute Node");
                }
                this.Append(attr);
            }
            else
            {
                // An existing attribute keeps its object identity and only its Value is copied
                // over from the given node.
                this[attribute.Name].Value = attribute.Value;
            }
        }
    }
}
