// Stand-in for the XiaoMi SDK bridge (XiaoMiSDKScript): no XiaoMi platform is here; Pay answers nothing, so nothing is paid.
public class XiaoMiSDKScript
{
    public static void Pay(int price, string productCode) { }
}
