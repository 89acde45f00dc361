/*
 * Enemy type ids of the bosses: BOSS_WHOLE + n is the boss of stage n + 1 (EnemyParameter picks
 * the boss_st(n + 1) material by it), and the mid-boss formations count from BOSS_WHOLE + 1.
 */
public enum ENEMY_TYPE
{
	BOSS_WHOLE = 100,
}
