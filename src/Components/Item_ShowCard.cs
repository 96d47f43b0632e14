/*
 * Plays a short frame animation and then reveals a hero card spawned under Anchor. PlayShow starts
 * playback; Play, ticking every 0.02 s, steps through the frames until the finish callback fires
 * once.
 */
using UnityEngine;

public class Item_ShowCard : MonoBehaviour
{
	public UISprite Sprite_Animation;
	public GameObject Sprite_Bg;
	public GameObject Anchor;
	public OnAnimationFinished OnFinished;
	
	private bool _isPlaying = false;
	private int _spriteIndex = 1;
	private GameObject _tempObj;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("Play", 0.02f, 0.02f);
	}
	
	private void Play()
	{
		if (_isPlaying)
		{
			// Index 1 gives animate_0001 and 12 gives animate_0012; frames 1 to 15 take about 0.3
			// s.
			Sprite_Animation.spriteName = string.Format("animate_00"+(_spriteIndex<10?"0"+_spriteIndex:_spriteIndex.ToString()));
			_spriteIndex++;
			// Finishing requires OnFinished to be set; clearing it afterwards keeps this block
			// from running again.
			if (_spriteIndex > 15 && OnFinished != null)
			{
				Sprite_Animation.gameObject.SetActive(false);
				Sprite_Bg.gameObject.SetActive(false);
				if (_tempObj != null)
					_tempObj.SetActive(true);
				OnFinished();
				OnFinished = null;
			}
		}
	}
	
	public void PlayShow(PlayerCard _card)
	{
		_isPlaying = true;
		Item_WarMethodHero temp = UIManager.InistateGameObject<Item_WarMethodHero>("Component/Item_WarMethodHero", 
		                                                                      "Item_WarMethodHero", Anchor, new Vector3(0, 0, -5), Vector3.one);
		if (temp != null)
		{
			temp.SetInfo(_card);
			_tempObj = temp.gameObject;
		}
	}
}
