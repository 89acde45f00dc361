/*
 * Game-wide flags. StockFlag bits share EventBase.limitPlayer with the EventPlayerController
 * EVENT_LIMIT bits (0x01-0x80), so they start above them.
 */
public class GameData
{
	public enum StockFlag
	{
		INFINITY = 0x100,	// 残機無限
	}
}
