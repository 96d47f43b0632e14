/*
 * Base for a selectable card item that holds card data fields and forwards clicks to
 * GameObjectClickEvent subscribers. Checked and Selected show or hide CheckSprite and FrameSprite.
 * SetInfo is empty here, for subclasses to override.
 */
using System;
using UnityEngine;

public class Item_CardBase : MonoBehaviourBase
{
    #region 不改动

    public PlayerCard PlayerHeroCard;

    public UISprite FrameSprite;

    public UISprite CheckSprite;

    #endregion

    public bool Checked
    {
        get { return _checked; }
        set
        {
            // CheckSprite must be assigned; its visibility follows the flag.
            CheckSprite.gameObject.SetActive(value);
            _checked = value;
        }
    }

    protected bool _checked;

    public event GameObjectClick GameObjectClickEvent;

    public bool IsScaleEffect;
    public GameObject DragPanel;

    /// <summary>
    /// Index 暂时用于记录首次手卡绘制在手上的位置
    /// </summary>
    public int Index;


    public string CardCode;

    public string CardName = string.Empty;

    public int CardLev;

    public int CardHp;

    public int CardAttack;

    public int StarLev;
    private bool _isSelected;

    public bool Selected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            FrameSprite.gameObject.SetActive(_isSelected);
        }
    }

    public virtual void OnSelected(GameObject obj)
    {
        if (GameObjectClickEvent != null)
        {
            GameObjectClickEvent(obj);
        }
    }

    public virtual void SetInfo(PlayerCard card)
    {

    }

}
