/*
 * Boss variants in Enemy.bossType: A is the ordinary one (EnemyBoss_st3 tests the same as 0).
 */
public static class ENEMY_BOSS
{
	public const int A = 0;
}
