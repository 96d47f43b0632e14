/*
 * Drives one hero portrait on the fight screen. Before play starts, a click toggles the matching
 * card between its header slot and the next table slot, keeping GameFight.SelectedCardIds and the
 * card's TableIndex and CardStatus in step. During play, a click pauses the fight and opens the
 * card's detail stage. Dead and Recover grey out or restore the portrait. Both use the per-team
 * dead-head lists on GameFight.Stage, so only the most recently dead portrait of a team stays
 * visible.
 */
using UnityEngine;
public class FightHeadScript : MonoBehaviour {

    public UILabel Round;
    public UITexture Header;
    public GameObject Newer;
    public GameObject Click;

    public void OnIconSelected(GameObject _sender)
    {
        // An active Click overlay swallows the first click: it is hidden, GameFight.Status goes to
        // 1, and nothing else happens.
        if (Click.activeSelf)
        {
            Click.SetActive(false);
            GameFight.Status = 1;
            return;
        }
        if (GameFight.Stage.IsNewerFight) return;

        // The card id is the text after the first underscore of the sender's name, e.g. "Head_12"
        // gives "12"; a name without an underscore throws.
        string _id = _sender.name.Split('_')[1];
        FightUI fui = GameFight.GetFightUI(_id);
        
        if (null == fui) return;

        // Tutorial hook: in group 104, with a tutorial UI open and no fight log yet, clicking a
        // ready card at step 10 advances the tutorial. The click then carries on normally.
        if (UI.CurrentGroupID == 104 && UIManager.CurrentNewerUI != null && GameFight.Logs.Count == 0)
        {
            if (UIManager.CurrentNewerUI.CurrentNewStep == 10 && fui.WaitRound == 0)
            {
                UIManager.CurrentNewerUI.OnEvent();
            }
        }

        // Integer division makes any group from 100 to 199 ignore clicks while the fight plays,
        // e.g. 104 / 100 is 1.
        if ((UI.CurrentGroupID / 100 == 1) && GameFight.IsPlaying) return;
        
        if (!GameFight.IsPlaying)
        {
            // A card goes to the table only when its wait count is used up and it holds no table
            // slot; otherwise the click takes it back.
            if (fui.WaitRound <= 0 && fui.TableIndex == 0)
            {
                if(!GameFight.SelectedCardIds.Contains(_id)) GameFight.SelectedCardIds.Add(_id);

                fui.Card.SetActive(true);
                TweenPosition tp = fui.Card.GetComponent<TweenPosition>();
                if (tp == null)
                {
                    tp = fui.Card.AddComponent<TweenPosition>();
                }
                else
                {
                    // A reused tween is reset so it replays from its start rather than from its
                    // finished state.
                    tp.Reset();
                }
                tp.duration = .3f;
                tp.style = UITweener.Style.Once;
                tp.from = FightUI.A_HeaderVector3[fui.WaitIndex];

                // The new slot is one past the highest occupied table slot, e.g. a highest slot of
                // 2 puts this card in slot 3.
                int index = GameFight.AttackUI.GetMaxIndex(EnumCardStatus.Table);
                fui.TableIndex = index + 1;
                PlayBase.MoveFightPosition(fui.TableIndex);
                int _index = fui.TableIndex;
                // If the slot has no stored position, tp.to keeps whatever value the tween already
                // had.
                if (FightUI.A_CardVector3.ContainsKey(_index))
                {
                    tp.to = FightUI.A_CardVector3[_index];
                }

                // z is pushed to -100 for the flight so the card draws in front. The finished
                // callback sets z back to 0 and removes the card's UIPanel.
                tp.from.z = -100;
                tp.to.z = -100;
                tp.onFinished = delegate(UITweener ut)
                {
                    fui.Card.transform.position = new Vector3(fui.Card.transform.position.x, fui.Card.transform.position.y, 0);
                    UIPanel uip = fui.Card.GetComponent<UIPanel>();
                    GameObject.Destroy(uip);
                };
                tp.Play(true);
                fui.CardStatus = EnumCardStatus.Table;

                
            }
            else
            {
                // Dead cards stay where they are; only live cards go back to the header and leave
                // the selection.
                if (fui.CardStatus != EnumCardStatus.Dead)
                {
                    if (GameFight.SelectedCardIds.Contains(_id)) GameFight.SelectedCardIds.Remove(_id);

                    fui.Card.transform.localPosition = FightUI.A_HeaderVector3[fui.WaitIndex];
                    fui.Card.SetActive(false);
                    fui.TableIndex = 0;
                    fui.CardStatus = EnumCardStatus.Waiting;
                    // Compacts the table: for each empty slot from 1 to 30, GetNextCard supplies a
                    // card that slides into it with a 0.1-second tween and takes that slot index.
                    for (var i = 1; i <= 30; i++)
                    {
                        if (!GameFight.AttackUI.ExistCardByIndex(i))
                        {
                            FightUI temp = GameFight.AttackUI.GetNextCard(i);
                            if (temp != null)
                            {
                                TweenPosition tp = temp.Card.AddComponent<TweenPosition>();
                                tp.duration = .1f;
                                tp.style = UITweener.Style.Once;
                                tp.from = temp.Card.transform.localPosition;
                                tp.from.z = -10;
                                tp.to = FightUI.A_CardVector3[i];
                                tp.delay = 0;
                                tp.Play(true);
                                temp.TableIndex = i;
                            }
                        }
                    }
                }
                GameFight.AttackUI.IsCardRefresh = false;
            }

        }
        else
        {            
            // During play, a click pauses the fight (Status 0), hides the fight stage and shows
            // this card's details. The return button destroys that stage, shows the fight again
            // and sets Status back to 1.
            GameFight.Status = 0;
            GameFight.Stage.gameObject.SetActive(false);
            CardStage stage = UIManager.ShowWindow<CardStage>("CardStage", null, UIManager.ResourcesPath.Stages.ToString());
            stage.IsStart = false;
            stage.Init(fui.PlayerCard);
            stage.gameObject.transform.localPosition = new Vector3(0, 0,-500);
            stage.ButtonReturnClick += delegate()
            {
                GameObject.DestroyImmediate(stage.gameObject);
                GameFight.Stage.gameObject.SetActive(true);
                GameFight.Status = 1;
            };

            
        }
    }
    

