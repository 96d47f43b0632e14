/*
 * Plays the new-player intro, then starts a scripted fight. Start loads three textures and starts
 * two repeating timers: UpdateTimer moves through five timed steps in UpdateIndex, and
 * UpdateWordTimer types a localized note one character at a time. Fade tweens then chain through
 * their onFinished callbacks. The last step fades in a white background, and its end opens
 * FightStage with a log from a bundled resource. A skip button jumps straight to character
 * creation.
 */
using System.Xml.Serialization;
using UnityEngine;
using CommonTool.Xml;
public class StarterStage : MonoBehaviour
{
    public GameObject GameObject_Label;
    public GameObject GameObject_Jieyi;
    public GameObject Gameobject_Light;
    public GameObject GameObject_FireWall;
    public TweenAlpha Tween_Alpha1;
    public TweenAlpha Tween_Alpha2;
    public UILabel Label_Note1;
    public UILabel Label_NoteJieYi;
    public TweenAlpha Tween_WhiteBg;
    public UITexture Texture;
    public UITexture Texture_Bg;
    public UITexture Texture_Jieyi;
    /// <summary>
    /// Thresholds for steps 0 to 4, measured in timer units, where each UpdateTimer call adds 0.2.
    /// </summary>
    private float[] playersIndex =
    {
        1,8,15,17,19
    };
    private int index = 0;

    private float timer = 0f;
    /// <summary>
    /// This is read from the language table when the component is created, before Start runs.
    /// </summary>
    private string labelNote = LanguageManager.GetLanguage("100,164");
    private int length, currentWordIndex;
    void Start()
    {
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("citytX"), Texture));
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("cityX"), Texture_Bg));
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("jieyi"), Texture_Jieyi));
        GameMask.DestoryMask();
        InvokeRepeating("UpdateTimer", 0.2f, 0.2f);
        // Ticks every 0.08 s, but nothing is typed until step 0 sets length.
        InvokeRepeating("UpdateWordTimer", 0.1f, 0.08f);
    }
    void UpdateTimer()
    {
        // Time is counted by calls, not read from a clock. Step 0 (threshold 1) fires around the
        // fifth call and step 4 (threshold 19) around the ninety-fifth. At most one step runs per
        // call.
        timer += 0.2f;
        if (index < playersIndex.Length)
        {
            if (playersIndex[index] <= timer)
            {
                UpdateIndex(index);
                index++;
            }
        }
    }

    void UpdateWordTimer()
    {
        if (length > currentWordIndex)
        {
            // Each tick appends the next character, so a 20-character note takes 20 ticks, about
            // 1.6 s.
            Label_Note1.text += labelNote.Substring(currentWordIndex++, 1);
        }
    }

    void UpdateIndex(int index)
    {
        if (index == 0)
        {
            GameObject_Label.SetActive(true);
            length = labelNote.Length;
        }
        else if (index == 1)
        {
            GameObject_FireWall.SetActive(false);
            GameObject_Label.SetActive(false);
            GameObject_Jieyi.SetActive(true);
            Label_NoteJieYi.text = LanguageManager.GetLanguage("100,162");
            Tween_Alpha1.Reset();
            Tween_Alpha1.Play(true);
            // The fade-in goes from 0 to 1 over 3 s after a 0.5 s delay. Its onFinished chains to
            // OnShowFinished, which fades back out and then hides the sworn-brotherhood group in
            // OnHiddenFinished.
            Tween_Alpha1.from = 0;
            Tween_Alpha1.to = 1;
            Tween_Alpha1.delay = 0.5f;
            Tween_Alpha1.duration = 3;
            Tween_Alpha1.onFinished = OnShowFinished;
            Tween_Alpha1.Reset();
            Tween_Alpha1.Play(true);
            Tween_Alpha2.Reset();
            Tween_Alpha2.Play(true);
            Tween_Alpha2.from = 0;
            Tween_Alpha2.to = 1;
            Tween_Alpha2.delay = 0.5f;
            Tween_Alpha2.duration = 3;
            Tween_Alpha2.onFinished = OnLabelShowFinished;
            Tween_Alpha2.Reset();
            Tween_Alpha2.Play(true);
        }
        else if (index == 2)
        {
            Label_Note1.transform.localPosition = new Vector3(-102, 90, 0);
            GameObject_Label.SetActive(true);
            Label_Note1.text = LanguageManager.GetLanguage("100,163");
        }
        else if (index == 3)
        {
            Gameobject_Light.SetActive(true);
            GameObject_Label.SetActive(false);
        }
        else if (index == 4)
        {
            Tween_WhiteBg.Reset();
            Tween_WhiteBg.from = 0;
            // The white overlay fades to 0.9 alpha, not full, and OnWhiteBgFinished runs when it
            // ends.
            Tween_WhiteBg.to = 0.9f;
            Tween_WhiteBg.onFinished = OnWhiteBgFinished;
            Tween_WhiteBg.Play(true);
        }
    }

    public void OnWhiteBgFinished(UITweener tween)
    {
        FightStage.FightType = EnumFightType.Maze;
        // The fight log is the bundled text asset at xml/1, and its first child node is used as
        // the log root.
        TextAsset asset = (TextAsset)Resources.Load("xml/1", typeof(TextAsset));
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(asset.text);
        XmlNode node = xmldoc.FirstChild;
        GameFight.Logs.Clear();
        FightStage stage = UIManager.Change<FightStage>("FightStage", gameObject, true);
        stage.Texture_Skip.SetActive(true);
        // The fight runs with Speed 0.3 and the "x2" speed sprite, and the skip texture is shown.
        GameFight.Speed = 0.3f;
        stage.SpriteSpeed.spriteName = "x2";
        stage.IsNewerFight = true;
        bool rw = false;
        // GameFight.Stage is assigned before LoadXml, and Status is set to 1 last.
        GameFight.Stage = stage;
        GameFight.LoadXml(node, stage, ref rw);
        GameFight.Status = 1;
    }

    public void OnShowFinished(UITweener tween)
    {
        Tween_Alpha1.from = 1;
        Tween_Alpha1.to = 0;
        Tween_Alpha1.delay = 0.5f;
        Tween_Alpha1.duration = 3;
        Tween_Alpha1.onFinished = OnHiddenFinished;
        Tween_Alpha1.Reset();
        Tween_Alpha1.Play(true);
    }

    public void OnLabelShowFinished(UITweener tween)
    {
        Tween_Alpha2.from = 1;
        Tween_Alpha2.to = 0;
        Tween_Alpha2.delay = 0.5f;
        Tween_Alpha2.duration = 3;
        // Clearing onFinished ends this label's chain after the fade-out.
        Tween_Alpha2.onFinished = null;
        Tween_Alpha2.Reset();
        Tween_Alpha2.Play(true);
    }

    public void OnHiddenFinished(UITweener tween)
    {
        GameObject_Jieyi.SetActive(false);
    }

    public void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "Texture_Skip"://跳过
                UIManager.Change("CharacterCreateStage", gameObject,false);
                break;
        }
    }
}
