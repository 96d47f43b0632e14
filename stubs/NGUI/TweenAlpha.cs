// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's UIPanel, else of its widget, from -> to.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIPanel mPanel;
    private UIWidget mWidget;

    protected override void OnUpdate(float factor)
    {
        float alpha = Mathf.Lerp(from, to, factor);
        if (mPanel == null && mWidget == null)
        {
            UIPanel[] panels = GetComponents<UIPanel>();
            if (panels.Length > 0) mPanel = panels[0];
            else mWidget = GetComponentInChildren<UIWidget>();
        }
        if (mPanel != null) mPanel.alpha = alpha;
        else if (mWidget != null) mWidget.alpha = alpha;
    }
}
