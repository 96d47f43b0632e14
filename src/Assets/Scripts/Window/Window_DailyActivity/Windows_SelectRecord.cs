/*
 * Filter popup for the fight record list. Each star button finds FightRecordStage by name and
 * shows only records whose FightMethod texture has a given name, the all button shows every
 * record, and each choice re-lays the grid and hides this window. DummyLabel is switched on before
 * each pass and off as soon as one record is shown, so it stays visible only when the filter
 * leaves nothing.
 */
using UnityEngine;

public class Windows_SelectRecord : StageBase {
	void Start () {
        // Button captions are found by scene object name; each Find must hit an object with a
        // UILabel child or Start throws.
        GameObject.Find("AllButton1").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,023");
        GameObject.Find("Star1Button").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,024");
        GameObject.Find("Star2Button").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,025");
        GameObject.Find("Star3Button").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,026");
	}

    public override void Back()
    {
        base.Back();
    }

    private void OnClickFunction(GameObject _send)
    {
        switch (_send.name)
        {
            case "AllButton1":
                FightRecordStage _fightStage = GameObject.Find("FightRecordStage").GetComponent<FightRecordStage>();
                // With an empty list the loop never runs and DummyLabel stays on.
                _fightStage.DummyLabel.gameObject.SetActive(true);
                foreach (GameObject go in _fightStage.list)
                {
                    go.gameObject.SetActive(true);
                    _fightStage.DummyLabel.gameObject.SetActive(false);
                }
                // repositionNow makes the NGUI grid re-lay its children, closing the gaps left by
                // hidden records.
                _fightStage.grid.repositionNow = true;
                UIManager.HideWindow(gameObject.name);
                break;
            case "Star1Button":
                FightRecordStage _fightStage1 = GameObject.Find("FightRecordStage").GetComponent<FightRecordStage>();
                _fightStage1.DummyLabel.gameObject.SetActive(true);
                foreach (GameObject go in _fightStage1.list)
                {
                    FightRecordList _recordList = go.GetComponent<FightRecordList>();
                    // The filter compares the texture asset name of the record's FightMethod, so a
                    // record matches only if that exact texture is assigned; Star2Button and
                    // Star3Button repeat this with other names.
                    if (_recordList.FightMethod.mainTexture.name.Equals("xiongbayifang"))
                    {
                        go.gameObject.SetActive(true);
                        _fightStage1.DummyLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Non-matching records are deactivated and matching ones activated, so
                        // switching filters starts from the full list rather than narrowing the
                        // previous result.
                        go.gameObject.SetActive(false);
                    }
                }
                _fightStage1.grid.repositionNow = true;
                UIManager.HideWindow(gameObject.name);
                break;
            case "Star2Button":
                FightRecordStage _fightStage2 = GameObject.Find("FightRecordStage").GetComponent<FightRecordStage>();
                _fightStage2.DummyLabel.gameObject.SetActive(true);
                foreach (GameObject go in _fightStage2.list)
                {
                    FightRecordList _recordList = go.GetComponent<FightRecordList>();
                    if (_recordList.FightMethod.mainTexture.name.Equals("weiwoduzun"))
                    {
                        go.gameObject.SetActive(true);
                        _fightStage2.DummyLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        go.gameObject.SetActive(false);
                    }
                }
                _fightStage2.grid.repositionNow = true;
                UIManager.HideWindow(gameObject.name);
                break;
            case "Star3Button":
                FightRecordStage _fightStage3 = GameObject.Find("FightRecordStage").GetComponent<FightRecordStage>();
                _fightStage3.DummyLabel.gameObject.SetActive(true);
                foreach (GameObject go in _fightStage3.list)
                {
                    FightRecordList _recordList = go.GetComponent<FightRecordList>();
                    if (_recordList.FightMethod.mainTexture.name.Equals("jianghunzhengduo"))
                    {
                        go.gameObject.SetActive(true);
                        _fightStage3.DummyLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        go.gameObject.SetActive(false);
                    }
                }
                _fightStage3.grid.repositionNow = true;
                UIManager.HideWindow(gameObject.name);
                break;
            // Closes without touching the list, so the current filter stays.
            case "ReturnButton":
                UIManager.HideWindow(gameObject.name);
                break;
        }

    }
}
