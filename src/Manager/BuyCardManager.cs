/*
 * Static holders for a selected code and the card ids to buy.
 */
using UnityEngine;

public static class BuyCardManager 
{
	public static string SelectedCode = string.Empty;	
	
	public static string BuyCardIds = string.Empty;	
}
