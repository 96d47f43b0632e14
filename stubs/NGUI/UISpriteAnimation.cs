// Stand-in for NGUI's UISpriteAnimation: would step a UISprite through the sprites named with a prefix (no art here: plain state).
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    /// <summary>The project's addition: destroy the object when a non-looping animation ends.</summary>
    public bool IsDestroy;
    /// <summary>The project's addition: seconds before it starts.</summary>
    public float Delay;
}
