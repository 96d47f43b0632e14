/*
 * Result window for an evolve. InitUI copies old and new level, forces and attacks from an
 * EvolveSucessInfo into label pairs, plus a description. Clicks on anchor or Mask hide the window.
 */
using UnityEngine;

public class Window_EvolveSucess : StageBase
{
    public UILabel Label_LevBefore;
    public UILabel Label_LevAfter;
    public UILabel Label_ForcesBefore;
    public UILabel Label_ForcesAfter;
    public UILabel Label_AttacksBefore;
    public UILabel Label_AttacksAfter;
    public UILabel Label_EvolveNumsDes;

    #region    ------------------------------成员方法------------------------------
    public void InitUI(EvolveSucessInfo _info)
    {
        Label_LevBefore.text = _info.OldLev.ToString();
        // [ffea00] is an NGUI colour tag, so each new value draws in that colour while the old
        // values keep the label's default.
        Label_LevAfter.text = "[ffea00]" + _info.NewLev.ToString();
        Label_ForcesBefore.text = _info.OldForces.ToString();
        Label_ForcesAfter.text = "[ffea00]" + _info.NewForces.ToString();
        Label_AttacksBefore.text = _info.OldAttacks.ToString();
        Label_AttacksAfter.text = "[ffea00]" + _info.NewAttacks.ToString();
        Label_EvolveNumsDes.text = _info.EvolveDes;
    }
    #endregion

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "anchor":
            case "Mask":
                // Hides by a fixed window name rather than gameObject.name.
                UIManager.HideWindow("Window_EvolveSucess");
                break;
        }
    }
}
