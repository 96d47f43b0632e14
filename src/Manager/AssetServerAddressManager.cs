/*
 * Builds asset bundle URLs by joining CurrentAssetAddress, a fixed folder name, an optional file
 * prefix, the given code and ".assetbundle". Nothing is checked or escaped, so CurrentAssetAddress
 * must be set before any getter is used; while it is empty every result starts with "/".
 * AssetResourceAddressInner ignores the fields and returns a fixed address.
 */
using UnityEngine;

public class AssetServerAddressManager : MonoBehaviour {
	
	public static AssetServerAddressManager Instance = new AssetServerAddressManager();
	
	public string CurrentAssetAddress = string.Empty;
	
	public string ResourcesServerXmlAddress = string.Empty;
	
	public string CurrentAssetIP = string.Empty;
	
	public string AnimationCardAddress = string.Empty;
	
	public string AssetResourceAddressInner
	{
		get 
		{ 
			string assetPath = string.Empty;
			assetPath = "http://assets.example/AndroidAssets";
			
			return assetPath;
		}
	}
	
	public string GetAssetHeadPath(string _code)
	{
		// Example: base "B" and code "7" give "B/Head/Head_7.assetbundle"; the large-card path
		// adds "Large_" the same way, while the other folders use the code alone.
		return CurrentAssetAddress + "/" + "Head" + "/" + "Head_" + _code + ".assetbundle";
	}
	
	public string GetAssetSmallCardPath(string _code)
	{
		return CurrentAssetAddress + "/" + "SmallCard" + "/" + _code + ".assetbundle";
	}
	
	public string GetBigCardPath(string _code)
	{
		return CurrentAssetAddress + "/" + "LargeCard" + "/" + "Large_" + _code + ".assetbundle";
	}
	
	public string GetAudioPath(string _code)
	{
		return CurrentAssetAddress + "/" + "Audio" + "/" + _code + ".assetbundle";
	}
	
	public string GetBigTexturePath(string _code)
	{
		return CurrentAssetAddress + "/" + "BigTexture" + "/" + _code + ".assetbundle";
	}

    public string GetCardAnimationPath(string _code)
	{
        return CurrentAssetAddress + "/" + "CardAnimation" + "/" + _code + ".assetbundle";
	}

    public string GetMainCityPath(string _code)
    {
        return CurrentAssetAddress + "/" + "MainCity_Atlas" + "/" + _code + ".assetbundle";
    }

    public string GetSkillAssetsPath(string _code)
    {
        return CurrentAssetAddress + "/" + "SkillAssets" + "/" + _code + ".assetbundle";
    }

    /// <summary>
    /// Takes no code and always names the same bundle inside Effect_Atlas_3.
    /// </summary>
    public string GetEffectAssetsPath()
    {
        return CurrentAssetAddress + "/" + "Effect_Atlas_3" + "/" + "Effect_Atlas_3" + ".assetbundle";
    }

	public string GetLegionTechIconAssetsPath(string _code)
    {
        return CurrentAssetAddress + "/" + "LegionTechIcon" + "/" + _code + ".assetbundle";
    }

    public string GetNewerAssetsPath(string _code)
    {
        return CurrentAssetAddress + "/" + "newer" + "/" + _code + ".assetbundle";
    }	
	
    public string GetStageBgPath(string _code)
    {
        return CurrentAssetAddress + "/" + "bg" + "/" + _code + ".assetbundle";
    }	
}
