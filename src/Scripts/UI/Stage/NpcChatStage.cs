/*
 * Plays a queued conversation in which each chatData entry holds a speaker code, a name and a
 * text. One entry is shown per call of OnClickFunction, and Start calls it once for the first
 * line. Code "0" shows the player with a gender portrait and nickname; other codes show the NPC
 * panel with a portrait from getNpcPic. When the queue is empty or null, the object is destroyed
 * and onClick is raised.
 */
using System;
using System.Collections.Generic;
using CommonTool;
using UnityEngine;

public class NpcChat : StageBase
{
    public event DelegateButtonSureClick onClick;

    public GameObject role;
    public GameObject npc;

    public UILabel RoleName;
    public UILabel RoleContent;
    public UILabel NpcName;
    public UILabel NpcContent;
    public UITexture NpcTexture;

    public Queue<string[]> chatData;
    private string[] DialogueData = new string[3];

    public UITexture Texture_Icon;

    void Start()
    {
        OnClickFunction();
    }

    private void showDialogue(string[] _data)
    {
        if (_data[0].Equals("0"))
        {
            if (GameSystem.Self.Sex == Sex.male)
            {
                Texture_Icon.mainTexture = Resources.Load<Texture>("Texture/newer/nanzhujiao");
            }
            else
            {
                Texture_Icon.mainTexture = Resources.Load<Texture>("Texture/newer/nvzhujiao");
            }
            RoleName.text = "[ffdd80]" + GameSystem.Self.NickName;
            RoleContent.text = _data[2];
            role.gameObject.SetActive(true);
            npc.gameObject.SetActive(false);
        }
        else
        {
            NpcName.text = "[ffdd80]" + _data[1];
            NpcContent.text = _data[2];
            NpcTexture.mainTexture = Resources.Load<Texture>("Texture/newer/" + getNpcPic(_data[0]));
            role.gameObject.SetActive(false);
            npc.gameObject.SetActive(true);
        }
    }

    private string getNpcPic(string _code)
    {
        switch (_code)
        {
            case "1":
                return "zhuque";
            case "2":
                return "shenmirenwu";
            case "3":
                return "shibing";
            case "4":
                return "caoming";
            case "5":
                return "xuanwu1";
            case "6":
                return "panjun";
            default:
                // Unknown codes fall back to the first portrait.
                return "zhuque";
        }
    }

    void OnClickFunction()
    {
        if (chatData != null && chatData.Count > 0)
        {
            DialogueData = chatData.Dequeue();
            showDialogue(DialogueData);
        }
        else
        {
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so onClick still runs. onClick is
            // invoked without a null check, so a subscriber must be attached before the queue runs
            // out.
            onClick();
        }
    }
}
