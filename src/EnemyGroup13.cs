/*
 * A random 10 to 12 enemies spawn one at a time with moveType 11. Each gets a fresh two-point
 * route and a random first speed. The route runs from a random point just above the top of the
 * screen to a random destination inside the screen's world bounds.
 */
using UnityEngine;

public class EnemyGroup13 : EnemyGroup {

    public EnemyGroup13() {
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

    public override void Ready(int type) {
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

        // The destination's z is at most top while the start sits at top + 1, so every destination
        // is lower on screen than its start.
        route[groupId][1].x = Random.Range(left, right);
        route[groupId][1].y = 0;
        route[groupId][1].z = Random.Range(bottom, top);

        // 速さ [1, 2]
        routeSpeed[0] = Random.Range(1.0f, 2.0f);

        Enemy myScript = CreateEnemyLinearSpeed(11, route[groupId], routeSpeed);

        return myScript;
    }
}
