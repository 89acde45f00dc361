/*
 * Two subgroups of five enemies descend columns 1 and 7 from above the screen to row 11. Each then
 * turns toward the opposite side, ending at column 8 or 0. Both spawn from the start with moveType
 * 3.
 */
using UnityEngine;

public class EnemyGroup09 : EnemyGroup {

    public EnemyGroup09() {
    }

    public override void Init() {
        enemyGroupNum = 2;

        appearTime = new float[enemyGroupNum];
        for (int i = 0; i < enemyGroupNum; i++) {
            appearTime[i] = 0.0f;
        }

        int eneCount = 3;
        route = new Vector3[enemyGroupNum][];
        for (int i = 0; i < enemyGroupNum; i++) {
            route[i] = new Vector3[eneCount];
        }

        float[,,] pattern ={
            {{1, -1}, {1, 11}, {8, 11}},
            {{7, -1}, {7, 11}, {0, 11}}
        };

        SetRoute(pattern);
    }

    public override void Ready(int type){
        allNum = 10;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        for (int i = 0; i < enemyGroupNum; i++) {
            // 10 / 2 gives five enemies per subgroup.
            enemyNum[i] = allNum / enemyGroupNum;
        }

        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyLinear(3, route[i]);
        return myScript;
    }
}
