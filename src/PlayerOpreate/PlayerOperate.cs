/*
 * Static faction helpers shared by all callers. ConvertCountry maps the codes "8001" to "8004" to
 * Shu, Wu, Wei and Qun and returns CountryEnum.None for any other string, including null.
 * IsSelecedCountry is true when any entry of the static CountrySelected dictionary is true, so it
 * stays false while the dictionary is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家操作类
/// </summary>
public class PlayerOperate
{
    /// <summary>
    /// 选中的阵营字典
    /// </summary>
    public static Dictionary<CountryEnum, Boolean> CountrySelected = new Dictionary<CountryEnum, Boolean>();

    /// <summary>
    /// 阵营编码
    /// </summary>
    private static Dictionary<string, int> gn;

    /// <summary>
    /// 根据code转换国家
    /// </summary>
    /// <param name="_code">国家代码</param>
    /// <returns>国家</returns>
    public static CountryEnum ConvertCountry(string _code)
    {
        switch (_code)
        {
            case "8001":
                return CountryEnum.Shu;
            case "8002":
                return CountryEnum.Wu;
            case "8003":
                return CountryEnum.Wei;
            case "8004":
                return CountryEnum.Qun;
        }
        return CountryEnum.None;
    }

    /// <summary>
    /// 是否选中任意阵营
    /// </summary>
    public static Boolean IsSelecedCountry
    {
        get
        {
            foreach (KeyValuePair<CountryEnum, Boolean> value in CountrySelected)
            {
                if (value.Value)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
