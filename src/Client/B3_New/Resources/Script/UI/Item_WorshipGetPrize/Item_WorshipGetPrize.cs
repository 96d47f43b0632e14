/*
 * Animates a floating worship reward icon and count: it rises, pauses, then rises again while
 * fading, and finally destroys itself. InitUI picks the icon texture from the reward code.
 */
using UnityEngine;


/// <summary>
/// 膜拜奖励,传入的属性需要WorshipPrizeVO
/// 
/// 0.15秒前及0.5秒后物体向上运动,速度0.015f
/// 0.5秒之后,每帧将透明度降低0.02f,1秒后物体消失
/// </summary>
public class Item_WorshipGetPrize : StageBase {

	/// <summary>
	/// Movement and fading are applied per frame rather than per second, so their totals depend on
	/// frame rate. At 60 fps, the half second of fading lowers alpha by about 0.6 before the object
	/// is destroyed.
	/// </summary>
	private const float YPositionChange = 0.015f;
	private const float AlphaChange = 0.02f;
	private const float AnimationCD = 1f;
	private const float TimeOne = 0.15f;
	private const float TimeTwo = 0.5f;

	public UITexture Texture_Icon;
	public UILabel Label_Num;

	private bool beginAlphaAnimation = false;
	private float animationTime = 0f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//动画部分
		animationTime += Time.deltaTime;

		//位置部分
		if(animationTime < TimeOne || animationTime > TimeTwo)
			this.gameObject.transform.Translate(0f,YPositionChange,0f);

		//透明度部分
		if(animationTime >= TimeTwo)
			this.gameObject.GetComponent<UIPanel >().alpha -= AlphaChange;

		//删除部分
		if (animationTime >= AnimationCD) {
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public void InitUI(WorshipPrizeVO _prizeVo){

		Label_Num.text = _prizeVo.Num.ToString ();
		// Codes other than the two below keep the texture the prefab already had, but
		// MakePixelPerfect still runs.
		string itemCode = _prizeVo.Code;

		//第一个钱,第二个元宝
		if (itemCode.Equals ("20000001")) {
			Texture_Icon.mainTexture = Resources.Load ("Texture/BigGold", typeof(Texture)) as Texture;
		} else if(itemCode.Equals("20000002")) {
			Texture_Icon.mainTexture = Resources.Load ("Texture/littleYuanbao", typeof(Texture)) as Texture;
		}
		Texture_Icon.MakePixelPerfect ();
	}



}
