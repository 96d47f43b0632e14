/*
 * Routes a market choice screen: the market button sets StrengthManager.FirstPage before opening
 * GameMarketStage, and the sell button calls StrengthManager.InitAll before opening
 * MarketSellStage.
 */
using CommonTool;
using UnityEngine;

public class GameMarketChoose : StageBase
{
    void Start()
    {
        // The mask is cleared as soon as this screen starts.
        GameMask.DestoryMask();
        InitNewerInfo();
    }

    void Update()
    {
    }


    public void OnClickFunction(GameObject gameObj)
    {
        switch (gameObj.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;
            case "Texture_FrameMarket":
                StrengthManager.FirstPage = true;
                UIManager.Change("GameMarketStage", gameObject, true);
                break;
            case "Texture_FrameSell":
                StrengthManager.InitAll();
                 UIManager.Change("MarketSellStage", gameObject, true);
                break;
            default:
                break;
        }
    }
}
