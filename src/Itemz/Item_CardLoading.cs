/*
 * Spins the loading texture clockwise by 5 degrees every frame.
 */
using UnityEngine;

public class Item_CardLoading : StageBase
{

    public UITexture Texture_Loading;

    private int speed = 5;

    void Start()
    {

    }

    void Update()
    {

        this.Texture_Loading.transform.Rotate(0, 0, -1 * speed);
    }

}
