/*
 * One subgroup of ten enemies, spawning from the start along an 18-point zigzag. The path enters
 * off the left edge on row 1 and sweeps between columns 7 and 1, dropping one row each pass. After
 * row 9 it leaves toward column 8.
 */
using UnityEngine;

public class EnemyGroup00 : EnemyGroup {

    public EnemyGroup00() {
    }

    public override void Init() {
        enemyGroupNum = 1;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;

        int eneCount = 18;

        // 動き
        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];

        float[,] pattern ={
            {-1, 1}, {7, 1}, {7, 2}, {1, 2}, {1, 3}, {7, 3},
            {7, 4}, {1, 4}, {1, 5}, {7, 5}, {7, 6}, {1, 6},
            {1, 7}, {7, 7}, {7, 8}, {1, 8}, {1, 9}, {8, 9}
        };

        SetRoute(pattern);
    }

    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        enemyNum[0] = allNum / enemyGroupNum;
        
        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        // moveType 0 with the default attackJudge of 0.
        Enemy myScript = CreateEnemyLinear(0, route[i]);
        return myScript;
    }

}
