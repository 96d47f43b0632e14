using UnityEngine;

public class Item_HeadIconFrame : MonoBehaviour 
{
    public UITexture Texture_HeadIcon;
    public UITexture Texture_HeadIconFrame;

    public GameObjectClick OnHeadIconClick;


	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Components the HEAD ICON click.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void OnClickFunction(GameObject obj)
    {
        if (this.OnHeadIconClick != null)
        {
            this.OnHeadIconClick(obj);
        }
    }

    /// <summary>
    /// Sets the head icon and frame.
    /// </summary>
    /// <param name="headIconCode">Head icon code.</param>
    /// <param name="frameCode">Frame code.</param>
    public void SetHeadIcon(string headIconCode, string frameCode, GameObjectClick clickFunc = null)
    {
        //设置单击事件
        this.OnHeadIconClick = clickFunc;
        // A null or empty frame code hides the frame. The head icon loads either way.
        if (!string.IsNullOrEmpty(frameCode))
        {
            Texture_HeadIconFrame.gameObject.SetActive(true);
            Texture_HeadIconFrame.mainTexture = Resources.Load(string.Format("Texture/HeadFrameIcon/{0}", frameCode), typeof(Texture)) as Texture;
        }
        else
        {
            Texture_HeadIconFrame.gameObject.SetActive(false);
        }

        AssetBundleUntils.LoadHeadTexture(headIconCode, Texture_HeadIcon);
    }
}
