/*
 * Shows the merged hero card. Start turns off UI touch and moves the CameraFX camera. InitCard
 * grows a BigCard from zero to 0.8 scale after a one-second delay, then calls the given callback.
 */
using UnityEngine;

public class MergeAnimation : StageBase {
	
	// 获取PerspCamera
    private Camera PerspCamera;
	 private UICamera uiCamera;
	// Use this for initialization
	void Start () {
		uiCamera = Camera.main.GetComponent<UICamera>();
        uiCamera.useTouch = false;	
        this.PerspCamera = GameObject.Find("CameraFX").GetComponent<Camera>();
        this.PerspCamera.transform.localPosition = new Vector3(0, 80, -350);
	}

    // 合成武将调用方法：显示合成得到的卡牌，缩放动画结束后回调
    public void InitCard(string _cardCode, UITweener.OnFinished _onFinished)
    {
        GameObject _card = (GameObject)Instantiate(Resources.Load("Component/BigCard"));
        _card.name = "MergeAnimeCard";
        _card.transform.localScale = Vector3.zero;
        BigCard _bigCard = _card.GetComponent<BigCard>();
        _bigCard.SetBaseInfo(GameSystem.HeroTemplates[_cardCode]);

        TweenScale _tweenScale = _card.GetComponent<TweenScale>();
        _tweenScale.from = Vector3.zero;
        _tweenScale.to = new Vector3(0.8f, 0.8f, 1f);
        _tweenScale.duration = 0.5f;
        _tweenScale.delay = 1f;
        _tweenScale.eventReceiver = base.gameObject;
        // The caller learns that the card is fully shown only through this callback, once the
        // one-second delay and the half-second growth are over.
        _tweenScale.onFinished = _onFinished;
        _tweenScale.Reset();
        _tweenScale.Play(true);
    }
}
