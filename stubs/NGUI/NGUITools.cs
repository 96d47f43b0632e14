// Stand-in for NGUI's NGUITools: adding child objects and widgets, destroying, the active test, sound (none here).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new object under parent: position zero, scale one, no rotation, the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A new child carrying T, named as NGUI names it (the type name without "UI").</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        string name = typeof(T).Name;
        go.name = name.StartsWith("UI") ? name.Substring(2) : name;
        return go.AddComponent<T>();
    }

    /// <summary>A new child widget drawn above the widgets already under go, scaled 100x100 as NGUI does.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        T widget = AddChild<T>(go);
        widget.depth = depth + 1;
        widget.transform.localScale = new Vector3(100f, 100f, 1f);
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>Takes a GameObject out of its parent at once, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    /// <summary>Outside the editor NGUI destroys as Destroy does (at the end of the frame).</summary>
    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.Destroy(obj);
    }

    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

    public static void PlaySound(AudioClip clip, float volume) { }
}
