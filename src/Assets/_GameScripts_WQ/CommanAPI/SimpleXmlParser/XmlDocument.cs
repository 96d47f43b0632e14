/*
 * Builds a lightweight node tree, either from XML read by System.Xml.XmlReader or from a
 * comma-separated escaped string. Init keeps a stack of open elements: each element or text node
 * is appended to the element on top of the stack, or to the document when the stack is empty, and
 * an end tag pops the stack. Reader node types other than Element, Text and EndElement (comments,
 * whitespace, CDATA, declarations) are dropped. The Create* factories return detached nodes that
 * the caller must attach with AppendChild, and Save writes the serialized children to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Security;

namespace CommonTool.Xml
{
    public class XmlDocument : XmlNode
    {
        /// <summary>
        /// Set by LoadXml and Load just before Init consumes it.
        /// </summary>
        XmlReader reader;

        public XmlDocument() : base(XmlNodeType.None)
        {
        }

        private void Init()
        {
            Stack<XmlNode> stackItems = new Stack<XmlNode>();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        XmlNode parentNode = null;
                        XmlNode node = CreateElement(reader.Name);
                        // Captured before MoveToNextAttribute moves the reader onto attribute
                        // nodes, where IsEmptyElement would no longer describe the element.
                        bool empty = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            XmlAttribute attribute = CreateAttribute(reader.Name, reader.Value);
                            node.Attributes.Append(attribute);
                        }

                        if (stackItems.Count > 0)
                        {
                            parentNode = stackItems.Peek();
                            parentNode.AppendChild(node);
                        }
                        else
                        {
                            AppendChild(node);
                        }

                        // A self-closing element produces no EndElement event, so pushing it would
                        // leave it open and misplace every later sibling.
                        if (!empty)
                        {
                            stackItems.Push(node);
                        }
                        break;

                    case XmlNodeType.Text:
                        XmlText text = CreateText(reader.Value);
                        if (stackItems.Count > 0)
                        {
                            parentNode = stackItems.Peek();
                            parentNode.AppendChild(text);
                        }
                        else
                        {
                            AppendChild(text);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (stackItems.Count > 0)
                        {
                            stackItems.Pop();
                        }
                        break;
                }
            }
        }

        public void LoadXml(string xml)
        {
            reader = XmlReader.Create(new StringReader(xml));
            // Clearing first lets a document be reloaded without keeping the previous tree.
            ChildNodes.Clear();
            Attributes.Clear();
            Init();
        }

        public void Load(string xmlFile)
        {
            reader = XmlReader.Create(xmlFile);
            ChildNodes.Clear();
            Attributes.Clear();
            Init();
        }

        public void LoadQwString(string qwStr)
        {
            ChildNodes.Clear();
            Attributes.Clear();
            // The root element is Values, with one R child per comma-separated item; for example,
            // "a,b" gives Values containing R with text a and R with text b.
            XmlElement node = CreateElement("Values");
            InitString(node, qwStr);
            AppendChild(node);

        }

        private void InitString(XmlElement parent, string nodeStr) {

            // The split happens before unescaping, so an escaped comma (%2C) stays inside one
            // item.
            string[] values = nodeStr.Split(',');
            foreach (var item in values)
            {
                XmlElement node = CreateElement("R");
                string str = Uri.UnescapeDataString(item);//有table格式
                if (str.IndexOf("table:") == 0)
                {
                    // The text after the six-character "table:" prefix becomes nested rows; an
                    // empty remainder leaves an empty R.
                    string value = str.Substring(6);
                    if (!string.IsNullOrEmpty(value))
                    {
                        InitTable(node, value);
                    }
                }
                else
                {
                    node.AppendChild(CreateText(str));
                }
                parent.AppendChild(node);
            }    
        
        }

        /// <summary>
        /// Each row is unescaped and split again into cells, which become attributes a, b, c and so
        /// on. Example: "1%2C2,3" gives rows "1,2" and "3", producing R with a="1" b="2" and R with
        /// a="3"; a cell that starts with "table:" becomes a nested R built recursively.
        /// </summary>
        private void InitTable(XmlElement parent, string nodeStr) { 
            string[] rows = nodeStr.Split(',');
            foreach (var item in rows)
            {
                char cell = 'a';
                XmlElement node = CreateElement("R");
                string iUrl = Uri.UnescapeDataString(item);
                string[] values = iUrl.Split(',');
                foreach (var j in values)
                {
                    string jUrl = Uri.UnescapeDataString(j);
                    if (jUrl.IndexOf("table:") == 0)
                    {
                        string value = jUrl.Substring(6);
                        XmlElement vNode = CreateElement("R");
                        if (!string.IsNullOrEmpty(value))
                        {
                            InitTable(vNode, value);
                        }
                        node.AppendChild(vNode);
                    }
                    else 
                    {
                        node.Attributes.Append(CreateAttribute(cell.ToString(), jUrl));
                        cell ++;
                    }
                }
                parent.AppendChild(node);
            }      
        }
        /// <summary>
        /// 调用生成新 节点
        /// </summary>
        /// <param name="nodeType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public XmlNode CreateNode(XmlNodeType nodeType, string name)
        {
            return CreateNode(nodeType, name, null);
        }

        public XmlNode CreateNode(XmlNodeType nodeType, string name, string namespaceURI)
        {
            switch (nodeType)
            {
                case XmlNodeType.Element:
                    XmlElement node = CreateElement(name);
                    if (!string.IsNullOrEmpty(namespaceURI))
                    {
                        // A namespace adds an xmlns attribute, named xmlns:s when the name starts
                        // with "s:"; for example, "s:Body" gets xmlns:s.
                        node.Attributes.Append(CreateAttribute(string.Format("xmlns{0}", name.IndexOf("s:") == 0 ? ":s" : string.Empty), namespaceURI));
                    }
                    return node;

                case XmlNodeType.Attribute:
                    XmlAttribute attribute = CreateAttribute(name);
                    return attribute;

                case XmlNodeType.Text:
                    // The name is ignored; the text node starts with an empty value.
                    XmlText text = CreateText(string.Empty);
                    return text;

                default:
                    // Any other node type is built as an element.
                    XmlNode defNode = CreateElement(name);
                    return defNode;
            }
        }
        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public XmlElement CreateElement(string name)
        {
            return new XmlElement() { Name = name };
        }

        public XmlAttribute CreateAttribute(string name, string value)
        {
            return new XmlAttribute() { Name = name, Value = value };
        }

        public XmlAttribute CreateAttribute(string name)
        {
            return CreateAttribute(name, string.Empty);
        }

        public XmlText CreateText(string value)
        {
            return new XmlText() { Value = value };
        }

        public void Save(string fileName)
        {
            // Overwrites the file with InnerXml: only the children, with no declaration and
            // without the document's own attributes.
            StreamWriter stream = File.CreateText(fileName);
            stream.Write(this.InnerXml);
            stream.Flush();
            stream.Close();
        }
    }
}
