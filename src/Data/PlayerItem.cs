/*
 * Item with a code, a name and an owned flag; the two-argument constructor leaves the name empty.
 */
using System;

public class PlayerItem:GameItem
{
	public Boolean IsHave;

    public PlayerItem(string _code, string _name, Boolean _isHave)
    {
        Code = _code;
        Name = _name;
        IsHave = _isHave;
    }
    public PlayerItem(string _code, Boolean _isHave)
        : this(_code, string.Empty, _isHave)
    {
    }
}
