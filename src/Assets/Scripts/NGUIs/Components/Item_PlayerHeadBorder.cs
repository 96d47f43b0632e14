/*
 * Shows one head border in a list, greyed out with a lock and a VIP level while unavailable.
 * Clicking an unlocked border moves the selection marker to it and reports its code through
 * StoreFaceBorderEvent. InitUI must run before any click, because the click reads the stored
 * entry.
 */
using UnityEngine;

/// <summary>
/// 人物头像框
/// </summary>

public class Item_PlayerHeadBorder :ListItemBase
{
    public event DelegateStoreFaceInfo StoreFaceBorderEvent;
  
    public UILabel Label_VipNumber;
    public UITexture Texture_Border;
    public UITexture Texture_Selected;
    public UITexture Texture_Lock;

    private HeadBorderVO headBorderVO;

    void Start()
    {
       
    }

    public void InitUI(HeadBorderVO _vo)
    {
        this.headBorderVO = _vo;



        // The texture is looked up under Texture/HeadFrameIcon/ by the entry's code; if no asset
        // is found, mainTexture ends up null.
        Texture_Border.mainTexture =  Resources.Load("Texture/HeadFrameIcon/" + _vo.Code, typeof(Texture)) as Texture;
        Texture_Lock.gameObject.SetActive(!_vo.IsOpen);

        Label_VipNumber.gameObject.SetActive(!_vo.IsOpen);
        Label_VipNumber.text = _vo.OpenVipLev.ToString();
    }

    public override void Button_OnClick_Item()
    {
       
        if (!headBorderVO.IsOpen)
            return;

        // Every ListBg-tagged object in the scene is searched, so the marker is cleared on all
        // border items there, not only on this list.
        bgArry = GameObject.FindGameObjectsWithTag("ListBg");

        foreach (var item in bgArry)
        {
            Item_PlayerHeadBorder cs = item.GetComponent<Item_PlayerHeadBorder>();

            if (cs != null)
            {
                cs.Texture_Selected.gameObject.SetActive(false);
            }
        }


        Texture_Selected.gameObject.SetActive(true);

        if (StoreFaceBorderEvent != null)
            StoreFaceBorderEvent(headBorderVO.Code);

        
    }



	
	

}
