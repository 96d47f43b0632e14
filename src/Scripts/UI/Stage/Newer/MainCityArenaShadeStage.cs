/*
 * Any click on this shade calls OnEvent to advance the current guide.
 */
using UnityEngine;
public class MainCityArenaShadeStage : MonoBehaviour
{
    void Start()
    {

    }
    void OnClickFunction(GameObject obj)
    {
        UIManager.CurrentNewerUI.OnEvent();
    }
}
