/*
 * Abstract base of the tree: each node owns a child list and an attribute collection, and
 * AppendChild sets the parent link. Serialization is a mutual recursion in which GetElementNode
 * opens a tag, GetInnerXml writes the attributes and the tag close followed by the children, and
 * GetElementNode then writes the end tag when there are children. InnerText concatenates the text
 * of all descendant text nodes, and InnerXml serializes only the children of the node it is called
 * on.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace CommonTool.Xml
{

    public abstract class XmlNode : IEnumerable
    {

        protected XmlNodeList _nodeList;
        protected XmlAttributeCollection _attributes;
        protected XmlNode _parentNode;
        protected XmlNodeType _nodeType;

        public XmlNode(XmlNodeType nodeType)
        {
            this._nodeType = nodeType;
            this._nodeList = new XmlNodeList();
            this._attributes = new XmlAttributeCollection();
        }

        public XmlNodeList ChildNodes
        {
            get
            {
                return this._nodeList;
            }
        }

        public XmlAttributeCollection Attributes
        {
            get
            {
                return _attributes;
            }
        }
        /// <summary>
        /// 生成 节点
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="sb"></param>
        private void GetInnerText(XmlNodeList nodeList, StringBuilder sb)
        {
            // Checks the node the property was read on, which stays the same through the
            // recursion; only a Text node passes this check.
            if (this.NodeType == XmlNodeType.Text)
            {
                sb.Append(Value);
            }

            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Text)
                {
                    sb.Append(node.Value);
                }
                else if (node.NodeType == XmlNodeType.Element)
                {
                    GetInnerText(node.ChildNodes, sb);
                }
            }
        }

        public virtual string InnerText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                GetInnerText(this._nodeList, sb);
                return sb.ToString();
            }

            set
            {
                // Replaces all children with a single text node; attributes are kept.
                ChildNodes.Clear();
                XmlText node = new XmlText();
                node.Value = value;
                AppendChild(node);
            }
        }
        /// <summary>
        /// 整个xml 节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="sb"></param>
        private void GetInnerXml(XmlNode node, StringBuilder sb,bool isFirst)
        {
            // This is the type of the node the property was read on, so InnerXml on a Text node
            // returns its raw, unescaped Value.
            if (NodeType == XmlNodeType.Text)
            {
                sb.Append(Value);
                return;
            }
            // isFirst skips the node's own attributes, because InnerXml omits the node's own tag.
            if (!isFirst)
            {
                bool hasAttribute = false;
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    hasAttribute = true;
                    sb.Append(string.Format(" {0}=\"{1}\"", attribute.Name, System.Security.SecurityElement.Escape(attribute.Value)));
                }
                // The tag is closed here only when attributes were written, since GetElementNode
                // already closed it otherwise. Example: R with a="1" and no children gives <R
                // a="1"/>.
                if (hasAttribute)
                {
                    if (node.ChildNodes.Count == 0)
                    {
                        sb.Append("/>");
                    }
                    else
                    {
                        sb.Append(">");
                    }
                }
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Text)
                {
                    // Text is escaped with SecurityElement.Escape, as attribute values are above;
                    // names are written unescaped.
                    sb.Append(string.Format("{0}", System.Security.SecurityElement.Escape(childNode.Value)));
                }
                else if (childNode.NodeType == XmlNodeType.Element)
                {
                    GetElementNode(childNode, sb, false);
                }
            }
        }

        private void GetElementNode(XmlNode node, StringBuilder sb, bool isFirst)
        {
            if (node.Attributes.Count == 0)
            {
                if (node.ChildNodes.Count == 0)
                {
                    sb.Append(string.Format("<{0}/>", node.Name));
                }
                else
                {
                    sb.Append(string.Format("<{0}>", node.Name));
                }
            }
            else
            {
                sb.Append(string.Format("<{0}", node.Name));
            }
            GetInnerXml(node, sb, isFirst);
            // An end tag is written only when there are children, matching the self-closed forms
            // above.
            if (node.ChildNodes.Count > 0)
            {
                sb.Append(string.Format("</{0}>", node.Name));
            }
        }

        public virtual string InnerXml
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                GetInnerXml(this, stringBuilder,true);
                return stringBuilder.ToString();
            }
        }

        public virtual string OuterXml
        {
            get
            {
                // A node with no parent, such as the document or a detached element, yields its
                // children only, with no enclosing tag.
                if (ParentNode == null)
                {
                    return InnerXml;
                }
                else
                {
                    if (this.NodeType == XmlNodeType.Attribute)
                    {
                        // This form writes the value unescaped.
                        return string.Format("{0}=\"{1}\"", Name, Value);
                    }
                    StringBuilder stringBuilder = new StringBuilder();
                    GetElementNode(this, stringBuilder, false);
                    return stringBuilder.ToString();
                }
            }
        }

        public XmlNode FirstChild
        {
            get
            {
                // Both FirstChild and LastChild return null when there are no children.
                if (this._nodeList.Count > 0)
                {
                    return this._nodeList[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public XmlNode LastChild
        {
            get
            {
                int index = _nodeList.Count;
                if (index > 0)
                {
                    return _nodeList[index - 1];
                }
                else
                {
                    return null;
                }
            }
        }

        public XmlNode ParentNode
        {
            get
            {
                return _parentNode;
            }
        }

        public virtual string Name
        {
            get;
            set;
        }

        public virtual string Value
        {
            get;
            set;
        }

        public virtual XmlNodeType NodeType
        {
            get
            {
                return _nodeType;
            }
        }

        public void AppendChild(XmlNode newChildNode)
        {
            // The node is not removed from any previous parent's list, so appending it twice
            // leaves it in both lists with the later parent recorded.
            newChildNode._parentNode = this;
            ChildNodes.Add(newChildNode);
        }

        public void RemoveChild(XmlNode removeChildNode)
        {
            // Matches by reference; the removed node's ParentNode is left pointing here.
            for (int i = 0; i < this.ChildNodes.Count; ++i)
            {
                if (this.ChildNodes[i] == removeChildNode)
                {
                    ChildNodes.RemoveAt(i);
                }
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates children only, not attributes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (XmlNode node in this.ChildNodes)
            {
                yield return node;
            }
        }

        #endregion

        public bool HasChildNodes
        {
            get
            {
                return this.ChildNodes.Count > 0;
            }
        }
    }

    public class XmlAttribute : XmlNode
    {
        public XmlAttribute() : base(XmlNodeType.Attribute) { }
    }

    public class XmlElement : XmlNode
    {
        public XmlElement() : base(XmlNodeType.Element) { }

        public bool HasAttribute(string name)
        {
            return Attributes[name] != null;
        }

        public bool HasAttributes
        {
            get { return Attributes.Count > 0; }
        }
    }

    public class XmlText : XmlNode
    {
        public XmlText()
            : base(XmlNodeType.Text)
        {
            Name = "#text";
        }
    }
}
