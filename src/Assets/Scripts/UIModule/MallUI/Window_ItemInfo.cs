/*
 * Shows details for one item. SetData builds a head icon and a portrait from the item code, sets
 * the name and requests Item_Info; the reply fills the cost and description labels.
 */
using UnityEngine;

public class Window_ItemInfo : StageBase {
    public UILabel Label_Dummy;
    public UILabel Label_Description;
    public UILabel Label_Name;
    public UILabel Label_Cost;
    public UITexture Texture_Portrait;
    private HeadScript head;

    void Start() {
        Label_Dummy.text = LanguageManager.GetLanguage("300,096");
        
    }

    /// <summary>
    /// Needs at least three entries: param[0] is the code, param[1] the name, and param[2] must
    /// parse as an int rarity.
    /// </summary>
    public void SetData(params string[] param) {   //code,name,rare
        head = UIManager.InistateGameObject<HeadScript>(
            "Component/Head",
            "ItemInfo",
            gameObject,
            new Vector3(-140, 60, -1),
            Vector3.one);
        head.SetIconAndBorder(param[0], int.Parse(param[2]), EnumHeadType.Props);
        Texture_Portrait.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + param[0]) as Texture;
        Texture_Portrait.MakePixelPerfect();
        Label_Name.text = param[1];
        WCFManager.SendToServer(this, "Item_Info", "_loginKey", GameSystem.Self.LoginKey, "_code", param[0]);
    }

    /// <summary>
    /// Destroys the window object directly instead of hiding it through UIManager.
    /// </summary>
    private void OnClickFunction() {
        Destroy(gameObject);
    }

    public override void OnReceive(string _method, WCFValue _result) {
        // Only the Item_Info reply is handled, and base OnReceive is not called.
        if (_method == "Item_Info") {
            Label_Cost.text = LanguageManager.GetLanguage("300,277") + ":" + _result.GetValue(0);
            Label_Description.text = _result.GetValue(1);
        }
    }
}
