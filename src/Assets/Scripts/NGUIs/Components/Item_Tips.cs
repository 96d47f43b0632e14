/*
 * Cycles random tips on and off once per second after a three-second delay, using IntervalSecond
 * as a countdown and Hidden as the current phase.
 */
using UnityEngine;

public class Item_Tips : MonoBehaviour
{
    public UITexture Tips;
    public UILabel Label_Tips;

    private int IntervalSecond;
    private bool Hidden = true;
    public int StartIndex;
    public int EndIndex;
    void Start()
    {
        InvokeRepeating("UpdateNote", 3, 1);
    }

    static System.Random rnd = new System.Random(0);
    void UpdateNote()
    {
        /*
        * 如果当前需要隐藏，并且显示间隔为0秒，则显示
        */
        if (Hidden && IntervalSecond <= 0)
        {
            Label_Tips.gameObject.SetActive(true);
            Tips.gameObject.SetActive(true);
            // Adding 1 to EndIndex makes it inclusive; with StartIndex 1 and EndIndex 20, a draw
            // of 7 is padded to three digits and gives the key 500,007.
            string tips = LanguageManager.GetLanguage(string.Format("500," + rnd.Next(StartIndex, EndIndex + 1).ToString().PadLeft(3, '0')));
            if (tips.Length > 10)
            {
                Label_Tips.transform.localPosition = new Vector3(-97, 24, -2);
            }
            else
            {
                Label_Tips.transform.localPosition = new Vector3(-97, 14, -2);
            }
            Label_Tips.text = tips;
        }
        /*
         * 如果time等于0，则计算出下一次的切换时间，以及当前的显示状态
         */
        if (IntervalSecond <= 0)
        {
            // rnd.Next(4, 5) always yields 4, so each phase lasts four ticks: the tip is shown at
            // 3 s, hidden at 7 s and shown again at 11 s.
            IntervalSecond = rnd.Next(4, 5);
            Hidden = !Hidden;
            if (Hidden)
            {
                Label_Tips.gameObject.SetActive(false);
                Tips.gameObject.SetActive(false);
            }
        }
        IntervalSecond--;
    }

}
