// Stand-in for NGUI's UIButtonMessage: on OnClick sends functionName to target (or its own object), with the clicked object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    /// <summary>The project's addition to NGUI: the least time between two clicks that are both sent (0: every click).</summary>
    public float OnClickRespondTime = 0f;

    private float mLastClick = float.NegativeInfinity;

    void OnClick()
    {
        if (!enabled || trigger != Trigger.OnClick) return;
        if (OnClickRespondTime > 0f && Time.time - mLastClick < OnClickRespondTime) return;
        mLastClick = Time.time;
        Send();
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
