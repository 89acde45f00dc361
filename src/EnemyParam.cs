/*
 * Enemy type ids: the index of a type's prefab in EnemyGroup.enemyPrefab.
 */
public class EnemyParam
{
	public enum TYPE
	{
		SHUTTLE,
		ZONBIKE01,
		ZONBIKE02,
		ZONBIKE03,
		ZONBIKE04,
		LINEAR02,
		LB_T_0311,
		AIR_POWERFUEL,
		LINEAR2_SIN00,
		SIN_SQUARE,
		LB_SIN_0300,
		LB_LINE_0301,
		LB_CIRCLE_0302,
		GOAST,
		BOSS_01,
		BOSS_02,
		BOSS_03,
		BOSS_04,
		BOSS_05,
		BOSS_06,
		BOSS_07,
	}
}
