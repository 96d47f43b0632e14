using UnityEngine;

/// <summary>
/// 好友类
/// </summary>
class Friend : PlayerBase
{
}
