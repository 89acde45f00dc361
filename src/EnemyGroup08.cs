/*
 * Eight single-enemy subgroups appear at once, alternately from off the left and off the right on
 * rows 1 to 8. Each runs horizontally to its column, and the columns close in on the centre (7, 1,
 * 6, 2, 5, 3, 4, 4). Each then turns straight down to row 15. All use moveType 2 with the same
 * three speeds.
 */
using UnityEngine;

public class EnemyGroup08 : EnemyGroup {

    public EnemyGroup08() {
    }

    public override void Init() {
        enemyGroupNum = 8;

        appearTime = new float[enemyGroupNum];
        for (int i = 0; i < enemyGroupNum; i++) {
            appearTime[i] = 0.0f;
        }

        int eneCount = 3;
        route = new Vector3[enemyGroupNum][];
        for (int i = 0; i < enemyGroupNum; i++) {
            route[i] = new Vector3[eneCount];
        }

        // The rectangular array requires exactly three points per subgroup, matching the eneCount
        // length of each route[i].
        float[,,] pattern ={
            {{-1, 1}, {7, 1}, {7, 15}},
            {{9, 2}, {1, 2}, {1, 15}},
            {{-1, 3}, {6, 3}, {6, 15}},
            {{9, 4}, {2, 4}, {2, 15}},
            {{-1, 5}, {5, 5}, {5, 15}},
            {{9, 6}, {3, 6}, {3, 15}},
            {{-1, 7}, {4, 7}, {4, 15}},
            {{9, 8}, {4, 8}, {4, 15}}
        };

        SetRoute(pattern);

        routeSpeed = new float[eneCount];
        routeSpeed[0] = 2.0f;
        routeSpeed[1] = 0.97f;
        routeSpeed[2] = 1.045f;
    }

    public override void Ready(int type){
        allNum = 8;
        enemyType = type;

        enemyScript = new Enemy[enemyGroupNum];
        enemyNum = new int[enemyGroupNum];
        for (int i = 0; i < enemyGroupNum; i++) {
            // 8 / 8 gives one enemy per subgroup; the integer division stays exact only while
            // allNum is a multiple of enemyGroupNum.
            enemyNum[i] = allNum / enemyGroupNum;
        }

        startTime = Time.time;
    }

    protected override Enemy CreateEnemy(int i) {
        Enemy myScript = CreateEnemyLinearSpeed(2, route[i], routeSpeed);
        return myScript;
    }
}
