/*
 * Keeps the shared PlayerOperate.CountrySelected map in step with four camp checkboxes and filters
 * the panel's list from that map. Start reseeds the map, so it has to run before any handler. Each
 * handler updates one camp, then Checked applies the whole map to every item again.
 */
using UnityEngine;

public class CountryScript : MonoBehaviour
{
    public UICheckbox CheckBox_Wei;

    public UICheckbox CheckBox_Shu;

    public UICheckbox CheckBox_Wu;

    public UICheckbox CheckBox_Qun;

    public UILabel Label_Info;

    public UIPanel OperatePanel;

    void Start()
    {
        // The map is emptied first, so nothing from a previous screen carries over. None is always
        // true, and a missing checkbox seeds its camp as false.
        PlayerOperate.CountrySelected.Clear();
        PlayerOperate.CountrySelected.Add(CountryEnum.None, true);
        PlayerOperate.CountrySelected.Add(CountryEnum.Wei, CheckBox_Wei == null ? false : CheckBox_Wei.isChecked);
        PlayerOperate.CountrySelected.Add(CountryEnum.Shu, CheckBox_Shu == null ? false : CheckBox_Shu.isChecked);
        PlayerOperate.CountrySelected.Add(CountryEnum.Wu, CheckBox_Wu == null ? false : CheckBox_Wu.isChecked);
        PlayerOperate.CountrySelected.Add(CountryEnum.Qun, CheckBox_Qun == null ? false : CheckBox_Qun.isChecked);
    }

    public void CheckBox_CheckedWeiFunction()
    {
        PlayerOperate.CountrySelected[CountryEnum.Wei] = CheckBox_Wei.isChecked;
        Checked("8003", CheckBox_Wei.isChecked);
    }

    public void CheckBox_CheckedShuFunction()
    {
        PlayerOperate.CountrySelected[CountryEnum.Shu] = CheckBox_Shu.isChecked;
        Checked("8001", CheckBox_Shu.isChecked);
    }

    public void CheckBox_CheckedWuFunction()
    {
        PlayerOperate.CountrySelected[CountryEnum.Wu] = CheckBox_Wu.isChecked;
        Checked("8002", CheckBox_Wu.isChecked);
    }

    public void CheckBox_CheckedQunFunction()
    {
        PlayerOperate.CountrySelected[CountryEnum.Qun] = CheckBox_Qun.isChecked;
        Checked("8004", CheckBox_Qun.isChecked);
    }

    private void Checked(string _code, bool _isChecked)
    {
        foreach (Transform child in OperatePanel.transform.GetChild(0))
        {
            // The first four characters of each item name pick its camp through ConvertCountry,
            // and the item shows only while that camp is selected in the map. Item names must have
            // at least four characters.
            child.gameObject.SetActive(PlayerOperate.CountrySelected[PlayerOperate.ConvertCountry(child.name.Substring(0, 4))]);
        }
        UIGrid grid = OperatePanel.GetComponentInChildren<UIGrid>();
        grid.repositionNow = true;
        OperatePanel.GetComponent<UIDraggablePanel>().ResetPosition();
        // The info label appears only when PlayerOperate reports that no camp is selected.
        Label_Info.gameObject.SetActive(!PlayerOperate.IsSelecedCountry);
        Label_Info.text = LanguageManager.GetLanguage("300,031");
    }
}
