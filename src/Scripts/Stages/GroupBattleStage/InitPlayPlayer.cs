/// <summary>
/// 初始化玩家类.
/// </summary>
public class InitPlayPlayer : AnimationPlayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InitPlayPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public InitPlayPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// 初始化玩家.
    /// </summary>
    public override void Play()
    {
        ////左侧
        int count = 0;
        // Builds one Item_BattlePlayer per player in Collection order and links it through
        // BattlePlayerScript, which every later step uses to reach the widget. Benched players
        // (Position 0) fill columns of five downward from y = 56 in steps of 110. After every
        // fifth one the column shifts 90 units outward, to the left on this side.
        int allCount = battleStage.LeftGroupInfo.Collection.Count;
        float x = 0f;
        float y = 56f;
        foreach (GroupPlayerInfo player in battleStage.LeftGroupInfo.Collection)
        {
            Item_BattlePlayer battlePlayer = UIManager.InistateGameObject<Item_BattlePlayer>("Component/Item_BattlePlayer", CommonUntils.GetListItemNameByListCount("Item_BattlePlayer", count + 1, allCount), battleStage.LeftPlayer, new UnityEngine.Vector3(x, y, -10f), new UnityEngine.Vector3(0.6f, 0.6f, 1f));
            battlePlayer.SetInfo(player.PlayerName, player.Sex, player.Job, player.CurrentBlood, player.TotalBlood, EnumOrient.Left);
            player.BattlePlayerScript = battlePlayer;
            // Example: benched players 1 to 5 sit at x = 0 with y = 56, -54, -164, -274 and -384,
            // and the sixth starts a new column at x = -90, y = 56. CurrentIndex records this
            // bench order.
            if (player.Position == 0)
            {
                battlePlayer.CurrentIndex = count;
                y -= 110f;
                count++;
                if (count % 5 == 0)
                {
                    y = 56f;
                    x -= 90;
                }
            }
            else
            {
                // A seated player does not advance count, x or y, so the next benched player takes
                // the same slot. The seated player is put on its seat and given its starting win
                // streak instead.
                player.BattlePlayerScript.OnPitch(player.Position);
                player.BattlePlayerScript.ContinueWinCount = player.ContinueWin;
            }

            // count has already been incremented here, so the first 15 benched players stay
            // visible and the 16th onward, placed in a fourth column, are hidden.
            if (player.Position == 0 && count > 15)
            {
                battlePlayer.gameObject.SetActive(false);
            }
        }

        ////右侧
        count = 0;
        allCount = battleStage.RightGroupInfo.Collection.Count;
        x = 0f;
        y = 56f;
        foreach (GroupPlayerInfo player in battleStage.RightGroupInfo.Collection)
        {
            // The right side mirrors the left, with columns moving 90 units to the right; the name
            // index passed is the bench count plus one.
            Item_BattlePlayer battlePlayer = UIManager.InistateGameObject<Item_BattlePlayer>("Component/Item_BattlePlayer", CommonUntils.GetListItemNameByListCount("Item_BattlePlayer", count + 1, allCount), battleStage.RightPlayer, new UnityEngine.Vector3(x, y, -10f), new UnityEngine.Vector3(0.6f, 0.6f, 1f));
            battlePlayer.SetInfo(player.PlayerName, player.Sex, player.Job, player.CurrentBlood, player.TotalBlood, EnumOrient.Right);
            player.BattlePlayerScript = battlePlayer;
            if (player.Position == 0)
            {
                battlePlayer.CurrentIndex = count;
                y -= 110f;
                count++;
                if (count % 5 == 0)
                {
                    y = 56f;
                    x += 90;
                }
            }
            else
            {
                player.BattlePlayerScript.OnPitch(player.Position);
                player.BattlePlayerScript.ContinueWinCount = player.ContinueWin;
            }
            if (player.Position == 0 && count > 15)
            {
                battlePlayer.gameObject.SetActive(false);
            }
        }
    }
}
