/*
 * Shows one legion camp entry from an XML node with a countdown that ticks once per second.
 * SetData records the enter time and starting seconds and starts the tick. OnDisable stops it, and
 * OnEnable recomputes the remaining time from the wall clock, so time spent hidden is still
 * counted.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

//军团大帐
public class ListItem_LegionDropIn : StageBase
{
    public event ListItemClick OnClickEvent;
    public UILabel Label_Name;
    public UILabel Label_Time;
    public UILabel Label_Description;
    public GameObject ParentItem;

    private DateTime enterTime;

    private long initTime;
    private long timeLeft;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Setting the value redraws the label as whole hours, then minutes within the hour, then
    /// seconds, e.g. 3725 seconds gives 01:02:05.
    /// </summary>
    private long TimeLeft
    {
        get
        {
            return timeLeft;
        }
        set
        {
            timeLeft = value;
            String second = (timeLeft / 60 % 60).ToString();
            String minute = ((Int32)(timeLeft / 60) / 60).ToString();
            String hour = (timeLeft - timeLeft / 60 * 60).ToString();
            Label_Time.text = "[00ff00]" + minute.PadLeft(2, '0') + ":" + second.PadLeft(2, '0') + ":" + hour.PadLeft(2, '0') + "[-][fee187]" + LanguageManager.GetLanguage("300,294") + "[-]";
        }
    }

    public void SetData(XmlNode _node, DateTime _enter)
    {
        enterTime = _enter;
        TimeLeft = initTime = long.Parse(_node.Attributes["d"].Value);
        Label_Name.text = _node.Attributes["b"].Value;
        Label_Description.text = _node.Attributes["c"].Value;
        var _item = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", ParentItem, new Vector3(-72, 0, -1), Vector3.one);
        _item.SetHeadIcon(_node.Attributes["a"].Value, _node.Attributes["e"].Value, null);
        if (TimeLeft > 0 && !IsInvoking("RefreshTimeCount"))
        {
            InvokeRepeating("RefreshTimeCount", 0, 1);
        }
    }

    /// <summary>
    /// Counts down by one per call; at zero or below it cancels every invoke on this component and
    /// clamps the value to 0.
    /// </summary>
    private void RefreshTimeCount()
    {
        if (TimeLeft > 0)
        {
            TimeLeft--;
        }
        else
        {
            CancelInvoke();
            TimeLeft = 0;
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void OnEnable()
    {
        // Elapsed time since SetData is subtracted from the original length, e.g. 600 seconds
        // entered 100 seconds ago resumes at 500.
        TimeLeft = initTime - (long)DateTime.Now.Subtract(enterTime).TotalSeconds;
        if (!IsInvoking("RefreshTimeCount"))
        {
            InvokeRepeating("RefreshTimeCount", 0, 1);
        }
    }
}
