/*
 * Loads further pages of a scrolling list when the user finishes dragging. Awake hooks the panel's
 * drag-finished event and Start caches the panel's first child as the item container. After each
 * drag, if the list is not marked empty and more than a second has passed since the last request,
 * the last item's first child is checked. If it is active, the page index is advanced and the
 * OnPageDown handler is called. Callers reset the counters with Init before reloading.
 */
using UnityEngine;
using CommonTool.Xml;
using System;

/// <summary>
/// Panel automatic loading data
/// </summary>
public delegate void PageDown(int pageIndex);

[RequireComponent(typeof(UIDraggablePanel))]
public class UIDraggablePanelExtension : MonoBehaviour
{
    /// <summary>
    /// 向下滚动页面触发
    /// </summary>
    public PageDown OnPageDown;    

    //容器滚动图
    public UIDraggablePanel DraggablePanel;

    //需要隐藏的物体
    public GameObject HidenShowObject;

    //当前页号
    public int CurrentPageIndex;

    //整体容器
    public Transform GridTransform;

    //是否无数据
    public bool IsEmpty;

    /// <summary>
    /// Starts at DateTime.MinValue, so the first drag always passes the one-second throttle.
    /// </summary>
    private DateTime LastTime = DateTime.MinValue;

    private int LastIndex;

    private void Awake()
    {
        DraggablePanel = GetComponent<UIDraggablePanel>();
        DraggablePanel.onDragFinished += new UIDraggablePanel.OnDragFinished(OnFinished);
    }

    private void Start()
    {
        GridTransform = transform.GetChild(0);
    }

    public void Init()
    {
        IsEmpty = false;
        CurrentPageIndex = 0;
        LastIndex = 0;
    }

    private void OnFinished()
    {
        if (GridTransform.childCount > 0)
        {
            if (DateTime.Now.Subtract(LastTime).TotalMilliseconds > 1000 && !IsEmpty)
            {
                // The last item's first child acts as the load trigger; a caller hides it to stop
                // paging past that item.
                LastIndex = GridTransform.childCount - 1;
                HidenShowObject = GridTransform.GetChild(LastIndex).GetChild(0).gameObject;
                NextPage();
            }
        }
    }

    private void NextPage()
    {
        if (HidenShowObject != null && HidenShowObject.transform.gameObject.activeSelf)
        {
            HidenShowObject = null;
            if (OnPageDown != null)
            {
                if(DateTime.Now.Subtract(LastTime).TotalMilliseconds > 1000)
                {
                    LastTime = DateTime.Now;
                    // Pre-increment, so the first request after Init passes pageIndex 1, because
                    // page 0 is loaded by the caller.
                    CurrentPageIndex += 1;
                    this.OnPageDown(CurrentPageIndex);
                }
            }
        }
    }
}