    public void SetHeaderTexture(string _code)
    {
        // Runs as a coroutine on this component and loads the portrait from a remote asset bundle
        // named after the card's resource code.
        StartCoroutine(GameAssestsLoad.LoadTexture("http://203.0.113.10:8088/Head/Head_" + CardResourceManager.GetCardResource(_code) +
                        ".assetbundle", Header));
    }

    
    public void Dead(EnumFightTeam _team)
    {
        // Inactive children are included, so the hidden frame sprite can be found and switched on.
        UISprite[] _sprites = this.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite _s in _sprites)
        {
            if (_s.name == "Sprite_Frame")
            {
                _s.gameObject.SetActive(true);
            }
            if (_s.name == "BgSprite" || _s.name == "Sprite")
            {
                _s.gameObject.SetActive(false);
            }
        }
        Header.color = new Color(0, 0, 0, 255);
        Round.gameObject.SetActive(false);

        // Hides every earlier dead portrait of this team and appends this one. The list works like
        // a stack whose top entry is the only one shown.
        if (_team == EnumFightTeam.Attack)
        {
            foreach (GameObject _go in GameFight.Stage.A_DeadHeadList)
            {
                _go.SetActive(false);
            }
            if (!GameFight.Stage.A_DeadHeadList.Contains(this.gameObject)) GameFight.Stage.A_DeadHeadList.Add(this.gameObject);
        }
        else
        {
            foreach (GameObject _go in GameFight.Stage.D_DeadHeadList)
            {
                _go.SetActive(false);
            }
            if (!GameFight.Stage.D_DeadHeadList.Contains(this.gameObject)) GameFight.Stage.D_DeadHeadList.Add(this.gameObject);
        }

        this.gameObject.AddComponent<UIPanel>();
    }

    public void Recover(EnumFightTeam _team)
    {
        UISprite[] _sprites = this.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite _s in _sprites)
        {
            if (_s.name == "Sprite_Frame")
            {
                _s.gameObject.SetActive(true);
            }

            if (_s.name == "Sprite")
            {
                _s.gameObject.SetActive(true);
            }
        }
        Header.color = new Color(255, 255, 255, 255);
        Round.gameObject.SetActive(true);


        // Removes this portrait and re-shows the last remaining entry. This undoes Dead, e.g. with
        // dead list [A, B, C], recovering C shows B again.
        if (_team == EnumFightTeam.Attack)
        {
            if (GameFight.Stage.A_DeadHeadList.Contains(this.gameObject))
            {
                GameFight.Stage.A_DeadHeadList.Remove(this.gameObject);
            }
            if (GameFight.Stage.A_DeadHeadList.Count > 0)
            {
                GameFight.Stage.A_DeadHeadList[GameFight.Stage.A_DeadHeadList.Count - 1].gameObject.SetActive(true);
            }
        }
        else
        {
            if (GameFight.Stage.D_DeadHeadList.Contains(this.gameObject))
            {
                GameFight.Stage.D_DeadHeadList.Remove(this.gameObject);
            }
            if (GameFight.Stage.D_DeadHeadList.Count > 0)
            {
                GameFight.Stage.D_DeadHeadList[GameFight.Stage.D_DeadHeadList.Count - 1].gameObject.SetActive(true);
            }
        }
    }
}
