/*
 * Keeps a table of horizontal scroll offsets for the card row, one per five-slot window, and picks
 * the window that shows a given table index. When the index is outside the current window, the
 * window is shifted so the card becomes its first or last slot, and the choice is saved on the
 * stage.
 */
#region using

using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// 卡牌全员滚动
/// </summary>
public class FightUIPosition
{
    #region 变量
    public static Dictionary<string, Vector3> FightPosition;
    #endregion

    static FightUIPosition()
    {
        FightPosition = new Dictionary<string, Vector3>();
        int _i = 1;
        int _j = 5;
        float _v = 0f;
        // Keys name an inclusive five-slot window: k=1 gives "1_5" at x 0, k=2 gives "2_6" at
        // -128, and so on up to "30_34" at -3712. The 128 step equals the card slot spacing in
        // FightUI.
        for (int k = 1; k <= 30; k++)
        {
            FightPosition.Add(_i.ToString() + "_" + _j.ToString(), new Vector3(_v, 0));
            _i++;
            _j++;
            _v -= 128f;
        }
    }

    /// <summary>
    /// 判断序号是否在当前滚动区域内
    /// 如果不在则返回false
    /// </summary>
    /// <param name="_currentPosition"></param>
    /// <param name="_currentIndex"></param>
    /// <returns></returns>
    public static bool ContainPosition(string _currentPosition, int _currentIndex)
    {
        // Expects "start_end". Any other number of parts returns false, and non-numeric parts make
        // int.Parse throw.
        string[] pos = _currentPosition.Split('_');
        if( pos.Length != 2)
        {
            return false;
        }
        int s = int.Parse(pos[0]);
        int e = int.Parse(pos[1]);
        if( _currentIndex >= s && _currentIndex <= e)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 如果不在滚动区域内，则返回移动到可以看到此卡的位置
    /// </summary>
    /// <param name="_currentPosition"></param>
    /// <param name="_currentIndex"></param>
    /// <returns></returns>
    public static Vector3 MoveToPositon(ref string _currentPosition, int _currentIndex)
    {
        if (ContainPosition(_currentPosition, _currentIndex))
        {
            //位置不变 
            return FightPosition[_currentPosition];
        }
        #region 重新计算新的滚动位置
        string[] pos = _currentPosition.Split('_');
        int s = int.Parse(pos[0]);
        int e = int.Parse(pos[1]);
        // With window "4_8" and index 2 this selects "2_6" at x -128. With window "1_5" and index
        // 7 it selects "3_7" at -256.
        if ( _currentIndex < s )   //如果小于启用时的位置,则按当前卡的位置为首重新计算全队的位置
        {
            foreach( KeyValuePair<string,Vector3> _p in FightPosition)
            {
                int si = int.Parse(_p.Key.Split('_')[0]);
                if( si == _currentIndex)
                {
                    // The new key is stored in GameFight.Stage.CurrentFightPosition;
                    // _currentPosition itself is not assigned here.
                    GameFight.Stage.CurrentFightPosition = _p.Key;
                    return _p.Value;
                }
            }
        }
        else
        {
            foreach (KeyValuePair<string, Vector3> _p in FightPosition)
            {
                int ei = int.Parse(_p.Key.Split('_')[1]);
                if (ei == _currentIndex)
                {
                    GameFight.Stage.CurrentFightPosition = _p.Key;
                    return _p.Value;
                }
            }
        }
        #endregion
        // This line is reached when no window starts or ends at the index, such as index 0 or
        // above 34. The current offset is returned, which requires the current key to be in the
        // table.
        return FightPosition[_currentPosition];
    }
}
