/*
 * Enemy type ids of the bosses and mid-bosses, counted from the formation numbers of
 * EnemyGenerator.enemies: the mid-boss formations EnemyGroupMiddle00-04 are BOSS_WHOLE + 1 to + 5
 * (17-21, the ids Enemy gives the boss explosion), and the boss of stage n is BOSS_WHOLE + n - 1
 * (EnemyParameter picks the boss_st material by it).
 */
public enum ENEMY_TYPE
{
	BOSS_WHOLE = 16,
}
