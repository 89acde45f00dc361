/*
 * A random 10 to 12 enemies enter one at a time from random x positions just above the top of the
 * screen. They stay within the middle 70 percent of the width. Each is created with moveType 8,
 * and only its start point is written into the route.
 */
using UnityEngine;

public class EnemyGroup12 : EnemyGroup {

    private Camera mainCamera;

    public EnemyGroup12() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 2;

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];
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
        // Scaling the world edges by 0.7 narrows the spawn band about the origin, e.g. −5..5
        // becomes −3.5..3.5.
        float worldLeft = MyMath.GetScreenLeftOfWorld() * 0.7f;
        float worldRight = MyMath.GetScreenRightOfWorld() * 0.7f;
        float worldTop = MyMath.GetScreenTopOfWorld();

        route[groupId][0].x = Random.Range(worldLeft, worldRight);
        route[groupId][0].y = 0;
        route[groupId][0].z = worldTop + 1.0f;

        Enemy myScript = CreateEnemyLinear(8, route[groupId]);

        return myScript;
    }
}
