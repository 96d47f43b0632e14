/*
 * A MonoBehaviour whose only member is an empty Start method.
 */
using UnityEngine;
public class PopWindowStage : MonoBehaviour
{
    void Start()
    {

    }
}
