/*
 * Shows one or two skill word sprites after a delay and fades them out. Show stores the codes and
 * arms the timer. Update then counts frame time and, once it passes the delay, sets the sprites
 * and attaches alpha tweens that remove themselves when they finish.
 */
using UnityEngine;

public class SkillWordShow : MonoBehaviour
{
    public UISprite Sprite1;
    public UISprite Sprite2;
    float delay;
    bool active = false;
    float mSynchronous = 0;
    string code1 = string.Empty;
    string code2 = string.Empty;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Time accumulates only while the timer is armed. It resets to 0 when the words fire, but
        // Show does not reset it, so re-arming during a wait keeps the time already elapsed.
        if (active) mSynchronous += Time.deltaTime;
        if (active && mSynchronous > delay)
        {

            active = false;
            mSynchronous = 0;
            Sprite1.spriteName = code1;
            Sprite1.MakePixelPerfect();
            TweenAlpha _tween = Sprite1.gameObject.AddComponent<TweenAlpha>();
            _tween.from = 1.0f;
            _tween.to = 0.0f;
            _tween.onFinished += delegate(UITweener a) { Destroy(_tween); };
            _tween.Play(true);

            if (code2 != string.Empty)
            {
                Sprite2.gameObject.SetActive(true);
                Sprite2.spriteName = code2;
                Sprite2.MakePixelPerfect();
                // Sprite2 is placed at x 0, 35 units below Sprite1.
                Sprite2.transform.localPosition = new Vector3(0, Sprite1.transform.localPosition.y - 35f);
                TweenAlpha _tween2 = Sprite2.gameObject.AddComponent<TweenAlpha>();
                _tween2.from = 1.0f;
                _tween2.to = 0.0f;
                _tween2.onFinished += delegate(UITweener a) { Destroy(_tween2); };
                _tween2.Play(true);
            }
            else
            {
                Sprite2.gameObject.SetActive(false);
            }
        }
    }

    public void Show(string _code1, string _code2,float _delay)
    {
        this.code1 = _code1;
        this.code2 = _code2;
        this.delay = _delay;

        this.active = true;
    }
}
