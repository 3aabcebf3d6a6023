// Stand-in for NGUI: UISprite, a widget showing the atlas sprite named spriteName.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}
