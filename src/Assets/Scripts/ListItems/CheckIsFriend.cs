/// <summary>
/// Callback that receives one boolean, named _isFriend, and returns nothing.
/// </summary>
public delegate void CheckIsFriend(bool _isFriend);
