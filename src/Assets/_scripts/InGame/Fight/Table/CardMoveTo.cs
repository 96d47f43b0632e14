/*
 * Applies one zone change of a card between the waiting area, the table, the dead area and the
 * bag. Play first writes the new HP and attack onto the card data and its labels. Then, based on
 * Source and Target, it updates the FightUI state (CardStatus, TableIndex, WaitIndex), swaps
 * between the full card and its head, and tweens the visible object from its old spot to the new
 * one. Leaving a waiting slot or a table slot sets the side's IsHeadRefresh or IsCardRefresh flag,
 * which a later CardRefresh step reads to close the gap. Source and Target pairs not handled below
 * change only the stats.
 */
using UnityEngine;
using System;

/// <summary>
/// 卡牌移动和死亡多半处理
/// </summary>
public class CardMoveTo : PlayBase
{
    public readonly string Id;

    /// <summary>
    /// Zone names compared below are "Waiting", "Table", "Dead" and "Bag".
    /// </summary>
    public readonly string Source;
    public readonly string Target;
    public readonly int HP, Atk;

    public CardMoveTo(string _id, string _source, string _target, int _hp, int _atk)
    {
        this.Id = _id;
        this.Source = _source;
        this.Target = _target;
        this.HP = _hp;
        this.Atk = _atk;
    }

