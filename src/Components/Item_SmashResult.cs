/*
 * Fills a result row from an XML node: attribute a plus one goes into the title, and attributes b
 * and c go into the two award slots.
 */
using UnityEngine;
using CommonTool.Xml;

public class Item_SmashResult : StageBase {

    public UILabel Label_Title;
    public Item_GetAward Award1;
    public Item_GetAward Award2;

	// Use this for initialization
	void Start () 
    {
	
	}

    public void SetData(XmlNode _node)
    {
        // An attribute value of "0" shows as 1.
        string count = (int.Parse(_node.Attributes["a"].Value) + 1).ToString();
        Label_Title.text = string.Format(LanguageManager.GetLanguage("300,270"), count);
        Award1.InitUI("20000001", _node.Attributes["b"].Value);
        Award2.InitUI("30000001", _node.Attributes["c"].Value);
    }
}
