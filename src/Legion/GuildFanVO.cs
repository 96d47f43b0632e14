using UnityEngine;
/// <summary>
/// 军团粉丝
/// </summary>
public class GuildFanVO :GameItem
{
	/// <summary>
	/// 当前排名
	/// </summary>
	public int RankNumber;	
	/// <summary>
	/// 军团ID
	/// </summary>
	public string Id = string.Empty;
	/// <summary>
	/// 军团icon Code
	/// </summary>
	public string IconCode = string.Empty;
	/// <summary>
	/// 军团等级
	/// </summary>
	public string Lev=string.Empty;
	/// <summary>
	/// 军团总战力
	/// </summary>
	public string TotalPower=string.Empty;
}
