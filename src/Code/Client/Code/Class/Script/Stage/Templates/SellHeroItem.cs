/*
 * Fills one list entry for a hero or kit card. SetInfo stores the card, hides the star sprites
 * above its star level, writes its name and level, and shows the hero or kit sub-view. Start sets
 * the localized level and quality captions. A click on the entry is passed on through
 * GameObjectClickEvent together with the card that SetInfo stored.
 */
using UnityEngine;
using Config;

public class SellHeroItem : MonoBehaviour
{
    public UILabel LvLabelEdit;
    public UILabel NameLabelEdit;
    public UILabel NameLabel;
    public UILabel LvLabel;
    public UILabel QualLabel;

    public UISprite Sprite_StarOne;
    public UISprite Sprite_StarTwo;
    public UISprite Sprite_StarThree;
    public UISprite Sprite_StarFour;
    public UISprite Sprite_StarFive;

    public GameObject GameObject1;
    public GameObject GameObject2;

    public PlayerCard PlayerCard;

    public event GameObjectPlayerCardClick GameObjectClickEvent;

    void Start()
    {
        InitLanguage();
    }

    void InitLanguage()
    {
        LvLabel.text = LanguageManager.GetLanguage("100,014") + ":";
        QualLabel.text = LanguageManager.GetLanguage("100,111") + ":";
    }

    /// <summary>
    /// Fires only when the clicked object has the same name as this entry. The card sent is
    /// whatever SetInfo last stored, or null before SetInfo has run.
    /// </summary>
    void OnClickFunction(GameObject obj)
    {
        if (obj.name == gameObject.name)
        {
            if (GameObjectClickEvent != null)
            {
                GameObjectClickEvent(gameObject, PlayerCard);
            }
        }
    
    }


    public void SetInfo(PlayerCard pl)
    {
        PlayerCard = pl;

        // StarLv is a string, so a non-numeric value makes int.Parse throw and leaves the entry
        // with only PlayerCard set.
        int startLev = int.Parse(pl.StarLv);

        // Each check hides one star above the level and none of them shows a star. With StarLv
        // "3", stars four and five are hidden, and stars one to three keep their current active
        // state.
        if (startLev < 5)
        {
            Sprite_StarFive.gameObject.SetActive(false);
        }
        if (startLev < 4)
        {
            Sprite_StarFour.gameObject.SetActive(false);
        }
        if (startLev < 3)
        {
            Sprite_StarThree.gameObject.SetActive(false);
        }
        if (startLev < 2)
        {
            Sprite_StarTwo.gameObject.SetActive(false);
        }
        if (startLev < 1)
        {
            Sprite_StarOne.gameObject.SetActive(false);
        }
       

        NameLabelEdit.text = pl.Name;
        LvLabelEdit.text = pl.Level.ToString();
        // Only PlayerHero and Kit get a caption and a sub-view; any other card type leaves
        // NameLabel and both sub-views untouched.
        if (pl is PlayerHero)
        {
            NameLabel.text = LanguageManager.GetLanguage("20000009") + ":";
            GameObject1.SetActive(true);
            IconItem item = GameObject1.GetComponent<IconItem>();
            if (item != null)
            {
                item.SetBgIcon(pl.StarLv);
                AssetBundleUntils.LoadHeadTexture(pl.Code,item.IconTexture);
            }
        }
        else if (pl is Kit)
        {
            NameLabel.text = LanguageManager.GetLanguage("20000008") + ":";
            GameObject2.SetActive(true);
            ItemKitScript item = GameObject2.GetComponent<ItemKitScript>();
            if (item != null)
            {
                item.Init(startLev,pl.Code);
            }
        }

    }

}
