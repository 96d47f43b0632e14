/*
 * Puts the texture CommonUntils returns for a recharge platform code on one icon.
 */
using UnityEngine;

public class RechargeSelectHead : MonoBehaviour
{
    public UITexture Texture_Icon;

	// Use this for initialization
	void Start () {
	
	}

    public void InitUI(string _code)
    {
        Texture_Icon.mainTexture = CommonUntils.GetRechargePlatformTexture(_code);
    }
}
