/// <summary>
/// 提示框按钮数量
/// </summary>
public enum ButtonNum
{
    /// <summary>
    /// OneButton is 0 and TwoButton is 1, set by declaration order.
    /// </summary>
    OneButton,
    TwoButton
}
