/// <summary>
/// A void callback with no parameters; any such method fits.
/// </summary>
public delegate void OnAnimationFinished();
