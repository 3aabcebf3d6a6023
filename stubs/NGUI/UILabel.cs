// Stand-in for NGUI: UILabel, a widget showing text (NGUI's [b], [c], [rrggbb] markup is kept in text).
public class UILabel : UIWidget
{
	public string text = "";
	/// <summary>0 = no limit.</summary>
	public int maxLineCount = 0;
}
