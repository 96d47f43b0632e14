/*
 * Shows the paged fans ranking of type 0. Start calls Init, which sets the panel's page handler
 * and requests page 0. Each BJ_Fans_Rank reply becomes BjPlayerVo entries that are appended to the
 * grid as BjPlayerItem rows. The last parsed page is kept in playerCollection and handed to
 * BjMyStage when the my-rank button is pressed.
 */
using CommonTool.Xml;
using UnityEngine;

public class BjPlayerStage : StageBase
{
	#region inspector

    public UIGrid Grid_Player;
    public UIDraggablePanel DragPanel;

    #endregion

    #region function

    private BjPlayerCollection playerCollection;
    /// <summary>
    /// Running row count across pages, used to name rows.
    /// </summary>
    int _index = 0;
    private string[] names = new string[] { "선옹", "국히저", "윤송", "안래염", "왕채곽", "오선간", "김과담", "신내", "염손", "황무", "노례모", "인광허" };
    private string[] codes = new string[] { "01010003", "01010003", "01010004", "01010003", "01010003", "01010003", "01010004", "01010004", "01010003", "01010003", "01010003", "01010003" };

    private int pageIndex = 1;
    int selfRank = 0;
	void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        GetBjPlayerList();
    }

    private void GetBjPlayerList()
    {
        DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (int pageIndex) =>
        {
            // The handler's parameter shadows the field, so this.pageIndex is needed to store the
            // page.
            this.pageIndex = pageIndex;
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "BJ_Fans_Rank", new object[]{
                "_loginKey", GameSystem.Self.LoginKey,"_type",0,"_page",pageIndex.ToString()
            });
        };

        //暂时默认
        WCFManager.SendToServer(this, "BJ_Fans_Rank", new object[]{
                "_loginKey", GameSystem.Self.LoginKey, "_type",0, "_page",0
            });
    }

    private void CreateBjPlayerList(BjPlayerCollection _rankCollection)
    { 
        int itemCount = _rankCollection.Count;
        foreach (BjPlayerVo item in _rankCollection)
        {
            BjPlayerItem cacheItem = UIManager.InistateGameObject<BjPlayerItem>("Component/BjPlayerItem",
                CommonUntils.GetListItemNameByListCount("BjPlayerItem", _index + 1, itemCount), Grid_Player.transform.gameObject, Vector3.zero, Vector3.one);
            cacheItem.InitUI(item,false);
            _index++;
        }
        Grid_Player.repositionNow = true;
		// With zero delay, Invoke still runs LoadComplete on a later update rather than inside
		// this call, so the mask stays up until then.
		Invoke ("LoadComplete",0f);
    }

	void LoadComplete()
	{
		GameMask.DestoryMask ();
	}

    private void ClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Back":
                UIManager.Back();
                break;
            case "Button_MyRank":
                // Until the first reply arrives, playerCollection is null and the button does
                // nothing.
                if (playerCollection != null)
                {
                    BjMyStage myStage = UIManager.Change<BjMyStage>("BjMyRankStage",gameObject,true);
                    myStage.InitUI(playerCollection);
                }
                break;
        }
    }

    #endregion

    #region override function

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "BJ_Fans_Rank":
                // A new collection is made for each reply, so it holds only the latest page.
                playerCollection = new BjPlayerCollection(1);
                BjPlayerVo cacheVo;
                XmlNode rankNode = _result.GetTable(0);
                if (rankNode.ChildNodes.Count == 0)
                {
                    var handel = DragPanel.GetComponent<UIDraggablePanelExtension>();
                    handel.IsEmpty = true;
                }
                foreach (XmlNode tmpNode in rankNode)
                {
                    cacheVo = new BjPlayerVo();
                    // RankNumber must be an integer for int.Parse; the other attributes are kept
                    // as strings.
                    cacheVo.RankNumber = int.Parse(tmpNode.Attributes["a"].Value);
                    cacheVo.CardCode = tmpNode.Attributes["b"].Value;
                    cacheVo.PlayerId = tmpNode.Attributes["c"].Value;
                    cacheVo.BjName = tmpNode.Attributes["d"].Value;
                    cacheVo.Lev = tmpNode.Attributes["e"].Value;
                    cacheVo.TotalPower = tmpNode.Attributes["f"].Value;
                    playerCollection.Add(cacheVo);
                }
                CreateBjPlayerList(playerCollection);
                break;
        }
    }

    #endregion
}

#region VO

/// <summary>
/// One ranked player parsed from attributes a to f of a BJ_Fans_Rank reply.
/// </summary>
public sealed class BjPlayerVo : GameItem
{
    //这里不赋予初值，值不确定所以新建时直接赋值
    public int index;
    //序号
    public int RankNumber;
    //卡牌编码
    public string CardCode = string.Empty;
    //玩家ID
    public string PlayerId = string.Empty;
    //玩家名称
    public string BjName = string.Empty;
    //玩家等级
    public string Lev = string.Empty;
    //总势力
    public string TotalPower = string.Empty;
}

/// <summary>
/// Collection of BjPlayerVo whose constructor only forwards the limit to the base class.
/// </summary>
public class BjPlayerCollection : Collection<BjPlayerVo>
{
    public BjPlayerCollection(int _limit)
        : base(_limit)
    { }
}

#endregion
