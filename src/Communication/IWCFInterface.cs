/// <summary>
/// 接收WCF返回的界面
/// </summary>
public interface IWCFInterface
{
    void OnWCF(string _contract, string _method, WCFValue _result);
}
