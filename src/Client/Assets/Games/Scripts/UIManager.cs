/*
 * Drives screen navigation: the static constructor loads the UI list, including chains of
 * newcomer-guide steps, from a per-language XML resource into uiList. Change swaps the current
 * stage by instantiating its prefab under the object named Camera. It names the instance after its
 * code so later GameObject.Find calls can locate it, and can push the previous UI onto processList
 * for Back. CurrentUI tracks the active stage and CurrentNewerUI the UI whose guide steps apply;
 * ShowWindow and HideWindow move CurrentNewerUI to and from windows. The InistateGameObject
 * helpers do the loading, parenting and placement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonTool.Xml;

public class UIManager : StageBase
{
    /// <summary>
    /// Runs Init on first use of UIManager. Static field initializers such as path run before this
    /// body, so Init can rely on them. If Init throws, the type initializer fails and UIManager
    /// cannot be used afterwards.
    /// </summary>
    static UIManager()
    {
        Init();
    }

    /// <summary>
    /// History for Back: SetCurrentUI pushes the outgoing UI here whenever a change is made with
    /// _isBack true.
    /// </summary>
    public static Stack<UI> processList = new Stack<UI>();
    /// <summary>
    /// The UI whose newcomer-guide steps are active. It is usually CurrentUI, but ShowWindow and
    /// the system prompt point it at a window's entry, and HideWindow restores it.
    /// </summary>
    public static UI CurrentNewerUI;
    public static UI CurrentUI;
    private static List<UI> uiList;
    /// <summary>
    /// Resources path of the UI list, for example Config/&lt;LanguageDirName&gt;/UIList. It is
    /// evaluated once, so a later language change does not reload the list.
    /// </summary>
    public static string path = string.Format("Config/{0}/{1}", LanguageManager.LanguageDirName, "UIList");

    /// <summary>
    /// 界面预设所在的目录
    /// </summary>
    public static class ResourcesPath
    {
        /// <summary>
        /// Same prefix that Change prepends as a literal when loading stage prefabs.
        /// </summary>
        public const string Stages = "Stages/";
    }

    #region 数据

    private static void Init()
    {
        // Rebuilt from scratch. Every entry comes from the XML, so a code not listed there makes
        // GetUI return null and Change do nothing.
        uiList = new List<UI>();
        XmlDocument doc = new XmlDocument();
        // Resources.Load returns null for a missing asset, in which case ta.text throws.
        TextAsset ta = (TextAsset)Resources.Load(path, typeof(TextAsset));
        doc.LoadXml(ta.text);
        // Each child of the first node is one UI. Its code attribute is required and is the key
        // GetUI searches by.
        foreach (XmlNode iNode in doc.FirstChild)
        {
            UI ui = new UI(iNode.Attributes["code"].Value);

            if (iNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode childNode in iNode)
                {
                    switch (childNode.Name)
                    {
                        // A Newer element describes one guide group: GroupID is required, and
                        // OpenLv is optional with a default of 0. Child elements with any other
                        // name are ignored.
                        case "Newer":
                            //新手第一步
                            NewerFirstUI newer = new NewerFirstUI(string.Empty);
                            // The head step is fixed to the Transfer event and has no code of its
                            // own; its NextCode is filled in by the first child below.
                            newer.Event = EnumNewerEventType.Transfer;
                            newer.ParentUI = ui;
                            int groupID = Convert.ToInt32(childNode.Attributes["GroupID"].Value);
                            int openLevel = 0;
                            XmlAttribute groupOpenLevel = childNode.Attributes["OpenLv"];
                            if (groupOpenLevel != null)
                            {
                                openLevel = Convert.ToInt32(groupOpenLevel.Value);
                            }
                            ui.AddNewUI(groupID, openLevel, newer);
                            // now always holds the previously added step, so each child's code is
                            // written into the preceding step's NextCode. This links the group
                            // into a chain: head, then first child, then second child, and so on.
                            NewerUI now = newer;
                            foreach (XmlNode node in childNode.ChildNodes)
                            {
                                if (now != null)
                                {
                                    now.NextCode = node.Attributes["code"].Value;
                                }
                                // The child's code picks the step type. Any code not listed falls
                                // to NewerShadeUI, which requires a ClickName attribute.
                                switch (node.Attributes["code"].Value)
                                {
                                    #region 往ui.AddNewUI添加其他对象
                                    case "Newer/LeftStage":
                                    case "Newer/RightStage":
                                        // Both dialogue sides need Content, Sprite and Name
                                        // attributes; a missing one throws, because .Value is read
                                        // on a null attribute.
                                        NewerDialogueUI nDUI = new NewerDialogueUI(node.Attributes["code"].Value);
                                        nDUI.DialogueContent = node.Attributes["Content"].Value;
                                        nDUI.Sprite = node.Attributes["Sprite"].Value;
                                        nDUI.Name = node.Attributes["Name"].Value;
                                        nDUI.ParentUI = ui;
                                        ui.AddNewUI(groupID, openLevel, nDUI);
                                        now = nDUI;
                                        break;
                                    case "Newer/NoteWindowStage":
                                        NewerWindowUI nBUI = new NewerWindowUI(node.Attributes["code"].Value);
                                        nBUI.ShowContent = node.Attributes["Content"].Value;
                                        nBUI.ParentUI = ui;
                                        ui.AddNewUI(groupID, openLevel, nBUI);
                                        now = nBUI;
                                        break;
                                    case "Newer/NoteFightWindowStage":
                                        NewerFightWindowUI nFWUI = new NewerFightWindowUI(node.Attributes["code"].Value);
                                        nFWUI.ShowContent = node.Attributes["Content"].Value;
                                        // Status is optional; when it is absent, the step's Status
                                        // is not assigned here.
                                        XmlAttribute nFWStatus = node.Attributes["Status"];
                                        if (nFWStatus != null)
                                        {
                                            nFWUI.Status = Convert.ToInt32(nFWStatus.Value);
                                        }
                                        nFWUI.ParentUI = ui;
                                        ui.AddNewUI(groupID, openLevel, nFWUI);
                                        now = nFWUI;
                                        break;
                                    case "Newer/FightShadeStage":
                                        NewerFightUI nFUI = new NewerFightUI(node.Attributes["code"].Value);
                                        // Step is a required attribute for the fight shade step.
                                        nFUI.Step = Convert.ToInt32(node.Attributes["Step"].Value);
                                        nFUI.ParentUI = ui;
                                        ui.AddNewUI(groupID, openLevel, nFUI);
                                        now = nFUI;
                                        break;
                                    default:
                                        NewerShadeUI nSUI = new NewerShadeUI(node.Attributes["code"].Value);
                                        nSUI.ClickName = node.Attributes["ClickName"].Value;
                                        nSUI.ParentUI = ui;
                                        ui.AddNewUI(groupID, openLevel, nSUI);
                                        now = nSUI;
                                        break;
                                    #endregion
                                }
                                // Every step node must carry a numeric Event attribute, which is
                                // cast straight to EnumNewerEventType without a range check.
                                now.Event = (EnumNewerEventType)Convert.ToInt32(node.Attributes["Event"].Value);
                                // Optional attributes with defaults: FinishIndex is -1 and
                                // NextGroupID is 0 when absent, while DirectStage and DestroyStage
                                // are only set when present. The same local is reused for each
                                // lookup.
                                now.FinishIndex = -1;
                                XmlAttribute groupFinishIndex = node.Attributes["FinishIndex"];
                                if (groupFinishIndex != null)
                                {
                                    now.FinishIndex = Convert.ToInt32(groupFinishIndex.Value);
                                }
                                now.NextGroupID = 0;
                                groupFinishIndex = node.Attributes["NextGroupID"];
                                if (groupFinishIndex != null)
                                {
                                    now.NextGroupID = Convert.ToInt32(groupFinishIndex.Value);
                                }
                                groupFinishIndex = node.Attributes["DirectStage"];
                                if (groupFinishIndex != null)
                                {
                                    now.DirectStage = groupFinishIndex.Value;
                                }

                                groupFinishIndex = node.Attributes["DestroyStage"];
                                if (groupFinishIndex != null)
                                {
                                    now.DestroyStage = groupFinishIndex.Value;
                                }
                            }
                            break;
                    }
                }
            }
            // The UI is added whether or not it has Newer children.
            uiList.Add(ui);
        }
    }

    /// <summary>
    /// Linear search by exact code. If the XML lists a code twice, the first match wins, and
    /// unknown codes return null.
    /// </summary>
    private static UI GetUI(string _code)
    {
        foreach (UI ui in uiList)
        {
            if (ui.Code == _code)
            {
                return ui;
            }
        }
        return null;
    }

    private static UI SetCurrentUI(UI _ui, bool _isBack)
    {
        // Asset bundles are cleared before the null check, so even a null _ui drops them.
        AssetBundleUntils.ClearAll();
        if (_ui == null)
        {
            Debug.Log("_ui == null");
            return null;
        }

        // Re-shows the shared background stage and reinitialises the loading background when
        // objects with those fixed names exist. BackToLoginStage keeps both alive for this step.
        GameObject gbs = GameObject.Find("GameBgStage");
        if (gbs != null)
        {
            GameBgStage stage = gbs.GetComponent<GameBgStage>();
            if (stage != null)
            {
                stage.Show();
            }
        }

        // Entering the login stage resets HasEnterMainCity before the loading background reads it
        // a few lines below.
        if (_ui.Code == "LoginStage")
        {
            GameSystem.HasEnterMainCity = false;
        }

        GameObject loadingBG = GameObject.Find("Item_LoadingBg");
        if (loadingBG != null)
        {
            Item_LoadingBg item_LoadingBg = loadingBG.GetComponent<Item_LoadingBg>();
            if (item_LoadingBg != null)
            {
                item_LoadingBg.Init(GameSystem.HasEnterMainCity);
            }
        }

        // Music is switched on every stage change; SoundPlayManager keeps the current track for
        // codes it has no clip for.
        SoundPlayManager.Instance.SwitchMusicByStageName(_ui);
        // Only an existing outgoing UI is pushed, so the first stage ever shown leaves the stack
        // empty.
        if (_isBack)
        {
            if (CurrentUI != null)
            {
                processList.Push(CurrentUI);
            }
        }
        CurrentUI = _ui;
        // Resets the guide step counter and makes this stage the guide target, which replaces any
        // window that held CurrentNewerUI.
        CurrentUI.CurrentNewStep = 0;
        CurrentNewerUI = CurrentUI;

        return _ui;
    }

    /// <summary>
    /// Unknown codes return before anything is destroyed. The new stage loads from
    /// Stages/&lt;code&gt; and is parented to Camera at the origin with unit scale. It is named
    /// after its code so Back can find it with GameObject.Find.
    /// </summary>
    public static void Change(string _uiCode, GameObject _destroyUI, bool _isBack = true)
    {
        UI ui = GetUI(_uiCode);
        if (ui == null)
        {
            return;
        }
        SetCurrentUI(ui, _isBack);

        if (_destroyUI != null)
        {
            // Unity defers Destroy to the end of the frame, so the old stage still exists while
            // the new one is instantiated.
            Destroy(_destroyUI);
        }
        InistateGameObject("Stages/" + _uiCode, _uiCode, GameObject.Find("Camera"), Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// Follows the same steps as the non-generic Change, then returns the T component on the new
    /// stage, or null when the code is unknown or the prefab has no T.
    /// </summary>
    public static T Change<T>(string _uiCode, GameObject _destroyUI, bool _isBack = true) where T : Component
    {
        UI ui = GetUI(_uiCode);
        if (ui == null)
        {
            return null;
        }
        SetCurrentUI(ui, _isBack);

        if (_destroyUI != null)
        {
            Destroy(_destroyUI);
        }
        GameObject newObj = InistateGameObject("Stages/" + _uiCode, _uiCode, GameObject.Find("Camera"), Vector3.zero, Vector3.one);
        T resultT = newObj.GetComponent<T>();

        return resultT;
    }

    /// <summary>
    /// Shortcut that neither destroys an object nor records history, so Back will not return from
    /// this change.
    /// </summary>
    public static void Change(string _uiCode)
    {
		GameObject destroyUI = null;
        Change(_uiCode, destroyUI, false);
    }

    /// <summary>
    /// Pops the previous UI and changes to it with _isBack false, so nothing is pushed again; the
    /// current stage object is found by its code name and destroyed. If CurrentUI is null, the
    /// popped entry is discarded without a change.
    /// </summary>
    public static void Back()
    {
        if (processList.Count > 0)
        {
            UI ui = processList.Pop();
            if (CurrentUI != null)
            {
                GameObject destroyUI = GameObject.Find(CurrentUI.Code);
                Change(ui.Code, destroyUI, false);
            }
        }
    }

    /// <summary>
    /// Drops the most recent history entry so the next Back skips it. Stack.Pop throws
    /// InvalidOperationException on an empty stack, so call this only after a recorded change.
    /// </summary>
    public static void CancelPrevBack()
    {
        processList.Pop();
    }

    /// <summary>
    /// Empties only the history; CurrentUI and the stage on screen are unchanged.
    /// </summary>
    public static void Clear()
    {
        processList.Clear();
    }

    #endregion

    #region 弹出窗口
    /// <summary>
    /// The shorter overloads all funnel into the seven-parameter version below, filling in one
    /// button, no callbacks and empty button texts as needed.
    /// </summary>
    public static void ShowSystemPromptWindow(string _content)
    {
        ShowSystemPromptWindow(_content, ButtonNum.OneButton, null);
    }

    public static void ShowSystemPromptWindow(string _content, bool changeUI)
    {
        ShowSystemPromptWindow(_content, ButtonNum.OneButton, null, string.Empty, string.Empty, false);
    }

    public static void ShowSystemPromptWindow(string _content, ButtonNum _num)
    {
        ShowSystemPromptWindow(_content, _num, null);
    }

    public static void ShowSystemPromptWindow(string _content, DelegateButtonSureClick _sureClick)
    {
        ShowSystemPromptWindow(_content, ButtonNum.OneButton, _sureClick);
    }

    public static void ShowSystemPromptWindow(string _content, ButtonNum _num, DelegateButtonSureClick _sureClick
        , string _firstText, string _seconderText, bool changeUI = true)
    {
        ShowSystemPromptWindow(_content, _num, _sureClick, null, _firstText, _seconderText, changeUI);
    }

    public static void ShowSystemPromptWindow(string _content, ButtonNum _num, DelegateButtonSureClick _sureClick,
        DelegateButtonSureClick _cancelClick, string _firstText, string _seconderText, bool changeUI)
    {
        // With changeUI true, the guide target moves to the Window_SystemPrompt entry, if the XML
        // lists one, before the duplicate check below.
        if (changeUI)
        {
            UI uiNow = GetUI("Window_SystemPrompt");
            if (uiNow != null)
            {
                CurrentNewerUI = uiNow;
                CurrentNewerUI.CurrentNewStep = 0;
            }
        }

        // Only one prompt exists at a time: if one is already shown, this call returns without
        // showing its content or attaching its callbacks.
        GameObject gameObject = GameObject.Find("Window_SystemPrompt");
        if (gameObject != null)
        {
            return;
        }

        Windows_SystemPrompt systemPrompt = InistateGameObject<Windows_SystemPrompt>("Windows/Window_SystemPrompt", "Window_SystemPrompt", GameObject.Find("Camera"), new Vector3(0, 0, -600f), Vector3.one);
        // Each $ in the content becomes a line break, so "Line one$Line two" shows on two lines.
        systemPrompt.Content = _content.Replace('$', '\n'); ;
        systemPrompt.ButtonType = _num;
        systemPrompt.Txt_LabelSure = _firstText;
        systemPrompt.Txt_LabelReturn = _seconderText;
        // Callbacks are added to the new window's events; null ones are skipped.
        if (_sureClick != null)
        {
            systemPrompt.DelegateButtonSureClickEvent += _sureClick;
        }
        if (_cancelClick != null)
        {
            systemPrompt.DelegateButtonCancelClickEvent += _cancelClick;
        }
    }

    public static void ShowSystemPromptWindow(string _content, ButtonNum _num, DelegateButtonSureClick _sureClick)
    {
        ShowSystemPromptWindow(_content, _num, _sureClick, string.Empty, string.Empty, true);
    }
    #endregion

    #region 窗口
    /// <summary>
    /// Opens windows from the Windows/ folder by default.
    /// </summary>
    public static GameObject ShowWindow(string _windowName)
    {
        return ShowWindow(_windowName, null);
    }

    public static GameObject ShowWindow(string _windowName, GameObject _currentScene)
    {
        return ShowWindow(_windowName, _currentScene, "Windows/");
    }

    public static GameObject ShowWindow(string _windowName, GameObject _currentScene, string _path)
    {
        // _currentScene is deactivated first, even when the window already exists.
        // HideWindow(string, GameObject) can reactivate it.
        if (_currentScene != null)
        {
            _currentScene.SetActive(false);
        }

        // An existing window with the same name is returned as is, without changing the guide
        // target.
        GameObject gameObject = GameObject.Find(_windowName);
        if (gameObject != null)
        {
            return gameObject;
        }

        // Windows listed in the UI XML become the guide target, with their step counter reset.
        UI uiNow = GetUI(_windowName);
        if (uiNow != null)
        {
            CurrentNewerUI = uiNow;
            CurrentNewerUI.CurrentNewStep = 0;
        }

        string path = _path + _windowName;
        // Windows sit at z -250 under Camera and are named after _windowName so HideWindow(string)
        // can find them.
        GameObject newObj = InistateGameObject(path, _windowName, GameObject.Find("Camera"), new Vector3(0, 0, -250f), new Vector3(1, 1, 1));
        return newObj;
    }

    public static T ShowWindow<T>(string _windowName) where T : Component
    {
        return ShowWindow<T>(_windowName, null);
    }

    public static T ShowWindow<T>(string _windowName, GameObject _scene) where T : Component
    {
        return ShowWindow<T>(_windowName, _scene, "Windows/");
    }

    /// <summary>
    /// Unlike the non-generic version, this does not look for an existing window first, so each
    /// call instantiates a new copy. It returns the T component on that copy, or null if there is
    /// none.
    /// </summary>
    public static T ShowWindow<T>(string _windowName, GameObject _scene, string _path) where T : Component
    {
        if (_scene != null)
        {
            _scene.SetActive(false);
        }

        UI uiNow = GetUI(_windowName);
        if (uiNow != null)
        {
            CurrentNewerUI = uiNow;
            CurrentNewerUI.CurrentNewStep = 0;
        }

        string path = _path + _windowName;
        GameObject newObj = InistateGameObject(path, _windowName, GameObject.Find("Camera"), new Vector3(0, 0, -250f), new Vector3(1, 1, 1));
        T resultT = newObj.GetComponent<T>();
        return resultT;
    }

    /// <summary>
    /// Same as the overload above, except the caller supplies the z position instead of -250.
    /// </summary>
    public static T ShowWindow<T>(string _windowName, GameObject _scene, string _path, float _depth) where T : Component
    {
        if (_scene != null)
        {
            _scene.SetActive(false);
        }

        UI uiNow = GetUI(_windowName);
        if (uiNow != null)
        {
            CurrentNewerUI = uiNow;
            CurrentNewerUI.CurrentNewStep = 0;
        }

        string path = _path + _windowName;
        GameObject newObj = InistateGameObject(path, _windowName, GameObject.Find("Camera"), new Vector3(0, 0, _depth), new Vector3(1, 1, 1));
        T resultT = newObj.GetComponent<T>();
        return resultT;
    }

    /// <summary>
    /// If the window being hidden is the guide target, the target falls back to the current stage.
    /// Only the one object GameObject.Find returns for this name is destroyed.
    /// </summary>
    public static void HideWindow(string _name)
    {
        if (CurrentNewerUI != null && CurrentNewerUI.Code == _name)
        {
            CurrentNewerUI = CurrentUI;
        }
        GameObject gameObject = GameObject.Find(_name);
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Same as HideWindow(string), but for an object already in hand, matched against the guide
    /// target by its name.
    /// </summary>
    public static void HideWindow(GameObject obj)
    {
        if (CurrentNewerUI != null && obj != null && CurrentNewerUI.Code == obj.name)
        {
            CurrentNewerUI = CurrentUI;
        }
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// Closes a window and reactivates _obj, pairing with the _currentScene that ShowWindow
    /// deactivates.
    /// </summary>
    public static void HideWindow(string _name, GameObject _obj)
    {
        if (CurrentNewerUI != null && CurrentNewerUI.Code == _name)
        {
            CurrentNewerUI = CurrentUI;
        }
        GameObject gameObject = GameObject.Find(_name);
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
        if (_obj != null)
        {
            _obj.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// Loads the prefab at _path from Resources, instantiates it and names it _name so later Find
    /// calls can locate it. Position defaults to the parent's origin, and scale to Vector3.one when
    /// _localScale is null. Returns the T component, or null if the prefab has none.
    /// </summary>
    public static T InistateGameObject<T>(string _path, string _name, GameObject _parent, Vector3 _localPosition = default(Vector3), Vector3? _localScale = null) where T : Component
    {
        GameObject childObj = (GameObject)Instantiate(Resources.Load(_path));
        childObj.name = _name;
        childObj.transform.parent = _parent.transform;
        childObj.transform.localPosition = _localPosition;
        childObj.transform.localScale = _localScale ?? Vector3.one;
        T t = childObj.GetComponent<T>();
        if (t != null)
        {
            return t;
        }
        return null;
    }

    /// <summary>
    /// Same as above, but takes any component as the parent and uses its transform.
    /// </summary>
    public static T InistateGameObject<T>(string _path, string _name, Component _parent, Vector3 _localPosition = default(Vector3), Vector3? _localScale = null) where T : Component
    {
        GameObject childObj = (GameObject)Instantiate(Resources.Load(_path));
        childObj.name = _name;
        childObj.transform.parent = _parent.transform;
        childObj.transform.localPosition = _localPosition;
        childObj.transform.localScale = _localScale ?? Vector3.one;
        T t = childObj.GetComponent<T>();
        if (t != null)
        {
            return t;
        }
        return null;
    }

    /// <summary>
    /// Clones an existing GameObject instead of loading from Resources; otherwise it works like the
    /// overloads above.
    /// </summary>
    public static T InistateGameObject<T>(GameObject _obj, string _name, Component _parent, Vector3 _localPosition = default(Vector3), Vector3? _localScale = null) where T : Component
    {
        GameObject childObj = (GameObject)Instantiate(_obj);
        childObj.name = _name;
        childObj.transform.parent = _parent.transform;
        childObj.transform.localPosition = _localPosition;
        childObj.transform.localScale = _localScale ?? Vector3.one;
        T t = childObj.GetComponent<T>();
        if (t != null)
        {
            return t;
        }
        return null;
    }

    /// <summary>
    /// Non-generic form used by Change and ShowWindow: position and scale are required, and the
    /// GameObject itself is returned.
    /// </summary>
    public static GameObject InistateGameObject(string _path, string _name, GameObject _parent, Vector3 _localPosition, Vector3 _localScale)
    {
        GameObject childObj = (GameObject)Instantiate(Resources.Load(_path));
        childObj.name = _name;
        childObj.transform.parent = _parent.transform;
        childObj.transform.localPosition = _localPosition;
        childObj.transform.localScale = _localScale;
        return childObj;
    }

    /// <summary>
    /// Does nothing unless both objects are given, so one side is never toggled alone.
    /// </summary>
    public static void HidePrevAndShowNext(GameObject _prev, GameObject _next)
    {
        if (_prev != null && _next != null)
        {
            _prev.SetActive(false);
            _next.SetActive(true);
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the loop visits every child, and the
    /// children stay in the hierarchy, for example in child counts, until then.
    /// </summary>
    public static void ClearChildren(GameObject _parent)
    {
        if (_parent == null)
        {
            return;
        }

        foreach (Transform item in _parent.transform)
        {
            Destroy(item.gameObject, 0);
        }
    }

    /// <summary>
    /// Same as above, for a UIGrid's children.
    /// </summary>
    public static void ClearChildren(UIGrid _parent)
    {
        if (_parent == null)
        {
            return;
        }

        foreach (Transform item in _parent.transform)
        {
            Destroy(item.gameObject, 0);
        }
    }

    /// <summary>
    /// Destroys every child of Camera except the background and loading objects that SetCurrentUI
    /// reuses. It then shows the login stage without recording history, clears the history stack
    /// and ends the fight through GameFight.End. If Camera is absent, none of this happens.
    /// </summary>
    public static void BackToLoginStage()
    {
        GameObject go = GameObject.Find("Camera");
        if (go == null)
        {
            return;
        }

        foreach (Transform t in go.transform)
        {
            if (t.gameObject.name != "GameBgStage" && t.gameObject.name != "Item_LoadingBg")
            {
                Destroy(t.gameObject, 0);
            }
        }

        Change("LoginStage", null, false);
        Clear();

        GameFight.End();
    }

    /// <summary>
    /// 进入充值界面
    /// </summary>
    public static void EnterRechargeUIByPlatform(GameObject _desObj) 
    {
        // Records the current UI for Back and destroys _desObj before loading GameRechargeStage.
        Change("GameRechargeStage", _desObj, true);
    }
}
