// Stand-in for prime31's GoogleIAB (Google Play in-app billing): no store is here, so nothing is ever bought.
// queryInventory answers nothing (no inventory, no purchase); no event fires and nothing grants payment.
public class GoogleIAB
{
    // The product the recharge stage is about to buy (a field the project added to the plug-in).
    public static string QueryProductSku;

    public static void init(string publicKey) { }

    public static void queryInventory(string[] skus) { }
}
