/*
 * Fills the equipment card view with stars, name, level, the child ItemKitScript and a title logo
 * picked from the card code prefix. It then defers to BigCardBase.SetInfo, where RequestAfterInit
 * only raises InitCardInfo once the hero template is present.
 */
using System;
using UnityEngine;

/// <summary>
/// 装备大图。   
/// </summary>
public class BigKitCard : BigCardBase 
{
    public NumberScript Lv_Number;
    public UILabel Label_Name;
    public UISprite Sprite_Start1;
    public UISprite Sprite_Start2;
    public UISprite Sprite_Start3;
    public UISprite Sprite_Start4;
    public UISprite Sprite_Start5;
    public UISprite Sprite_Title;
    public GameObject ItemTips;

    void Start()
    {

    }

    protected override void RequestAfterInit()
    {
        if (_tmpCard != null && _tmpCard.HeroTemplate != null)
        {
            InitCardInfoClick();
        }
    }

    public override void SetInfo(PlayerCard pl)
    {
        if (pl == null)
            return;

        _tmpCard = pl;
        // As in BigCard, stars above the level are hidden, so StarLv 2 hides Start3 to Start5.
        int starLv = int.Parse(pl.StarLv);
        if (starLv < 5)
        {
            Sprite_Start5.gameObject.SetActive(false);
        }
        if (starLv < 4)
        {
            Sprite_Start4.gameObject.SetActive(false);
        }
        if (starLv < 3)
        {
            Sprite_Start3.gameObject.SetActive(false);
        }
        if (starLv < 2)
        {
            Sprite_Start2.gameObject.SetActive(false);
        }
        if (starLv < 1)
        {
            Sprite_Start1.gameObject.SetActive(false);
        }
        Label_Name.text = pl.Name;
        Lv_Number.NumberShow = pl.Level.ToString();
        // A level of 10 or more moves the number left.
        Lv_Number.transform.localPosition = new Vector3(pl.Level < 10 ? -140.06f : -148.67f, -244.9f, -40f);

        Lv_Number.Show();

        ItemKitScript itemKit = base.gameObject.GetComponentInChildren<ItemKitScript>();
        if (itemKit != null)
        {
            itemKit.Init(Convert.ToInt32(pl.StarLv), pl.Code);
        }
        Sprite_Title.spriteName = GetLogoSpriteNameByCode(pl.Code);
        base.SetInfo(pl);
    }

    /// <summary>
    /// 通过卡片编码设置图标归属
    /// </summary>
    public string GetLogoSpriteNameByCode(string _code)
    {
        // Uses the first four characters of the code. A code shorter than four characters throws,
        // and an unknown prefix gives an empty sprite name.
        switch (_code.Substring(0, 4))
        {
            case "8201":
                return "Logo_Fire";
            case "8202":
                return "Logo_Water";
            case "8204":
                return "Logo_Earth";
            case "8203":
                return "Logo_Wind";
        }

        return string.Empty;
    }
}
