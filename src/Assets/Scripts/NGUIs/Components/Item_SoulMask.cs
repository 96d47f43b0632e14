/*
 * Shows one slot whose sprite, label and height depend on an item code and on whether the slot is
 * taken. It remembers the code and index so that a click can report them through OnListItemClick.
 */
using UnityEngine;

/// <summary>
/// 扫荡玉符，紫玉，绿玉，橙玉、
/// </summary>

public class Item_SoulMask : MonoBehaviour {

    public UISprite Sprite;
    public UILabel Label;

    private string _code = string.Empty;//图片的code，物品的code
    private string _index = string.Empty;
    public event ListItemClick OnListItemClick;
	// Use this for initialization
	void Start () {
        
	}

    public void SetInfo(string code,string isGet, float y,int index)
    {
        // Taken slots get the selected frame sprite, and their label text is left as it was.
        if (isGet == "1")//选中 不使用多语句
        {
            Sprite.spriteName = "jianghunshuipiankuang1";
            Sprite.MakePixelPerfect();
            Sprite.border.Set(10,10,10,10);
        }
        else
        {
            // The index becomes a letter by adding 64, so 1 gives A and 2 gives B.
            string strLabel = LanguageManager.GetLanguage("100,099") + (char)(index + 64);
            switch (code)
            {
                case "70020001": Label.text = strLabel + "\n" + LanguageManager.GetLanguage("200,091"); break;
                case "70020002": Label.text = strLabel + "\n" + LanguageManager.GetLanguage("100,095"); break;
                // This is the only code shown without the lettered prefix; codes not listed leave
                // the label unchanged.
                case "70020004": Label.text = LanguageManager.GetLanguage("100,096") + "\n" + LanguageManager.GetLanguage("100,097"); break;
                case "70020003": Label.text = strLabel + "\n" + LanguageManager.GetLanguage("100,098"); break;
                default: break;
            }
        }
        Sprite.gameObject.transform.localScale = new Vector3(110, y);

        _code = code;
        _index = index.ToString();
    }

   private void OnClickFunction(GameObject obj)
    {
        if (OnListItemClick != null)
        {
            OnListItemClick(_code, _index);
        }
    }
}
