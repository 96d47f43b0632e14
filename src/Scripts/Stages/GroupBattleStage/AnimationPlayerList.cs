using System.Collections.Generic;

/// <summary>
/// AnimationPlayerList.
/// </summary>
public class AnimationPlayerList : List<AnimationPlayer>
{
    /// <summary>
    /// TotalSeconds.
    /// </summary>
    public float TotalSeconds;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationPlayerList"/> class.
    /// </summary>
    public AnimationPlayerList()
    {
    }
}
