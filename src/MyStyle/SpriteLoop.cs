/*
 * Moves the object between (x1, y1) and (x2, y2) with NGUI tweens chained by finish callbacks
 * named as strings, keeping the current local z. Start adds a TweenPosition toward the second
 * point. With isLoop, spriteMoveDur2 and spriteMoveDur1 bounce it back and forth, each applying
 * its own delay and NamePrex entry to a UISpriteAnimation if one is present. With isAlpha, the
 * first finish fades the sprite out through spriteAlpha, whose end calls spriteMoveDur1 to restore
 * full alpha and replay the move.
 */
using UnityEngine;

public class SpriteLoop : MonoBehaviour
{
	public string[] NamePrex;
	private int _currentIndex = 0;
	private GameObject movObj;
	public float x1 = 0f;
	public float y1 = 0f;
	public float x2 = 0f;
	public float y2 = 0f;
	public bool isLoop = false;
	public bool isAlpha = false;
	public float _duration = 2f;
	public float _delay1 = 0f;
	public float _delay2 = 0f;
	private TweenPosition tweenPos;
	private TweenAlpha tweenAlp;

	// Use this for initialization
	private void Start ()
	{
		movObj = base.transform.gameObject;
		spriteMoveCreat ();
	}
	
	public void spriteMoveCreat ()
	{
		tweenPos = movObj.AddComponent<TweenPosition> ();
		tweenPos.duration = _duration;
		tweenPos.from = new Vector3 (x1, y1, movObj.transform.localPosition.z);
		tweenPos.to = new Vector3 (x2, y2, movObj.transform.localPosition.z);
		tweenPos.style = UITweener.Style.Once;
		if (isLoop) {
			tweenPos.eventReceiver = movObj;
			tweenPos.callWhenFinished = "spriteMoveDur2";
			tweenPos.Reset ();
		}
		// This is set after the loop callback, so with both flags on the first finish goes to
		// spriteAlpha. spriteMoveDur1 then rewires the tween to the loop, and the fade happens
		// only once.
		if (isAlpha) {
			tweenPos.eventReceiver = movObj;
			tweenPos.callWhenFinished = "spriteAlpha";
			tweenPos.Reset ();
		}
	}

	public void spriteAlphaCreat ()
	{
		tweenAlp = movObj.AddComponent<TweenAlpha> ();
		tweenAlp.style = UITweener.Style.Once;
		tweenAlp.from = 1f;
		tweenAlp.to = 0f;
		tweenAlp.eventReceiver = movObj;
		tweenAlp.callWhenFinished = "spriteMoveDur1";
	}

	public void spriteAlpha ()
	{
		tweenAlp = movObj.GetComponent<TweenAlpha> ();
		if (tweenAlp == null)
			tweenAlp = movObj.AddComponent<TweenAlpha> ();
		tweenAlp.enabled = true;
		tweenAlp.style = UITweener.Style.Once;
		tweenAlp.from = 1f;
		tweenAlp.to = 0f;
		tweenAlp.eventReceiver = movObj;
		tweenAlp.callWhenFinished = "spriteMoveDur1";
		tweenAlp.Reset ();
	}

	public void spriteMoveDur1 ()
	{
		if (isAlpha) {	
		movObj.GetComponent<UISprite> ().alpha = 1f;
		}
		tweenPos = movObj.GetComponent<TweenPosition> ();
		tweenPos.Reset ();
		tweenPos.enabled = true;
		tweenPos.duration = _duration;
		tweenPos.from = new Vector3 (x1, y1, movObj.transform.localPosition.z);
		tweenPos.to = new Vector3 (x2, y2, movObj.transform.localPosition.z);
		tweenPos.style = UITweener.Style.Once;
		// NamePrex[0] is used on moves toward the second point and NamePrex[1] on moves back.
		if (NamePrex.Length>=1) {
			var Sprites = movObj.GetComponent<UISpriteAnimation> ();
			if (Sprites != null)			
				Sprites.namePrefix = NamePrex [0];
		}
		
		// Without isLoop the callback set at creation stays, so an alpha-only object moves and
		// fades again on each cycle.
		if (isLoop) {
			tweenPos.eventReceiver = movObj;
			tweenPos.callWhenFinished = "spriteMoveDur2";
			tweenPos.Reset ();
			tweenPos.delay = _delay1;
		}
	}

	public void spriteMoveDur2 ()
	{
		tweenPos = movObj.GetComponent<TweenPosition> ();
		tweenPos.enabled = true;
		tweenPos.duration = _duration;
		tweenPos.from = new Vector3 (x2, y2, movObj.transform.localPosition.z);
		tweenPos.to = new Vector3 (x1, y1, movObj.transform.localPosition.z);
		tweenPos.style = UITweener.Style.Once;
		if (NamePrex.Length>=2) {
		var Sprites=movObj.GetComponent<UISpriteAnimation>();
		if(Sprites!=null)
			Sprites.namePrefix=NamePrex[1];
		}
		if (isLoop) {
			tweenPos.eventReceiver = movObj;
			tweenPos.callWhenFinished = "spriteMoveDur1";
			tweenPos.Reset ();
			tweenPos.delay = _delay2;
		}
	}

}
