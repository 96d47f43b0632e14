/*
 * Lists the world boss reward brackets together with the player's own frame and rank. Init fills
 * the two labels from GameSystem.WorldBossInfo and builds one grid row for each item in WatchList.
 * The opening stage may replace WatchList with its own collection. The back button and Back both
 * return through UIManager.Back.
 */
using UnityEngine;

public class GameWatchListStage : StageBase
{
    //我的排名
    public UILabel Label_Frame;
    //我的排行
    public UILabel Label_Rank;
    //grid的表格
    public UIGrid Grid_List;

    public WatchListCollection WatchList = new WatchListCollection(1);

    // Use this for initialization
    void Start()
    {
        Init();
    }


    public override void Init()
    {
        base.Init();
        InitBaseUI();
        InitWatchList();
        GameMask.DestoryMask();
    }

    private void InitBaseUI()
    {
        WorldBossInfo info = GameSystem.WorldBossInfo;
        if (info != null)
        {
            //"未上榜"
            Label_Frame.text = info.MyFrame <= 0 ? LanguageManager.GetLanguage("300,051") : LanguageManager.GetLanguage("300,055") + ":" + info.MyFrame;
            //"未上榜"
            Label_Rank.text = info.MyRank <= 0 ? LanguageManager.GetLanguage("300,057") : LanguageManager.GetLanguage("300,056") + ":" + info.MyRank;
        }
    }

    private void InitWatchList()
    {
        WatchListCollection watchList = this.WatchList;
        UIManager.ClearChildren(Grid_List);
        int i = 0;
        foreach (WatchListItem item in watchList)
        {
            // Indexes below 10 get a leading zero, so names such as ListItem_WatchList03 keep
            // numeric order when compared as text, up to 99.
            ListItem_WatchList listItem = UIManager.InistateGameObject<ListItem_WatchList>("Component/ListItem_WatchList", "ListItem_WatchList" + (i < 10 ? "0" : string.Empty) + i, Grid_List, Vector3.zero, Vector3.one);
            listItem.InitUI(item.BeginNum, item.EndNum, item.PrizeType, item.PrizeContentName, item.PrizeContent);
            i++;
        }
        // The grid is repositioned once, after all rows have been added.
        Grid_List.repositionNow = true;
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_FrameRank":
                GameFramRankStage rankStage = UIManager.Change<GameFramRankStage>("GameFramRankStage", base.gameObject, false);
                rankStage.RankType = EnumFrameRankType.Frame;
                break;

            case "Button_Back":
                UIManager.Back();
                break;

            default:
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
}
