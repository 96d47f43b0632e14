/*
 * Builds the list of enabled recharge options from the same game definition asset DataManager
 * reads. InitGameInfo replaces RechargeSelectList with a new list on each call, and the list stays
 * empty unless the node's note is "Android", "mm" or "tx" and its first child is a "Recharge"
 * element. Only items whose open attribute is exactly "true" are added, with their code, name and
 * purchase URL. Code holding the old list object does not see the results of a later call.
 */
using UnityEngine;
using CommonTool.Xml;

public class RechargePlatformManager 
{
	public static RechargeSelectList RechargeSelectList;
	
	static RechargePlatformManager()
	{
		// InitGameInfo replaces this list at once with its own new instance.
		RechargeSelectList = new RechargeSelectList(1);
		InitGameInfo();
	}
	
	//游戏配置文件GameDefine的初始化
	public static void InitGameInfo()
	{
		XmlDocument xml = new XmlDocument();
		TextAsset bindata = (TextAsset)Resources.Load(DataManager.GameDefinePath,typeof(TextAsset));
		xml.LoadXml(bindata.text);
		RechargeSelect curRecharge = null;
		RechargeSelectList = new RechargeSelectList(1);
		XmlNode node = xml.FirstChild.FirstChild.FirstChild;
		if(node.Attributes["note"].Value.Equals("Android") 
			|| node.Attributes["note"].Value.Equals("mm")
            || node.Attributes["note"].Value.Equals("tx"))
		{
			XmlNode rechargeNode = node.FirstChild;
			if(rechargeNode == null)
			{
				return;
			}
			if(rechargeNode.Name == "Recharge")
			{
				RechargeSelectList.RemoveAll();
				foreach(XmlNode itemNode in rechargeNode)
				{
					if(itemNode.Attributes["open"].Value.Equals("true"))
					{
						curRecharge = new RechargeSelect();
						curRecharge.Code = itemNode.Attributes["code"].Value;
						curRecharge.Name = itemNode.Attributes["name"].Value;
						curRecharge.BuyServerUrl = itemNode.Attributes["buyServerUrl"].Value;
						RechargeSelectList.Add(curRecharge);
					}
				}
			}	
		}
	}
}

public class RechargeSelect : GameItem
{
	public string BuyServerUrl = string.Empty;
}

public class RechargeSelectList : Collection<RechargeSelect>
{
	public RechargeSelectList(int _limit) : base(_limit)
    {
		
    }
	
	private bool newData = false;
    public bool NewData
    {
        get { return newData; }
        set { newData = value; }
    }
}
