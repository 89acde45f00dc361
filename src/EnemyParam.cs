/*
 * Enemy type ids. The first thirteen are the kinds of small enemy in their prefab order in
 * EnemyGroup.enemyPrefab; the event tables (Event01/02) use them as formation numbers. GOAST, the
 * goast prefab's number (EnemyGroup15/16), is also the move EnemyGroupBoss06/07 hand to their
 * boss: the spline loop made for bosses, steering through the route. The BOSS names are the moves the
 * mid-boss and boss formations hand to their enemies: looping ones for the formations whose
 * enemies time out (ids 17-19, see Enemy.MoveUpdate) and for the bosses, and a single pass for
 * EnemyGroupMiddle03/04 ("Type02の動き"), whose routes lead off the screen.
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
		GOAST = Enemy.MOVE_PATTERN.SPLINE_LOOP,	// ボス用のスプライン曲線ループ
		BOSS_01 = Enemy.MOVE_PATTERN.LINEAR_LOOP,		// 一列を往復
		BOSS_02 = Enemy.MOVE_PATTERN.BOSS,				// 経路を一度通る
		BOSS_03 = Enemy.MOVE_PATTERN.CIRCLE_LOOP,		// 経路の3点目を中心に回る
		BOSS_04 = Enemy.MOVE_PATTERN.COS_LOOP,			// 8の字
		BOSS_05 = Enemy.MOVE_PATTERN.COS_LOOP,
		BOSS_06 = Enemy.MOVE_PATTERN.LINEAR_LOOP,
		BOSS_07 = BOSS_02,
	}
}
