using UnityEngine;

/// <summary>
/// Holds inspector references only. The class sets nothing itself.
/// </summary>
public class Item_GoldPrize : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    public UILabel Label_Num;
    public UISprite Sprite_Icon;
}
