/*
 * Lists the recipes NatureStage offers for composing, and shows the player's three piece counts.
 * Start reads the stage's compose table and builds one ListItem_GameKitCompose per XML row,
 * copying attributes a to f into the item's code, price, price type, title and text. The compose
 * button delegates to NatureStage.KitCompose, and the return button destroys this window.
 */
using UnityEngine;


public class Win_KitCompose : StageBase {
    
    public UILabel Label_piece1;
    
    public UILabel Label_piece2;
    
    public UILabel Label_piece3;
    
    public GameObject grid;

    private NatureStage _stage;
    
    void Start () {
        // Every label and action here depends on the scene's NatureStage, and the list is built
        // only when that component is present.
        _stage = GameObject.Find("NatureStage").GetComponent<NatureStage>();
        if(_stage!=null) {
            editPrice();
            WCFValue _value = _stage._getComposeList;
            CommonTool.Xml.XmlNode require = _value.GetTable(0);
            int index = 0;
            foreach (CommonTool.Xml.XmlNode item in require) {
                GameObject list = (GameObject) Instantiate(Resources.Load("Component/ListItem_KitCompose"));
                list.transform.parent = grid.transform;
                list.name = index.ToString();
                ListItem_GameKitCompose list_Scirpt = list.GetComponent<ListItem_GameKitCompose>();
                list_Scirpt.Label_title.text = item.Attributes["e"].Value;
                // Attributes c and d fill the first two placeholders of the price text, and c is
                // also parsed as an integer needed price. A non-numeric c makes int.Parse throw.
                list_Scirpt.Label_price.text = string.Format("[ffdd80]"+LanguageManager.GetLanguage("100,035"), item.Attributes["c"].Value, item.Attributes["d"].Value);
                list_Scirpt.code = item.Attributes["a"].Value;
                list_Scirpt.Label_context.text = item.Attributes["f"].Value;
                list_Scirpt.needPrice =int.Parse(item.Attributes["c"].Value);
                list_Scirpt.priceType = item.Attributes["b"].Value; 
                // Position and scale are reset after parenting, and the UIGrid reposition below
                // then arranges the items.
                list.transform.localPosition = new Vector3(0,0,0);
                list.transform.localScale = new Vector3(1, 1, 1);
                index++;
            }
            grid.GetComponent<UIGrid>().repositionNow = true;
        }

    }

    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ReturnButton":
                Destroy(gameObject.gameObject);
                break;
            case "ComposeButton":
                // The compose work itself is done by NatureStage; this window keeps no state of
                // its own.
                _stage.KitCompose();
                break;
        }
    }

    public override void Back()
    {
        base.Back();
    }

    /// <summary>
    /// Each label shows a name, a shared caption and the matching piece count read from
    /// NatureStage.
    /// </summary>
    public void editPrice() {
        Label_piece1.text=string.Format("[ffff00]{0}[-] {1}{2}", LanguageManager.GetLanguage("100,031"), LanguageManager.GetLanguage("100,034"), _stage.piece1.ToString());
        Label_piece2.text=string.Format("[ffff00]{0}[-] {1}{2}", LanguageManager.GetLanguage("100,032"), LanguageManager.GetLanguage("100,034"), _stage.piece2.ToString());
        Label_piece3.text=string.Format("[ffff00]{0}[-] {1}{2}", LanguageManager.GetLanguage("100,033"), LanguageManager.GetLanguage("100,034"), _stage.piece3.ToString());
    }
}
