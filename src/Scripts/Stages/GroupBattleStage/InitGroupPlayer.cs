/// <summary>
/// 初始化军团玩家类.
/// </summary>
public class InitGroupPlayer : AnimationPlayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InitGroupPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public InitGroupPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// 初始化军团玩家.
    /// </summary>
    public override void Play()
    {
        // Scheduled at time 0 by LoadXml. The remaining counts include players already seated,
        // since every IP player is in Collection.
        battleStage.Label_LeftForceValue.text = battleStage.LeftGroupInfo.AttackForce.ToString();
        battleStage.Label_LeftRemainValue.text = battleStage.LeftGroupInfo.Collection.Count.ToString();
        battleStage.Label_RightForceValue.text = battleStage.RightGroupInfo.AttackForce.ToString();
        battleStage.Label_RightRemainValue.text = battleStage.RightGroupInfo.Collection.Count.ToString();
        battleStage.Label_LeftGroupName.text = battleStage.LeftGroupInfo.GroupName;
        battleStage.Label_RightGroupName.text = battleStage.RightGroupInfo.GroupName;
        battleStage.TotalBlood1 = battleStage.LeftGroupInfo.TotalBlood;
        // Current blood is not written directly. The bar starts at 0 and the group's current blood
        // is queued as one change, which UpdateInterval applies this same tick because it drains
        // the queues after playing due steps. For example, 4500 of 6000 fills 0.75 of the bar.
        battleStage.CurrentBlood1 = 0f;
        battleStage.ChangeBloodQueue1.Enqueue(battleStage.LeftGroupInfo.CurrentBlood);
        battleStage.TotalBlood2 = battleStage.RightGroupInfo.TotalBlood;
        battleStage.CurrentBlood2 = 0;
        battleStage.ChangeBloodQueue2.Enqueue(battleStage.RightGroupInfo.CurrentBlood);
        // Each side gets a logo item under LeftItem or RightItem at a fixed local position, set up
        // with the group's icon and level.
        Item_LegionLogo item = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", battleStage.LeftItem, new UnityEngine.Vector3(-172f, 274f, -10f), UnityEngine.Vector3.one);
        item.InitUI(battleStage.LeftGroupInfo.GroupIcon, battleStage.LeftGroupInfo.GroupLevel);
        item = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", battleStage.RightItem, new UnityEngine.Vector3(174f, 274f, -10f), UnityEngine.Vector3.one);
        item.InitUI(battleStage.RightGroupInfo.GroupIcon, battleStage.RightGroupInfo.GroupLevel);
    }
}
