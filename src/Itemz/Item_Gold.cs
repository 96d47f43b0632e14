/*
 * Loads a prop icon texture, "Icon_" plus the code, from the Icon_Props resources.
 */
using UnityEngine;

public class Item_Gold : MonoBehaviour {

    public UITexture Texture_Icon;

	// Use this for initialization
	void Start () {
	
	}
    public void InitUI(string _code)
    {
        this.Texture_Icon.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + _code, typeof(Texture)) as Texture;
    }
}
