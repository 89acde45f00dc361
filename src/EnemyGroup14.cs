/*
 * A random 10 to 12 enemies spawn one at a time, each with a new two-point route. The route runs
 * from a random point just above the top of the screen to a random point inside the screen.
 * Enemies are created through CreateEnemyLinear with moveType 12, so no speeds are passed.
 */
using UnityEngine;

public class EnemyGroup14 : EnemyGroup {

    public EnemyGroup14() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 2;

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        // 速度
        routeSpeed = new float[eneCount];
    }

    public override void Ready(int type){
        // Random.Range(0, 3) adds 0 to 2; with one subgroup enemyNum[0] equals allNum.
        allNum = 10 + Random.Range(RANDOM_MIN, RANDOM_MAX);
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        enemyNum[0] = allNum / enemyGroupNum;

        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int groupId) {
        float left = MyMath.GetScreenLeftOfWorld();
        float right = MyMath.GetScreenRightOfWorld();
        float top = MyMath.GetScreenTopOfWorld();
        float bottom = MyMath.GetScreenBottomOfWorld();

        route[groupId][0].x = Random.Range(left, right);
        route[groupId][0].y = 0;
        route[groupId][0].z = top + 1.0f;

        // The destination's z is drawn from [bottom, top], below the start at top + 1, so each
        // enemy's target lies lower on screen than where it appears.
        route[groupId][1].x = Random.Range(left, right);
        route[groupId][1].y = 0;
        route[groupId][1].z = Random.Range(bottom, top);

        Enemy myScript = CreateEnemyLinear(12, route[groupId]);

        return myScript;
    }
}
