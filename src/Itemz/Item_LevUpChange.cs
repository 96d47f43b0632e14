/*
 * Fills one level-up row: the localized stat title in gold with a colon, followed by its values
 * before and after.
 */
using UnityEngine;

public class Item_LevUpChange : StageBase
{

    public UILabel Label_Title;
    public UILabel Label_Before;
    public UILabel Label_After;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitUI(LevUpItemVO _item)
    {
        this.Label_Title.text = "[ffc100]" + LanguageManager.GetLanguage(_item.Title) + ":[-]";
        this.Label_Before.text = _item.ChangeBefore.ToString();
        this.Label_After.text = _item.ChangeAfter.ToString();
    }
}
