/*
 * Sells a chosen quantity of one item. setData fills the icon, labels, stock limit and unit price,
 * and the plus, minus and max buttons change SellSum between 1 and the limit. Holding plus or
 * minus steps the count repeatedly. OK sends Item_Sell with the code and quantity. On the reply
 * the window shows a prompt, adjusts a local counter for one code, passes the quantity to
 * OnSellFunc and closes.
 */
using UnityEngine;

public class Window_SellShard : StageBase
{
    public UITexture Texture_chushou;
    public UITexture Texture_chushoushuliang;
    public UITexture Texture_zonghuode;
    public UISprite Sprite_ShardIcon;
    public UISprite Sprite_GoldIcon;
    public UILabel Label_CardName;
    public UILabel Label_SellSum;
    public UILabel Label_MaxBtn;
    public UILabel Label_GoldGain;
    public UILabel Label_GoldNum;
    public UILabel Label_ShardNum;
    public UILabel Label_shuliang;
    public UILabel Label_danjia;
    public UILabel Label_OKbtn;
    public UILabel Lable_Cancel;
    public delegate void OnSell(int sellNum);
    public OnSell OnSellFunc;
    public UIImageButton ImageButton_Sell;

    private int _sellSum;

    /// <summary>
    /// These defaults apply only until setData overwrites them.
    /// </summary>
    private int maxItem = 100;
    private int unitPrice = 5;
    /// <summary>
    /// Step for the held-button repeat: 1 for plus, -1 for minus.
    /// </summary>
    private int parameter;
    private string itemCode;
    private string itemPortrait;
    private string sellType;
    /// <summary>
    /// Setting the value refreshes both labels; the gain is unitPrice times count, so price 5 and
    /// count 3 show 15.
    /// </summary>
    public int SellSum
    {
        get
        {
            return _sellSum;
        }
        set
        {
            _sellSum = value;
            Label_SellSum.text = _sellSum.ToString();
            Label_GoldGain.text = "" + unitPrice * _sellSum;
        }
    }

    void Start()
    {
        Texture_chushou.MakePixelPerfect();
        Texture_chushoushuliang.MakePixelPerfect();
        Texture_zonghuode.MakePixelPerfect();

        Label_MaxBtn.text = LanguageManager.GetLanguage("300," + 218);
        Label_shuliang.text = LanguageManager.GetLanguage("300," + 232);
        Label_danjia.text = LanguageManager.GetLanguage("300," + 258);
        Label_OKbtn.text = LanguageManager.GetLanguage("200,006");
        Lable_Cancel.text = LanguageManager.GetLanguage("200,093");
    }

    /// <summary>
    /// Expects at least six strings: portrait code, display name, maximum quantity, unit price,
    /// item code and sell type. Fewer throws, and a non-numeric quantity or price makes int.Parse
    /// throw.
    /// </summary>
    public void setData(params string[] param)
    {
        // The head is parented to the object found by the name Window_SellShard, so the window
        // object must carry that name.
        HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head", GameObject.Find("Window_SellShard"),
                                    new Vector3(-80, 75, -2), Vector3.one);
        _head.gameObject.name = "HEAD";

        itemPortrait = _head.CardCode = param[0];
        sellType = param[5];
        // Type "1" hides both icons, moves the count labels and draws a prop icon; any other type
        // draws a hero head and appends a suffix to the name.
        if (sellType == "1")
        {
            Sprite_ShardIcon.gameObject.SetActive(false);
            Sprite_GoldIcon.gameObject.SetActive(false);
            Label_CardName.text = param[1];
            Label_ShardNum.transform.localPosition = new Vector3(75, 75.45358f, -2f);
            Label_GoldNum.transform.localPosition = new Vector3(75, 30f, -2f);

            _head.SetIconAndBorder(_head.CardCode, 0, EnumHeadType.Props);
        }
        else
        {
            _head.SetIconAndBorder(param[0], 0, EnumHeadType.Head);
            Label_CardName.text = param[1] + "(" + LanguageManager.GetLanguage("300," + 215) + ")";
        }

        maxItem = int.Parse(param[2]);
        Label_ShardNum.text = param[2];
        unitPrice = int.Parse(param[3]);
        Label_GoldNum.text = param[3];
        itemCode = param[4];

        // Starting at 1 goes through the setter, so the labels match the new price.
        SellSum = 1;
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "PlusBtn":
                if (SellSum < maxItem)
                    SellSum++;
                break;

            case "MinusBtn":
                if (SellSum > 1)
                    SellSum--;
                break;

            case "MaxBtn":
                SellSum = maxItem;
                break;

            case "OKBtn":
                WCFManager.SendToServer(this, "Item_Sell", new object[] {
								"_loginKey",GameSystem.Self.LoginKey,
                                "_code",itemCode,
                                "_quantity",_sellSum.ToString()});
                break;

            case "CancelBtn":
                Destroy(gameObject);
                break;
        }
    }

    private void OnPressFunction(GameObject obj)
    {
        switch(obj.name)
        {
            case "PlusBtn":
                // A second press while repeating stops the repeat instead of restarting it.
                if (IsInvoking("repeateCount"))
                {
                    // CancelInvoke without arguments cancels every pending Invoke on this
                    // component.
                    CancelInvoke();
                    return;
                }
                parameter = 1;
                // The repeat starts after holding for one second, then steps every 0.1 s, which is
                // ten steps per second.
                InvokeRepeating("repeateCount", 1f, 0.1f);
                break;

            case "MinusBtn":
                if (IsInvoking("repeateCount"))
                {
                    CancelInvoke();
                    return;
                }
                parameter = -1;
                InvokeRepeating("repeateCount", 1f, 0.1f);
                break;
        }
    }

    private void OnReleaseFunction(GameObject obj)
    {
        if (IsInvoking("repeateCount"))
        {
            CancelInvoke();
        }
    }
    
    /// <summary>
    /// Applies one step only while the count stays between 1 and maxItem, so holding past a bound
    /// does nothing further.
    /// </summary>
    private void repeateCount()
    {
        if (_sellSum > 1 && parameter == -1)
        {
            SellSum += parameter;
        }
        else if (_sellSum < maxItem && parameter == 1)
        {
            SellSum += parameter;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Item_Sell")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300," + 245));

            switch (itemPortrait)
            {
                case "22000002":
                    // Only this portrait code changes a locally kept count, reduced by the
                    // quantity sold; other codes leave local state as it is.
                    GameSystem.Self.BrokenArrayStamps -= SellSum;
                    break;

            	default:
                    break;
            }

            if (OnSellFunc != null)
            {
                OnSellFunc(_sellSum);
            }
            Destroy(gameObject);
        }
    }
}
