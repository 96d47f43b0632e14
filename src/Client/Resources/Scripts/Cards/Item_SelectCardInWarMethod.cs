/*
 * Lets the player pick a card group whose number is this object's name. Choosing the current group
 * opens GameWarMethodStage at once; any other group asks the server first. When the server answers
 * Card_My_Group_Select, OnReceive updates the current group number and the matching hero and kit
 * groups on GameSystem.Self before switching stage, so the next stage reads the new choice.
 */
using UnityEngine;

public class Item_SelectCardInWarMethod : StageBase
{
	public UILabel Label_Content;

	// Use this for initialization
	void Start () {
	
	}
		
	
	private void OnClickFunction(GameObject _sender)
	{	
		switch(_sender.name)
		{
		case "Button_Select":
            // The object's name must parse as an integer, or int.Parse throws.
            if(GameSystem.Self.CurrentCardNumber == int.Parse(gameObject.name))
            {

                GameObject obj = GameObject.Find("GameSelectWarMethodStage");
                if (obj != null)
                {
                    UIManager.Change("GameWarMethodStage", obj, false);
                }
                break ;
            }
            else
             WCFManager.SendToServer(this, "Card_My_Group_Select",
                                     "_loginKey", GameSystem.Self.LoginKey,
                                     "_index", int.Parse(gameObject.name));


			break;
		}
	}
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Card_My_Group_Select":
                GameSystem.Self.NewData = false;
                GameSystem.Self.Orders = int.Parse(_result.GetValue(2));

                int _num = int.Parse(gameObject.name);
                GameSystem.Self.CurrentCardNumber = _num;
                // If several groups share the number, the last one in the list becomes current; if
                // none match, the previous group stays current.
                foreach (HeroGroup _group in GameSystem.Self.HeroGroups)
                {
                    if (_group.GroupNumber == _num)
                    {
                        GameSystem.Self.CurrentHeroGroup = _group;
                    }
                }

                foreach (KitGroup _group in GameSystem.Self.KitGroups)
                {
                    if (_group.GroupNumber == _num)
                    {
                        GameSystem.Self.CurrentKitGroup = _group;
                    }
                }

                GameObject obj = GameObject.Find("GameSelectWarMethodStage");
                if ( obj != null)
                {
                    UIManager.Change("GameWarMethodStage", obj, false);
                }

               
                break;
        }
    }
	
	
	
	
}
