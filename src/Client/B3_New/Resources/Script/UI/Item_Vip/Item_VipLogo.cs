/*
 * Shows a VIP level as one or two digit textures loaded from Resources, with an optional title and
 * a movable, scalable number area. The two-argument InitUI keeps the number area's current
 * position and scale.
 */
using UnityEngine;


public class Item_VipLogo : StageBase {

	public UITexture Texture_Title;
	public UITexture Texture_VipNum1;
	public UITexture Texture_VipNum2;

	public UITexture Texture_VipTitle;

	public GameObject Obj_NumberArea;
	

	// Use this for initialization
	void Start () {
	
	}

	public void InitUI(int _lev, bool _showTitle) {
		InitUI(_lev, _showTitle, Obj_NumberArea.transform.localPosition, Obj_NumberArea.transform.localScale);
	}

	public void InitUI(int _lev,bool _showTitle, Vector3 _numberAreaPosition,Vector3 _scale) {
		Texture_Title.gameObject.SetActive (_showTitle);
		Texture_VipNum2.gameObject.SetActive (_lev >= 10);

		Obj_NumberArea.transform.localPosition = _numberAreaPosition;
		Obj_NumberArea.transform.localScale = _scale;

		// Levels of 10 and up are split into tens and units, so 12 loads No1 and No2. Below 10
		// only the first digit is used and the second is hidden.
		if (_lev < 10) {
			Texture_VipNum1.mainTexture = Resources.Load ("Texture/VipNum/No" + _lev, typeof(Texture)) as Texture;
		} else {
			Texture_VipNum1.mainTexture = Resources.Load ("Texture/VipNum/No" + (_lev/10), typeof(Texture)) as Texture;
			Texture_VipNum2.mainTexture = Resources.Load ("Texture/VipNum/No" + (_lev%10), typeof(Texture)) as Texture;
		}
		Texture_VipNum1.MakePixelPerfect ();
		Texture_VipNum2.MakePixelPerfect ();
	}
}
