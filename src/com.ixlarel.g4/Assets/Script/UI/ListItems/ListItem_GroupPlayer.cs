/*
 * Shows one group member's head image, name and localized power text, and calls the base class
 * UpdateGifFrames on every frame.
 */
using UnityEngine;

public class ListItem_GroupPlayer : MonoBehaviourBase
{
    //个人头像
    public UITexture Texture_Icon;

    //玩家名称
    public UILabel Label_Name;

    //玩家战力
    public UILabel Label_PlayerForce;

    // Use this for initialization
    private void Start()
    {
    }

    public void SetInfo(string iconName, string name, string playerForce)
    {

        // On one named platform the head is loaded by a coroutine from the base class; elsewhere
        // it comes from the asset bundle loader.
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            StartCoroutine(LoadHeadTexture(Texture_Icon, iconName));
        } else {
            AssetBundleUntils.LoadHeadTexture(iconName, Texture_Icon);
        }
        Label_Name.text = name;
        Label_PlayerForce.text = string.Format(LanguageManager.GetLanguage("100,133"), playerForce);
    }

    private void Update()
    {
        UpdateGifFrames();
    }
}
