/*
 * MonoBehaviour that declares only ListItemClick, a callback taking variable string arguments.
 */
using UnityEngine;

/// <summary>
/// 可点击的列表项
/// </summary>
public class Widget_ItemBase : MonoBehaviour
{
    public delegate void ListItemClick(params string[] param);
}
