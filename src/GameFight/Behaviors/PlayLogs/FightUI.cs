/*
 * Pairs one card's FightCard data with its on-screen objects: a head for the wait row and a card
 * for the table, plus its team, status, wait slot and table slot. The static constructor fills
 * shared position tables for both teams, attack side below and defence side above, which
 * CardSummonCard and CardToWait index by slot. ActiveSkill builds a sprite animation for a skill
 * code, and DestroyBuffer removes an object by name. FightUICollection searches a team's entries
 * by id, status, table slot or wait slot.
 */
#region using

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion
/// <summary>
/// 战斗界面对象类
/// </summary>
public class FightUI : CollectionItem
{
    #region 变量
    /// <summary>
    /// This is the number of slots built in each header and card position table; their keys run
    /// from 1 to 30.
    /// </summary>
    public const int Index = 30;//战斗界面最大值　
    /// <summary>
    /// Maps a skill code to the sprite name set in ActiveSkill. Codes not listed keep the sprite
    /// name passed to AddSprite, which is the _id argument.
    /// </summary>
    private static Dictionary<string, string> EmptySprites;//空描述
    public readonly string Id;
    public static Dictionary<int, Vector3> A_TipVector3;
    public static Dictionary<int, Vector3> D_TipVector3;
    /// <summary>
    /// Attack-side positions use negative y and defence-side positions use positive y, as the
    /// static constructor sets them.
    /// </summary>
    public static Vector3 A_HPVector3;
    public static Vector3 A_DeadArea;
    public static Vector3 A_Start;
    public static Vector3 D_HPVector3;
    public static Dictionary<int, Vector3> A_HeaderVector3;
    public static Dictionary<int, Vector3> D_HeaderVector3;
    public static Dictionary<int, Vector3> A_CardVector3;
    public static Dictionary<int, Vector3> D_CardVector3;
    public static Vector3 D_DeadArea;
    public static Vector3 D_Start;
    public bool IsHideHp;
    /// <summary>
    /// Head is the wait-row object and Card the table object. The collection's slot lookups skip
    /// entries whose Card is null.
    /// </summary>
    public GameObject Head;
    public GameObject Card;
    public EnumCardStatus CardStatus;
    public EnumFightTeam Team;
    public List<string> BufferList = new List<string>();
    public readonly FightCard CardData;
    public PlayerCard PlayerCard;
    public bool IsContainSkillWord;
    /// <summary>
    /// A waitIndex of 0 means no wait slot. GetEmptyHeadWaitIndex hands out 1 to 5, or 6 when those
    /// are full.
    /// </summary>
    private int waitIndex;
    /// <summary>
    /// tableIndex is the key into A_CardVector3 or D_CardVector3, whose keys run from 1 to 30.
    /// </summary>
    private int tableIndex;
    public int WaitRound;
    #endregion
    public int WaitIndex
    {
        set { waitIndex = value; }
        get { return waitIndex; }
    }
    public int TableIndex
    {
        set { tableIndex = value; }
        get { return tableIndex; }
    }
    public FightUI(string _id, FightCard _card)
    {
        this.Id = _id;
        this.CardData = _card;
    }

