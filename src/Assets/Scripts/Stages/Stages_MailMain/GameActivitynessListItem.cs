/*
 * Fills one activity task row from an ActivityVo: the name, progress as completed over needed
 * (e.g. "3/5"), and the points it gives, shown in green.
 */
using UnityEngine;

public class GameActivitynessListItem : MonoBehaviour
{
    public UILabel Label_Name;
    public UILabel Label_Progress;
    public UILabel Label_ActivityValue;

    void Start()
    {

    }

    public void InitUI(ActivityVo _vo)
    {
        Label_Name.text = _vo.Name;
        Label_Progress.text = LanguageManager.GetLanguage("300,044") + " " + _vo.CompleteAmount + "/" + _vo.NeedAmount;
        Label_ActivityValue.text = LanguageManager.GetLanguage("300,043") + " [00ff00]+" + _vo.ActivityPoint.ToString();
    }

}
