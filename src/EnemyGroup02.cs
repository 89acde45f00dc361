/*
 * Ten enemies in one file use moveType 1 with a speed for each of the four route points. They come
 * down column 1 from above the screen to row 12, cut back to column 7 at row 1, then descend
 * column 7 to row 15.
 */
using UnityEngine;

public class EnemyGroup02 : EnemyGroup {

    public EnemyGroup02() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 4;
        
        // 動き
        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        float[,] pattern ={
            {1, -1}, {1, 12}, {7, 1}, {7, 15}
        };
        
        SetRoute(pattern);

        // 速度
        routeSpeed = new float[eneCount];
        routeSpeed[0] = 1.0f;
        routeSpeed[1] = 2.0f;
        routeSpeed[2] = 1.0f;
        routeSpeed[3] = 2.0f;
    }

    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        for (int i = 0; i < enemyGroupNum; i++) {
            enemyNum[i] = allNum / enemyGroupNum;
        }
        
        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyLinearSpeed(1, route[i], routeSpeed);
        return myScript;
    }
}
