/// <summary>
/// Hero card of the superseded hero screen (PanelChars), which is not placed in the scene: only
/// what PanelChars reads.
/// </summary>
public class ScrollItemChar : ScrollItem
{
	public DataChar _char;
}
