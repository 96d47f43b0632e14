/*
 * Filters the hero hall list by camp. Each of the four checkboxes shows or hides the list items
 * whose CountryCode matches its code, and then the grid is repositioned. The filters combine,
 * because each click only touches items of its own camp.
 */
using UnityEngine;

/// <summary>
/// 阵营名将厅
/// </summary>
public class CountryHeroHall : MonoBehaviour {
    public UICheckbox CheckBox_Wei;

    public UICheckbox CheckBox_Shu;

    public UICheckbox CheckBox_Wu;

    public UICheckbox CheckBox_Qun;

    public UIDraggablePanel OperatePanel;

    private int checkedBoxNums = 0;

	void Start ()
    {
        SetCheckBoxRespondTime();
	}

    // 设置响应时间
    void SetCheckBoxRespondTime() 
    {
        CheckBox_Wei.GetComponent<UIButtonMessage>().OnClickRespondTime = 0;
        CheckBox_Shu.GetComponent<UIButtonMessage>().OnClickRespondTime = 0;
        CheckBox_Wu.GetComponent<UIButtonMessage>().OnClickRespondTime = 0;
        CheckBox_Qun.GetComponent<UIButtonMessage>().OnClickRespondTime = 0;
    }

    public void CheckBox_CheckedFunction(GameObject _sender)
    {
        OperatePanel.ResetPosition();
        switch (_sender.name)
        {
            case "Checkbox_Wei":
                Checked("70000003", CheckBox_Wei.isChecked);
                break;
            case "Checkbox_Shu":
                Checked("70000001", CheckBox_Shu.isChecked);
                break;
            case "Checkbox_Wu":
                Checked("70000002", CheckBox_Wu.isChecked);
                break;
            case "Checkbox_Qun":
                Checked("70000004", CheckBox_Qun.isChecked);
                break;

        }
        // Repositioning lays out the items again after some were hidden or shown.
        OperatePanel.GetComponentInChildren<UIGrid>().repositionNow = true;
    }

    private void Checked(string _code, bool _isChecked)
    {
        // Only the children of the panel's first child are scanned, and each one is expected to
        // carry a ListItem_GameStarHall. Items of other camps keep their current state.
        foreach (Transform child in OperatePanel.transform.GetChild(0))
        {
            ListItem_GameStarHall itemCount = child.gameObject.GetComponent<ListItem_GameStarHall>();
            
            //遍历所有item 同阵营按勾选显示
            if (itemCount.CountryCode != _code)
                continue;

            child.gameObject.SetActive(_isChecked);
        }
    }
}
