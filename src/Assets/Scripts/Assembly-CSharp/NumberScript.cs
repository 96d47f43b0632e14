/*
 * Renders a text string as a row of atlas sprites, one per character. Show is the renderer every
 * other entry point ends in. The attribute overload formats a label and value. SetFightValue
 * builds an hp or at label and lets Active pick colour and scale from the ratio of current to
 * initial value. Each call first destroys the child sprites left by the previous one, so the
 * object can be redrawn any number of times.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        this.Show();
    }

    // Update is called once per frame
    void Update()
    {
		
    }

    public string NumberShow;
    public string Color = string.Empty;
    public bool IsTween;
    /// <summary>
    /// Needs both NumberShow and Color; with either empty the object is left active but with no
    /// sprites.
    /// </summary>
    public void Show()
    {
        UISprite[] spritelist = this.gameObject.GetComponentsInChildren<UISprite>();
        foreach(UISprite Sprite_Object in spritelist)
        {
            DestroyImmediate(Sprite_Object.gameObject);
        }

        this.gameObject.SetActive(true);

        if (NumberShow == string.Empty || Color == string.Empty)
        {
            return;
        }

        char[] chList = this.NumberShow.ToCharArray();
        List<string> numberList = new List<string>();
        foreach(char ch in chList)
        {
            // Sprite names are colour, underscore, character, except that the letter l maps to lv.
            // Example: Color red and text l5 give red_lv and red_5.
            string sprName = Color + "_" + (ch.ToString() == "l" ? "lv" : ch.ToString());
            numberList.Add(sprName);
        }


        UIAtlas atlas = AltasManager.GetNumberAtlas();
        int preX = 0;
        foreach (string spriteName in numberList)
        {
            UISprite sprite = NGUITools.AddSprite(this.gameObject, atlas, spriteName);
            sprite.MakePixelPerfect();
            sprite.transform.localPosition = new Vector3(preX, 0f);
            // Yellow characters sit 10 units apart and every other colour 21, so red_lv and red_5
            // land at x 0 and 21.
            if (Color != "yellow")
            {
                preX += 21;
            }
            else
            {
                preX += 10;
            }
        }
        if (IsTween)
        {
            tween = this.gameObject.AddComponent<TweenPosition>();
            // This value goes into the x component of both tween ends: -26, or -36 for four or
            // more characters. The row then rises from y -70 to 20 in 0.2 seconds and calls
            // TweenFinished.
            int _startY = -26;
            if (numberList.Count >= 4)
            {
                _startY = -36;
            }
            tween.from = new Vector3(_startY, -70f, -50f);
            tween.to = new Vector3(_startY, 20f, -50f);
            tween.duration = 0.2f;
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "TweenFinished";
        }
    }

    public void Show(string _att,int _value,string _color)
    {
        // Values of 10000 or more show four question marks instead. The separator is a full-width
        // colon, which also becomes a sprite name.
        if (_value < 10000)
        {
            NumberShow = _att + "：" + _value.ToString();
        }
        else
        {
            NumberShow = _att + "：？？？？";
        }
         
        Color = _color;

        UISprite[] spritelist = this.gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite Sprite_Object in spritelist)
        {
            DestroyImmediate(Sprite_Object.gameObject);
        }
        transform.localScale = new Vector3(0.5f, 0.5f);
        this.Show();
    }

    private int _currentValue;
    private int _endValue;
    private bool active;
    private bool isAdd;
    private float percent = 1f;
    public void SetFightValue(int _currentValue, int _initValue,int _valueType)
    {

        isAdd = _initValue < _currentValue;
        if (isAdd)
        {
            this._currentValue = 0;
            this._endValue = 9;
        }
        else
        {
            this._currentValue = 9;
            this._endValue = 0;

        }

        float _a = float.Parse(_currentValue.ToString());
        float _b = float.Parse(_initValue.ToString());

        // Ratio of current to initial value. For example, 30 over 100 gives 0.3, which Active
        // draws in yellow at full scale.
        percent = _a / _b;
        string _valueTypeString = _valueType == 1 ? "hp：" : "at：";
        NumberShow = _valueTypeString + _currentValue.ToString();

        Active();

    }


    void Active()
    {
        UISprite[] spritelist = this.gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite Sprite_Object in spritelist)
        {
            DestroyImmediate(Sprite_Object.gameObject);
        }

        transform.localScale = new Vector3(0.5f, 0.5f);

        // Above 1 is blue, below 0.2 red, below 0.5 yellow at scale 1, and 0.5 through 1 white.
        // The other cases keep the half scale set just above.
        if (percent > 1)
        {
            Color = "blue";
        }
        else if (percent < 0.2f)
        {
            Color = "red";
        }
        else if (percent < 0.5f)
        {
            transform.localScale = new Vector3(1f, 1f);
            Color = "yellow";
        }
        else
        {
            Color = "white";
        }
        this.Show();

    }

    public void TweenFinished()
    {
        try
        {
            // Runs as the tween's finish callback and removes the object 0.3 seconds later; any
            // exception is ignored.
            Destroy(this.gameObject, 0.3f);
        }
        catch (System.Exception)
        {
        }
        
    }

    private TweenPosition tween;
}
