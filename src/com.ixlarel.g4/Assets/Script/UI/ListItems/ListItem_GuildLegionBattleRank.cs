/*
 * Fills one legion battle ranking row from a GuildLegionVO: it highlights the player's own legion,
 * shows the rank, builds the legion logo and writes the labels.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class ListItem_GuildLegionBattleRank : StageBase
{
    public UISprite Sprite_RankNumber;
    public UISprite Sprite_Bg;
    public UILabel Label_RankNumber;
    public UILabel Label_Name;
    public UILabel Label_Prestige;
    public UILabel Label_Head;
    public UILabel Label_Lev;

    public void InitUI(GuildLegionVO _vo, Boolean _signSelf)
    {
        Int32 rank = _vo.RankNumber;

        if (_signSelf && GameSystem.MainCityRefreshData.LegionId == _vo.Id)
        {
            Sprite_Bg.spriteName = "select_select";
        }
        // Rank -1 shows a localized text instead of a number, ranks 1 to 3 use numbered sprites,
        // and ranks above 3 show the number as text.
        Sprite_RankNumber.gameObject.SetActive(rank <= 3 && rank != -1);
        Label_RankNumber.gameObject.SetActive(rank > 3 || rank == -1);

        if (rank <= 3 && rank > 0)
        {
            Sprite_RankNumber.spriteName = rank.ToString();
            Sprite_RankNumber.MakePixelPerfect();
        }
        else if (rank > 3)
        {
            Label_RankNumber.text = rank.ToString();
        }
        else if (rank == -1)
        {
            Label_RankNumber.text = LanguageManager.GetLanguage("200,185");
        }

        Item_LegionLogo logo = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", gameObject.transform.GetChild(0), new Vector3(-271.15f, 149.03f, -2f), Vector3.one);
        // Int32.Parse throws on a non-numeric or null level, which stops InitUI before the name
        // and the other labels are written.
        logo.InitUI(_vo.IconCode, Int32.Parse(_vo.Lev));

        Label_Name.text = "[ffc100]" + _vo.Name;
        Label_Prestige.text = LanguageManager.GetLanguage("200,171") + ":" + _vo.Prestige;
        Label_Head.text = LanguageManager.GetLanguage("200,159") + ":" + _vo.LegionHead;
        Label_Lev.text = LanguageManager.GetLanguage("200,172") + ":" + _vo.Lev;
    }
}
