/*
 * Represents one server entry. Clicking it highlights its name and copies its connection details
 * into the SelectServerPanel found in Start, so Start must have run first.
 */
using UnityEngine;

public class Item_Server : MonoBehaviour
{
	public UILabel Label_Name;
    //标记服务器是否有角色
    public UISprite Sprite_Logo;

    private GameObject[] txtArry;//点击的时候对服务器信息文字更改保存
    //****维护使用start
    public string ServerCode;
    public string ServerName;
    public int ServerType;
    public string ServerAddress;
    public string PPKey;
    public string UMenKey;
    //****维护使用end

    public SelectServerPanel selectServerPanel;//重要参数传递给 SelectServerPanel
	// Use this for initialization
	void Start () {
        selectServerPanel = GameObject.Find("SelectServer_Area").GetComponent<SelectServerPanel>();
	
	}

    public void OnClickFunction()
    {
        // Every changeTxt label outside the current and recommended entries is reset to its
        // server's plain name, which removes the highlight from a previous click.
        txtArry =  GameObject.FindGameObjectsWithTag("changeTxt");
        foreach (GameObject s in txtArry)
        {
            UILabel temp = s.GetComponent<UILabel>();
            GameObject itemObj = temp.gameObject.transform.parent.gameObject;
            if (itemObj.name != "Item_ServerCurrent" && itemObj.name != "Item_Recommend")//当前服务器和推荐服务器不参与颜色修改
            {
                temp.text = itemObj.GetComponent<Item_Server>().ServerName;  
            }
        }
        // If this label is among those just reset, the orange colour tag is added to a plain name,
        // so repeated clicks do not stack tags.
        Label_Name.text = "[ff9a00]" + Label_Name.text;
        selectServerPanel.SelectServerCode = ServerCode;
        selectServerPanel.SelectServerName = ServerName;
        selectServerPanel.SelectServerType = ServerType;
        selectServerPanel.SelectServerAddress =ServerAddress;
        selectServerPanel.SelectPPkey = PPKey;
        selectServerPanel.SelectUMenKey = UMenKey;
    }

}
