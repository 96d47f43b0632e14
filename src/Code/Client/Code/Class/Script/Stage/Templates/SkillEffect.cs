/*
 * Plays a one-shot skill animation. ShowSkillEffect sets up to two word sprites, pauses the fight
 * by zeroing GameFight.Status and spawns a skill-specific effect. It then hides the words after
 * one second, and later destroys this object and restores the saved status.
 */
using UnityEngine;


public class SkillEffect : MonoBehaviour
{
    public UISprite Skill_Sprite1;
    public UISprite Skill_Sprite2;

    private float UpdateTimer = 0;
    /// <summary>
    /// Holds the GameFight.Status value from before the effect so that End can put it back.
    /// </summary>
    private int fightStatus = 0;

    void Start()
    {
    }

    public void ShowSkillEffect(string effectCode1, string effectCode2, string skillCode)
    {
        bool temp = true;
        if (!string.IsNullOrEmpty(effectCode1))
        {
            Skill_Sprite1.spriteName = effectCode1;
            Skill_Sprite1.MakePixelPerfect();
        }
        else
        {
            Skill_Sprite1.gameObject.SetActive(false);
            temp = false;
        }

        if (!string.IsNullOrEmpty(effectCode2))
        {
            Skill_Sprite2.spriteName = effectCode2;
            Skill_Sprite2.MakePixelPerfect();
        }
        else
        {
            Skill_Sprite2.gameObject.SetActive(false);
            temp = false;
        }
        // If either word sprite is missing, both are moved to the local origin, so the remaining
        // one sits at the centre instead of at its own placed position.
        if (!temp)
        {
            Skill_Sprite1.transform.localPosition = Vector3.zero;
            Skill_Sprite2.transform.localPosition = Vector3.zero;
        }

        fightStatus = GameFight.Status;
        GameFight.Status = 0;
        // An unlisted skill code spawns no effect and leaves UpdateTimer at its previous value,
        // which is 0 on a fresh component, so End may run before EndWord.
        switch (skillCode)
        {
            case "00010009":
                UpdateTimer = 1.9f;
                UIManager.InistateGameObject("effect/jingnang fire", "effect", gameObject, Vector3.zero, new Vector3(320f, 320f, 1f));
                break;
            case "00010010":
                UpdateTimer = 2.1f;
                UIManager.InistateGameObject("effect/jingnang wing", "effect", gameObject, Vector3.zero, new Vector3(320f, 320f, 1f));
                break;
            case "00010011":
                UpdateTimer = 1.8f;
                UIManager.InistateGameObject("effect/jingnang water", "effect", gameObject, Vector3.zero, new Vector3(320f, 320f, 1f));
                break;
            case "00010012":
                UpdateTimer = 2.1f;
                UIManager.InistateGameObject("effect/jingnang soil", "effect", gameObject, Vector3.zero, new Vector3(320f, 320f, 1f));
                break;
        }

        Invoke("EndWord",1f);
        Invoke("End",UpdateTimer);
    }

    void EndWord()
    {
        Skill_Sprite1.gameObject.SetActive(false);
        Skill_Sprite2.gameObject.SetActive(false);
    }

    void End()
    {
        // Destroy takes effect after the current frame, so the status restore on the next line
        // still runs.
        Destroy(gameObject);
        GameFight.Status = fightStatus;
    }

}
