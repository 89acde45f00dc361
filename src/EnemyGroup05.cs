/*
 * Two subgroups of five enemies each descend their own column (1 or 7) from above the screen to
 * row 11. Each then moves to column 4 at row 1 and drops down the centre to row 15.
 */
using UnityEngine;

public class EnemyGroup05 : EnemyGroup {

    public EnemyGroup05() {
    }

    public override void Init() {
        enemyGroupNum = 2;

        appearTime = new float[enemyGroupNum];
        // The column-1 subgroup waits until more than 2 s have passed after Ready, while the
        // column-7 subgroup starts at once.
        appearTime[0] = 2.0f;
        appearTime[1] = 0.0f;

        int eneCount = 4;

        // 動き
        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];
        route[1] = new Vector3[eneCount];

        float[][,] pattern ={
            new float[,]{{1, -1}, {1, 11}, {4, 1}, {4, 15}},
            new float[,]{{7, -1}, {7, 11}, {4, 1}, {4, 15}}
        };

        SetRoute(pattern);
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
        Enemy myScript = CreateEnemyLinear(0, route[i]);
        return myScript;
    }
}
