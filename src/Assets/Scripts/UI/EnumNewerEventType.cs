/*
 * Each value is a distinct bit so events combine; All is 1|2|4|8, which is 15.
 */
using System;

/// <summary>
/// 新手步骤结束时的事件（可组合）
/// </summary>
[Flags]
public enum EnumNewerEventType
{
    Hide = 1,
    Transfer = 2,
    DestroyStage = 4,
    Redirector = 8,
    All = Hide | Transfer | DestroyStage | Redirector
}
