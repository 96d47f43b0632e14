/*
 * Runs a step-by-step newcomer guide. A UI keeps ordered lists of NewerUI steps keyed by group id.
 * The static CurrentGroupID picks the group for every UI instance, and each instance's
 * CurrentNewStep picks the step inside that group. Steps are registered with AddNewUI, and
 * GetCurrentGroupID finds the first unfinished group from the '0'/'1' flags in
 * GameSystem.Self.NewerSteps. Each UI.OnEvent call fires the active step's OnEvent and then
 * advances. A step may mark its flag and send the flag string to the server, destroy or create
 * objects by name, change stage, and on its last step move CurrentGroupID to NextGroupID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One guide step; Event is a flag set that chooses which of the actions in OnEvent run, and Code
/// names the scene object that the Hide action destroys.
/// </summary>
public class NewerUI
{
    public UI ParentUI;
    public readonly string Code;
    public string GroupID;
    public int NextGroupID;
    /// <summary>
    /// 1-based position of this step's flag in GameSystem.Self.NewerSteps; -1 leaves the flags
    /// untouched.
    /// </summary>
    public int FinishIndex = -1;
    public string DirectStage = string.Empty;
    public string DestroyStage = string.Empty;
    public EnumNewerEventType Event = EnumNewerEventType.All;
    public string NextCode = string.Empty;

    public NewerUI(string _code)
    {
        this.Code = _code;
    }

    /// <summary>
    /// Actions run in a fixed order (group switch, progress save, hide, transfer, button re-hook,
    /// stage destroy, redirect), so the re-hook sees the scene as Hide and Transfer left it.
    /// </summary>
    public void OnEvent(bool isLastStep) 
    {
        if (isLastStep)
        {
            // The group changes before the other actions run, so the re-hook below already scans
            // the next group's steps.
            UI.CurrentGroupID = NextGroupID;
        }

        // Example: NewerSteps "000" with FinishIndex 2 becomes "0" + "1" + "0" = "010", and the
        // whole string is then sent with the login key.
        if (FinishIndex > -1 && FinishIndex <= GameSystem.Self.NewerSteps.Length)
        {
            GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, FinishIndex - 1) + "1" + GameSystem.Self.NewerSteps.Substring(FinishIndex);
            WCFManager.SendToServer(Camera.main.GetComponent<Root>(), "Novice_Step", "_loginKey", GameSystem.Self.LoginKey, "_step", GameSystem.Self.NewerSteps);

        }

        // Event is tested bit by bit, so one step can combine several actions.
        if ((Event & EnumNewerEventType.Hide) == EnumNewerEventType.Hide)
        {
            GameObject targetObj = GameObject.Find(Code);
			NGUITools.Destroy(targetObj);
        }
        
        // Transfer also needs a non-empty NextCode, which is appended to the "Stages/" path.
        if ((Event & EnumNewerEventType.Transfer) == EnumNewerEventType.Transfer && !string.IsNullOrEmpty(NextCode))
        {
            UIManager.InistateGameObject("Stages/" + NextCode, NextCode, GameObject.Find("Camera"), Vector3.zero, Vector3.one);
        }

        // Re-hooks buttons for whichever guide UIManager currently tracks, which need not be
        // ParentUI; nothing happens if that guide's Code object is not in the scene.
        if (UIManager.CurrentNewerUI != null)
        {
            GameObject currentObj = GameObject.Find(UIManager.CurrentNewerUI.Code); 
            if (currentObj != null)
            {
                UIManager.CurrentNewerUI.InitNewerInfo(currentObj);
            }
        }

        if ((Event & EnumNewerEventType.DestroyStage) == EnumNewerEventType.DestroyStage && !string.IsNullOrEmpty(DestroyStage))
        {
            // Only the first comma-separated name is looked up and destroyed, so "A,B" destroys A
            // and leaves B.
            string[] targetStages = DestroyStage.Split(',');
            for (int i = 0; i < targetStages.Length; i++)
            {
                if (i == 0)
                {
                    GameObject currentObj = GameObject.Find(targetStages[i]);
                    if (currentObj != null)
                    {
						NGUITools.Destroy(currentObj);
                    }
                }
            }
        } 

        if ((Event & EnumNewerEventType.Redirector) == EnumNewerEventType.Redirector && !string.IsNullOrEmpty(DirectStage))
        {
            // Uses the object named by ParentUI.Code, so ParentUI must be set before a step with
            // this flag fires.
            UIManager.Change(DirectStage, GameObject.Find(ParentUI.Code), false);
        }
    }   
}

public class NewerFirstUI : NewerUI 
{
    public NewerFirstUI(string _code) : base(_code)
    {
    }
}

public class NewerDialogueUI : NewerUI
{
    public string Sprite = string.Empty;
    public string Name = string.Empty;
    public string DialogueContent = string.Empty;

    public NewerDialogueUI(string _code) : base(_code)
    {
    }
}

public class NewerWindowUI : NewerUI
{
    public string ShowContent = string.Empty;

    public NewerWindowUI(string _code) : base(_code)
    {
    }
}

public class NewerFightWindowUI : NewerWindowUI
{
    public int Status = 0;

    public string ShowContent = string.Empty;

    public NewerFightWindowUI(string _code) : base(_code)
    {
    }
}

public class NewerShadeUI : NewerUI
{
    public string ClickName = string.Empty;

    public NewerShadeUI(string _code) : base(_code)
    {
    }
}

public class NewerFightUI : NewerUI
{
    public int Step = 0;

    public NewerFightUI(string _code) : base(_code)
    {
    }
}

/// <summary>
/// Step lists belong to each instance, but CurrentGroupID is static and shared by all instances.
/// </summary>
public class UI
{
    public readonly string Code;

    /// <summary>
    /// -1 means no step has started, and CurrentNewerUIInfo returns null until OnEvent first
    /// advances it.
    /// </summary>
    public int CurrentNewStep = -1;

    private Dictionary<int, NewerUIList> NewerStepList = new Dictionary<int, NewerUIList>();

    public UI(string _code)
    {
        Code = _code;
    }

    public static int CurrentGroupID = 0;

    /// <summary>
    /// Steps get their index from call order; openLv is only stored on the first call for a group
    /// and ignored on later ones.
    /// </summary>
    public void AddNewUI(int groupID, int openLv, NewerUI ui)
    {
        NewerUIList stepUIList;
        if (NewerStepList.TryGetValue(groupID, out stepUIList) == true)
        {
			stepUIList.Add(ui);
        }
        else
        {
			stepUIList = new UI.NewerUIList();
			stepUIList.OpenLv = openLv;
			stepUIList.Add(ui);
            NewerStepList.Add(groupID, stepUIList);
        }

    }

    /// <summary>
    /// With CurrentNewStep at -1 nothing fires and the index becomes 0, so the first call only
    /// starts the group. The step counts as last at index Count - 1, and the indexer is reached
    /// only after CurrentNewerUIInfo has found the group.
    /// </summary>
    public void OnEvent()
    {
        if (CurrentNewerUIInfo != null)
        {
            CurrentNewerUIInfo.OnEvent(CurrentNewStep == NewerStepList[CurrentGroupID].Count - 1);
        }

        CurrentNewStep++;
    }

    /// <summary>
    /// Null for an unstarted step, no group, an unregistered group, or an index past the end of the
    /// list.
    /// </summary>
    public NewerUI CurrentNewerUIInfo 
    {
        get
        {
            if (CurrentNewStep == -1)
            {
                return null;
            }

            if (CurrentGroupID == 0)
            { // 没有引导

                return null;
            }

            if (!NewerStepList.ContainsKey(CurrentGroupID))
            {
                return null;
            }

            if (NewerStepList[CurrentGroupID].Count > CurrentNewStep)
            {
                return NewerStepList[CurrentGroupID][CurrentNewStep];
            }

            return null;
        }
    }

    /// <summary>
    /// For each shade step in the current group, routes the clicks of its ClickName object to
    /// stageObj's "OnClickNewerFunction"; other step types, empty names and objects that cannot be
    /// found are skipped.
    /// </summary>
    public void InitNewerInfo(GameObject stageObj)
    {
        if (!NewerStepList.ContainsKey(CurrentGroupID))
            return;
        for (int i = 0; i < NewerStepList[CurrentGroupID].Count; i++)
        {
            NewerShadeUI newerUI = NewerStepList[CurrentGroupID][i] as NewerShadeUI;
            if (newerUI == null)
                continue;
            if (string.IsNullOrEmpty(newerUI.ClickName))
                continue;
            GameObject clickObj = GameObject.Find(newerUI.ClickName);
            if (clickObj == null)
                continue;

            UIButtonMessage messageObj = clickObj.GetComponent<UIButtonMessage>();
            if (messageObj == null)
            {
                messageObj = clickObj.AddComponent<UIButtonMessage>();
                messageObj.target = stageObj;
                messageObj.functionName = "OnClickNewerFunction";
                continue;
            }

            // A handler already aimed elsewhere is first copied into a new UIButtonMessage so the
            // original action still fires, then redirected; one already using OnClickNewerFunction
            // is left alone, so repeated calls add no copies.
            if (messageObj.functionName != "OnClickNewerFunction")
            {
                UIButtonMessage tmpMessageObj = clickObj.AddComponent<UIButtonMessage>();
                tmpMessageObj.target = messageObj.target;
                tmpMessageObj.functionName = messageObj.functionName;

                messageObj.target = stageObj;
                messageObj.functionName = "OnClickNewerFunction";
                continue;
            }
        }

    }

    /// <summary>
    /// Returns the active group if one is set, without storing anything. Otherwise it takes ids
    /// whose remainder by 100 is 1 and treats the hundreds part as the 1-based flag position (401
    /// checks NewerSteps[3]). It returns the first qualifying id whose flag is '0', or 0.
    /// </summary>
    public int GetCurrentGroupID(bool isFinished)
    {
        if (CurrentGroupID > 0)
        {
            return CurrentGroupID;
        }

        if (GameSystem.Self != null && !string.IsNullOrEmpty(GameSystem.Self.NewerSteps))
        {
            // Keys are visited in the dictionary's enumeration order, so when several groups
            // qualify, that order decides the winner.
            Dictionary<int, NewerUIList>.KeyCollection _keys = NewerStepList.Keys;
            foreach (int _groupID in _keys)
            {
                if (_groupID % 100 != 1)
                {
                    continue;
                }

                int index = _groupID / 100;

                if (index > GameSystem.Self.NewerSteps.Length)
                {
                    continue;
                }

                if (GameSystem.Self.Level < NewerStepList[_groupID].OpenLv)
                {
                    continue;
                }

                // Group 401 also needs at least one kit, 1201 needs isFinished, and 1901 needs the
                // current map's elite map enabled.
                if (_groupID == 401 && GameSystem.Self.Kits.Count == 0)
                {
                    continue;
                }

                if (_groupID == 1201 && isFinished == false)
                {
                    continue;
                }

                if (_groupID == 1901 && GameSystem.Self.maps[GameSystem.Self.maps.CurrentMap].EliteMapIsEnable == false)
                {
                    continue;
                }


                if (GameSystem.Self.NewerSteps[index - 1] == '0')
                {
                    return _groupID;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Compares the hundreds part of the active group with the enum value; for example group 1201
    /// gives 12.
    /// </summary>
    public static bool IsNewer(EnumNewerType newerType)
    {
        return CurrentGroupID / 100 == (int)newerType;
    }

    /// <summary>
    /// A step list that also carries the player level needed before GetCurrentGroupID may pick its
    /// group.
    /// </summary>
    private class NewerUIList : List<NewerUI>
    {
        private int _openLv;

        public int OpenLv
        {
            get
            {
                return this._openLv;
            }
            set
            {
                this._openLv = value;
            }
        }

        private int _groupID;

        public int GroupID
        {
            get
            {
                return this._groupID;
            }
            set
            {
                this._groupID = value;
            }
        }
    }
}