    /// <summary>
    /// A static constructor runs once before FightUI is first used, so these tables are filled
    /// before any slot lookup.
    /// </summary>
    static FightUI()
    {
        A_HPVector3 = new Vector3(-387f, -89.4f, -1f);
        D_HPVector3 = new Vector3(-387f, 93f, -1f);
        A_DeadArea = new Vector3(420f, -255f);
        D_DeadArea = new Vector3(420, 260f);
        A_Start = new Vector3(-323, -297f, -10);
        D_Start = new Vector3(-323, 297f, -10);
        A_HeaderVector3 = new Dictionary<int, Vector3>();
        D_HeaderVector3 = new Dictionary<int, Vector3>();
        A_CardVector3 = new Dictionary<int, Vector3>();
        D_CardVector3 = new Dictionary<int, Vector3>();
        int Av = -256;
        int Dv = 256;
        int Acv = 115;
        int AHeader = -210;
        int Acard = -102;
        int Dcard = 99;
        int cardx = 128;
        int AHeaderx = -222;
        // Header slots step 115 along x from -210 and card slots step 128 from -222. Slot 1 gives
        // header x -210 and card x -222, slot 3 gives 20 and 34, and slot 30 gives card x 3490.
        // Header y is -256 for attack and 256 for defence; card y is -102 and 99.
        for (int i = 1; i <= FightUI.Index; i++)
        {
            A_HeaderVector3.Add(i, new Vector3(AHeader, Av));
            D_HeaderVector3.Add(i, new Vector3(AHeader, Dv));
            AHeader += Acv;
            A_CardVector3.Add(i, new Vector3(AHeaderx, Acard, 0));
            D_CardVector3.Add(i, new Vector3(AHeaderx, Dcard, 0));
            AHeaderx += cardx;
        }

        A_TipVector3 = new Dictionary<int, Vector3>();
        D_TipVector3 = new Dictionary<int, Vector3>();
        // Each side's four tip positions form a 2x2 grid at x -430 and -346. With larger y higher,
        // they go 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left.
        D_TipVector3.Add(1, new Vector3(-430, 136, -2));
        D_TipVector3.Add(2, new Vector3(-346, 136, -2));
        D_TipVector3.Add(3, new Vector3(-346, 49, -2));
        D_TipVector3.Add(4, new Vector3(-430, 49, -2));
        A_TipVector3.Add(1, new Vector3(-430, -47, -2));
        A_TipVector3.Add(2, new Vector3(-346, -47, -2));
        A_TipVector3.Add(3, new Vector3(-346, -134, -2));
        A_TipVector3.Add(4, new Vector3(-430, -134, -2));

        EmptySprites = new Dictionary<string, string>();
        EmptySprites.Add("00000001", "0000,0001_00");
        EmptySprites.Add("00000002", "0000,0002_00");
        EmptySprites.Add("00000003", "0000,0003_00");
        EmptySprites.Add("00000004", "0000,0004_15");
        EmptySprites.Add("00000005", "0000,0005_14");
        EmptySprites.Add("00000006", "0000,0006_15");
        EmptySprites.Add("00000007", "0000,0007_14");
        EmptySprites.Add("00000008", "0000,0008_15");
        EmptySprites.Add("00000009", "0000,0009_15");
        EmptySprites.Add("00000010", "0000,0010_00");
        EmptySprites.Add("00000012", "0000,0012_15");
        EmptySprites.Add("00000013", "0000,0013_15");
        EmptySprites.Add("00000014", "0000,0014_00");
        EmptySprites.Add("00000015", "0000,0015_00");
        EmptySprites.Add("00000016", "0000,0016_15");
        EmptySprites.Add("00000017", "0000,0017_15");
        EmptySprites.Add("00000018", "0000,0018_00");
        EmptySprites.Add("00000019", "0000,0019_15");
        EmptySprites.Add("00000020", "0000,0020_15");
        EmptySprites.Add("00000021", "0000,0021_15");
        EmptySprites.Add("00000022", "0000,0022_15");
        EmptySprites.Add("00000023", "0000,0023_15");
        EmptySprites.Add("00000025", "0000,0025_00");
        EmptySprites.Add("00000027", "0000,0027_15");
        EmptySprites.Add("00000029", "0000,0029_15");
        EmptySprites.Add("00000030", "0000,0030_15");
        EmptySprites.Add("00000031", "0000,0031_00");
        EmptySprites.Add("00000032", "0000,0032_00");
        EmptySprites.Add("00000034", "0000,0034_00");
        EmptySprites.Add("00000035", "0000,0035_00");
        EmptySprites.Add("00000036", "0000,0036_00");
        EmptySprites.Add("00000037", "0000,0037_00");
        EmptySprites.Add("00000039", "0000,0039_15");
        EmptySprites.Add("00000044", "0000,0044_01");
        EmptySprites.Add("00000045", "0000,0045_01");
        EmptySprites.Add("00000047", "0000,0047_01");
        EmptySprites.Add("00000050", "0000,0050_01");
        EmptySprites.Add("00000051", "0000,0051_00");
        EmptySprites.Add("00000052", "0000,0052_01");
        EmptySprites.Add("00000054", "0000,0054_15");
        EmptySprites.Add("00000059", "0000,0059_15");
        EmptySprites.Add("00000060", "0000,0060_15");
        EmptySprites.Add("00000061", "0000,0061_15");
    }

