/*
 * Holds one head-border entry (its code, whether it is unlocked and the VIP level that unlocks
 * it), plus a list type for collections of them.
 */
using System.Collections.Generic;

/// <summary>
/// 头像框数据
/// </summary>
public class HeadBorderVO
{
    public bool IsOpen;
    public int OpenVipLev;
    public string Code = string.Empty;

    public HeadBorderVO(string _code, bool _isOpen, int _openVipLev)
    {
        Code = _code;
        IsOpen = _isOpen;
        OpenVipLev = _openVipLev;
    }

    public HeadBorderVO()
    {
    }
}

public class HeadBorderVOs : List<HeadBorderVO>
{
}
