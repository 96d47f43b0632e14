/*
 * Card loader behaviour whose per-frame update only defers to AssetBundleUntils.
 */
using UnityEngine;
public class CardLoadUntils : AssetBundleUntils {
	protected override void Update ()
	{ 
		base.Update ();
	}
}