    #region 特效播放

    public static void ActiveSkill(string _skillCode, Vector3 _position, bool _isLoop, bool _isDestory,
        string _id, Transform _parent, int _frames, float _delay, int _z)
    {
        try {
            // An empty code returns before any object is created.
            if (_skillCode == string.Empty)
            {
                return;
            }
            GameObject _bobj = new GameObject(_id);
            // A null parent falls back to the stage's MainUI.
            _bobj.transform.parent = _parent == null ? GameFight.Stage.MainUI.transform : _parent;
            _bobj.transform.localScale = new Vector3(2, 2, 1);
            // A zero position places the object at the origin with depth _z. Any other position is
            // used as given, and _z is ignored.
            if (_position == new Vector3(0, 0, 0))
            {
                _bobj.transform.localPosition = new Vector3(0, 0, _z);
            }
            else
            {
                _bobj.transform.localPosition = _position;
            }
            // The atlas is chosen from the skill code. The sprite starts with the name _id, which
            // is replaced only when EmptySprites lists the code.
            UISprite _s = NGUITools.AddSprite(_bobj, AltasManager.GetSkillAtlasByCode(_skillCode), _id);
            if (EmptySprites.ContainsKey(_skillCode))
            {
                _s.spriteName = EmptySprites[_skillCode];
            }
            _s.transform.localScale = new Vector3(62f, 89, 0);
            _s.gameObject.name = _id;
            UISpriteAnimation _sa = _s.gameObject.AddComponent<UISpriteAnimation>();
            _sa.loop = _isLoop;
            _sa.IsDestroy = _isDestory;
            _sa.Delay = _delay;
            _sa.framesPerSecond = (int) _frames;
            // A comma is inserted after the fourth character, so "00000044" becomes "0000,0044",
            // the same form as the EmptySprites values. A code shorter than four characters makes
            // Insert throw, and the catch below handles it.
            _sa.namePrefix = _skillCode.Insert(4, ","); //加标点符号
        }
        catch (Exception ex)
        {
            // Any exception during setup is only logged, so the caller gets no sign of failure.
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// 销毁汇总Buffer
    /// </summary>
    /// <param name="_id">Buffer名称</param>
    public static void DestroyBuffer(string _id)
    {
        //汇总
        GameObject obj = GameObject.Find(_id);
        // GameObject.Find returns at most one active object with that name. DestroyImmediate
        // removes it at once rather than at the end of the frame.
        if (obj != null)
        {
            UnityEngine.Object.DestroyImmediate(obj);
        }
    }

    #endregion
}
/// <summary>
/// Holds one team's FightUI entries and answers lookups by id, status, table slot and wait slot,
/// each by scanning the whole list in order.
/// </summary>
public class FightUICollection : Collection<FightUI>
{
    public bool IsHeadRefresh;
    public bool IsCardRefresh;
    public FightUICollection(int _limit) : base(_limit)
    {
    }

    /// <summary>
    /// 按ID取得数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public FightUI this[string _id]
    {
        get
        {
            // Returns the first entry with the id, or null.
            foreach (FightUI fightCard in this)
            {
                if (fightCard.Id == _id)
                    return fightCard;
            }
            return null;
        }
    }

    /// <summary>
    /// 根据状态枚举取得符合状态的Card数量
    /// </summary>
    /// <param name="_status">EnumCardStatus枚举</param>
    /// <returns>符合状态的数量</returns>
    public int GetStatusCount(EnumCardStatus _status)
    {
        int _count = 0;
        foreach (FightUI _card in this)
        {
            if (_card.CardStatus == _status)
                _count++;
        }
        return _count;
    }

    /// <summary>
    /// 取得符合状态之卡牌当前位置的最大索引
    /// </summary>
    /// <param name="_status">卡牌当前的状态</param>
    /// <returns>符合状态之卡牌的当前位置的索引</returns>
    public int GetMaxIndex(EnumCardStatus _status)
    {
        // Returns 0 when no card has the status, so a caller that adds one gives the first table
        // card index 1.
        var _maxIndex = 0;
        foreach (FightUI _card in this)
        {
            if (_card.CardStatus == _status && _card.TableIndex > _maxIndex )
            {
                _maxIndex = _card.TableIndex;
            }
        }
        return _maxIndex;
    }

    /// <summary>
    /// 根据指定的索引获得对应的卡牌
    /// </summary>
    /// <param name="_index">位置的索引</param>
    /// <returns></returns>
    public FightUI GetCardByIndex(int _index)
    {
        foreach (FightUI _card in this)
        {
            // Only table cards that have a card object match. When two share an index, the first
            // in the collection wins.
            if( _card.Card != null && _card.CardStatus == EnumCardStatus.Table && _card.TableIndex == _index )
            {
                return _card;
            }
        }
        return null;
    }

    /// <summary>
    /// 取得空的编队位置
    /// </summary>
    /// <returns>空的编队位置的索引</returns>
    public int GetEmptyHeadWaitIndex()
    {
        // With heads in slots 1 and 2 the result is 3. When all of 1 to 5 are taken it is 6, which
        // still has a position in the header tables.
        for (int _i = 1; _i <= 5; _i++)
        {
            if (GetHeadByIndex(_i) == null)
            {
                return _i;
            }
        }
        return 6;
    }

    /// <summary>
    /// 根据指定的编队位置ID取得卡牌
    /// </summary>
    /// <param name="_index">编队位置的索引</param>
    /// <returns>符合编队位置的卡牌数据</returns>
    public FightUI GetHeadByIndex(int _index)
    {
        foreach (FightUI _card in this)
        {
            // Unlike GetCardByIndex, this ignores CardStatus, so any card with a card object and
            // that WaitIndex matches.
            if (_card.Card != null && _card.WaitIndex == _index)
            {
                return _card;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据提供的出场编号，判断出场编号是否已存在FightUI类型内
    /// </summary>
    /// <param name="_index">出场编号</param>
    /// <returns></returns>
    public bool ExistCardByIndex(int _index)
    {
        var _card = GetCardByIndex(_index);
        if( _card == null )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 根据指定的编队位置ID判断头对象是否存在
    /// </summary>
    /// <param name="_index">编队位置的序号</param>
    /// <returns></returns>
    public bool ExistHeadByIndex(int _index)
    {
        var _card = GetHeadByIndex(_index);
        if( _card == null )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 得到 _index 之后的第一例卡牌
    /// </summary>
    /// <param name="_index">卡牌位置索引</param>
    /// <returns>符合条件的卡牌数据</returns>
    public FightUI GetNextCard(int _index)
    {
        // Scans from _index+1 up to 30, so GetNextCard(2) with table cards at 5 and 7 returns the
        // one at 5. The result is null when none is found.
        for (int _i = _index + 1; _i <= FightUI.Index; _i++)
        {
            FightUI _card = GetCardByIndex(_i);
            if( _card != null )
            {
                return _card;
            }
        }
        return null;
    }

    /// <summary>
    /// 得到 _index 之后的第一例编队卡牌
    /// </summary>
    /// <param name="_index">编队位置索引</param>
    /// <returns>符合条件的卡牌数据</returns>
    public FightUI GetNextHead(int _index)
    {
        // Scans wait slots from _index+1 up to 30 and returns the first head found, or null.
        for (int _i = _index + 1; _i <= FightUI.Index; _i++)
        {
            FightUI _card = GetHeadByIndex(_i);
            if (_card != null)
            {
                return _card;
            }
        }
        return null;
    }
}
