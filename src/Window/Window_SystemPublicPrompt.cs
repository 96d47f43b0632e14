/*
 * Notice board window. Start loads its background texture and requests "PublicNoteMsg". OnReceive
 * creates one Item_Notice per returned row and records the height each one reports, and the next
 * Update stacks the notices using those heights. Closing the window opens Window_SignMonthPrize
 * while GameSystem.Self.FirstLogin is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Window_SystemPublicPrompt : StageBase
{

    public UIGrid Grid;
    public UITexture Texture_Bg;

    private bool gridReposition;

    public DelegateButtonSureClick ConfirmClick;
    public DelegateButtonSureClick CancelClick;

    /// <summary>
    /// Heights kept in child order; Reposition reads entry i for grid child i, so the two must line
    /// up.
    /// </summary>
    private List<float> ListHeight = new List<float>();

    void Start()
    {
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("notice_bg"), Texture_Bg));
        WCFManager.SendToServer(this, "PublicNoteMsg", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    /// <summary>
    /// 消息处理函数
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            //确定
            case "Btn_Sure":
                if (ConfirmClick != null)
                    ConfirmClick();
                break;
            //返回处理
            case "Button_Close":
                UIManager.HideWindow("Window_SystemPublicPrompt");
                if (GameSystem.Self.FirstLogin)
                    UIManager.ShowWindow("Window_SignMonthPrize");
                break;
        }
    }

    public void OnPressedFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "Button_Close":
                // Pressing and releasing the close button swaps its texture between
                // Texture/Close_2 and Texture/Close_1.
                obj.GetComponent<UITexture>().mainTexture = Resources.Load("Texture/Close_2", typeof(Texture)) as Texture;
                break;
        }
    }

    public void OnReleaseFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Close":
                _sender.GetComponent<UITexture>().mainTexture = Resources.Load("Texture/Close_1", typeof(Texture)) as Texture;
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        // Cleared on every reply, not only on PublicNoteMsg.
        this.ListHeight.Clear();
        switch (_method)
        {
            case "PublicNoteMsg":
                int index = 0;
                foreach (CommonTool.Xml.XmlNode child in _result.GetTable(0))
                {
                    // Names are zero-padded below 10, for example Notice_03 and Notice_12.
                    Item_Notice item = UIManager.InistateGameObject<Item_Notice>("Component/Item_Notice", "Notice_" + (index < 10 ? "0" : string.Empty) + index, Grid, Vector3.one, Vector3.one);
                    float height = item.SetInfo(child.Attributes["a"].Value, child.Attributes["b"].Value);
                    this.ListHeight.Add(height);
                    index++;
                }
                // Layout is deferred to the next Update through this flag instead of being done
                // here.
                gridReposition = true;
                break;
        }
    }

    void Update()
    {
        if (gridReposition)
        {
            gridReposition = false;
            Reposition();
        }
    }

    /// <summary>
    /// Stacks the children top-down at x 0 and keeps each one's z: heights 100 and 60 put the first
    /// notice at y 0 and the second at -100. When hideInactive is set, inactive children are
    /// skipped and add no height.
    /// </summary>
    private void Reposition()
    {
        Transform t = this.Grid.transform;
        float y = 0f;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);

            if (!NGUITools.GetActive(child.gameObject) && this.Grid.hideInactive) continue;

            float z = child.localPosition.z;
            child.localPosition = new Vector3(0f, -y, z);
            y += this.ListHeight[i];
        }
    }
}
