/*
 * Shakes a card in place for 0.3 seconds after Active is called, then puts it back at the position
 * recorded at activation.
 */
using UnityEngine;
using System;
/// <summary>
/// 卡牌震动效果
/// </summary>
public class CardShake : MonoBehaviour
{

    public bool IsActive = false;
    DateTime activeTime;

    /// <summary>
    /// Public so CardRefresh can change where the card settles if the card is moved in the middle
    /// of a shake.
    /// </summary>
    public Vector3 originalPosition;

    public void Active()
    {
        this.originalPosition = transform.localPosition;
        activeTime = System.DateTime.Now;
        IsActive = true;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (IsActive)
        {
            // Real clock time is used, so the 0.3 second window does not follow GameFight.Speed or
            // Unity's time scale. Each frame picks a random point within 4 units of the rest
            // position, at z -0.1.
            if (System.DateTime.Now.Subtract(activeTime).TotalSeconds <= 0.3f)
            {
                float _x = UnityEngine.Random.Range(originalPosition.x - 4, originalPosition.x + 4);
                float _y = UnityEngine.Random.Range(originalPosition.y - 4, originalPosition.y + 4);
                transform.localPosition = new Vector3(_x, _y, -0.1f);
            }
            else
            {
                transform.localPosition = originalPosition;
                IsActive = false;
            }
        }

    }
}
