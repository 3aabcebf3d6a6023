// Stand-in for NGUI: UIBasicSprite, what sprites and textures share (type, flip).
public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
}
