/*
 * Stage banner that either shows a hero image with a note or, when no name is given, plays a
 * stretch animation and leaves for CharacterCreateStage. Play sets _isShowHero, the material and
 * the note. Start then branches on that flag, so Play must run before Start for the hidden path to
 * take effect. In the shown path, the note appears after 1.5 s, and after 4 s the object is
 * destroyed and GameFight.Status is set to 1.
 */
using UnityEngine;

public class Window_BattleOuterStage : MonoBehaviour {	
	public Renderer Render;
	public UILabel Label_Note;
	/// <summary>
	/// Defaults to true, so without an earlier Play call Start takes the timed show path.
	/// </summary>
	bool _isShowHero = true;
	// Use this for initialization
	void Start () {
        if (!_isShowHero)
        {
            this.gameObject.transform.localPosition = new Vector3(0,0,-600);
            // Stretches y from 1 to 3.5 over 1.2 s after a 0.3 s delay, while x and z stay at 1.
            // The tween's finish then ends the stage.
            TweenScale scale = this.gameObject.AddComponent<TweenScale>();
            scale.from = new Vector3(1, 1, 1);
            scale.to = new Vector3(1, 3.5f, 1);
            scale.duration = 1.2f;
            scale.delay = 0.3f;
            scale.onFinished += OnScaleHidenFinished;
            scale.Play(true);
        }
        else
        {
            // Invoke finds the methods by their string names, so renaming ShowLabel or
            // DestroyStage stops these timers without a compile error.
            Invoke("ShowLabel", 1.5f);
            Invoke("DestroyStage", 4);
        }
	}
	
    private void ShowLabel()
    {
        Label_Note.gameObject.SetActive(true);
    }


    private void DestroyStage()
    {
        NGUITools.Destroy(gameObject);
        GameFight.Status = 1;
    }
	public void Play( string name ,bool isTop ,string content)
	{
        if (string.IsNullOrEmpty(name))
        {
            // An empty name slows the fight to 0.6 and hides the renderer before Start plays the
            // tween.
            GameFight.Speed = 0.6f;
            Render.enabled = false;
            _isShowHero = false;
        }
        else
        {
            _isShowHero = true;
            // The texture loads through a coroutine into the renderer's material. The note stays
            // hidden until ShowLabel turns it on.
            StartCoroutine(GameAssestsLoad.LoadMaterial(AssetServerAddressManager.Instance.GetNewerAssetsPath(name), Render.material));
            Label_Note.text = content;
            Label_Note.gameObject.SetActive(false);
        }
		
	}

    private void OnScaleFinished(UITweener tween)
    {
        Object.Destroy(GameObject.Find("FightStage"));

        UIManager.Change("CharacterCreateStage");
        TweenScale scale = this.gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(1, 2, 1);
        scale.to = new Vector3(0.1f,0.1f,1);
        scale.duration = 1.5f;
        scale.delay = 0.3f;
        scale.onFinished += OnScaleHidenFinished;
        scale.Play(true);

    }

    private void OnScaleHidenFinished(UITweener tween)
    {
		// DestroyImmediate removes FightStage at once, before the stage change, while this object
		// goes at the end of the frame.
		Object.DestroyImmediate(GameObject.Find("FightStage"));
        Object.Destroy(this.gameObject);
        UIManager.Change("CharacterCreateStage");
    }
}