    /// <summary>
    /// Duration and delay are scaled by GameFight.Speed here; for example, a 0.2 duration at Speed
    /// 0.5 runs for 0.1 seconds.
    /// </summary>
    public override TweenPosition Move(GameObject _go, float _duration, float _delay, Vector3 _from, Vector3 _to)
    {
        TweenPosition tp = _go.AddComponent<TweenPosition>();
        tp.duration = _duration * GameFight.Speed;
        tp.delay = _delay * GameFight.Speed;
        tp.from = _from;
        tp.to = _to;

        // When the tween finishes, a hero card object loses its UIPanel; any other object loses
        // its first panel only if it has more than one. The object's world z is then set to 0
        // after a flight that callers run at negative z such as -100 or -10.
        tp.onFinished = delegate (UITweener t)
        {
            UIPanel _panel = _go.GetComponent<UIPanel>();
            if (_panel != null && null != _go.GetComponent<Item_WarMethodHero>())
            {
                UnityEngine.Object.Destroy(_panel);
            }
            else
            {
                if (_go.GetComponents<UIPanel>().Length > 1)
                {
                    UnityEngine.Object.Destroy(_panel);
                }
            }
            _go.transform.position = new Vector3(_go.transform.position.x, _go.transform.position.y, 0);
        };
        tp.Play();
        return tp;
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;

        FightUI _ui = GameFight.GetFightUI(this.Id);
        if (_ui == null) { return; }
        _ui.CardData.HP = HP;

        _ui.CardData.Attack = Atk;

        Item_WarMethodHero _cardItem = _ui.Card.GetComponent<Item_WarMethodHero>();
        _cardItem.HP_Script.Show("hp", HP, "white");
        _cardItem.ATK_Script.Show("at", Atk, "white");

        #region 等候区移动出来


        if (this.Source == "Waiting")
        {
            switch (this.Target)
            {
                case "Table":
                    _ui.Card.SetActive(true);
                    float _duration = 0.2f;
                    Vector3 _from = Vector3.zero;
                    Vector3 _to = Vector3.zero;
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        // The tween only runs for a card still in a waiting slot (WaitIndex above
                        // 0); otherwise the card is only marked as on the table below, without
                        // moving.
                        if (_ui.WaitIndex > 0 && _ui.CardStatus == EnumCardStatus.Waiting)
                        {
                            _from = FightUI.A_HeaderVector3[_ui.WaitIndex];
                            // Freeing this waiting slot lets the next CardRefresh pull the later
                            // heads forward.
                            GameFight.AttackUI.IsHeadRefresh = true;

                            int maxIndex = GameFight.AttackUI.GetMaxIndex(EnumCardStatus.Table);
                            // The new slot is one past the highest occupied table slot, so with
                            // slots 1 to 3 in use the card gets slot 4. If that slot has no stored
                            // position, the card flies to zero x and y.
                            _ui.TableIndex = maxIndex + 1;
                            if (FightUI.A_CardVector3.ContainsKey(_ui.TableIndex))
                            {
                                _to = FightUI.A_CardVector3[_ui.TableIndex];
                            }
                            MoveFightPosition(_ui.TableIndex);
                            _to.z = -1;
                            _from.z = -100;
                            _to.z = -100;
                            Move(_ui.Card, _duration, 0, _from, _to);
                        }
                    }
                    else if (_ui.WaitIndex > 0 && _ui.CardStatus == EnumCardStatus.Waiting)
                    {
                        _from = FightUI.D_HeaderVector3[_ui.WaitIndex];
                        GameFight.DefenceUI.IsHeadRefresh = true;

                        int maxIndex = GameFight.DefenceUI.GetMaxIndex(EnumCardStatus.Table);
                        _ui.TableIndex = maxIndex + 1;
                        if (FightUI.D_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _to = FightUI.D_CardVector3[_ui.TableIndex];
                        }
                        MoveFightPosition(_ui.TableIndex);

                        _from.z = -100;
                        _to.z = -100;
                        Move(_ui.Card, _duration, 0, _from, _to);
                    }
                    // This is set after both branches, so the status and WaitIndex change even
                    // when the tween condition failed.
                    _ui.CardStatus = EnumCardStatus.Table;

                    _ui.WaitIndex = 0;

                    #region UISprite

                    // Restores the head sprites that CardInWait switched at countdown zero, so the
                    // head looks right the next time it is shown.
                    UISprite[] _usprites = _ui.Head.GetComponentsInChildren<UISprite>(true);
                    foreach (UISprite _sprite in _usprites)
                    {
                        if (_sprite.name == "Sprite_Frame")
                        {
                            _sprite.gameObject.SetActive(true);
                        }
                        if (_sprite.name == "BgSprite")
                        {
                            _sprite.gameObject.SetActive(false);
                        }
                    }

                    #endregion

                    _ui.Head.SetActive(false);
                    break;
                // A waiting card dies straight from its head slot; only the head flies, going to
                // the side's dead area.
                case "Dead":
                    float _duration1 = 0.2f;
                    Vector3 _from1;
                    Vector3 _to1;
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        _from1 = FightUI.A_HeaderVector3[_ui.WaitIndex];
                        _from1.z = -10;
                        GameFight.AttackUI.IsHeadRefresh = true;
                        _to1 = FightUI.A_DeadArea;
                        Move(_ui.Head, _duration1, 0, _from1, _to1);
                    }
                    else
                    {
                        _from1 = FightUI.D_HeaderVector3[_ui.WaitIndex];
                        _from1.z = -10;
                        GameFight.DefenceUI.IsHeadRefresh = true;
                        _to1 = FightUI.D_DeadArea;
                        Move(_ui.Head, _duration1, 0, _from1, _to1);
                    }
                    _ui.CardStatus = EnumCardStatus.Dead;
                    _ui.WaitIndex = 0;
                    FightHeadScript _fhs1 = _ui.Head.GetComponent<FightHeadScript>();
                    _fhs1.Dead(_ui.Team);
                    break;
            }
        }
        #endregion

        #region 卡牌从场牌移动出来
        if (this.Source == "Table")
        {
            // Any move off the table leaves a gap, so the card refresh flag is set for every
            // target in this section.
            if (_ui.Team == EnumFightTeam.Attack)
            {
                GameFight.AttackUI.IsCardRefresh = true;
            }
            else
            {
                GameFight.DefenceUI.IsCardRefresh = true;
            }
            switch (this.Target)
            {
                case "Dead":
                    Item_WarMethodHero _cardItem2 = _ui.Card.GetComponent<Item_WarMethodHero>();
                    // The dead card's labels are reset to its initial attack and HP, with IsTween
                    // off on both, before the card is hidden.
                    _cardItem2.ATK_Script.IsTween = _cardItem2.HP_Script.IsTween = false;
                    _cardItem2.ATK_Script.Show("at", _ui.CardData.InitAtk, "white");
                    _cardItem2.HP_Script.Show("hp", _ui.CardData.InitHP, "white");

                    _ui.Card.SetActive(false);
                    // The head takes the card's place and flies from the card's table slot to the
                    // dead area.
                    _ui.Head.SetActive(true);

                    float _duration = 0.2f;
                    _ui.CardStatus = EnumCardStatus.Dead;

                    Vector3 _from1 = Vector3.zero;
                    Vector3 _to1;
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        GameFight.AttackUI.IsCardRefresh = true;
                        if (FightUI.A_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from1 = FightUI.A_CardVector3[_ui.TableIndex];
                        }
                        _from1.z = -10;
                        _to1 = FightUI.A_DeadArea;
                        Move(_ui.Head, _duration, 0, _from1, _to1);
                    }
                    else
                    {
                        GameFight.DefenceUI.IsCardRefresh = true;
                        if (FightUI.D_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from1 = FightUI.D_CardVector3[_ui.TableIndex];
                        }
                        _from1.z = -10;
                        _to1 = FightUI.D_DeadArea;
                        Move(_ui.Head, _duration, 0, _from1, _to1);
                    }
                    _ui.CardStatus = EnumCardStatus.Dead;

                    FightHeadScript _fhs = _ui.Head.GetComponent<FightHeadScript>();
                    _fhs.Dead(_ui.Team);
                    break;
                case "Waiting":
                    _ui.Card.SetActive(false);
                    _ui.Head.SetActive(true);

                    _ui.Head.GetComponentInChildren<UILabel>().text = _ui.CardData.WaitRound.ToString();

                    float _duration2 = 0.2f;

                    Vector3 _from = Vector3.zero;
                    Vector3 _to = Vector3.zero;
                    // The table position must be read before TableIndex is cleared below. The head
                    // then takes the slot returned by GetEmptyHeadWaitIndex.
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        if (FightUI.A_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from = FightUI.A_CardVector3[_ui.TableIndex];
                        }

                        _ui.WaitIndex = GameFight.AttackUI.GetEmptyHeadWaitIndex();
                        _to = FightUI.A_HeaderVector3[_ui.WaitIndex];

                    }
                    else
                    {
                        if (FightUI.D_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from = FightUI.D_CardVector3[_ui.TableIndex];
                        }

                        _ui.WaitIndex = GameFight.DefenceUI.GetEmptyHeadWaitIndex();
                        _to = FightUI.D_HeaderVector3[_ui.WaitIndex];
                    }

                    // Clearing TableIndex leaves the old slot empty for the next CardRefresh pass,
                    // which was already flagged above.
                    _ui.TableIndex = 0;

                    _ui.CardStatus = EnumCardStatus.Waiting;

                    Move(_ui.Head, _duration2, 0, _from, _to);
                    break;
                // Going to the bag flies the head to the side's face object and hides it once the
                // tween ends; both indices are cleared.
                case "Bag":
                    _ui.Card.SetActive(false);
                    _ui.Head.SetActive(true);

                    float _duration3 = 0.2f;

                    Vector3 _from3 = Vector3.zero;
                    Vector3 _to3;
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        if (FightUI.A_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from3 = FightUI.A_CardVector3[_ui.TableIndex];
                        }
                        _to3 = GameFight.Stage.A_Face.transform.localPosition;
                    }
                    else
                    {
                        if (FightUI.D_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _from3 = FightUI.D_CardVector3[_ui.TableIndex];
                        }
                        _to3 = GameFight.Stage.D_Face.transform.localPosition;
                    }

                    _ui.WaitIndex = 0;
                    _ui.TableIndex = 0;
                    _ui.CardStatus = EnumCardStatus.Bag;

                    TweenPosition _tp3 = this.Move(_ui.Head, _duration3, 0, _from3, _to3);
                    _tp3.onFinished = delegate (UITweener t) { _ui.Head.SetActive(false); };
                    break;
            }
        }
        #endregion

        #region 死亡状态的重新移动
        // A revival starts from the side's dead area, and Recover is called on the head before any
        // move.
        if (this.Source == "Dead")
        {
            FightHeadScript _fhs10 = _ui.Head.GetComponent<FightHeadScript>();
            _fhs10.Recover(_ui.Team);
            float _duration10 = 0.2f;
            Vector3 _from10 = Vector3.zero;
            Vector3 _to10 = Vector3.zero;

            if (_ui.Team == EnumFightTeam.Attack)
            {
                _from10 = FightUI.A_DeadArea;
            }
            else
            {
                _from10 = FightUI.D_DeadArea;
            }
            switch (this.Target)
            {
                case "Table":
                    _ui.Card.SetActive(true);
                    _ui.Head.SetActive(false);
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        // Like a card coming from waiting, the revived card takes the slot after
                        // the highest occupied one, for example slot 4 when slots 1 to 3 are
                        // taken.
                        int maxIndex = GameFight.AttackUI.GetMaxIndex(EnumCardStatus.Table);
                        _ui.TableIndex = maxIndex + 1;
                        if (FightUI.A_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _to10 = FightUI.A_CardVector3[_ui.TableIndex];
                        }
                        MoveFightPosition(_ui.TableIndex);
                        Move(_ui.Card, _duration10, 0, _from10, _to10);
                    }
                    else
                    {
                        int maxIndex = GameFight.DefenceUI.GetMaxIndex(EnumCardStatus.Table);
                        _ui.TableIndex = maxIndex + 1;
                        if (FightUI.D_CardVector3.ContainsKey(_ui.TableIndex))
                        {
                            _to10 = FightUI.D_CardVector3[_ui.TableIndex];
                        }
                        MoveFightPosition(_ui.TableIndex);
                        Move(_ui.Card, _duration10, 0, _from10, _to10);
                    }
                    _ui.CardStatus = EnumCardStatus.Table;
                    break;
                case "Waiting":
                    // The head flies from the dead area to the first empty head slot and shows the
                    // round count from the card data.
                    _ui.Card.SetActive(false);
                    _ui.Head.SetActive(true);

                    _ui.Head.GetComponentInChildren<UILabel>().text = _ui.CardData.WaitRound.ToString();

                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        _ui.WaitIndex = GameFight.AttackUI.GetEmptyHeadWaitIndex();
                        _to10 = FightUI.A_HeaderVector3[_ui.WaitIndex];
                    }
                    else
                    {
                        _ui.WaitIndex = GameFight.DefenceUI.GetEmptyHeadWaitIndex();
                        _to10 = FightUI.D_HeaderVector3[_ui.WaitIndex];
                    }
                    _ui.TableIndex = 0;

                    _ui.CardStatus = EnumCardStatus.Waiting;

                    Move(_ui.Head, _duration10, 0, _from10, _to10);
                    break;
                case "Bag":
                    _ui.Card.SetActive(false);
                    _ui.Head.SetActive(true);

                    _ui.WaitIndex = 0;
                    _ui.TableIndex = 0;
                    _ui.CardStatus = EnumCardStatus.Bag;

                    // This target is the local position of the face's parent, whereas the
                    // table-to-bag case uses the face itself.
                    if (_ui.Team == EnumFightTeam.Attack)
                    {
                        _to10 = GameFight.Stage.A_Face.transform.parent.localPosition;
                    }
                    else
                    {
                        _to10 = GameFight.Stage.D_Face.transform.parent.localPosition;
                    }
                    TweenPosition _tp10 = this.Move(_ui.Head, _duration10, 0, _from10, _to10);
                    _tp10.onFinished = delegate (UITweener t) { _ui.Head.SetActive(false); };
                    break;
            }
        }
        #endregion
    }
}
