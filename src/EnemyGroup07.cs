/*
 * Three subgroups share one random count. Two mirrored zigzags start together from the left and
 * right edges. A third group enters from the left 3 seconds later and passes across rows 6 and 4
 * before leaving toward column 8.
 */
using UnityEngine;

public class EnemyGroup07 : EnemyGroup {

    public EnemyGroup07() {
    }

    public override void Init() {
        enemyGroupNum = 3;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;
        appearTime[1] = 0.0f;
        appearTime[2] = 3.0f;                     

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[5];
        route[1] = new Vector3[5];
        route[2] = new Vector3[4];

        // The first row is 1/1.75 ≈ 0.57. The last row sh/grid is the screen height in columns: sw
        // = 800 and sh = 1200 give 12, and screen y = 1200 − 12 × 87.5 ≈ 150.
        float[][,] pattern ={
            new float[,]{{-1, 1.0f / 1.75f}, {7, 4}, {1, 7}, {7, 10}, {0, EnemyGroup.sh / EnemyGroup.grid}},
            new float[,]{{9, 1.0f / 1.75f}, {1, 4}, {7, 7}, {1, 10}, {8, EnemyGroup.sh / EnemyGroup.grid}},
            new float[,]{{-1, 6}, {3, 4}, {5, 4}, {8, 6}}
        };

        SetRoute(pattern);
    }

    public override void Ready(int type){
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        // Each subgroup gets 3 to 5 enemies, so allNum ranges from 9 to 15, and refEnemyObject
        // must hold index 15.
        enemyNum[0] = enemyNum[1] = enemyNum[2] = 3 + Random.Range(RANDOM_MIN, RANDOM_MAX);
        allNum = 0;
        for (int i = 0; i < enemyGroupNum; i++) {
            allNum += enemyNum[i];
        }

        startTime = Time.time;
    }
	
    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyLinear(0, route[i]);
        return myScript;
    }

}
