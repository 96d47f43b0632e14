// Stand-in for NGUI's UIFilledSprite: the older name of a sprite drawn filled to fillAmount (see UISprite).
public class UIFilledSprite : UISprite
{
}
