/*
 * Only status 1 acts. It moves to 2, so a repeated call does nothing, and asks MapStage to open
 * the map named like this object.
 */
using UnityEngine;

public class SelectMap : MonoBehaviour
{
    public int status = 0;//0等待  1检查  2跳转  -1维护中

    void selectMap()
    {
        if (status == 1)
        {
            status = 2;

            MapStage mapstage = GameObject.Find("MapStage").GetComponent<MapStage>();
            if (mapstage != null)
            {
                GameMask.CreateMask();
                mapstage.SelectMap(this.name);
            }
        }
    }
}
