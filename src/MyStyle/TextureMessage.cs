/*
 * Enables the attached texture only while NGUI reports a press on this object, disabling it on
 * release.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UITexture))]
public class TextureMessage : MonoBehaviour
{
	public UITexture target;
	void Awake()
	{
		target = this.gameObject.GetComponent<UITexture>();
	}
	
	void OnPress(bool pressed)
	{
		if (pressed)
			target.enabled = true;
		else
			target.enabled = false;
	}

}
