/*
 * Two mirrored subgroups with equal random counts enter on row 1 from the left and right. Each
 * runs in to column 2 or 6, slants to the far column 7 or 1 at row 3, and descends to row 12. It
 * then climbs back to row 10 and leaves toward column 0 or 8.
 */
using UnityEngine;

public class EnemyGroup06 : EnemyGroup {

    public EnemyGroup06() {
    }

    public override void Init() {
        enemyGroupNum = 2;

        appearTime = new float[enemyGroupNum];
        appearTime[0] = 0.0f;
        appearTime[1] = 0.0f;

        route = new Vector3[enemyGroupNum][];
        route[0] = new Vector3[6];
        route[1] = new Vector3[6];

        float[][,] pattern ={
            new float[,]{{-1, 1}, {2, 1}, {7, 3}, {7, 12}, {2, 10}, {0, 10}},
            new float[,]{{9, 1}, {6, 1}, {1, 3}, {1, 12}, {6, 10}, {8, 10}}
        };

        SetRoute(pattern);
    }

    public override void Ready(int type){
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        // Each side gets 3 to 5 enemies; allNum is summed from enemyNum instead of divided, so the
        // total always matches, giving 6 to 10.
        enemyNum[0] = enemyNum[1] = 3 + Random.Range(RANDOM_MIN, RANDOM_MAX);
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
