/*
 * Static bridge from Unity to Java code on Android. Each method fetches the current activity from
 * com.unity3d.player.UnityPlayer and calls a Java method of the given name on it with string
 * arguments. The activity must therefore define RunSendInvite, RunSendGift, RunSendMessage,
 * GetClanRanking and GetTopRanking with matching string parameters. None of these calls return a
 * value to C#.
 */
using UnityEngine;

public class FenrolinScript : MonoBehaviour
{
	public static string PROFILE_URL = string.Empty;
	public static string CLAN_PROFILE_URL = string.Empty;
	public static string ClanId = string.Empty;	

	public static int ChocolateCount;
	public static int ChocolateCount2;
    public static string Price;
	
	public static void BJSendInvite(string _message)
	{
		// The using block disposes the class reference after the call. AndroidJavaClass only works
		// in an Android player.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");            
            jo.Call("RunSendInvite", _message);
		}
	}

    public static void BJSendGift(string _message)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("RunSendGift", _message);
        }
    }
	
	/// <summary>
	/// The receiver id goes first and the message second, in that order, to RunSendMessage.
	/// </summary>
	public static void SendMessage(string _receivedId, string _message)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");            
            jo.Call("RunSendMessage", _receivedId, _message);
		}
	}
	
	/// <summary>
	/// Stage and paging values are passed as strings, for example "1" and "20", and are converted,
	/// if at all, on the Java side.
	/// </summary>
	public static void GetClanRanking(string _stage, string _pageNumber, string _pageLimit)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");            
            jo.Call("GetClanRanking", _stage , _pageNumber , _pageLimit);
		}
	}
	
	public static void GetTopRanking(string _stage, string _pageNumber, string _pageLimit)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");            
            jo.Call("GetTopRanking", _stage , _pageNumber , _pageLimit);
		}
	}
}
