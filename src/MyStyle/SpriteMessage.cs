/*
 * Enables the attached sprite only while NGUI reports a press on this object, disabling it on
 * release.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class SpriteMessage : MonoBehaviour
{
	public UISprite target;
	void Awake()
	{
		target = this.gameObject.GetComponent<UISprite>();
	}
	
	void OnPress(bool pressed)
	{
		if (pressed)
			target.enabled = true;
		else
			target.enabled = false;
	}

}
