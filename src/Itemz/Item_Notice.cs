/*
 * Fills a notice entry and sizes its background to the number of note lines, returning the height
 * the entry needs so a caller can stack entries.
 */
using UnityEngine;
using System;

/// <summary>
/// 公告条目预制控制，其实就是调整背景的大小，和文字的显示
/// </summary>
public class Item_Notice : MonoBehaviour
{
    public UILabel Label_Title;
    public UILabel Label_Note;
    public UITexture Texture_Bg;

    private void Start()
    {
    }

    /// <summary>
    /// Splits the note on "\n", drops empty lines and appends each line to the label's existing
    /// text. Each line adds 25 units to a base height of 80, so three lines give a background 155
    /// high and a return of 175, which includes 20 units of spacing.
    /// </summary>
    public float SetInfo(string title, string note)
    {
        Label_Title.text = title;
        string[] texts = note.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string str in texts)
        {
            Label_Note.text += str + "\n";
        }
        
        int noteCount = texts.Length;
        float sreachHeight = 80;
        Texture_Bg.transform.localScale = new Vector3(535, sreachHeight + noteCount * 25, 1);
        return sreachHeight + noteCount * 25 + 20;
    }
}
