/*
 * Shows the results of a NatureStage reward in one vertical column: a coin amount, items from
 * table 0 and items from table 2. Each shown line takes the next slot at Y = 150 − 40 × count, so
 * sections without content leave no gap. Items from both tables fill item1 to item10 in order.
 * Table 0 items whose name matches one of three language strings are added to NatureStage's piece
 * counters. Closing destroys the window and calls NatureStage.ResetKit.
 */
using UnityEngine;

public class Win_NaturePrompt : StageBase {

	public UILabel getCoin;
	
	public UILabel item1;
    
    public UILabel item2;
    
    public UILabel item3;
    
    public UILabel item4;
    
    public UILabel item5;
    
    public UILabel item6;
    
    public UILabel item7;
    
    public UILabel item8;
    
    public UILabel item9;
    
    public UILabel item10;

    public UITexture sp_title1;
    
    public UITexture sp_title2;
    
    public UITexture sp_title3;
	
	/// <summary>
	/// Index of the next vertical slot, shared by titles and items across all three sections.
	/// </summary>
	int count=0;
	
	/// <summary>
	/// Index of the next item label, continued across both item tables.
	/// </summary>
	int getCount=0;
	
	private NatureStage _natureStage;
	
	void Start () {
		_natureStage = GameObject.Find("NatureStage").GetComponent<NatureStage>();
        WCFValue value = _natureStage._getItemList;
        // A coin value of "0" hides the coin title and amount, so the first slot is left free for
        // the next section.
        if (value.GetValue(1).Equals("0")) {
            sp_title1.gameObject.SetActive(false);
            getCoin.gameObject.SetActive(false);
        }
        else {
            getCoin.text = value.GetValue(1);
            sp_title1.transform.localPosition = new Vector3(0, 150, 0);
            getCoin.transform.localPosition = new Vector3(0, 110, 0);
            // The coin title sits at the fixed Y 150 (slot 0) and the amount at 110, so count
            // starts at 1.
            count = 1;
            sp_title1.gameObject.SetActive(true);
            getCoin.gameObject.SetActive(true);
        }
        CommonTool.Xml.XmlNode itemTable = value.GetTable(0);
        if (!itemTable.HasChildNodes){
            sp_title2.gameObject.SetActive(false);
        }
        else {
            count++;
            // Example: with coins shown, count becomes 2 and this title sits at 150 − 80 = 70. The
            // first item then uses count 3, giving 30.
            sp_title2.transform.localPosition = new Vector3(0, (150-40*count), 0);   
            sp_title2.gameObject.SetActive(true);
            foreach(CommonTool.Xml.XmlNode updataItem in itemTable) {
                getCount++;
                count++;
                UILabel label =null;
                switch (getCount) {
                    case 1:
                        label=item1;
                        break;
                    case 2:
                        label=item2;
                        break;
                    case 3:
                        label=item3;
                        break;
                    case 4:
                        label=item4;
                        break;
                    case 5:
                        label=item5;
                        break;
                    case 6:
                        label=item6;
                        break;
                    case 7:
                        label=item7;
                        break;
                    case 8:
                        label=item8;
                        break;
                    case 9:
                        label=item9;
                        break;
                    case 10:
                        label=item10;
                        break;    
                }
                setItem(label, updataItem.Attributes["c"].Value + "  x" + updataItem.Attributes["b"].Value);
                // Piece items are matched by displayed name against three language strings and
                // added to piece1 to piece3 by their attribute b amount. Any other item clears
                // Kits.NewData.
                if (updataItem.Attributes["c"].Value.Equals(LanguageManager.GetLanguage("100,079"))) {
                    _natureStage.piece1 += int.Parse(updataItem.Attributes["b"].Value);
                }
                else if (updataItem.Attributes["c"].Value.Equals(LanguageManager.GetLanguage("100,080"))) {
                    _natureStage.piece2 += int.Parse(updataItem.Attributes["b"].Value);
                }
                else if (updataItem.Attributes["c"].Value.Equals(LanguageManager.GetLanguage("100,081"))) {
                    _natureStage.piece3 += int.Parse(updataItem.Attributes["b"].Value);
                }
                else {
                    GameSystem.Self.Kits.NewData = false;
                }
            }
        }
        // Table 2 items continue both counters, so they follow directly below the table 0 items
        // and use the next free labels.
        itemTable = value.GetTable(2); 
        if(!itemTable.HasChildNodes){
            sp_title3.gameObject.SetActive(false);
        }
        else {
            count++;
            sp_title3.transform.localPosition = new Vector3(0, (150 - 40 * count), 0);
            sp_title3.gameObject.SetActive(true);
            foreach (CommonTool.Xml.XmlNode updataItem in itemTable) {
                Debug.Log(getCount);
                getCount++;
                UILabel label= null;
                switch (getCount)
                {
                    case 1:
                        label = item1;
                        break;
                    case 2:
                        label = item2;
                        break;
                    case 3:
                        label = item3;
                        break;
                    case 4:
                        label = item4;
                        break;
                    case 5:
                        label = item5;
                        break;
                    case 6:
                        label = item6;
                        break;
                    case 7:
                        label = item7;
                        break;
                    case 8:
                        label = item8;
                        break;
                    case 9:
                        label = item9;
                        break;
                    case 10:
                        label = item10;
                        break;
                }
                count++;
                setItem(label, updataItem.Attributes["c"].Value + "  x" + updataItem.Attributes["b"].Value);
            }
        }
        
	}
	
	private void setItem(UILabel item,string text) {
        item.text = text;
        // The position comes from the shared count, so callers increment count before calling
        // this.
        item.transform.localPosition = new Vector3(0, (150 - 40 * count), 0);
        item.gameObject.SetActive(true);
	}
	
	private void Close() {
        Back();
	}


    /// <summary>
    /// Besides destroying this window, NatureStage.ResetKit is called on every close.
    /// </summary>
    public override void Back ()
    {
        Destroy(gameObject.gameObject);
		_natureStage.ResetKit();
    }
}
