// Stand-in for the device side of the Fenrolin SDK's two ranking calls, which the game makes through the Android
// bridge (currentActivity.GetClanRanking / GetTopRanking with a stage's name, a page and a size) and which the device
// answers by UnitySendMessage to that stage. Here the device asks the game server stand-in, at the server address that
// the client's GameDefine.xml names, for the file named for the call ("GetTopRanking?page=1&size=10"), and the named
// GameObject gets the call's message with the file's JSON, or the call's OnError message when there is no such file.
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class FenrolinDevice
    {
        /// <summary>Carries out a call of the SDK's ranking; false for any other call.</summary>
        internal static bool Call(string method, object[] args)
        {
            if (method != "GetClanRanking" && method != "GetTopRanking") return false;
            string address = (string)XDocument.Parse(Resources.Load<TextAsset>("Config/GameDefine").text).Descendants().Attributes("serveraddress").First();
            WWW www = new WWW(new System.Uri(address).GetLeftPart(System.UriPartial.Authority) + "/" + method + "?page=" + args[1] + "&size=" + args[2]);
            Answer(www, (string)args[0], method);
            return true;
        }

        /// <summary>UnitySendMessage: once the answer is in, the named GameObject gets the message.</summary>
        private static void Answer(WWW www, string stage, string method)
        {
            if (!www.isDone)
            {
                FrameLoop.Later(FrameLoop.FrameTime, () => Answer(www, stage, method));
                return;
            }
            GameObject target = GameObject.Find(stage);
            if (target == null) Debug.Log("UnitySendMessage: no object " + stage);
            else if (www.error == null) target.SendMessage(method, www.text);
            else target.SendMessage(method + "OnError", www.error);
        }
    }
}
