// Stand-in for NGUI's NGUIDebug: its on-screen log goes to Unity's Debug log.
using UnityEngine;

public static class NGUIDebug
{
    public static void Log(string text) { Debug.Log(text); }
}
