/*
 * Holds the controls for one bet entry; SetInfo records only the group ID and leaves the labels
 * and textures untouched.
 */
using UnityEngine;

public class ListItem_Guess : MonoBehaviour
{
    //军团logo
    public UITexture Texture_Icon;

    //背景内容
    public UILabel Label_Note;

    //胜败图片
    public UITexture Texture_WinOrLose;

    //军团ID
    public string GroupID;

    // Use this for initialization
    private void Start()
    {
    }

    public void SetInfo(string groupID, string iconName, string groupName, string guessMoney, string betRate, string isWin)
    {
        GroupID = groupID;
    }
}
