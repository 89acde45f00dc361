/*
 * Game-wide constants: Level names GameManager's game levels, VERY_EASY (L0) to VERY_HARD (L4).
 */
public class GameConstants
{
	public enum Level
	{
		L0 = GameManager.GAME_LEVEL.VERY_EASY,
		L1 = GameManager.GAME_LEVEL.EASY,
		L2 = GameManager.GAME_LEVEL.NORMAL,
		L3 = GameManager.GAME_LEVEL.HARD,
		L4 = GameManager.GAME_LEVEL.VERY_HARD,
	}
}
