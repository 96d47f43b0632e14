using UnityEngine;
/// <summary>
/// 军团排名
/// </summary>
public class GuildLegionVO :GameItem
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
	/// 军团名声
	/// </summary>
	public string Prestige=string.Empty;
	/// <summary>
	/// 团长名 
	/// </summary>
	public string LegionHead=string.Empty;
	/// <summary>
	/// 军团等级
	/// </summary>
	public string Lev=string.Empty;
	/// <summary>
	/// Filled from attribute h only by Guild_GroupRank replies. Rows parsed from
	/// BJ_Guild_Group_Battle_Rank leave it empty.
	/// </summary>
	public string BJName=string.Empty;
}
