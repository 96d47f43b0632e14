using UnityEngine;

/// <summary>
/// Android 和 MM 的交互器
/// </summary>
public class Android_PayForMM
{
    /// <summary>
    /// Init moves this to Initing. OnInitFinished then sets Inited on success, or NotInit on any
    /// other result.
    /// </summary>
    public enum EnumMMInitStatus { NotInit, Initing, Inited };

    #region 单例
    /// <summary>
    /// The static constructor runs once, on the first access to Status or Context. It fetches the
    /// current Unity activity that every Java call below goes through.
    /// </summary>
    class SingletonHolder
    {
        // 注：Unity 中，全局静态构造函数只能调用一次。第二次开始就算新启动一个场景，也不能重新加载
        static SingletonHolder()
        {
            try
            {
                using (AndroidJavaClass _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    instance_context = _jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            catch (System.Exception ex)
            {
                // If the lookup fails, instance_context stays null and every later Context.Call
                // throws NullReferenceException.
                NGUIDebug.Log(ex.Message);
            }
        }

        public static EnumMMInitStatus MMInitStatus = EnumMMInitStatus.NotInit;
        public static AndroidJavaObject instance_context;
    }

    /// <summary>
    /// MM 初始化状态
    /// </summary>
    static public EnumMMInitStatus Status { set { SingletonHolder.MMInitStatus = value; } get { return SingletonHolder.MMInitStatus; } }

    static public AndroidJavaObject Context { get { return SingletonHolder.instance_context; } }
    #endregion

    /// <summary>
    /// MM sdk 初始化
    /// </summary>
    static public bool Init()
    {
        // Returns false only when this call starts initialisation. While Initing or Inited it
        // returns true and does not call onInit again.
        if (Status == EnumMMInitStatus.NotInit)
        {
            Status = EnumMMInitStatus.Initing;
            Context.Call("onInit");
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 付款接口
    /// </summary>
    /// <param name="payCode">购买点编号.</param>
    /// <param name="payNum">为钻石数.</param>
    static public void onPay(string payCode, int payNum)
    {
        Context.Call("onPay", payCode, payNum);
    }

    /// <summary>
    /// NHN付款接口
    /// </summary>
    /// <param name="payCode"></param>
    /// <param name="price"></param>
    static public void BuyCodeForNHN(string payCode, int price)
    {
        // NHN, LG and KT all call the Java method BuyCode with the same first argument. LG and KT
        // pass the same argument shapes.
        Context.Call("BuyCode", "GameRechargeStage", payCode, price);
    }

    /// <summary>
    /// LG付款接口(2013.07.31 修改版)
    /// </summary>
    /// <param name="appid">游戏id</param>
    /// <param name="payCode">玩家需要购买的道具ID，数据类型为字符串(String)</param>
    static public void BuyCodeForLG(string appid, string payCode)
    {
        Context.Call("BuyCode", "GameRechargeStage", appid, payCode);
    }

    /// <summary>
    /// KT的充值接口
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="itemid"></param>
    static public void BuyCodeForKT(string appid, string itemid)
    {
        Context.Call("BuyCode", "GameRechargeStage", appid, itemid);
    }

    /// <summary>
    /// AfricaTV的充值接口
    /// </summary>
    /// <param name="appid"></param>
    /// <param name="itemid"></param>
    static public void BuyFenrolinCodeForKT(string appid, string itemid)
    {
        Context.Call("BuyKT", appid, itemid);
    }

    /// <summary>
    /// 初始化结束，更新相关参数(Unity回调）
    /// </summary>
    /// <param name="result">succ or no</param>
    static public void OnInitFinished(string result)
    {
        if (result == "succ")
        {
            Status = EnumMMInitStatus.Inited;
        }
        else
        {
            // Any result other than exactly "succ" resets to NotInit, so the next Init call sends
            // onInit again.
            Status = EnumMMInitStatus.NotInit;
        }
    }
}
