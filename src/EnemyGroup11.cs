/*
 * Ten enemies spawn one at a time, each aimed at the player with a random speed and moveType 4.
 * Every spawn rebuilds the two-point route. It starts at a random x just above the top of the
 * screen and ends at the player's current position, kept inside a slightly reduced screen area.
 */
using UnityEngine;

public class EnemyGroup11 : EnemyGroup {

    private Transform refPlayerTransform;

    public EnemyGroup11() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 2;

        // The Player-tagged object must exist when Init runs; its transform is kept and read on
        // every spawn.
        refPlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        // 速度
        routeSpeed = new float[eneCount];
    }

    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        enemyNum[0] = allNum / enemyGroupNum;

        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int groupId) {
        float worldLeft = MyMath.GetScreenLeftOfWorld();
        float worldRight = MyMath.GetScreenRightOfWorld();
        float worldTop = MyMath.GetScreenTopOfWorld();

        // Route points are written straight in world space (x across, z up the screen, y 0)
        // without SetRoute; worldTop + 1 puts the start one unit above the top edge.
        route[groupId][0].x = Random.Range(worldLeft, worldRight);
        route[groupId][0].y = 0;
        route[groupId][0].z = worldTop + 1.0f;

        // 速さ [1, 2]
        routeSpeed[0] = Random.Range(1.0f, 2.0f);

        Vector3 playerPosition = refPlayerTransform.position;
        // The bounds are scaled by 0.9 toward the world origin. With left −5, right 5 and top 8, x
        // is clamped to [−4.5, 4.5] and z is capped at 7.2; z has no lower limit.
        float toPlayerRange = 0.90f;
        float playerLeft = worldLeft * toPlayerRange;
        float playerRight = worldRight * toPlayerRange;
        float playerTop = worldTop * toPlayerRange;
        // 左右はみ出しの補正
        if (playerPosition.x < playerLeft) {
            playerPosition.x = playerLeft;
        }
        if (playerPosition.x > playerRight) {
            playerPosition.x = playerRight;
        }
        // 下はみ出しの補正
        if (playerPosition.z > playerTop) {
            playerPosition.z = playerTop;
        }
        playerPosition.y = 0;
        // Vector3 is a struct, so the stored target keeps the position from spawn time even as the
        // player moves.
        route[groupId][1] = playerPosition;

        Enemy myScript = CreateEnemyLinearSpeed(4, route[groupId], routeSpeed);

        return myScript;
    }
}
