/*
 * Head loader behaviour whose per-frame update only defers to AssetBundleUntils.
 */
using UnityEngine;
public class HeadLoadUntils :AssetBundleUntils{
	protected override void Update ()
	{
		
		base.Update ();
	}
}
