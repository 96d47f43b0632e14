/*
 * Routes taps on this menu to the strengthening screens. The hero and kit frames both open the
 * shared StrengthStage after setting StrengthManager's static FirstPage flag and strengthen type.
 * The hero-update frame opens HeroUpdateStage instead and marks it for single-hero setup. Names
 * not listed in the switch do nothing.
 */
using UnityEngine;

public class GameStrengthenChoose : StageBase
{
	// Use this for initialization
	private void Start()
	{
		GameMask.DestoryMask();
        InitNewerInfo();
	}

    public void OnClickFunction(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;

            case "Texture_FrameHeroStrengthen":
                // These static values are set before Change, so they are already in place when the
                // shared stage opens.
                StrengthManager.FirstPage = true;
                StrengthManager.StrengthType = EnumStrengthType.HeroStrengthType;
                UIManager.Change("StrengthStage", base.gameObject, true);
                break;

            case "Texture_FrameKitStengthen":
                StrengthManager.FirstPage = true;
                StrengthManager.StrengthType = EnumStrengthType.KitStrengthType;
                UIManager.Change("StrengthStage", base.gameObject, true);
                break;

            case "Texture_FrameHeroUpdate":
                StrengthManager.FirstPage = true;
                HeroUpdateStage heroUpdateStage = UIManager.Change<HeroUpdateStage>("HeroUpdateStage", base.gameObject, true);
                // The flag is set on the instance that Change returns, which happens after the
                // stage has been created.
                heroUpdateStage.IsInitSingleHero = true;
                break;
        }
    }
}
