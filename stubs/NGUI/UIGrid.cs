// Stand-in for NGUI's UIGrid: lays its children out in cells (sorted by name when asked) into their localPosition.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;
    /// <summary>The project's addition: false leaves the layout to the caller (Reposition does nothing).</summary>
    public bool IsReposition = true;

    private bool mStarted;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>As NGUI: before Start it only asks for a reposition at the next Update.</summary>
    public void Reposition()
    {
        if (!IsReposition) return;
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t && (!hideInactive || NGUITools.GetActive(t.gameObject))) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
