/*
 * Maps card codes to resource codes in a static dictionary; the first mapping registered for a
 * code is kept and later ones are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardResourceManager 
{
    private static bool _newData = false;
    public static bool NewData
    {
        get { return _newData; }
        set { _newData = value; }
    }
    
    public static Dictionary<string, string> cardResources
           = new Dictionary<string, string>();

    public static void Add(string cardCode, string resourceCode)
    {
        if (!cardResources.ContainsKey(cardCode))
        {
            cardResources.Add(cardCode, resourceCode);
        }
    }

    public static string GetCardResource(string cardCode)
    {
        string resutlCode = string.Empty;
        
        if (cardResources.TryGetValue(cardCode, out resutlCode))
        {
            return resutlCode;
        }

        // Unmapped codes fall back to themselves, so "A" with no entry returns "A".
        return cardCode;
    }

}
