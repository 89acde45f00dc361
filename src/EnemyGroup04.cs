/*
 * Two subgroups of five enemies start together and cross the screen on opposite diagonals. One
 * runs from beyond the left edge to column 8 at row 15, and the other from beyond the right edge
 * to column 0.
 */
using UnityEngine;

public class EnemyGroup04 : EnemyGroup {

    public EnemyGroup04() {
    }

    public override void Init() {
        enemyGroupNum = 2;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;
        appearTime[1] = 0.0f;

        int eneCount = 2;
        
        // 動き
        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[eneCount];
        route[1] = new Vector3[eneCount];

        // The start row is −sh/sw: with sw = 800 and sh = 1200 that is −1.5 rows, giving screen y
        // ≈ 1200 + 1.5 × 87.5 ≈ 1331, above the top edge.
        float[][,] pattern ={
            new float[,]{{-1, -EnemyGroup.sh / EnemyGroup.sw}, {8, 15}},
            new float[,]{{9, -EnemyGroup.sh / EnemyGroup.sw}, {0, 15}}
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
