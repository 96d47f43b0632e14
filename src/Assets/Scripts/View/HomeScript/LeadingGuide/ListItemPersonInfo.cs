/*
 * Holds an Id; OnClickFucntion forwards the clicked object to ButtonClick subscribers, and does
 * nothing when none are attached.
 */
using UnityEngine;

public class ListItemPersonInfo : MonoBehaviour
{
    public string Id;
    public event GameObjectClick ButtonClick;

    void Start()
    {
        
    }

    private void OnClickFucntion(GameObject _obj)
    {
        if (ButtonClick != null)
        {
            ButtonClick(_obj);
        }
    }
}
