/*
 * Fills one selectable row from an XML node and reports it when clicked. SetData reads attribute
 * "a" (kept as type), "c" (cost), "b" (currency code for the icon) and "d" (amount gained). It
 * stores the type and the amount, so a real or simulated click raises OnClickEvent with the array
 * [type, amount, object name].
 */
using UnityEngine;
using System.Collections.Generic;
using CommonTool.Xml;
public class DropInMethod : MonoBehaviour
{
    private static Dictionary<string, int> m_AmuletTypeNameDic = new Dictionary<string, int>(){
        {"01", 0}, 
        {"02", 1}, 
        {"03", 2}, 
        {"11", 3}, 
        {"12", 4}, 
        {"13", 5}, 
        {"04", 6}, 
        {"05", 7}, 
        {"06", 8}, 
        {"07", 9}
    };

    public UILabel LabelCost;
    public UILabel LabelGet;
    public UITexture TextureIcon;
    private string type;
    private string getAP;
    public event ListItemClick OnClickEvent;

    void Start()
    {

    }

    public void SetData(XmlNode _node)
    {
        type = _node.Attributes["a"].Value;
        // A cost of "0" shows a fixed language string and leaves the icon untouched; any other
        // cost is formatted into the label.
        if (_node.Attributes["c"].Value == "0")
        {
            LabelCost.text = LanguageManager.GetLanguage("200,165");
        }
        else
        {
            LabelCost.text = string.Format(LanguageManager.GetLanguage("300,293"), _node.Attributes["c"].Value);
            // Only the two codes listed swap the icon texture; any other code keeps whatever
            // texture was already set.
            switch (_node.Attributes["b"].Value)
            {
                case "20000001":
                    TextureIcon.mainTexture = Resources.Load("Texture/LittleGold") as Texture;
                    break;
                case "20000002":
                    TextureIcon.mainTexture = Resources.Load("Texture/littleYuanbao") as Texture;
                    break;
            }
            TextureIcon.MakePixelPerfect();
        }
        getAP = _node.Attributes["d"].Value;
        LabelGet.text = string.Format(LanguageManager.GetLanguage("300,287"), getAP);
    }

    private void OnClickFunction(GameObject _sender)
    {
        // Clicks forwarded from children are filtered out: only a sender whose name matches this
        // object raises the event.
        if (_sender.name == base.name)
        {
            if (null != OnClickEvent)
            {
                OnClickEvent(new string[] { this.type, this.getAP, base.name });
            }
        }
    }

    public void SimulateClick()
    {
        // Sends the same payload as a real click, then checks the UICheckbox so the row shows as
        // selected.
        OnClickEvent(new string[] { this.type, this.getAP, base.name });
        base.GetComponent<UICheckbox>().isChecked = true;
    }
}
