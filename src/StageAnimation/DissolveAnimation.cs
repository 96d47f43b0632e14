/*
 * Plays the hero dissolve effect. Start turns off UI touch and moves the CameraFX camera. SetCards
 * spawns one card per entry; after a one-second delay each card shrinks and drops toward the
 * center, and it is destroyed when its scale tween ends. Update waits for this object's particle
 * system to stop, then restores touch, calls OnFinished, resets the camera and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

// 武将分解动画脚本
public class DissolveAnimation : StageBase
{
    // 代理结束动画，委托传递动画后的返回值
    public delegate void OnFinishedDelegate();

    // 代理结束动画，委托初始化
    public OnFinishedDelegate OnFinished;

    // 分解武将的数据索引
    private List<PlayerCard> cardsList;
    // 武将数量
    private int listLength;
    // 当前被分解的武将索引
    private int cardIndex;
    // 获取UI相机
    private UICamera uiCamera;

    // 获取PerspCamera
    private Camera PerspCamera;

    // Use this for initialization
    void Start()
    {
        uiCamera = Camera.main.GetComponent<UICamera>();
        uiCamera.useTouch = false;
        // Requires an object named CameraFX with a Camera; Update moves it back to the origin when
        // the effect ends.
        this.PerspCamera = GameObject.Find("CameraFX").GetComponent<Camera>();
        this.PerspCamera.transform.localPosition = new Vector3(0, 80, -350);

    }

    // 分解武将调用方法
    public void SetCards(List<PlayerCard> _cardsList)
    {
        cardsList = _cardsList;
        listLength = cardsList.Count;
        InitCards();
    }

    // 分解武将具体的初始化操作
    private void InitCards()
    {
        for (int i = 0; i < cardsList.Count; i++)
        {
            // 加载item卡图prefab
            GameObject _readyToDissolveCard = (GameObject)Instantiate(Resources.Load("Component/Item_WarMethodHero"));
            // 设置layer
            _readyToDissolveCard.layer = 1;
            // 设置prefab自身名字
            _readyToDissolveCard.name = "DissolveCard" + i;
            // 卡图自身scale先设置成零，避免开始时卡片的弹出
            _readyToDissolveCard.transform.localScale = Vector3.zero;
            // 计算卡片初始化位置
            float _tempX = 0.5f * ((i + 1) / 2) * (i % 2 * 2 - 1);
            // Cards alternate right and left of the center in steps of 0.5, because (i + 1) / 2 is
            // integer division: i = 0, 1, 2, 3 give 0, 0.5, -0.5, 1. For two or four cards the
            // shift centers the row, so four cards sit at -0.25, 0.25, -0.75, 0.75.
            if (cardsList.Count == 2 || cardsList.Count == 4)
            {
                _tempX -= 0.25f;
            }
            Vector3 _formPos = new Vector3(_tempX, 0.5f, 0);
            // 获取prefab上的item卡图脚本
            Item_WarMethodHero _item = _readyToDissolveCard.GetComponent<Item_WarMethodHero>();
            // 将item卡图信息与数据关联
            _item.SetInfo(cardsList[i]);

            // 获取tweenScale对象
            TweenScale _tweenScale = _readyToDissolveCard.GetComponent<TweenScale>();
            _tweenScale.from = new Vector3(0.0032f, 0.0032f, 0.0032f);

            // 卡片缩放结束的回调函数，销毁武将卡片对象
            _tweenScale.eventReceiver = base.gameObject;
            // The tweener passed in belongs to the card, so DestroyItself removes that card rather
            // than this object.
            _tweenScale.onFinished = DestroyItself;
            _tweenScale.to = Vector3.zero;
            _tweenScale.duration = 0.5f;
            _tweenScale.delay = 1f;
            _tweenScale.Reset();
            // 动画立即播放
            _tweenScale.Play(true);

            // 获取tweenPosition对象
            TweenPosition _tweenPos = _readyToDissolveCard.GetComponent<TweenPosition>();
            _tweenPos.from = _formPos;
            _tweenPos.to = new Vector3(0, -0.5f, 0);
            _tweenPos.duration = 0.5f;
            _tweenPos.delay = 1f;
            _tweenPos.Reset();
            // 动画立即播放
            _tweenPos.Play(true);
        }
    }

    // 武将卡片缩放动画结束调用的回调函数，实际上销毁的是武将卡片对象
    private void DestroyItself(UITweener tweener)
    {
        // 销毁武将卡片对象
        Destroy(tweener.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
		
		
        // The effect ends only when the particle system on this object stops, not when the cards
        // finish, so this object must carry one.
        if (this.particleSystem.isStopped)
        {
            uiCamera.useTouch = true;
            if (OnFinished != null)
                OnFinished();
			
				 this.PerspCamera.transform.localPosition = Vector3.zero;//返回摄像机初始位置
            // 销毁此对象
            Destroy(base.gameObject);
        }
    }
}
