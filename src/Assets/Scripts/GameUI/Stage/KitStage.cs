/*
 * Shows the kit collection. Init asks the server for the player's kit list, and OnReceive builds
 * an item for every kit in KitManager.xml. Only kits owned by the player get the atlas, an Init
 * call and a click handler. Clicking one opens a CardKitStage window for its code. Four checkboxes
 * add or remove codes in selectedTips and show or hide children of OperatePanel whose names start
 * with that code. Label_Info appears when no code is selected.
 */
using System;
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;

public class KitStage : StageBase
{

    /// <summary>
    /// Holds the codes whose server row has attribute "b" equal to "1"; it is cleared on each
    /// reply.
    /// </summary>
    private List<string> KitList = new List<string>();
    public UIGrid Grid;
    public UICheckbox CheckBox_Feng;
    public UICheckbox CheckBox_Huo;
    public UICheckbox CheckBox_Shui;
    public UICheckbox CheckBox_Tu;
    public UILabel Label_Info;
    public UIPanel OperatePanel;
    private List<string> selectedTips;
    private UIAtlas kitAtlas;

    #region Private Methods
    private void Start()
    {
        Init();
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The list starts with all four codes selected.
        selectedTips = new List<string>();
        selectedTips.Add("8203");
        selectedTips.Add("8201");
        selectedTips.Add("8202");
        selectedTips.Add("8204");

        // The atlas is loaded once and assigned to every sprite of each owned item.
        kitAtlas = Resources.Load("Atlas/Tips_Altas", typeof(UIAtlas)) as UIAtlas;

        WCFManager.SendToServer(this, "Achvmts_Card2_List", "_loginKey", GameSystem.Self.LoginKey);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Achvmts_Card2_List":
                XmlNode resultXmlNode = _result.GetTable(0);

                KitList.Clear();

                foreach (XmlNode resultNode in resultXmlNode.ChildNodes)
                {
                    if (resultNode.Attributes["b"].Value == "1")
                    {
                        KitList.Add(resultNode.Attributes["a"].Value);
                    }
                }

                foreach (XmlNode node in KitManager.xml.FirstChild.ChildNodes)
                {
                    string type = node.Attributes["type"].Value;
                    foreach (XmlNode _kitNode in node.ChildNodes)
                    {
                        // Every kit in the config gets an item, whether owned or not.
                        GameObject listItem = (GameObject)Instantiate(Resources.Load("Component/Item_Kit"));

                        listItem.transform.parent = Grid.transform;
                        listItem.name = _kitNode.Attributes["code"].Value;

                        listItem.transform.localScale = Vector3.one;
                        listItem.transform.localPosition = Vector3.zero;

                        if (KitList.Contains(_kitNode.Attributes["code"].Value))
                        {
                            // Passing true includes inactive children, which is needed because
                            // Sprite_Kit is switched on here.
                            UISprite[] uiSprite = listItem.GetComponentsInChildren<UISprite>(true);

                            foreach (UISprite _sprite in uiSprite)
                            {
                                _sprite.atlas = kitAtlas;
                                if (_sprite.name == "Sprite_Kit")
                                {
                                    _sprite.gameObject.SetActive(true);
                                }
                            }

                            var _script = listItem.GetComponent<ItemKitScript>();
                            // The star attribute is parsed as an integer, so a non-numeric value
                            // throws FormatException.
                            _script.Init(int.Parse(_kitNode.Attributes["star"].Value), _kitNode.Attributes["code"].Value);
                            _script.GameObjectClickEvent += new GameObjectClick(_script_GameObjectClickEvent);
                        }
                    }
                }
                Grid.Reposition();
                GameMask.DestoryMask();
                break;
        }
    }

    private void _script_GameObjectClickEvent(GameObject _sender)
    {
        // Senders without an Item_CardBase component are ignored.
        var card = _sender.GetComponent<Item_CardBase>();

        if (card == null)
        {
            return;
        }

        var name = _sender.name;
        if (!string.IsNullOrEmpty(name))
        {
            var kitStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", this.gameObject, "Stages/");
            kitStage.CardCode = name;
            // The window sits at z -300, and its return button hides the window instead of going
            // back.
            kitStage.gameObject.transform.localPosition = new Vector3(0,0,-300);
            kitStage.ButtonReturnClick+=
                delegate
                {
                    UIManager.HideWindow("CardKitStage", this.gameObject);
                };
        }

    }

    public void CheckBox_CheckedFengFunction()
    {
        Checked("8203", CheckBox_Feng.isChecked);
    }

    public void CheckBox_CheckedHuoFunction()
    {
        Checked("8201", CheckBox_Huo.isChecked);
    }

    public void CheckBox_CheckedShuiFunction()
    {
        Checked("8202", CheckBox_Shui.isChecked);
    }

    public void CheckBox_CheckedTuFunction()
    {
        Checked("8204", CheckBox_Tu.isChecked);
    }

    public void CheckBox_CheckedFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    /// <summary>
    /// Adding skips a code that is already present, so there are no duplicates. Removing a code
    /// that is absent changes nothing.
    /// </summary>
    private void Checked(string _code, bool _isChecked)
    {
        if (_isChecked)
        {
            if (!selectedTips.Contains(_code))
            {
                selectedTips.Add(_code);
            }
        }
        else
        {
            selectedTips.Remove(_code);
        }

        // Children of OperatePanel's first child are matched on the first four characters of their
        // name, e.g. "8201_a" matches code "8201". A name shorter than four characters makes
        // Substring throw ArgumentOutOfRangeException.
        foreach (Transform t in OperatePanel.transform.GetChild(0))
        {
            if (t.name.Substring(0, 4) != _code)
            {
                continue;
            }
            t.gameObject.SetActive(_isChecked);
        }

        OperatePanel.GetComponent<UIDraggablePanel>().ResetPosition();

        // The info label shows only when no codes remain, e.g. after all four boxes are unchecked.
        Label_Info.gameObject.SetActive(selectedTips.Count == 0);
        Label_Info.text = LanguageManager.GetLanguage("300,030");
    }
    #endregion
}
