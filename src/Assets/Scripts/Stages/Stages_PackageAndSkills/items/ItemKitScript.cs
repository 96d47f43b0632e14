/*
 * Draws a card kit's framed icon and one bead per star. Init uses the kit type to choose the frame
 * sprite and the bead sprite and sets the background for the star count. It then adds the beads as
 * child sprites placed from KitManager.StarVector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemKitScript : Item_CardBase
{
    //边框
    public UISprite Kit;

    public UISprite BG;
    private static Dictionary<string, int> KitTypeNameDic = new Dictionary<string, int>(){
        {"8201", 0},
        {"8202", 1},
        {"8203", 2},
        {"8204", 3}
    };
    void Start()
    {
    }
    public void Init(int _star, string _type)
    {
        string _starAltas = SetBgAndReturnStarAltas(_star, _type);

        BG.spriteName = string.Format("Bg_Tips_{0}", _star.ToString());
        // Adds Star_1 up to Star_<star> at the positions stored for that star count, e.g. 3 stars
        // use StarVector[3][1] to StarVector[3][3]; 0 stars adds none.
        for (var i = 1; i <= _star; i++)
        {
            UIAtlas _atlas = Resources.Load("Atlas/Tips_Altas", typeof(UIAtlas)) as UIAtlas;
            UISprite _sprite = NGUITools.AddSprite(this.gameObject, _atlas, _starAltas);
            _sprite.name = string.Format("Star_{0}", i.ToString());
            _sprite.transform.localScale = new Vector3(14f, 14f);
            _sprite.transform.localPosition = KitManager.StarVector[_star][i];
            _sprite.depth = 10;

        }
    }

    private string SetBgAndReturnStarAltas(int _star, string _type)
    {
        string _starAltas = string.Empty;
        // Only the first four characters matter, e.g. "820301" with 3 stars gives frame "Wind_3"
        // and green beads. An unknown type leaves Kit as it was and returns an empty bead name.
        _type = _type.Length >= 4 ? _type.Substring(0, 4) : _type;

        switch (_type)
        {
            case "8201":
                Kit.spriteName = string.Format("Fire_{0}", _star.ToString());
                _starAltas = "SmallRedBead";
                break;
            case "8203":
                Kit.spriteName = string.Format("Wind_{0}", _star.ToString());
                _starAltas = "SmallGreenBead";
                break;
            case "8202":
                Kit.spriteName = string.Format("Water_{0}", _star.ToString());
                _starAltas = "SmallBlueBead";
                break;
            case "8204":
                Kit.spriteName = string.Format("Earth_{0}", _star.ToString());
                _starAltas = "SmallYellowBead";
                break;

        }
        return _starAltas;
    }
}
