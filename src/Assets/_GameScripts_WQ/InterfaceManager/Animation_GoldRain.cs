/*
 * Shows a number as one or two particle-system digits, each using the texture at Texture/VipNum/No
 * plus the digit, loaded from Resources.
 */
using UnityEngine;

public class Animation_GoldRain : StageBase
{
    /// <summary>
    /// 特效1
    /// </summary>
    public UnityEngine.GameObject Obj_Number1;
    /// <summary>
    /// 特效2
    /// </summary>
    public UnityEngine.GameObject Obj_Number2;  
   
    void Start()
    {        
    }
    /// <summary>
    /// 设置特效指定数字
    /// </summary>
    /// <param name="_number"></param>
    public void InitUI(int _number)
    {
        // Example: 7 hides the second digit and loads No7 for the first; 37 loads No3 for
        // Obj_Number1 and No7 for Obj_Number2.
        if (_number < 10)
        {
            Obj_Number2.gameObject.SetActive(false);
            Obj_Number1.GetComponent<ParticleSystem>().renderer.material.mainTexture = (UnityEngine.Resources.Load(@"Texture/VipNum/No" + _number, typeof(UnityEngine.Texture)) as UnityEngine.Texture);
        }
        else
        {
            Obj_Number2.gameObject.SetActive(true);
            Obj_Number1.GetComponent<ParticleSystem>().renderer.material.mainTexture = (UnityEngine.Resources.Load(@"Texture/VipNum/No" + _number / 10, typeof(UnityEngine.Texture)) as UnityEngine.Texture);
            Obj_Number2.GetComponent<ParticleSystem>().renderer.material.mainTexture = (UnityEngine.Resources.Load(@"Texture/VipNum/No" + _number % 10, typeof(UnityEngine.Texture)) as UnityEngine.Texture);
        }
    }


}
