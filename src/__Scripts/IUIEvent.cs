/// <summary>
/// 有确定按钮事件的窗口
/// </summary>
public interface IUIEvent
{
    event DelegateButtonSureClick ButtonClick;
}
