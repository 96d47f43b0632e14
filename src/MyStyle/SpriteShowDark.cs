/*
 * Blinks the button's child sprite. From Start, it shows the pressed sprite name at each
 * half-second mark and the normal name at each whole second, repeating every second.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIImageButton))]
public class SpriteShowDark : MonoBehaviour
{
	public UIImageButton target;
	public UISprite sprite;
	
	private string normalSprite=string.Empty;
	void Awake()
	{
		target=gameObject.GetComponent<UIImageButton>();
		sprite=target.GetComponentInChildren<UISprite>();
		normalSprite=target.normalSprite;
	}
	void Start()
	{
		InvokeRepeating("dark",1,1);
		InvokeRepeating("show",0.5f,1);
	}
	void show()
	{
		if(sprite!=null&&target!=null)sprite.spriteName=target.pressedSprite;
	}
	void dark()
	{
		if(sprite!=null&&target!=null)sprite.spriteName=target.normalSprite;
	}

}
