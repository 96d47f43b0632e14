/// <summary>
/// Callback that receives one string code and returns nothing.
/// </summary>
public delegate void DelegateStoreFaceInfo(string _code);
